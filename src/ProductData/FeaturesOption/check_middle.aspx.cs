/*
 * Finds feature-option codes that have no child codes, on a page driven by a session "Event"
 * value. Page_Load checks the login, then dispatches. Check and ShowAll build rows of childless
 * codes into dt, store those codes in Session["strTZID"] and bind the grid. Filter re-queries the
 * stored codes with an extra condition, Search narrows the rows already in the grid, and Print and
 * Output hand the grid to client scripts. Code levels come from GetEncodeRule_FLBH, which turns a
 * digit string into per-level and cumulative lengths; '_' wildcards in LIKE patterns then select
 * codes of a given length or their direct children. Callers must add the three columns to dt
 * before ShowError_TZ fills it.
 */
namespace brametra.ProductData.FeaturesOption
{
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using brametra.CustomControl;

    /// <summary>
    /// Every request gets fresh instances of the instance fields below, so dt and the encode rule
    /// are rebuilt on each request that needs them.
    /// </summary>
    public class check_middle : Page
    {
        /// <summary>
        /// Scratch row shared by the row-building loops; each iteration points it at a new row
        /// before filling it.
        /// </summary>
        private DataRow dr;
        protected DataGridPro DataGridPro1;
        /// <summary>
        /// Filled by GetEncodeRule_FLBH. Row 0 is [0,0] and row j holds [length of level j, total
        /// length of levels 1..j]. Index Length-1 is the last level, Length-2 the level above it,
        /// and Length-3 the level above that.
        /// </summary>
        protected int[][] arrEncodeRule;
        /// <summary>
        /// The methods below declare a local list with this same name and keep it in
        /// Session["strTZID"], so this shared static list is not the one they fill.
        /// </summary>
        private static ArrayList strTZID = new ArrayList();
        /// <summary>
        /// Two connections on the same connection string. The child-code lookup runs on
        /// sqlConnection2 while a reader is still open on sqlConnection1, because a SqlConnection
        /// without multiple active result sets allows only one open reader.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        private SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Result table for the current request. It starts with no columns, so each handler adds
        /// the code, name and reason columns before rows are written to indexes 0-2.
        /// </summary>
        private DataTable dt = new DataTable();

        private void ShowDataGrid()
        {
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            this.DataGridPro1.bAutoGenerateColumns = true;
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.DataSource = this.dt;
            this.DataGridPro1.DataBind();
            if (this.DataGridPro1.theDataGrid.Items.Count == 0)
            {
                JSUtil.Alert(this, "在您检查的范围内没有“有效性”非法的特征选项。");
            }
        }

