/*
 * Edit page for the header of an existing document with business code 6101, named by the strNumber
 * query value. The first load fills in the number, date and supplier from the stored document.
 * Only the date and supplier can be changed, through the same round trip of double-click, dialog
 * and Session as the entry page. When Session["Event"] is "EditSave", EditSave validates the
 * fields and stores them in Session["strMatter"]. The page then submits the lower edit frame's
 * form, or the top frame's form with "EditSaveMiss" on failure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

//供应商直入修改，上半部分
namespace brametra.inventory.Purchase
{
    /// <summary>
    /// directcomein_main_topEdit 的摘要说明。
    /// </summary>
    public class directcomein_main_topEdit : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtManufacturer;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtNumber;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.Label Label1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                //事件
                txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('初期日期');");
                txtManufacturer.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('供应厂商');");
                //初始化
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    // Without a number, the boxes stay empty.
                    ControlInit(Request.QueryString["strNumber"]);
                }
            }
            // Only the date and supplier kinds are handled here: the date kind reads
            // Session["Date"] and the supplier kind reads Session["thingNumber"].
            if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
            {
                // The test above makes sure ViewState["KindCommon"] is set and its box's key
                // holds the value.
                switch (this.ViewState["KindCommon"].ToString())
                {
                    case "初期日期":
                        txtDate.Text = Session["Date"].ToString();
                        // Clearing both the kind and the session value keeps the pick from being
                        // applied twice.
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                    case "供应厂商":
                        txtManufacturer.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null)
            {
                switch (Request["HiddenCommon"])
                {
                    case "初期日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "directcomein_main_topEdit");
                        this.ViewState["KindCommon"] = "初期日期";
                        break;
                    case "供应厂商":
                        JSUtil.OpenDialog(this, "provider_choose.aspx", 320, 540, "directcomein_main_topEdit");
                        this.ViewState["KindCommon"] = "供应厂商";
                        break;
                }
            }

            // Blanks the hidden field in the browser after PreRender has re-registered the posted
            // value, so a later postback does not reopen the dialog.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "EditSave":
                        if (EditSave() == 0)
                        {
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].directcomein_main_downEdit");
                        }
                        else
                        {
                            // The failure is recorded in Session["Event"] before the top frame's
                            // form is submitted.
                            Session["Event"] = "EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].directcomein_top");
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        #region//初始化

        private void ControlInit(string strID)
        {
            // The left outer join keeps a document whose 业务单位 has no supplier row; the name then
            // comes back empty, and the box shows the code followed by a bare dot.
            string strSelect5 = "Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='" + "6101" + "' and  单据编号='" + strID.Replace("'", "''") + "'";
            DBZenberia theBD5 = new DBZenberia();
            // If no document matches, all boxes are left as they are.
            if (theBD5.ExecuteSelectCommand(strSelect5, "仓储库存_业务主表") < 1)
            {
                return;
            }
            DataTable theDT5 = theBD5.theDataSet.Tables["仓储库存_业务主表"];
            txtNumber.Text = theDT5.Rows[0]["单据编号"].ToString();
            // Keeps the text before the first space of the stored value's string form, which drops
            // any time part.
            txtDate.Text = theDT5.Rows[0]["单据日期"].ToString().Split(' ')[0];
            txtManufacturer.Text = theDT5.Rows[0]["业务单位"].ToString() + "." + theDT5.Rows[0]["供应商名称"].ToString();
            txtState.Text = "OP.未改库存";
        }

        #endregion
        #region 修改

        /// <summary>
        /// EditSave checks only the date and the supplier, and passes the number and prefix on as
        /// they stand. Returns 0 on success and -1 after the first failed check.
        /// </summary>
        private int EditSave()
        {
            if (txtDate.Text == "")
            {
                JSUtil.Alert(this, "收料日期不能为空，请填写！");
                return -1;
            }
            try
            {
                Convert.ToDateTime(txtDate.Text);
            }
            catch
            {
                JSUtil.Alert(this, "你输入的收料日期类型出错，请重新输入！");
                return -1;
            }
            // Called directly to validate the supplier code and complete it with the name; an
            // unknown code empties the box, and the next check reports that.
            this.txtManufacturer_TextChanged(null, null);
            if (txtManufacturer.Text == "")
            {
                JSUtil.Alert(this, "供应厂商不能为空，请输入！");
                return -1;
            }
            string[] strMatter = new string[4];
            strMatter[0] = txtPrefix.Text;
            strMatter[1] = txtNumber.Text;
            strMatter[2] = txtDate.Text;
            // Only the code before the first dot is stored, so "S001.name" gives "S001".
            strMatter[3] = (txtManufacturer.Text.IndexOf(".") == -1) ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."));
            Session["strMatter"] = strMatter;
            return 0;
        }


        #endregion 修改

        /// <summary>
        /// Looks up the text before the first dot as a supplier code. An unknown code clears the
        /// box with an alert, and a code without a dot gets "." and the supplier name appended.
        /// </summary>
        private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
        {
            if (txtManufacturer.Text != "")
            {
                string strSelect = "select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='" + ((txtManufacturer.Text.IndexOf(".") == -1) ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."))).Replace("'", "''") + "'";
                DBZenberia theBD = new DBZenberia();
                if (theBD.ExecuteSelectCommand(strSelect, "基础信息_供应商档案") < 1)
                {
                    JSUtil.Alert(this, "你输入的供应商编号不存在，请重新输入！");
                    txtManufacturer.Text = "";
                    return;
                }
                else
                {
                    if (txtManufacturer.Text.IndexOf(".") == -1)
                    {
                        txtManufacturer.Text = txtManufacturer.Text + "." + theBD.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();
                    }
                }
            }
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtManufacturer.TextChanged += new System.EventHandler(this.txtManufacturer_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.directcomein_main_topEdit_PreRender);
        }
        #endregion

        private void directcomein_main_topEdit_PreRender(object sender, EventArgs e)
        {
            // Writes the posted HiddenCommon value back as a hidden field, which the script from
            // Page_Load then blanks on the client.
            this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

        }
    }
}
