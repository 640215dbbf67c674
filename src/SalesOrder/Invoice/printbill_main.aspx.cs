/*
 * Builds a filtered report of shipment or return bills from this form and hands it to a shared
 * print page. A toolbar print click, or a request carrying Event=OnEnterPress, runs DealWithPrint.
 * DealWithPrint validates input with InspectData, checks through one HaveData method that matching
 * rows exist, then builds the report with the matching DoPrint method and SetParameters. The
 * HaveData methods call InitData, which stores bill class, status and currency in ViewState for
 * DoPrint and SetParameters to read, so a HaveData call must come first in the same request.
 * ddlPrint chooses whether the client, salesperson or document number range is shown and used, and
 * Text_OnDlbClick fills text boxes with values that pick dialogs leave in Session.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// printbill_main 的摘要说明。
	/// </summary>
	public class printbill_main : System.Web.UI.Page
	{
	

		protected System.Web.UI.WebControls.Label Label6;
		/// <summary>
		/// Index 0 means shipment bills and any other index means return bills, in InitData,
		/// SetParameters and Text_OnDlbClick alike.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList Rbtn1;
		/// <summary>
		/// Each status box adds its code, OP or CL, to the status filter when checked; when
		/// unchecked it supplies an empty value in its place.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox CBoxOP;
		protected System.Web.UI.WebControls.CheckBox CBoxCL;
		protected System.Web.UI.WebControls.Label LabDate3;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label9;
		/// <summary>
		/// When checked, the report parameter bDisplayBod is set to false.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cBox1;
		protected System.Web.UI.WebControls.TextBox txtDateFrom;
		protected System.Web.UI.WebControls.TextBox txtDateTo;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.Label LabClientID;
		protected System.Web.UI.WebControls.Label LabSalesID;
		protected System.Web.UI.WebControls.Label LabBodID;
		/// <summary>
		/// Index 0, 1 and 2 pick the client, salesperson or document number range; every switch on
		/// it does nothing for any other index.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label Lable7;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtClientID1;
		protected System.Web.UI.WebControls.TextBox txtClientID2;
		protected System.Web.UI.WebControls.TextBox txtBodID2;
		protected System.Web.UI.WebControls.TextBox txtBodID1;
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		/// <summary>
		/// When checked, the report parameter bDisplayTotal is set to false.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cBox3;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first on every request, so values returned by pick dialogs are already in the
			// text boxes before any print step below reads them.
			Text_OnDlbClick();
			// A request carrying Event=OnEnterPress prints directly, as the print button does,
			// after the form action is reset to this page.
			if (Request.QueryString["Event"] == "OnEnterPress")
			{
				// 点回车
				JSUtil.ExecuteBlock( this, "printbill_main.action=\"printbill_main.aspx\"");
				DealWithPrint();			
			}
		}

		#region DealWithPrint()/InspectData()/InitData()
		// 验证输入数据，并打印
		private void DealWithPrint()
		{
			// A failed check has already queued an alert and focus script, so nothing else is
			// done.
			if (! InspectData())
			{
				return;
			}

			// Each range first asks its HaveData method for matching rows, and the report is built
			// only when it returns true; that HaveData call also fills the ViewState entries the
			// DoPrint method reads.
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0:
					if (! this.HaveData_ClientID())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return;
					}
					DoPrint_ClientID();
					break;
				case 1:
					if (! this.HaveData_SalesID())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return;
					}
					DoPrint_SalesID();
					break;
				case 2:
					if (! this.HaveData_BodID())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return;
					}
					DoPrint_BodID();
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// 验证输入数据
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			// Only the upper bound of the selected range is required; an empty lower bound goes
			// into the filters as an empty string.
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0:
					if (this.txtClientID2.Text == "")
					{
						JSUtil.Alert(this, "客户编号不能为空！");
						JSUtil.Focus(this, "window.document.all.txtClientID2");
						return false;
					}
					break;
				case 1:
					if (this.txtSalesID2.Text == "")
					{
						JSUtil.Alert(this, "业务员编号不能为空！");
						JSUtil.Focus(this, "window.document.all.txtSalesID2");
						return false;
					}
					break;
				case 2:
					if (this.txtBodID2.Text == "")
					{
						JSUtil.Alert(this, "单据编号不能为空！");
						JSUtil.Focus(this, "window.document.all.txtBodID2");
						return false;
					}
					break;
				default:
					break;
			}
			// The start date is optional and checked only when given; the end date is required and
			// must pass IVUtil.InspectDate. Both are trimmed before checking.
			if (txtDateFrom.Text != "" && !IVUtil.InspectDate(this.txtDateFrom.Text.Trim()))
			{
				JSUtil.Alert(this, "单据日期输入有误！");
				JSUtil.Focus(this, "window.document.all.txtDateFrom");
				JAUtil.Select(this, "window.document.all.txtDateFrom");
				return false;
			}
			if (this.txtDateTo.Text == "")
			{
				JSUtil.Alert(this, "单据日期不能为空！");
				JSUtil.Focus(this, "window.document.all.txtDateTo");
				return false;
			}
			if (!IVUtil.InspectDate(this.txtDateTo.Text.Trim()))
			{
				JSUtil.Alert(this, "结束单据日期输入有误！");
				JSUtil.Focus(this, "window.document.all.txtDateTo");
				JAUtil.Select(this, "window.document.all.txtDateTo");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 初始化数据（出货退货、确认、货币等）
		/// </summary>
		/// <param name="strBodClass"></param>
		/// <param name="strStatusCL"></param>
		/// <param name="strStatusOP"></param>
		/// <param name="strCurrency"></param>
		private void InitData(out string strBodClass, out string strStatusCL, out string strStatusOP, out string strCurrency)
		{
			// Each value goes back through its out parameter and is also stored in ViewState under
			// a fixed key for DoPrint and SetParameters. Example: shipment selected, only OP
			// checked and an empty currency box give class 1, CL empty, OP "OP" and the default
			// currency name.
			if (this.Rbtn1.SelectedIndex == 0)
			{
				// 出货单
				strBodClass = "1";
				this.ViewState.Add("strBodClass", strBodClass);
			}
			else
			{
				// 退货单
				strBodClass = "2";
				this.ViewState.Add("strBodClass", strBodClass);
			}

			if (CBoxCL.Checked)
			{
				strStatusCL = "CL";
				this.ViewState.Add("statuscl", strStatusCL);
			}
			else
			{
				strStatusCL = "";
				this.ViewState.Add("statuscl", strStatusCL);
			}

			if (CBoxOP.Checked)
			{
				strStatusOP = "OP";
				this.ViewState.Add("statusop", strStatusOP);
			}
			else
			{
				strStatusOP = "";
				this.ViewState.Add("statusop", strStatusOP);
			}

			// An empty currency box falls back to the default currency name; otherwise the trimmed
			// text is used.
			if (this.txtCurrency.Text == "")
			{
				strCurrency = "人民币";
				this.ViewState.Add("strCurrency", strCurrency);
			}
			else
			{
				strCurrency = this.txtCurrency.Text.Trim();
				this.ViewState.Add("strCurrency", strCurrency);
			}
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value stays inside its quoted SQL literal; for
			// example A'B becomes A''B. Null is returned unchanged.
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// 转义水晶报表公式字符串中的单引号
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string FormulaText(string value)
		{
			// Applies the same quote doubling to values placed inside quoted string literals of
			// the Crystal Reports selection formula.
			return value == null ? value : value.Replace("'", "''");
		}
		#endregion

		#region HaveData_XX()
		/// <summary>
		/// 不按客户编号打印时，查询条件范围内，有没有数据可供打印
		/// </summary>
		/// <returns></returns>
		private bool HaveData_ClientID()
		{
			// These locals only receive the out parameters; the ViewState entries InitData writes
			// are what DoPrint_ClientID needs later.
			string strBodClass = "";
			string strStatusCL = "";
			string strStatusOP = "";
			string strCurrency = "";
			InitData(out strBodClass, out strStatusCL, out strStatusOP, out strCurrency);

			// Joins the bill header, detail, client and material tables. It keeps rows whose sales
			// type starts with O, whose date, client number, status, currency and bill class match
			// the form, and whose creator is the logged-in user in Session uid.
			string strSql = "select *";
			strSql += "   FROM   销售订单_出货主表,销售订单_出货子表,基础信息_客户档案,物料档案_基本档案";
			// 过滤条件...
			strSql += "   WHERE ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			// =* is the older SQL Server outer join form, keeping every detail row even when no
			// material record matches.
			strSql += "    ( 物料档案_基本档案.物料编号 =* 销售订单_出货子表.物料编号)  AND ";
			strSql += "    ( 销售订单_出货子表.交易格式 = 销售订单_出货主表.交易格式 ) AND ";
			strSql += "    ( 销售订单_出货子表.出货单号 = 销售订单_出货主表.出货单号 ) AND ";
			strSql += "    ( 基础信息_客户档案.客户编号 = 销售订单_出货主表.客户编号 ) AND ";
			// An empty start date becomes 1900-1-1, which leaves the date range open at the
			// bottom.
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ", 
				SqlText(this.txtDateFrom.Text == "" ? "1900-1-1" : this.txtDateFrom.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ", 
				SqlText(this.txtDateTo.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.客户编号 >='{0} ') AND ", 
				SqlText(this.txtClientID1.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.客户编号 <='{0} ') AND ", 
				SqlText(this.txtClientID2.Text.Trim()));
			// Status must match either box's value, and an unchecked box contributes an empty
			// value instead of its code.
			strSql += string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR ", 
				strStatusOP);
			strSql += string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND ", 
				strStatusCL);
			strSql += string.Format(" ( 销售订单_出货主表.货币名称 ='{0} '  AND ", 
				SqlText(strCurrency));
			strSql += string.Format("  销售订单_出货主表.交易格式 = '{0}' ) AND ", 
				strBodClass);
			// Session uid must be set; a missing entry throws here, before any query runs.
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ", SqlText(Session["uid"].ToString()));

			DBZenberia myData = new DBZenberia();
			int intNum = 0;
			try
			{
				// Any exception from the query leaves intNum at 0, so a failed query is reported
				// to the user as having no data.
				intNum = myData.ExecuteSelectCommand(strSql,"销售订单_出货主表");
			}
			catch
			{}
						
			// At least one row must come back for printing to go ahead.
			if (intNum < 1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 不按业务员打印时，查询条件范围内，有没有数据可供打印
		/// </summary>
		/// <returns></returns>
		private bool HaveData_SalesID()
		{
			string strBodClass = "";
			string strStatusCL = "";
			string strStatusOP = "";
			string strCurrency = "";
			// Same query as HaveData_ClientID, except that the range applies to the salesperson
			// column, bounded by txtSalesID1 and txtSalesID2.
			InitData(out strBodClass, out strStatusCL, out strStatusOP, out strCurrency);

			string strSql = "select *";
			strSql += "   FROM   销售订单_出货主表,销售订单_出货子表,基础信息_客户档案,物料档案_基本档案";
			// 过滤条件...
			strSql += "   WHERE ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSql += "    ( 物料档案_基本档案.物料编号 =* 销售订单_出货子表.物料编号)  AND ";
			strSql += "    ( 销售订单_出货子表.交易格式 = 销售订单_出货主表.交易格式 ) AND ";
			strSql += "    ( 销售订单_出货子表.出货单号 = 销售订单_出货主表.出货单号 ) AND ";
			strSql += "    ( 基础信息_客户档案.客户编号 = 销售订单_出货主表.客户编号 ) AND ";
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ", 
				SqlText(this.txtDateFrom.Text == "" ? "1900-1-1" : this.txtDateFrom.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ", 
				SqlText(this.txtDateTo.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.业务员 >='{0} ') AND ", 
				SqlText(this.txtSalesID1.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.业务员 <='{0} ') AND ", 
				SqlText(this.txtSalesID2.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR ", 
				strStatusOP);
			strSql += string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND ", 
				strStatusCL);
			strSql += string.Format(" ( 销售订单_出货主表.货币名称 ='{0} '  AND ", 
				SqlText(strCurrency));
			strSql += string.Format("  销售订单_出货主表.交易格式 = '{0}' ) AND ", 
				strBodClass);
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ", SqlText(Session["uid"].ToString()));

			DBZenberia myData = new DBZenberia();
			int intNum = 0;
			try
			{
				// As in HaveData_ClientID, an exception here counts as no data.
				intNum = myData.ExecuteSelectCommand(strSql,"销售订单_出货主表");
			}
			catch
			{}
						
			if (intNum < 1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 不按单据编号打印时，查询条件范围内，有没有数据可供打印
		/// </summary>
		/// <returns></returns>
		private bool HaveData_BodID()
		{
			string strBodClass = "";
			string strStatusCL = "";
			string strStatusOP = "";
			string strCurrency = "";
			// Same query as HaveData_ClientID, except that the range applies to the shipment
			// number column, bounded by txtBodID1 and txtBodID2.
			InitData(out strBodClass, out strStatusCL, out strStatusOP, out strCurrency);

			string strSql = "select *";
			strSql += "   FROM   销售订单_出货主表,销售订单_出货子表,基础信息_客户档案,物料档案_基本档案";
			// 过滤条件...
			strSql += "   WHERE ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSql += "    ( 物料档案_基本档案.物料编号 =* 销售订单_出货子表.物料编号)  AND ";
			strSql += "    ( 销售订单_出货子表.交易格式 = 销售订单_出货主表.交易格式 ) AND ";
			strSql += "    ( 销售订单_出货子表.出货单号 = 销售订单_出货主表.出货单号 ) AND ";
			strSql += "    ( 基础信息_客户档案.客户编号 = 销售订单_出货主表.客户编号 ) AND ";
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ", 
				SqlText(this.txtDateFrom.Text == "" ? "1900-1-1" : this.txtDateFrom.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ", 
				SqlText(this.txtDateTo.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.出货单号 >='{0} ') AND ", 
				SqlText(this.txtBodID1.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.出货单号 <='{0} ') AND ", 
				SqlText(this.txtBodID2.Text.Trim()));
			strSql += string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR ", 
				strStatusOP);
			strSql += string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND ", 
				strStatusCL);
			strSql += string.Format(" ( 销售订单_出货主表.货币名称 ='{0} '  AND ", 
				SqlText(strCurrency));
			strSql += string.Format("  销售订单_出货主表.交易格式 = '{0}' ) AND ", 
				strBodClass);
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ", SqlText(Session["uid"].ToString()));

			DBZenberia myData = new DBZenberia();
			int intNum = 0;
			try
			{
				intNum = myData.ExecuteSelectCommand(strSql,"销售订单_出货主表");
			}
			catch
			{}
						
			if (intNum < 1)
			{
				return false;
			}

			return true;
		}
		#endregion

		#region DoPrint_XX()
		/// <summary>
		/// 不按客户编号打印
		/// </summary>
		private void DoPrint_ClientID()
		{
			// Loads printbill_CR1.rpt from under the application path; DoPrint_BodID uses the same
			// report file.
			ReportDocument myReport = new ReportDocument();
			myReport.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Invoice/printbill_CR1.rpt"));
			// 定义过滤条件...
			string strRecordSelection = "";
			// The selection formula repeats the query's filters in Crystal syntax, with field
			// names in braces, strings in single quotes and dates between # signs. Bill class,
			// status and currency come from ViewState, so InitData must already have run in this
			// request.
			strRecordSelection += string.Format("  {0} ='{1}' AND  ", 
				"{销售订单_出货主表.交易格式}",
				FormulaText(this.ViewState["strBodClass"].ToString()));					   
			strRecordSelection += string.Format("  {0} >='{1}' AND  ", 
				"{销售订单_出货主表.客户编号}",
				FormulaText(this.txtClientID1.Text.Trim()));					   
			strRecordSelection += string.Format("  {0} <='{1}' AND  ", 
				"{销售订单_出货主表.客户编号}",
				FormulaText(this.txtClientID2.Text.Trim()));					   
			// Convert.ToDateTime parses the date text that InspectData checked, and string.Format
			// writes the DateTime in the current culture inside the # literal. An empty start date
			// becomes 1900-1-1.
			strRecordSelection += string.Format("  {0} >=  #{1}#  AND ", 
				"{销售订单_出货主表.单据日期}",
				Convert.ToDateTime(this.txtDateFrom.Text ==""?"1900-1-1":this.txtDateFrom.Text));					   
			strRecordSelection += string.Format("  {0} <=  #{1}#  AND ", 
				"{销售订单_出货主表.单据日期}",
				Convert.ToDateTime(this.txtDateTo.Text));					   
			// CL is tested first and OP second, the reverse of the SQL order; joined by OR, the
			// result is the same.
			strRecordSelection += string.Format(" ({0} ='{1}'  OR ", 
				"{销售订单_出货主表.状态}",
				FormulaText(this.ViewState["statuscl"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}' ) AND ", 
				"{销售订单_出货主表.状态}",
				FormulaText(this.ViewState["statusop"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}'  AND ", 
				"{销售订单_出货主表.货币名称}",
				FormulaText(this.ViewState["strCurrency"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}'   ", 
				"{销售订单_出货主表.创建人}",
				FormulaText(Session["uid"].ToString()));					   

			// Assigning the formula replaces any record selection stored in the report file.
			myReport.DataDefinition.RecordSelectionFormula = strRecordSelection;
			
			// 设置参数值...
			myReport = SetParameters(myReport);					   

			// The report object reaches the shared print page through Session reportSource, and
			// Response.Redirect then ends this response.
			Session["reportSource"] = myReport;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 不按业务员打印
		/// </summary>
		private void DoPrint_SalesID()
		{
			ReportDocument myReport = new ReportDocument();
			// Uses printbill_CR2.rpt; the filters are those of DoPrint_ClientID, with the range
			// moved to the salesperson column.
			myReport.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Invoice/printbill_CR2.rpt"));
			// 定义过滤条件...
			string strRecordSelection = "";
			strRecordSelection += string.Format("  {0} ='{1}' AND  ", 
				"{销售订单_出货主表.交易格式}",
				FormulaText(this.ViewState["strBodClass"].ToString()));					   
			strRecordSelection += string.Format("  {0} >='{1}' AND  ", 
				"{销售订单_出货主表.业务员}",
				FormulaText(this.txtSalesID1.Text.Trim()));					   
			strRecordSelection += string.Format("  {0} <='{1}' AND  ", 
				"{销售订单_出货主表.业务员}",
				FormulaText(this.txtSalesID2.Text.Trim()));					   
			strRecordSelection += string.Format("  {0} >=  #{1}#  AND ", 
				"{销售订单_出货主表.单据日期}",
				Convert.ToDateTime(this.txtDateFrom.Text ==""?"1900-1-1":this.txtDateFrom.Text));					   
			strRecordSelection += string.Format("  {0} <=  #{1}#  AND ", 
				"{销售订单_出货主表.单据日期}",
				Convert.ToDateTime(this.txtDateTo.Text));					   
			strRecordSelection += string.Format(" ({0} ='{1}'  OR ", 
				"{销售订单_出货主表.状态}",
				FormulaText(this.ViewState["statuscl"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}' ) AND ", 
				"{销售订单_出货主表.状态}",
				FormulaText(this.ViewState["statusop"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}'  AND ", 
				"{销售订单_出货主表.货币名称}",
				FormulaText(this.ViewState["strCurrency"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}'   ", 
				"{销售订单_出货主表.创建人}",
				FormulaText(Session["uid"].ToString()));					   

			myReport.DataDefinition.RecordSelectionFormula = strRecordSelection;
			
			// 设置参数值...
			myReport = SetParameters(myReport);					   

			Session["reportSource"] = myReport;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 不按单据编号打印
		/// </summary>
		private void DoPrint_BodID()
		{
			ReportDocument myReport = new ReportDocument();
			// Reuses printbill_CR1.rpt, with the range on the shipment number column; everything
			// else matches DoPrint_ClientID.
			myReport.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Invoice/printbill_CR1.rpt"));
			// 定义过滤条件...
			string strRecordSelection = "";
			strRecordSelection += string.Format("  {0} ='{1}' AND  ", 
				"{销售订单_出货主表.交易格式}",
				FormulaText(this.ViewState["strBodClass"].ToString()));					   
			strRecordSelection += string.Format("  {0} >='{1}' AND  ", 
				"{销售订单_出货主表.出货单号}",
				FormulaText(this.txtBodID1.Text.Trim()));					   
			strRecordSelection += string.Format("  {0} <='{1}' AND  ", 
				"{销售订单_出货主表.出货单号}",
				FormulaText(this.txtBodID2.Text.Trim()));					   
			strRecordSelection += string.Format("  {0} >=  #{1}#  AND ", 
				"{销售订单_出货主表.单据日期}",
				Convert.ToDateTime(this.txtDateFrom.Text ==""?"1900-1-1":this.txtDateFrom.Text));					   
			strRecordSelection += string.Format("  {0} <=  #{1}#  AND ", 
				"{销售订单_出货主表.单据日期}",
				Convert.ToDateTime(this.txtDateTo.Text));					   
			strRecordSelection += string.Format(" ({0} ='{1}'  OR ", 
				"{销售订单_出货主表.状态}",
				FormulaText(this.ViewState["statuscl"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}' ) AND ", 
				"{销售订单_出货主表.状态}",
				FormulaText(this.ViewState["statusop"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}'  AND ", 
				"{销售订单_出货主表.货币名称}",
				FormulaText(this.ViewState["strCurrency"].ToString()));					   
			strRecordSelection += string.Format("  {0} ='{1}'   ", 
				"{销售订单_出货主表.创建人}",
				FormulaText(Session["uid"].ToString()));					   

			myReport.DataDefinition.RecordSelectionFormula = strRecordSelection;
			
			// 设置参数值...
			myReport = SetParameters(myReport);					   

			Session["reportSource"] = myReport;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		#endregion

		#region SetParameters()
		/// <summary>
		/// 设置参数
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private ReportDocument SetParameters(ReportDocument source)
		{
			// Each parameter is set by applying a new ParameterValues collection that holds one
			// discrete value; every parameter name used here must exist in the loaded report file.
			ParameterValues myValues = new ParameterValues();
			ParameterDiscreteValue myValue = new ParameterDiscreteValue();
			// 设置"打印者"...
			string strSql = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in " + 
				"(select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + 
				SqlText(Session["uid"].ToString()) + "')";
			DBZenberia myData = new DBZenberia();
			// The printer parameter takes the post name of the current user: the subquery finds
			// the user's post numbers, and the first column of the first returned row is used.
			// With no row the value is empty.
			if (myData.ExecuteSelectCommand(strSql, "基础信息_岗位编号") > 0)
			{
				myValue.Value = myData.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				myValue.Value = "";
			}			
			myValues.Add(myValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myValues);

			// 设置参数：出货/退货...
			ParameterDiscreteValue inout = new ParameterDiscreteValue();
			// Chooses the shipment or return label from the same radio list that set the bill
			// class.
			if (this.Rbtn1.SelectedIndex == 0)
			{
				// 出货单
				inout.Value = "出货";
			}
			else
			{
				// 退货单
				inout.Value = "退货";
			}			
			myValues = new ParameterValues();
			myValues.Add(inout);
			source.DataDefinition.ParameterFields["出货/退货"].ApplyCurrentValues(myValues);

			// 设置参数：打印范围、已按什么条件打印...
			myValue = new ParameterDiscreteValue();
			ParameterDiscreteValue value1 = new ParameterDiscreteValue();
			// The range text shows the bounds exactly as typed, untrimmed, followed by both status
			// values. For example, a client range from A to B produces text that starts [客户编号： A
			// --  B].
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0:
					myValue.Value = "[客户编号： "+this.txtClientID1.Text+" --  "+this.txtClientID2.Text+
						"]  [单据日期： "+this.txtDateFrom.Text+" --  "+this.txtDateTo.Text+
						"]  [状态： "+this.ViewState["statusop"].ToString()+" "+this.ViewState["statuscl"].ToString()+" ]";
					// value1 holds the grouping label and is set only for the client and document
					// number ranges.
					value1.Value = "客户";
					break;
				case 1:
					myValue.Value = "[业务员编号： "+this.txtSalesID1.Text+" --  "+this.txtSalesID2.Text+
						"]  [单据日期： "+this.txtDateFrom.Text+" --  "+this.txtDateTo.Text+
						"]  [状态： "+this.ViewState["statusop"].ToString()+" "+this.ViewState["statuscl"].ToString()+" ]";
					break;
				case 2:
					myValue.Value = "[单据编号： "+this.txtBodID1.Text+" --  "+this.txtBodID2.Text+
						"]  [单据日期： "+this.txtDateFrom.Text+" --  "+this.txtDateTo.Text+
						"]  [状态： "+this.ViewState["statusop"].ToString()+" "+this.ViewState["statuscl"].ToString()+" ]";
					value1.Value = "单据";
					break;
				default:
					break;
			}
			// The 客户/单据 parameter is applied only for indexes 0 and 2; for the salesperson range
			// it is not set here.
			if (this.ddlPrint.SelectedIndex == 0 || this.ddlPrint.SelectedIndex == 2)
			{
				// 不按客户编号打印或按单据编号打印
				myValues = new ParameterValues();
				myValues.Add(value1);
				source.DataDefinition.ParameterFields["客户/单据"].ApplyCurrentValues(myValues);
			}
			myValues = new ParameterValues();
			myValues.Add(myValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(myValues);

			// 设置参数：是否是明细...
			myValues = new ParameterValues();
			myValue = new ParameterDiscreteValue();
			// bDisplayBod is true unless cBox1 is checked.
			if(this.cBox1.Checked)
			{
				// 如果选定了已按出货单汇总打印
				myValue.Value = false;
			}
			else
			{
				myValue.Value = true;
			}
			myValues.Add(myValue);
			source.DataDefinition.ParameterFields["bDisplayBod"].ApplyCurrentValues(myValues);

			// 设置参数：是否显示总计...
			myValues = new ParameterValues();
			myValue = new ParameterDiscreteValue();
			// bDisplayTotal is true unless cBox3 is checked.
			if(this.cBox3.Checked)
			{
				// 如果选定了不打印总计
				myValue.Value = false;
			}
			else
			{
				myValue.Value = true;
			}
			myValues.Add(myValue);
			source.DataDefinition.ParameterFields["bDisplayTotal"].ApplyCurrentValues(myValues);			
			
			// Returns the same instance that was passed in, changed in place.
			return source;
		}
		#endregion

		#region Text_OnDlbClick()
		/// <summary>
		/// 进入主界面的时候，
		/// 检测是否有日期、货币编号或业务员编号返回
		/// </summary>
		private void Text_OnDlbClick() 
		{
			// Checks in this order for a value a pick dialog left in Session. The first one found
			// is written into its text box and cleared from Session so it is used only once, and
			// the method returns early. Date, client, person and currency values go to the control
			// named by the clickedid query value.
			if (Session["Date"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["Date"].ToString().Trim();
				Session["Date"] = null;
				return;
			}
			else if (Session["ClientID"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClientID"].ToString().Trim();
				Session["ClientID"] = null;
				return;
			}
			else if (Session["BodID"] != null)
			{
				((TextBox)this.Page.FindControl(this.ViewState["txtBodID"].ToString())).Text = Session["BodID"].ToString().Trim();
				Session["BodID"] = null;
				this.ViewState["txtBodID"] = null;
				return;
			}
			else if (Session["CancelID"] != null)
			{
				((TextBox)this.Page.FindControl(this.ViewState["txtBodID"].ToString())).Text = Session["CancelID"].ToString().Trim();
				Session["CancelID"] = null;
				this.ViewState["txtBodID"] = null;
				return;
			}
			else if (Session["PersonnalID"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();
				Session["PersonnalID"] = null;
				return;
			}
			else if (Session["Currency"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["Currency"].ToString().Trim();
				Session["Currency"] = null;
				return;
			}
			else if (Request.QueryString["clickedid"] != null)
			{
				// 双击了单据编号
				if (Request.QueryString["clickedid"].ToString() == "txtBodID1" ||
					Request.QueryString["clickedid"].ToString() == "txtBodID2")
				{
					this.ViewState.Add("txtBodID", Request.QueryString["clickedid"].ToString());
					switch (this.Rbtn1.SelectedIndex)
					{
						case 0:
							JSUtil.OpenDialog(this, "bodNumber_choose.aspx", 250, 500, "printbill_main");
							break;
						case 1:
							JSUtil.OpenDialog(this, "cancelid_choose.aspx", 250, 500, "printbill_main");
							break;
						default:
							break;
					}
				}
			}

			// Reached only when no pending value was used; it resets the form action to this page.
			JSUtil.ExecuteBlock( this, "printbill_main.action=\"printbill_main.aspx\"");
		}
		#endregion

		#region InvisibleAll()/VisibleFirst()/VisibleSecond()
		/// <summary>
		/// 隐藏所有控件
		/// </summary>
		private void InvisibleAll()
		{
			// Hides the labels and text boxes of all three ranges; each caller then shows a single
			// group.
			this.LabBodID.Visible = false;
			this.LabClientID.Visible = false;
			this.LabSalesID.Visible = false;
			this.txtBodID1.Visible = false;
			this.txtBodID2.Visible = false;
			this.txtClientID1.Visible = false;
			this.txtClientID2.Visible = false;
			this.txtSalesID1.Visible = false;
			this.txtSalesID2.Visible = false;
		}

		/// <summary>
		/// 显示客户相关的文本框
		/// </summary>
		private void VisibleFirst()
		{
			this.LabClientID.Visible = true;
			this.txtClientID1.Visible = true;
			this.txtClientID2.Visible = true;
		}

		/// <summary>
		/// 显示业务员相关的文本框
		/// </summary>
		private void VisibleSecond()
		{
			this.LabSalesID.Visible = true;
			this.txtSalesID1.Visible = true;
			this.txtSalesID2.Visible = true;
		}
		/// <summary>
		/// 显示单据相关的文本框
		/// </summary>
		private void VisibleThird()
		{
			this.LabBodID.Visible = true;
			this.txtBodID1.Visible = true;
			this.txtBodID2.Visible = true;
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because it attaches printbill_main_Init
		/// to the Init event that base.OnInit raises; in the other order that handler would not
		/// run.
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
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged_1);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.printbill_main_Init);

		}
		#endregion

		private void printbill_main_Init(object sender, System.EventArgs e)
		{		
			// Sets the starting layout to the client range and adds ondblclick attributes that
			// call client-side script functions for each text box that has a pick dialog.
			this.InvisibleAll();
			this.VisibleFirst();
			this.txtBodID1.Attributes.Add("Ondblclick","dblClickBodID()");
			this.txtBodID2.Attributes.Add("Ondblclick","dblClickBodID()");
			this.txtDateFrom.Attributes.Add("Ondblclick","dblClickDate()");
			this.txtDateTo.Attributes.Add("Ondblclick","dblClickDate()");
			this.txtClientID1.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtClientID2.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtSalesID1.Attributes.Add("Ondblclick","dblClickSalesID()");
			this.txtSalesID2.Attributes.Add("Ondblclick","dblClickSalesID()");
			this.txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
		}

		private void ddlPrint_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			// Shows only the controls of the range picked in ddlPrint; any other index leaves the
			// layout unchanged.
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0:
					this.InvisibleAll();
					this.VisibleFirst();
					break;
				case 1:
					this.InvisibleAll();
					this.VisibleSecond();
					break;
				case 2:
					this.InvisibleAll();
					this.VisibleThird();
					break;
				default:
					break;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The clicked button is recognised by the text its ToString returns, so renaming a
			// button changes which branch runs.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}	
		
			if (sender.ToString() =="ToolbarButton - btnPrint")
			{
				this.DealWithPrint();
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for in order: a static page under help, then a database entry
				// found through DBUtil.IsHelpExists; otherwise an alert shows the message from
				// ZenberiaDataBase.Info.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Invoice\\printbill.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Invoice/printbill.htm",250);
				}
				else if (DBUtil.IsHelpExists("SalesOrder/Invoice/printbill.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/printbill.aspx",250);
				}
				else
				{
					ZenberiaDataBase helpinfo = new ZenberiaDataBase();
					JSUtil.Alert(this,helpinfo.Info(1400));
				}

				return;
			}
		}
	
	}
}