        /// <summary>
        /// Scans every code whose length equals the total length at the product level or the
        /// feature level, and reports those with no child code. Example with a rule string of
        /// "233": the cumulative lengths are 2, 5 and 8, so the patterns are two and five
        /// underscores. Product "01" is then tested against "01___" and feature "01001" against
        /// "01001___".
        /// </summary>
        private void ShowError_TZ()
        {
            // A fresh list is published to the session before it is filled, so Filter sees the
            // codes of the latest scan; rows are added to this same object.
            ArrayList strTZID = new ArrayList();
            base.Session["strTZID"] = strTZID;
            this.GetEncodeRule_FLBH();
            string featureCodePattern = null;
            string productCodePattern = null;
            // Each '_' in a LIKE pattern matches exactly one character, so N underscores select
            // codes of exactly N characters.
            for (int i = 0; i < this.arrEncodeRule[this.arrEncodeRule.Length - 2][1]; i++)
            {
                featureCodePattern = featureCodePattern + "_";
            }
            for (int j = 0; j < this.arrEncodeRule[this.arrEncodeRule.Length - 3][1]; j++)
            {
                productCodePattern = productCodePattern + "_";
            }
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            // Selects codes whose length is exactly the feature-level total or the product-level
            // total.
            command.CommandText = "select 选项编号,选项名称  from 特征选项_选项编号  where  选项编号  like  '" + featureCodePattern + "' or  选项编号  like '" + productCodePattern + "'";
            // sqlConnection1 stays open with this reader until the loop ends.
            this.sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                bool hasChild = false;
                string childOptionPattern = reader[0].ToString().Trim();
                string childFeaturePattern = reader[0].ToString().Trim();
                // Appending the last level's length gives the pattern for children one level below
                // a feature code; appending the feature level's length does the same for a product
                // code. Both patterns are tried, so either kind of child counts.
                for (int k = 0; k < this.arrEncodeRule[this.arrEncodeRule.Length - 1][0]; k++)
                {
                    childOptionPattern = childOptionPattern + "_";
                }
                for (int m = 0; m < this.arrEncodeRule[this.arrEncodeRule.Length - 2][0]; m++)
                {
                    childFeaturePattern = childFeaturePattern + "_";
                }
                SqlCommand childCommand = new SqlCommand();
                childCommand.Connection = this.sqlConnection2;
                childCommand.CommandText = "select 选项编号  from  特征选项_选项编号  where  选项编号  like  @pattern1 or  选项编号  like  @pattern2";
                childCommand.Parameters.Add("@pattern1", SqlDbType.NVarChar).Value = childOptionPattern;
                childCommand.Parameters.Add("@pattern2", SqlDbType.NVarChar).Value = childFeaturePattern;
                // Opened and closed for each code, so the nested query never shares the outer
                // reader's connection.
                this.sqlConnection2.Open();
                SqlDataReader childReader = childCommand.ExecuteReader();
                // Only existence matters, so one row is enough.
                if (childReader.Read())
                {
                    hasChild = true;
                }
                childReader.Close();
                this.sqlConnection2.Close();
                if (!hasChild)
                {
                    // The code is stored untrimmed, exactly as read.
                    strTZID.Add(reader[0].ToString());
                    this.dr = this.dt.NewRow();
                    this.dr[0] = reader[0].ToString();
                    this.dr[1] = reader[1].ToString();
                    // The reason depends on which level total the code length equals. If both
                    // totals were equal, the product message, set second, would win.
                    if (reader[0].ToString().Trim().Length == this.arrEncodeRule[this.arrEncodeRule.Length - 2][1])
                    {
                        this.dr[2] = "此产品特征下无选项！";
                    }
                    if (reader[0].ToString().Trim().Length == this.arrEncodeRule[this.arrEncodeRule.Length - 3][1])
                    {
                        this.dr[2] = "此产品下无特征和相关选项！";
                    }
                    this.dt.Rows.Add(this.dr);
                }
            }
            // The reader and connection close only after every row is processed. The grid is bound
            // last, so an empty result triggers the alert.
            strTZID.TrimToSize();
            reader.Close();
            this.sqlConnection1.Close();
            this.ShowDataGrid();
        }

