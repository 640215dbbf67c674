/*
 * Lists unfinished official documents in a grid so they can be chased up, and tells the top frame
 * which one is selected. A first request shows only overdue documents through InitDataGridPro. A
 * later command left in Session["Event"] ("ShowAll", "Search" or "Filter", with its text in
 * Session["EventArg"]) rebinds the grid and is then cleared. Every list runs one main query and
 * then, for each row, two lookups on the same DBZenberia that replace the status code with its
 * name and fill the last-reminder column. Columns are built in the Init handler, codes become
 * labels in ItemDataBound, and selecting a row posts its hidden serial to the top frame.
 */
namespace brametra.Office.document
{
    using brametra.CustomControl;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class beonthemove_main_Hasten : Page
    {
        /// <summary>
        /// Column names, each used as both header and DataField; their order fixes the cell indices
        /// that ItemDataBound (1, 5, 6) and the selection handler (0) read.
        /// </summary>
        private string[] strs;
        protected DataGridPro DataGridPro1;

        /// <summary>
        /// Returns "" for null, otherwise the text with each single quote doubled (O'Neil becomes
        /// O''Neil), so it can sit inside a quoted SQL literal.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// DataBind raises ItemDataBound once per item, which relabels codes after the table is
        /// bound.
        /// </summary>
        private void ShowDataGrid(DataTable DT)
        {
            this.DataGridPro1.DataSource = DT;
            this.DataGridPro1.DataBind();
        }

        /// <summary>
        /// Submits the top frame's beonthemove_top form again, with the selected document's serial
        /// in the query string.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            int index = this.DataGridPro1.GetFirstSelectedItemIndex();
            // -1 means no row is selected; the literal {*null*} is sent in place of a serial.
            if (index == -1)
            {
                JSUtil.ExecuteBlock(this,
                    "parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx?SelectionNumber={*null*}\";\n " +
                    "parent.frames[\"frame_top\"].beonthemove_top.submit()");
            }
            else
            {
                // Cell 0 is the hidden serial column; it is URL-encoded before being put into the
                // script's query string.
                string text1 = this.DataGridPro1.theDataGrid.Items[index].Cells[0].Text;
                JSUtil.ExecuteBlock(this,
                    "parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx?SelectionNumber=" + base.Server.UrlEncode(text1) + "\";\n " +
                    "parent.frames[\"frame_top\"].beonthemove_top.submit()");
            }
        }

        /// <summary>
        /// Shows unfinished documents that are overdue, then resolves status names and last
        /// reminder times row by row.
        /// </summary>
        private void InitDataGridPro()
        {
            string strConn;
            DBZenberia dbZenberia;
            DataTable dataTable;
            int i;

            strConn =
                "select a.公文序号,a.办理类别 as 收发, c.类别名称 as 类别,a.紧急程度, a.公文字号 as 文号, a.公文标题, a.办理状态,上次催办='' from 协同办公_公文时限 a ,协同办公_公文类别 c ";
            // A row matches if its overall deadline is before today's short-date string and it has
            // any handling record, or if it has a handling record still flagged 'N' whose own
            // deadline is before today.
            strConn += " where a.公文类别=c.类别序号 and a.完成标志='0' " +
                       " and (a.公文办理时限<'" + System.DateTime.Now.ToShortDateString() +
                       "'and exists(select 办理序号 from 协同办公_公文办理 where 公文序号=a.公文序号 ) " +
                       "or exists(select 办理序号 from 协同办公_公文办理 where 处理时限<'" + System.DateTime.Now.ToShortDateString() +
                       "' and 公文序号=a.公文序号 and 办理标志='N')) ";
            strConn += " order by 公文序号 desc";
            dbZenberia = new DBZenberia();
            dbZenberia.ExecuteSelectCommand(strConn, "协同办公_公文时限");
            dataTable = dbZenberia.theDataSet.Tables["协同办公_公文时限"];

            // The main table is edited in place; the lookups reuse the same DBZenberia under other
            // table names.
            for (i = 0; i < dataTable.Rows.Count; i++)
            {
                strConn = "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + SqlText(dataTable.Rows[i]["办理状态"]) + "'";
                if (dbZenberia.ExecuteSelectCommand(strConn, "协同办公_办理工作") > 0)
                {
                    dataTable.Rows[i]["办理状态"] = dbZenberia.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
                    // Emptying the lookup table means that, when the next row queries again,
                    // Rows[0] holds that row's result.
                    dbZenberia.theDataSet.Tables["协同办公_办理工作"].Clear();
                }

                // An aggregate without GROUP BY returns one row even when no reminders exist; the
                // null maximum then turns into an empty string through ToString.
                strConn = "select 催办时间=max(催办时间),记录数=count(*) from 协同办公_催办记录 where 公文序号='" + SqlText(dataTable.Rows[i]["公文序号"]) + "'";
                if (dbZenberia.ExecuteSelectCommand(strConn, "协同办公_催办记录") > 0)
                {
                    dataTable.Rows[i]["上次催办"] = dbZenberia.theDataSet.Tables["协同办公_催办记录"].Rows[0]["催办时间"].ToString();
                    dbZenberia.theDataSet.Tables["协同办公_催办记录"].Clear();
                }
            }

            ShowDataGrid(dataTable);
        }

