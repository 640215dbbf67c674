/*
 * Lists every distinct forecast number in 计划管理_供需主表 in a DataGridPro grid and hands the chosen one
 * to print.aspx through Session["ForecastNo_BomPlan_print0201"]. The grid column is added during
 * Init, and data is bound on every Load. A single click stores the clicked row's value. A double
 * click stores it and closes the window, as Confirm does, and both set window.returnValue to
 * "SubmitForm".
 */
using System;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Configuration;
using System.Timers;
using System.Web.Security;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI.WebControls;

namespace brametra.PlanManage.BomPlan
{
	/// <summary>
	/// BomPlanPrint01 的摘要说明。
	/// </summary>
	public class print0201 : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request because delegate subscriptions are not kept
			// between postbacks.
			this.DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking); 
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            
			this.BindData();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches print0201_Init before base.OnInit raises Init, so the
			// column exists before BindData runs in Load.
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
            this.Init += new System.EventHandler(this.print0201_Init);
		}
		#endregion

        #region 填充网格
        private void BindData()
        {
            using (SqlConnection MyConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]))
            {
            MyConnection.Open();
            SqlCommand cmd = new SqlCommand("SELECT DISTINCT 预测单号 FROM 计划管理_供需主表 ORDER BY 预测单号", MyConnection);

            // CloseConnection closes the connection when the reader is disposed. The grid binds
            // straight from the open reader, so binding must finish inside this block.
            using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                this.DataGridPro1.DataSource = reader;
                this.DataGridPro1.DataBind();
            }
            }
        }
        #endregion

        private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            // Cells[0] is the first cell of the double-clicked row.
            string strValue = this.DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
            Session.Add("ForecastNo_BomPlan_print0201", strValue);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this);
        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            // Nothing is stored when the selection is empty, so a deselect leaves any earlier
            // value in Session.
            if (DataGridPro1.SelectedItemCount == 0)
                return;

            string strValue = this.DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
            Session.Add("ForecastNo_BomPlan_print0201",strValue);
        }

        #region 工具条按钮
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                // Cancel only closes the window and does not clear a value already stored by a
                // selection.
                JSUtil.CloseWindow(this);
            }

            if (sender.ToString() == "ToolbarButton - btnConfirm")
            {
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }
        #endregion

        private void print0201_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.Top = 50; //表格在主窗体内的位置
            this.DataGridPro1.Height = 0;
            this.DataGridPro1.Align = DataGridPro.GridAlign.Bottom;//对齐方式
            BoundColumn bc = new BoundColumn();
            bc.HeaderText = "预测单号";
            bc.DataField = "预测单号";
            this.DataGridPro1.theDataGrid.Columns.Add(bc);
        }
	}  
 }
