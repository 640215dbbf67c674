/*
 * Server side of a form that runs the pr_Xfroststock stored procedure over a range of depot
 * numbers under a document prefix. It uses the same round trip as frostclass_main. A post naming a
 * box in HiddenCommon records the kind in ViewState["KindCommon"] and opens a dialog, and a later
 * post copies the picked value from Session["thingNumber"] into that box. txtPrefix_TextChanged
 * keeps txtNumber in step with the prefix through autoNo, and Toolbar1_ButtonClick checks the
 * boxes, calls the procedure and maps its return code to an alert.
 */
namespace brametra.inventory.Check
{
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class froststock_main : Page
    {
        /// <summary>
        /// Rebuilt with group "CHK" on each request; UserNumber is set only on the first visit.
        /// </summary>
        protected brametra.inventory.autoNumber autoNo = new brametra.inventory.autoNumber("CHK");
        protected CheckBox CheckBox1;
        protected CheckBox CheckBox2;
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Toolbar Toolbar1;
        protected TextBox txtEndDepot;
        protected TextBox txtNumber;
        protected TextBox txtPrefix;
        protected TextBox txtStartDepot;

        private void froststock_main_PreRender(object sender, EventArgs e)
        {
            // Echoes the posted HiddenCommon back as a hidden field, so every rendered form still
            // carries it for the client handlers and the cleanup script.
            base.RegisterHiddenField("HiddenCommon", base.Request["HiddenCommon"]);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // With no session uid, the request is redirected to the login page and the response is
            // ended.
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
            }
            else
            {
                if (!this.Page.IsPostBack)
                {
                    // These kind names must match the strings Page_Load compares against
                    // HiddenCommon and KindCommon.
                    this.txtStartDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始仓库编号')");
                    this.txtEndDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束仓库编号')");
                    this.txtPrefix.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('前缀')");
                    this.autoNo.UserNumber = Session["uid"].ToString();
                    this.txtNumber.Text = this.autoNo.FirstNumber();
                    this.txtPrefix.Text = this.autoNo.Prefix;
                }
                // Like the category page, this test also requires the ViewState marker, so a value
                // left by another page's dialog is not taken for a return.
                if (ViewState["KindCommon"] != null && Session["thingNumber"] != null)
                {
                    string str = this.ViewState["KindCommon"].ToString();
                    if (str == "前缀")
                    {
                        // For a prefix, the session value is a plain string; setting Text in code
                        // raises no TextChanged, so the handler is called directly.
                        this.txtPrefix.Text = Session["thingNumber"].ToString();
                        this.txtPrefix_TextChanged(null, null);
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                    }
                    else if (str == "开始仓库编号")
                    {
                        // For a depot, the session value is read as a string array, and only its
                        // first element is used.
                        this.txtStartDepot.Text = ((string[]) Session["thingNumber"])[0];
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                    }
                    else if (str == "结束仓库编号")
                    {
                        this.txtEndDepot.Text = ((string[]) Session["thingNumber"])[0];
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                    }
                }
                else if ((this.Request["HiddenCommon"] != null) && (this.Request["HiddenCommon"] != ""))
                {
                    // With no return pending, a depot kind records itself in ViewState and opens
                    // the depot dialog. The prefix kind also sets Session["Group"] to "CHK" first,
                    // and any other value is ignored.
                    string str2 = this.Request["HiddenCommon"];
                    if (str2 != null)
                    {
                        if ((str2 != "结束仓库编号") && (str2 != "开始仓库编号"))
                        {
                            if (str2 == "前缀")
                            {
                                this.ViewState["KindCommon"] = "前缀";
                                Session["Group"] = "CHK";
                                JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx", 250, 500, "froststock_main");
                            }
                        }
                        else
                        {
                            this.ViewState["KindCommon"] = this.Request["HiddenCommon"];
                            JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "froststock_main");
                        }
                    }
                }
                // Runs on every signed-in load, blanking HiddenCommon in the main frame's form so
                // that a later post does not repeat the same request.
                JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].froststock_main.HiddenCommon.value=\"\"");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.txtPrefix.TextChanged += new EventHandler(this.txtPrefix_TextChanged);
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            base.Load += new EventHandler(this.Page_Load);
            base.PreRender += new EventHandler(this.froststock_main_PreRender);
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            else
            {
                if (sender.ToString() == "ToolbarButton - btnOK")
                {
                    // Only the end depot and the prefix are required. An empty start depot is
                    // passed on as an empty string, and no start-before-end check is made here.
                    if (this.txtEndDepot.Text.Trim() == "")
                    {
                        JSUtil.Alert(this, "结束仓库编号不能为空！");
                        return;
                    }
                    if (this.txtPrefix.Text.Trim() == "")
                    {
                        JSUtil.Alert(this, "前缀不能为空！");
                        return;
                    }
                    SqlCommand command = new SqlCommand();
                    command.Connection = this.sqlConnection1;
                    command.CommandText = "pr_Xfroststock";
                    command.CommandType = CommandType.StoredProcedure;
                    // Both depot bounds and the prefix go in as 8-character VarChar parameters,
                    // and the two check boxes become Y/N flags.
                    command.Parameters.Add("@v_startprloc", SqlDbType.VarChar, 8);
                    command.Parameters.Add("@v_endprloc", SqlDbType.VarChar, 8);
                    command.Parameters.Add("@v_parm", SqlDbType.VarChar, 8);
                    command.Parameters.Add("@v_del", SqlDbType.VarChar, 1);
                    command.Parameters.Add("@v_onh", SqlDbType.VarChar, 1);
                    command.Parameters.Add("@v_createuser", SqlDbType.VarChar, 10);
                    command.Parameters.Add("@ReturnValue", SqlDbType.Int);
                    command.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;
                    command.Parameters["@v_startprloc"].Value = this.txtStartDepot.Text;
                    command.Parameters["@v_endprloc"].Value = this.txtEndDepot.Text;
                    command.Parameters["@v_parm"].Value = this.txtPrefix.Text;
                    if (this.CheckBox1.Checked)
                    {
                        command.Parameters["@v_del"].Value = "Y";
                    }
                    else
                    {
                        command.Parameters["@v_del"].Value = "N";
                    }
                    if (this.CheckBox2.Checked)
                    {
                        command.Parameters["@v_onh"].Value = "Y";
                    }
                    else
                    {
                        command.Parameters["@v_onh"].Value = "N";
                    }
                    // The creating user is the session uid, which the guard in Page_Load has
                    // already found non-empty.
                    command.Parameters["@v_createuser"].Value = Session["uid"].ToString();
                    // The connection is opened outside the try. On an exception, the catch alerts
                    // the message, closes the connection and returns, so the return code is read
                    // only after a successful call.
                    this.sqlConnection1.Open();
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception exception)
                    {
                        JSUtil.Alert(this, "操作失败！ " + exception.Message.ToString());
                        this.sqlConnection1.Close();
                        return;
                    }
                    // Read from the ReturnValue parameter after the call completes, and then the
                    // connection is closed.
                    int returnValue = (int)command.Parameters["@ReturnValue"].Value;
                    this.sqlConnection1.Close();
                    // 0 means success, 99998 nothing to process, 99997 some item's on-hand
                    // quantity is too low, and anything else failure.
                    if (returnValue == 0)
                    {
                        JSUtil.Alert(this, "操作成功！");
                    }
                    else if (returnValue == 99998)
                    {
                        JSUtil.Alert(this, "没有数据处理！");
                    }
                    else if (returnValue == 99997)
                    {
                        JSUtil.Alert(this, "存在物料的现存量不足问题！");
                    }
                    else
                    {
                        JSUtil.Alert(this, "操作失败！");
                    }
                }
                else if (sender.ToString() == "ToolbarButton - btnHelp")
                {
                    // Help is found as a static page first, then through a DBUtil help record, and
                    // otherwise an alert is shown.
                    if (System.IO.File.Exists(base.Server.MapPath(base.Request.ApplicationPath) + @"\help\inventory\Check\froststock.htm"))
                    {
                        JSUtil.OpenIEWindowRight(this, "../../help/inventory/Check/froststock.htm", 250);
                    }
                    else if (DBUtil.IsHelpExists("inventory/Check/froststock.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/froststock.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, "帮助不存在！");
                    }
                }
            }
        }

        /// <summary>
        /// A blank prefix clears txtNumber. Otherwise a true PrefixCheck result rejects the prefix
        /// with an alert and empties the box, while false shows autoNo.OddNumber as the new number.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, EventArgs e)
        {
            if (this.txtPrefix.Text.Trim() != "")
            {
                this.autoNo.Prefix = this.txtPrefix.Text.Trim();
                if (this.autoNo.PrefixCheck())
                {
                    this.txtPrefix.Text = "";
                    JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
                }
                else
                {
                    this.txtNumber.Text = this.autoNo.OddNumber;
                }
            }
            else
            {
                this.txtNumber.Text = "";
            }
        }
    }
}
