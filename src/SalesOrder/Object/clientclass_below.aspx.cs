/*
 * Edits planned sales quantities and amounts for one year, client, 商品代码 and currency as a grid of
 * twelve month rows plus a subtotal row. The selection arrives in the strLeft query string and is
 * kept in ViewState. The Event query string then picks Add (an empty input grid), Edit (stored
 * months turned into inputs), AddSave or EditSave. Saving first reads the posted Row{n}Column{m}
 * inputs, which DataGridPro_Text named, back into the shared theDTable. It then writes each month
 * through one parameterised command that is reused for every month. AddSave takes its key from
 * Session["txtValue"] and EditSave takes it from the ViewState selection.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;



namespace brametra.SalesOrder.Object {
    /// <summary>
    /// Lower frame of the planned-sales page: one grid of twelve monthly rows plus a subtotal row
    /// for one year, client, 商品代码 and currency, saved to 销售订单_客户商品 (clientclass_below's
    /// way, with the 商品代码 as one key more; clientclass_main and clientclass_left post to it).
    /// </summary>
    public class clientclass_below : System.Web.UI.Page {
           /// <summary>
           /// txtEditState and txtAddState hold "Yes" while Edit or Add has the grid in input mode;
           /// first load, a new selection and both saves clear them.
           /// </summary>
           protected System.Web.UI.WebControls.TextBox txtEditState;
         protected System.Web.UI.WebControls.TextBox txtAddState;
         protected brametra.CustomControl.DataGridPro DataGridPro1;
         /// <summary>
         /// Starts as the three grid column names. DataGridPro_Init then overwrites it with select
         /// expressions aliased to those same names, so the bound columns still find their fields.
         /// </summary>
         protected string[] strShowFileds;
        /// <summary>
        /// Rebuilt on every request and replaced by several helpers below. ShowDataGrid labels
        /// whatever row is last in it as the subtotal.
        /// </summary>
        protected System.Data.DataTable theDTable=new DataTable();
        protected System.Data.SqlClient.SqlConnection sqlConnection1 =new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.clientclass_below_Init);
        }
        #endregion

        private void clientclass_below_Init(object sender, System.EventArgs e) {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            // The columns are added in Init, which runs before view state and posted data are
            // loaded. The three widths are for month, quantity and amount.
            DataGridPro1.szColumnsWidth = "32,150,150";

            strShowFileds = new string[3];
            strShowFileds[0] = "月份";
            strShowFileds[1] = "数量";
            strShowFileds[2] = "金额";

            for (int nCount = 0; nCount <= strShowFileds.GetUpperBound(0); nCount++) {
                BoundColumn theColumn = new BoundColumn();
                theColumn.HeaderText = strShowFileds[nCount];
                theColumn.DataField = strShowFileds[nCount];
                DataGridPro1.theDataGrid.Columns.Add(theColumn);
            }
        }
       
        private void Page_Load(object sender, System.EventArgs e) {
            // 在此处放置用户代码以初始化页面
            if ((Session["uid"] == null )|| (Session["uid"].ToString()== "")) {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            if (!IsPostBack) {
                Session["Event"] = null;

                DataGridPro_Init();

                this.txtAddState.Text = "";
                this.txtEditState.Text = "";

            }
            // A strLeft value is expected as "year;client;商品代码;currency"; an empty value resets the
            // grid to an empty schema instead.
            if (Request.QueryString["strLeft"] != null) {
                if (Request.QueryString["strLeft"].ToString().Trim() == "") {
                    // Resetting the form action drops the query string, so the next post from this
                    // frame does not repeat this Event or strLeft.
                    JSUtil.ExecuteBlock(this, "clientclass_below.action=\"clientclass_below.aspx\"");

                    DataGridPro_Init();
                    this.txtEditState.Text = "";
                    this.txtAddState.Text = "";

                } else {
                    JSUtil.ExecuteBlock(this, "clientclass_below.action=\"clientclass_below.aspx\"");

                    string[] strSelection;

                    // The selection must split into at least four parts with a numeric year;
                    // otherwise int.Parse or the [3] index in the queries throws.
                    strSelection = (Request.QueryString["strLeft"]).Split(';');
                    this.ViewState.Add("strSelection", strSelection);

                    DataGridPro_ShowALL(strSelection);

                    this.txtEditState.Text = "";
                    this.txtAddState.Text = "";
                }
            }
            // Runs after any new selection has been shown, so an Event in the same query string
            // acts on that selection.
            EventDealWith();
        }
        private void EventDealWith() {
            if (Request.QueryString["Event"] == null) {
                return;
            }
            switch (Request.QueryString["Event"].ToString()) {
                case "AddSave":
                    JSUtil.ExecuteBlock(this, "clientclass_below.action=\"clientclass_below.aspx\"");

                    this.txtEditState.Text = "";
                    this.txtAddState.Text = "";

                    // The posted inputs must be in theDTable before saving, because SaveAddRecord
                    // reads the months from it.
                    DataGridPro_TOtable();

                    // On failure the save's own alert stays and no frame is refreshed. A missing
                    // key returns false with no alert.
                    if (SaveAddRecord() == false)
                        break;

                    string[] strTxtValue;
                    strTxtValue = new string[3];
                    // The key that was just inserted is also used to redisplay the saved months.
                    strTxtValue = (string[])Session["txtValue"];

                    DataGridPro_ShowALL(strTxtValue);
                    JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='clientclass_top.aspx'");
                    // The main and left frames are resubmitted with Event=ShowAll and the top
                    // frame is reloaded after the insert.
                    JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].clientclass_main.action=\"clientclass_main.aspx?Event=ShowAll\";");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].clientclass_main");
                    JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].clientclass_left.action=\"clientclass_left.aspx?Event=ShowAll\";");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].clientclass_left");
                    break;
                case "EditSave":
                    JSUtil.ExecuteBlock(this, "clientclass_below.action=\"clientclass_below.aspx\"");

                    this.txtEditState.Text = "";
                    this.txtAddState.Text = "";

                    DataGridPro_TOtable();

                    // EditSave saves under the ViewState selection and refreshes only the top and
                    // left frames.
                    if (SaveEditRecord() == false)
                        break;

                    DataGridPro_ShowALL((string[])this.ViewState["strSelection"]);
                    JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='clientclass_top.aspx'");
                    JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].clientclass_left.action=\"clientclass_left.aspx?Event=ShowAll\";");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].clientclass_left");
                    break;
                case "Add":
                    JSUtil.ExecuteBlock(this, "clientclass_below.action=\"clientclass_below.aspx\"");

                    this.txtAddState.Text = "Yes";
                    this.txtEditState.Text = "";
                    // Add starts from the empty schema and adds 13 blank rows, the last one being
                    // the subtotal. DataGridPro_Text then turns the first twelve into inputs.
                    DataGridPro_Init();
                    DataGridPro_AddRows();
                    DataGridPro_Text();
                    break;
                case "Edit":
                    JSUtil.ExecuteBlock(this, "clientclass_below.action=\"clientclass_below.aspx\"");

                    // Edit needs a selection kept in ViewState from an earlier strLeft; without
                    // one the grid is left as it is.
                    if (this.ViewState["strSelection"] == null) {
                        break;
                    }
                    string[] strTempArry;
                    strTempArry = new string[3];
                    strTempArry = (string[])this.ViewState["strSelection"];
                    AutoGenMonth(strTempArry);
                    DataGridPro_Text();
                    this.txtEditState.Text = "Yes";
                    this.txtAddState.Text = "";

                    break;
                default://EditBack,AddBack
                    break;
            }
        }

        /// <summary>
        /// A null value becomes an empty string, so the parameter always carries a value.
        /// </summary>
        private static SqlParameter SqlParam(string strName, string strValue) {
            return new SqlParameter(strName, strValue == null ? "" : strValue);
        }

        private void DataGridPro_ShowALL(string[] strTemp) {			
            // Lists only the months stored for the key, in the order the database returns them,
            // and ends with the subtotal row that CalculateSum appends.
            theDTable = SelectMonths(strTemp);

            CalculateSum(strTemp);
            ShowDataGrid(theDTable);


        }

        private void AutoGenMonth(string[] strTemp) {
            // DataGridPro_Init replaces theDTable with a new empty-schema table, so the twelve
            // month rows are added to that new table.
            DataGridPro_Init();

            theDTable.Rows.Clear();

            int nRow;
            for (nRow = 0; nRow < 12; nRow++) {
                theDTable.Rows.Add(theDTable.NewRow());
            }
       
            System.Data.DataTable theDTable1 = SelectMonths(strTemp);



            for (int i = 0; i < 12; i++) {
                theDTable.Rows[i][0] = i + 1;
            }


            int j, k;

            // Stored rows are matched to month rows by comparing month numbers as text, and months
            // without a stored row stay blank. Example: stored months 3 and 7 fill rows at index 2
            // and 6 only.
            for (j = 0; j < 12; j++) {
                for (k = 0; k < theDTable1.Rows.Count; k++) {
                    if (theDTable.Rows[j][0].ToString() == theDTable1.Rows[k][0].ToString()) {
                        theDTable.Rows[j][1] = theDTable1.Rows[k][1];
                        theDTable.Rows[j][2] = theDTable1.Rows[k][2];
                    }
                }
            }

             CalculateSum(strTemp);
             ShowDataGrid(theDTable);

        }

        /// <summary>
        /// 计算年度合计指标
        /// </summary>
        /// <param name="strTemp"></param>
        private void CalculateSum(string []strTemp)
        {
            SqlDataReader myReader;
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = sqlConnection1;

            // Closing first keeps Open from throwing if the connection was left open. Close on an
            // already closed connection does nothing.
            sqlConnection1.Close();
            sqlConnection1.Open();

            myCommand.CommandText = ("select sum(预计销售数量),sum(预计销售金额)  from 销售订单_客户商品  where   年=@year  and  客户编号=@client and  商品代码=@key and  货币名称=@currency");
            myCommand.Parameters.Add(new SqlParameter("@year", int.Parse(strTemp[0])));
            myCommand.Parameters.Add(SqlParam("@client", strTemp[1]));
            myCommand.Parameters.Add(SqlParam("@key", strTemp[2]));
            myCommand.Parameters.Add(SqlParam("@currency", strTemp[3]));
            myReader = myCommand.ExecuteReader();
            // A SUM over no matching rows still returns one row of NULLs, so the subtotal row is
            // always appended. A NULL or unparsable sum leaves its cell empty because the
            // exception is swallowed.
            if (myReader.Read())
            {
                theDTable.Rows.Add(theDTable.NewRow());//小计行
                try
                {
                    theDTable.Rows[theDTable.Rows.Count - 1][1] = decimal.Parse(GNUtil.GetValidFigure(myReader[0].ToString()));
                }
                catch { }
                finally { }

                try
                {
                    theDTable.Rows[theDTable.Rows.Count - 1][2] = decimal.Parse(GNUtil.GetValidFigure(myReader[1].ToString()));
                }
                catch { }
                finally { }
            }
            sqlConnection1.Close();
        }

        private void DataGridPro_Init() {
            strShowFileds[0] = "销售订单_客户商品.月  as   月份";
            strShowFileds[1] = "销售订单_客户商品.预计销售数量  as  数量";
            strShowFileds[2] = "销售订单_客户商品.预计销售金额  as  金额";


            // top 0 returns no rows, only the column schema, which gives theDTable its 月份, 数量 and
            // 金额 columns.
            string strSql = "select top 0 " + strShowFileds[0];
            for (int nCount = 1; nCount <= strShowFileds.GetUpperBound(0); nCount++) {
                strSql = strSql + "," + strShowFileds[nCount];
            }
            strSql = strSql + "  from  销售订单_客户商品";

            DBZenberia dbCRM = new DBZenberia();

            dbCRM.ExecuteSelectCommand(strSql, "销售订单_客户商品");

            theDTable.Clear();
            theDTable = dbCRM.theDataSet.Tables["销售订单_客户商品"];

            ShowDataGrid(theDTable);


        }
        private void DataGridPro_AddRows() {
            // Twelve month rows plus the subtotal row.
            for (int nRow = 0; nRow < 13; nRow++) {
                theDTable.Rows.Add(theDTable.NewRow());
            }
            ShowDataGrid(theDTable);
        }

        private void ShowDataGrid(System.Data.DataTable DT) {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();

            // Every pass relabels the last item as 小计, so the table's last row always shows as the
            // subtotal. With no rows, neither the loop body nor this relabelling runs.
            for (int i = 0; i < DT.Rows.Count; i++) {
                DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
                DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");

                DataGridPro1.theDataGrid.Items[DT.Rows.Count - 1].Cells[0].BackColor = Color.Violet;
                DataGridPro1.theDataGrid.Items[DT.Rows.Count - 1].Cells[0].Text = "小计";
            }
        }
        private void DataGridPro_Text() {
            ShowDataGrid(theDTable);


            string strttt = "";

            // i is the last item, the subtotal. The rows before it get editable inputs named
            // Row{j}Column1 and Row{j}Column2, which are the names DataGridPro_TOtable reads back.
            // Example: 13 items give inputs Row0 to Row11 and a read-only Row12.
            for (int i = DataGridPro1.theDataGrid.Items.Count - 1, j = 0; j <= i; j++) {
                for (int k = 0; k < DataGridPro1.theDataGrid.Columns.Count; k++) {
                    strttt = "Row" + j.ToString() + "Column" + k.ToString();

                    // The subtotal is rendered read-only and the method returns at once, because
                    // it is the last row.
                    if (j == i) {
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Text = "小计";
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor = Color.Violet;
                        DataGridPro1.theDataGrid.Items[i].Cells[1].Text = "<INPUT name=\"" + "Row" + i.ToString() + "Column1" + "\"" + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \"" + " readOnly=\"true\" " + " value=\"" + theDTable.Rows[i][1].ToString() + "\"" + " type=\"text\">";
                        DataGridPro1.theDataGrid.Items[i].Cells[2].Text = "<INPUT name=\"" + "Row" + i.ToString() + "Column2" + "\"" + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \"" + " readOnly=\"true\" " + " value=\"" + theDTable.Rows[i][2].ToString() + "\"" + " type=\"text\">";
                       return;
                    }
                    if (k == 0) {
                        DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor = Color.LightBlue;
                        DataGridPro1.theDataGrid.Items[j].Cells[0].Style.Add("TEXT-ALIGN", "center");
                        // A blank month cell, as in a fresh Add grid, shows its position j+1
                        // instead.
                        if (theDTable.Rows[j][k].ToString() != "" && theDTable.Rows[j][k].ToString() != null) {
                            DataGridPro1.theDataGrid.Items[j].Cells[0].Text = theDTable.Rows[j][k].ToString();
                        } else {
                            DataGridPro1.theDataGrid.Items[j].Cells[0].Text = Convert.ToString(j + 1, 10);
                        }
                    } else if (k == 1) {

                        // The quantity input carries page-script handlers for change and key
                        // events, and its maxLength of 8 caps the typed text.
                        DataGridPro1.theDataGrid.Items[j].Cells[k].Text = "<INPUT name=\"" + strttt + "\"" + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\"" + " value=\"" + theDTable.Rows[j][k].ToString() + "\"" + " type=\"text\"" + " title=\"输入数量\"" + " maxLength=\"8\"  onchange=\"return numOnchange()\"  " + "  onkeydown=\"return MyOnKeyDown()\"  " + "  onkeyup=\"return MyOnKeyUp()\">";
                    } else {
                        DataGridPro1.theDataGrid.Items[j].Cells[k].Text = "<INPUT name=\"" + strttt + "\"" + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\"" + " value=\"" + theDTable.Rows[j][k].ToString() + "\"" + " type=\"text\"" + " title=\"输入金额\"" + " maxLength=\"8\"  onchange=\"return moneyOnchange()\"  " + "  onkeydown=\"return MyOnKeyDown()\"  " + "  onkeyup=\"return MyOnKeyUp()\">";
                    }
                }
            }
        }
        private void DataGridPro_TOtable() {
            theDTable.Clear();

            // The schema is rebuilt with numeric types so posted text is stored as Int32 and
            // Decimal values.
            theDTable.Columns.Clear();
            theDTable.Columns.Add(new DataColumn("月份", typeof(System.Int32)));
            theDTable.Columns.Add(new DataColumn("数量", typeof(decimal)));
            theDTable.Columns.Add(new DataColumn("金额", typeof(decimal)));




            // Adds one row per grid item except the last, so the subtotal is never read back: 13
            // items give 12 rows.
            for (int i = DataGridPro1.theDataGrid.Items.Count - 1, j = 0; j < i; j++) {
                theDTable.Rows.Add(theDTable.NewRow());
            }



            for (int j = 0; j < theDTable.Rows.Count; j++) {
                // An empty or absent field leaves its cell DBNull. Text that Convert.ToDecimal
                // rejects is dropped silently, but the month has already been set to j+1.
                if (Request.Form["Row" + j.ToString() + "Column1"] != "" && Request.Form["Row" + j.ToString() + "Column1"] != null) {
                    try {
                        theDTable.Rows[j][0] = j + 1;
                        theDTable.Rows[j][1] = Convert.ToDecimal(Request.Form["Row" + j.ToString() + "Column1"].ToString());
                    } catch {
                    }
                }
                if (Request.Form["Row" + j.ToString() + "Column2"] != "" && Request.Form["Row" + j.ToString() + "Column2"] != null) {
                    try {
                        theDTable.Rows[j][0] = j + 1;
                        theDTable.Rows[j][2] = Convert.ToDecimal(Request.Form["Row" + j.ToString() + "Column2"].ToString());
                    } catch {
                    }
                }
            }

        }

        private bool  SaveAddRecord() {
            decimal nNum = 0;
            decimal nMoney = 0;
            float nYear = 2002;
            string strClientID = "";
            string strCurrency = "";
            string strProductClass = "";

            string strEmployeeID = "admin";
            int nCountNumnull = 0;

            // The key is read from Session["txtValue"] in the order year, client, 商品代码, currency;
            // without it nothing is saved.
            if (Session["txtValue"] != null) {
                nYear = int.Parse(((string[])Session["txtValue"])[0]);
                strClientID = ((string[])Session["txtValue"])[1];
                strCurrency = ((string[])Session["txtValue"])[3];
                strProductClass = ((string[])Session["txtValue"])[2];
            } else {
                return false;
            }
            if (Session["uid"] != null) {
                strEmployeeID = Session["uid"].ToString();
            }

            System.Data.SqlClient.SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            // The key parameters are added once, and SetMonth changes only the month-level ones on
            // each pass.
            myCommand.Parameters.Add(SqlParam("@currency", strCurrency));
            myCommand.Parameters.Add(SqlParam("@key", strProductClass));
            myCommand.Parameters.Add(SqlParam("@client", strClientID));
            myCommand.Parameters.Add(SqlParam("@employee", strEmployeeID));
            sqlConnection1.Open();

            // Needs at least twelve rows in theDTable, as DataGridPro_TOtable builds them from a
            // 13-item grid.
            for (int i = 0; i < 12; i++) {
                nCountNumnull = 0;
                nNum = 0;
                nMoney = 0;
                for (int j = 1; j < 3; j++) {
                    if (theDTable.Rows[i][j] != System.DBNull.Value) {
                        if (j == 1) {
                            nNum = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        } else {
                            nMoney = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        }
                    } else {
                        nCountNumnull++;
                    }
                }
                // A month is skipped only when both of its cells are empty, and a single empty
                // cell is saved as 0. Example: quantity 5 with a blank amount inserts 5 and 0.
                if ((nCountNumnull != 2)) {
                    // Every value goes as a parameter; the month's numbers are set for each row.
                    myCommand.CommandText = "insert into 销售订单_客户商品(货币名称,客户编号,商品代码,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@currency,@client,@key,@year,@month,@num,@money,@today,@employee,@today,@employee)";
                    SetMonth(myCommand, nYear, i + 1, nNum, nMoney, 0);

                    try {
                        myCommand.ExecuteNonQuery();
                        DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 304, null, "增加表“销售订单_客户商品”中记录成功！");
                    } catch (Exception exp) {
                        JSUtil.Alert(this, "更新数据库出错！原因为：" + exp.Message.ToString());
                        this.sqlConnection1.Close();
                        return false;
                    }
                }
            }
            this.sqlConnection1.Close();
            return true;
        }
        private bool SaveEditRecord() {
            decimal nNum = 0;
            decimal nMoney = 0;
            int nYear = 2002;
            string strClientID = "";
            string strCurrency = "";
            string strProductClass = "";
            string strEmployeeID = "admin";
            int nCountNumnull = 0;
            // The key comes from the ViewState selection, not from Session["txtValue"] as in
            // SaveAddRecord.
            if (ViewState["strSelection"] != null) {
                nYear = int.Parse(((string[])ViewState["strSelection"])[0]);
                strClientID = ((string[])ViewState["strSelection"])[1];
                strCurrency = ((string[])ViewState["strSelection"])[3];
                strProductClass = ((string[])ViewState["strSelection"])[2];
            } else {
                return false;
            }
            if (Session["uid"] != null) {
                strEmployeeID = Session["uid"].ToString();
            }

            System.Data.SqlClient.SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            myCommand.Parameters.Add(SqlParam("@currency", strCurrency));
            myCommand.Parameters.Add(SqlParam("@key", strProductClass));
            myCommand.Parameters.Add(SqlParam("@client", strClientID));
            myCommand.Parameters.Add(SqlParam("@employee", strEmployeeID));
            sqlConnection1.Open();

            int nCountEdit;
            for (int i = 0; i < 12; i++) {
                nCountNumnull = 0;
                nNum = 0;
                nMoney = 0;
                for (int j = 1; j < 3; j++) {
                    if (theDTable.Rows[i][j] != System.DBNull.Value) {
                        if (j == 1) {
                            nNum = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        } else {
                            nMoney = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        }
                    } else {
                        nCountNumnull++;
                    }
                }
                // A month with no stored row is inserted as in SaveAddRecord. A stored month is
                // updated only when its quantity or amount differs, and an unchanged one is left
                // alone.
                if ((!InspectRepeatRecord(nYear, i + 1, strClientID, strProductClass, strCurrency))) {
                    if ((nCountNumnull != 2)) {
                        myCommand.CommandText = "insert into 销售订单_客户商品(货币名称,客户编号,商品代码,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@currency,@client,@key,@year,@month,@num,@money,@today,@employee,@today,@employee)";
                    SetMonth(myCommand, nYear, i + 1, nNum, nMoney, 0);

                        try {
                            myCommand.ExecuteNonQuery();
                            DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 268, null, "增加表“销售订单_客户商品”中记录成功！");
                        } catch (Exception exp) {
                            JSUtil.Alert(this, "更新数据库出错！原因为：" + exp.Message.ToString());
                            this.sqlConnection1.Close();
                            return false;
                        }
                    }
                } else if (IsEditedRecord(nYear, i + 1, strClientID, strProductClass, strCurrency, nNum, nMoney)) {
                    // Blank cells count as 0 here, so clearing a stored month updates it to 0 and
                    // 0 rather than removing it. Example: a stored 修改次数 of 2 is written back as 3.
                    nCountEdit = GetEditCount(nYear, i + 1, strClientID, strProductClass, strCurrency);
                    //仅当用户选中记录进行过修改操作时才更新记录，否则不予理睬
                    myCommand.CommandText = "update  销售订单_客户商品  set 预计销售数量=@num,预计销售金额=@money,修改日期=@today,修改人=@employee,修改次数=@count where 客户编号=@client and 商品代码=@key and 年=@year and 月=@month and 货币名称=@currency ";
                    SetMonth(myCommand, nYear, i + 1, nNum, nMoney, nCountEdit);
                    try {
                        myCommand.ExecuteNonQuery();
                        DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 304, null, "修改表“销售订单_客户商品”中记录成功！");
                    } catch (Exception exp) {
                        JSUtil.Alert(this, "更新数据库出错！原因为：" + exp.Message.ToString());
                        this.sqlConnection1.Close();
                        return false;
                    }
                }
            }
            this.sqlConnection1.Close();
            return true;
        }

        /// <summary>
        /// The numbers of one month on the command reused for the twelve months.
        /// </summary>
        private static void SetMonth(SqlCommand myCommand, float nYear, int nMonth, decimal nNum, decimal nMoney, int nCount) {
            // nYear is truncated to int, and only the update statement uses @count.
            object[] values = new object[] { (int)nYear, nMonth, nNum, nMoney, System.DateTime.Today, nCount };
            string[] names = new string[] { "@year", "@month", "@num", "@money", "@today", "@count" };
            for (int i = 0; i < names.Length; i++) {
                // Setting the existing parameters instead of adding new ones keeps the reused
                // command from getting duplicate names on the second month.
                if (myCommand.Parameters.Contains(names[i])) {
                    myCommand.Parameters[names[i]].Value = values[i];
                } else {
                    myCommand.Parameters.Add(new SqlParameter(names[i], values[i]));
                }
            }
        }

        /// <summary>
        /// The rows of one year, client, 商品代码 and currency (month as 月份, targets as 数量 and 金额).
        /// </summary>
        private System.Data.DataTable SelectMonths(string[] strTemp) {
            // Month 0 and the zero targets only fill parameters this statement does not use. The
            // statement has no order by.
            return Select("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_客户商品  where 年=@year and 客户编号=@client and 商品代码=@key and 货币名称=@currency",
                int.Parse(strTemp[0]), 0, strTemp[1], strTemp[2], strTemp[3], 0, 0);
        }

        private System.Data.DataTable Select(string strSql, int iYear, int iMonth, string strClientID, string strProductClass, string strCurrency, decimal nNum, decimal nMoney) {
            SqlDataAdapter myAdapter = new SqlDataAdapter(strSql, sqlConnection1);
            // Every statement gets all seven parameters and uses only the ones it names. Fill
            // opens a closed connection itself and closes it again afterwards.
            myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@year", iYear));
            myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@month", iMonth));
            myAdapter.SelectCommand.Parameters.Add(SqlParam("@client", strClientID));
            myAdapter.SelectCommand.Parameters.Add(SqlParam("@key", strProductClass));
            myAdapter.SelectCommand.Parameters.Add(SqlParam("@currency", strCurrency));
            myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@num", nNum));
            myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@money", nMoney));
            System.Data.DataTable theResult = new DataTable();
            myAdapter.Fill(theResult);
            return theResult;
        }

        private bool IsEditedRecord(int iYear, int iMonth, string strClientID, string strProductClass, string strCurrency, decimal nNum, decimal nMoney) {
            // True when no stored row matches all the keys with exactly this quantity and amount,
            // that is when the values changed or the month is absent.
            return Select("select *  from   销售订单_客户商品   where 年=@year and 月=@month and 客户编号=@client and 商品代码=@key and 货币名称=@currency and 预计销售数量=@num and 预计销售金额=@money",
                iYear, iMonth, strClientID, strProductClass, strCurrency, nNum, nMoney).Rows.Count < 1;
        }

        /// <summary>
        /// True when any row exists for the year, month, client, 商品代码 and currency.
        /// </summary>
        private bool InspectRepeatRecord(int iYear, int iMonth, string strClientID, string strProductClass, string strCurrency) {
            return Select("select  *  from   销售订单_客户商品   where 年=@year and 月=@month and 客户编号=@client and 商品代码=@key and 货币名称=@currency",
                iYear, iMonth, strClientID, strProductClass, strCurrency, 0, 0).Rows.Count >= 1;
        }

        private int GetEditCount(int iYear, int iMonth, string strClientID, string strProductClass, string strCurrency) {
            System.Data.DataTable theDTable1 = Select("select 修改次数  from   销售订单_客户商品   where 年=@year and 月=@month and 客户编号=@client and 商品代码=@key and 货币名称=@currency",
                iYear, iMonth, strClientID, strProductClass, strCurrency, 0, 0);
            // No stored row gives 0.
            if (theDTable1.Rows.Count < 1) {
                return 0;
            }
            try {
                // Returns the stored count plus one. A NULL, unparsable or Int16-overflowing count
                // falls into the catch and gives 0.
                return Convert.ToInt16(theDTable1.Rows[0]["修改次数"].ToString(), 10) + 1;
            } catch {
                return 0;
            }
        }
    }
}
