/*
 * Prints sales statistics per client from a form that takes client, product or product-class,
 * currency and year/month ranges, and hands the finished report to a shared print page. A print
 * starts from the toolbar OK button, or from Page_Load when the query string has
 * Event=OnEnterPress. Both go through DealWithPrint, which validates with InspectData and then
 * picks one of three print paths by ddlPrint's selected index. Each path runs a SQL existence
 * check on its table and loads its .rpt file. It then sets a Crystal record selection formula
 * built from the same inputs, fills two report parameters in SetParameters, stores the report in
 * Session["reportSource"] and redirects. Values picked in lookups arrive through session keys plus
 * the clickedid query value, and Text_OnDlbClick copies them into the form.
 */
namespace brametra.SalesOrder.Statistics
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using brametra;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Data;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// The page has three modes, chosen by ddlPrint's index. Mode 0 is client only, mode 1 is
    /// client plus product ID and mode 2 is client plus product class. Each mode has its own report
    /// file, statistics table, SQL check and set of visible product fields.
    /// </summary>
    public class rateclient_main : Page
    {
        /// <summary>
        /// End of the client-number range. InspectData requires it; txtClientID1 may stay blank.
        /// </summary>
        protected TextBox txtClientID2;
        protected Label Label13;
        protected Label Label12;
        protected TextBox txtClientID1;
        protected Label Label8;
        protected Label Label2;
        protected Label LabProductID1;
        protected Label LabProductID2;
        protected TextBox txtProductID1;
        protected TextBox txtProductID2;
        protected Label Label6;
        protected Label Label7;
        protected TextBox txtYear1;
        protected TextBox txtYear2;
        protected TextBox txtMonth2;
        protected TextBox txtMonth1;
        protected Label Label9;
        protected Label Label10;
        /// <summary>
        /// Its SelectedIndex (0, 1 or 2) is read in four places: the change handler, DealWithPrint,
        /// InspectData and SetParameters. All of them must agree on the same mode numbering.
        /// </summary>
        protected DropDownList ddlPrint;
        protected Label LabProductClass1;
        protected Label LabProductClass2;
        protected TextBox txtProductClass1;
        protected TextBox txtProductClass2;
        protected Label Label1;
        /// <summary>
        /// A blank currency means all currencies, both in the filters and in the report caption,
        /// where it shows as "ALL".
        /// </summary>
        protected TextBox txtCurrency;
        protected Toolbar Toolbar1;

        /// <summary>
        /// Rebuilds the product field layout for the newly chosen mode. An index outside 0–2 leaves
        /// the layout unchanged.
        /// </summary>
        private void ddlPrint_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.ddlPrint.SelectedIndex)
            {
                case 0:
                    // Mode 0 shows the product-ID labels and boxes but leaves them disabled,
                    // because VisibleProductID sets only Visible. The class fields stay hidden.
                    this.InEnabledProductIDClass();
                    this.VisibleProductID();
                    return;

                case 1:
                    // Every case first hides and disables all eight product controls, so only the
                    // chosen mode's pair comes back.
                    this.InEnabledProductIDClass();
                    this.EnabledProductID();
                    return;

                case 2:
                    this.InEnabledProductIDClass();
                    this.EnabledProductClass();
                    return;
            }
        }

        /// <summary>
        /// Nothing happens when validation fails, since InspectData has already alerted and focused
        /// a field. Nothing happens either for an index outside 0–2.
        /// </summary>
        private void DealWithPrint()
        {
            if (this.InspectData())
            {
                switch (this.ddlPrint.SelectedIndex)
                {
                    case 0:
                        this.DoPrint_Client();
                        return;

                    case 1:
                        this.DoPrint_ClientProductID();
                        return;

                    case 2:
                        this.DoPrint_ClientProductClass();
                        return;
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so typed text stays inside the '...' literals of both the SQL
        /// text and the Crystal formula. For example, O'Neil becomes O''Neil, which SQL reads as
        /// one quote inside the literal.
        /// </summary>
        private static string Escape(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Stops with an alert when HaveClientData finds no rows. Otherwise it builds the report
        /// from the same inputs the check used.
        /// </summary>
        private void DoPrint_Client()
        {
            if (!this.HaveClientData())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！！");
            }
            else
            {
                ReportDocument rd = new ReportDocument();
                // Mode 0 loads rateclient_CR1.rpt from under the application path; mode 1 uses CR2
                // and mode 2 uses CR3.
                rd.Load(Server.MapPath(base.Request.ApplicationPath + @"/SalesOrder/Statistics/rateclient_CR1.rpt"));
                string str = "";
                // With a blank currency the first test is '' = '', so any currency passes.
                // Otherwise only rows whose currency name matches pass. For "USD" the clause reads
                // ( 'USD' ='' OR {销售订单_客户货币.货币名称} ='USD').
                str = str + string.Format("  ( '{0}' ='{1}' OR ", Escape(this.txtCurrency.Text.Trim()), "");
                str = str + string.Format("   {0} ='{1}') AND ", "{销售订单_客户货币.货币名称}", Escape(this.txtCurrency.Text.Trim()));
                // The client range is inclusive at both ends and compared as text. A blank start
                // gives >= '', so the range is open at the bottom.
                str = str + string.Format(" ( {0} >='{1}') AND ", "{销售订单_客户货币.客户编号}", Escape(this.txtClientID1.Text.Trim()));
                str = str + string.Format(" ( {0} <='{1}') AND ", "{销售订单_客户货币.客户编号}", Escape(this.txtClientID2.Text.Trim()));
                // The period test is (year > y1) OR (year = y1 AND month >= m1), mirrored for the
                // end. A blank start year or month falls back to 0x76c or 1. Example for 2003/5 to
                // 2004/2: 2004/1 passes both tests. 2003/4 fails the start, since its year is not
                // above 2003 and 4 < 5. 2004/3 fails the end.
                str = str + string.Format(" (( {0} > {1} ) OR ", "{销售订单_客户货币.年}", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()));
                str = str + string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_客户货币.年}", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()), "{销售订单_客户货币.月}", (this.txtMonth1.Text == "") ? 1 : int.Parse(this.txtMonth1.Text.Trim()));
                str = str + string.Format(" (( {0} < {1} ) OR ", "{销售订单_客户货币.年}", int.Parse(this.txtYear2.Text.Trim()));
                str = str + string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_客户货币.年}", int.Parse(this.txtYear2.Text.Trim()), "{销售订单_客户货币.月}", int.Parse(this.txtMonth2.Text.Trim()));
                // Keeps a row when its cost is nonzero or its sales amount minus returns is
                // nonzero, reading each null as 0. For example, cost null, sales 500 and returns
                // 500 give 0 and 0, so that row is dropped.
                str = str + " (  ( IIF (IsNull ({销售订单_客户货币.销售成本}),0 ,{销售订单_客户货币.销售成本} )  ) <> 0 OR ";
                str = str + "  ((IIF (IsNull ({销售订单_客户货币.销售金额}),0 ,{销售订单_客户货币.销售金额}) )-(IIF (IsNull ({销售订单_客户货币.销退金额}),0 ,{销售订单_客户货币.销退金额}))<> 0 ) )  ";
                // Every fragment but the last ends in AND. A clause added in the middle must keep
                // that trailing AND, or the formula will not parse.
                rd.DataDefinition.RecordSelectionFormula = str;
                // Parameters are applied after the formula is set. The report is then left in
                // session for the print page the redirect opens.
                rd = this.SetParameters(rd);
                base.Session["reportSource"] = rd;
                base.Response.Redirect(UIUtil.GetCommonPagePath(base.Request) + "/Print/Default.htm");
            }
        }

        /// <summary>
        /// Same flow as DoPrint_Client, on the client-goods table and rateclient_CR3.rpt, with an
        /// added inclusive range on the goods code taken from the product-class boxes.
        /// </summary>
        private void DoPrint_ClientProductClass()
        {
            if (!this.HaveClientProductClass())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！");
            }
            else
            {
                ReportDocument rd = new ReportDocument();
                rd.Load(Server.MapPath(base.Request.ApplicationPath + @"/SalesOrder/Statistics/rateclient_CR3.rpt"));
                string str = "";
                str = str + string.Format("  ( '{0}' ='{1}' OR ", Escape(this.txtCurrency.Text.Trim()), "");
                str = str + string.Format("   {0} ='{1}') AND ", "{销售订单_客户商品.货币名称}", Escape(this.txtCurrency.Text.Trim()));
                str = str + string.Format(" ( {0} >='{1}') AND ", "{销售订单_客户商品.客户编号}", Escape(this.txtClientID1.Text.Trim()));
                str = str + string.Format(" ( {0} <='{1}') AND ", "{销售订单_客户商品.客户编号}", Escape(this.txtClientID2.Text.Trim()));
                // The class range has an open bottom when txtProductClass1 is blank, as with the
                // client range.
                str = str + string.Format(" ( {0} >='{1}') AND ", "{销售订单_客户商品.商品代码}", Escape(this.txtProductClass1.Text.Trim()));
                str = str + string.Format(" ( {0} <='{1}') AND ", "{销售订单_客户商品.商品代码}", Escape(this.txtProductClass2.Text.Trim()));
                str = str + string.Format(" (( {0} > {1} ) OR ", "{销售订单_客户商品.年}", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()));
                str = str + string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_客户商品.年}", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()), "{销售订单_客户商品.月}", (this.txtMonth1.Text == "") ? 1 : int.Parse(this.txtMonth1.Text.Trim()));
                str = str + string.Format(" (( {0} < {1} ) OR ", "{销售订单_客户商品.年}", int.Parse(this.txtYear2.Text.Trim()));
                str = str + string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_客户商品.年}", int.Parse(this.txtYear2.Text.Trim()), "{销售订单_客户商品.月}", int.Parse(this.txtMonth2.Text.Trim()));
                str = str + " (  ( IIF (IsNull ({销售订单_客户商品.销售成本}),0 ,{销售订单_客户商品.销售成本} )  ) <> 0 OR ";
                str = str + "  ((IIF (IsNull ({销售订单_客户商品.销售金额}),0 ,{销售订单_客户商品.销售金额}) )-(IIF (IsNull ({销售订单_客户商品.销退金额}),0 ,{销售订单_客户商品.销退金额}))<> 0 ) )  ";
                rd.DataDefinition.RecordSelectionFormula = str;
                rd = this.SetParameters(rd);
                base.Session["reportSource"] = rd;
                base.Response.Redirect(UIUtil.GetCommonPagePath(base.Request) + "/Print/Default.htm");
            }
        }

        /// <summary>
        /// Same flow as DoPrint_Client, on the client-product table and rateclient_CR2.rpt, with an
        /// added inclusive range on the material number from the product-ID boxes.
        /// </summary>
        private void DoPrint_ClientProductID()
        {
            if (!this.HaveClientProductID())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！");
            }
            else
            {
                ReportDocument rd = new ReportDocument();
                rd.Load(Server.MapPath(base.Request.ApplicationPath + @"/SalesOrder/Statistics/rateclient_CR2.rpt"));
                string str = "";
                str = str + string.Format("  ( '{0}' ='{1}' OR ", Escape(this.txtCurrency.Text.Trim()), "");
                str = str + string.Format("   {0} ='{1}') AND ", "{销售订单_客户产品.货币名称}", Escape(this.txtCurrency.Text.Trim()));
                str = str + string.Format(" ( {0} >='{1}') AND ", "{销售订单_客户产品.客户编号}", Escape(this.txtClientID1.Text.Trim()));
                str = str + string.Format(" ( {0} <='{1}') AND ", "{销售订单_客户产品.客户编号}", Escape(this.txtClientID2.Text.Trim()));
                str = str + string.Format(" ( {0} >='{1}') AND ", "{销售订单_客户产品.物料编号}", Escape(this.txtProductID1.Text.Trim()));
                str = str + string.Format(" ( {0} <='{1}') AND ", "{销售订单_客户产品.物料编号}", Escape(this.txtProductID2.Text.Trim()));
                str = str + string.Format(" (( {0} > {1} ) OR ", "{销售订单_客户产品.年}", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()));
                str = str + string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_客户产品.年}", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()), "{销售订单_客户产品.月}", (this.txtMonth1.Text == "") ? 1 : int.Parse(this.txtMonth1.Text.Trim()));
                str = str + string.Format(" (( {0} < {1} ) OR ", "{销售订单_客户产品.年}", int.Parse(this.txtYear2.Text.Trim()));
                str = str + string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_客户产品.年}", int.Parse(this.txtYear2.Text.Trim()), "{销售订单_客户产品.月}", int.Parse(this.txtMonth2.Text.Trim()));
                str = str + " (  ( IIF (IsNull ({销售订单_客户产品.销售成本}),0 ,{销售订单_客户产品.销售成本} )  ) <> 0 OR ";
                str = str + "  ((IIF (IsNull ({销售订单_客户产品.销售金额}),0 ,{销售订单_客户产品.销售金额}) )-(IIF (IsNull ({销售订单_客户产品.销退金额}),0 ,{销售订单_客户产品.销退金额}))<> 0 ) )  ";
                rd.DataDefinition.RecordSelectionFormula = str;
                rd = this.SetParameters(rd);
                base.Session["reportSource"] = rd;
                base.Response.Redirect(UIUtil.GetCommonPagePath(base.Request) + "/Print/Default.htm");
            }
        }

        /// <summary>
        /// Shows and enables the product-class pair. Callers run InEnabledProductIDClass first, so
        /// the product-ID pair is already hidden.
        /// </summary>
        private void EnabledProductClass()
        {
            this.LabProductClass1.Visible = true;
            this.LabProductClass2.Visible = true;
            this.txtProductClass1.Visible = true;
            this.txtProductClass2.Visible = true;
            this.LabProductClass1.Enabled = true;
            this.LabProductClass2.Enabled = true;
            this.txtProductClass1.Enabled = true;
            this.txtProductClass2.Enabled = true;
        }

        /// <summary>
        /// Shows and enables the product-ID pair for mode 1.
        /// </summary>
        private void EnabledProductID()
        {
            this.LabProductID1.Visible = true;
            this.LabProductID2.Visible = true;
            this.txtProductID1.Visible = true;
            this.txtProductID2.Visible = true;
            this.LabProductID1.Enabled = true;
            this.LabProductID2.Enabled = true;
            this.txtProductID1.Enabled = true;
            this.txtProductID2.Enabled = true;
        }

        /// <summary>
        /// Checks that the mode-0 filters match at least one client before any report is built. The
        /// query selects distinct client numbers, joined to the client master table, so only
        /// clients present there count. Its currency, client, period and nonzero clauses mirror the
        /// Crystal formula in SQL form.
        /// </summary>
        private bool HaveClientData()
        {
            string strCommand = "select distinct 销售订单_客户货币.客户编号";
            strCommand = strCommand + "    FROM   销售订单_客户货币,基础信息_客户档案";
            strCommand = strCommand + "    WHERE  (销售订单_客户货币.客户编号=基础信息_客户档案.客户编号) AND";
            strCommand = strCommand + string.Format(" ( 销售订单_客户货币.客户编号 >='{0} ') AND ", Escape(this.txtClientID1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户货币.客户编号 <='{0} ') AND ", Escape(this.txtClientID2.Text.Trim()));
            strCommand = strCommand + string.Format("  ( '{0}' ='{1} ' OR ", Escape(this.txtCurrency.Text.Trim()), "");
            strCommand = strCommand + string.Format("   销售订单_客户货币.货币名称 ='{0} ') AND ", Escape(this.txtCurrency.Text.Trim()));
            strCommand = strCommand + string.Format(" (( 销售订单_客户货币.年 >={0} ) OR ", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户货币.年 ={0} AND 销售订单_客户货币.月 >={1})) AND ", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()), (this.txtMonth1.Text == "") ? 1 : int.Parse(this.txtMonth1.Text.Trim()));
            strCommand = strCommand + string.Format(" (( 销售订单_客户货币.年 <={0} ) OR ", int.Parse(this.txtYear2.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户货币.年 ={0} AND 销售订单_客户货币.月 <={1})) AND ", int.Parse(this.txtYear2.Text.Trim()), int.Parse(this.txtMonth2.Text.Trim()));
            // coalesce turns null into 0, matching the IIF(IsNull(...)) handling in the Crystal
            // formula.
            strCommand = strCommand + " ( coalesce(销售订单_客户货币.销售成本,0) <> 0 OR ";
            strCommand = strCommand + "  coalesce(销售订单_客户货币.销售金额,0)-coalesce(销售订单_客户货币.销退金额,0)<> 0 )  ";
            DBZenberia zenberia = new DBZenberia();
            int num = 0;
            // Any exception is swallowed and num stays 0. A failed query therefore returns false,
            // and the caller shows the no-data alert.
            try
            {
                num = zenberia.ExecuteSelectCommand(strCommand, "销售订单_客户货币");
            }
            catch
            {
            }
            // True only when ExecuteSelectCommand returns 1 or more.
            return (num >= 1);
        }

        /// <summary>
        /// The mode-2 check. Besides the client join, it joins the goods code to the design-class
        /// table, so only codes found there count. It also applies the product-class range.
        /// </summary>
        private bool HaveClientProductClass()
        {
            string strCommand = "select distinct 销售订单_客户商品.客户编号";
            strCommand = strCommand + "    FROM   销售订单_客户商品,基础信息_客户档案,物料档案_设计分类";
            strCommand = strCommand + "    WHERE  (销售订单_客户商品.商品代码=物料档案_设计分类.设计分类) AND";
            strCommand = strCommand + "    (销售订单_客户商品.客户编号=基础信息_客户档案.客户编号) AND";
            strCommand = strCommand + string.Format(" ( 销售订单_客户商品.客户编号 >='{0} ') AND ", Escape(this.txtClientID1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户商品.客户编号 <='{0} ') AND ", Escape(this.txtClientID2.Text.Trim()));
            strCommand = strCommand + string.Format("  ( '{0}' ='{1} ' OR ", Escape(this.txtCurrency.Text.Trim()), "");
            strCommand = strCommand + string.Format("   销售订单_客户商品.货币名称 ='{0} ') AND ", Escape(this.txtCurrency.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户商品.商品代码 >='{0} ') AND ", Escape(this.txtProductClass1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户商品.商品代码 <='{0} ') AND ", Escape(this.txtProductClass2.Text.Trim()));
            strCommand = strCommand + string.Format(" (( 销售订单_客户商品.年 >={0} ) OR ", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户商品.年 ={0} AND 销售订单_客户商品.月 >={1})) AND ", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()), (this.txtMonth1.Text == "") ? 1 : int.Parse(this.txtMonth1.Text.Trim()));
            strCommand = strCommand + string.Format(" (( 销售订单_客户商品.年 <={0} ) OR ", int.Parse(this.txtYear2.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户商品.年 ={0} AND 销售订单_客户商品.月 <={1})) AND ", int.Parse(this.txtYear2.Text.Trim()), int.Parse(this.txtMonth2.Text.Trim()));
            strCommand = strCommand + " ( coalesce(销售订单_客户商品.销售成本,0) <> 0 OR ";
            strCommand = strCommand + "  coalesce(销售订单_客户商品.销售金额,0)-coalesce(销售订单_客户商品.销退金额,0)<> 0 )  ";
            DBZenberia zenberia = new DBZenberia();
            int num = 0;
            try
            {
                // The second argument names the result table; the code uses only the returned
                // number.
                num = zenberia.ExecuteSelectCommand(strCommand, "销售订单_客户商品1");
            }
            catch
            {
            }
            return (num >= 1);
        }

        /// <summary>
        /// The mode-1 check. It joins the material number to the material master table as well as
        /// to the client table, and it applies the product-ID range.
        /// </summary>
        private bool HaveClientProductID()
        {
            string strCommand = "select distinct 销售订单_客户产品.客户编号";
            strCommand = strCommand + "    FROM   销售订单_客户产品,物料档案_基本档案,基础信息_客户档案";
            strCommand = strCommand + "    WHERE  (销售订单_客户产品.物料编号=物料档案_基本档案.物料编号) AND";
            strCommand = strCommand + "    (销售订单_客户产品.客户编号=基础信息_客户档案.客户编号) AND";
            strCommand = strCommand + string.Format(" ( 销售订单_客户产品.客户编号 >='{0} ') AND ", Escape(this.txtClientID1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户产品.客户编号 <='{0} ') AND ", Escape(this.txtClientID2.Text.Trim()));
            strCommand = strCommand + string.Format("  ( '{0}' ='{1} ' OR ", Escape(this.txtCurrency.Text.Trim()), "");
            strCommand = strCommand + string.Format("   销售订单_客户产品.货币名称 ='{0} ') AND ", Escape(this.txtCurrency.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户产品.物料编号 >='{0} ') AND ", Escape(this.txtProductID1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户产品.物料编号 <='{0} ') AND ", Escape(this.txtProductID2.Text.Trim()));
            strCommand = strCommand + string.Format(" (( 销售订单_客户产品.年 >={0} ) OR ", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户产品.年 ={0} AND 销售订单_客户产品.月 >={1})) AND ", (this.txtYear1.Text == "") ? 0x76c : int.Parse(this.txtYear1.Text.Trim()), (this.txtMonth1.Text == "") ? 1 : int.Parse(this.txtMonth1.Text.Trim()));
            strCommand = strCommand + string.Format(" (( 销售订单_客户产品.年 <={0} ) OR ", int.Parse(this.txtYear2.Text.Trim()));
            strCommand = strCommand + string.Format(" ( 销售订单_客户产品.年 ={0} AND 销售订单_客户产品.月 <={1})) AND ", int.Parse(this.txtYear2.Text.Trim()), int.Parse(this.txtMonth2.Text.Trim()));
            strCommand = strCommand + " ( coalesce(销售订单_客户产品.销售成本,0) <> 0 OR ";
            strCommand = strCommand + "  coalesce(销售订单_客户产品.销售金额,0)-coalesce(销售订单_客户产品.销退金额,0)<> 0 )  ";
            DBZenberia zenberia = new DBZenberia();
            int num = 0;
            try
            {
                num = zenberia.ExecuteSelectCommand(strCommand, "销售订单_客户产品");
            }
            catch
            {
            }
            return (num >= 1);
        }

        /// <summary>
        /// Hides and disables both product-ID and product-class labels and boxes. This is the
        /// common baseline that each mode's layout starts from.
        /// </summary>
        private void InEnabledProductIDClass()
        {
            this.LabProductClass1.Visible = false;
            this.LabProductClass2.Visible = false;
            this.LabProductID1.Visible = false;
            this.LabProductID2.Visible = false;
            this.txtProductClass1.Visible = false;
            this.txtProductClass2.Visible = false;
            this.txtProductID1.Visible = false;
            this.txtProductID2.Visible = false;
            this.LabProductClass1.Enabled = false;
            this.LabProductClass2.Enabled = false;
            this.LabProductID1.Enabled = false;
            this.LabProductID2.Enabled = false;
            this.txtProductClass1.Enabled = false;
            this.txtProductClass2.Enabled = false;
            this.txtProductID1.Enabled = false;
            this.txtProductID2.Enabled = false;
        }

        /// <summary>
        /// Requires the end-of-range fields, and checks the start year and month format when they
        /// are not blank. The start fields may be blank: the client and
        /// product start bounds then compare against an empty string, and the start year and month
        /// fall back to defaults when the filters are built. The product-ID and product-class end
        /// checks do not trim, so a value of only spaces passes here.
        /// </summary>
        private bool InspectData()
        {
            if (this.txtClientID2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束客户编号不能为空！");
                JSUtil.Focus(this, "document.all.txtClientID2");
                return false;
            }
            // Only the active mode's product end field is required. Mode 0 checks neither pair.
            if (this.ddlPrint.SelectedIndex == 1)
            {
                if (this.txtProductID2.Text == "")
                {
                    JSUtil.Alert(this, "结束产品编号不能为空！");
                    JSUtil.Focus(this, "document.all.txtProductID2");
                    return false;
                }
            }
            else if ((this.ddlPrint.SelectedIndex == 2) && (this.txtProductClass2.Text == ""))
            {
                JSUtil.Alert(this, "结束产品类别不能为空！");
                JSUtil.Focus(this, "document.all.txtProductClass2");
                return false;
            }
            if (this.txtYear2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束年份不能为空！");
                JSUtil.Focus(this, "document.all.txtYear2");
                return false;
            }
            // Checks the year and month format only after the empty check. The int.Parse calls on
            // txtYear2 and txtMonth2 in the filter builders depend on these checks having passed.
            // A given start year and month are checked the same way further down.
            if (!IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "年份输入错误！");
                JAUtil.Select(this, "document.all.txtYear2");
                return false;
            }
            if (this.txtMonth2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束月份不能为空！");
                JSUtil.Focus(this, "document.all.txtMonth2");
                return false;
            }
            if (!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "月份输入错误！");
                JAUtil.Select(this, "document.all.txtMonth2");
                return false;
            }
            if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
            {
                JSUtil.Alert(this,"年份输入错误！");
                JAUtil.Select(this,"document.all.txtYear1");
                return false;
            }
            if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
            {
                JSUtil.Alert(this,"月份输入错误！");
                JAUtil.Select(this,"document.all.txtMonth1");
                return false;
            }
            return true;
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit because base.OnInit raises Init. If the
        /// order were swapped, rateclient_main_Init would not be attached in time to run for this
        /// request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// The lookup result is copied into its textbox first, so a print started by the Enter key
        /// reads the filled-in value.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            this.Text_OnDlbClick();
            if (base.Request.QueryString["Event"] == "OnEnterPress")
            {
                // Points the client-side form action at the page without its query string. Later
                // posts therefore do not repeat the Event or clickedid values.
                JSUtil.ExecuteBlock(this, "rateclient_main.action=\"rateclient_main.aspx\"");
                this.DealWithPrint();
            }
        }

        /// <summary>
        /// Fills two report parameters and returns the same document. 打印者 gets the position name of
        /// the logged-in user, and 打印范围 gets a caption of the entered ranges.
        /// </summary>
        private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
        {
            ParameterValues currentParameterValues = new ParameterValues();
            ParameterDiscreteValue discreteVal = new ParameterDiscreteValue();
            // The subquery maps the account in Session["uid"] to its position number. If several
            // names come back, only the first row's first column is used; when none match, the
            // value is an empty string.
            string strCommand = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Escape(base.Session["uid"].ToString()) + "')";
            DBZenberia zenberia = new DBZenberia();
            if (zenberia.ExecuteSelectCommand(strCommand, "基础信息_岗位编号") > 0)
            {
                discreteVal.Value = zenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
            }
            else
            {
                discreteVal.Value = "";
            }
            currentParameterValues.Add(discreteVal);
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(currentParameterValues);
            // The same ParameterValues collection is reused and cleared before the caption is
            // added. A fresh discrete value is needed so the first parameter's value is not
            // changed.
            discreteVal = new ParameterDiscreteValue();
            object[] scope;
            switch (this.ddlPrint.SelectedIndex)
            {
                case 0:
                    // The caption uses the raw box texts, so a blank start year shows empty
                    // instead of 0x76c. For example, clients A001–A999, period 2003/5–2004/2 and a
                    // blank currency give "[客户编号： A001--A999][年/月： 2003/5--2004/2][币别： ALL]".
                    scope = new object[] { "[客户编号： ", this.txtClientID1.Text, "--", this.txtClientID2.Text, "][年/月： ", this.txtYear1.Text, "/", this.txtMonth1.Text, "--", this.txtYear2.Text, "/", this.txtMonth2.Text, "][币别： ", (this.txtCurrency.Text == "") ? "ALL" : this.txtCurrency.Text, "]" };
                    discreteVal.Value = string.Concat(scope);
                    break;

                case 1:
                    scope = new object[] { "[产品编号： ", this.txtProductID1.Text, "--", this.txtProductID2.Text, "][客户编号： ", this.txtClientID1.Text, "--", this.txtClientID2.Text, "][年/月： ", this.txtYear1.Text, "/", this.txtMonth1.Text, "--", this.txtYear2.Text, "/", this.txtMonth2.Text, "][币别： ", (this.txtCurrency.Text == "") ? "ALL" : this.txtCurrency.Text, "]" };
                    discreteVal.Value = string.Concat(scope);
                    break;

                case 2:
                    scope = new object[] { "[产品类别： ", this.txtProductClass1.Text, "--", this.txtProductClass2.Text, "][客户编号： ", this.txtClientID1.Text, "--", this.txtClientID2.Text, "][年/月： ", this.txtYear1.Text, "/", this.txtMonth1.Text, "--", this.txtYear2.Text, "/", this.txtMonth2.Text, "][币别： ", (this.txtCurrency.Text == "") ? "ALL" : this.txtCurrency.Text, "]" };
                    discreteVal.Value = string.Concat(scope);
                    break;
            }
            currentParameterValues.Clear();
            currentParameterValues.Add(discreteVal);
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(currentParameterValues);
            return source;
        }

        /// <summary>
        /// Wires the toolbar, the mode dropdown and the page Load and Init events to their
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.ddlPrint.SelectedIndexChanged += new EventHandler(this.ddlPrint_SelectedIndexChanged);
            base.Load += new EventHandler(this.Page_Load);
            base.Init += new EventHandler(this.rateclient_main_Init);
        }

        /// <summary>
        /// Runs on every request. It adds OnDblClick attributes that call the named client-side
        /// functions on each lookup field. It then sets the mode-0 layout, with product-ID fields
        /// visible but disabled and class fields hidden.
        /// </summary>
        private void rateclient_main_Init(object sender, EventArgs e)
        {
            this.txtClientID1.Attributes.Add("OnDblClick", "DblClickClientID()");
            this.txtClientID2.Attributes.Add("OnDblClick", "DblClickClientID()");
            this.txtProductID1.Attributes.Add("OnDblClick", "DblClickProductID()");
            this.txtProductID2.Attributes.Add("OnDblClick", "DblClickProductID()");
            this.txtProductClass1.Attributes.Add("OnDblClick", "DblClickProductClass()");
            this.txtProductClass2.Attributes.Add("OnDblClick", "DblClickProductClass()");
            this.txtCurrency.Attributes.Add("OnDblClick", "DblClickCurrency()");
            this.InEnabledProductIDClass();
            this.VisibleProductID();
        }

        /// <summary>
        /// Acts only when clickedid is in the query string. Each of the four session keys that
        /// holds a value is written into the textbox with that ID and then cleared, so the value is
        /// applied once. When several are set they overwrite one another, and ClassID, written
        /// last, wins.
        /// </summary>
        private void Text_OnDlbClick()
        {
            if (base.Request.QueryString["clickedid"] != null)
            {
                if (base.Session["ClientID"] != null)
                {
                    ((TextBox) this.Page.FindControl(base.Request.QueryString["clickedid"].ToString())).Text = base.Session["ClientID"].ToString().Trim();
                    base.Session["ClientID"] = null;
                }
                if (base.Session["Currency"] != null)
                {
                    ((TextBox) this.Page.FindControl(base.Request.QueryString["clickedid"].ToString())).Text = base.Session["Currency"].ToString().Trim();
                    base.Session["Currency"] = null;
                }
                if (base.Session["BomID"] != null)
                {
                    ((TextBox) this.Page.FindControl(base.Request.QueryString["clickedid"].ToString())).Text = base.Session["BomID"].ToString().Trim();
                    base.Session["BomID"] = null;
                }
                if (base.Session["ClassID"] != null)
                {
                    ((TextBox) this.Page.FindControl(base.Request.QueryString["clickedid"].ToString())).Text = base.Session["ClassID"].ToString().Trim();
                    base.Session["ClassID"] = null;
                }
                JSUtil.ExecuteBlock(this, "rateclient_main.action=\"rateclient_main.aspx\"");
            }
        }

        /// <summary>
        /// Buttons are told apart by the text of sender.ToString(), in the form "ToolbarButton - "
        /// plus the button ID. Any other button does nothing.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnOK")
            {
                this.DealWithPrint();
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in order: a static page under the application's help folder,
                // then a help entry known to the database, then an alert with message 0x578 from
                // ZenberiaDataBase.Info.
                if (System.IO.File.Exists(base.Server.MapPath(base.Request.ApplicationPath) + "\\help\\SalesOrder\\Statistics\\rateclient.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/help/SalesOrder/Statistics/rateclient.htm", 250);
                }
                else if (DBUtil.IsHelpExists("SalesOrder/Statistics/rateclient.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/rateclient.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, new ZenberiaDataBase().Info(0x578));
                }
            }
        }

        /// <summary>
        /// Sets only Visible, not Enabled. After InEnabledProductIDClass the product-ID fields
        /// therefore appear but stay disabled.
        /// </summary>
        private void VisibleProductID()
        {
            this.LabProductID1.Visible = true;
            this.LabProductID2.Visible = true;
            this.txtProductID1.Visible = true;
            this.txtProductID2.Visible = true;
        }
    }
}
