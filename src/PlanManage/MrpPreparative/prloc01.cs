/*
 * Warehouse picker dialog. Each request binds the grid to every row of 仓储库存_仓库编号. A clicked row's
 * first cell is stored in Session["prloc02prlocid"] for the opening page to read. A single click
 * only records the choice. A double click, or Confirm after a row has been clicked, sets
 * window.returnValue to "SubmitForm" and closes the window. Cancel closes the window without
 * setting a return value. Columns are built during Init, and the grid's click handlers are
 * attached again on every Load.
 */
namespace brametra.PlanManage.MrpPreparative
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class prloc01 : Page
    {
        protected DataGridPro DataGridPro1;
        protected Toolbar Toolbar1;

        /// <summary>
        /// Opens its own connection on each call. DataBind consumes the whole reader before Close
        /// runs.
        /// </summary>
        private void Bind()
        {
            SqlConnection activeConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            activeConnection.Open();
            SqlCommand command = new SqlCommand("SELECT 仓库编号, 仓库名称 FROM 仓储库存_仓库编号", activeConnection);
            this.DataGridPro1.DataSource = command.ExecuteReader(CommandBehavior.CloseConnection);
            this.DataGridPro1.DataBind();
            activeConnection.Close();
        }

        /// <summary>
        /// Cell 0 is the 仓库编号 column, which is added first in prloc01_Init. Session.Add replaces
        /// any earlier value under the same key, so only the latest click is kept.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            if (this.DataGridPro1.SelectedItemCount != 0)
            {
                string cellValue = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
                base.Session.Add("prloc02prlocid", cellValue);
            }
        }

        private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string cellValue = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
            base.Session.Add("prloc02prlocid", cellValue);
            // The opener receives "SubmitForm" as the dialog's return value and can then read the
            // session key.
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            base.Load += new EventHandler(this.Page_Load);
            base.Init += new EventHandler(this.prloc01_Init);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // The page object is new for each request, so the grid handlers must be attached on
            // every Load, postbacks included, or clicks would not reach this page.
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            if (!base.IsPostBack)
            {
                // The key is cleared on first display, so pressing Confirm before any click
                // returns nothing instead of a pick left over from an earlier visit.
                base.Session.Remove("prloc02prlocid");
            }
            this.Bind();
        }

        private void prloc01_Init(object sender, EventArgs e)
        {
            this.DataGridPro1.Top = 50;
            this.DataGridPro1.Height = 0;
            this.DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
            // Columns are created in Init so they exist before Load binds data and before postback
            // click handlers index into cell 0.
            BoundColumn column1 = new BoundColumn();
            column1.HeaderText = "仓库编号";
            column1.DataField = "仓库编号";
            this.DataGridPro1.theDataGrid.Columns.Add(column1);
            column1 = new BoundColumn();
            column1.HeaderText = "仓库名称";
            column1.DataField = "仓库名称";
            this.DataGridPro1.theDataGrid.Columns.Add(column1);
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the text their ToString returns.
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnConfirm")
            {
                // Confirm returns the last row clicked in this dialog; with no row clicked it
                // does nothing.
                if (base.Session["prloc02prlocid"] == null)
                {
                    return;
                }
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }
    }
}
