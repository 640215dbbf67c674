/*
 * Lets the user build a text filter over the approved production order table, one condition at a
 * time, and hand it back to the opener window. Page_Load restores the accumulated clause from
 * ViewState on every request and fills the field list on first load. The toolbar handler appends
 * conditions, toggles between typed values and a list of existing column values, clears the
 * clause, or test-runs it against the database before storing it in Session as the Event and
 * EventArg entries and closing.
 */
namespace brametra.inventory.Production
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using System.Xml.Serialization;
    using Microsoft.Web.UI.WebControls;
    public class produce_choose_filter_frame : System.Web.UI.Page {
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
    protected System.Web.UI.WebControls.TextBox txtFilterClause;
    protected System.Web.UI.WebControls.TextBox txtFilterValue;
    protected System.Web.UI.WebControls.DropDownList ddlOperator;
    protected System.Web.UI.WebControls.DropDownList ddlField;
    protected System.Web.UI.WebControls.DropDownList ddlLogic;
    /// <summary>
    /// One connection per page instance, built from the app setting; only the OK branch opens it,
    /// and closes it on both outcomes.
    /// </summary>
    protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


        private void Page_Load(object sender, System.EventArgs e) {
            // Runs before the login check and on every postback, so the clause survives round
            // trips through ViewState rather than relying on the textbox alone.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "") {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (Page.IsPostBack != true) {
                // Each item's value equals its display text, so the chosen field text is written
                // straight into the clause.
                string[] s = new String[7]{"生产订单号", "行号","物料编号","库存单位","生产数量","预完工日","生产部门"};
                // The connective list stays disabled until the first condition exists, so the
                // first line gets whatever index 0 holds.
                ddlLogic.Enabled = false;
                for (int i = 0; i <= s.GetUpperBound(0); i++) {
                    ListItem li = new ListItem(s[i], s[i]);


                    if (i == 4) { li = new ListItem(s[i], "生产数量"); }
                    if (i == 6) { li = new ListItem(s[i], "生产部门"); }
                    ddlField.Items.Add(li);
                }
            }
        }
        /// <summary>
        /// InitializeComponent must run before base.OnInit so the Load and toolbar handlers are
        /// attached before the page raises those events.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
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
        private void InitializeComponent()
        {    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
            // Buttons are told apart by the sender's string form, "ToolbarButton - " plus the
            // button id.
            if (sender.ToString() == "ToolbarButton - btnCancel") {
                JSUtil.CloseWindow(this);
                return;
            } else if(sender.ToString() ==  "ToolbarButton - btnAdd") {

                ddlLogic.Enabled = true;
                string FilterValue;
                if (txtFilterValue.Visible == true) {
                    FilterValue = txtFilterValue.Text.Trim();
                } else {
                    FilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }

                if (FilterValue == "") {
                    JSUtil.Alert(this, "筛选值不能为空！");
                    return;
                }
                // Doubling quotes keeps the value inside the quoted literal, e.g. O'Neil becomes
                // O''Neil.
                FilterValue = FilterValue.Replace("'", "''");

                if (ddlOperator.SelectedItem.Text == "包含") {
                    // For the containment operator the value becomes a pattern, e.g. abc turns
                    // into %abc%.
                    FilterValue = "%" + FilterValue + "%";
                }

                if (Toolbar1.Items[0].Enabled == false) {
                    UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
                }
                // Each condition is one line: connective value, field value, operator value, then
                // the quoted value and a newline, e.g. field 行号, value 5 gives
                // <connective>行号<operator>'5'.
                txtFilterClause.Text += this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Value + this.ddlOperator.SelectedItem.Value;
                txtFilterClause.Text += "'" + FilterValue + "' \n";
                ViewState["FilterClause"] = txtFilterClause.Text;
                // Moving off index 0 makes every later condition start with the connective at
                // index 1 unless the user picks another.
                if (ddlLogic.SelectedIndex == 0) {
                    ddlLogic.SelectedIndex = 1;
                }

                //如果选择了开关类型，按小节处理
                if (ddlField.SelectedItem.Text == "开关") {

                    if ((FilterValue != "0") && (FilterValue != "1")) {
                        JSUtil.Alert(this, "筛选值必须为0或1！");
                        return;
                    }
                    if (ddlOperator.SelectedItem.Text == "包含") {
                        JSUtil.Alert(this, "筛选条件不能为“包含”！");
                        return;
                    }

                    if (Toolbar1.Items[0].Enabled == false) {
                        UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
                    }
                    txtFilterClause.Text += this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Text;
                    txtFilterClause.Text += FilterValue + " \n";
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if (ddlLogic.SelectedIndex == 0) {
                        ddlLogic.SelectedIndex = 1;
                    }
                }


                return;
            } else if (sender.ToString() == "ToolbarButton - btnChoose") {                                         //选择
                // Items[2] is the toggle button; its text records which input mode is active.
                ToolbarButton TB2 = (ToolbarButton)Toolbar1.Items[2];
                if (TB2.Text == "选择") {
                    TB2.Text = "编辑";
                    TB2.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;

                    // Called directly with null arguments, which the handler ignores, to fill the
                    // value list for the current field now that it is visible.
                    ddlField_SelectedIndexChanged(null, null);

                } else {
                    TB2.Text = "选择";
                    TB2.ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
                return;
            } else if (sender.ToString() == "ToolbarButton - btnClear") { //清除				
                ddlLogic.SelectedIndex = 0;
                // Clearing also disables the button labelled 确定, so an empty clause can't be
                // submitted.
                UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
                txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
                return;

            } else if (sender.ToString() == "ToolbarButton - btnOK") {
                SqlCommand exeCmd = new SqlCommand();
                exeCmd.Connection = this.sqlConnection1;
                // TOP 0 returns no rows, so the query only checks that the clause is valid SQL
                // against this table.
                exeCmd.CommandText = "select  top 0 * from 生产控制_已审订单  where ";

                sqlConnection1.Open();
                SqlDataReader dbr;

                try {
                    // Any exception from building or running the command shows the format alert
                    // and ends the request without notifying the parent.
                    exeCmd.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, exeCmd);
                    dbr = exeCmd.ExecuteReader();
                } catch {
                    JSUtil.Alert(this, "筛选字符串格式错误！");
                    sqlConnection1.Close();
                    return;
                }
                //如果能执行到这，表示无异常
                dbr.Close();
                sqlConnection1.Close();
                //通知父窗体进行筛选
                Session.Add("Event","Filter");
                // The raw clause text, not the parameterized form, is what the parent receives.
                Session.Add("EventArg",txtFilterClause.Text);
                // Setting returnValue lets the opener of this dialog know it should submit its
                // form.
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skips the query while the typed-value textbox is in use, since the list is then
            // hidden.
            if (!ddlFieldMembers.Visible) return;
            // Builds a sorted distinct list of the selected column's values, e.g. every production
            // department present in the table.
            string SQL = "Select distinct "+ddlField.SelectedItem.Value+"  FROM  生产控制_已审订单 order by "+ddlField.SelectedItem.Value;
            DBZenberia dbf =new DBZenberia();
            dbf.ExecuteSelectCommand(SQL,"生产控制_已审订单");
            DataTable dt = dbf.theDataSet.Tables["生产控制_已审订单"];
            ddlFieldMembers.Items.Clear();
            // Only column 0 is read; each value serves as both text and value, and an empty table
            // leaves the list empty.
            for (int i=0; i <dt.Rows.Count;i++) {
                ListItem li = new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
                ddlFieldMembers.Items.Add(li);
            }
	
        }
    }
}
