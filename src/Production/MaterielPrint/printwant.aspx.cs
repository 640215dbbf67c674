/*
 * Holds two pages for printing reports over 生产控制_限额领料 rows: printwant has an empty load handler,
 * and printwant_frame gathers the range and drives printing. RadioButtonList1 chooses between a
 * single-order mode (Print.Product_subitem) and an order-and-line range mode
 * (Print.Product_SeqSubitem), and the visible inputs switch with it. Double-clicking an order box
 * posts its label back in the HiddenCommon field. That postback opens a chooser dialog and
 * remembers the target box in ViewState, and the choice returns in Session["thingNumber"] on a
 * later postback. Printing checks the inputs, runs an existence query through DBZenberia, then
 * sets a Crystal report's selection formula and parameters and passes it to the shared print page
 * through Session.
 */
namespace brametra.Production.MaterielPrint
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using CrystalDecisions.CrystalReports.Engine;
    
    /// <summary>
    /// Page whose only wiring is the empty Page_Load below.
    /// </summary>
    public class printwant : System.Web.UI.Page 
	{
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
		{

			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
 
 
		}
		#endregion





        
	}

    /// <summary>
    /// Code-behind for the input frame; Label1, Label4 to Label6, the end order box and both
    /// line-number boxes are shown or hidden by the print mode.
    /// </summary>
    public class printwant_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.TextBox txtStartSeqID;
        protected System.Web.UI.WebControls.TextBox txtEndProductID;
        protected System.Web.UI.WebControls.TextBox txtStartProductID;
        protected System.Web.UI.WebControls.TextBox txtEndSeqID;
        protected System.Web.UI.WebControls.Label Label1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // On the first request the two order boxes get double-click handlers that call the
            // client function DataGridPro_OnDblClick with the label 起始单号 or 结束单号. These same
            // labels are what EventDealWith switches on. The page also starts in single-order
            // layout with the productionSeq flag cleared.
            if (!IsPostBack)
            {
                txtStartProductID.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始单号')");
                txtStartProductID.Attributes.Add("title", "双击选择");
                txtEndProductID.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束单号')");
                txtEndProductID.Attributes.Add("title", "双击选择");
                InEnabledDepartmentID();
                //初始化
                Session["productionSeq"] = null;
            }
            // An Enter key press arrives as Event=OnEnterPress in the query string and prints the
            // same way as the OK button; script setting the form action back to the bare page URL
            // is sent first.
            if (Request.QueryString["Event"] == "OnEnterPress")
            {
                JSUtil.ExecuteBlock(this, "printwant_frame.action=\"printwant_frame.aspx\"");
                DealWithPrint();
            }
            // Runs on every request after any print; the script that follows empties HiddenCommon
            // on the client, so the same label is not posted again to reopen the dialog.
            EventDealWith();
            JSUtil.ExecuteBlock(this, "printwant_frame.HiddenCommon.value=\"\"");

        }

        void EventDealWith()
        {
            // A dialog result is applied only when both the Session value and the ViewState marker
            // exist; the marker was set on the postback that opened the dialog. thingNumber is a
            // string array with the order number at index 0 and the line number at index 1.
            if (Session["thingNumber"] != null && ViewState["KindCommon"] != null)
            {
                switch (ViewState["KindCommon"].ToString())
                {
                    case "起始单号":
                        txtStartProductID.Text = ((string[])Session["thingNumber"])[0].ToString();
                        // The start line number is copied only in range mode, where its box is
                        // shown; the end pair is always copied, since the end boxes appear only in
                        // range mode.
                        if (this.RadioButtonList1.SelectedIndex == (int)Print.Product_SeqSubitem)
                        {
                            txtStartSeqID.Text = ((string[])Session["thingNumber"])[1].ToString();
                        }
                        // Both the marker and the Session value are cleared so each choice is
                        // applied once.
                        ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "结束单号":
                        txtEndProductID.Text = ((string[])Session["thingNumber"])[0].ToString();
                        txtEndSeqID.Text = ((string[])Session["thingNumber"])[1].ToString();
                        ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
            {
                switch (Request["HiddenCommon"])
                {
                    case "起始单号":
                        JSUtil.OpenDialog(this, "querywant_choose.aspx", 380, 520, "printwant_frame");
                        ViewState["KindCommon"] = "起始单号";
                        break;
                    case "结束单号":
                        JSUtil.OpenDialog(this, "querywant_choose.aspx", 380, 520, "printwant_frame");
                        ViewState["KindCommon"] = "结束单号";
                        break;
                }
            }
        }
        void DealWithPrint()
        {
            // InspectData raises its own alert and focus, so this just stops.
            if (!InspectData())
            {
                return;
            }
            // Any other selected index, including -1 when nothing is selected, prints nothing.
            switch (RadioButtonList1.SelectedIndex)
            {
                case (int)Print.Product_subitem:
                    //分项打印
                    DoPrint_Product();
                    break;
                case (int)Print.Product_SeqSubitem:
                    //顺序，分项打印
                    DoPrint_ProductSeq();
                    break;
            }
        }
        #region  顺序，分项打印
        void DoPrint_ProductSeq()
        {
            //根据页面输入查询限额领料数据表是否有数据
            if (!HaveProductSeqData())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！！");
                return;
            }
            //	添加报表
            ReportDocument rpt = new ReportDocument();
            // The range mode uses printwantB.rpt.
            rpt.Load(Server.MapPath(Request.ApplicationPath + "/Production/MaterielPrint/printwantB.rpt"));
             string selectionformula_string = "";
            selectionformula_string += string.Format(" (({0} >'{1}') or  ", "{生产控制_限额领料.生产订单号}", EscapeFormula(txtStartProductID.Text.Trim()));
            selectionformula_string += string.Format(" ({0} = '{1}' and (", "{生产控制_限额领料.生产订单号}", EscapeFormula(txtStartProductID.Text.Trim()));
            // Line numbers go in unquoted as numbers; HaveProductSeqData has already returned
            // false for text that int.TryParse cannot read, which is what lets them stand bare
            // here.
            selectionformula_string += string.Format("  {0} >= {1} ", "{生产控制_限额领料.生产订单行号}", txtStartSeqID.Text.Trim());
            selectionformula_string += string.Format(" )) ) and  (({0} < '{1}') or ", "{生产控制_限额领料.生产订单号}", EscapeFormula(txtEndProductID.Text.Trim()));
            selectionformula_string += string.Format(" ({0} = '{1}' and", "{生产控制_限额领料.生产订单号}", EscapeFormula(txtEndProductID.Text.Trim()));
            selectionformula_string += string.Format(" ( {0}<={1} ))) and ", "{生产控制_限额领料.生产订单行号}", txtEndSeqID.Text.Trim());
            // The rest of the filter requires type C or M, status not 0, and 应领数量 minus 已领数量 above
            // 0.
            selectionformula_string += string.Format(" ({0} = '{1}' or  ", "{生产控制_已审订单.类型}", "C");
            selectionformula_string += string.Format(" ( {0} = '{1}') ) and ", "{生产控制_已审订单.类型}", "M");
            selectionformula_string += string.Format(" ( {0} <> {1} ) and", "{生产控制_已审订单.状态}", 0);
            selectionformula_string += string.Format(" ( {0} - {1}> {2} ) ", "{生产控制_限额领料.应领数量}", "{生产控制_限额领料.已领数量}", 0);
            rpt.DataDefinition.RecordSelectionFormula = selectionformula_string;
            // SetParameters fills the printer and range parameters before the report is stored in
            // Session for the shared print page.
            rpt = SetParameters(rpt);
            //	保存参数
            Session["reportSource"] = rpt;

            Response.Redirect(brametra.UIUtil. GetCommonPagePath (Request)+"/Print/Default.htm");			
        }
        bool HaveProductSeqData()
        {
            int seq;
            // A non-integer line number counts as no data, so the user sees the no-data alert
            // rather than an exception.
            if (!int.TryParse(txtStartSeqID.Text.Trim(), out seq) || !int.TryParse(txtEndSeqID.Text.Trim(), out seq))
            {
                return false;
            }
            //查询条件内无数据可供打印！则返回错误信息
            string SelectCommandText;
            SelectCommandText = "SELECT DISTINCT 生产控制_限额领料.生产订单号 ,生产控制_限额领料.生产订单行号 as 行号 ,生产控制_限额领料.子项编号";
            // This check joins more tables than the report formula, so a line counts only if its
            // item has a 仓储库存_平均成本 row for the item's 缺省仓库 warehouse.
            SelectCommandText += " FROM 物料档案_基本档案 ,生产控制_已审订单 ,生产控制_限额领料 ,仓储库存_平均成本,仓储库存_仓库编号 ";
            SelectCommandText += " WHERE ( 生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号 ) and";
            SelectCommandText += " ( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and (仓储库存_平均成本.物料编号 = 物料档案_基本档案.物料编号) and";
            SelectCommandText += "( 仓储库存_平均成本.物料编号 = 物料档案_基本档案.物料编号 ) and  ( 仓储库存_仓库编号.仓库编号 = 仓储库存_平均成本.仓库编号 )";
            SelectCommandText += " and  ( 仓储库存_仓库编号.仓库编号 = 物料档案_基本档案.缺省仓库 ) and ";
            SelectCommandText += " ( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
            // Same range test as the report formula, with apostrophes doubled by EscapeSql inside
            // the string literals; status is compared here as the string '0'.
            SelectCommandText += string.Format(" ((生产控制_限额领料.生产订单号 >'{0}') or  ", EscapeSql(txtStartProductID.Text.Trim()));
            SelectCommandText += string.Format(" (生产控制_限额领料.生产订单号 = '{0}' and (", EscapeSql(txtStartProductID.Text.Trim()));
            SelectCommandText += string.Format("  生产控制_限额领料.生产订单行号 >= {0} ", txtStartSeqID.Text.Trim()); ;
            SelectCommandText += string.Format(" )) ) and  ((生产控制_限额领料.生产订单号 < '{0}') or ", EscapeSql(txtEndProductID.Text.Trim()));
            SelectCommandText += string.Format(" (生产控制_限额领料.生产订单号 = '{0}' and", EscapeSql(txtEndProductID.Text.Trim()));
            SelectCommandText += string.Format(" ( 生产控制_限额领料.生产订单行号<={0} ))) and ", txtEndSeqID.Text.Trim());
            SelectCommandText += " (生产控制_已审订单.类型 = 'C' or  ";
            SelectCommandText += " ( 生产控制_已审订单.类型 = 'M') ) and ";
            SelectCommandText += " ( 生产控制_已审订单.状态 <> '0' ) and";
            SelectCommandText += " ( 生产控制_限额领料.应领数量 - 生产控制_限额领料.已领数量> 0 ) ";
            SelectCommandText += " ORDER BY 生产控制_限额领料.生产订单号 ASC,生产控制_限额领料.生产订单行号 ASC,生产控制_限额领料.子项编号 ASC  ";

            DBZenberia t = new DBZenberia();
            int result = 0;
            // Any exception from the query is swallowed and leaves result at 0, and a result below
            // 1 is reported as no data.
            try
            {
                result = t.ExecuteSelectCommand(SelectCommandText, "销售订单_产品分析");
            }
            catch
            {
            }
            if (result < 1)
            {
                return false;
            }
            return true;
        }
        #endregion


        #region 分项打印

        void DoPrint_Product()
        {
            //根据页面输入查询限额领料数据表是否有数据
            if (!HaveProductData())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！");
                return;
            }
            //	添加报表
            ReportDocument rpt = new ReportDocument();
            // Single-order mode uses printwant_CR1.rpt and filters on exactly the start order
            // number, type C or M and status not 0; unlike range mode it has no remaining-quantity
            // condition.
            rpt.Load(Server.MapPath(Request.ApplicationPath + "/Production/MaterielPrint/printwant_CR1.rpt"));
            string selectionformula_string="";
            selectionformula_string += string.Format(" ( {0} = '{1}' ) AND  ", "{生产控制_已审订单.生产订单号}", EscapeFormula(txtStartProductID.Text.Trim()));
            selectionformula_string += string.Format(" ({0} = '{1}' OR  ", "{生产控制_已审订单.类型}", "C");
            selectionformula_string += string.Format(" {0} = '{1}') AND  ", "{生产控制_已审订单.类型}", "M");
            selectionformula_string += string.Format("{0} <> {1}  ", "{生产控制_已审订单.状态}", 0);
            rpt.DataDefinition.RecordSelectionFormula = selectionformula_string;
            rpt = SetParameters(rpt);
            //	保存参数
            Session["reportSource"] = rpt;

            Response.Redirect(brametra.UIUtil. GetCommonPagePath (Request)+"/Print/Default.htm");			
        }
        /// <summary>
        /// Sets the report's 打印者 and 打印范围 parameters and returns the same document. 打印者 gets the
        /// 岗位名称 of the post linked to the account in Session["uid"], taken from the first row, or
        /// an empty string when no row is found.
        /// </summary>
        CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
        {

            //显示打印相关参数
            CrystalDecisions.Shared.ParameterValues pvC = new CrystalDecisions.Shared.ParameterValues();


            //打印者              
            CrystalDecisions.Shared.ParameterDiscreteValue CurUserC = new CrystalDecisions.Shared.ParameterDiscreteValue();
            string SelectCommandText1 = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in "
              + "(select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + EscapeSql(Session["uid"].ToString()) + "')";
            DBZenberia t1 = new DBZenberia();
            if (t1.ExecuteSelectCommand(SelectCommandText1, "基础信息_岗位编号") > 0)
            {
                CurUserC.Value = t1.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
            }
            else
            {
                CurUserC.Value = "";
            }
            pvC.Add(CurUserC);
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pvC);
            //打印范围
            CrystalDecisions.Shared.ParameterDiscreteValue CurRangeC = new CrystalDecisions.Shared.ParameterDiscreteValue();
            // The range text follows the selected mode, using the untrimmed box text; for example
            // single mode with order P1 gives [生产订单号： P1]. Any other index leaves the value unset.
            switch (RadioButtonList1.SelectedIndex)
            {
                case (int)Print.Product_subitem:
                    //分项打印
                    CurRangeC.Value = "[生产订单号： " + txtStartProductID.Text + "]";
                    break;
                case (int)Print.Product_SeqSubitem:
                    //顺序，分项打印
                    CurRangeC.Value = "[起始 生产订单号： " + txtStartProductID.Text + "行号："+txtStartSeqID.Text+"]" +
                        "[结束 生产订单号： " + txtEndProductID.Text + "行号："+txtEndSeqID.Text+"]";
                    break;

            }
            // The range goes into its own ParameterValues collection, so the range parameter
            // receives only the range value.
            CrystalDecisions.Shared.ParameterValues pvR = new CrystalDecisions.Shared.ParameterValues();
            pvR.Add(CurRangeC);
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(pvR);
            return source;
        }


        /// <summary>
        /// Looks for distinct item codes requisitioned on the start order's lines of type M or C
        /// with status not 0; an exception or no rows gives false.
        /// </summary>
        bool HaveProductData()
        {
            //查询条件内无数据可供打印！则返回错误信息
            string SelectCommandText;
            SelectCommandText = "SELECT DISTINCT c.子项编号, ";
            SelectCommandText += "物料档案_基本档案.物料名称 ";
            SelectCommandText += "FROM 物料档案_基本档案,   ";
            SelectCommandText += " 生产控制_已审订单,   ";
            SelectCommandText += "生产控制_限额领料 c ";
            SelectCommandText += "  WHERE ( c.子项编号 = 物料档案_基本档案.物料编号 ) and  ";
            SelectCommandText += "( 生产控制_已审订单.生产订单号 = c.生产订单号 ) and  ";
            SelectCommandText += "( 生产控制_已审订单.行号 = c.生产订单行号 ) and  ";
            SelectCommandText += string.Format("( ( 生产控制_已审订单.生产订单号 = '{0}' ) AND", EscapeSql(txtStartProductID.Text.Trim()));
            SelectCommandText += "(生产控制_已审订单.类型 = 'M' OR  ";
            SelectCommandText += " 生产控制_已审订单.类型= 'C') AND  ";
            SelectCommandText += " 生产控制_已审订单.状态<> '0' ) ";
            SelectCommandText += " ORDER BY c.子项编号 asc  ";

            DBZenberia t = new DBZenberia();
            int result = 0;
            try
            {
                result = t.ExecuteSelectCommand(SelectCommandText, "销售订单_产品分析");
            }
            catch
            {
            }
            if (result < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// EscapeSql and EscapeFormula both double apostrophes and map null to an empty string, one
        /// for SQL literals and the other for Crystal formula literals; for example P'1 becomes
        /// P''1.
        /// </summary>
        static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        static string EscapeFormula(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
        #region 检查对象
        bool InspectData()
        {
            // Range mode requires only the end order number, and single mode requires a non-blank
            // start order number; a failed check shows an alert and moves focus to the empty box.
            if (RadioButtonList1.SelectedIndex == (int)Print.Product_SeqSubitem)
            {
                if (txtEndProductID.Text =="")
                {
                    JSUtil.Alert(this, "结束产品编号不能为空！");
                    JSUtil.Focus(this, "document.all.txtEndProductID");
                    return false;
                }

            }
            else 
            {
                if (txtStartProductID.Text.ToString().Trim() == "")
                {
                    JSUtil.Alert(this, "产品编号不能为空！");
                    JSUtil.Focus(this, "document.all.txtStartProductID");
                    return false;
                }

            }
            return true;
        }
       
        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.printwant_frame_PreRender);

        }
        #endregion

        /// <summary>
        /// Buttons are told apart by the ToString text of the sender.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {

            //退出
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
                return;
            }

            //确认
            if (sender.ToString() == "ToolbarButton - btnOk")
            {
                DealWithPrint();
                return;
            }
                  

            //帮助
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help lookup order: a static page under help, then a help entry known to
                // DBUtil.IsHelpExists, then an alert with the text from Info(1400).
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\MaterielPrint\\printwant.htm"))
                {
                    brametra.JSUtil. OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production/MaterielPrint/printwant.htm", 250);
                    return;
                }
                if (brametra.DBUtil. IsHelpExists("Production/MaterielPrint/printwant.aspx"))
                {
                    brametra.JSUtil. OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/MaterielPrint/printwant.aspx", 250);
                    return;
                }
                ZenberiaDataBase t = new ZenberiaDataBase();
                JSUtil.Alert(this, t.Info(1400));
                return;
            }

        }

        /// <summary>
        /// Single-order layout: only the start order box and Label3 stay shown among the toggled
        /// controls, with Label3 in blue.
        /// </summary>
        void InEnabledDepartmentID()
        {
            Label4.Visible = false;
            Label5.Visible = false;
            Label6.Visible = false;
            Label1.Visible = false;
            txtStartProductID.Visible = true;
            txtEndProductID.Visible = false;
            txtStartSeqID.Visible = false;
            txtEndSeqID.Visible = false;
            Label3.ForeColor = Color.Blue;
        }

        /// <summary>
        /// Range layout: shows the end order box, both line-number boxes and their labels, and sets
        /// Label3 back to black.
        /// </summary>
        void EnabledDepartmentID()
        {
            Label4.Visible = true;
            Label5.Visible = true;
            Label6.Visible = true;
            Label1.Visible = true;
            txtStartProductID.Visible = true;
            Label3.ForeColor = Color.Black;
            txtEndProductID.Visible = true;
            txtStartSeqID.Visible = true;
            txtEndSeqID.Visible = true;
        }

        private void printwant_frame_PreRender(object sender, System.EventArgs e)
        {
            // Registers HiddenCommon again with the value just posted, so the field is present on
            // every rendered form.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Switches the layout and the productionSeq Session flag with the mode; text already
            // typed in the boxes is left as it is.
            switch (RadioButtonList1.SelectedIndex)
            {
                case (int)Print.Product_subitem:
                    //分项打印
                    InEnabledDepartmentID();
                    //初始化
                    Session["productionSeq"] = null;
                    break;
                case (int)Print.Product_SeqSubitem:
                    //顺序，分项打印
                    EnabledDepartmentID();
                    Session.Add("productionSeq", "productionSeq");
                    break;
            }
        }
    }
}
