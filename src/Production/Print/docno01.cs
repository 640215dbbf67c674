/*
 * Dialog for choosing a document number from 生产控制_工序外协, shown in a DataGridPro grid with three
 * columns. Init wires the double-click and selection-change handlers and builds the columns. Load
 * binds the query on the first request only. Selecting a row stores its first cell under
 * Session["sljProductionDocno"]. Double-clicking stores it the same way, returns "SubmitForm" to
 * the opener and closes. Confirm returns "SubmitForm" using whatever selection was stored last,
 * and Cancel closes without a return value.
 */
namespace brametra.Production.Print
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class docno01 : Page
    {
        protected Toolbar Toolbar1;
        protected DataGridPro DataGridPro1;

        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // First request only; on postbacks the rows are not queried again.
                this.BindData("SELECT 单据编号, 单据行号, 外协厂编号 FROM 生产控制_工序外协");
            }
        }


        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
       
            
            this.Load += new EventHandler(this.Page_Load);
            this.Init += new EventHandler(this.docno01_Init);
        }

        private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) 
        {
            // Nothing is stored or returned when no row is selected.
            if(this.DataGridPro1.SelectedItemCount==0 )
            {
                return;
            }

            string strDocNo ;
            // Uses the first selected row, not the double-clicked row index passed in; -1 means
            // none.
            int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
            if ( iSelectedIndex == -1) return ;
            strDocNo =  this.DataGridPro1.GetCellValue( this.DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0]);
            // Same key as the selection handler, so the last value written wins.
            Session.Add("sljProductionDocno", strDocNo );

            // window.returnValue is what showModalDialog hands back to the opener; set before
            // closing.
            JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this );

        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            if(this.DataGridPro1.SelectedItemCount==0 )
            {
                return;
            }

            string strDocNo ;
            int iSelectedIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
            if ( iSelectedIndex == -1) return ;

            // Column 0 is 单据编号. The value is stored on each selection so Confirm can rely on it
            // without reading the grid.
            strDocNo =  this.DataGridPro1.GetCellValue( this.DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0]);
            Session.Add("sljProductionDocno", strDocNo );

        }

        private void BindData(string SqlText)
        {
            SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
            SqlCommand comm = new SqlCommand(null, conn);
            conn.Open();
            comm.CommandText = SqlText;
            try
            {
                // CloseConnection ties the connection's life to the reader, so closing the reader
                // also closes the connection.
                DataGridPro1.DataSource = comm.ExecuteReader(CommandBehavior.CloseConnection);
                DataGridPro1.DataBind();
            }
            catch (Exception ex)
            {
                // A failed query shows the whole exception text in a browser alert and leaves the
                // grid unbound.
                JSUtil.Alert(this, ex.ToString());
            }
            conn.Close();
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            switch (sender.ToString())
            {
                case "ToolbarButton - btnConfirm":
                    // Returns "SubmitForm" without storing anything; the document number must
                    // already be in session from a selection.
                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
                    JSUtil.CloseWindow(this );
                    break;

                case "ToolbarButton - btnCancel":
                    // Closing without a return value tells the opener nothing was chosen.
                    JSUtil.CloseWindow(this);
                    break;
            }
           }

        private void docno01_Init(object sender, EventArgs e)
        {
            //1.WebForm function
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
            // Fires on selection change and keeps Session["sljProductionDocno"] current for
            // Confirm.
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            //2.Setting the status of DataGrid
            this.DataGridPro1.Top = 50;
            this.DataGridPro1.Height = 0;
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;

            //set the Column in the DataGrid
            string[] arrHeaders = { "单据编号", "单据行号", "外协厂编号" };

            // Headers double as DataField names and must match the column names in the SELECT run
            // by Load.
            for (int i = 0; i < arrHeaders.Length; i++)
            {
                BoundColumn boundcol = new BoundColumn();
                boundcol.HeaderText = arrHeaders[i];
                boundcol.DataField = arrHeaders[i];
                this.DataGridPro1.theDataGrid.Columns.Add(boundcol);
            }

        }
    }
}
