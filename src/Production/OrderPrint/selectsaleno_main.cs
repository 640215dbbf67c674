/*
 * Lists open sales order lines from 销售订单_订单子表 in a DataGridPro grid for picking one by
 * double-click. Init builds seven bound columns and hooks the double-click handler. Load shows all
 * rows on the first request, then handles a command left in Session["Event"] by selectsaleno_top.
 * "ShowAll" reloads and "Search" filters by Session["EventArg"] across every shown column, and the
 * key is cleared afterwards. A double-click stores the sales order number and line number as a
 * two-string array under Session["ArrSale"], returns "SubmitForm" to the opener and closes the
 * window.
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

    public class selectsaleno_main : Page
    {
        /// <summary>
        /// Shared by ShowAll and ShowSearchResult; each opens and closes it, so they must run one
        /// at a time.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected DataGridPro DataGridPro1;

        private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
        {
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();

        }
        
        private void ShowAll()
        {
            System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand();
            // Rows with status 'NA' or 'CL' are left out; DISTINCT drops repeated rows and there
            // is no ORDER BY, so row order is up to the server.
            comm.CommandText = "SELECT DISTINCT 销售订单号,行号,物料编号,销售单位,数量,客户编号,状态  FROM 销售订单_订单子表 WHERE ( 状态 <> 'NA' ) AND  ( 状态 <> 'CL' )";
            comm.Connection = this.sqlConnection1;
            this.sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader dreader = comm.ExecuteReader();
            this.ShowDataGrid(dreader);
            dreader.Close();
            this.sqlConnection1.Close();

        }

        private void ShowSearchResult()
        {
            System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand();
            comm.Connection = this.sqlConnection1;
            // The base filter matches ShowAll so a search only ever narrows the open lines.
            comm.CommandText = "select distinct 销售订单号,行号,物料编号,销售单位,数量,客户编号,状态  from  销售订单_订单子表 WHERE ( 状态 <> 'NA' ) AND  ( 状态 <> 'CL' ) ";
            // A row matches if any of the seven columns contains the text: "100" finds 销售订单号
            // "S1001" as well as 数量 100. All seven references use the one @EventArg parameter
            // added below.
            comm.CommandText = comm.CommandText + " and (销售订单号 like '%' + @EventArg + '%' or 行号 like '%' + @EventArg + '%' or  物料编号 like '%' + @EventArg + '%' or 销售单位 like '%' + @EventArg + '%'  or 数量 like '%' + @EventArg + '%'  or 状态 like '%' + @EventArg + '%' or 客户编号 like '%' + @EventArg + '%') ";
            // Session["EventArg"] must be set before "Search" is raised; a missing key gives null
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
            // Only the first request loads everything; postbacks rebind only for a pending event.
            if (!base.IsPostBack)
            {
                this.ShowAll();
            }

            // Cleared after handling so the same command isn't repeated on the next postback. A
            // first request with "Search" pending runs ShowAll and then the search, whose binding
            // replaces the full list.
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


        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.selectsaleno_main_Init);
        }



        private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string[] arraySaleNo = new string[2];

            // Cells 0 and 1 are 销售订单号 and 行号, following the column order built in Init.
            arraySaleNo[0] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
            arraySaleNo[1] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();

            Session.Add("ArrSale", arraySaleNo);
            // window.returnValue is what showModalDialog returns to the opener; it must be set
            // before the window closes.
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);

        }

        private void selectsaleno_main_Init(object sender, System.EventArgs e)
        {
            // Hooked on every request so posted-back double-clicks reach DblclickRowd.
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);

            if (!IsPostBack)
            {
                // First request only: removes keys an earlier page may have left in the same
                // session.
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            // These strings double as DataField names and must match the SELECT column names; the
            // loop bound 7 equals the array length.
            string[] arrHeaders = new string[] { "销售订单号", "行号", "物料编号", "销售单位", "数量", "客户编号", "状态" };

            for (int i = 0; i < 7; i++)
            {
                BoundColumn boundcol = new BoundColumn();
                // Column 4 gets its own header, "销售订单数量", but still binds field "数量", since
                // DataField is taken from arrHeaders on every pass.
                if (i == 4)
                {
                    boundcol.HeaderText = "销售订单数量";
                }
                else
                {
                    boundcol.HeaderText = arrHeaders[i];
                }
                boundcol.DataField = arrHeaders[i];
                this.DataGridPro1.theDataGrid.Columns.Add(boundcol);
            }

        }
    }
}
