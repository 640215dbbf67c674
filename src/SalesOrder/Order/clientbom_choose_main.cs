/*
 * Lists client items matching a condition passed in Session["strSelectTerm"], and returns the
 * first column of the row that is double-clicked in Session["strClientBomID"]. The condition is
 * moved into ViewState, so later "ShowAll" events run the same query. The result is cached in
 * ViewState, where "Search" events filter it in memory. Session["Event"] selects between the two,
 * and the dialog closes with returnValue 'SubmitForm'.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Configuration;   //调用web.config文件
namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// clientbom_choose_main 的摘要说明。
	/// </summary>
	public class clientbom_choose_main : Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void ShowAll()
		{
			string strSelect=null;
			if(Session["strSelectTerm"]!=null)
			{
				// A new condition from the session replaces the one kept in ViewState and is then
				// removed from the session.
				this.ViewState["strSelectTerm"]=Session["strSelectTerm"].ToString();
				Session.Remove("strSelectTerm");
			}
			if(this.ViewState["strSelectTerm"]==null)
			{
				return;
			}
			strSelect=this.ViewState["strSelectTerm"].ToString();
			SqlDataAdapter sqlda = new SqlDataAdapter();
			SqlCommand sqlcmd = new SqlCommand();
			DataSet sqlds = new DataSet();
			sqlcmd.Connection=this.sqlConnection1;
			sqlda.SelectCommand=sqlcmd;
			string[] strShowFields={"客户物料编号","物料编号","客户物料简称","客户编号"};
			sqlcmd.CommandText="select "+strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlcmd.CommandText = sqlcmd.CommandText+","+strShowFields[i];
			}
			// The condition text is appended verbatim after "where", so it must be a complete SQL
			// condition over this table's columns. Example: term T gives "select <four fields>
			// from <table> where T".
			sqlcmd.CommandText = sqlcmd.CommandText + string.Format(" from   基础信息_客户物料   where {0}",strSelect);

			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlda.Fill(sqlds);			
			DataTable tb=sqlds.Tables[0];
			sqlConnection1.Close();
			this.DataGridPro1.DataSource=tb;
			this.DataGridPro1.DataBind();
			this.ViewState.Add("tblShowBom",tb);
		}
		
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int r = iMouseDblClickedRowIndex;
			// Only the first column, the client item number, is returned.
			string temp = DataGridPro1.theDataGrid.Items[r].Cells[0].Text.Trim().ToString();

			Session.Add("strClientBomID",temp);

			string strJScriptReturn = "";
			strJScriptReturn += "window.returnValue='SubmitForm';\n";
			strJScriptReturn += "window.parent.close()";
			JSUtil.ExecuteStartup(this,strJScriptReturn);
		}
		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;
			DataTable tb = (DataTable)this.ViewState["tblShowBom"];
			string strSearch=null;
			bool flag=false;
			if(Session["EventArg"]!=null)
			{
				strSearch=Session["EventArg"].ToString();
			}
			for(int i =0;i<tb.Rows.Count;i++)
			{
				flag=false;
				for(int j=0;j<tb.Columns.Count;j++)
				{
					// A null EventArg makes IndexOf throw. Removals change the cached table
					// itself, so repeated searches narrow the result until ShowAll reloads it.
					if(tb.Rows[i][j].ToString().IndexOf(strSearch)!=-1)
					{
						flag=true;
						break;
					}
				}
				if(!flag)
				{
					tb.Rows.RemoveAt(i);
					// Steps back so that the row which has moved into slot i is tested too.
					i--;
				}
			}
			this.DataGridPro1.DataSource=tb;
			this.DataGridPro1.DataBind();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
						//页面安全验证
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			this.DataGridPro1.OnDblClick+=new CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if(!IsPostBack)
			{
				// The four widths follow the order of the four fields used by the query and by the
				// Init handler.
				DataGridPro1.szColumnsWidth="100,100,150,100";
				ShowAll();
			}
			// The event is cleared only after it is handled; any other value is left in the
			// session.
			if(Session["Event"]!=null)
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
			this.ID="clientbom_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion


		/// <summary>
		/// Rebuilds the four bound columns on every request, with DataFields matching the query's
		/// field names, and allows only one selected row.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] strShowFields={"客户物料编号","物料编号","客户物料简称","客户编号"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn TemplateCol = new BoundColumn();
				TemplateCol.HeaderText=strShowFields[i];
				TemplateCol.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(TemplateCol);
			}
		}
	}
}
