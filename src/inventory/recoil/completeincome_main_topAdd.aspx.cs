/*
 * Top frame of the new-receipt form: it fills a fresh header with today's date, an open state and
 * a number from the numberer for business code 7101. On a save request it checks each field and
 * leaves the header values in Session for the lower frame. Picker fields use a round trip: a
 * posted HiddenCommon value opens a dialog and records its kind in ViewState, and a later postback
 * copies the dialog's Session result into the field and clears both. When Session["Event"] is
 * "AddSave", AddSave decides whether the lower frame's form or the top frame's form is submitted
 * next.
 */
namespace brametra.inventory.recoil
{
    using System;
    using System.Drawing;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using brametra.inventory.Adjust;
    /// <summary>
    ///		completeincome_main_topAdd 的摘要说明。
    /// </summary>
    public class completeincome_main_topAdd : System.Web.UI.Page
    {
        /// <summary>
        /// A new page instance, and so a new numberer, is made on each request, so Prefix and
        /// OddNumber are set again from the text boxes before use instead of being kept between
        /// postbacks.
        /// </summary>
        protected brametra.inventory.autoNumber autoNo = new brametra.inventory.autoNumber("7101");
        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtManufacturer;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtNumber;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.TextBox txtReason;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!this.IsPostBack)
            {
                // Each double-click handler passes a picker kind; the same kind strings are
                // matched in the dialog branches below.
                this.txtPrefix.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('前缀');");
                this.txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('单据日期');");
                this.txtReason.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('原因');");
                ControlInit();
            }
            // Kinds ending in 日期 read their result from Session["Date"], the others from
            // Session["thingNumber"]; the branch only fires once that key holds a value.
            if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)		 //返回选择结果的双击回调函数
            {
                switch (this.ViewState["KindCommon"].ToString())
                {
                    case "前缀":
                        this.txtPrefix.Text = Session["thingNumber"].ToString();
                        // Setting Text from code does not raise TextChanged, so the handler is
                        // called directly to check the chosen prefix and fetch its number.
                        txtPrefix_TextChanged(null, null);
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "单据日期":
                        this.txtDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                    case "原因":
                        this.txtReason.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null)		//弹出选择对话框
            {
                switch (Request["HiddenCommon"])
                {
                    case "前缀":
                        this.ViewState["KindCommon"] = "前缀";
                        Session["Group"] = "7101";
                        JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx", 250, 500, "completeincome_main_topAdd");
                        break;
                    case "单据日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "completeincome_main_topAdd");
                        this.ViewState["KindCommon"] = "单据日期";
                        break;
                    case "原因":
                        JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240, 500, "completeincome_main_topAdd");
                        this.ViewState["KindCommon"] = "原因";
                        break;
                }
            }
            // The client-side hidden field is reset on every response so a posted kind opens its
            // dialog only once.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "AddSave":
                        if (AddSave() == 0)
                        {
                            // Reached only after AddSave has stored the header values in
                            // Session["strMatter"].
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeincome_main_downAdd");
                        }
                        else
                        {
                            Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].completeincome_top");
                        }
                        break;
                }
            }
        }

        private void ControlInit()
        {
            // The date text follows the server's short date format, which AddSave later parses
            // with Convert.ToDateTime.
            txtDate.Text = System.DateTime.Now.ToShortDateString();
            txtState.Text = "OP.未改库存";
            autoNo.UserNumber = Session["uid"].ToString();
            txtNumber.Text = autoNo.FirstNumber();
            txtPrefix.Text = autoNo.Prefix;
            // A numbering prefix makes the number system-assigned, so the box is locked and
            // shaded; with no prefix the user types the number.
            if (txtPrefix.Text.Trim() != "")
            {
                txtNumber.ReadOnly = true;
                txtNumber.BackColor = Color.Silver;
            }
        }

        /// <summary>
        /// Returns 0 when the header is valid and stored in Session["strMatter"], and -1 otherwise;
        /// most failures show an alert first.
        /// </summary>
        private int AddSave()
        {
            if (txtNumber.Text.Trim() == "")
            {
                JSUtil.Alert(this, "入库单号不能为空，请填写！");
                return -1;
            }
            autoNo.OddNumber = txtNumber.Text;
            // A taken number is handled by prefix: without one the box is cleared and the empty
            // check below rejects it; with one the prefix is checked again and the number held by
            // autoNo.OddNumber replaces the taken one.
            if (autoNo.ExistNumber())
            {
                if (txtPrefix.Text.Trim() == "")
                {
                    txtNumber.Text = "";
                    JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");
                }
                else
                {
                    autoNo.Prefix = txtPrefix.Text.Trim();
                    // A true result is treated as a rejected prefix, as in txtPrefix_TextChanged,
                    // and the save stops without an alert here.
                    if (autoNo.PrefixCheck())
                    {
                        return -1;
                    }
                    else
                    {
                        txtNumber.Text = autoNo.OddNumber;
                        JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
                    }
                }
            }
            if (txtNumber.Text == "")
            {
                return -1;
            }
            // Numbers are limited to 9 characters: "123456789" passes, a 10-character number is
            // rejected.
            if (txtNumber.Text.Length > 9)
            {
                JSUtil.Alert(this, "入库单号长度不能大于9！");
                return -1;
            }
            if (txtDate.Text == "")
            {
                JSUtil.Alert(this, "入库日期不能为空，请填写！");
                return -1;
            }
            try
            {
                Convert.ToDateTime(txtDate.Text);
            }
            catch
            {
                JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
                return -1;
            }

            string[] strMatter = new string[5];
            strMatter[0] = txtPrefix.Text;
            strMatter[1] = txtNumber.Text;
            strMatter[2] = txtDate.Text;
            strMatter[3] = txtReason.Text;
            // Keeps only the text before the first dot, so "D01.Assembly" is stored as "D01"; text
            // without a dot is kept whole.
            strMatter[4] = txtManufacturer.Text.IndexOf(".") == -1 ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."));
            Session["strMatter"] = strMatter;

            return 0;
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
            this.txtReason.TextChanged += new System.EventHandler(this.txtReason_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.completeincome_main_topAdd_PreRender);

        }
        #endregion

        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
            // A valid prefix locks the number box and fills it from autoNo.OddNumber; an invalid
            // one is cleared with an alert, and an empty one unlocks and clears the number for
            // manual entry.
            if (txtPrefix.Text.Trim() != "")
            {
                autoNo.Prefix = txtPrefix.Text.Trim();
                if (autoNo.PrefixCheck())
                {
                    txtPrefix.Text = "";
                    txtNumber.ReadOnly = false;
                    txtNumber.BackColor = System.Drawing.Color.White;
                    JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
                    return;
                }
                else
                {
                    txtNumber.ReadOnly = true;
                    txtNumber.BackColor = System.Drawing.Color.Silver;
                    txtNumber.Text = autoNo.OddNumber;
                }
            }
            else
            {
                txtNumber.Text = "";
                txtNumber.ReadOnly = false;
                txtNumber.BackColor = System.Drawing.Color.White;
            }
        }

        private void completeincome_main_topAdd_PreRender(object sender, System.EventArgs e)
        {
            // Re-registers the hidden field with the value just posted, so the script that clears
            // HiddenCommon finds the field on the new page.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

        private void txtReason_TextChanged(object sender, System.EventArgs e)
        {
            if (txtReason.Text == "")
            {
                return;
            }
            // Checks that the typed reason code exists in the reason code table; single quotes are
            // doubled to stay inside the SQL literal.
            string strSQLcauseID = "select 原因码  from   基础信息_原因码表  where   原因码='" + this.txtReason.Text.Replace("'", "''") + "'";
            DBZenberia dbcauseID = new DBZenberia();
            // A count below 1 is treated as no matching code, so the box is cleared and an alert
            // shown.
            if (dbcauseID.ExecuteSelectCommand(strSQLcauseID, "基础信息_原因码表") < 1)
            {
                this.txtReason.Text = "";
                JSUtil.Alert(this, "无此原因码！");
                return;
            }
        }
    }
}
