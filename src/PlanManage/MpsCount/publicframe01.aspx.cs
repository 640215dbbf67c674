/*
 * Shows each distinct 预测单号 from 计划管理_供需主表 in a grid, aliased as 销售订单号码, so a user can pick one
 * from a dialog. Init adds the single bound column. Every Load then wires the grid's click events
 * and binds the grid through Bind. A click stores the first cell of the clicked row in session
 * under MpsCountpublicframe-return. A double click also stores it, then sets the dialog's return
 * value to SubmitForm and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// publicframe01 的摘要说明。
	/// </summary>
	public class publicframe01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);
			// Handlers are attached on every request, because delegates added in code are not kept
			// across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// The alias must equal the DataField set in publicframe01_Init, or the column cannot
			// bind.
			string SelectString="SELECT DISTINCT 预测单号 AS 销售订单号码 FROM 计划管理_供需主表";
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
			this.Init += new System.EventHandler(this.publicframe01_Init);
		}
		#endregion

		#region 绑定DataGridPro1显示内容
		private void Bind(string SelectString)
		{
			SqlConnection thebrametraConnection = new SqlConnection();
			thebrametraConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// Open sits outside the try, so a failed open is not alerted and the exception leaves
			// the page.
			thebrametraConnection.Open();
			SqlCommand theSqlCommand = new SqlCommand(SelectString,thebrametraConnection);
				
			try
			{
				// With CloseConnection, closing the reader also closes the connection. The Close
				// below still runs after an alerted failure, because the catch swallows it.
				DataGridPro1.DataSource=theSqlCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception err)
			{
				// The full exception text, stack included, goes to the browser alert, and the page
				// then carries on rendering.
				JSUtil.Alert(this,err.ToString());
			}
		
			thebrametraConnection.Close();
		}
		#endregion
		
		#region 方法集
		

		#region DataGridPro选择变动响应函数
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Returns before touching session when nothing is selected, so the earlier stored
			// value stays.
			if (DataGridPro1.SelectedItemCount==0) 	return; 

			string NoNeedValue;
			// Modulo PageSize maps the clicked index into the Items of the current page. With
			// PageSize 20, index 45 reads Items[5].
			NoNeedValue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro1.PageSize].Cells[0]);
			
			Session.Add("MpsCountpublicframe-return", NoNeedValue);
		}
		#endregion

		#region  dblclick响应函数
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			//得到双击的用户所在行的第一列用户编码的值
			string NeedValue;
			NeedValue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex % DataGridPro1.PageSize].Cells[0]);//注意第一列编号为0
			//在会话中装入相应的值
			Session.Add("MpsCountpublicframe-return", NeedValue);
			// The page that opened this modal dialog receives SubmitForm as its return value.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
		#endregion
		
		#endregion

		private void publicframe01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=DataGridPro.GridAlign.Bottom;			
			
			BoundColumn adc;
			adc=new BoundColumn();
			adc.HeaderText="销售订单号码";
			adc.DataField="销售订单号码";
			DataGridPro1.theDataGrid.Columns.Add(adc);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Matches the sender's string form. Buttons other than Cancel and Confirm fall through
			// with no effect.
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
			return;//直接跳出单击事件
		}



	}
}
