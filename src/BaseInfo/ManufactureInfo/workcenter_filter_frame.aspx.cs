/*
 * Code-behind for a pop-up page that builds a filter expression over the work-centre table, one
 * condition at a time, and hands it back to the page that opened it. The value for each condition
 * is either typed into a text box or picked from a drop-down. That drop-down is filled with the
 * distinct values of the chosen column. Each added condition is appended as one line to
 * txtFilterClause. On OK the clause is run once against the table to check that it executes. Only
 * then is it stored in session as "Event"/"EventArg" and the window closed with returnValue
 * "SubmitForm".
 */
namespace brametra.BaseInfo.ManufactureInfo
{
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Microsoft.Web.UI.WebControls;

    public class workcenter_filter_frame : Page
    {
        protected DropDownList ddlField;
        protected DropDownList ddlFieldMembers;
        protected DropDownList ddlLogic;
        protected DropDownList ddlOperator;
        /// <summary>
        /// One connection per page instance, shared by every handler; each handler opens it, reads
        /// with one reader, and closes it before returning.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected TextBox TextBox2;
        protected Toolbar Toolbar1;
        protected TextBox txtFilterClause;
        protected TextBox txtFilterValue;

        private void ddlField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Filling is skipped while the members list is hidden, so switching fields in
            // text-entry mode costs no query.
            if (this.ddlFieldMembers.Visible)
            {
                SqlCommand command = new SqlCommand();
                command.Connection = this.sqlConnection1;
                string text = this.ddlField.SelectedItem.Text;
                // Department values come from the department table, not the work-centre table, so
                // the user picks names; adding the condition later turns the name into that
                // table's first column.
                if (text == "所属部门")
                {
                    command.CommandText = "select  distinct   部门名称  from   基础信息_部门编号  order by  部门名称 ";
                }
                else if (text == "人工费用费率")
                {
                    // The rate columns are converted to char(20) so the list shows text; "order by
                    // 1" sorts on that unnamed expression.
                    command.CommandText = "select  distinct   Convert( char(20), 人工费用费率 )  from  基础信息_工作中心 order by 1";
                }
                else if (text == "制造费用费率")
                {
                    command.CommandText = "select  distinct   Convert( char(20), 制造费用费率 )  from  基础信息_工作中心 order by 1";
                }
                else
                {
                    command.CommandText = "select distinct " + this.ddlField.SelectedItem.Text + " from  基础信息_工作中心 order by " +
                                          this.ddlField.SelectedItem.Text;
                }
                this.sqlConnection1.Open();
                SqlDataReader reader = command.ExecuteReader();
                // Old members are cleared first, so the list always shows only the current field's
                // values.
                this.ddlFieldMembers.Items.Clear();
                while (reader.Read())
                {
                    // Items are added as plain strings, so each item's Value equals its Text,
                    // which the add handler reads.
                    this.ddlFieldMembers.Items.Add(reader[0].ToString());
                }
                reader.Close();
                this.sqlConnection1.Close();
            }
        }

