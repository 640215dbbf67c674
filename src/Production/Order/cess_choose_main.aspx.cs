/*
 * Shows rows of 基础信息_税率编号 whose 税率 is not null and returns the row the user double-clicks. ShowAll
 * loads a DataTable and keeps it in ViewState. ShowSearchResult filters a copy of that table in
 * memory by Session["EventArg"]. The double-click stores 税率 in Session["fCess"], sets returnValue
 * to 'SubmitForm' and closes the parent window. Session["Event"] ("ShowAll" or "Search") chooses
 * the action and is cleared after use.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	/// <summary>
	/// cess_choose_main 的摘要说明
	/// 可自动计算的销售价格中选择税率
	/// </summary>
	public class cess_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// 显示记录集内容
		/// </summary>
		private void ShowAll()
		{
			string[] str;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			DataSet myDS=new DataSet();
			DataTable myDT;
			SqlDataAdapter myDA=new SqlDataAdapter();
			myDA.SelectCommand=cmd;
			str=new string[4];
			str[0]="税率编号";
			str[1]="说明";
			str[2]="税率";
			str[3]="修改次数";
			// GetUpperBound(0) is 3, so the loop appends str[1] to str[3], giving "select
			// 税率编号,说明,税率,修改次数".
			cmd.CommandText="select "+str[0];
			for(int i=1;i<=str.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+str[i];
			}
			cmd.CommandText+="   from   基础信息_税率编号  where  税率   IS  NOT NULL ";
			// Closing first means Open cannot find the connection already open; Close on a closed
			// connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();
			
			myDA.Fill(myDS);
			myDT=myDS.Tables[0];
			sqlConnection1.Close();			
			DataGridPro1.DataSource=myDT;
			DataGridPro1.DataBind();
			// The table is serialized into the page's view state, so a later search filters this
			// stored copy instead of querying again.
			this.ViewState.Add("tblShowBom",myDT);
		}

		/// <summary>
		/// 双击所要选择的行
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="iMouseDblClickedRowIndex"></param>
		/// <param name="iMouseDblClickedColumnIndex"></param>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int iGridRowIndex=iMouseDblClickedRowIndex;
			// Cell 2 is the 税率 column, and float.Parse reads its text in the server's current
			// culture.
			float cess=float.Parse(((DataGridItem)DataGridPro1.theDataGrid.Items[iGridRowIndex]).Cells[2].Text.Trim().ToString());
			Session.Add("fCess",cess);
			string js="";
			js+="window.returnValue='SubmitForm';\n";
			js+="window.parent.close()";
			JSUtil.ExecuteStartup(this,js);


		}
		#region 搜索显示
		/// <summary>
		/// 搜索显示
		/// </summary>
		private void ShowSearchResult()
		{
			if (this.ViewState["tblShowBom"]==null)
			{
				return;
			}
			// Copy() lets rows be removed for display while the stored table stays whole for the
			// next search or ShowAll.
			DataTable myDT=((DataTable)this.ViewState["tblShowBom"]).Copy();
			string szTmp=null;
			bool bFlag=false;
			
			if (Session["EventArg"]!=null)
			{
				szTmp=Session["EventArg"].ToString();
			}
			
			// A row is kept when any of its column texts contains szTmp. RemoveAt shifts the later
			// rows down, so j-- re-checks the same index. Example: rows A, B, C with only B
			// failing: at j=1 B is removed, C moves to index 1, j drops to 0 and the loop checks C
			// at 1.
			for(int j=0;j<myDT.Rows.Count;j++)
			{
				bFlag=false;
				for(int i=0;i<myDT.Columns.Count;i++)
				{
					if(myDT.Rows[j][i].ToString().IndexOf(szTmp)!=-1)
					{
						bFlag=true;
						break;
					}
				}
				if(!bFlag)
				{
					myDT.Rows.RemoveAt(j);
					j--;
				}
			}
			DataGridPro1.DataSource=myDT;
			DataGridPro1.DataBind();
		}
		#endregion

		/// <summary>
		/// 页面加载方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The double-click handler is attached on every request, because event handlers are
			// not kept across postbacks.
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if(!IsPostBack)
			{	
				// Four widths, one for each of the four bound columns built in the Init handler.
				DataGridPro1.szColumnsWidth="100,200,80,100";		//设置各个结点的宽度
				ShowAll();
			}

			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.Init += new System.EventHandler(this.cess_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Builds the four bound columns in Init on every request, with single-row selection. Each
		/// DataField equals a name in the SELECT list built by ShowAll.
		/// </summary>
		private void cess_choose_main_Init(object sender, System.EventArgs e)
		{
			//定义显示的列标题
			string[] szCols={"税率编号","说明","税率","修改次数"};

			BoundColumn myBoundColumn;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;	//定义表头显示方式 
			this.DataGridPro1.bAllowMultiSelection=false;
			for(int i=0;i<=szCols.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=szCols[i];
				myBoundColumn.DataField=szCols[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}		
		
	}
}
