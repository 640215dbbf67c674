/*
 * Drives a print-criteria page for inventory adjustment records, then hands a configured report to
 * a shared print page. Field values come back from dialogs over a round trip. A double-click on a
 * text box sends a kind string in the HiddenCommon field. Page_Load then opens the matching dialog
 * and remembers the kind in ViewState["KindCommon"]. On the next postback it copies the dialog's
 * Session value ("Date" or "thingNumber") into the matching box. The OK button checks the ranges,
 * checks that rows exist, and fills the report's selection formula and parameters.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using CrystalDecisions.Web;
    using CrystalDecisions.Shared;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.CrystalReports.Engine;
    using Microsoft.Web.UI.WebControls;

	public class printborrow_main : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Item 0 selects customers, item 1 selects providers and item 2 selects departments,
        /// judging by the dialogs it opens and the codes stored in the report query; every handler
        /// here reads the items by these fixed indexes.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtEndNumber;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtStartNumber;
        protected System.Web.UI.WebControls.Label Label1_Group;
        protected System.Web.UI.WebControls.Label Label2_Group;
        protected System.Web.UI.WebControls.TextBox txtEndGroup;
        protected System.Web.UI.WebControls.TextBox txtStartGroup;
        protected System.Web.UI.WebControls.Label Label7;

		private void Page_Load(object sender, EventArgs e)
		{
            // Any request without a non-empty Session["uid"] goes to the login page, so later code
            // may call Session["uid"].ToString() without a null check.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

			// 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                // These attributes are set only on the first load; the kind string passed to the
                // client function is the same string the switches below match on, so the two must
                // stay identical.
                txtStartNumber.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始物料')");
                txtEndNumber.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束物料')");
                txtStartDate.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始日期')");
                txtEndDate.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束日期')");
                txtStartGroup.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始一组数据')");
                txtEndGroup.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束一组数据')");
            }

            // The Session key is chosen by the kind: kinds ending in 日期 read "Date", all others
            // read "thingNumber". Until the dialog has put a value there, this branch is skipped
            // and the kind stays in ViewState for a later postback.
            if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
            {
                switch (ViewState["KindCommon"].ToString())
                {
                    case "起始物料":
                        // Each case clears both the remembered kind and the Session value, so a
                        // stale selection is not copied again on the next postback.
                        txtStartNumber.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "结束物料":
                        txtEndNumber.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "起始日期":
                        txtStartDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                    case "结束日期":
                        txtEndDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                    case "起始一组数据":
                        string start = Session["thingNumber"].ToString();
                        // Only the part before the first dot is kept, so a returned "C001.ABC"
                        // becomes "C001", and a value with no dot is kept whole.
                        txtStartGroup.Text = start.IndexOf(".") == -1 ? start : start.Substring(0, start.IndexOf("."));
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "结束一组数据":
                        string end = Session["thingNumber"].ToString();
                        txtEndGroup.Text = end.IndexOf(".") == -1 ? end : end.Substring(0, end.IndexOf("."));
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    default:
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
            {
                switch (Request["HiddenCommon"])
                {
                    case "起始日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "printborrow_main");
                        this.ViewState["KindCommon"] = "起始日期";
                        break;
                    case "结束日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "printborrow_main");
                        this.ViewState["KindCommon"] = "结束日期";
                        break;
                    case "起始物料":
                        // Session["strWhere"] is set before the chooser opens; it holds the filter
                        // for the material list the chooser shows, limiting it to stock flag 'S'
                        // and use status other than 4.
                        Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";

                        JSUtil.OpenDialog(this, "../Purchase/goodsNumber_choose.aspx", 580, 500, "printborrow_main");
                        this.ViewState["KindCommon"] = "起始物料";
                        break;
                    case "结束物料":
                        Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";

                        JSUtil.OpenDialog(this, "../Purchase/goodsNumber_choose.aspx", 580, 500, "printborrow_main");
                        this.ViewState["KindCommon"] = "结束物料";
                        break;
                    case "起始一组数据":
                    case "结束一组数据":
                        // The group dialog follows the current radio choice; the kind is still
                        // recorded when nothing is selected, even though no dialog opens.
                        if (RadioButtonList1.Items[0].Selected)
                        {
                            JSUtil.OpenDialog(this, "../other/client_choose_dialog.aspx", 350, 500, "printborrow_main");
                        }
                        if (RadioButtonList1.Items[1].Selected)
                        {
                            JSUtil.OpenDialog(this, "../Purchase/provider_choose.aspx", 320, 540, "printborrow_main");
                        }
                        if (RadioButtonList1.Items[2].Selected)
                        {
                            JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "printborrow_main");
                        }
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];

                        break;
                    default:
                        break;
                }
            }

            // Clearing the client-side hidden field after each load stops the same dialog request
            // from being handled again on the next unrelated postback.
            JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].printborrow_main.HiddenCommon.value=\"\"");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.printborrow_main_PreRender);

		}
		#endregion

        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Switching the group type relabels both boxes and empties them, since a code of one
            // type is meaningless as a bound for another.
            if (RadioButtonList1.Items[0].Selected)
            {
                Label1_Group.Text = "起始 客户编号：";
                Label2_Group.Text = "结束 客户编号：";
                txtStartGroup.Text = "";
                txtEndGroup.Text = "";
            }
            if (RadioButtonList1.Items[1].Selected)
            {
                Label1_Group.Text = "起始 厂商编号：";
                Label2_Group.Text = "结束 厂商编号：";
                txtStartGroup.Text = "";
                txtEndGroup.Text = "";
            }
            if (RadioButtonList1.Items[2].Selected)
            {
                Label1_Group.Text = "起始 部门编号：";
                Label2_Group.Text = "结束 部门编号：";
                txtStartGroup.Text = "";
                txtEndGroup.Text = "";
            }
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the sender's ToString text, so a renamed toolbar button
            // silently falls through every branch.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // Only the end bounds are required. Empty start bounds compare below any text in
                // the ordering checks and act as open lower limits.
                if (txtEndGroup.Text.Trim() == "")
                {
                    // Substring(3, 4) skips the two-character prefix and the space and takes the
                    // four-character noun. For "起始 客户编号：" it yields "客户编号", so this code depends
                    // on the label formats set in RadioButtonList1_SelectedIndexChanged.
                    JSUtil.Alert(this, "结束" + Label1_Group.Text.Substring(3, 4) + "不允许为空，请填写！");
                    return;
                }

                if (txtEndNumber.Text.Trim() == "")
                {
                    JSUtil.Alert(this, "结束单据编号不允许为空，请填写！");
                    return;
                }

                if (txtEndDate.Text.Trim() == "")
                {
                    JSUtil.Alert(this, "结束单据时期不允许为空，请填写！");
                    return;
                }

                try
                {
                    // The end date is parsed to check it and then written back in short-date form,
                    // so the SQL, the formula and the range text all see the normalized value.
                    DateTime a = Convert.ToDateTime(txtEndDate.Text);
                    txtEndDate.Text = a.ToShortDateString();
                }
                catch
                {
                    JSUtil.Alert(this, "结束单据日期类型出错，请重新输入！");
                    return;
                }

                // When the start date is empty, strMinDate keeps 1900-1-1 as the lower bound for
                // the date comparison and the report formula.
                string strMinDate = "1900-1-1";
                if (txtStartDate.Text.Trim() != "")
                {
                    try
                    {
                        DateTime a = Convert.ToDateTime(txtStartDate.Text);
                        strMinDate = a.ToShortDateString();
                    }
                    catch
                    {
                        JSUtil.Alert(this, "起始单据日期类型出错，请重新输入！");
                        return;
                    }
                }

                // The group and material bounds are compared as strings with CompareTo, not as
                // numbers, so for example "10" sorts before "9".
                if (txtEndGroup.Text.CompareTo(txtStartGroup.Text) < 0)
                {
                    JSUtil.Alert(this, "范围出错，" + Label2_Group.Text.Replace(" ", "").Replace("：", "") + 
                        "必须大于" + Label1_Group.Text.Replace(" ", "").Replace("：", "") + "！");
                    return;
                }

                if (txtEndNumber.Text.CompareTo(txtStartNumber.Text) < 0)
                {
                    JSUtil.Alert(this, "范围出错，结束物料编号必须大于起始物料编号！");
                    return;
                }

                if (DateTime.Parse(txtEndDate.Text) < DateTime.Parse(strMinDate))
                {
                    JSUtil.Alert(this, "范围出错，结束单据日期必须大于起始单据日期！");
                    return;
                }

                // This maps the radio choice to the stored code: item 0 gives "C" and item 1 gives
                // "V". A selected item 2 or no selection keeps "D".
                string strGroup = "D";
                
                if (RadioButtonList1.Items[0].Selected)
                {
                    strGroup = "C";
                }
                
                if (RadioButtonList1.Items[1].Selected)
                {
                    strGroup = "V";
                }

                string strSql;
                strSql = "select DISTINCT 仓储库存_调整子表.物料编号 from 仓储库存_调整主表 ,仓储库存_调整子表 where  仓储库存_调整主表.单据编号 = 仓储库存_调整子表.单据编号 and  仓储库存_调整主表.业务编号 = 仓储库存_调整子表.业务编号 and 仓储库存_调整子表.业务编号 = 'TFO' and   仓储库存_调整主表.反冲类型 = 'A'";
                // Each user value has its single quotes doubled so it stays inside its quoted SQL
                // literal; strGroup is inserted as is because it is always one of the three fixed
                // letters.
                strSql = strSql + string.Format(" and  仓储库存_调整主表.验收日期 >= '{0}' and   仓储库存_调整主表.验收日期 <= '{1}' and  仓储库存_调整主表.业务单位 >= '{2}'  and  仓储库存_调整主表.业务单位 <= '{3}'  and 仓储库存_调整子表.物料编号 >= '{4}' and 仓储库存_调整子表.物料编号 <= '{5}' and 仓储库存_调整主表.有无订单 = '{6}' ",
                    txtStartDate.Text.Replace("'", "''"), txtEndDate.Text.Replace("'", "''") , txtStartGroup.Text.Replace("'", "''"), txtEndGroup.Text.Replace("'", "''"), txtStartNumber.Text.Replace("'", "''"), txtEndNumber.Text.Replace("'", "''"), strGroup);
                DBZenberia db = new DBZenberia();

                // The returned count is used as a row count for the DISTINCT material query; fewer
                // than one row ends the request with an alert, and no report is loaded.
                if (db.ExecuteSelectCommand(strSql, "仓储库存_调整主表") < 1)
                {
                    JSUtil.Alert(this, "没有记录！");
                    return;
                }

                ReportDocument cr = new ReportDocument();
                cr.Load(Server.MapPath(this.Request.ApplicationPath + "/inventory/Adjust/printreturnReport.rpt"));

                CrystalDecisions.CrystalReports.Engine.DataDefinition ff = cr.DataDefinition;
                // The group selection formula repeats the SQL ranges in Crystal syntax, with dates
                // wrapped in # and the start date taken from strMinDate.
                ff.GroupSelectionFormula = " {仓储库存_调整主表.反冲类型} = 'A' and  {仓储库存_调整主表.验收日期} >= #" +
                    strMinDate + "# and   {仓储库存_调整主表.验收日期} <= #" + txtEndDate.Text + "# and  {仓储库存_调整主表.业务单位} >= '" + txtStartGroup.Text.Replace("'", "''") +
                    "'  and  {仓储库存_调整主表.业务单位} <= '" + txtEndGroup.Text.Replace("'", "''") + "'  and {仓储库存_调整子表.物料编号} >= '" +  txtStartNumber.Text.Replace("'", "''") + "' and {仓储库存_调整子表.物料编号} <= '" +
                    txtEndNumber.Text.Replace("'", "''") + "' and {仓储库存_调整主表.有无订单} = '" + strGroup + "' ";

                ParameterValues p = new ParameterValues();
                ParameterDiscreteValue dv = new ParameterDiscreteValue();
                // The printer parameter defaults to this fixed text and is replaced by the post
                // name of the user's post, taking the first row when the lookup finds one.
                dv.Value = "系统管理员";

                strSql = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
                if (db.ExecuteSelectCommand(strSql, "基础信息_岗位编号") > 0)
                {
                    dv.Value = db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
                }

                p.Add(dv);
                cr.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(p);

                dv = new ParameterDiscreteValue();
                p = new ParameterValues();
                string theText = "";
                // The range description shown on the report is built from the same Substring(3, 4)
                // label text and the raw box contents, so an empty start shows as an empty left
                // side.
                theText = "[" + Label2_Group.Text.Substring(3, 4) + "： " + txtStartGroup.Text + " -- " + 
                    txtEndGroup.Text + "] ";
                theText = theText + " [物料编号： " + txtStartNumber.Text + " -- " + txtEndNumber.Text + "] ";
                theText = theText + " [单据日期： " + txtStartDate.Text + " -- " + txtEndDate.Text + "]";
                dv.Value = theText;
                p.Add(dv);
                cr.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(p);

                // The loaded ReportDocument is passed to the print page through Session, which is
                // why the redirect carries no parameters.
                Session["reportSource"] = cr;
                Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");

                return;
            }

            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // A help file on disk under the application's help folder is preferred; failing
                // that, help is shown through Help.aspx only when the lookup reports that it
                // exists.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Adjust\\printborrow.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/inventory/Adjust/printborrow.htm", 250);
                    return;
                }
                else
                {
                    if (DBUtil.IsHelpExists("inventory/Adjust/printborrow.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath +
                            "/CommonPage/Help.aspx?FileName=inventory/Adjust/printborrow.aspx", 250);
                        return;
                    }
                    else
                    {
                        JSUtil.Alert(this, "帮助不存在！");
                        return;
                    }

                }
            }
        }

        private void printborrow_main_PreRender(object sender, System.EventArgs e)
        {
            // The posted HiddenCommon value is registered again so the client-side field still
            // exists after each render for the double-click script to write into.
            RegisterHiddenField("HiddenCommon", this.Request["HiddenCommon"]);
        }
	}
}
