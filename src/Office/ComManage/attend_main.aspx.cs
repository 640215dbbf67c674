/*
 * Builds an attendance summary grid of department, name, late/early/missing counts and date,
 * driven by the shift settings table 协同办公_排班设置. Init reads the settings and adds bound columns
 * whose headers equal the aliases that ShowAll later selects. ShowAll binds one row per first
 * registration, then ShowAllAccount calls Count per row to overwrite the date and count cells. A
 * double-click stores department, name and date in Session["Selection"] and opens
 * attend_main_wang.aspx. A later request with ?Event=delete uses that selection to delete the
 * person's registrations for that day and rebuild. The field Table is shared: ListHead fills it
 * with settings, and each Count replaces it with one day's registrations.
 */
namespace brametra.Office.ComManage
{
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

    public class attend_main : Page
    {
        /// <summary>
        /// Holds the account lookup made in DeleteAnnal; only its first row is used.
        /// </summary>
        protected DataTable DTable = new DataTable();
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Holds either the settings row (after ListHead) or the latest day's registrations (after
        /// Count). Callers must reload settings through ListHead before reading settings columns.
        /// </summary>
        protected DataTable Table = new DataTable();
        /// <summary>
        /// Settings re-read inside Count, because Table has been replaced there by registrations.
        /// </summary>
        protected DataTable Table1 = new DataTable();
        /// <summary>
        /// Accounts with registration times from ShowAllAccount. Count uses row t both here and as
        /// grid item t.
        /// </summary>
        protected DataTable Tablew = new DataTable();
        /// <summary>
        /// Header texts in Init; SQL select expressions with matching aliases in ShowAll.
        /// </summary>
        protected string[] strShowFields;

        private void attend_main_Init(object sender, EventArgs e)
        {
            this.ListHead();
            // The 5-column default is 部门, 姓名, two count columns and 日期.
            int length = 5;
            this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            this.DataGridPro1.szColumnsWidth = "80,50,100,100,100";
            // Inspects settings columns 7, 9 and 11 (i + 7 for i = 0, 2, 4). When the test passes
            // the grid becomes 7 columns. Settings must hold at least one row, since Rows[0] is
            // read.
            for (int i = 0; i < 6; i++)
            {
                if ((((i == 0) || (i == 2)) || (i == 4)) && ((this.Table.Rows[0][i + 7] != null) || (this.Table.Rows[0][i + 7].ToString() != "")))
                {
                    length = 7;
                    this.DataGridPro1.szColumnsWidth = "80,50,100,100,100,100,100";
                }
            }
            this.strShowFields = new string[length];
            this.strShowFields[0] = "部门";
            this.strShowFields[1] = "姓名";
            int num3 = 2;
            int num4 = 2;
            // With 7 columns, num3 takes 2 and 3, so fields 2–3 come from settings column 9 and
            // fields 4–5 from column 10. Example: if column 9 holds "1", the headers become
            // "上班迟到(次数)" and "上班未登记(次数)".
            while (num3 < (length - 3))
            {
                this.strShowFields[num4] = this.Table.Rows[0][num3 + 7].ToString().Replace("1", "上班迟到").Replace("2", "下班早退") + "(次数)";
                num4++;
                this.strShowFields[num4] = this.Table.Rows[0][num3 + 7].ToString().Replace("1", "上班未登记").Replace("2", "下班未登记") + "(次数)";
                num3++;
                num4++;
            }
            this.strShowFields[length - 1] = "日期";
            // Each header is also the DataField, so it must equal the alias ShowAll gives that
            // expression, or binding finds no such column.
            for (int j = 0; j <= this.strShowFields.GetUpperBound(0); j++)
            {
                BoundColumn column = new BoundColumn();
                column.HeaderText = this.strShowFields[j];
                column.DataField = this.strShowFields[j];
                this.DataGridPro1.theDataGrid.Columns.Add(column);
            }
        }

