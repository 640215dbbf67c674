/*
 * Lists production task operations from 生产控制_任务工序 in a DataGridPro and hands the double-clicked
 * row back through session state. A session Event chooses the listing: ShowAll, a substring Search
 * on 生产订单号 using session EventArg, or editworking_b, which sets a ViewState flag. Without the flag
 * a double-click stores cells 生产订单号, 生产订单行号 and 工序名称 under strRow. With it, 工序号 and 工序名称 go under
 * strRow1. Either way returnValue becomes SubmitForm and the window closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Working
{
	public class editworking_select_producenum_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;	
		private System.Data.SqlClient.SqlConnection sqlconnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}		
			// Each case removes Event so a later postback does not rerun it.
			if(Session["Event"]!=null)
			{	
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
					{
						ShowAll();
						Session.Remove("Event");	
						break;
					}
					case "Search":
					{
						ShowSearchResult();
						Session.Remove("Event");	
						break;
					}
					case "editworking_b":
					{
						Session.Remove("Event");	
						// Kept in ViewState, the flag lasts across this window's postbacks and
						// changes what a double-click returns.
						ViewState.Remove("editworking_b");
						ViewState.Add("editworking_b","true");				
						break;
					}
				}	 	
			}
			// Init runs first and sets seven widths; on the first request this replaces them with
			// "80,30".
			if(!IsPostBack)
			{	
				DataGridPro1.szColumnsWidth="80,30";
				ShowAll();	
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
			this.Init += new System.EventHandler(this.editworking_select_producenum_main_Init);
		}
		#endregion
		
		private void ShowSearchResult()
		{			
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlconnection1;			
			mycommand.CommandText="  SELECT  生产控制_任务工序.生产订单号 ,   生产控制_任务工序.生产订单行号 ,  生产控制_任务工序.工序名称,";
			mycommand.CommandText+=" 生产控制_任务工序.工序号 ,  生产控制_任务工序.生产数量 ,    生产控制_任务工序.完工日期 ,";
			mycommand.CommandText+=" 生产控制_任务工序.物料编号     FROM 生产控制_任务工序  WHERE   生产订单号 like '%'+@eventarg+'%' ";
			// Session EventArg must be set before a Search event; the match is a substring, so
			// "123" also finds "A1234".
			mycommand.Parameters.Add(new SqlParameter("@eventarg",Session["EventArg"].ToString()));
			mycommand.CommandText+=" ORDER BY 生产控制_任务工序.生产订单号  ASC, 生产控制_任务工序.生产订单行号";
			mycommand.CommandText+=" ASC,  生产控制_任务工序.工序名称  ASC,   生产控制_任务工序.工序号   ASC";	
			sqlconnection1.Open();
			SqlDataReader mydatareader=mycommand.ExecuteReader();	
			ShowDataGrid(mydatareader);			
			mydatareader.Close();
			sqlconnection1.Close();
			// Cleared so the next search needs a new term.
			Session.Remove("EventArg");
		}
			
		private void ShowAll()
		{
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlconnection1;			
			mycommand.CommandText="  SELECT  生产控制_任务工序.生产订单号 ,   生产控制_任务工序.生产订单行号 ,  生产控制_任务工序.工序名称,";
			mycommand.CommandText+=" 生产控制_任务工序.工序号 ,  生产控制_任务工序.生产数量 ,    生产控制_任务工序.完工日期 ,";
			mycommand.CommandText+=" 生产控制_任务工序.物料编号     FROM 生产控制_任务工序  ";
			mycommand.CommandText+=" ORDER BY 生产控制_任务工序.生产订单号  ASC, 生产控制_任务工序.生产订单行号";
			mycommand.CommandText+=" ASC,  生产控制_任务工序.工序名称  ASC,   生产控制_任务工序.工序号   ASC ";	
			mycommand.Connection=sqlconnection1;			
			sqlconnection1.Open();
			SqlDataReader mydatareader=mycommand.ExecuteReader();	
			ShowDataGrid(mydatareader);		
			mydatareader.Close();
			sqlconnection1.Close();
		}
		
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The reader must still be open here; callers close it and the connection only after
			// DataBind returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		
		private void editworking_select_producenum_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			DataGridPro1.szColumnsWidth="80,80,50,40,50,50,50";
			// Names must equal the SELECT column names, and their order fixes the cell indexes
			// read in DblclickRowd: 0 生产订单号, 1 生产订单行号, 2 工序名称, 3 工序号.
			string[] ColumnsName={"生产订单号","生产订单行号","工序名称","工序号","生产数量","完工日期","物料编号"};
			foreach(string colName in ColumnsName)
			{
				System.Web.UI.WebControls.BoundColumn dgCol=new System.Web.UI.WebControls.BoundColumn();
				dgCol.HeaderText=colName;
				dgCol.DataField=colName;			
				DataGridPro1.theDataGrid.Columns.Add(dgCol);
			}
		}
		
		private void DblclickRowd	(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			if(ViewState["editworking_b"]!=null&&ViewState["editworking_b"].ToString()=="true")
			{
				string[] strRow=new string[2];
				// Flagged mode: element 0 is cell 3 (工序号) and element 1 is cell 2 (工序名称), the
				// reverse of the column order.
				strRow[0]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[3].Text.Trim();
				strRow[1]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[2].Text.Trim();
				Session.Add("strRow1",strRow);
				// Sets returnValue to SubmitForm before closing so the opening window receives it.
				JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
				JSUtil.CloseWindow(this);
			}
			else
			{		
				string[] strRow=new string[3];
				strRow[0]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[0].Text.Trim();
				strRow[1]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[1].Text.Trim();
				strRow[2]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[2].Text.Trim();
				Session.Add("strRow",strRow);
				JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
				JSUtil.CloseWindow(this);
			}		
		}	
	}
}
