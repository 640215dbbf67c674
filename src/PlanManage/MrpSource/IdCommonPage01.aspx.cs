/*
 * Lists sales orders in a grid inside a dialog and passes the chosen order number back through
 * Session. Init builds six grid columns, and Load attaches the grid handlers and rebinds on every
 * request. A click or double-click stores the first cell under SalesNo_IdCommonPage01.
 * Double-click or Confirm sets window.returnValue to SubmitForm before closing the window, while
 * Cancel closes it without setting that value.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine; 
using System.Configuration;
using System.Web.Mail;
using DataTransformService;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// IdCommonPage01 的摘要说明。
	/// </summary>
	public class IdCommonPage01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		/// <summary>
		/// Grid handlers are attached again on every request, because delegate subscriptions are
		/// not kept between postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			Bind();	
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches the Init handler, so it must run before base.OnInit
			// raises Init, or the columns would never be built.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.IdCommonPage01_Init);

		}
		#endregion

		protected void Bind()
		{
			SqlConnection _con=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			_con.Open();
			string strSql;
			// Only orders with status OP or SH whose sales type starts with the character 0 are
			// listed. These column names must match the DataField values set in Init.
			strSql="SELECT 销售订单号, 单据日期, 客户编号, 客户单号, 预出日期, 状态 FROM 销售订单_订单主表 WHERE (状态 IN ('OP', 'SH')) AND (SUBSTRING(销售类型, 1, 1) = '0')";
			SqlCommand myCommand=new SqlCommand(strSql,_con);
			// CloseConnection ties the connection's lifetime to the reader, so the connection is
			// released when the reader is closed after binding.
			SqlDataReader dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			try
			{
				DataGridPro1.DataSource=dr;
				DataGridPro1.DataBind();
			}
			finally
			{
				dr.Close();
			}

		}
	
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//选择行改变时的操作
			if (DataGridPro1.SelectedItemCount==0) 
			{
				return;
			}
			else
			{
				
				string sId1;
				// The row index is turned into a position on the current page: with PageSize 10,
				// row 23 maps to item 3.
				sId1=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.PageSize]).Cells[0]);
				Session.Add("SalesNo_IdCommonPage01",sId1);
				return;
			}
		}

		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			//双击行的操作
			string sId1;
			sId1=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex%DataGridPro1.PageSize]).Cells[0]);
			Session.Add("SalesNo_IdCommonPage01",sId1);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by comparing the sender's ToString text with "ToolbarButton -
			// " plus the button ID; any other button does nothing.
			if (sender.ToString()=="ToolbarButton - btnCancel") //取消
				
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnConfirm") //确认按钮
			{

                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void IdCommonPage01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom;

			string[] Arr={"销售订单号","单据日期","客户编号","客户单号","预出日期","状态"};
			BoundColumn cl;
			// GetUpperBound(0) is the last index, so one column is added per name, six in all, in
			// the same order as the SELECT list.
			for(int i=0;i<=Arr.GetUpperBound(0);i++)
			{
				cl = new BoundColumn();
				cl.HeaderText = Arr[i];
				cl.DataField = Arr[i];
				DataGridPro1.theDataGrid.Columns.Add(cl);
			}
		}
		

	}
}