        private void Count(int t, DateTime date)
        {
            // The day window is 00:00:00–23:59:59 with strict < and >, so registrations stamped
            // exactly at those bounds are not counted.
            string str = date.ToShortDateString();
            DateTime time = DateTime.Parse(str.ToString() + " 00:00:00");
            DateTime time2 = DateTime.Parse(str.ToString() + " 23:59:59");
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            string szQueryDB = " select * from 协同办公_上下班登记 ";
            szQueryDB = szQueryDB + string.Format(" where 用户帐号='{0}' ", this.Tablew.Rows[t][0].ToString().Replace("'", "''"));
            szQueryDB = szQueryDB + string.Format(" and 上下班登记时间<'{0}'", time2.ToString());
            szQueryDB = szQueryDB + string.Format(" and 上下班登记时间>'{0}'", time.ToString());
            DBZenberia idb = new DBZenberia();
            // The result is read back by the same table name passed here; the name is only a
            // DataSet key.
            idb.ExecuteSelectCommand(szQueryDB, "销售订单_地区商品");
            this.Table = idb.theDataSet.Tables["销售订单_地区商品"];
            if (this.Table.Rows.Count >= 1)
            {
                // The date cell takes the text before the first space of column 3 of the first
                // registration, so the time value must print as "date time".
                this.DataGridPro1.theDataGrid.Items[t].Cells[this.DataGridPro1.theDataGrid.Columns.Count - 1].Text = this.Table.Rows[0][3].ToString().Split(new char[] { ' ' })[0];
                szQueryDB = " select * from 协同办公_排班设置 ";
                DBZenberia idb2 = new DBZenberia();
                idb2.ExecuteSelectCommand(szQueryDB, "销售订单_地区商品");
                this.Table1 = idb2.theDataSet.Tables["销售订单_地区商品"];
                if (this.Table1.Rows.Count >= 1)
                {
                    // Rows are judged by position. Rows 0, 2 and 4 count as arrivals and are late
                    // when their time text is greater than settings column i + 3. Rows 1, 3 and 5
                    // count as departures and are early when their time is not greater. Rows past
                    // index 5 are skipped. The comparison is textual, so both sides need the same
                    // time format, e.g. "08:05:00" > "08:00:00".
                    for (int i = 0; i < this.Table.Rows.Count; i++)
                    {
                        if (((i == 0) || (i == 2)) || (i == 4))
                        {
                            num4++;
                            if (this.Table.Rows[i][3].ToString().Split(new char[] { ' ' })[1].CompareTo(this.Table1.Rows[0][i + 3].ToString()) > 0)
                            {
                                num++;
                            }
                        }
                        else
                        {
                            if ((i != 1) && (i != 3))
                            {
                                if (i != 5)
                                {
                                    continue;
                                }
                            }
                            num3++;
                            if (this.Table.Rows[i][3].ToString().Split(new char[] { ' ' })[1].CompareTo(this.Table1.Rows[0][i + 3].ToString()) <= 0)
                            {
                                num2++;
                            }
                        }
                    }
                    // Turns registrations seen into registrations missing, out of 3 per side.
                    // Example: arrival 08:05:00 vs 08:00:00 and departure 17:30:00 vs 18:00:00
                    // give late = 1, early = 1, missing arrivals = 2, missing departures = 2.
                    num4 = 3 - num4;
                    num3 = 3 - num3;
                    for (int j = 0; j < this.DataGridPro1.theDataGrid.Items.Count; j++)
                    {
                        for (int k = 2; k < this.DataGridPro1.theDataGrid.Columns.Count; k++)
                        {
                            // Column 2 gets the late count, column 3 missing arrivals, column 4
                            // early leaves and column 5 missing departures.
                            if (k == 2)
                            {
                                this.DataGridPro1.theDataGrid.Items[j].Cells[k].Text = num.ToString();
                            }
                            if (k == 3)
                            {
                                this.DataGridPro1.theDataGrid.Items[j].Cells[k].Text = num4.ToString();
                            }
                            if (k == 4)
                            {
                                this.DataGridPro1.theDataGrid.Items[j].Cells[k].Text = num2.ToString();
                            }
                            if (k == 5)
                            {
                                this.DataGridPro1.theDataGrid.Items[j].Cells[k].Text = num3.ToString();
                            }
                        }
                    }
                }
            }
        }

