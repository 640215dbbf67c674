/*
 * Warehouse list dialog. Each request rebinds every 仓库编号 and 仓库名称 row, and a click stores the
 * row's first cell in Session["prloc02prlocid"]. A double click stores the value, sets
 * window.returnValue to "SubmitForm" and closes the window. The session key is not cleared on
 * first display, so a value stored earlier in the session stays until a row is clicked. The
 * toolbar handler has an empty body.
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

    public class prloc02 : Page
    {
        protected DataGridPro DataGridPro1;
        protected Toolbar Toolbar1;

        private void Bind()
        {
            SqlConnection activeConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            activeConnection.Open();
            SqlCommand command = new SqlCommand("SELECT 仓库编号, 仓库名称 FROM 仓储库存_仓库编号", activeConnection);
            // The reader is bound before the connection is closed, since closing the connection
            // also ends the reader.
            this.DataGridPro1.DataSource = command.ExecuteReader(CommandBehavior.CloseConnection);
            this.DataGridPro1.DataBind();
            activeConnection.Close();
        }

        /// <summary>
        /// Runs only when the grid reports at least one selected row. Session.Add overwrites the
        /// previous value, so the last click wins.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            if (this.DataGridPro1.SelectedItemCount != 0)
            {
                string cellValue = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
                base.Session.Add("prloc02prlocid", cellValue);
            }
        }

        /// <summary>
        /// Records the choice and closes in one step, with no separate confirmation.
        /// </summary>
        private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string cellValue = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
            base.Session.Add("prloc02prlocid", cellValue);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            base.Load += new EventHandler(this.Page_Load);
            base.Init += new EventHandler(this.prloc02_Init);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Handlers are attached on every Load because the page instance, and its controls'
            // event subscriptions, are new for each request.
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            this.Bind();
        }

        private void prloc02_Init(object sender, EventArgs e)
        {
            this.DataGridPro1.Top = 50;
            this.DataGridPro1.Height = 0;
            this.DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
            // Columns are built in Init so they exist before Load binds data. Cell 0 is the 仓库编号
            // value that both click handlers read.
            BoundColumn column1 = new BoundColumn();
            column1.HeaderText = "仓库编号";
            column1.DataField = "仓库编号";
            this.DataGridPro1.theDataGrid.Columns.Add(column1);
            column1 = new BoundColumn();
            column1.HeaderText = "仓库名称";
            column1.DataField = "仓库名称";
            this.DataGridPro1.theDataGrid.Columns.Add(column1);
        }

        /// <summary>
        /// Toolbar clicks are wired in InitializeComponent, but this body is empty, so a button
        /// only causes a postback and a rebind.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
        }
    }
}
