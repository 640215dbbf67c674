/*
 * Lists approved production orders from 生产控制_已审订单 in a DataGridPro for update_main to pick from.
 * Only rows of 类型 C or M whose 状态 is neither '0' nor '9' appear. The first request lists all of
 * them, and a session Event of ShowAll or Search relists them, Search matching 生产订单号 by substring
 * on session EventArg. A double-click puts the row's 生产订单号 and 行号 into session ProductionID and
 * RowID, sets returnValue to SubmitForm and closes the window.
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
	public class update_selectproducenum_frame : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1;	
		private System.Data.SqlClient.SqlConnection sqlconnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

			
		private void ShowAll()
		{
			SqlCommand mycommand=new SqlCommand();
			
			mycommand.CommandText=" SELECT  生产控制_已审订单.生产订单号 ,  生产控制_已审订单.行号 ,  生产控制_已审订单.物料编号 ,";
			mycommand.CommandText+=" 生产控制_已审订单.库存单位 ,  生产控制_已审订单.生产数量 ,生产控制_已审订单.预完工日 ,";
			mycommand.CommandText+=" 生产控制_已审订单.生产部门 ";
			mycommand.CommandText+=" FROM 生产控制_已审订单 ";
			mycommand.CommandText+=" WHERE (生产控制_已审订单.类型 = 'C' or          ( 生产控制_已审订单.类型 = 'M') ) and ";
			mycommand.CommandText+=" ( 生产控制_已审订单.状态 <> '0' ) and          ( 生产控制_已审订单.状态 <> '9' ) ";
			mycommand.CommandText+=" ORDER BY 生产控制_已审订单.生产订单号          ASC,           生产控制_已审订单.行号          ASC  ";
			mycommand.Connection=sqlconnection1;			
			sqlconnection1.Open();
			SqlDataReader mydatareader=mycommand.ExecuteReader();	
			ShowDataGrid(mydatareader);		
			mydatareader.Close();
			sqlconnection1.Close();
		}
			
		private void ShowSearchResult()
		{
			SqlCommand mycommand=new SqlCommand();
			// With DISTINCT and sorting by 生产订单号 alone, search results can come in a different row
			// order than ShowAll, which also sorts by 行号.
			mycommand.CommandText="SELECT DISTINCT  生产订单号 ,生产控制_已审订单.行号, 生产控制_已审订单.物料编号,";
			mycommand.CommandText+=" 生产控制_已审订单.库存单位 ,生产控制_已审订单.生产数量,  生产控制_已审订单.预完工日 , 生产控制_已审订单.生产部门 FROM 生产控制_已审订单 ";
			mycommand.CommandText+=" where (类型='M' OR  类型='C') and (( 生产控制_已审订单.状态 <> '0' ) and( 生产控制_已审订单.状态 <> '9' ) ) and\t生产订单号 like '%'+@eventarg+'%' ORDER BY 生产订单号 ASC";
			// EventArg must be set before a Search event; unlike the task picker, this page leaves
			// it in session afterwards.
			mycommand.Parameters.Add(new SqlParameter("@eventarg",Session["EventArg"].ToString()));
			mycommand.Connection=sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader mydatareader=mycommand.ExecuteReader();	
			ShowDataGrid(mydatareader);		
			mydatareader.Close();
			sqlconnection1.Close();
		}
		
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// Bound while the reader is open; callers close it only after DataBind returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The full list is bound before Event is handled, so a Search on the first request
			// rebinds the grid with the filtered rows.
			if(!IsPostBack)
			{	
				DataGridPro1.szColumnsWidth="80,30";
				ShowAll();	
			}
			if(Session["Event"]!=null)
			{	
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
					{
						ShowAll();
						// Setting the key to null makes the null check above fail on later
						// requests, just as removing it would.
						Session["Event"]=null;	
						break;
					}
					case "Search":
					{
						ShowSearchResult();
						Session["Event"]=null;	
						break;
					}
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
			this.Init += new System.EventHandler(this.update_selectproducenum_frame_Init);

		}
		#endregion

		private void update_selectproducenum_frame_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);	
			// Names must equal the SELECT column names; their order makes cell 0 生产订单号 and cell 1
			// 行号 for DblclickRowd.
			string[] ColumnsName={"生产订单号","行号","物料编号","库存单位","生产数量","预完工日","生产部门"};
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

				
			string Production=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[0].Text.Trim();
			string RowID=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[1].Text.Trim();
			// update_main reads RowID and ProductionID on its next load and removes them.
			Session.Add("RowID",RowID);
			Session.Add("ProductionID",Production);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}	
		
	}
}
