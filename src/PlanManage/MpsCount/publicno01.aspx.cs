/*
 * Lists rows of 销售订单_订单主表 in a six-column grid so a user can pick a 销售订单号 from a dialog. Init adds
 * one bound column per field. Every Load then wires the grid's click events and binds the grid
 * through Bind. A click stores the first cell of the clicked row in session under
 * MpsCountpublicno-return. A double click stores it too, then sets the dialog's return value to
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

namespace brametra.PlanManage.MpsCount 
{
	/// <summary>
	/// publicno01 的摘要说明。
	/// </summary>
	public class publicno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);
			// Handlers must be attached on every request, because delegates added in code are not
			// kept across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			string SelectString;
			// DISTINCT applies to the whole six-column row, so one 销售订单号 can still appear more
			// than once if its other columns differ. 单据日期 is renamed 输入日期 to match the Init
			// column.
			SelectString="SELECT DISTINCT 销售订单号, 单据日期 AS 输入日期, 客户编号, 客户单号, 预出日期, 状态 FROM 销售订单_订单主表";
			Bind(SelectString);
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
			this.Init += new System.EventHandler(this.publicno01_Init);
		}
		#endregion


		#region 绑定DataGridPro1显示内容
		private void Bind(string SelectString)
		{
			SqlConnection thebrametraConnection = new SqlConnection();
			thebrametraConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// Open is outside the try, so a failed open is not alerted and the exception
			// propagates.
			thebrametraConnection.Open();
			SqlCommand theSqlCommand = new SqlCommand(SelectString,thebrametraConnection);
			
			
			try
			{
				// CloseConnection closes the connection when the reader closes. The explicit Close
				// below also runs after a caught failure.
				DataGridPro1.DataSource=theSqlCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception err)
			{
				// The whole exception text is shown in an alert, and the page still renders
				// afterwards.
				JSUtil.Alert(this,err.ToString());
			}
		
			thebrametraConnection.Close();
		}
		#endregion

		#region DataGridPro选择变动响应函数
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Returns before touching session when nothing is selected, leaving the earlier value
			// in place.
			if (DataGridPro1.SelectedItemCount==0) 	return; 

			string NoNeedValue;
			// The clicked index is taken modulo PageSize. With PageSize 15, index 31 reads
			// Items[1], and cell 0 holds 销售订单号.
			NoNeedValue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro1.PageSize].Cells[0]);
			
			// Session.Add overwrites an existing value under the same key, so only the latest
			// click is kept.
			Session.Add("MpsCountpublicno-return", NoNeedValue);
		}
		#endregion

		#region  dblclick响应函数
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			//得到双击的用户所在行的第一列用户编码的值
			string NeedValue;
			NeedValue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex % DataGridPro1.PageSize].Cells[0]);//注意第一列编号为0
			//在会话中装入相应的值
			Session.Add("MpsCountpublicno-return", NeedValue);
			// The opener of this modal dialog receives SubmitForm as its return value.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
		#endregion

		private void publicno01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=DataGridPro.GridAlign.Bottom;			
			
			BoundColumn adc;
			// Header text and DataField are the same name, so each must equal a column name
			// returned by the query in Page_Load.
			foreach (string asFieldName in new string[]{"销售订单号","输入日期","客户编号","客户单号","预出日期","状态"})
			{
				adc=new BoundColumn();
				adc.HeaderText=asFieldName;
				adc.DataField=asFieldName;
				DataGridPro1.theDataGrid.Columns.Add(adc);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Matches the sender's string form. Any other button does nothing.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this); //关闭窗口
			}
			else if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Confirm stores nothing itself and relies on the value the last click left in
				// session.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this); //关闭窗口
			}
			return;
		}
	}
}
