/*
 * Collects area, product, product-class, salesperson and year/month ranges, then prints one of
 * four Crystal Reports chosen by the drop-down. Printing runs in a fixed order: InspectData
 * validates the input, a Have… method runs an SQL count with the same filters, the matching .rpt
 * file is loaded, and a record selection formula is built from the ranges. SetParameters then
 * fills the printer and range captions, the report is stored in Session["reportSource"], and the
 * browser is redirected to the common print page. Lookup values reach the text boxes through
 * session keys when the page reloads with a clickedid query value.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine; 

namespace brametra.SalesOrder.Statistics
{
    /// <summary>
    /// One page class serves all four reports. The drop-down index decides which optional range
    /// pair is shown, validated, filtered and captioned.
    /// </summary>
    public class ratearea_main : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtAreaID2;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.Label Label12;
        protected System.Web.UI.WebControls.TextBox txtAreaID1;
        protected System.Web.UI.WebControls.Label Label8;
        /// <summary>
        /// Each button is recognised by comparing sender.ToString() with a fixed text in
        /// Toolbar1_ButtonClick.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label LabProductID1;
        protected System.Web.UI.WebControls.Label LabProductID2;
        protected System.Web.UI.WebControls.TextBox txtProductID1;
        protected System.Web.UI.WebControls.TextBox txtProductID2;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
        /// <summary>
        /// The year and month boxes ending in 1 are optional and default to 1900 and 1 in the
        /// filters. The ones ending in 2 are required and parsed with no default.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtYear1;
        protected System.Web.UI.WebControls.TextBox txtYear2;
        protected System.Web.UI.WebControls.TextBox txtMonth2;
        protected System.Web.UI.WebControls.TextBox txtMonth1;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label Label10;
        /// <summary>
        /// Indexes 0 to 3 choose the report. The same indexes are switched on in DealWithPrint,
        /// SetParameters, InspectData and ddlPrint_SelectedIndexChanged, so a change to the item
        /// order must be made in all four.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlPrint;
        protected System.Web.UI.WebControls.Label LabProductClass1;
        protected System.Web.UI.WebControls.Label LabProductClass2;
        protected System.Web.UI.WebControls.TextBox txtProductClass1;
        protected System.Web.UI.WebControls.TextBox txtProductClass2;
        protected System.Web.UI.WebControls.Label LabSalesID1;
        protected System.Web.UI.WebControls.TextBox txtSalesID1;
        protected System.Web.UI.WebControls.Label LabSalesID2;
        protected System.Web.UI.WebControls.TextBox txtSalesID2;

        /// <summary>
        /// Runs on every request, postbacks included. Pending lookup values are applied to the text
        /// boxes first, so a print started on the same request already sees them.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Text_OnDlbClick();
            if (Request.QueryString["Event"] == "OnEnterPress")
            {                        
               // Points the form back at the bare page address, so later posts from the browser do
               // not carry Event=OnEnterPress again.
               JSUtil.ExecuteBlock(this, "ratearea_main.action=\"ratearea_main.aspx\""); 
               DealWithPrint();	
            }      			
        }
        /// <summary>
        /// When a clickedid query value is present, copies any waiting lookup value into the
        /// TextBox with that ID. Each key is cleared after use so its value is applied once. If
        /// several keys are set, each one overwrites the last, so ClassID wins. The ID must name a
        /// TextBox on this page for the cast and the Text assignment to work.
        /// </summary>
        private void Text_OnDlbClick()
        {	
            if (Request.QueryString["clickedid"]!=null)
            {
                if (Session["AreaID"]!=null)
                {
                    ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["AreaID"].ToString().Trim(); 
                    Session["AreaID"]=null;
                }
                if (Session["PersonnalID"]!=null)
                {
                    ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["PersonnalID"].ToString().Trim(); 
                    Session["PersonnalID"]=null;
                }
                if (Session["BomID"]!=null)
                {
                    ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["BomID"].ToString().Trim(); 
                    Session["BomID"]=null;
                }
                if (Session["ClassID"]!=null)
                {
                    ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["ClassID"].ToString().Trim(); 
                    Session["ClassID"]=null;
                }
                // Resets the form's post address so the clickedid query value is not sent again on
                // the next post.
                JSUtil.ExecuteBlock(this, "ratearea_main.action=\"ratearea_main.aspx\""); 
            }   
        }
        /// <summary>
        /// Shared print entry point for the Enter-key path in Page_Load and the OK toolbar button.
        /// An index outside 0 to 3 falls through the switch and prints nothing.
        /// </summary>
        private void DealWithPrint()
        {
            // Validation has to come first. The report builders call int.Parse on txtYear2 and
            // txtMonth2, and InspectData is what guarantees those fields are filled in and
            // checked.
            if (!InspectData()) return;
            switch (ddlPrint.SelectedIndex)
            {
                case 0://地区统计表 
                    DoPrint_Area(); 
                    break;
                case 1://地区产品统计表
                    DoPrint_AreaProductID();
                    break;
                case 2://地区产品类统计表
                    DoPrint_AreaProductClass();
                    break;
                case 3://地区业务员统计表									
                    DoPrint_AreaSales();
                    break;
            } 
        }
        /// <summary>
        /// Area report: checks for data, loads ratearea_CR1.rpt, and filters 销售订单_地区分析 by area
        /// range, period and a non-zero amount test.
        /// </summary>
        private void DoPrint_Area()//地区统计表
        {
            // When no rows match, only an alert is shown. No report is loaded and there is no
            // redirect, so the user stays on the form.
            if (!HaveAreaData())
            {
                JSUtil.Alert(this,"查询条件内无数据可供打印！！");
                return  ;
            }
            ReportDocument crReportDocument = new ReportDocument();
            // The report path is the application root plus a fixed relative path, mapped to a
            // physical file by Server.MapPath.
            crReportDocument.Load(Server.MapPath(this.Request.ApplicationPath 
                            +"/SalesOrder/Statistics/ratearea_CR1.rpt"));
            //设定查询条件的参数。
            string s="";
            // Area codes are compared as strings inside single-quoted formula literals, and
            // FormulaText doubles any quote in the input. An empty start code gives >= '', which
            // leaves the lower bound open.
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区分析.地区编号}",FormulaText(txtAreaID1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区分析.地区编号}",FormulaText(txtAreaID2.Text.Trim()));
            // The start of the period is the test "year > Y1, or year = Y1 and month >= M1". For
            // example, Y1=2020 and M1=3 keep 2021/01 and 2020/03 but drop 2020/02. Empty fields
            // become 1900 and 1.
            s+=string.Format(" (( {0} > {1} ) OR ","{销售订单_地区分析.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));        
            s+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_地区分析.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),"{销售订单_地区分析.月}",
                             (txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));       
            // The end of the period mirrors the start: "year < Y2, or year = Y2 and month <= M2".
            // With Y2=2021 and M2=6, 2021/06 is kept and 2021/07 is dropped.
            s+=string.Format(" (( {0} < {1} ) OR ","{销售订单_地区分析.年}",int.Parse(txtYear2.Text.Trim()) );            
            s+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_地区分析.年}",
                             int.Parse(txtYear2.Text.Trim()),"{销售订单_地区分析.月}",int.Parse(txtMonth2.Text.Trim()) );            
            // Keeps a row only if its cost is non-zero or its sales minus returns is non-zero. IIF
            // with IsNull treats missing amounts as 0. For example, sales 100, returns 100 and
            // cost 0 give 0 and 0, so the row is excluded.
            s+=" (  ( IIF (IsNull ({销售订单_地区分析.销售成本}),0 ,{销售订单_地区分析.销售成本} )  ) <> 0 OR ";
            s+= "  ((IIF (IsNull ({销售订单_地区分析.销售金额}),0 ,{销售订单_地区分析.销售金额}) )-(IIF (IsNull ({销售订单_地区分析.销退金额}),0 ,{销售订单_地区分析.销退金额}))<> 0 ) )  ";
            // Every clause before this one ends in AND, and the last clause has none, so the
            // formula is a single conjunction that the report engine applies to the records.
            crReportDocument.DataDefinition.RecordSelectionFormula=s;
            // The loaded .rpt must define the 打印者 and 打印范围 parameters that SetParameters sets by
            // name.
            crReportDocument = this.SetParameters(crReportDocument);
            // The report object travels to the print page only through this session key.
            // Response.Redirect ends the current response by default, so nothing after it runs.
            Session["reportSource"] = crReportDocument;
            Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
        }
        /// <summary>
        /// Area-product report: same steps as the area report, using ratearea_CR2.rpt and 销售订单_地区产品
        /// with an extra 物料编号 range.
        /// </summary>
        private void DoPrint_AreaProductID()//地区产品统计表
        {
            if (!HaveAreaProductID())
            {
                JSUtil.Alert(this,"查询条件内无数据可供打印！");
                return  ;
            }
            ReportDocument crReportDocument = new ReportDocument();
            crReportDocument.Load(Server.MapPath(this.Request.ApplicationPath 
                +"/SalesOrder/Statistics/ratearea_CR2.rpt"));
            //设定查询条件的参数。
            string s="";
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区产品.地区编号}",FormulaText(txtAreaID1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区产品.地区编号}",FormulaText(txtAreaID2.Text.Trim()));
            // The product code range is a string comparison like the area range. InspectData
            // requires the end code for this report, but the start code may be empty.
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区产品.物料编号}",FormulaText(txtProductID1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区产品.物料编号}",FormulaText(txtProductID2.Text.Trim()));
            s+=string.Format(" (( {0} > {1} ) OR ","{销售订单_地区产品.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));        
            s+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_地区产品.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),"{销售订单_地区产品.月}",
                             (txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));       
            s+=string.Format(" (( {0} < {1} ) OR ","{销售订单_地区产品.年}",int.Parse(txtYear2.Text.Trim()) );            
            s+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_地区产品.年}",
                             int.Parse(txtYear2.Text.Trim()),"{销售订单_地区产品.月}",int.Parse(txtMonth2.Text.Trim()) );            
            // Same non-zero cost or net sales test as in the area report, on this report's table.
            s+=" (  ( IIF (IsNull ({销售订单_地区产品.销售成本}),0 ,{销售订单_地区产品.销售成本} )  ) <> 0 OR ";
            s+= "  ((IIF (IsNull ({销售订单_地区产品.销售金额}),0 ,{销售订单_地区产品.销售金额}) )-(IIF (IsNull ({销售订单_地区产品.销退金额}),0 ,{销售订单_地区产品.销退金额}))<> 0 ) )  ";
            crReportDocument.DataDefinition.RecordSelectionFormula=s;
            crReportDocument = this.SetParameters(crReportDocument);
            Session["reportSource"] = crReportDocument;
            Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
        }
        /// <summary>
        /// Area-product-class report: ratearea_CR3.rpt on 销售订单_地区商品, with the extra range on 商品代码
        /// taken from the product class boxes.
        /// </summary>
        private void DoPrint_AreaProductClass()//地区产品类统计表
        {
            if (!HaveAreaProductClass())
            {
                JSUtil.Alert(this,"查询条件内无数据可供打印！");
                return  ;
            }
            ReportDocument crReportDocument = new ReportDocument();
            crReportDocument.Load(Server.MapPath(this.Request.ApplicationPath 
            +"/SalesOrder/Statistics/ratearea_CR3.rpt"));
            //设定查询条件的参数。
            string s="";
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区商品.地区编号}",FormulaText(txtAreaID1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区商品.地区编号}",FormulaText(txtAreaID2.Text.Trim()));
            // The class range uses the same string comparison. The end class is required by
            // InspectData when index 2 is selected.
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区商品.商品代码}",FormulaText(txtProductClass1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区商品.商品代码}",FormulaText(txtProductClass2.Text.Trim()));
            s+=string.Format(" (( {0} > {1} ) OR ","{销售订单_地区商品.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));        
            s+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_地区商品.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),"{销售订单_地区商品.月}",
                             (txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));        
            s+=string.Format(" (( {0} < {1} ) OR ","{销售订单_地区商品.年}",int.Parse(txtYear2.Text.Trim()) );            
            s+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_地区商品.年}",
                             int.Parse(txtYear2.Text.Trim()),"{销售订单_地区商品.月}",int.Parse(txtMonth2.Text.Trim()) );            
            // Same non-zero amount test, here on the 销售订单_地区商品 fields.
            s+=" (  ( IIF (IsNull ({销售订单_地区商品.销售成本}),0 ,{销售订单_地区商品.销售成本} )  ) <> 0 OR ";
            s+= "  ((IIF (IsNull ({销售订单_地区商品.销售金额}),0 ,{销售订单_地区商品.销售金额}) )-(IIF (IsNull ({销售订单_地区商品.销退金额}),0 ,{销售订单_地区商品.销退金额}))<> 0 ) )  ";
            crReportDocument.DataDefinition.RecordSelectionFormula=s;
            crReportDocument = this.SetParameters(crReportDocument);
            Session["reportSource"] = crReportDocument;
            Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
        }
        /// <summary>
        /// Area-salesperson report: ratearea_CR4.rpt on 销售订单_地区人员, with the extra range on 销售员.
        /// </summary>
        private void DoPrint_AreaSales()//地区业务员统计表
        {
            if (!HaveAreaSales())
            {
                JSUtil.Alert(this,"查询条件内无数据可供打印！");
                return  ;
            }
            ReportDocument crReportDocument = new ReportDocument();
            crReportDocument.Load(Server.MapPath(this.Request.ApplicationPath 
                                +"/SalesOrder/Statistics/ratearea_CR4.rpt"));
            //设定查询条件的参数。
            string s="";
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区人员.地区编号}",FormulaText(txtAreaID1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区人员.地区编号}",FormulaText(txtAreaID2.Text.Trim()));
            // The salesperson bounds use the same string comparison. The end value is required for
            // index 3.
            s+=string.Format(" ( {0} >='{1}') AND ","{销售订单_地区人员.销售员}",FormulaText(txtSalesID1.Text.Trim()));
            s+=string.Format(" ( {0} <='{1}') AND ","{销售订单_地区人员.销售员}",FormulaText(txtSalesID2.Text.Trim()));
            s+=string.Format(" (( {0} > {1} ) OR ","{销售订单_地区人员.年}",
                (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));        
            s+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_地区人员.年}",
                             (txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),"{销售订单_地区人员.月}",
                              (txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));       
            s+=string.Format(" (( {0} < {1} ) OR ","{销售订单_地区人员.年}",int.Parse(txtYear2.Text.Trim()) );            
            s+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_地区人员.年}",
                             int.Parse(txtYear2.Text.Trim()),"{销售订单_地区人员.月}",int.Parse(txtMonth2.Text.Trim()) );            
            // Same non-zero amount test, on the salesperson table's fields.
            s+=" (  ( IIF (IsNull ({销售订单_地区人员.销售成本}),0 ,{销售订单_地区人员.销售成本} )  ) <> 0 OR ";
            s+= "  ((IIF (IsNull ({销售订单_地区人员.销售金额}),0 ,{销售订单_地区人员.销售金额}) )-(IIF (IsNull ({销售订单_地区人员.销退金额}),0 ,{销售订单_地区人员.销退金额}))<> 0 ) )  ";
            crReportDocument.DataDefinition.RecordSelectionFormula=s;
            crReportDocument = this.SetParameters(crReportDocument);
            Session["reportSource"] = crReportDocument;
            Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
        }
        /// <summary>
        /// Doubles single quotes so a value stays inside an SQL string literal. For example, A'B
        /// becomes A''B.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }
        /// <summary>
        /// Escapes the same way as SqlText but is used for Crystal formula string literals, which
        /// also use doubled quotes.
        /// </summary>
        private static string FormulaText(string value)
        {
            return value.Replace("'", "''");
        }
        /// <summary>
        /// Counts distinct area codes that match the print filters, joined to 基础信息_地区分类. An area
        /// missing from that table therefore finds no data. The year bounds here use &gt;= and
        /// &lt;= where the report formula uses &gt; and &lt;; both ranges include the months named
        /// by the start and end values.
        /// </summary>
        private bool HaveAreaData()	
        {				
            string where="select distinct 销售订单_地区分析.地区编号";
            where+="    FROM   销售订单_地区分析,基础信息_地区分类";
            where+="    WHERE  (销售订单_地区分析.地区编号=基础信息_地区分类.分类编号) AND";
            where+=string.Format(" ( 销售订单_地区分析.地区编号 >='{0} ') AND ",SqlText(txtAreaID1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区分析.地区编号 <='{0} ') AND ",SqlText(txtAreaID2.Text.Trim()));
            where+=string.Format(" (( 销售订单_地区分析.年 >={0} ) OR ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));	    
            where+=string.Format(" ( 销售订单_地区分析.年 ={0} AND 销售订单_地区分析.月 >={1})) AND ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),(txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));
            where+=string.Format(" (( 销售订单_地区分析.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()) );            
            where+=string.Format(" ( 销售订单_地区分析.年 ={0} AND 销售订单_地区分析.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()) );            
            where+=" ( coalesce(销售订单_地区分析.销售成本,0) <> 0 OR ";
            where+= "  coalesce(销售订单_地区分析.销售金额,0)-coalesce(销售订单_地区分析.销退金额,0)<> 0 )  ";      

            // ExecuteSelectCommand's return value is used as a row count.
            DBZenberia dbZenberia = new DBZenberia();
            int i=0;
            // Any exception is swallowed and leaves i at 0, so a failing query is reported to the
            // user as "no data".
            try 
            {
                i=dbZenberia.ExecuteSelectCommand(where,"销售订单_地区分析");
            }
            catch
            {	
            }
            // Returns true as soon as one matching row exists, so one row is enough to allow
            // printing.
            if (i < 1)
            {
                return false;
            }
            return true ;
        }	
        /// <summary>
        /// Same as HaveAreaData for the product report. It also joins 物料档案_基本档案 on 物料编号, so only
        /// products present in that table count.
        /// </summary>
        private bool HaveAreaProductID()
        {				
            string where="select distinct 销售订单_地区产品.地区编号";
            where+="    FROM   销售订单_地区产品,物料档案_基本档案,基础信息_地区分类";
            where+="    WHERE  (销售订单_地区产品.物料编号=物料档案_基本档案.物料编号) AND";
            where+="    (销售订单_地区产品.地区编号=基础信息_地区分类.分类编号) AND";
            where+=string.Format(" ( 销售订单_地区产品.地区编号 >='{0} ') AND ",SqlText(txtAreaID1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区产品.地区编号 <='{0} ') AND ",SqlText(txtAreaID2.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区产品.物料编号 >='{0} ') AND ",SqlText(txtProductID1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区产品.物料编号 <='{0} ') AND ",SqlText(txtProductID2.Text.Trim()));
            where+=string.Format(" (( 销售订单_地区产品.年 >={0} ) OR ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim())));	    
            where+=string.Format(" ( 销售订单_地区产品.年 ={0} AND 销售订单_地区产品.月 >={1})) AND ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),(txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));
            where+=string.Format(" (( 销售订单_地区产品.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()) );            
            where+=string.Format(" ( 销售订单_地区产品.年 ={0} AND 销售订单_地区产品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));            
            where+=" ( coalesce(销售订单_地区产品.销售成本,0) <> 0 OR ";
            where+= "  coalesce(销售订单_地区产品.销售金额,0)-coalesce(销售订单_地区产品.销退金额,0)<> 0 )  ";      

            DBZenberia dbZenberia = new DBZenberia();
            int i=0;
            try 
            {
                // Only the returned count is used. The second argument names the result table.
                i=dbZenberia.ExecuteSelectCommand(where,"销售订单_地区产品");
            }
            catch
            {	
            }
            if (i < 1)
            {
                return false;
            }
            return true ;
        }		
        /// <summary>
        /// Existence check for the product class report. It joins 物料档案_设计分类 on 设计分类 = 商品代码 and the
        /// area table, and uses the class range from the form.
        /// </summary>
        private bool HaveAreaProductClass()
        {				
            string where="select distinct 销售订单_地区商品.地区编号";
            where+="    FROM   销售订单_地区商品,基础信息_地区分类,物料档案_设计分类";
            where+="    WHERE  (销售订单_地区商品.商品代码=物料档案_设计分类.设计分类) AND";
            where+="    (销售订单_地区商品.地区编号=基础信息_地区分类.分类编号) AND";
            where+=string.Format(" ( 销售订单_地区商品.地区编号 >='{0} ') AND ",SqlText(txtAreaID1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区商品.地区编号 <='{0} ') AND ",SqlText(txtAreaID2.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区商品.商品代码 >='{0} ') AND ",SqlText(txtProductClass1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区商品.商品代码 <='{0} ') AND ",SqlText(txtProductClass2.Text.Trim()));
            where+=string.Format(" (( 销售订单_地区商品.年 >={0} ) OR ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));	    
            where+=string.Format(" ( 销售订单_地区商品.年 ={0} AND 销售订单_地区商品.月 >={1})) AND ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim())),(txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));
            where+=string.Format(" (( 销售订单_地区商品.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()) );            
            where+=string.Format(" ( 销售订单_地区商品.年 ={0} AND 销售订单_地区商品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()) );            
            where+=" ( coalesce(销售订单_地区商品.销售成本,0) <> 0 OR ";
            where+= "  coalesce(销售订单_地区商品.销售金额,0)-coalesce(销售订单_地区商品.销退金额,0)<> 0 )  ";      

            DBZenberia dbZenberia = new DBZenberia();
            int i=0;
            try 
            {
                i=dbZenberia.ExecuteSelectCommand(where,"销售订单_地区商品");
            }
            catch
            {	
            }
            if (i < 1)
            {
                return false;
            }
            return true ;
        }
        /// <summary>
        /// Existence check for the salesperson report. It joins 基础信息_员工编号 on 其它编号 = 销售员, so only
        /// salespeople found there count.
        /// </summary>
        private bool HaveAreaSales()
        {				
            string where="select distinct 销售订单_地区人员.地区编号";
            where+="    FROM   销售订单_地区人员,基础信息_地区分类,基础信息_员工编号";
            where+="    WHERE  (销售订单_地区人员.销售员=基础信息_员工编号.其它编号) AND";
            where+="    (销售订单_地区人员.地区编号=基础信息_地区分类.分类编号) AND";
            where+=string.Format(" ( 销售订单_地区人员.地区编号 >='{0} ') AND ",SqlText(txtAreaID1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区人员.地区编号 <='{0} ') AND ",SqlText(txtAreaID2.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区人员.销售员 >='{0} ') AND ",SqlText(txtSalesID1.Text.Trim()));
            where+=string.Format(" ( 销售订单_地区人员.销售员 <='{0} ') AND ",SqlText(txtSalesID2.Text.Trim()));
            where+=string.Format(" (( 销售订单_地区人员.年 >={0} ) OR ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ));	    
            where+=string.Format(" ( 销售订单_地区人员.年 ={0} AND 销售订单_地区人员.月 >={1})) AND ",(txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()) ),(txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()) ));
            where+=string.Format(" (( 销售订单_地区人员.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()) );            
            where+=string.Format(" ( 销售订单_地区人员.年 ={0} AND 销售订单_地区人员.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()) );            
            where+=" ( coalesce(销售订单_地区人员.销售成本,0) <> 0 OR ";
            where+= "  coalesce(销售订单_地区人员.销售金额,0)-coalesce(销售订单_地区人员.销退金额,0)<> 0 )  ";      

            DBZenberia dbZenberia = new DBZenberia();
            int i=0;
            try 
            {
                // Only the count is read afterwards, so the result table name given here is not
                // looked up anywhere.
                i=dbZenberia.ExecuteSelectCommand(where,"销售订单_地区人员1");
            }
            catch
            {	
            }
            if (i < 1)
            {
                return false;
            }
            return true ;
        }        
        /// <summary>
        /// Sets the two report parameters. 打印者 gets the job name of the logged-in user, and 打印范围
        /// gets a caption of the ranges entered. The same document is returned.
        /// </summary>
        private ReportDocument SetParameters(ReportDocument source)
        {
            CrystalDecisions.Shared.ParameterValues pvs = new CrystalDecisions.Shared.ParameterValues();
                        
            CrystalDecisions.Shared.ParameterDiscreteValue pdVal_2 = new CrystalDecisions.Shared.ParameterDiscreteValue();
            // Resolves the Session["uid"] account to its job code, then to the job name.
            // Session["uid"] must be set, or ToString on null throws.
            string sql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')";
            DBZenberia dbZenberia = new DBZenberia();	
            // The name is read from the data set filled by this query. With no match, the printer
            // parameter is an empty string.
            if (dbZenberia.ExecuteSelectCommand(sql,"基础信息_岗位编号")>0)
                pdVal_2.Value =dbZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
            else
                pdVal_2.Value ="";
            pvs.Add(pdVal_2);
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pvs);

            // A fresh value object is made for the second parameter, so the first parameter's
            // value is left as it was.
            pdVal_2 = new CrystalDecisions.Shared.ParameterDiscreteValue();
            // The caption uses the raw text box values, untrimmed and unescaped, because it is
            // display text only. For example, area A01 to A09 and 2020/1 to 2020/12 give "[地区编号：
            // A01 --  A09][年/月： 2020/1 --  2020/12]".
            switch(	ddlPrint.SelectedIndex )
            {
                case 0://地区统计表
                    pdVal_2.Value = "[地区编号： "+ txtAreaID1.Text +" --  " +txtAreaID2.Text +"]"+
                    "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+" --  " +txtYear2.Text+"/" +txtMonth2.Text +"]";  
                    break;
                case 1://地区产品统计表
                    pdVal_2.Value = "[产品编号： "+txtProductID1.Text+" --  " +txtProductID2.Text+"]"+
                        "[地区编号： "+ txtAreaID1.Text+" --  " +txtAreaID2.Text+"]"+
                        "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+" --  " +txtYear2.Text+"/" +txtMonth2.Text +"]";  
                    break;
                case 2://地区产品类统计表 
                    pdVal_2.Value = "[产品类别： "+txtProductClass1.Text+" --  " +txtProductClass2.Text+"]"+
                        "[地区编号： "+ txtAreaID1.Text+" --  " +txtAreaID2.Text+"]"+
                        "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+" --  " +txtYear2.Text+"/" +txtMonth2.Text +"]"; 
                    break;
                case 3://地区业务员统计表
                    pdVal_2.Value = "[业务员编号： "+txtSalesID1.Text+" --  " +txtSalesID2.Text+"]  "+
                        "[地区编号： "+ txtAreaID1.Text+" --  " +txtAreaID2.Text+"]"+
                        "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+" --  " +txtYear2.Text+"/" +txtMonth2.Text +"]"; 
                    break;
            }

            // The collection still holds the printer value, so it is cleared to make sure only the
            // caption is applied to 打印范围.
            pvs.Clear();
            pvs.Add(pdVal_2);
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(pvs);
            return source ;
        }		
        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, showing an alert and
        /// moving focus to that field. The end area code is always required, along with the end
        /// code of the selected dimension and a valid end year and month. Start year and month are
        /// checked only when filled in, and start codes are never checked.
        /// </summary>
        private bool InspectData()
        {
            if (txtAreaID2.Text.ToString().Trim()=="" )
            {
                JSUtil.Alert(this,"结束地区编号不能为空！");
                JSUtil.Focus(this,"document.all.txtAreaID2");			
                return false;
            }

            // Index 0 has no extra dimension, so only indexes 1 to 3 add a required field.
            switch (ddlPrint.SelectedIndex  )
            {
                case 1://地区产品统计表
                    if (txtProductID2.Text=="")
                    {
                        JSUtil.Alert(this,"结束产品编号不能为空！");
                        JSUtil.Focus(this,"document.all.txtProductID2");			
                        return false;
                    }
                    break;
                case 2://地区产品类统计表
                    if (txtProductClass2.Text=="")
                    {
                        JSUtil.Alert(this,"结束产品类别不能为空！");
                        JSUtil.Focus(this,"document.all.txtProductClass2");			
                        return false;
                    }
                    break;
                case 3://地区业务员统计表
                    if (txtSalesID2.Text=="")
                    {
                        JSUtil.Alert(this,"结束业务员编号不能为空！");
                        JSUtil.Focus(this,"document.all.txtSalesID2");			
                        return false;
                    }
                    break;
            }
            if (txtYear2.Text.ToString().Trim()=="" )
            {
                JSUtil.Alert(this,"结束年份不能为空！");
                JSUtil.Focus(this,"document.all.txtYear2");			
                return false;
            }
            // When the format check fails, JAUtil.Select is used on the field instead of
            // JSUtil.Focus.
            if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
            {
                JSUtil.Alert(this,"年份输入错误！");
                JAUtil.Select(this,"document.all.txtYear2");			
                return false;
            }	
            if (txtMonth2.Text.ToString().Trim()=="")
            {
                JSUtil.Alert(this,"结束月份不能为空！");
                JSUtil.Focus(this,"document.all.txtMonth2");
                return false;
            }			
            if (!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
            {
                JSUtil.Alert(this,"月份输入错误！");
                JAUtil.Select(this,"document.all.txtMonth2");			
                return false;
            }                    
            // The start year is optional. An empty value skips the check and later becomes 1900 in
            // the filters.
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
        /// Disables and hides all three optional range pairs. Every report choice starts from this
        /// reset and then turns back on only the pair it needs.
        /// </summary>
        private void InEnabledProductIDClass()
        {
            LabProductClass1.Enabled=false;	
            LabProductClass2.Enabled=false;	
            LabProductID1.Enabled=false;	
            LabProductID2.Enabled=false;
            LabSalesID1.Enabled=false;	
            LabSalesID2.Enabled=false;	
            txtSalesID1.Enabled=false;	
            txtSalesID2.Enabled=false;
            txtProductClass1.Enabled=false;
            txtProductClass2.Enabled=false;
            txtProductID1.Enabled=false;
            txtProductID2.Enabled=false;

            LabProductClass1.Visible=false;	
            LabProductClass2.Visible=false;	
            LabProductID1.Visible=false;	
            LabProductID2.Visible=false;
            LabSalesID1.Visible=false;	
            LabSalesID2.Visible=false;	
            txtSalesID1.Visible=false;	
            txtSalesID2.Visible=false;
            txtProductClass1.Visible=false;
            txtProductClass2.Visible=false;
            txtProductID1.Visible=false;
            txtProductID2.Visible=false;
        }
        /// <summary>
        /// Turns the product range pair back on and makes it visible, for the area-product report.
        /// </summary>
        private void EnabledProductID()
        {
            LabProductID1.Enabled=true;	
            LabProductID2.Enabled=true;
            txtProductID1.Enabled=true;
            txtProductID2.Enabled=true;
            LabProductID1.Visible=true;	
            LabProductID2.Visible=true;
            txtProductID1.Visible=true;
            txtProductID2.Visible=true;
        }
        /// <summary>
        /// Shows the product pair but leaves it disabled. This is the layout for the area report,
        /// where the product range is not used.
        /// </summary>
        private void VisibleProductID()
        {
            LabProductID1.Visible=true;	
            LabProductID2.Visible=true;
            txtProductID1.Visible=true;
            txtProductID2.Visible=true;
        }
        /// <summary>
        /// Enables and shows the product class pair, for report index 2.
        /// </summary>
        private void EnabledProductClass()
        {
            LabProductClass1.Enabled=true;	
            LabProductClass2.Enabled=true;
            txtProductClass1.Enabled=true;
            txtProductClass2.Enabled=true;

            LabProductClass1.Visible=true;
            LabProductClass2.Visible=true;
            txtProductClass1.Visible=true;
            txtProductClass2.Visible=true;
        }
        /// <summary>
        /// Enables and shows the salesperson pair, for report index 3.
        /// </summary>
        private void EnabledSalesID()
        {
            LabSalesID1.Enabled=true;	
            LabSalesID2.Enabled=true;
            txtSalesID1.Enabled=true;
            txtSalesID2.Enabled=true;

            LabSalesID1.Visible=true;
            LabSalesID2.Visible=true;
            txtSalesID1.Visible=true;
            txtSalesID2.Visible=true;
        }
        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit raises the Init event, so ratearea_main_Init
        /// is already attached when Init fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Raises Init, which runs ratearea_main_Init with its double-click wiring and default
            // layout.
            base.OnInit(e);
        }
        private void InitializeComponent()
        {    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.ratearea_main_Init);

        }
        #endregion
        /// <summary>
        /// Changes which range pair is shown to match the chosen report. ratearea_main_Init resets
        /// the layout on every request, and changes made here come after that reset.
        /// </summary>
        private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (ddlPrint.SelectedIndex  )
            {
                case 0://地区统计表
                    InEnabledProductIDClass();
                    VisibleProductID();
                    break;
                case 1://地区产品统计表
                    InEnabledProductIDClass();
                    EnabledProductID();
                    break;
                case 2://地区产品类统计表
                    InEnabledProductIDClass();
                    EnabledProductClass();
                    break;
                case 3://地区业务员统计表	
                    InEnabledProductIDClass();
                    EnabledSalesID();
                    break;
            }
        }
        /// <summary>
        /// The three checks are independent ifs, and the button is matched by its ToString text, so
        /// renaming a button breaks its match.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {				
            if (sender.ToString() == "ToolbarButton - btnExit") 
            {				
                //关闭本窗口。
                JSUtil.CloseParent(this);
            }	
            if (sender.ToString() == "ToolbarButton - btnOK") 
            {				
                DealWithPrint();
            }
            if (sender.ToString() == "ToolbarButton - btnHelp") 
            {				
                // Help is looked for as a static file first, then through DBUtil.IsHelpExists. If
                // neither is found, the text from c.Info(1400) is shown.
                if (System.IO.File.Exists(this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\ratearea.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/SalesOrder/Statistics/ratearea.htm",250);
                }
                else if (DBUtil.IsHelpExists("SalesOrder/Statistics/ratearea.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/ratearea.aspx",250);
                }		
                else
                {
                    ZenberiaDataBase c = new ZenberiaDataBase();
                    JSUtil.Alert(this,c.Info(1400));
                }
            }
        }

        /// <summary>
        /// Runs on every request. It attaches client double-click script calls to each range box
        /// and applies the default layout, which matches report index 0.
        /// </summary>
        private void ratearea_main_Init(object sender, System.EventArgs e)
        {
            // Both boxes of a pair call the same script function. The lookup value comes back
            // through Text_OnDlbClick with the clicked box's ID.
            txtAreaID1.Attributes.Add("OnDblClick","DblClickAreaID()");
            txtAreaID2.Attributes.Add("OnDblClick","DblClickAreaID()");
            txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
            txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
            txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
            txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
            txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
            txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");

            // Together these two calls give the area-report layout: all pairs disabled and the
            // product pair visible.
            InEnabledProductIDClass();
            VisibleProductID();
        }

    }
}
