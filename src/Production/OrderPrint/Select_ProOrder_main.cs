/*
 * Lists production order numbers and line numbers from 生产控制_已审订单 in a DataGridPro grid, for
 * picking one row by double-click. Init builds the two columns and hooks the double-click. Load
 * fills the grid on the first request. It then acts on a command left in Session["Event"] by the
 * toolbar frame: "ShowAll" reloads everything and "Search" filters by Session["EventArg"]. The key
 * is cleared once handled. A double-click stores the chosen order and line, returns "SubmitForm"
 * to the opener and closes the window.
 */
namespace brametra.Production.OrderPrint
{
    using brametra.CustomControl;
    using System;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Select_ProOrder_main : Page
    {
        /// <summary>
        /// One connection per page instance, shared by ShowAll and ShowSearchResult; each opens and
        /// closes it, so they can only run one after the other.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected DataGridPro DataGridPro1;

        private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
        {
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();

        }
        
        private void ShowAll()
        {
            System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand();
            // Keeps types 'M' and 'C' whose status is neither '0' nor '9'; DISTINCT collapses
            // repeated order/line pairs, sorted by order number.
            comm.CommandText = "SELECT DISTINCT 生产订单号,行号  FROM 生产控制_已审订单 where (类型='M' OR  类型='C') AND 状态<>'0' AND 状态<>'9' ORDER BY 生产订单号 ASC";
            comm.Connection = this.sqlConnection1;
            this.sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader dreader = comm.ExecuteReader();
            this.ShowDataGrid(dreader);
            // The reader is closed only after DataBind has read every row, then the connection.
            dreader.Close();
            this.sqlConnection1.Close();

        }

        private void ShowSearchResult()
        {
            System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand();
            comm.Connection = this.sqlConnection1;
            comm.CommandText = "select distinct 生产订单号,行号  from  生产控制_已审订单 ";
            // Same filter as ShowAll plus a substring match: EventArg "123" becomes '%123%' and
            // matches "P01234". The text is a parameter, but % or _ typed into it still act as
            // LIKE wildcards.
            comm.CommandText = comm.CommandText + "where (类型='M' OR  类型='C') AND 状态<>'0' AND 状态<>'9' and\t生产订单号 like '%' + @EventArg + '%' ORDER BY 生产订单号 ASC";
            // Session["EventArg"] must be set before a "Search" event; a missing key gives null
            // and ToString throws.
            comm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", base.Session["EventArg"].ToString()));

            this.sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader dreader = comm.ExecuteReader();
            this.ShowDataGrid(dreader);
            dreader.Close();
            this.sqlConnection1.Close();
        }



        private void Page_Load(object sender, EventArgs e)
        {
            // First request only; on postbacks the grid is rebound only when an event below asks
            // for it.
            if (!base.IsPostBack)
            {
                this.DataGridPro1.szColumnsWidth = "80,30";
                this.ShowAll();
            }

            // The toolbar frame leaves its command here; clearing it after handling stops a later
            // postback from repeating it. On a first request with an event pending, ShowAll runs
            // first and the event's result replaces it.
            if (base.Session["Event"] != null)
            {
                string durationToken;
                if (((durationToken = base.Session["Event"].ToString()) != null) && (durationToken == "ShowAll"))
                {
                    ShowAll();
                    this.Session["Event"] = null;
                }
                else if (((durationToken = base.Session["Event"].ToString()) != null) && (durationToken == "Search"))
                {
                    ShowSearchResult();
                    this.Session["Event"] = null;
                }
            }
        }



        private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string[] arraySaleNo = new string[2];

            // Index 0 takes the order number and index 1 the line number, following the column
            // order built in Init.
            arraySaleNo[0] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
            arraySaleNo[1] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();

            Session.Add("ProductionID", arraySaleNo);
            // window.returnValue is what showModalDialog hands back to the opening page, so it is
            // set before the window closes.
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);

        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.Select_ProductionID_main_Init);
        }

        private void Select_ProductionID_main_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);

            if (!IsPostBack)
            {
                // First request only: clears keys that an earlier page may have stored in the same
                // session.
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            // Header and DataField share one string, so each must match a column name in the
            // SELECT. The columns are added on every request, before Load binds data.
            string[] arrHeaders = new string[] { "生产订单号", "行号" };

            for (int i = 0; i < 2; i++)
            {
                BoundColumn boundcol = new BoundColumn();
                boundcol.HeaderText = arrHeaders[i];
                boundcol.DataField = arrHeaders[i];
                this.DataGridPro1.theDataGrid.Columns.Add(boundcol);
            }

        }

    }
}