        private void ddlFieldMembers_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.ddlField.SelectedIndexChanged += new EventHandler(this.ddlField_SelectedIndexChanged);
            this.ddlFieldMembers.SelectedIndexChanged += new EventHandler(this.ddlFieldMembers_SelectedIndexChanged);
            ID = "workcenter_filter_frame";
            Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Any request without a non-empty "uid" in session is sent to the login page before
            // other handlers act.
            if ((base.Session["uid"] == null) || (base.Session["uid"].ToString() == ""))
            {
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
            }
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the text of sender.ToString(), so this relies on the
            // toolbar's string form containing the button ID.
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                string text;
                if (this.txtFilterValue.Visible)
                {
                    text = this.txtFilterValue.Text.Trim();
                }
                else
                {
                    // In pick mode an empty members list gives "", which the next check rejects.
                    text = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
                }
                if (text == "")
                {
                    JSUtil.Alert(this, "筛选值不能为空！");
                }
                else
                {
                    if (this.ddlField.SelectedItem.Text == "是否关键")
                    {
                        // Only the exact text "False" maps to 0; any other value, such as "True",
                        // becomes 1.
                        if (text == "False")
                        {
                            text = "0";
                        }
                        else
                        {
                            text = "1";
                        }
                    }
                    string selectedItem = null;
                    if (this.ddlField.SelectedItem.Text == "人工费用费率")
                    {
                        selectedItem = "人工费用费率";
                    }
                    else if (this.ddlField.SelectedItem.Text == "制造费用费率")
                    {
                        selectedItem = "制造费用费率";
                    }
                    else
                    {
                        selectedItem = this.ddlField.SelectedItem.Text;
                    }
                    if (this.ddlField.SelectedItem.Text == "所属部门")
                    {
                        SqlCommand command = new SqlCommand();
                        command.Connection = this.sqlConnection1;
                        command.CommandText = "select  部门编号  from  基础信息_部门编号   where  部门名称=@name";
                        command.Parameters.Add(new SqlParameter("@name", text));
                        this.sqlConnection1.Open();
                        SqlDataReader reader = command.ExecuteReader();
                        // If no department row matches, the name itself stays as the filter value.
                        if (reader.Read())
                        {
                            text = reader[0].ToString();
                        }
                        reader.Close();
                        this.sqlConnection1.Close();
                    }
                    // Single quotes are doubled so the value can sit inside the quoted literal
                    // below, e.g. O'Neil becomes O''Neil.
                    text = text.Replace("'", "''");
                    if (this.ddlOperator.SelectedItem.Text == "包含")
                    {
                        // For the contains operator the value is wrapped in %, e.g. ab becomes
                        // %ab%.
                        text = "%" + text + "%";
                    }
                    // The first toolbar item is enabled once the clause has at least one
                    // condition; the clear button disables it again.
                    if (!this.Toolbar1.Items[0].Enabled)
                    {
                        this.Toolbar1.Items[0].Enabled = true;
                    }
                    // A line is logic value + column + operator value + quoted value + newline,
                    // e.g. <logic><col><op>'%ab%' followed by a line break.
                    this.txtFilterClause.Text = this.txtFilterClause.Text + this.ddlLogic.SelectedItem.Value + selectedItem + this.ddlOperator.SelectedItem.Value;
                    this.txtFilterClause.Text = this.txtFilterClause.Text + "'" + text + "' \n";
                    // After the first condition the logic list moves off index 0, so later lines
                    // start with a connector; clear resets it to 0.
                    if (this.ddlLogic.SelectedIndex == 0)
                    {
                        this.ddlLogic.SelectedIndex = 1;
                    }
                }
            }
            else
            {
                ToolbarLabel label;
                if (sender.ToString() == "ToolbarButton - btnChoose")
                {
                    label = (ToolbarLabel) this.Toolbar1.Items[2];
                    if (label.Text == "选择")
                    {
                        label.Text = "编辑";
                        label.ImageUrl = "../../images/edit.png";
                        this.txtFilterValue.Visible = false;
                        this.ddlFieldMembers.Visible = true;
                        // The fill handler is called directly with null arguments; it ignores
                        // them, and the list must be visible first or it returns early.
                        this.ddlField_SelectedIndexChanged(null, null);
                    }
                    else
                    {
                        label.Text = "选择";
                        label.ImageUrl = "../../images/choose.png";
                        this.txtFilterValue.Visible = true;
                        this.ddlFieldMembers.Visible = false;
                    }
                }
                else if (sender.ToString() == "ToolbarButton - btnClear")
                {
                    this.txtFilterClause.Text = "";
                    this.Toolbar1.Items[0].Enabled = false;
                    this.ddlLogic.SelectedIndex = 0;
                }
                else if (sender.ToString() == "ToolbarButton - btnOK")
                {
                    SqlCommand command = new SqlCommand();
                    command.Connection = this.sqlConnection1;
                    command.CommandText = "select * from  基础信息_工作中心  where ";
                    this.sqlConnection1.Open();
                    SqlDataReader reader;
                    try
                    {
                        // The clause is passed to DBUtil.ParameterizeFilter with the command, and
                        // its result is appended after "where". Any error from that call or from
                        // executing is shown to the user, and the window stays open.
                        command.CommandText+=DBUtil.ParameterizeFilter(this.txtFilterClause.Text,command);
                        reader = command.ExecuteReader();
                    }
                    catch (Exception exception)
                    {
                        JSUtil.Alert(this, "筛选字符串格式错误！" + exception.Message);
                        this.sqlConnection1.Close();
                        return;
                    }
                    // The rows are never read; executing only checks the clause, and the raw
                    // clause text is what goes into session.
                    reader.Close();
                    this.sqlConnection1.Close();
                    base.Session.Add("Event", "Filter");
                    base.Session.Add("EventArg", this.txtFilterClause.Text);
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                    JSUtil.CloseWindow(this);
                }
            }
        }
    }
}
