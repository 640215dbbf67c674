/*
 * Collects area, year/month and, by the report kind picked in ddlPrint, product, product class or
 * salesperson ranges, and prints the matching sales-order report. Printing starts from the toolbar
 * OK button or from a request carrying Event=OnEnterPress, and both paths go through
 * DealWithPrint. The steps run in a fixed order: InspectData checks the inputs, a Have* method
 * runs a SQL count with the same ranges, and a DoPrint_* method loads one of four .rpt files and
 * sets its record selection formula. SetParameters then fills the report parameters, and the
 * report is stored in Session["reportSource"] before the redirect to the common print page. Lookup
 * windows opened by double-click hand picked codes back through session keys, which
 * Text_OnDlbClick writes into the textbox named by the clickedid query value on the next load.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;

namespace brametra.SalesOrder.Print
{
	/// <summary>
	/// Print 的摘要说明。
	/// </summary>
	public class printarea_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtAreaID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtAreaID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// The selected index, 0 to 3, is the single switch for the whole page. It picks which
		/// optional fields are shown, which of them InspectData requires, which Have* check and
		/// .rpt file DealWithPrint uses, and which range text SetParameters builds.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label LabSalesID1;
		protected System.Web.UI.WebControls.Label LabSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesID2;

		/// <summary>
		/// Text_OnDlbClick runs before the Enter-press check, so a code just returned from a lookup
		/// is already in its textbox when DealWithPrint reads the fields on the same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick() ;

			// 处理回车事件
			if (Request.QueryString["Event"] == "OnEnterPress") 
			{
				// The emitted script points the printarea_main form's action at the bare page
				// name, so a later post does not carry the Event or clickedid query values again.
				JSUtil.ExecuteBlock(this, "printarea_main.action=\"printarea_main.aspx\"");
				DealWithPrint() ;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.printarea_main_Init);

		}
		#endregion

        /// <summary>
        /// Each case first resets all optional label/textbox pairs through InEnabledProductIDClass,
        /// then shows only the pair that belongs to the chosen report, so no earlier choice leaves
        /// a stale field visible.
        /// </summary>
        private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //0-打印表格
            //1-打印产品表格
            //2-打印产品类别表格
            //3-打印销售表格

            int Selected=ddlPrint.SelectedIndex;

            switch (Selected)
            {
                // Report 0 filters only by area and date, yet the product ID pair is made visible
                // here; it stays disabled because VisibleProductID sets Visible only. The same
                // state is applied at Init.
                case 0:
                    InEnabledProductIDClass();
                    VisibleProductID();
                    break;
                case 1:
                    InEnabledProductIDClass();
                    EnabledProductID();
                    break;
                case 2:
                    InEnabledProductIDClass();
                    EnabledProductClass();
                    break;
                case 3:
                    InEnabledProductIDClass();
                    EnabledSalesID();
                    break;
                default:
                    break;
            }
        }
		/// <summary>
		/// Each button is recognised by the text its sender's ToString returns. The three checks
		/// are independent ifs, and a sender that matches none of them does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
				JSUtil.CloseParent(this);
			if(sender.ToString() == "ToolbarButton - btnOK")
				DealWithPrint();
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: first a static page under the application's help
				// folder, then a help entry known to DBUtil for this page key, and otherwise an
				// alert with the text from Info(1400).
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help"
					+ "\\SalesOrder\\Print\\printarea.htm"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help" 
						+ "/SalesOrder/Print/printarea.htm", 250) ;
				else
					if(DBUtil.IsHelpExists("SalesOrder/Print/printarea.aspx"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName="
						+ "SalesOrder/Print/printarea.aspx", 250) ;
				else
					JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400)) ;
			}
		}
		/// <summary>
		/// Printing goes through validation before dispatch. The DoPrint_* methods call int.Parse
		/// on the year and month boxes, so they rely on InspectData having already rejected empty
		/// or invalid end values and invalid start values.
		/// </summary>
		private void DealWithPrint()
		{
			// 数据检查

			if (!InspectData())
				return ;
			int iDoType ;
			iDoType = ddlPrint.SelectedIndex ;
			switch (iDoType)
			{
				case 0:
					DoPrint_Area();
					break ;
				case 1:
					DoPrint_AreaProductID();
					break ;
				case 2:
					DoPrint_AreaProductClass();
					break ;
				case 3:
					DoPrint_AreaSales();
					break ;				
				default :
					break ;
			}		
		}
		/// <summary>
		/// The formula has three parts joined by AND: the area range, a year/month window built as
		/// a lexicographic pair compare, and a filter that drops rows where both the expected
		/// quantity and the expected amount are zero. If the count query finds nothing, an alert is
		/// shown and no report is loaded.
		/// </summary>
		private void DoPrint_Area()
		{
			if (!HaveAreaData())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return ;
			}

			ReportDocument reportDocument = new ReportDocument() ;
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printarea_CR1.rpt")) ;
			string strRecordSelectionFormula ;
			strRecordSelectionFormula = "" ;
			// Single quotes are doubled so the typed value stays inside the quoted literal of the
			// formula.
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区分析.地区编号}", 
				txtAreaID1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区分析.地区编号}", 
				txtAreaID2.Text.Trim().Replace("'", "''")) ;
			// The lower bound keeps a row when its year is later than the start year, or when it
			// is the start year and the month is at least the start month. For example, a start of
			// 2023/3 keeps 2023/3 and 2024/1 but drops 2023/2. An empty start year falls back to
			// 1900 and an empty start month to 1. int.Parse normalises the typed text, so "03"
			// becomes 3.
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} > {1} ) OR ", 
				"{销售订单_地区分析.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} >={3})) AND ", 
				"{销售订单_地区分析.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				"{销售订单_地区分析.月}",
				txtMonth1.Text == "" ? "1" : int.Parse(txtMonth1.Text.Trim()).ToString()) ;
			// The upper bound mirrors the lower one, and its end values have no default because
			// InspectData requires both. With an end of 2024/2, the row 2024/2 is kept and 2024/5
			// is dropped.
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} < {1} ) OR ", 
				"{销售订单_地区分析.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} <={3})) AND ", 
				"{销售订单_地区分析.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString(),
				"{销售订单_地区分析.月}",
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			// Together with the next part, this builds "( qty <> 0 OR amount <> 0 )". The
			// parenthesis closes there, and the formula ends without a trailing AND.
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <> 0 OR ", 
				"{销售订单_地区分析.预计销售数量}") ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format("  {0} <> 0   ) ",
				"{销售订单_地区分析.预计销售金额}") ;

			reportDocument.DataDefinition.RecordSelectionFormula =  strRecordSelectionFormula ;
			// 处理报表全局变量

			reportDocument = SetParameters(reportDocument) ;
			// The document must be in session before the redirect, because Response.Redirect(url)
			// ends the current response and no code after it runs.
			Session["reportSource"] = reportDocument ;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
		/// <summary>
		/// This follows DoPrint_Area but uses the 销售订单_地区产品 fields and printarea_CR2.rpt. It also
		/// adds an inclusive 物料编号 range taken from the product ID boxes.
		/// </summary>
		private void DoPrint_AreaProductID()
		{
			if (!HaveAreaProductID())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return ;
			}

			ReportDocument reportDocument = new ReportDocument() ;
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printarea_CR2.rpt")) ;
			string strRecordSelectionFormula ;
			strRecordSelectionFormula = "" ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区产品.地区编号}", 
				txtAreaID1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区产品.地区编号}", 
				txtAreaID2.Text.Trim().Replace("'", "''")) ;
			// Product codes are compared as quoted strings with doubled single quotes, the same
			// way as the area codes.
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区产品.物料编号}", 
				txtProductID1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区产品.物料编号}", 
				txtProductID2.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} > {1} ) OR ", 
				"{销售订单_地区产品.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} >={3})) AND ", 
				"{销售订单_地区产品.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				"{销售订单_地区产品.月}",
				txtMonth1.Text == "" ? "1" : int.Parse(txtMonth1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} < {1} ) OR ", 
				"{销售订单_地区产品.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} <={3})) AND ", 
				"{销售订单_地区产品.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString(),
				"{销售订单_地区产品.月}",
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <> 0 OR ", 
				"{销售订单_地区产品.预计销售数量}") ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format("  {0} <> 0   ) ",
				"{销售订单_地区产品.预计销售金额}") ;

			reportDocument.DataDefinition.RecordSelectionFormula =  strRecordSelectionFormula ;
			// 处理报表全局变量

			reportDocument = SetParameters(reportDocument) ;
			Session["reportSource"] = reportDocument ;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
		/// <summary>
		/// This follows DoPrint_Area but uses the 销售订单_地区商品 fields and printarea_CR3.rpt. It also
		/// adds an inclusive 商品代码 range taken from the product class boxes.
		/// </summary>
		private void DoPrint_AreaProductClass()
		{
			if (!HaveAreaProductClass())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return ;
			}

			ReportDocument reportDocument = new ReportDocument() ;
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printarea_CR3.rpt")) ;
			string strRecordSelectionFormula ;
			strRecordSelectionFormula = "" ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区商品.地区编号}", 
				txtAreaID1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区商品.地区编号}", 
				txtAreaID2.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区商品.商品代码}", 
				txtProductClass1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区商品.商品代码}", 
				txtProductClass2.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} > {1} ) OR ", 
				"{销售订单_地区商品.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} >={3})) AND ", 
				"{销售订单_地区商品.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				"{销售订单_地区商品.月}",
				txtMonth1.Text == "" ? "1" : int.Parse(txtMonth1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} < {1} ) OR ", 
				"{销售订单_地区商品.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} <={3})) AND ", 
				"{销售订单_地区商品.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString(),
				"{销售订单_地区商品.月}",
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <> 0 OR ", 
				"{销售订单_地区商品.预计销售数量}") ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format("  {0} <> 0   ) ",
				"{销售订单_地区商品.预计销售金额}") ;

			reportDocument.DataDefinition.RecordSelectionFormula =  strRecordSelectionFormula ;
			// 处理报表全局变量

			reportDocument = SetParameters(reportDocument) ;
			Session["reportSource"] = reportDocument ;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
		/// <summary>
		/// This follows DoPrint_Area but uses the 销售订单_地区人员 fields and printarea_CR4.rpt. It also
		/// adds an inclusive 销售员 range taken from the salesperson boxes.
		/// </summary>
		private void DoPrint_AreaSales()
		{
			if (!HaveAreaSales())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return ;
			}

			ReportDocument reportDocument = new ReportDocument() ;
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printarea_CR4.rpt")) ;
			string strRecordSelectionFormula ;
			strRecordSelectionFormula = "" ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区人员.地区编号}", 
				txtAreaID1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区人员.地区编号}", 
				txtAreaID2.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} >='{1}') AND ", "{销售订单_地区人员.销售员}", 
				txtSalesID1.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <='{1}') AND ", "{销售订单_地区人员.销售员}", 
				txtSalesID2.Text.Trim().Replace("'", "''")) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} > {1} ) OR ", 
				"{销售订单_地区人员.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} >={3})) AND ", 
				"{销售订单_地区人员.年}", 
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				"{销售订单_地区人员.月}",
				txtMonth1.Text == "" ? "1" : int.Parse(txtMonth1.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" (( {0} < {1} ) OR ", 
				"{销售订单_地区人员.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} ={1} AND {2} <={3})) AND ", 
				"{销售订单_地区人员.年}", 
				int.Parse(txtYear2.Text.Trim()).ToString(),
				"{销售订单_地区人员.月}",
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format(" ( {0} <> 0 OR ", 
				"{销售订单_地区人员.预计销售数量}") ;
			strRecordSelectionFormula = strRecordSelectionFormula + 
				string.Format("  {0} <> 0   ) ",
				"{销售订单_地区人员.预计销售金额}") ;

			reportDocument.DataDefinition.RecordSelectionFormula =  strRecordSelectionFormula ;
			// 处理报表全局变量

			reportDocument = SetParameters(reportDocument) ;
			Session["reportSource"] = reportDocument ;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Returns true when the query finds at least one distinct area/year row in range. Joining
		/// to 基础信息_地区分类 on 分类编号 means only rows whose area code exists in that table are counted.
		/// </summary>
		private bool HaveAreaData() 
		{
			string strSql ;

			strSql = "select distinct 销售订单_地区分析.地区编号,销售订单_地区分析.年" ;
			strSql = strSql + "    FROM   销售订单_地区分析,基础信息_地区分类" ;
			strSql = strSql + "    WHERE  (销售订单_地区分析.地区编号=基础信息_地区分类.分类编号) AND" ;

			// Single quotes in the typed code are doubled so the value cannot end the SQL string
			// literal early.
			strSql = strSql + string.Format(" ( 销售订单_地区分析.地区编号 >='{0} ') AND ",txtAreaID1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区分析.地区编号 <='{0} ') AND ",txtAreaID2.Text.Trim().Replace("'", "''")) ;

			// The year test here uses >=, unlike the > in the report formula, and an empty start
			// year or month gets the same 1900 and 1 defaults.
			strSql = strSql + string.Format(" (( 销售订单_地区分析.年 >={0} ) OR ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区分析.年 ={0} AND 销售订单_地区分析.月 >={1})) AND ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				txtMonth1.Text == ""? "1": int.Parse(txtMonth1.Text.Trim()).ToString()) ;

			strSql = strSql + string.Format(" (( 销售订单_地区分析.年 <={0} ) OR ",
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区分析.年 ={0} AND 销售订单_地区分析.月 <={1})) AND ",
				int.Parse(txtYear2.Text.Trim()).ToString(),
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strSql = strSql + " ( 销售订单_地区分析.预计销售数量 <> 0 OR " ;
			strSql = strSql + "  销售订单_地区分析.预计销售金额 <> 0 )  " ;

			DBZenberia myDB = new DBZenberia() ;
			int iRowCount = 0 ;

			// If the query throws, iRowCount keeps its initial 0, so the method returns false and
			// the caller shows the no-data alert instead of the error.
			try 
			{
				// ExecuteSelectCommand returns the row count and loads the rows into a table with
				// the given name in theDataSet; SetParameters reads that table the same way.
				iRowCount = myDB.ExecuteSelectCommand(strSql, "销售订单_地区分析") ;
			} 
			catch 
			{
			}

			if(iRowCount < 1) 
				return false ;

			return true ;
		}
		/// <summary>
		/// Like HaveAreaData, but it also joins 物料档案_基本档案 on 物料编号. Only rows whose product is in
		/// that table and whose area is in the area table are counted.
		/// </summary>
		private bool HaveAreaProductID() 
		{
			string strSql ;

			strSql = "select distinct 销售订单_地区产品.地区编号,销售订单_地区产品.物料编号,销售订单_地区产品.年" ;
			strSql = strSql + "    FROM   销售订单_地区产品,物料档案_基本档案,基础信息_地区分类" ;
			strSql = strSql + "    WHERE  (销售订单_地区产品.物料编号=物料档案_基本档案.物料编号) AND" ;
			strSql = strSql + "    (销售订单_地区产品.地区编号=基础信息_地区分类.分类编号) AND" ;

			strSql = strSql + string.Format(" ( 销售订单_地区产品.地区编号 >='{0} ') AND ",txtAreaID1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区产品.地区编号 <='{0} ') AND ",txtAreaID2.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区产品.物料编号 >='{0} ') AND ",txtProductID1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区产品.物料编号 <='{0} ') AND ",txtProductID2.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" (( 销售订单_地区产品.年 >={0} ) OR ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区产品.年 ={0} AND 销售订单_地区产品.月 >={1})) AND ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				txtMonth1.Text == ""? "1": int.Parse(txtMonth1.Text.Trim()).ToString()) ;

			strSql = strSql + string.Format(" (( 销售订单_地区产品.年 <={0} ) OR ",
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区产品.年 ={0} AND 销售订单_地区产品.月 <={1})) AND ",
				int.Parse(txtYear2.Text.Trim()).ToString(),
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strSql = strSql + " ( 销售订单_地区产品.预计销售数量 <> 0 OR " ;
			strSql = strSql + "  销售订单_地区产品.预计销售金额 <> 0 )  " ;

			DBZenberia myDB = new DBZenberia() ;
			int iRowCount = 0 ;

			try 
			{
				iRowCount = myDB.ExecuteSelectCommand(strSql, "销售订单_地区产品") ;
			} 
			catch 
			{
			}

			if(iRowCount < 1) 
				return false ;

			return true ;
		}
		/// <summary>
		/// Like HaveAreaData, but it also joins 物料档案_设计分类, matching 商品代码 to 设计分类. Only rows with a
		/// listed class code and a listed area are counted.
		/// </summary>
		private bool HaveAreaProductClass() 
		{
			string strSql ;

			strSql = "select distinct 销售订单_地区商品.地区编号,销售订单_地区商品.商品代码,销售订单_地区商品.年" ;
			strSql = strSql + "    FROM   销售订单_地区商品,基础信息_地区分类,物料档案_设计分类" ;
			strSql = strSql + "    WHERE  (销售订单_地区商品.商品代码=物料档案_设计分类.设计分类) AND" ;
			strSql = strSql + "    (销售订单_地区商品.地区编号=基础信息_地区分类.分类编号) AND" ;

			strSql = strSql + string.Format(" ( 销售订单_地区商品.地区编号 >='{0} ') AND ",txtAreaID1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区商品.地区编号 <='{0} ') AND ",txtAreaID2.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区商品.商品代码 >='{0} ') AND ",txtProductClass1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区商品.商品代码 <='{0} ') AND ",txtProductClass2.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" (( 销售订单_地区商品.年 >={0} ) OR ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区商品.年 ={0} AND 销售订单_地区商品.月 >={1})) AND ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				txtMonth1.Text == ""? "1": int.Parse(txtMonth1.Text.Trim()).ToString()) ;

			strSql = strSql + string.Format(" (( 销售订单_地区商品.年 <={0} ) OR ",
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区商品.年 ={0} AND 销售订单_地区商品.月 <={1})) AND ",
				int.Parse(txtYear2.Text.Trim()).ToString(),
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strSql = strSql + " ( 销售订单_地区商品.预计销售数量 <> 0 OR " ;
			strSql = strSql + "  销售订单_地区商品.预计销售金额 <> 0 )  " ;

			DBZenberia myDB = new DBZenberia() ;
			int iRowCount = 0 ;

			try 
			{
				iRowCount = myDB.ExecuteSelectCommand(strSql, "销售订单_地区商品") ;
			} 
			catch 
			{
			}

			if(iRowCount < 1) 
				return false ;

			return true ;
		}
		/// <summary>
		/// Like HaveAreaData, but it also joins 基础信息_员工编号, matching 销售员 to 其它编号. Only rows whose
		/// salesperson code appears there and whose area is listed are counted.
		/// </summary>
		private bool HaveAreaSales() 
		{
			string strSql ;

			strSql = "select distinct 销售订单_地区人员.地区编号,销售订单_地区人员.销售员,销售订单_地区人员.年" ;
			strSql = strSql + "    FROM   销售订单_地区人员,基础信息_地区分类,基础信息_员工编号" ;
			strSql = strSql + "    WHERE  (销售订单_地区人员.销售员=基础信息_员工编号.其它编号) AND" ;
			strSql = strSql + "    (销售订单_地区人员.地区编号=基础信息_地区分类.分类编号) AND" ;

			strSql = strSql + string.Format(" ( 销售订单_地区人员.地区编号 >='{0} ') AND ",txtAreaID1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区人员.地区编号 <='{0} ') AND ",txtAreaID2.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区人员.销售员 >='{0} ') AND ",txtSalesID1.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" ( 销售订单_地区人员.销售员 <='{0} ') AND ",txtSalesID2.Text.Trim().Replace("'", "''")) ;

			strSql = strSql + string.Format(" (( 销售订单_地区人员.年 >={0} ) OR ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区人员.年 ={0} AND 销售订单_地区人员.月 >={1})) AND ",
				txtYear1.Text == ""? "1900": int.Parse(txtYear1.Text.Trim()).ToString(),
				txtMonth1.Text == ""? "1": int.Parse(txtMonth1.Text.Trim()).ToString()) ;

			strSql = strSql + string.Format(" (( 销售订单_地区人员.年 <={0} ) OR ",
				int.Parse(txtYear2.Text.Trim()).ToString()) ;
			
			strSql = strSql + string.Format(" ( 销售订单_地区人员.年 ={0} AND 销售订单_地区人员.月 <={1})) AND ",
				int.Parse(txtYear2.Text.Trim()).ToString(),
				int.Parse(txtMonth2.Text.Trim()).ToString()) ;

			strSql = strSql + " ( 销售订单_地区人员.预计销售数量 <> 0 OR " ;
			strSql = strSql + "  销售订单_地区人员.预计销售金额 <> 0 )  " ;

			DBZenberia myDB = new DBZenberia() ;
			int iRowCount = 0 ;

			try 
			{
				iRowCount = myDB.ExecuteSelectCommand(strSql, "销售订单_地区人员") ;
			} 
			catch 
			{
			}

			if(iRowCount < 1) 
				return false ;

			return true ;
		}

		// 设置报表的联机函数
		private ReportDocument SetParameters(ReportDocument source)
		{
			// 因为CrystalDecisions.Shared.ParameterDiscreteValue的Value为Object类型，所以可用该类型的对象赋值

			CrystalDecisions.Shared.ParameterValues PrintParameters = new CrystalDecisions.Shared.ParameterValues() ;
			// The 打印者 parameter gets the position name of the logged-in user. The nested query
			// finds the 岗位编号 stored for the account in Session["uid"], then reads that position's
			// 岗位名称.
			CrystalDecisions.Shared.ParameterDiscreteValue PrintParameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue() ;

			// 打印者
			string strSql ;

			strSql = "select 岗位名称" ;
			strSql = strSql + " from  基础信息_岗位编号" ;
			strSql = strSql + "  where  岗位编号" ;
			strSql = strSql + " in (select 岗位编号" ;
			strSql = strSql + "  from  基础信息_用户口令 where  " ;
			strSql = strSql + "用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')" ;

			DBZenberia myDB = new DBZenberia() ;

			// When the user has a position, the first column of the first returned row is used.
			// When nothing is found, the value is an empty string, so the parameter is always
			// given a value.
			if (myDB.ExecuteSelectCommand(strSql, "基础信息_岗位编号") > 0) 
				PrintParameterDiscreteValue.Value = myDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString() ;
			else
				PrintParameterDiscreteValue.Value = "" ;
              
			// A new ParameterValues collection is used for the range parameter further down,
			// so it holds only the range value when that value is added.
			PrintParameters.Add(PrintParameterDiscreteValue) ;
			// ApplyCurrentValues replaces the parameter's current values with the collection, so a
			// prompt-free report gets exactly this one value.
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(PrintParameters);

			// 打印范围
			PrintParameters = new CrystalDecisions.Shared.ParameterValues() ;
			PrintParameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue() ;
			int iDoType ;
			// The 打印范围 parameter is a readable summary of the raw, untrimmed text in the filter
			// boxes for the chosen report kind.
			iDoType = ddlPrint.SelectedIndex ;
			switch (iDoType)
			{
				case 0:
					// For example, areas A01 to A09 and dates 2023/3 to 2024/2 give "[地区编号： A01 --
					// A09][年/月： 2023/3 --  2024/2]". An empty start shows as blank text, not as
					// the 1900/1 defaults used in the filters.
					PrintParameterDiscreteValue.Value = "[地区编号： " + txtAreaID1.Text + " --  " + txtAreaID2.Text
						+ "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + " --  " + txtYear2.Text + "/" + txtMonth2.Text + "]";
					break ;
				case 1:
					PrintParameterDiscreteValue.Value = "[产品编号： " + txtProductID1.Text + " --  " + txtProductID2.Text 
						+ "][地区编号： " + txtAreaID1.Text +  " --  " + txtAreaID2.Text
						+ "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + " --  " + txtYear2.Text + "/" + txtMonth2.Text + "]";
					break ;
				case 2:
					PrintParameterDiscreteValue.Value = "[产品类别： " + txtProductClass1.Text + " --  " + txtProductClass2.Text
						+ "][地区编号： " + txtAreaID1.Text + " --  " + txtAreaID2.Text
						+ "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + " --  " + txtYear2.Text + "/" + txtMonth2.Text + "]";
					break ;
				case 3:
					PrintParameterDiscreteValue.Value = "[销售员编号： " + txtSalesID1.Text + " --  " + txtSalesID2.Text
						+ "]  [地区编号： " + txtAreaID1.Text + " --  " + txtAreaID2.Text 
						+ "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + " --  " + txtYear2.Text + "/" + txtMonth2.Text + "]";
					break ;
				// No range text is built for an index outside 0 to 3, so the added discrete value
				// has no Value set.
				default :
					break ;
			}		
			PrintParameters.Add(PrintParameterDiscreteValue) ;
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(PrintParameters);
			return source;
		}

		/// <summary>
		/// Checks run top to bottom and stop at the first failure. The failure alerts with a
		/// message, puts the cursor in the offending box, and returns false, so the user sees only
		/// one problem at a time.
		/// </summary>
		private bool InspectData()
		{
			// Only the end area is required, and the start area is not checked at all. That value
			// is trimmed before the test, whereas the end product, class and salesperson checks
			// below compare the raw text.
			if (txtAreaID2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this, "结束地区编号不能为空！");
				JSUtil.Focus(this, "document.all.txtAreaID2") ;
				return false ;
			}
			// Only the end field of the pair belonging to the chosen report is required. The other
			// optional pairs are ignored even if they hold values.
			if (ddlPrint.SelectedIndex == 1)
			{
				if (txtProductID2.Text == "")
				{
					JSUtil.Alert(this, "结束产品编号不能为空！");
					JSUtil.Focus(this, "document.all.txtProductID2") ;
					return false ;

				}
			}
			else if (ddlPrint.SelectedIndex == 2)
			{
				if (txtProductClass2.Text == "")
				{
					JSUtil.Alert(this, "结束产品类别不能为空！");
					JSUtil.Focus(this, "document.all.txtProductClass2") ;
					return false ;

				}
			}
			else if (ddlPrint.SelectedIndex == 3)
			{
				if (txtSalesID2.Text == "")
				{
					JSUtil.Alert(this, "结束业务员编号不能为空！");
					JSUtil.Focus(this, "document.all.txtSalesID2") ;
					return false ;

				}
			}

			// The end year and month are required. The start year and month may be empty, but a
			// value that is entered must be a valid year or month.
			if (txtYear1.Text != "" && ! IVUtil.InspectYear(txtYear1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "年份输入错误！");
				JAUtil.Select(this, "document.all.txtYear1") ;
				return false ;
			}

			if (txtMonth1.Text != "" && ! IVUtil.InspectMonth(txtMonth1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "月份输入错误！");
				JAUtil.Select(this, "document.all.txtMonth1") ;
				return false ;
			}

			// The end year is tested for emptiness before InspectYear runs, so an empty box gets
			// its own message instead of the generic format error.
			if (txtYear2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this, "结束年份不能为空！");
				JSUtil.Focus(this, "document.all.txtYear2") ;
				return false ;
			}

			if (! IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "年份输入错误！");
				JAUtil.Select(this, "document.all.txtYear2") ;
				return false ;
			}

			if (txtMonth2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this, "结束月份不能为空！");
				JSUtil.Focus(this, "document.all.txtMonth2") ;
				return false ;
			}

			if (! IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "月份输入错误！");
				JAUtil.Select(this, "document.all.txtMonth2") ;
				return false ;
			}

			// On success, every year and month box that the DoPrint_* methods parse is either
			// empty-with-default or has passed IVUtil's check.
			return true ;
		}



		// 页面上各个控件的显示变化情形

		private void InEnabledProductIDClass()
		{
			// Disables and hides every optional label and textbox pair. Callers always follow it
			// with one show helper, so this sets the base state that each report choice builds on.
			LabProductClass1.Enabled = false;
			LabProductClass2.Enabled = false;
			LabProductID1.Enabled = false;
			LabProductID2.Enabled = false;
			LabSalesID1.Enabled = false;
			LabSalesID2.Enabled = false;
			txtSalesID1.Enabled = false;
			txtSalesID2.Enabled = false;
			txtProductClass1.Enabled = false;
			txtProductClass2.Enabled = false;
			txtProductID1.Enabled = false;
			txtProductID2.Enabled = false;
			LabProductClass1.Visible = false;
			LabProductClass2.Visible = false;
			LabProductID1.Visible = false;
			LabProductID2.Visible = false;
			LabSalesID1.Visible = false;
			LabSalesID2.Visible = false;
			txtSalesID1.Visible = false;
			txtSalesID2.Visible = false;
			txtProductClass1.Visible = false;
			txtProductClass2.Visible = false;
			txtProductID1.Visible = false;
			txtProductID2.Visible = false;
		}
		private void EnabledProductID()
		{
			// Both enables and shows the product ID pair, so it can be typed into and is posted
			// for report 1.
			LabProductID1.Enabled = true;
			LabProductID2.Enabled = true;
			txtProductID1.Enabled = true;
			txtProductID2.Enabled = true;
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;
			txtProductID1.Visible = true;
			txtProductID2.Visible = true;
		}
		private void VisibleProductID()
		{
			// This sets Visible only and leaves Enabled as the caller left it. After
			// InEnabledProductIDClass the pair is shown but cannot be edited.
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;
			txtProductID1.Visible = true;
			txtProductID2.Visible = true;

		}
		private void EnabledProductClass()
		{
			// Enables and shows the product class pair used as the 商品代码 range for report 2.
			LabProductClass1.Enabled = true;
			LabProductClass2.Enabled = true;
			txtProductClass1.Enabled = true;
			txtProductClass2.Enabled = true;
			LabProductClass1.Visible = true;
			LabProductClass2.Visible = true;
			txtProductClass1.Visible = true;
			txtProductClass2.Visible = true;
		}
		private void EnabledSalesID()
		{
			// Enables and shows the salesperson pair used as the 销售员 range for report 3.
			LabSalesID1.Enabled = true;
			LabSalesID2.Enabled = true;
			txtSalesID1.Enabled = true;
			txtSalesID2.Enabled = true;
			LabSalesID1.Visible = true;
			LabSalesID2.Visible = true;
			txtSalesID1.Visible = true;
			txtSalesID2.Visible = true;
		}


		// 双击调用列表并返回数据的程序

		private void Text_OnDlbClick()
		{
			// The clickedid query value names the textbox that was double-clicked. Each session
			// key set by a lookup is copied, trimmed, into that box, and if several keys are set
			// the last one checked wins. FindControl with a name that does not match a TextBox
			// makes the cast or the property access fail.
			if(Request.QueryString["clickedid"] != null)
			{
				// 双击获得区域编号以后的控件操作
				if (Session["AreaID"] != null) 
				{
					((TextBox) this.Page.FindControl(
						Request.QueryString["clickedid"].ToString())).Text = 
						Session["AreaID"].ToString().Trim() ;
					// The key is cleared once it has been used, so the same looked-up value is not
					// written into a box again on a later load.
					Session["AreaID"] = null ;
				}

				// 双击获得人员编号以后的控件操作
				if (Session["PersonnalID"] != null) 
				{
					((TextBox) this.Page.FindControl(
						Request.QueryString["clickedid"].ToString())).Text = 
						Session["PersonnalID"].ToString().Trim() ;
					Session["PersonnalID"] = null ;
				}

				// 双击获得BOM以后的控件操作
				if (Session["BomID"] != null) 
				{
					((TextBox) this.Page.FindControl(
						Request.QueryString["clickedid"].ToString())).Text = 
						Session["BomID"].ToString().Trim() ;
					Session["BomID"] = null ;
				}
				// 双击获得分类编号以后的控件操作
				if (Session["ClassID"] != null) 
				{
					((TextBox) this.Page.FindControl(
						Request.QueryString["clickedid"].ToString())).Text = 
						Session["ClassID"].ToString().Trim() ;
					Session["ClassID"] = null ;
				}		
				// The action is reset for the same reason as in Page_Load, so the clickedid value
				// is dropped from later posts.
				JSUtil.ExecuteBlock(this, "printarea_main.action=\"printarea_main.aspx\"");
			}			
		}

		private void printarea_main_Init(object sender, System.EventArgs e)
		{
			// 双击调用
			txtAreaID1.Attributes.Add("OnDblClick", "DblClickAreaID()") ;
			// Each box gets an OnDblClick attribute naming the client function that opens the
			// lookup for its kind of code. The lookup's result comes back through the session keys
			// handled in Text_OnDlbClick.
			txtAreaID2.Attributes.Add("OnDblClick", "DblClickAreaID()") ;
			txtProductID1.Attributes.Add("OnDblClick", "DblClickProductID()") ;
			txtProductID2.Attributes.Add("OnDblClick", "DblClickProductID()") ;
			txtProductClass1.Attributes.Add("OnDblClick", "DblClickProductClass()") ;
			txtProductClass2.Attributes.Add("OnDblClick", "DblClickProductClass()") ;
			txtSalesID1.Attributes.Add("OnDblClick", "DblClickSalesID()") ;
			txtSalesID2.Attributes.Add("OnDblClick", "DblClickSalesID()") ;

            // The starting field state matches ddlPrint index 0, the same calls made in case 0 of
            // the selection handler.
            InEnabledProductIDClass();
            VisibleProductID();

		}
		
	}
}
