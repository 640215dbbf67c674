/*
 * Prints either a count-sheet detail report filtered by count-sheet and depot ranges, or a
 * count-card report with a copy count. Four boxes share the same chooser round trip. A request
 * carrying HiddenCommon stores the asking box's kind in ViewState["KindCommon"] and opens a
 * dialog. A later load with Session["thingNumber"] set copies the choice into that box and clears
 * both markers. The radio list decides which inputs are enabled and which branch the OK button
 * takes. The detail branch stores a filtered ReportDocument in Session["reportSource"]; the card
 * branch stores the count in Session["count"] and moves to printblockReportA.aspx.
 */
using System;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Check
{
    /// <summary>
    /// printblock_main 的摘要说明。
    /// </summary>
    public class printblock_main : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtEndNumber;
        protected System.Web.UI.WebControls.TextBox txtStartNumber;
        protected System.Web.UI.WebControls.Label labelEndGroup;
        protected System.Web.UI.WebControls.Label LabelStartGroup;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtStartDepot;
        protected System.Web.UI.WebControls.TextBox txtEndDepot;
        protected System.Web.UI.WebControls.TextBox txtCount;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        #region Web Form 设计器生成的代码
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
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.printblock_main_PreRender);

        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面

            //判断是否重复登录或没有从主界面进入。
            if (Session["uid"] == null || Session["uid"].ToString() == "")       //没有登录或从其它页面登录
            {
                // Anyone without a non-empty uid in the session is sent to the login page; the
                // detail branch later reads Session["uid"] to look up the printer name.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            if (!this.Page.IsPostBack)
            {
                //目的方值
                txtStartDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始仓库编号')");
                txtEndDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束仓库编号')");
                // Each box passes its own kind name to the client handler; these names must match
                // the case labels below.
                txtStartNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始盘点编号')");
                txtEndNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束盘点编号')");

            }

            /*因为选择页面和职员选择页面公用，但是不同的按钮产生的事件不同，并且
             * 在选择页面中已经不知道这个事件是怎么产生的，因此传入一个参数，告知
             * 这个事物的类型。
             */
            String szCurrentKind;
            // Set when a returned choice is consumed, so HiddenCommon in the same request cannot
            // open another dialog.
            bool bKindReturned = false;
            if (Session["thingNumber"] != null)            //选择页面返回
            {
                if (ViewState["KindCommon"] != null)
                {
                    bKindReturned = true;
                    szCurrentKind = ViewState["KindCommon"].ToString();
                    switch (szCurrentKind)
                    {
                        case "开始盘点编号":
                            // Count-sheet numbers come back from the chooser as a single string.
                            txtStartNumber.Text = Session["thingNumber"].ToString();
                            ViewState["KindCommon"] = null;
                            Session["thingNumber"] = null;
                            break;
                        case "结束盘点编号":
                            txtEndNumber.Text = Session["thingNumber"].ToString();
                            ViewState["KindCommon"] = null;
                            Session["thingNumber"] = null;
                            break;
                        case "开始仓库编号":
                            // The depot chooser leaves a string array in the session; only element
                            // 0 goes into the box.
                            txtStartDepot.Text = ((String[])Session["thingNumber"])[0];
                            ViewState["KindCommon"] = null;
                            Session["thingNumber"] = null;
                            break;
                        case "结束仓库编号":
                            txtEndDepot.Text = ((String[])Session["thingNumber"])[0];
                            ViewState["KindCommon"] = null;
                            Session["thingNumber"] = null;
                            break;

                        default:

                            break;
                    }
                }
            }

            // Number kinds open the count-number chooser and depot kinds open the depot chooser
            // from the purchase pages. The kind is kept in ViewState for the return trip.
            if (!bKindReturned && Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
            {
                switch (Request["HiddenCommon"])
                {
                    case "结束盘点编号":
                    case "开始盘点编号":
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        JSUtil.OpenDialog(this, "checknumber_choose.aspx", 380, 500, "printblock_main");
                        break;

                    case "开始仓库编号":
                    case "结束仓库编号":
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "printblock_main");

                        break;

                    default:
                        break;
                }
            }

            // Runs on every load. PreRender writes back the posted HiddenCommon value, and this
            // script then blanks it in the browser form inside the main frame, so the next post
            // carries an empty kind unless the field is set again.
            JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].printblock_main.HiddenCommon.value=\"\"");
        }
		
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
			
            // Buttons are told apart by comparing sender.ToString() with fixed strings; all three
            // checks run in turn.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {


                JSUtil.CloseWindow(this);

            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // Item 1 is the card report, which reads only the copy count. Any other selection,
                // including none, runs the detail branch.
                if (RadioButtonList1.Items[1].Selected)          //点盘表
                {
                    // An empty box means one card. Text that int.Parse rejects, such as "abc" or a
                    // value beyond int range, shows an alert. "0" or a negative number fails the
                    // check below.
                    int iCount = 1;
                    if (txtCount.Text.Trim() != "")
                    {
                        try
                        {
                            iCount = int.Parse(txtCount.Text);
                        }
                        catch
                        {
                            JSUtil.Alert(this, "打印卡数类型出错！");
                            return;

                        }
                    }

                    if (iCount < 1)
                    {
                        JSUtil.Alert(this, "打印卡数不能小于零！");
                        return;
                    }
                    // The count reaches printblockReportA.aspx through the session; Redirect with
                    // true ends this response.
                    Session["count"] = iCount;
                    Response.Redirect("printblockReportA.aspx", true);
                }
                else                    //明细表
                {
                    // Only the end bounds must be non-empty. An empty start sorts before any text,
                    // so it passes the order checks.
                    if(txtEndDepot.Text.Trim() == "" )
                    {
                        JSUtil.Alert(this, "仓库编号不能为空！");
                        return;
                    }
                    if (txtEndNumber.Text.Trim() == "")
                    {
                        JSUtil.Alert(this, "盘点编号不能为空！");
                        return;
                    }
                    // Both ranges compare as text under the current culture. For example, end
                    // depot "10" against start "9" gives a negative result and is rejected.
                    if (txtEndDepot.Text.CompareTo(txtStartDepot.Text) < 0)
                    {
                        JSUtil.Alert(this, "范围出错，结束仓库编号必须大于起始仓库编号！");
                        return;
                    }
                    if (txtEndNumber.Text.CompareTo(txtStartNumber.Text) < 0)
                    {
                        JSUtil.Alert(this, "范围出错，结束物料编号必须大于起始物料编号！");
                        return;
                    }

                    CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    rd.Load(Server.MapPath(Request.ApplicationPath + "/inventory/Check/printblockReport.rpt"));
					
                    String szSelectFormula;
                    // Four inclusive, quote-escaped bounds are joined with "and": first the
                    // count-sheet number range, then the depot range.
                    szSelectFormula = "{仓储库存_盘点数量.盘点单号}>='" + EscapeFormulaText(txtStartNumber.Text) + "' and   {仓储库存_盘点数量.盘点单号}<='" + EscapeFormulaText(txtEndNumber.Text) + "'";
                    szSelectFormula += "  and   {仓储库存_盘点数量.仓库编号}>='" + EscapeFormulaText(txtStartDepot.Text) + "' and   {仓储库存_盘点数量.仓库编号}<='" + EscapeFormulaText(txtEndDepot.Text) + "'";

                    rd.DataDefinition.GroupSelectionFormula= szSelectFormula;

                    ParameterValues pardiscVals = new ParameterValues();
                    ParameterDiscreteValue pardiscVal = new ParameterDiscreteValue();
                    
                    pardiscVals.Add(pardiscVal);						

                    pardiscVal = new ParameterDiscreteValue();
                    pardiscVals = new ParameterValues();			
                    // The printer name defaults to this text. It is replaced by the role name
                    // looked up for the session user when the query reports at least one row; the
                    // uid is quote-doubled for the SQL literal.
                    pardiscVal.Value = "系统管理员";
                    String szSQL = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
                    DBZenberia db = new DBZenberia();
                    if (db.ExecuteSelectCommand(szSQL, "基础信息_岗位编号") > 0)
                    {
                        pardiscVal.Value = db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
                    }
                    pardiscVals.Add(pardiscVal);
                    rd.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pardiscVals);
                    // The loaded ReportDocument reaches the print page through the session under
                    // reportSource.
                    Session["reportSource"] = rd;
                    Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                }

			               
            }

            // Help is looked up in this order: a local help file, then the server help library,
            // then an alert.
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                //如果有本地帮助，则显示本地帮助
                if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Check\\printblock.htm"))
                {
					JSUtil.OpenIEWindowRight(this, "../../help/inventory/Check/printblock.htm", 250);
					return;
                }
                //如果服务器上有帮助库中的帮助，则显示服务器的帮助
                if(DBUtil.IsHelpExists("inventory/Check/printblock.aspx"))
                {
                    
                   JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/printblock.aspx",250);
                    return;
                }
                JSUtil.Alert(this, "帮助不存在！");

            }

        }
        private void printblock_main_PreRender(object sender, System.EventArgs e)
        {
            // Writes back the HiddenCommon value this request carried; the script queued in
            // Page_Load then clears it in the browser.
            RegisterHiddenField("HiddenCommon",this.Request["HiddenCommon"]);
        }

        /// <summary>
        /// Doubles each single quote, so A'1 becomes A''1 and stays inside the single-quoted
        /// literal it is placed in.
        /// </summary>
        private static string EscapeFormulaText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Detail mode enables the four range boxes and disables the count; card mode does the
        /// opposite. This matches which inputs each OK branch reads.
        /// </summary>
        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (RadioButtonList1.Items[0].Selected)           //点明细表
            {
                txtCount.Enabled = false;

                txtStartDepot.Enabled = true;
                txtEndDepot.Enabled = true;
                txtStartNumber.Enabled = true;
                txtEndNumber.Enabled = true;
            }
            if (RadioButtonList1.Items[1].Selected)           //点盘表
            {
                txtCount.Enabled = true;

                txtStartDepot.Enabled = false;
                txtEndDepot.Enabled = false;
                txtStartNumber.Enabled = false;
                txtEndNumber.Enabled = false;
            }

        }

    }
}