        /// <summary>
        /// Same as InitDataGridPro but without the overdue condition, so every unfinished document
        /// is listed.
        /// </summary>
        private void ShowAll()
        {
            string strConn;
            DBZenberia dbZenberia;
            DataTable dataTable;
            int i;

            strConn = "select a.公文序号,a.办理类别 as 收发, c.类别名称 as 类别,a.紧急程度, a.公文字号 as 文号, a.公文标题, a.办理状态,上次催办='' from 协同办公_公文时限 a ,协同办公_公文类别 c ";
            strConn += " where a.公文类别=c.类别序号 and a.完成标志='0' ";
            strConn += " order by 公文序号 desc";
            dbZenberia = new DBZenberia();
            dbZenberia.ExecuteSelectCommand(strConn, "协同办公_公文时限");
            dataTable = dbZenberia.theDataSet.Tables["协同办公_公文时限"];

            for (i = 0; i < dataTable.Rows.Count; i++)
            {
                strConn = "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + SqlText(dataTable.Rows[i]["办理状态"]) + "'";
                if (dbZenberia.ExecuteSelectCommand(strConn, "协同办公_办理工作") > 0)
                {
                    dataTable.Rows[i]["办理状态"] = dbZenberia.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
                    dbZenberia.theDataSet.Tables["协同办公_办理工作"].Clear();
                }

                strConn = "select 催办时间=max(催办时间),记录数=count(*) from 协同办公_催办记录 where 公文序号='" + SqlText(dataTable.Rows[i]["公文序号"]) + "'";
                if (dbZenberia.ExecuteSelectCommand(strConn, "协同办公_催办记录") > 0)
                {
                    dataTable.Rows[i]["上次催办"] = dbZenberia.theDataSet.Tables["协同办公_催办记录"].Rows[0]["催办时间"].ToString();
                    dbZenberia.theDataSet.Tables["协同办公_催办记录"].Clear();
                }
            }

            ShowDataGrid(dataTable);
        }