        private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            int count = this.DataGridPro1.theDataGrid.Columns.Count;
            // Order matters: DeleteAnnal reads index 0 as department, 1 as name and 2 as date. The
            // date comes from the last cell.
            string[] list = new string[] { this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text, this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text, this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[count - 1].Text };
            this.Session.Add("Selection", list);
            JSUtil.OpenDialog(this, "attend_main_wang.aspx", 380, 225, "attend_main");
        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
        }

        private void DeleteAnnal()
        {
            // Requires a prior double-click in this session; Session["Selection"] must hold the
            // string array built there.
            string str = DateTime.Parse(((string[]) this.Session["Selection"])[2].ToString()).ToShortDateString();
            DateTime time = DateTime.Parse(str.ToString() + " 00:00:00");
            DateTime time2 = DateTime.Parse(str.ToString() + " 23:59:59");
            string szQueryDB = " select distinct 协同办公_上下班登记.用户帐号 ";
            szQueryDB = szQueryDB + "  from  协同办公_上下班登记,基础信息_员工编号,基础信息_部门编号 ";
            szQueryDB = szQueryDB + " where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            szQueryDB = szQueryDB + " and 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号";
            // The account is found through the joins of department name and employee name, limited
            // to registrations in that day's window.
            szQueryDB = szQueryDB + string.Format(" and 基础信息_部门编号.部门名称='{0}'", ((string[]) this.Session["Selection"])[0].ToString().Replace("'", "''"));
            szQueryDB = szQueryDB + string.Format(" and 基础信息_员工编号.员工姓名='{0}'", ((string[]) this.Session["Selection"])[1].ToString().Replace("'", "''"));
            szQueryDB = szQueryDB + string.Format(" and 协同办公_上下班登记.上下班登记时间<'{0}'", time2.ToString());
            szQueryDB = szQueryDB + string.Format(" and 协同办公_上下班登记.上下班登记时间>'{0}'", time.ToString());
            DBZenberia idb = new DBZenberia();
            idb.ExecuteSelectCommand(szQueryDB, "销售订单_地区商品");
            this.DTable = idb.theDataSet.Tables["销售订单_地区商品"];
            szQueryDB = " delete from 协同办公_上下班登记 ";
            // The first matching account is used, and the lookup must return a row, since Rows[0]
            // is read.
            szQueryDB = szQueryDB + string.Format(" where 用户帐号='{0}'", this.DTable.Rows[0][0].ToString().Replace("'", "''"));
            szQueryDB = szQueryDB + string.Format(" and 协同办公_上下班登记.上下班登记时间<'{0}'", time2.ToString());
            szQueryDB = szQueryDB + string.Format(" and 协同办公_上下班登记.上下班登记时间>'{0}'", time.ToString());
            new DBZenberia().ExecuteSelectCommand(szQueryDB, "销售订单_地区商品");
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
            base.Init += new EventHandler(this.attend_main_Init);
        }

        private void ListHead()
        {
            DBZenberia idb = new DBZenberia();
            // Init and ShowAll both call this, because Count overwrites Table with registration
            // data.
            idb.ExecuteSelectCommand(" select * from 协同办公_排班设置 ", "协同办公_排班设置");
            this.Table = idb.theDataSet.Tables["协同办公_排班设置"];
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Grid handlers are attached on every request, as delegate wiring is not kept between
            // requests.
            this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            // A delete request removes the selected day's registrations and then rebuilds the grid
            // from the database.
            if ((base.Request.QueryString["Event"] != null) && (base.Request.QueryString["Event"].ToString() == "delete"))
            {
                this.DeleteAnnal();
                this.ShowAll();
            }
            if (!this.Page.IsPostBack)
            {
                this.ShowAll();
            }
        }

