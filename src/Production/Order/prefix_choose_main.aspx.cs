/*
 * Lists the prefix rows the signed-in user may pick and returns the picked prefix through the
 * session. ShowAll reads the user's 前缀 values for group 'MOM' and builds an OR filter from them.
 * It loads the matching 系统数据_单据编号 rows into DataGridPro1 and caches the table in
 * ViewState["tblShowBom"]. ShowSearchResult filters that cached table in memory, so it needs
 * ShowAll to have run earlier in the same view state. Commands arrive from the toolbar frame as
 * Session["Event"] values "ShowAll" or "Search". A double-click stores the prefix and closes the
 * dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DataTransformService;


using brametra.CustomControl;




namespace brametra.Production.Order
{
	/// <summary>
	/// prefix_choose_main 的摘要说明。
	/// </summary>
	public class prefix_choose_main : System.Web.UI.Page
	{

		/// <summary>
		/// Shared by every query on the page; each step opens and closes it around its own work.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region "显示所有记录 方法 ShowAll() "
		/// <summary>
		/// Runs two queries: first it collects the user's prefixes, then it selects the four
		/// display columns for those prefixes only. When the user has no prefixes it returns
		/// without binding, and the grid keeps what it showed.
		/// </summary>
		private void ShowAll()
		{
			// These names serve both as selected columns and as grid fields. They must match the
			// DataField values set in prefix_choose_main_Init.
			string[] strFieldName=new string[4];

				strFieldName[0]="前缀";
				strFieldName[1]="当前编号";
				strFieldName[2]="说明";
				strFieldName[3]="结束编号";
			SqlCommand sqlComm1=new SqlCommand();

			string[] arrDepart;
			string strConfidition=null;
			string strWhere=null;

			SqlDataReader sdr;


			sqlComm1.Connection =this.sqlConnection1;
			DataSet dst=new DataSet();
			DataTable oTable;
			SqlDataAdapter Sqldat=new SqlDataAdapter();

			Sqldat.SelectCommand =sqlComm1;

			// Closing first makes Open work even if the shared connection was left open; closing
			// an already closed SqlConnection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();
			int i=0;
			sqlComm1.CommandText="select  前缀  from  系统数据_单据用户  where  组别='MOM'and 用户帐号=@uid";
			// The parameter stays attached to sqlComm1 when the command is reused below; the
			// second query does not reference it.
			sqlComm1.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			sdr = sqlComm1.ExecuteReader();
			// Joins the trimmed prefixes with commas, so rows "A " and "B" give "A,B".
			while (sdr.Read())
			{
				if(i==0)
				{
					strConfidition = sdr[0].ToString().Trim();
				}
				else
				{
					strConfidition = strConfidition +","+ sdr[0].ToString().Trim();
				}
				i++;
			}
			sdr.Close();
			sqlConnection1.Close();
			if ( strConfidition != null)
			{
				// Each value is quoted with single quotes doubled, so "A,B" becomes " 前缀= 'A'or
				// 前缀='B'".
				arrDepart = strConfidition.Split(',');

				strWhere = " 前缀= '"+ arrDepart[0].Replace("'","''")+"'";

				for (int j=1;j<=arrDepart.GetUpperBound(0);j++)
				{
					strWhere =strWhere+ "or 前缀='"+arrDepart[j].Replace("'","''")+"'";
				}
			}
			// strWhere is still null only when the first query returned no rows.
			if (strWhere == null)
			{
				return;
			}

			// Builds "select 前缀,当前编号,说明,结束编号" from the name array.
			sqlComm1.CommandText ="select "+strFieldName[0];

			for (int j=1;j<=strFieldName.GetUpperBound(0);j++)
			{
				sqlComm1.CommandText =sqlComm1.CommandText+"," +strFieldName[j];
			}

			sqlComm1.CommandText =sqlComm1.CommandText + string.Format(" from 系统数据_单据编号 where {0}",strWhere);

			sqlConnection1.Close();
			sqlConnection1.Open();
			// Fill runs the adapter's SelectCommand, which is sqlComm1 carrying the text just
			// built.
			Sqldat.Fill(dst);
			oTable=dst.Tables[0];
			sqlConnection1.Close();

			DataGridPro1.DataSource=oTable;
			DataGridPro1.DataBind();
			// ShowSearchResult filters this cached table; it survives postbacks in view state.
			ViewState.Add("tblShowBom",oTable);
		}
		#endregion


		#region " 必要的设计器变量。"
		#endregion

		#region " 页面载入中初始化界面需要的数据 "
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
		


			// Attached again on every request, because event subscriptions do not carry over
			// between requests.
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if(!IsPostBack)
			{
				// Four widths, one for each column, in caption order.
				DataGridPro1.szColumnsWidth="60,80,180,80";
				ShowAll();
			}

			// Event is reset after it is handled so a later postback does not repeat it. Other
			// values stay in the session untouched.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll": 
						ShowAll();
						Session["Event"]=null;
						return;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						return;
				}
			}
		
		}
		#endregion " 页面载入中初始化界面需要的数据 "

		#region " Web 窗体设计器生成的代码 "
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
		#endregion

		/// <summary>
		/// Runs on every request during Init, before Load. The grid has its four bound columns
		/// whether it binds fresh data or restores state.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] strFieldsCaptions=new string[4];
			strFieldsCaptions[0]="前缀";
			strFieldsCaptions[1]="当前编号";
			strFieldsCaptions[2]="说明";
			strFieldsCaptions[3]="结束编号";



			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			// Only one row can be selected at a time.
			DataGridPro1.bAllowMultiSelection=false;

			for(int j=0;j<=strFieldsCaptions.GetUpperBound(0);j++)
			{
				System.Web.UI.WebControls.BoundColumn theColumn=new BoundColumn();
				theColumn.HeaderText=strFieldsCaptions[j];
				theColumn.DataField=strFieldsCaptions[j];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}

		}


		#region "显示搜索结果 方法 ShowSearchResult() "
		/// <summary>
		/// Keeps a row when any of its cells contains Session["EventArg"] as a substring, so "A0"
		/// keeps a row whose prefix is "A01". It works on a copy, so the cached table keeps every
		/// row for later searches.
		/// </summary>
		private void ShowSearchResult()
		{
			// Nothing is bound when no table has been cached yet.
			if(ViewState["tblShowBom"]==null) return;

			DataTable tblBomExp=((DataTable)ViewState["tblShowBom"]).Copy();
			string strConfidition=null;
			bool boolInclude=false;
			if(Session["EventArg"]!=null)
				strConfidition=Session["EventArg"].ToString();
			for(int i=0;i<tblBomExp.Rows.Count;i++)
			{
				boolInclude=false;
				for(int j=0;j<tblBomExp.Columns.Count;j++)
					if(tblBomExp.Rows[i][j].ToString().IndexOf(strConfidition)!=-1)
					{
						boolInclude=true;
						break;
					}
				if(!boolInclude)
				{
					// After RemoveAt, the next row shifts into index i, so i steps back to test
					// that row.
					tblBomExp.Rows.RemoveAt(i);
					i--;
				}
			}
			DataGridPro1.DataSource=tblBomExp;
			DataGridPro1.DataBind();
		}
		#endregion



		/// <summary>
		/// Takes the first cell of the double-clicked row (the 前缀 column) and stores it in
		/// Session["strPrefixID"]. It then sets the window's return value to 'SubmitForm' and
		/// closes the parent window.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iDoubleSelectedRowIndex=iMouseDblClickedRowIndex;
			string szDelta1=((TableRow)DataGridPro1.theDataGrid.Items[iDoubleSelectedRowIndex]).Cells[0].Text.Trim().ToString();
			Session.Add("strPrefixID",szDelta1);

			string	returnValue	=	"";
					returnValue		+=	"window.returnValue='SubmitForm';\n";
					returnValue		+=	"window.parent.close()";

			JSUtil.ExecuteStartup(this,returnValue);

		}
	}
}