        private void ShowSearchResult()
        {
            string strConn;
            DBZenberia dbZenberia;
            DataTable dataTable;
            int i;
            strConn = "select a.公文序号,a.办理类别 as 收发, c.类别名称 as 类别,a.紧急程度, a.公文字号 as 文号, a.公文标题, a.办理状态,上次催办='' from 协同办公_公文时限 a ,协同办公_公文类别 c";
            strConn += " where a.公文类别=c.类别序号 and a.完成标志='0' ";
            strConn += " and ( a.公文字号 like '%" + SqlText(Session["EventArg"]) + "%'";
            strConn += " or a.办理类别 like '%" + SqlText(Session["EventArg"]) + "%'";
            strConn += " or a.公文标题 like '%" + SqlText(Session["EventArg"]) + "%'";
            strConn += " or c.类别名称 like '%" + SqlText(Session["EventArg"]) + "%'";
            // Urgency is stored as a code, so labels are mapped back first: searching "特急" matches
            // 紧急程度 like '%1%'.
            strConn += " or a.紧急程度 like '%" + SqlText(Session["EventArg"].ToString().Trim().Replace("特急", "1").Replace("急件", "2").Replace("普通", "3")) + "%'";
            strConn += " or a.办理状态 like '%" + SqlText(Session["EventArg"]) + "%') order by a.公文序号 desc";
            dbZenberia = new DBZenberia();
            dbZenberia.ExecuteSelectCommand(strConn, "协同办公_公文时限");
            dataTable = dbZenberia.theDataSet.Tables["协同办公_公文时限"];


            for (i = 0; i < dataTable.Rows.Count; i++)
            {
                strConn = "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + SqlText(dataTable.Rows[i]["办理状态"]) + "'";
                if (dbZenberia.ExecuteSelectCommand(strConn, "协同办公_办理工作") > 0)
                {
                    dataTable.Rows[i]["办理状态"] = dbZenberia.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
                    dbZenberia.theDataSet.Tables["协同办公_办理工作"].Clear();
                }

                strConn = "select 催办时间=max(催办时间),记录数=count(*) from 协同办公_催办记录 where 公文序号='" + SqlText(dataTable.Rows[i]["公文序号"]) + "'";
                if (dbZenberia.ExecuteSelectCommand(strConn, "协同办公_催办记录") > 0)
                {
                    dataTable.Rows[i]["上次催办"] = dbZenberia.theDataSet.Tables["协同办公_催办记录"].Rows[0]["催办时间"].ToString();
                    dbZenberia.theDataSet.Tables["协同办公_催办记录"].Clear();
                }
            }

            ShowDataGrid(dataTable);
        }

        /// <summary>
        /// The condition comes from DBUtil.ParameterizeFilter, which receives the filter text and
        /// the select command of the same instance that later runs the query.
        /// </summary>
        private void ShowFilterResult()
        {
            string strConn;
            DBZenberia dbhexie;
            DataTable dataTable;
            int i;
            strConn = "select a.公文序号,a.办理类别 as 收发, c.类别名称 as 类别,a.紧急程度, a.公文字号 as 文号, a.公文标题, a.办理状态,上次催办='' from 协同办公_公文时限 a ,协同办公_公文类别 c ";
            strConn += " where a.公文类别=c.类别序号 and a.完成标志='0' ";
            dbhexie = new DBZenberia();
            strConn += " and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), dbhexie.theSqlSelectCommand);
            // Sorted ascending by serial, unlike the other lists.
            strConn += ") order by a.公文序号";
            dbhexie.ExecuteSelectCommand(strConn, "协同办公_公文时限");
            dataTable = dbhexie.theDataSet.Tables["协同办公_公文时限"];


            for (i = 0; i < dataTable.Rows.Count; i++)
            {
                strConn = "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + SqlText(dataTable.Rows[i]["办理状态"]) + "'";
                if (dbhexie.ExecuteSelectCommand(strConn, "协同办公_办理工作") > 0)
                {
                    dataTable.Rows[i]["办理状态"] = dbhexie.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
                    dbhexie.theDataSet.Tables["协同办公_办理工作"].Clear();
                }

                strConn = "select 催办时间=max(催办时间),记录数=count(*) from 协同办公_催办记录 where 公文序号='" + SqlText(dataTable.Rows[i]["公文序号"]) + "'";
                if (dbhexie.ExecuteSelectCommand(strConn, "协同办公_催办记录") > 0)
                {
                    dataTable.Rows[i]["上次催办"] = dbhexie.theDataSet.Tables["协同办公_催办记录"].Rows[0]["催办时间"].ToString();
                    dbhexie.theDataSet.Tables["协同办公_催办记录"].Clear();
                }
            }

            ShowDataGrid(dataTable);
        }