        private void ShowAll()
        {
            this.ListHead();
            int num = 5;
            for (int i = 0; i < 6; i++)
            {
                if ((((i == 0) || (i == 2)) || (i == 4)) && ((this.Table.Rows[0][i + 7] != null) || (this.Table.Rows[0][i + 7].ToString() != "")))
                {
                    num = 7;
                }
            }
            this.strShowFields = new string[num];
            // The aliases here must match the headers built in Init.
            this.strShowFields[0] = "基础信息_部门编号.部门名称 as 部门";
            this.strShowFields[1] = "基础信息_员工编号.员工姓名 as 姓名";
            int num3 = 2;
            int num4 = 2;
            while (num3 < (num - 3))
            {
                // The constant '未登记' only gives the column its name and a placeholder value; Count
                // overwrites these cells after binding. Example: "[上班迟到(次数)]='未登记'".
                this.strShowFields[num4] = "[" + this.Table.Rows[0][num3 + 7].ToString().Replace("1", "上班迟到").Replace("2", "下班早退") + "(次数)]='未登记'";
                num4++;
                this.strShowFields[num4] = "[" + this.Table.Rows[0][num3 + 7].ToString().Replace("1", "上班未登记").Replace("2", "下班未登记") + "(次数)]='未登记'";
                num3++;
                num4++;
            }
            this.strShowFields[num - 1] = "协同办公_上下班登记.上下班登记时间 as 日期 ";
            string szQueryDB = "select distinct " + this.strShowFields[0];
            for (int j = 1; j <= this.strShowFields.GetUpperBound(0); j++)
            {
                szQueryDB = szQueryDB + "," + this.strShowFields[j];
            }
            szQueryDB = szQueryDB + "  from  协同办公_上下班登记,基础信息_员工编号,基础信息_部门编号 ";
            szQueryDB = szQueryDB + " where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            szQueryDB = szQueryDB + " and 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号";
            // Only registrations whose 上下班登记次序 is '1' are listed.
            szQueryDB = szQueryDB + " and 上下班登记次序='1'";
            DBZenberia idb = new DBZenberia();
            idb.ExecuteSelectCommand(szQueryDB, "销售订单_地区商品");
            // Binding must come first, because ShowAllAccount writes into the bound grid items by
            // index.
            this.ShowDataGrid(idb.theDataSet.Tables["销售订单_地区商品"]);
            this.ShowAllAccount();
        }

        private void ShowAllAccount()
        {
            string szQueryDB = "select distinct 基础信息_员工编号.用户帐号,上下班登记时间";
            szQueryDB = szQueryDB + "  from  协同办公_上下班登记,基础信息_员工编号,基础信息_部门编号 ";
            szQueryDB = szQueryDB + " where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            szQueryDB = szQueryDB + " and 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号";
            // Uses the same joins and filter as ShowAll, and relies on both queries returning rows
            // in the same order, since row i here is matched to grid item i.
            szQueryDB = szQueryDB + " and 上下班登记次序='1'";
            DBZenberia idb = new DBZenberia();
            idb.ExecuteSelectCommand(szQueryDB, "销售订单_地区商品");
            this.Tablew = idb.theDataSet.Tables["销售订单_地区商品"];
            for (int i = 0; i < this.Tablew.Rows.Count; i++)
            {
                this.Count(i, DateTime.Parse(this.Tablew.Rows[i][1].ToString()));
            }
        }

        private void ShowDataGrid(DataTable DT)
        {
            this.DataGridPro1.DataSource = DT;
            this.DataGridPro1.DataBind();
            // Runs after DataBind, because the items exist only once binding has created them.
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < this.DataGridPro1.theDataGrid.Columns.Count; j++)
                {
                    this.DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");
                }
            }
        }
    }
}
