/*
 * Lists the document number prefixes the logged-in user may use, so one can be chosen. ShowAll
 * reads the user's prefixes for group '8100', loads the matching rows of prefix, current number,
 * description and end number into the grid, and caches the table in ViewState["tblShowBom"]. When
 * Session["Event"] is "Search", the cached table is filtered by the text in Session["EventArg"],
 * and "ShowAll" reloads it. A double-click puts the prefix in the first cell into
 * Session["strPrefixID"], sets window.returnValue to 'SubmitForm' and closes the parent window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Production.Materiel
{
	/// <summary>
	/// prefix_choose_main 的摘要说明。
	/// </summary>
	public class prefix_choose_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Two queries share one command. The first gathers the prefixes, and the second reads the
		/// numbering rows for those prefixes, which the adapter then fills into a DataSet.
		/// </summary>
		private void ShowAll()
		{
			string[] Arrstr={"前缀","当前编号","说明","结束编号"};
			string strdeptid=null;
			string[] partid;
			string sqlstrgroup=null;
			int i;
			SqlDataReader dreader;
			SqlCommand scmd = new SqlCommand(); 
			scmd.Connection = sqlConnection1;
			DataSet objds = new DataSet();
			DataTable objdt;
			SqlDataAdapter objsda = new SqlDataAdapter();
			//将SQL语句传送给SqlDataAdapter对象的SelectCommand属性
			objsda.SelectCommand = scmd;
			// Closing first ensures Open does not fail if the connection was left open.
			sqlConnection1.Close();
			sqlConnection1.Open(); 
			int line=0;
			scmd.CommandText="select  前缀  from  系统数据_单据用户  where  组别='8100'and 用户帐号=@uid";
			scmd.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
			dreader= scmd.ExecuteReader();
			// Prefixes are joined with commas and split again below. For example, A and B give
			// "A,B" and then the filter " 前缀= @p0 or 前缀=@p1" with @p0=A and @p1=B.
			while (dreader.Read())
			{
				if (line==0)
				{
					strdeptid=dreader[0].ToString().Trim();
				}
				else
				{
					strdeptid=strdeptid+","+dreader[0].ToString().Trim();
				}
				line=line+1;
			}
			dreader.Close();
			sqlConnection1.Close(); 
			// The @uid parameter is removed so that only the prefix parameters go with the second
			// query.
			scmd.Parameters.Clear();
			if (strdeptid!=null)
			{
				partid=strdeptid.Split(',');
				sqlstrgroup=" 前缀= @p0";
				scmd.Parameters.Add(new SqlParameter("@p0",partid[0]));
				for (i=1;i<=partid.GetUpperBound(0);i++)
				{
					sqlstrgroup=sqlstrgroup+" or 前缀=@p"+i;
					scmd.Parameters.Add(new SqlParameter("@p"+i,partid[i]));
				}
			}
			// A user with no prefixes gets no binding and no cached table, so a later Search
			// returns at once.
			if (sqlstrgroup==null)
			{
				return;
			}
			Arrstr[0]="前缀";
			Arrstr[1]="当前编号";
			Arrstr[2]="说明";
			Arrstr[3]="结束编号";
			// The selected columns are the same four names the Init handler binds to.
			scmd.CommandText ="select "+Arrstr[0];
			for(i=1;i<=Arrstr.GetUpperBound(0);i++)
			{
				scmd.CommandText =scmd.CommandText +","+Arrstr[i];
            }
			scmd.CommandText =scmd.CommandText + string.Format(" from 系统数据_单据编号 where {0}",sqlstrgroup);		
			sqlConnection1.Close(); 
			sqlConnection1.Open(); 
			// The connection is already open, so Fill leaves it open, and it is closed right
			// after. Only the first table is used.
			objsda.Fill(objds);
			objdt= objds.Tables[0];
			sqlConnection1.Close(); 
			DataGridPro1.DataSource=objdt;
			DataGridPro1.DataBind();
			ViewState.Add("tblShowBom",objdt);
		}


		/// <summary>
		/// The clicked row index picks the grid item, and its first cell holds the prefix.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int i=iMouseDblClickedRowIndex;

			//取得双击中所在行
			string strPrefixID;
			// An empty cell renders as &nbsp;, which is stripped so an empty prefix comes back as
			// "".
			strPrefixID=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim().ToString().Replace("&nbsp;","");
			Session.Add("strPrefixID",strPrefixID);

			string strScriptFunction  = "";
			//返回父表单刷新
			strScriptFunction += "window.returnValue='SubmitForm';\n"; 
			strScriptFunction += "window.parent.close()";
			JSUtil.ExecuteStartup(this,strScriptFunction);
		}

		private void ShowSearchResult()
		{
			//取得Search的结果并显示,只在数据表格内显示，避免大批量的过程方式读取Session
			if (ViewState["tblShowBom"]==null)
			{
				return ;
			}
			// The search works on a copy, so the cached full list stays whole for later searches
			// or a ShowAll.
			DataTable theSearchTable=((DataTable)ViewState["tblShowBom"]).Copy();
			string SearchValue=null;
			bool bTrue=false;

			
			if (Session["EventArg"]!=null)
			{
				SearchValue=Session["EventArg"].ToString();
			}

			// A row is kept if any cell contains the search text. After a row is removed, j is
			// stepped back so the row that shifts into its place is checked. For example, with
			// rows A01 and B02 and the search text B, A01 is removed, j goes back to 0, and B02 is
			// kept.
			for (int j=0;j<theSearchTable.Rows.Count;j++)
			{
				bTrue=false;
				for (int k=0;k<theSearchTable.Columns.Count;k++)
				{
					if (theSearchTable.Rows[j][k].ToString().IndexOf(SearchValue)!=-1)
					{
						bTrue=true;
						break;
					}
				}
				if (!bTrue)
				{
					theSearchTable.Rows.RemoveAt(j);
					j--;
				}
			}

			DataGridPro1.DataSource=theSearchTable;
			DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}  
			// The double-click handler is attached again on every load, because subscriptions do
			// not survive postbacks.
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!this.IsPostBack)
			{				
				DataGridPro1.szColumnsWidth="60,80,180,80";
					ShowAll();
			}

			// Each event is cleared after it runs, so it acts only once.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
				}//switch(Session["Event"].ToString())
			}//if (Session["Event"]!=null)
			
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);

		}

		/// <summary>
		/// The four bound columns are added on every request, since columns added in code are not
		/// restored on postback.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] strHeader={"前缀","当前编号","说明","结束编号"};
			BoundColumn boundcolumn;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full; 
			DataGridPro1.bAllowMultiSelection=false;
			for(int i=0;i<=strHeader.GetUpperBound(0);i++)
			{
				boundcolumn=new BoundColumn();
				boundcolumn.HeaderText=strHeader[i];
				boundcolumn.DataField=strHeader[i];				
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}
		}
	}
}
