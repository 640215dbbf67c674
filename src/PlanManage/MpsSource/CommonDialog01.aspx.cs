/*
 * Sales-order picker dialog. Each request builds the grid's six columns during Init, then Load
 * attaches the grid's click handlers and rebinds the grid from the order table. A click or double
 * click stores the clicked row's order number in session. A double click or the confirm button
 * also sets the window's return value to "SubmitForm" and closes the window, while cancel just
 * closes it.
 */
namespace brametra.PlanManage.MpsSource {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using brametra.CustomControl;
	using Microsoft.Web.UI.WebControls;

	
	/// <summary>
	/// CommonDialog01 的摘要说明。
	/// </summary>
	public class CommonDialog01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DblClicking);
			// Handlers are attached on every request because the page object, and with it every
			// subscription, is new each time.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			Bind();
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so InitializeComponent must run first or
			// CommonDialog01_Init, which adds the columns, would never be called.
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
			this.Init += new System.EventHandler(this.CommonDialog01_Init);

		}
		#endregion
		/// <summary>
		/// 绑定Grid
		/// </summary>
		protected void Bind()
		{
			SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlConnection1.Open();
			// Only orders whose sales-type code starts with '0' are listed; the selected column
			// names must match the DataField names set in CommonDialog01_Init.
			string strSQLCommand="SELECT 销售订单号, 单据日期, 客户编号, 客户单号, 预出日期, 状态 FROM 销售订单_订单主表 WHERE (SUBSTRING(销售类型, 1, 1) = '0')";
			SqlCommand myCommand = new SqlCommand(strSQLCommand, sqlConnection1);
			// The grid does not close the reader, so the connection is closed after binding.
			DataGridPro1.DataSource = myCommand.ExecuteReader(CommandBehavior.CloseConnection); //执行数据填充并关闭连接
			DataGridPro1.DataBind(); 
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// 当DataGridPro1水平滚动条选择状态变化时，将所选产品存储起来
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount == 0)
				return; 
			// The clicked index is reduced modulo the page size to address the current page's
			// items: with a page size of 10, index 23 picks item 3. Cell 0 holds the order number.
			string SelectedSalesNo = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.PageSize].Cells[0]);
			Session.Add("SalesNoOfCommonPage",SelectedSalesNo);
		}

		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string SelectedSalesNo = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex%DataGridPro1.PageSize].Cells[0]);
			Session.Add("SalesNoOfCommonPage",SelectedSalesNo);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//设定窗口的返回值并关闭窗口
			JSUtil.CloseWindow(this);
		}
		
		private void CommonDialog01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0; 
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
			BoundColumn myColumn;
			string[] FieldText = new string[]{"销售订单号", "单据日期", "客户编号", "客户单号", "预出日期", "状态"};
			for(int i =0;i <= FieldText.GetUpperBound(0);i++)
			{
				myColumn = new BoundColumn();
				myColumn.HeaderText = FieldText[i]; myColumn.DataField = FieldText[i];
				DataGridPro1.theDataGrid.Columns.Add(myColumn); 
			}
		}

		/// <summary>
		/// 点击“放弃”和“确定”执行确定方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text; any other button does nothing.
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnConfirm")
			{
				// Confirm writes nothing to session itself; the caller gets whatever order number
				// the last click stored.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//设定窗口的返回值并关闭窗口
				JSUtil.CloseWindow(this);
			}
		}
	}
}
