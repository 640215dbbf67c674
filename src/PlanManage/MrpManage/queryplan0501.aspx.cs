/*
 * Picker dialog listing every distinct 预测单号 in the plan table, shown as 销售订单号. A single click
 * stores the clicked row's number in session as SalesId_queryplan0501, and a double-click stores
 * it and closes at once. Confirm closes with whatever that key then holds. Each of these closing
 * paths sets window.returnValue to SubmitForm, after which queryplan0401 reads the key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using System.Data.SqlClient;
using System.Configuration;
using DataTransformService;
using System.Web.Services;


namespace brametra.PlanManage.MrpManage
{
	public class queryplan0501 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;		//工具栏
		protected brametra.CustomControl.DataGridPro DataGridPro1;		//销售单据编号列表

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// 在此处放置用户代码以初始化页面
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);
			// Handlers are attached on every request, and BindData runs on postbacks too, so the
			// list is re-read from the database each time.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//绑定数据
			BindData();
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
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryplan0501_Init);
		}
		#endregion

		///<summary>
		///绑定数据
		///</summary>
		private void BindData()
		{
			//建立数据库连接
			SqlConnection sqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlConnection.Open();
			// No filter: every distinct number is listed in ascending order, and the alias matches
			// the DataField set in queryplan0501_Init.
			string sqlSelect="SELECT DISTINCT 预测单号 AS 销售订单号 FROM 计划管理_供需主表 ORDER BY 预测单号";
			SqlCommand sqlCommand=new SqlCommand(sqlSelect,sqlConnection);
			// CloseConnection hands the connection's lifetime to the reader: closing the reader
			// closes the connection.
			this.DataGridPro1.DataSource=sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
			this.DataGridPro1.DataBind();
		}

		///<summary>
		///DataGridPro控件的双击事件
		///</summary>
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			//选中值的编号
			string ItemChecked = this.DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
			// Session.Add replaces an existing key, so the double-clicked row overrides any
			// earlier single-click pick.
			Session.Add("SalesId_queryplan0501",ItemChecked);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}

		///<summary>
		///处理DataGridPro1的事件
		///</summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Returns when the click left no row selected, keeping the earlier pick in session.
			if( this.DataGridPro1.SelectedItemCount == 0 )
			{
				return;
			}

			//获取选中行的单据编号
            string ItemChecked = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			Session.Add("SalesId_queryplan0501",ItemChecked);
		}

		///<summary>
		///工具栏按钮事件
		///</summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//判断哪个按钮被点击
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				//关闭窗口
				JSUtil.CloseWindow(this);				
			}else if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				//传递值
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				//关闭窗口
				JSUtil.CloseWindow(this);
			}
		}

		private void queryplan0501_Init(object sender, System.EventArgs e)
		{
			// Layout and the single column are set in Init on every request; the column's
			// DataField matches the alias 销售订单号 in BindData.
			this.DataGridPro1.Top=50;
			this.DataGridPro1.Height=0;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Bottom;
			System.Web.UI.WebControls.BoundColumn c0 = new System.Web.UI.WebControls.BoundColumn();
			c0.HeaderText = "销售订单号";
			c0.DataField = "销售订单号";
			this.DataGridPro1.theDataGrid.Columns.Add(c0);
		}
	}
}