        /// <summary>
        /// Reads the setting value of parameter '234' and converts each character to an integer by
        /// subtracting '0'. A digit string such as "233" becomes [0,0],[2,2],[3,5],[3,8]. With no
        /// row the string is empty and only row 0 exists, so callers that index Length-3 need a
        /// setting of at least two characters.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {
            string encodeRule = "";
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
            this.sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                encodeRule = reader[0].ToString();
            }
            // One extra row so that row 0 can seed the running total.
            this.arrEncodeRule = new int[encodeRule.Length + 1][];
            for (int i = 0; i < (encodeRule.Length + 1); i++)
            {
                this.arrEncodeRule[i] = new int[2];
            }
            this.arrEncodeRule[0][0] = 0;
            this.arrEncodeRule[0][1] = 0;
            for (int j = 1; j < (encodeRule.Length + 1); j++)
            {
                this.arrEncodeRule[j][0] = encodeRule[j - 1] - '0';
                // Running total: level j's total is the previous total plus this level's length.
                this.arrEncodeRule[j][1] = this.arrEncodeRule[j - 1][1] + this.arrEncodeRule[j][0];
            }
            reader.Close();
            this.sqlConnection1.Close();
        }

        /// <summary>
        /// Copies the grid's source table into Session["dtOutputSrc"] under a fixed table name. It
        /// then writes a script that opens Output.aspx inside Frame.aspx as a modal dialog; the
        /// table is already in the session when the dialog opens.
        /// </summary>
        private void Output()
        {
            DataTable table = this.DataGridPro1.GenSourceTable();
            table.TableName = "特征选项_选项关系";
            base.Session["dtOutputSrc"] = table;
            string script = "<script language=javascript>";
            // The title is URL-encoded because it travels in the query string.
            script = script + "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + base.Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            script = script + "</script>";
            // Response.Write during page load puts the script ahead of the rendered page markup
            // rather than registering it as a startup script.
            base.Response.Write(script);
        }

        /// <summary>
        /// Runs on every request: it enforces a login, then performs the single action named in
        /// Session["Event"].
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            this.DataGridPro1.bAllowSelection = false;
            // A missing or empty uid sends the user to the login page and ends the response.
            if ((base.Session["uid"] == null) || (base.Session["uid"].ToString() == ""))
            {
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
            }
            if (!base.IsPostBack)
            {
                // Column widths are reset only on the first load, not on postbacks.
                UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 0x162);
                this.DataGridPro1.bAllowSelection = false;
            }
            // Each handled event is cleared from the session so a later postback does not repeat
            // it; an unrecognised value is left in place.
            if (base.Session["Event"] != null)
            {
                string eventName;
                if ((eventName = base.Session["Event"].ToString()) != null)
                {
                    if (eventName == "Check")
                    {
                        this.Check();
                        base.Session["Event"] = null;
                    }
                    else if (eventName == "Print")
                    {
                        // dt is new for this request, so Clear removes nothing. The columns must
                        // still be added before ShowError_TZ writes to indexes 0-2.
                        this.dt.Clear();
                        this.dt.Columns.Add(new DataColumn("选项编号", typeof(string)));
                        this.dt.Columns.Add(new DataColumn("选项名称", typeof(string)));
                        this.dt.Columns.Add(new DataColumn("错误原因", typeof(string)));
                        this.ShowError_TZ();
                        base.Session["Event"] = null;
                        // Print runs after the scan so that the script is built from dt's columns.
                        this.Print(this.dt);
                    }
                    else if (eventName == "Output")
                    {
                        this.Output();
                        base.Session["Event"] = null;
                    }
                    else if (eventName == "ShowAll")
                    {
                        // ShowAll scans without a range, the same path Check takes when both range
                        // values are missing.
                        this.dt.Clear();
                        this.dt.Columns.Add(new DataColumn("选项编号", typeof(string)));
                        this.dt.Columns.Add(new DataColumn("选项名称", typeof(string)));
                        this.dt.Columns.Add(new DataColumn("错误原因", typeof(string)));
                        this.ShowError_TZ();
                        base.Session["Event"] = null;
                    }
                    else if (eventName == "Search")
                    {
                        // Search works on the grid's current items, so it does not need dt.
                        this.ShowSearchResult();
                        base.Session["Event"] = null;
                    }
                    else if (eventName == "Filter")
                    {
                        this.ShowFilterResult();
                        base.Session["Event"] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a startup script that sets SetColWidth to a JavaScript string concatenation of
        /// one col element per column caption, each with width 100. It then sets title1 and calls a
        /// client Print function with the table title.
        /// </summary>
        private void Print(DataTable theDataTable)
        {
            string script = "<script language=javascript>";
            string[] strArray = new string[theDataTable.Columns.Count];
            int length = 0;
            for (int i = 0; i < theDataTable.Columns.Count; i++)
            {
                DataColumn column = theDataTable.Columns[i];
                // Each entry is a quoted JavaScript string literal, so joining them with "+"
                // yields one concatenation expression, e.g. "<col colKey='A' .../>"+"<col
                // colKey='B' .../>".
                strArray[length++] = "\"<col colKey='" + column.Caption + "' colWidth='100' colSelect='block'/>\"";
            }
            string colWidths = string.Join("+", strArray, 0, length);
            script = script + "SetColWidth=" + colWidths + ";\n";
            script = script + "title1=\"特征选项_选项关系\";\n";
            script = script + "Print(\"特征选项_选项关系\");";
            script = script + "</script>";
            // The "_print" key means the script is registered only once per page.
            this.RegisterStartupScript("_print", script);
        }

        /// <summary>
        /// Re-queries only the codes kept by the last scan in Session["strTZID"], further limited
        /// by the filter text in Session["EventArg"]. Each row is labelled with the same level rule
        /// as ShowError_TZ.
        /// </summary>
        private void ShowFilterResult()
        {
            this.GetEncodeRule_FLBH();
            string otherCodes = null;
            this.dt.Clear();
            this.dt.Columns.Add(new DataColumn("选项编号", typeof(string)));
            this.dt.Columns.Add(new DataColumn("选项名称", typeof(string)));
            this.dt.Columns.Add(new DataColumn("错误原因", typeof(string)));
            ArrayList strTZID = base.Session["strTZID"] as ArrayList;
            // With no prior scan, or an empty one, the empty table is bound, which shows the
            // no-results alert.
            if ((strTZID == null) || (strTZID.Count == 0))
            {
                this.ShowDataGrid();
                return;
            }
            // Starts at 1 because the first code opens the parenthesised list below; codes A, B
            // and C give (code='A' or code='B' or code='C').
            for (int i = 1; i < strTZID.Count; i++)
            {
                otherCodes = otherCodes + "  or  选项编号='" + strTZID[i].ToString() + "'";
            }
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText += "select 选项编号,选项名称 from 特征选项_选项编号 ";
            // DBUtil.ParameterizeFilter receives the command along with the filter text. Its
            // returned string becomes the first condition, ANDed with the code list.
            command.CommandText = command.CommandText + "where (" + DBUtil.ParameterizeFilter(base.Session["EventArg"].ToString(), command) + ")  and (选项编号='" + strTZID[0].ToString().Trim() + "'" + otherCodes + ")";
            this.sqlConnection1.Open();
            SqlDataReader reader = null;
            // A filter that makes the SQL fail is caught at execution. The connection is closed,
            // the user is told the filter string is malformed, and the grid is left unbound.
            try
            {
                reader = command.ExecuteReader();
            }
            catch
            {
                this.sqlConnection1.Close();
                JSUtil.Alert(this, "筛选字符串格式错误！");
                return;
            }
            while (reader.Read())
            {
                this.dr = this.dt.NewRow();
                this.dr[0] = reader[0].ToString();
                this.dr[1] = reader[1].ToString();
                // Same level labelling as in ShowError_TZ: feature-level total first, then
                // product-level total.
                if (reader[0].ToString().Trim().Length == this.arrEncodeRule[this.arrEncodeRule.Length - 2][1])
                {
                    this.dr[2] = "此产品特征下无选项！";
                }
                if (reader[0].ToString().Trim().Length == this.arrEncodeRule[this.arrEncodeRule.Length - 3][1])
                {
                    this.dr[2] = "此产品下无特征和相关选项！";
                }
                this.dt.Rows.Add(this.dr);
            }
            reader.Close();
            this.sqlConnection1.Close();
            this.ShowDataGrid();
        }

        /// <summary>
        /// Filters the rows the grid currently holds instead of querying. A row is kept when its
        /// code cell or name cell contains Session["EventArg"], and all three cells are copied to a
        /// new table that is bound to the grid.
        /// </summary>
        private void ShowSearchResult()
        {
            DataTable table = new DataTable();
            DataRow row = null;
            table.Columns.Add(new DataColumn("选项编号", typeof(string)));
            table.Columns.Add(new DataColumn("选项名称", typeof(string)));
            table.Columns.Add(new DataColumn("错误原因", typeof(string)));
            this.dt.Columns.Add(new DataColumn("选项编号", typeof(string)));
            this.dt.Columns.Add(new DataColumn("选项名称", typeof(string)));
            this.dt.Columns.Add(new DataColumn("错误原因", typeof(string)));
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                // An empty search string matches every row, since IndexOf of an empty string
                // returns 0.
                int index = this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim().IndexOf(base.Session["EventArg"].ToString(), 0);
                int nameIndex = this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim().IndexOf(base.Session["EventArg"].ToString(), 0);
                if ((index >= 0) || (nameIndex >= 0))
                {
                    row = table.NewRow();
                    row[0] = this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString();
                    row[1] = this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString();
                    row[2] = this.DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString();
                    table.Rows.Add(row);
                }
            }
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.bAutoGenerateColumns = true;
            this.DataGridPro1.DataSource = table;
            // Bound directly rather than through ShowDataGrid, so an empty result shows no alert.
            this.DataGridPro1.DataBind();
        }

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is wired before the base OnInit runs.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Validates the code range in Session["Tb1_ID"] and Session["Tb2_ID"] and finds
        /// first-level codes within it. It then reports those codes, and the codes matched by each
        /// one's feature pattern, that have no child code.
        /// </summary>
        private void Check()
        {
            string fromCode = null;
            string toCode = null;
            if ((base.Session["Tb1_ID"] != null) && (base.Session["Tb2_ID"] != null))
            {
                fromCode = base.Session["Tb1_ID"].ToString();
                toCode = base.Session["Tb2_ID"].ToString();
            }
            else
            {
                // Both values missing means no range, so everything is scanned. Exactly one
                // missing is rejected: the range is cleared, Deltxts is set to "ok", and
                // JSUtil.SubmitForm is called for check_top in the top frame.
                if ((base.Session["Tb1_ID"] == null) && (base.Session["Tb2_ID"] == null))
                {
                    this.dt.Columns.Add(new DataColumn("选项编号", typeof(string)));
                    this.dt.Columns.Add(new DataColumn("选项名称", typeof(string)));
                    this.dt.Columns.Add(new DataColumn("错误原因", typeof(string)));
                    this.ShowError_TZ();
                    base.Session.Remove("Tb1_ID");
                    base.Session.Remove("Tb2_ID");
                }
                else
                {
                    JSUtil.Alert(this, "查询范围可以为空显示全部，但不能一个为空，\n另一个不为空。也可以双击文本框选择");
                    base.Session.Remove("Tb1_ID");
                    base.Session.Remove("Tb2_ID");
                    base.Session.Add("Deltxts", "ok");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].check_top");
                }
                return;
            }
            this.GetEncodeRule_FLBH();
            // Each end must be at least as long as the first level, because both are cut to that
            // length below.
            if ((base.Session["Tb1_ID"].ToString().Length < this.arrEncodeRule[1][0]) || (base.Session["Tb2_ID"].ToString().Length < this.arrEncodeRule[1][0]))
            {
                JSUtil.Alert(this, "此查询范围不正确，请双击文本框选择。");
                base.Session.Remove("Tb1_ID");
                base.Session.Remove("Tb2_ID");
                base.Session.Add("Deltxts", "ok");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].check_top");
            }
            else
            {
                // The full strings are compared before truncation with string.Compare, which is
                // culture-sensitive; the start must not sort after the end.
                if (string.Compare(fromCode, toCode) > 0)
                {
                    JSUtil.Alert(this, "查询范围出错，请双击文本框选择。");
                    base.Session.Remove("Tb1_ID");
                    base.Session.Remove("Tb2_ID");
                    base.Session.Add("Deltxts", "ok");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].check_top");
                }
                else
                {
                    this.GetEncodeRule_FLBH();
                    // Only the first-level prefix is kept. With a first level of 2, "0105" and
                    // "0320" become "01" and "03".
                    fromCode = fromCode.Substring(0, this.arrEncodeRule[1][0]);
                    toCode = toCode.Substring(0, this.arrEncodeRule[1][0]);
                    ArrayList list = new ArrayList();
                    SqlCommand command = new SqlCommand();
                    // All codes are read and filtered in memory. Only codes of exactly the
                    // first-level length that fall between the two prefixes inclusive are kept, so
                    // "01", "02" and "03" pass in the example above.
                    command.CommandText = "SELECT 选项编号 FROM 特征选项_选项编号";
                    command.Connection = this.sqlConnection1;
                    this.sqlConnection1.Open();
                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        if (((reader[0].ToString().Trim().Length == this.arrEncodeRule[1][0]) && (string.Compare(reader[0].ToString().Trim(), fromCode) >= 0)) && (string.Compare(reader[0].ToString().Trim(), toCode) <= 0))
                        {
                            list.Add(reader[0].ToString().Trim());
                        }
                    }
                    // The list is collected and the reader closed first, because sqlConnection1 is
                    // reopened for each first-level code's query below.
                    reader.Close();
                    this.sqlConnection1.Close();
                    int count = list.Count;
                    // A new list is published to the session before it is filled, as in
                    // ShowError_TZ.
                    ArrayList strTZID = new ArrayList();
                    base.Session["strTZID"] = strTZID;
                    if (count != 0)
                    {
                        this.dt.Columns.Add(new DataColumn("选项编号", typeof(string)));
                        this.dt.Columns.Add(new DataColumn("选项名称", typeof(string)));
                        this.dt.Columns.Add(new DataColumn("错误原因", typeof(string)));
                        for (int i = 0; i < count; i++)
                        {
                            // pattern1 is the code followed by the feature level's length in
                            // underscores. pattern2 is the code itself, which LIKE without
                            // wildcards matches exactly, so the first-level row is checked too.
                            // With rule "233", "01" gives "01___" and "01".
                            string featurePattern = list[i].ToString().Trim();
                            string productCode = list[i].ToString().Trim();
                            for (int k = 0; k < this.arrEncodeRule[this.arrEncodeRule.Length - 2][0]; k++)
                            {
                                featurePattern = featurePattern + "_";
                            }
                            SqlCommand featureCommand = new SqlCommand();
                            featureCommand.Connection = this.sqlConnection1;
                            featureCommand.CommandText = "select 选项编号,选项名称  from 特征选项_选项编号  where  选项编号  like  @pattern1 or  选项编号  like @pattern2";
                            featureCommand.Parameters.Add("@pattern1", SqlDbType.NVarChar).Value = featurePattern;
                            featureCommand.Parameters.Add("@pattern2", SqlDbType.NVarChar).Value = productCode;
                            this.sqlConnection1.Open();
                            SqlDataReader featureReader = featureCommand.ExecuteReader();
                            while (featureReader.Read())
                            {
                                // Same child test as in ShowError_TZ, run on sqlConnection2 while
                                // featureReader holds sqlConnection1.
                                bool hasChild = false;
                                string childOptionPattern = featureReader[0].ToString().Trim();
                                string childFeaturePattern = featureReader[0].ToString().Trim();
                                for (int m = 0; m < this.arrEncodeRule[this.arrEncodeRule.Length - 1][0]; m++)
                                {
                                    childOptionPattern = childOptionPattern + "_";
                                }
                                for (int n = 0; n < this.arrEncodeRule[this.arrEncodeRule.Length - 2][0]; n++)
                                {
                                    childFeaturePattern = childFeaturePattern + "_";
                                }
                                SqlCommand childCommand = new SqlCommand();
                                childCommand.Connection = this.sqlConnection2;
                                childCommand.CommandText = "select 选项编号  from  特征选项_选项编号  where  选项编号  like  @pattern1 or  选项编号  like  @pattern2";
                                childCommand.Parameters.Add("@pattern1", SqlDbType.NVarChar).Value = childOptionPattern;
                                childCommand.Parameters.Add("@pattern2", SqlDbType.NVarChar).Value = childFeaturePattern;
                                this.sqlConnection2.Open();
                                SqlDataReader childReader = childCommand.ExecuteReader();
                                if (childReader.Read())
                                {
                                    hasChild = true;
                                }
                                childReader.Close();
                                this.sqlConnection2.Close();
                                if (!hasChild)
                                {
                                    strTZID.Add(featureReader[0].ToString());
                                    this.dr = this.dt.NewRow();
                                    this.dr[0] = featureReader[0].ToString();
                                    this.dr[1] = featureReader[1].ToString();
                                    if (featureReader[0].ToString().Trim().Length == this.arrEncodeRule[this.arrEncodeRule.Length - 2][1])
                                    {
                                        this.dr[2] = "此产品特征下无选项！";
                                    }
                                    if (featureReader[0].ToString().Trim().Length == this.arrEncodeRule[this.arrEncodeRule.Length - 3][1])
                                    {
                                        this.dr[2] = "此产品下无特征和相关选项！";
                                    }
                                    this.dt.Rows.Add(this.dr);
                                }
                            }
                            featureReader.Close();
                            this.sqlConnection1.Close();
                        }
                        // The range is cleared only after a completed scan; the grid alert covers
                        // the case where every code has children.
                        this.ShowDataGrid();
                        base.Session.Remove("Tb1_ID");
                        base.Session.Remove("Tb2_ID");
                    }
                    else
                    {
                        // No first-level code fell in the range, so the user is told the range is
                        // empty and the top-frame form is resubmitted.
                        base.Session.Remove("Tb1_ID");
                        base.Session.Remove("Tb2_ID");
                        JSUtil.Alert(this, "此检查范围为空！请双击文本框选择。");
                        base.Session.Add("Deltxts", "ok");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].check_top");
                    }
                }
            }
        }
    }
}
