/*
 * Lists open sales orders and open forecasts in a grid so a user can pick one from a dialog. Init
 * adds the two bound columns first. Every Load then wires the grid's click events and rebinds it
 * from a single query. A click stores the first cell of the clicked row in session under
 * OrderNo-MpsCountPublicDialog01. A double click stores it too, sets the dialog's return value to
 * SubmitForm and closes the window.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;


namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// publicdialog01 的摘要说明。
	/// </summary>
	public class publicdialog01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);
			// Handlers are attached again on every request, because delegates added in code are
			// not kept across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			Bind();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.publicdialog01_Init);

		}
		#endregion
		
		#region 绑定datagridpro内容
		protected void Bind()		
		{
			SqlConnection thebrametraConnection = new SqlConnection();
			thebrametraConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			thebrametraConnection.Open();
			// UNION takes its column names from the first SELECT, so forecast 号码 values appear
			// under 销售订单号, the DataField the Init columns expect. It also drops duplicate rows.
			// The inner joins keep an 'OP' forecast only if it has 计划管理_子项预测 rows and a 计划管理_计划参数
			// row for its 预测版本.
			string SelectString="SELECT 销售订单号, 状态 FROM 销售订单_订单主表 WHERE (状态 NOT IN ('NA', 'PE', 'CL')) UNION SELECT 计划管理_产品预测.号码, 计划管理_产品预测.状态 FROM 计划管理_产品预测 INNER JOIN 计划管理_子项预测 ON 计划管理_产品预测.预测版本 = 计划管理_子项预测.预测版本 AND 计划管理_产品预测.号码 = 计划管理_子项预测.号码 INNER JOIN 计划管理_计划参数 ON 计划管理_子项预测.预测版本 = 计划管理_计划参数.预测版本 WHERE (计划管理_产品预测.状态 = 'OP') ";
			SqlCommand theSqlCommand = new SqlCommand(SelectString,thebrametraConnection);       
			// CloseConnection ties the connection to the reader, so closing the reader closes the
			// connection opened above.
			DataGridPro1.DataSource=theSqlCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			DataGridPro1.DataBind();
			
			
		}
		#endregion

		#region DataGridPro选择模式下选项发生变化事件函数
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Returns before touching session when nothing is selected, so the previously stored
			// value stays in place.
			if (DataGridPro1.SelectedItemCount==0) return;
		
			string OrderNoNeedValue;
			// The clicked index is reduced modulo PageSize before indexing Items. With PageSize
			// 10, index 23 reads Items[3]. Cell 0 is the 销售订单号 column.
			OrderNoNeedValue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.PageSize].Cells[0]);
			
			
			// Session.Add replaces any value already under this key, so only the latest click is
			// kept.
			Session.Add("OrderNo-MpsCountPublicDialog01",OrderNoNeedValue);
		}
		#endregion

		#region dblclick响应函数
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string OrderNoNeedValue;
			OrderNoNeedValue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex % DataGridPro1.PageSize].Cells[0]);
		
			
			Session.Add("OrderNo-MpsCountPublicDialog01",OrderNoNeedValue);
			
			// window.returnValue is what a modal dialog hands back to the page that opened it.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
		#endregion


		/// <summary>
		/// Runs at Init, before Load binds, so the columns exist when DataBind runs. They are
		/// rebuilt on every request.
		/// </summary>
		private void publicdialog01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=DataGridPro.GridAlign.Bottom;			
			
			BoundColumn adc;
			foreach (string asFieldName in new string[]{"销售订单号","状态"})
			{
				adc=new BoundColumn();
				adc.HeaderText=asFieldName;
				adc.DataField=asFieldName;
				DataGridPro1.theDataGrid.Columns.Add(adc);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is chosen by the sender's string form. Any button other than Cancel and
			// Confirm does nothing.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this); //关闭窗口
			}
			else if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Confirm stores nothing itself. The opener gets whatever the last click or double
				// click left in session.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this); //关闭窗口
			}
			return;
		}

	}
}
