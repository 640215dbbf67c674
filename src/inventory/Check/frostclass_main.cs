/*
 * Server side of a form that runs the pr_Xfrostclass stored procedure over a range of items, item
 * categories or commodity codes, chosen by RadioButtonList1, under a document prefix. Range and
 * prefix boxes are filled through dialogs in a two-post round trip. A post naming a field in
 * HiddenCommon records that kind in ViewState["KindCommon"] and opens a dialog, and a later post
 * finds the picked value in session and copies it into the matching box. txtPrefix_TextChanged
 * keeps txtNumber in step with the prefix, and Toolbar1_ButtonClick validates, calls the procedure
 * and maps its return code to an alert.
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

    public class frostclass_main : Page
    {
        /// <summary>
        /// Built anew with group "CHK" on every request, since each request gets a new page
        /// instance; only the first visit assigns UserNumber.
        /// </summary>
        protected brametra.inventory.autoNumber autoNo = new brametra.inventory.autoNumber("CHK");
        protected CheckBox CheckBox1;
        protected CheckBox CheckBox2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
        protected Label Label_end;
        protected Label Label_start;
        protected RadioButtonList RadioButtonList1;
        /// <summary>
        /// The connection string comes from the BrametraSqlConnectionString app setting; the
        /// connection is opened only around the procedure call.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Toolbar Toolbar1;
        protected TextBox txtEndNumber;
        protected TextBox txtNumber;
        protected TextBox txtPrefix;
        protected TextBox txtStartNumber;

        private void frostclass_main_PreRender(object sender, EventArgs e)
        {
            // Echoing the posted HiddenCommon back as a hidden field keeps it in every rendered
            // form, where client handlers can set it and the script at the end of Page_Load can
            // blank it.
            base.RegisterHiddenField("HiddenCommon", base.Request["HiddenCommon"]);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Same session guard as the other pages: with no uid, the request is redirected to the
            // login page and the response is ended.
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
            }
            else
            {
                if (!this.Page.IsPostBack)
                {
                    // These kind names must stay identical to the strings Page_Load later compares
                    // against HiddenCommon and KindCommon.
                    this.txtStartNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始物料编号')");
                    this.txtEndNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束物料编号')");
                    this.txtPrefix.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('前缀')");
                    this.autoNo.UserNumber = Session["uid"].ToString();
                    // The initial number and prefix come from autoNo after it has been given the
                    // user id.
                    this.txtNumber.Text = this.autoNo.FirstNumber();
                    this.txtPrefix.Text = this.autoNo.Prefix;
                }
                // A dialog return is recognised only when session holds a picked value and
                // ViewState still records which box asked for it; the marker survives posts
                // through ViewState, while the value travels through session.
                if ((((Session["thingNumber"] != null) || (Session["Date"] != null)) || (Session["MatterNumber"] != null)) && (this.ViewState["KindCommon"] != null))
                {
                    string kindCommon = this.ViewState["KindCommon"].ToString();
                    if (kindCommon == "前缀")
                    {
                        if (Session["thingNumber"] != null)
                        {
                            this.txtPrefix.Text = Session["thingNumber"].ToString();
                            // Assigning Text in code does not raise TextChanged, so the handler is
                            // called directly to refresh txtNumber for the new prefix.
                            this.txtPrefix_TextChanged(null, null);
                        }
                        // Both markers are cleared here so that the same return is not applied
                        // again on a later post.
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                    }
                    else if (kindCommon == "开始物料编号")
                    {
                        if (Session["thingNumber"] != null)
                        {
                            this.txtStartNumber.Text = Session["thingNumber"].ToString();
                        }
                        if (Session["MatterNumber"] != null)
                        {
                            string matterNumber = Session["MatterNumber"].ToString();
                            // A MatterNumber is cut at its first dot, so "10023.5" becomes
                            // "10023"; because it is assigned second, it overrides any thingNumber
                            // value.
                            this.txtStartNumber.Text = (matterNumber.IndexOf(".") == -1) ? matterNumber : matterNumber.Substring(0, matterNumber.IndexOf("."));
                        }
                        Session["MatterNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                    }
                    else if (kindCommon == "结束物料编号")
                    {
                        if (Session["thingNumber"] != null)
                        {
                            this.txtEndNumber.Text = Session["thingNumber"].ToString();
                        }
                        if (Session["MatterNumber"] != null)
                        {
                            string matterNumber = Session["MatterNumber"].ToString();
                            // Same handling as the start box: the text before the first dot wins
                            // over thingNumber.
                            this.txtEndNumber.Text = (matterNumber.IndexOf(".") == -1) ? matterNumber : matterNumber.Substring(0, matterNumber.IndexOf("."));
                        }
                        Session["MatterNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                    }
                }
                else if ((this.Request["HiddenCommon"] != null) && (this.Request["HiddenCommon"] != ""))
                {
                    // This branch is reached only when no return is pending; a non-empty
                    // HiddenCommon names the box whose dialog should open.
                    string hiddenCommon = this.Request["HiddenCommon"];
                    if (hiddenCommon == "前缀")
                    {
                        this.ViewState["KindCommon"] = "前缀";
                        // Session["Group"] is set to "CHK", the same group autoNo was built with,
                        // before the prefix dialog opens.
                        Session["Group"] = "CHK";
                        JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx", 250, 500, "frostclass_main");
                    }
                    else if ((hiddenCommon == "结束物料编号") || (hiddenCommon == "开始物料编号"))
                    {
                        // The dialog depends on the range kind: the item picker with a session
                        // filter for index 0, the category picker for index 1 and the commodity
                        // code picker for index 2.
                        if (this.RadioButtonList1.Items[0].Selected)
                        {
                            // The filter keeps items whose 库存 column is 'S' and whose control
                            // record has a 使用状态 other than 4.
                            Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
                            JSUtil.OpenDialog(this, "../Purchase/goodsNumberA_choose.aspx", 580, 500, "frostclass_main");
                        }
                        if (this.RadioButtonList1.Items[1].Selected)
                        {
                            JSUtil.OpenDialog(this, "goodclass_choose.aspx", 280, 460, "frostclass_main");
                        }
                        if (this.RadioButtonList1.Items[2].Selected)
                        {
                            JSUtil.OpenDialog(this, "../../ProductData/Item/SHang_code_choose_dialog.aspx", 250, 500, "frostclass_main");
                        }
                        // The kind is recorded alongside the dialog request, and the picked value
                        // is taken up on the post that follows the dialog.
                        this.ViewState["KindCommon"] = this.Request["HiddenCommon"];
                    }
                }
                // Runs on every signed-in load, blanking HiddenCommon in the main frame's form so
                // that a later post does not repeat the same dialog request.
                JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].frostclass_main.HiddenCommon.value=\"\"");
            }
        }

        /// <summary>
        /// The labels follow the range kind, and both range boxes are emptied so that bounds picked
        /// under the old kind are not sent in the new kind's parameters.
        /// </summary>
        private void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.RadioButtonList1.Items[0].Selected)
            {
                this.Label_start.Text = "起始 物料编号：";
                this.Label_end.Text = "结束 物料编号：";
            }
            if (this.RadioButtonList1.Items[1].Selected)
            {
                this.Label_start.Text = "起始 物料分类：";
                this.Label_end.Text = "结束 物料分类：";
            }
            if (this.RadioButtonList1.Items[2].Selected)
            {
                this.Label_start.Text = "起始 商品代码：";
                this.Label_end.Text = "结束 商品代码：";
            }
            this.txtEndNumber.Text = "";
            this.txtStartNumber.Text = "";
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.txtPrefix.TextChanged += new EventHandler(this.txtPrefix_TextChanged);
            this.RadioButtonList1.SelectedIndexChanged += new EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            base.Load += new EventHandler(this.Page_Load);
            base.PreRender += new EventHandler(this.frostclass_main_PreRender);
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
                    // Checks run in order, and each stops with an alert: end bound empty, end
                    // below start, then prefix empty. An empty start bound is allowed.
                    if (this.txtEndNumber.Text.Trim() == "")
                    {
                        // The field name in the alert comes from the label with spaces and the
                        // full-width colon removed, so "结束 物料编号：" gives "结束物料编号".
                        JSUtil.Alert(this, this.Label_end.Text.Replace(" ", "").Replace("：", "") + "不能为空！");
                    }
                    else
                    {
                        SqlCommand selectCommand;
                        // CompareTo compares the texts as strings, not numbers. Start "100" with
                        // end "99" therefore passes, because "99" sorts after "100", and any end
                        // passes against an empty start.
                        if (this.txtEndNumber.Text.CompareTo(this.txtStartNumber.Text) < 0)
                        {
                            JSUtil.Alert(this, string.Concat(new object[] { "范围出错，", this.Label_end.Text.Replace(" ", "").Replace("：", ""), "不能小于", this.Label_start.Text.Replace(" ", "").Replace("：", ""), "！" }));
                        }
                        else if (this.txtPrefix.Text.Trim() == "")
                        {
                            JSUtil.Alert(this, "前缀不能为空！");
                        }
                        else
                        {
                            selectCommand = new SqlCommand();
                            selectCommand.Connection = this.sqlConnection1;
                            selectCommand.CommandText = "pr_Xfrostclass";
                            selectCommand.CommandType = CommandType.StoredProcedure;
                            selectCommand.Parameters.Add("@v_startpart", SqlDbType.VarChar, 20);
                            selectCommand.Parameters.Add("@v_endpart", SqlDbType.VarChar, 20);
                            selectCommand.Parameters.Add("@v_starttype", SqlDbType.VarChar, 12);
                            selectCommand.Parameters.Add("@v_endtype", SqlDbType.VarChar, 12);
                            selectCommand.Parameters.Add("@v_startclass", SqlDbType.VarChar, 4);
                            selectCommand.Parameters.Add("@v_endclass", SqlDbType.VarChar, 4);
                            selectCommand.Parameters.Add("@v_parm", SqlDbType.VarChar, 8);
                            selectCommand.Parameters.Add("@v_del", SqlDbType.VarChar, 1);
                            selectCommand.Parameters.Add("@v_onh", SqlDbType.VarChar, 1);
                            selectCommand.Parameters.Add("@v_createuser", SqlDbType.VarChar, 10);
                            selectCommand.Parameters.Add("@ReturnValue", SqlDbType.Int);
                            selectCommand.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;
                            // All six range parameters start as DBNull, and only the pair for the
                            // selected kind is then filled, so the procedure receives at most one
                            // range.
                            selectCommand.Parameters["@v_startpart"].Value = DBNull.Value;
                            selectCommand.Parameters["@v_endpart"].Value = DBNull.Value;
                            selectCommand.Parameters["@v_starttype"].Value = DBNull.Value;
                            selectCommand.Parameters["@v_endtype"].Value = DBNull.Value;
                            selectCommand.Parameters["@v_startclass"].Value = DBNull.Value;
                            selectCommand.Parameters["@v_endclass"].Value = DBNull.Value;
                            if (this.RadioButtonList1.Items[0].Selected)
                            {
                                // Index 0 fills the part pair, index 1 the type pair and index 2
                                // the class pair; these pairs are 20, 12 and 4 characters wide.
                                selectCommand.Parameters["@v_startpart"].Value = this.txtStartNumber.Text;
                                selectCommand.Parameters["@v_endpart"].Value = this.txtEndNumber.Text;
                            }
                            if (this.RadioButtonList1.Items[1].Selected)
                            {
                                selectCommand.Parameters["@v_starttype"].Value = this.txtStartNumber.Text;
                                selectCommand.Parameters["@v_endtype"].Value = this.txtEndNumber.Text;
                            }
                            if (this.RadioButtonList1.Items[2].Selected)
                            {
                                selectCommand.Parameters["@v_startclass"].Value = this.txtStartNumber.Text;
                                selectCommand.Parameters["@v_endclass"].Value = this.txtEndNumber.Text;
                            }
                            selectCommand.Parameters["@v_parm"].Value = this.txtPrefix.Text;
                            // The two check boxes become single-character Y/N flags for @v_del and
                            // @v_onh.
                            if (this.CheckBox1.Checked)
                            {
                                selectCommand.Parameters["@v_del"].Value = "Y";
                            }
                            else
                            {
                                selectCommand.Parameters["@v_del"].Value = "N";
                            }
                            if (this.CheckBox2.Checked)
                            {
                                selectCommand.Parameters["@v_onh"].Value = "Y";
                            }
                            else
                            {
                                selectCommand.Parameters["@v_onh"].Value = "N";
                            }
                            // @v_createuser takes the session uid, which the guard in Page_Load
                            // has already found non-empty.
                            selectCommand.Parameters["@v_createuser"].Value = Session["uid"].ToString();
                            // The connection is opened outside the try, and the catch closes it
                            // and returns, so the return code is read only after a call that did
                            // not throw.
                            this.sqlConnection1.Open();
                            try
                            {
                                selectCommand.ExecuteNonQuery();
                            }
                            catch (Exception exception)
                            {
                                JSUtil.Alert(this, "操作失败！ " + exception.Message.ToString());
                                this.sqlConnection1.Close();
                                return;
                            }
                            // The return value parameter is filled once the procedure finishes,
                            // and it is cast to int before the connection closes.
                            int returnValue = (int)selectCommand.Parameters["@ReturnValue"].Value;
                            this.sqlConnection1.Close();
                            // Return codes map to alerts: 0 means success, 99998 nothing to
                            // process, 99997 some item's on-hand quantity is too low, and any
                            // other value failure.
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
                    }
                }
                else if (sender.ToString() == "ToolbarButton - btnHelp")
                {
                    // Help lookup order: a static page under help\inventory\Check, then a help
                    // record checked through DBUtil, and otherwise an alert.
                    if (System.IO.File.Exists(base.Server.MapPath(base.Request.ApplicationPath) + @"\help\inventory\Check\frostclass.htm"))
                    {
                        JSUtil.OpenIEWindowRight(this, "../../help/inventory/Check/frostclass.htm", 250);
                    }
                    else if (DBUtil.IsHelpExists("inventory/Check/frostclass.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/frostclass.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, "帮助不存在！");
                    }
                }
            }
        }

        /// <summary>
        /// An empty prefix clears txtNumber. Otherwise autoNo takes the trimmed prefix: a true
        /// result from PrefixCheck rejects it, clearing the box with an alert, while false puts
        /// autoNo.OddNumber into txtNumber.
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
