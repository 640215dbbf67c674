/*
 * Prints a Crystal report of purchase order lines whose scheduled date has passed and whose
 * received minus returned quantity is still below the ordered quantity, limited to a range of
 * material, sales order, purchase order or provider values. A radio list picks which pair of range
 * boxes is shown. Double-clicking a box calls a client-side picker function, and a picked value
 * comes back through Session and is written into the box named by the clickedid query parameter on
 * the next load. The OK button checks that the upper bound is filled, builds the selection
 * formula, stores the loaded report in Session and redirects to a shared print page.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Purchase.Print
{
    public class latecomer_frame : System.Web.UI.Page
	{
        /// <summary>
        /// The click handler tells buttons apart by comparing sender.ToString() with fixed strings
        /// ending in btnCancel, btnOK and btnHelp, so those button IDs must stay as they are.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Each range has a box ending in 1 for the lower bound and one ending in 2 for the upper
        /// bound; only the upper bound must be non-empty before printing.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
        protected System.Web.UI.WebControls.Label Label3;
        /// <summary>
        /// Index 0 to 3 picks material, sales order, purchase order or provider as the range key;
        /// the same index chooses the visible fields, the required box, the report file and the
        /// field the formula filters on.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        /// <summary>
        /// When checked, the formula leaves out the &lt;&gt;'CL' test, so lines with status CL are
        /// included; when unchecked, they are excluded along with NL, BL and F.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        protected System.Web.UI.WebControls.Label lblMaterialNum1;
        protected System.Web.UI.WebControls.Label lblMaterialNum2;
        protected System.Web.UI.WebControls.Label lblSalesOrderNum1;
        protected System.Web.UI.WebControls.Label lblSalesOrderNum2;
        protected System.Web.UI.WebControls.Label lblOrderNum1;
        protected System.Web.UI.WebControls.Label lblOrderNum2;
        protected System.Web.UI.WebControls.Label lblProvider1;
        protected System.Web.UI.WebControls.Label lblProvider2;
        protected System.Web.UI.WebControls.TextBox txtProvider2;
        protected System.Web.UI.WebControls.TextBox txtProvider1;
        protected System.Web.UI.WebControls.TextBox txtOrderNum2;
        protected System.Web.UI.WebControls.TextBox txtOrderNum1;
        protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
        protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
        protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
	
        #region 我的语句
        /// <summary>
        /// Attaches client-side double-click handlers to all eight range boxes; it is called from
        /// the Init handler, so the attributes are added again on every request.
        /// </summary>
        private void myStatement()
        {
            // These are only attribute strings, so the named script functions must be defined in
            // the page's client script for a double-click to do anything.
            txtMaterialNum1.Attributes.Add("OnDblClick", "SelectMaterial()");
            txtMaterialNum2.Attributes.Add("OnDblClick", "SelectMaterial()");
            txtSalesOrderNum1.Attributes.Add("OnDblClick", "SelectSalesOrderNum()");
            txtSalesOrderNum2.Attributes.Add("OnDblClick", "SelectSalesOrderNum()");
            txtOrderNum1.Attributes.Add("OnDblClick", "SelectOrderNum()");
            txtOrderNum2.Attributes.Add("OnDblClick", "SelectOrderNum()");
            txtProvider1.Attributes.Add("OnDblClick", "SelectProvider()");
            txtProvider2.Attributes.Add("OnDblClick", "SelectProvider()");
        }
        #endregion

        #region 我的事件
        /// <summary>
        /// Copies a value picked elsewhere from Session into the TextBox whose ID is given by the
        /// clickedid query string, then nulls the Session keys so each pick is applied once. The
        /// four checks are independent, so if several keys are set, each later one overwrites the
        /// same box. Whenever any of these keys is set, clickedid must name a TextBox on this page.
        /// </summary>
        private void myEvent()
        {
            // A sales order pick needs only one key; the box receives the trimmed value.
            if (Session["mySelectedSalesOrderNum"] != null)       //客户订单
            {
                ((System.Web.UI.WebControls.TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString()))
                    .Text = Session["mySelectedSalesOrderNum"].ToString().Trim();
                // Clearing the key stops the same pick from refilling the box on every later
                // postback.
                Session["mySelectedSalesOrderNum"] = null;
            }
            // Both the code key and the name key must be set; only the code is written to the box,
            // but both keys are cleared.
            if (Session["mySelectedMaterielInMain2"] != null && Session["mySelectedMaterielNameInMain2"] != null)      //物料编码
            {
                ((System.Web.UI.WebControls.TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString()))
                    .Text = Session["mySelectedMaterielInMain2"].ToString().Trim();
                Session["mySelectedMaterielInMain2"] = null;
                Session["mySelectedMaterielNameInMain2"] = null;
            }
            if (Session["mySelectedOrderNum"] != null)       //采购进货订单
            {
                ((System.Web.UI.WebControls.TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString()))
                    .Text = Session["mySelectedOrderNum"].ToString().Trim();
                Session["mySelectedOrderNum"] = null;
            }
            // As with materials, only the first of the two keys is written to the box, and both
            // are cleared together.
            if (Session["mySelectedProvider"] != null && Session["mySelectedProviderShort"] != null)   //供应商
            {
                ((System.Web.UI.WebControls.TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString()))
                    .Text = Session["mySelectedProvider"].ToString().Trim();
                Session["mySelectedProvider"] = null;
                Session["mySelectedProviderShort"] = null;
            }
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a typed value stays inside the single-quoted literal it is
        /// placed in within the selection formula; for example, AB'C becomes AB''C and the formula
        /// reads &gt;='AB''C'.
        /// </summary>
        private static string EscapeFormula(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// The first-request block matches case 0 of the radio handler and shows only the material
        /// range pair, so both places must be changed together. myEvent runs on every load, so a
        /// pending Session pick is applied whether or not the request is a postback.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
		{
            if (!this.IsPostBack)
            {
                //初始化
                lblMaterialNum1.Visible = true;
                lblMaterialNum2.Visible = true;
                lblSalesOrderNum1.Visible = false;
                lblSalesOrderNum2.Visible = false;
                lblOrderNum1.Visible = false;
                lblOrderNum2.Visible = false;
                lblProvider1.Visible = false;
                lblProvider2.Visible = false;
                txtMaterialNum1.Visible = true;
                txtMaterialNum2.Visible = true;
                txtSalesOrderNum1.Visible = false;
                txtSalesOrderNum2.Visible = false;
                txtOrderNum1.Visible = false;
                txtOrderNum2.Visible = false;
                txtProvider1.Visible = false;
                txtProvider2.Visible = false;
            }
            myEvent();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises the Init
		/// event, and latecomer_frame_Init is attached only inside InitializeComponent.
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
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.latecomer_frame_Init);
        }
        #endregion

        /// <summary>
        /// Shows exactly one label and textbox pair, the one for the selected index. An index
        /// outside 0 to 3, such as -1 when nothing is selected, leaves visibility as it was.
        /// </summary>
        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (RadioButtonList1.SelectedIndex)
            {
                case 0:
                    lblMaterialNum1.Visible = true;
                    lblMaterialNum2.Visible = true;
                    lblSalesOrderNum1.Visible = false;
                    lblSalesOrderNum2.Visible = false;
                    lblOrderNum1.Visible = false;
                    lblOrderNum2.Visible = false;
                    lblProvider1.Visible = false;
                    lblProvider2.Visible = false;
                    txtMaterialNum1.Visible = true;
                    txtMaterialNum2.Visible = true;
                    txtSalesOrderNum1.Visible = false;
                    txtSalesOrderNum2.Visible = false;
                    txtOrderNum1.Visible = false;
                    txtOrderNum2.Visible = false;
                    txtProvider1.Visible = false;
                    txtProvider2.Visible = false;
                    break;
                case 1:
                    lblMaterialNum1.Visible = false;
                    lblMaterialNum2.Visible = false;
                    lblSalesOrderNum1.Visible = true;
                    lblSalesOrderNum2.Visible = true;
                    lblOrderNum1.Visible = false;
                    lblOrderNum2.Visible = false;
                    lblProvider1.Visible = false;
                    lblProvider2.Visible = false;
                    txtMaterialNum1.Visible = false;
                    txtMaterialNum2.Visible = false;
                    txtSalesOrderNum1.Visible = true;
                    txtSalesOrderNum2.Visible = true;
                    txtOrderNum1.Visible = false;
                    txtOrderNum2.Visible = false;
                    txtProvider1.Visible = false;
                    txtProvider2.Visible = false;
                    break;
                case 2:
                    lblMaterialNum1.Visible = false;
                    lblMaterialNum2.Visible = false;
                    lblSalesOrderNum1.Visible = false;
                    lblSalesOrderNum2.Visible = false;
                    lblOrderNum1.Visible = true;
                    lblOrderNum2.Visible = true;
                    lblProvider1.Visible = false;
                    lblProvider2.Visible = false;
                    txtMaterialNum1.Visible = false;
                    txtMaterialNum2.Visible = false;
                    txtSalesOrderNum1.Visible = false;
                    txtSalesOrderNum2.Visible = false;
                    txtOrderNum1.Visible = true;
                    txtOrderNum2.Visible = true;
                    txtProvider1.Visible = false;
                    txtProvider2.Visible = false;
                    break;
                case 3:
                    lblMaterialNum1.Visible = false;
                    lblMaterialNum2.Visible = false;
                    lblSalesOrderNum1.Visible = false;
                    lblSalesOrderNum2.Visible = false;
                    lblOrderNum1.Visible = false;
                    lblOrderNum2.Visible = false;
                    lblProvider1.Visible = true;
                    lblProvider2.Visible = true;
                    txtMaterialNum1.Visible = false;
                    txtMaterialNum2.Visible = false;
                    txtSalesOrderNum1.Visible = false;
                    txtSalesOrderNum2.Visible = false;
                    txtOrderNum1.Visible = false;
                    txtOrderNum2.Visible = false;
                    txtProvider1.Visible = true;
                    txtProvider2.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Cancel closes the parent window and stops. OK checks that the visible upper-bound box is
        /// filled, then builds the report for the chosen key. Response.Redirect ends the response,
        /// so after a successful redirect nothing further in this method runs. If no radio item is
        /// selected, no check and no case applies and the page simply re-renders.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseParent(this);
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // Only the upper bound is required. An empty lower bound gives >='' in the
                // formula, which any string meets, so the range then covers everything up to the
                // upper bound.
                if (RadioButtonList1.SelectedIndex.Equals(0))
                {
                    if (txtMaterialNum2.Text.ToString().Trim().Equals(""))
                    {
                        string sScript1 = "<script language=javascript>";
                        sScript1 += "alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
                        sScript1 += "</script>";
                        
                        // The current time is appended to the key so each alert gets its own
                        // script key, because RegisterStartupScript ignores a key that is already
                        // registered on the page.
                        Page.RegisterStartupScript("txtMaterialNum2" + DateTime.Now.ToString(), sScript1);
                        return;
                    }
                }
                else if (RadioButtonList1.SelectedIndex.Equals(1))
                {
                    if (txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
                    {
                        string sScript2 = "<script language=javascript>";
                        sScript2 += "alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
                        sScript2 += "</script>";
                        Page.RegisterStartupScript("txtSalesOrderNum2" + DateTime.Now.ToString(), sScript2);
                        return;
                    }
                }
                else if (RadioButtonList1.SelectedIndex.Equals(2))
                {
                    if (txtOrderNum2.Text.ToString().Trim().Equals(""))
                    {
                        string sScript2 = "<script language=javascript>";
                        sScript2 += "alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
                        sScript2 += "</script>";
                        Page.RegisterStartupScript("txtOrderNum2" + DateTime.Now.ToString(), sScript2);
                        return;
                    }
                }
                else if (RadioButtonList1.SelectedIndex.Equals(3))
                {
                    if (txtProvider2.Text.ToString().Trim().Equals(""))
                    {
                        string sScript2 = "<script language=javascript>";
                        sScript2 += "alert('此栏位必须填入！');document.all.txtProvider2.focus();";
                        sScript2 += "</script>";
                        Page.RegisterStartupScript("txtProvider2" + DateTime.Now.ToString(), sScript2);
                        return;
                    }
                }

                //调用水晶报表
                switch (RadioButtonList1.SelectedIndex)
                {
                    // Each case has two near-identical branches that differ only in the CL status
                    // test; the four cases differ in report file (printlatecomer0 to 3) and in the
                    // field the range applies to.
                    case 0:
                        if (CheckBox1.Checked == true)
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt1 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            // The path is built from the application root, so the .rpt file must
                            // sit under Purchase/Print of the deployed site.
                            objRpt1.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer0.rpt"));
                            string conn1;
                            // Example: a material range from M01 to M05 keeps lines dated no later
                            // than CurrentDateTime, with arrived minus returned below quantity,
                            // with a status other than NL, BL and F, and with a material code
                            // between M01 and M05 in string order, so M010 also qualifies.
                            conn1 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.物料编号}>='" + EscapeFormula(txtMaterialNum1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.物料编号}<='" + EscapeFormula(txtMaterialNum2.Text.ToString().Trim()) + "'";
                            // Assigning RecordSelectionFormula replaces the selection formula
                            // saved in the .rpt file with this one.
                            objRpt1.DataDefinition.RecordSelectionFormula = conn1;
                            
                            // Stores the loaded and filtered report under reportSource before
                            // redirecting to the common print page; the object stays in this
                            // session until that key is overwritten.
                            Session["reportSource"] = objRpt1;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        else
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt2.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer0.rpt"));
                            string conn2;
                            // Same as the checked branch plus <>'CL', so lines with status CL are
                            // left out.
                            conn2 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND " +
                                    " {采购进货_订单子表.状态}<>'CL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.物料编号}>='" + EscapeFormula(txtMaterialNum1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.物料编号}<='" + EscapeFormula(txtMaterialNum2.Text.ToString().Trim()) + "'";
                            objRpt2.DataDefinition.RecordSelectionFormula = conn2;
                            
                            Session["reportSource"] = objRpt2;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        break;
                    case 1:
                        if (CheckBox1.Checked == true)
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt3 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt3.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer1.rpt"));
                            string conn3;
                            // The range applies to the sales order number and compares as text;
                            // for example, a range from 100 to 200 also matches 1500.
                            conn3 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.销售订单号}>='" + EscapeFormula(txtSalesOrderNum1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.销售订单号}<='" + EscapeFormula(txtSalesOrderNum2.Text.ToString().Trim()) + "'";
                            objRpt3.DataDefinition.RecordSelectionFormula = conn3;

                            Session["reportSource"] = objRpt3;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        else
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt4 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt4.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer1.rpt"));
                            string conn4;
                            conn4 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND " +
                                    " {采购进货_订单子表.状态}<>'CL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.销售订单号}>='" + EscapeFormula(txtSalesOrderNum1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.销售订单号}<='" + EscapeFormula(txtSalesOrderNum2.Text.ToString().Trim()) + "'";
                            objRpt4.DataDefinition.RecordSelectionFormula = conn4;

                            Session["reportSource"] = objRpt4;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        break;
                    case 2:
                        if (CheckBox1.Checked == true)
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt5 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt5.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer2.rpt"));
                            string conn5;
                            // The range applies to the purchase order number, with the same string
                            // comparison as the other keys.
                            conn5 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.采购订单号}>='" + EscapeFormula(txtOrderNum1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.采购订单号}<='" + EscapeFormula(txtOrderNum2.Text.ToString().Trim()) + "'";
                            objRpt5.DataDefinition.RecordSelectionFormula = conn5;
                            
                            Session["reportSource"] = objRpt5;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        else
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt6 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt6.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer2.rpt"));
                            string conn6;
                            conn6 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND " +
                                    " {采购进货_订单子表.状态}<>'CL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.采购订单号}>='" + EscapeFormula(txtOrderNum1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.采购订单号}<='" + EscapeFormula(txtOrderNum2.Text.ToString().Trim()) + "'";
                            objRpt6.DataDefinition.RecordSelectionFormula = conn6;

                            Session["reportSource"] = objRpt6;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        break;
                    case 3:
                        if (CheckBox1.Checked == true)
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt7 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt7.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer3.rpt"));
                            string conn7;
                            // The range applies to the provider field and compares as text, like
                            // the other keys.
                            conn7 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.供应商}>='" + EscapeFormula(txtProvider1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.供应商}<='" + EscapeFormula(txtProvider2.Text.ToString().Trim()) + "'";
                            objRpt7.DataDefinition.RecordSelectionFormula = conn7;

                            Session["reportSource"] = objRpt7;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        else
                        {
                            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt8 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            objRpt8.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printlatecomer3.rpt"));
                            string conn8;
                            conn8 = "{采购进货_订单子表.预交日期}<=CurrentDateTime AND ({采购进货_订单子表.到货数量} - {采购进货_订单子表.退货数量} < {采购进货_订单子表.数量}) AND " +
                                    " ({采购进货_订单子表.状态}<>'NL' AND {采购进货_订单子表.状态}<>'BL' AND " +
                                    " {采购进货_订单子表.状态}<>'CL' AND {采购进货_订单子表.状态}<>'F') AND " +
                                    "{采购进货_订单子表.供应商}>='" + EscapeFormula(txtProvider1.Text.ToString().Trim()) + "' AND {采购进货_订单子表.供应商}<='" + EscapeFormula(txtProvider2.Text.ToString().Trim()) + "'";
                            objRpt8.DataDefinition.RecordSelectionFormula = conn8;

                            Session["reportSource"] = objRpt8;
                            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                        }
                        break;

                }
            }

            // Looks first for a static help file on disk, then for help registered in the
            // database, and otherwise shows message 1400 from ZenberiaDataBase.Info.
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // MapPath of the application root plus a backslash path gives the file on disk;
                // the URL form of the same path is used to open it.
                string helpFile = Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Order\\purchaseplan_frame.htm";
                if (File.Exists(helpFile))
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Order/purchaseplan_frame.htm", 250);
                else
                {
                    if (DBUtil.IsHelpExists("Purchase/Order/purchaseplan_frame.aspx"))
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "Purchase/Order/purchaseplan_frame.aspx", 250);
                    else
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                }
            }

        }

        /// <summary>
        /// Raised from OnInit before postback data is handled, so the double-click attributes are
        /// in place on every request.
        /// </summary>
        private void latecomer_frame_Init(object sender, System.EventArgs e)
        {
            myStatement();
        }

	}
}
