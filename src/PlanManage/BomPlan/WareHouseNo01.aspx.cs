/*
 * Shows warehouses from the dbo.WareHouseId stored procedure in a grid so the user can pick one.
 * The chosen id goes into the session key ChooseWareHouseId for the caller to read. The Init
 * handler builds the two grid columns before Page_Load binds the data on the first request.
 * Selecting a row stores the id of that row. A double-click or OK sets the window's return value
 * to "SubmitForm" and closes the window. Cancel clears the session key and closes the window.
 */
namespace brametra.PlanManage.BomPlan
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls;
	
	public class WareHouseNo01 : System.Web.UI.Page 
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            // These handlers are attached on every request, postbacks included, because delegate
            // subscriptions are not kept between requests.
            DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            if (!IsPostBack)
            {
                Bind();
            }
		}
		#region 生成的Web 窗体设计器代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.WareHouseNo01_Init);

		}
		#endregion

        #region 数据绑定
        private void Bind()
        {
            SqlConnection dataConn;
            SqlCommand dataCommand;

            dataConn = new SqlConnection(
                ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            dataConn.Open();
            dataCommand = new SqlCommand("dbo.WareHouseId", dataConn);
            dataCommand.CommandType = CommandType.StoredProcedure;

            // The grid does not close the reader, so the connection is closed after binding.
            this.DataGridPro1.DataSource = dataCommand.ExecuteReader(CommandBehavior.CloseConnection);
            DataGridPro1.DataBind();
            dataConn.Close();
        }
        #endregion
        #region 双击
        private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,
            int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string sWareHouseId;
            
            // Cells[0] is the first column added in WareHouseNo01_Init, so the stored value is the
            // warehouse number column.
            sWareHouseId = DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
            
            Session.Add("ChooseWareHouseId", sWareHouseId);
            // The return value is set before closing, so the opener can tell a pick from a cancel.
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this);
        }
        #endregion 

        #region 表格中选择项改变
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,
            bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string sWareHouseId;
            
            //如果没有选中行
            if (DataGridPro1.SelectedItemCount == 0)
            {
                return;
            }

            sWareHouseId = DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
            Session.Add("ChooseWareHouseId", sWareHouseId);
        }
        #endregion

        #region 初始化
        private void WareHouseNo01_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.Top = 50;
            DataGridPro1.Height = 0;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;

            BoundColumn boldClmn;

            // Each string serves as both header and DataField, so the stored procedure must return
            // columns with exactly these names or binding fails.
            string[] saHeader = { "仓库编号", "仓库名称" };
            for (int i = 0; i <= saHeader.GetUpperBound(0); i++)
            {
                boldClmn = new BoundColumn();

                boldClmn.HeaderText = saHeader[i];
                boldClmn.DataField = saHeader[i];

                DataGridPro1.theDataGrid.Columns.Add(boldClmn);
            }
        }
        #endregion

        #region 工具栏按钮
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	    {
			// The button is recognised only by the exact text that sender.ToString() returns.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
                Session["ChooseWareHouseId"] = null;
				JSUtil.CloseWindow(this);
				return;
			}
			// OK writes nothing to the session itself. It returns whatever the last selection or
			// double-click stored, which may be nothing.
			if (sender.ToString()=="ToolbarButton - btnOK") 
			{
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
			}
		}
		#endregion
	}
}