        /// <summary>
        /// Cells 1, 5 and 6 are direction, urgency and status in strs order; values that match no
        /// code are left as they are.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            TableCell cell1 = e.Item.Cells[1];
            TableCell cell2 = e.Item.Cells[5];
            TableCell cell3 = e.Item.Cells[6];

            if (cell1.Text.Trim() == "1")
            {
                cell1.Text = "收文";
            }

            if (cell1.Text.Trim() == "2")
            {
                cell1.Text = "发文";
            }

            if (cell2.Text.Trim() == "1")
            {
                cell2.Text = "特急";
            }

            if (cell2.Text.Trim() == "2")
            {
                cell2.Text = "急件";
            }

            if (cell2.Text.Trim() == "3")
            {
                cell2.Text = "普通";
            }

            // Status codes that the 办理工作 lookup did not replace are labelled here as drafting or
            // registration.
            if (cell3.Text.Trim().ToUpper() == "FK")
            {
                cell3.Text = "发文拟制";
            }

            if (cell3.Text.Trim().ToUpper() == "SK")
            {
                cell3.Text = "收文登记";
            }
        }

        /// <summary>
        /// Both handlers are attached on every request, before any binding happens, because event
        /// wiring is not kept between requests.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            ((brametra.CustomControl.DataGridPro)(this.DataGridPro1)).functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Without a uid in the session the user is sent to the login page and the response
                // stops.
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
            }
            else
            {
                if (!base.IsPostBack)
                {
                    InitDataGridPro();
                }

                // On a first request with a pending command, the grid is bound twice and the
                // command's result replaces the overdue list.
                if (Session["Event"] != null)
                {
                    string str = Session["Event"].ToString();

                    switch (str)
                    {
                        case null:
                            return;

                        case "ShowAll":
                            ShowAll();
                            // Clearing the command stops it from being run again on the next
                            // postback.
                            Session["Event"] = null;
                            return;

                        case "Search":
                            ShowSearchResult();
                            Session["Event"] = null;
                            return;

                        case "Filter":
                            ShowFilterResult();
                            Session["Event"] = null;
                            return;
                    }
                }

                return;
            }
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Init handler is attached before the
        /// Init event is raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(Page_Load);
            base.Init += new EventHandler(beonthemove_main_Hasten_Init);
        }

        /// <summary>
        /// Builds the grid's columns on every request, postbacks included; alignment is set only on
        /// the first request.
        /// </summary>
        private void beonthemove_main_Hasten_Init(object sender, EventArgs e)
        {
            int i;
            if (!base.IsPostBack)
            {
                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            this.DataGridPro1.bAllowMultiSelection = false;
            this.DataGridPro1.szColumnsWidth = "60,120,120,80,70,80,140";

            this.strs = new string[8];
            this.strs[0] = "公文序号";
            this.strs[1] = "收发";
            this.strs[2] = "文号";
            this.strs[3] = "公文标题";
            this.strs[4] = "类别";
            this.strs[5] = "紧急程度";
            this.strs[6] = "办理状态";
            this.strs[7] = "上次催办";

            // Each name becomes a bound column; column 0, the serial, is hidden but still rendered
            // into cells for the selection handler.
            for (i = 0; i <= strs.GetUpperBound(0); i++)
            {
                BoundColumn boundColumn = new BoundColumn();
                boundColumn.HeaderText = this.strs[i];
                boundColumn.DataField = this.strs[i];

                if (i == 0)
                {
                    boundColumn.Visible = false;
                }
                this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
            }
        }
    }
}
