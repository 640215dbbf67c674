/*
 * Prints one of three Crystal Reports over sales rows filtered by a client range, an optional
 * currency, one year and a month span, plus a product ID range or a product class range for the
 * second and third ddlPrint choices. A print starts from the OK toolbar button or from a request
 * carrying Event=OnEnterPress. DealWithPrint validates the boxes and picks a report by ddlPrint
 * index. A matching SQL query confirms rows exist, the same filters become the report's record
 * selection formula, and the report goes into the session before a redirect to the shared print
 * page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;
using System.Data.SqlClient;
using System.IO;

namespace brametra.SalesOrder.Statistics
{
	public class increaseclient_main : System.Web.UI.Page
	{
		/// <summary>
		/// Each numbered pair of boxes is an inclusive range, 1 the lower and 2 the upper bound,
		/// compared as text; txtYear1 gives one year and txtMonth1 and txtMonth2 a month span
		/// within it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtClientID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtClientID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// SelectedIndex chooses the report: 0 client only, 1 adds the product ID range, 2 adds the
		/// product class range. DealWithPrint, InspectData, SetParameters and the layout handler
		/// all branch on these same three values.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Blank means every currency, both in the SQL pre-check and in the report formula.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCurrency;
	
		/// <summary>
		/// Runs on every request. A value returned from a lookup window is copied into its box
		/// first, so it is already in place when DealWithPrint reads the boxes in the same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			if(Request.QueryString["Event"] == "OnEnterPress")
			{
				// Resets the form action so a later submit, including one after an alert, does not
				// carry Event=OnEnterPress and print again.
				JSUtil.ExecuteBlock(this,"increaseclient_main.action=\"increaseclient_main.aspx\"");
				DealWithPrint();
			}

		}

		/// <summary>
		/// Doubles each single quote so a typed value can sit inside a '...' literal in the SQL and
		/// formula text; for example O'Neil becomes O''Neil, and null becomes an empty string.
		/// </summary>
		private static string EscapeQuote(string value)
		{
			return (value == null) ? "" : value.Replace("'","''");
		}

		/// <summary>
		/// The clickedid query-string value names the text box to fill. Each of the four session
		/// keys that is set is trimmed, written into that box and then cleared, so it is not
		/// applied again on a later request. If several are set, the last checked wins: ClassID
		/// over BomID over Currency over ClientID.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"] != null)
			{
				if(Session["ClientID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString() )).Text = Session["ClientID"].ToString().Trim();
					Session["ClientID"] = null;
				}
				if(Session["Currency"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString() )).Text = Session["Currency"].ToString().Trim();
					Session["Currency"] = null;
				}
				if(Session["BomID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString() )).Text = Session["BomID"].ToString().Trim();
					Session["BomID"] = null;
				}
				if(Session["ClassID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString() )).Text = Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;
				}
			
				// Points the form at the bare page URL, so the next submit drops clickedid and
				// does not refill the box.
				JSUtil.ExecuteBlock(this,"increaseclient_main.action=\"increaseclient_main.aspx\"");
			}
		}
		/// <summary>
		/// InspectData must run first, because the DoPrint methods call int.Parse on txtMonth2 and
		/// on a non-blank year or start month, and those boxes are checked there. Index 0 prints
		/// increaseclient_CR1.rpt, 1 prints CR2 and 2 prints CR3; any other index does nothing.
		/// </summary>
		private void DealWithPrint()
		{
			if(!InspectData())
				return;
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
					DoPrint_Client();
					break;
				case 1:
					DoPrint_ClientProductID();
					break;
				case 2:
					DoPrint_ClientProductClass();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// HaveClientData runs before the report is loaded, so an empty selection gets an alert
		/// instead of an empty report. The formula below repeats that query's filters in Crystal
		/// syntax, so the two must be changed together or the check and the printed rows will
		/// differ.
		/// </summary>
		private void DoPrint_Client()
		{
			if(!HaveClientData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument reportDocument = new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseclient_CR1.rpt"));
			string RecordSelectionFormula = "";
			// A blank txtCurrency makes the first test '' ='' true, so the bracket matches every
			// currency; otherwise only rows whose currency field equals the typed text pass.
			RecordSelectionFormula =		RecordSelectionFormula + string.Format("  ( '{0}' ='{1}' OR ",
				EscapeQuote(this.txtCurrency.Text.Trim()),"");
			RecordSelectionFormula =		RecordSelectionFormula + string.Format("   {0} ='{1}') AND ",
				"{销售订单_客户货币.货币名称}",EscapeQuote(this.txtCurrency.Text.Trim()));
			// Client IDs compare as strings and both bounds are inclusive. For example, A001 to
			// A050 keeps A02 but not A051, and a blank lower bound lets every ID pass this test.
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >='{1}') AND ",
				"{销售订单_客户货币.客户编号}",EscapeQuote(this.txtClientID1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} <='{1}') AND ",
				"{销售订单_客户货币.客户编号}",EscapeQuote(this.txtClientID2.Text.Trim()));
			// A blank year becomes DateTime.Now.Year and a blank start month becomes 1. So blank
			// year, blank txtMonth1 and txtMonth2 6 give a year equal to the current year and a
			// month range of 1 to 6.
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} = {1} ) AND ",
				"{销售订单_客户货币.年}",(this.txtYear1.Text=="")?DateTime.Now.Year:int.Parse(txtYear1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >={1} AND {2} <={3}) AND ",
				"{销售订单_客户货币.月}",(txtMonth1.Text=="")?1:int.Parse(txtMonth1.Text.Trim()),
				"{销售订单_客户货币.月}",int.Parse(txtMonth2.Text.Trim()));
			// Keeps a row only when the quantity pair or the amount pair nets to non-zero,
			// counting nulls as 0. A row with 10 sold and 10 returned and equal amounts is
			// dropped; 10 sold with a null return is kept.
			RecordSelectionFormula =		RecordSelectionFormula +  " ( ((IIF (IsNull ({销售订单_客户货币.销售数量}),0 ,{销售订单_客户货币.销售数量}) )-(IIF (IsNull ({销售订单_客户货币.销退数量}),0 ,{销售订单_客户货币.销退数量}))<> 0 )  OR ";
			RecordSelectionFormula =		RecordSelectionFormula +  "  ((IIF (IsNull ({销售订单_客户货币.销售金额}),0 ,{销售订单_客户货币.销售金额}) )-(IIF (IsNull ({销售订单_客户货币.销退金额}),0 ,{销售订单_客户货币.销退金额}))<> 0 ) )  ";
			reportDocument.DataDefinition.RecordSelectionFormula = RecordSelectionFormula;
			// Parameters are filled on the loaded report after the formula is set; SetParameters
			// returns the same document.
			reportDocument = this.SetParameters( reportDocument );

			// The print page takes the report from Session["reportSource"], so it is stored before
			// the redirect. Response.Redirect with one argument ends the response here.
			Session["reportSource"]=reportDocument;		
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		
		/// <summary>
		/// Same flow as DoPrint_Client, using HaveClientProductID and increaseclient_CR2.rpt and
		/// adding a product ID range.
		/// </summary>
		private void DoPrint_ClientProductID()
		{
			if(!HaveClientProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument reportDocument = new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseclient_CR2.rpt"));
			string RecordSelectionFormula = "";
			RecordSelectionFormula =		RecordSelectionFormula + string.Format("  ( '{0}' ='{1}' OR ",
				EscapeQuote(this.txtCurrency.Text.Trim()),"");
			RecordSelectionFormula =		RecordSelectionFormula + string.Format("   {0} ='{1}') AND ",
				"{销售订单_客户产品.货币名称}",EscapeQuote(this.txtCurrency.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >='{1}') AND ",
				"{销售订单_客户产品.客户编号}",EscapeQuote(this.txtClientID1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} <='{1}') AND ",
				"{销售订单_客户产品.客户编号}",EscapeQuote(this.txtClientID2.Text.Trim()));
			// A blank txtProductID1 leaves the lower bound open; InspectData has already required
			// txtProductID2 for this index.
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >='{1}') AND ",
				"{销售订单_客户产品.物料编号}",EscapeQuote(this.txtProductID1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} <='{1}') AND ",
				"{销售订单_客户产品.物料编号}",EscapeQuote(this.txtProductID2.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} = {1} ) AND ",
				"{销售订单_客户产品.年}",(this.txtYear1.Text=="")?DateTime.Now.Year:int.Parse(txtYear1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >={1} AND {2} <={3}) AND ",
				"{销售订单_客户产品.月}",(txtMonth1.Text=="")?1:int.Parse(txtMonth1.Text.Trim()),
				"{销售订单_客户产品.月}",int.Parse(txtMonth2.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula +  " ( ((IIF (IsNull ({销售订单_客户产品.销售数量}),0 ,{销售订单_客户产品.销售数量}) )-(IIF (IsNull ({销售订单_客户产品.销退数量}),0 ,{销售订单_客户产品.销退数量}))<> 0 )  OR ";
			RecordSelectionFormula =		RecordSelectionFormula +  "  ((IIF (IsNull ({销售订单_客户产品.销售金额}),0 ,{销售订单_客户产品.销售金额}) )-(IIF (IsNull ({销售订单_客户产品.销退金额}),0 ,{销售订单_客户产品.销退金额}))<> 0 ) )  ";
			reportDocument.DataDefinition.RecordSelectionFormula = RecordSelectionFormula;
			reportDocument = this.SetParameters( reportDocument );

			Session["reportSource"]=reportDocument;		
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		
		/// <summary>
		/// Same flow as DoPrint_Client, using HaveClientProductClass and increaseclient_CR3.rpt and
		/// adding a product class range on 商品代码.
		/// </summary>
		private void DoPrint_ClientProductClass()
		{
			if(!HaveClientProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument reportDocument = new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseclient_CR3.rpt"));
			string RecordSelectionFormula = "";
			RecordSelectionFormula =		RecordSelectionFormula + string.Format("  ( '{0}' ='{1}' OR ",
				EscapeQuote(this.txtCurrency.Text.Trim()),"");
			RecordSelectionFormula =		RecordSelectionFormula + string.Format("   {0} ='{1}') AND ",
				"{销售订单_客户商品.货币名称}",EscapeQuote(this.txtCurrency.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >='{1}') AND ",
				"{销售订单_客户商品.客户编号}",EscapeQuote(this.txtClientID1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} <='{1}') AND ",
				"{销售订单_客户商品.客户编号}",EscapeQuote(this.txtClientID2.Text.Trim()));
			// A blank txtProductClass1 leaves the lower bound open; InspectData has already
			// required txtProductClass2 for this index.
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >='{1}') AND ",
				"{销售订单_客户商品.商品代码}",EscapeQuote(this.txtProductClass1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} <='{1}') AND ",
				"{销售订单_客户商品.商品代码}",EscapeQuote(this.txtProductClass2.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} = {1} ) AND ",
				"{销售订单_客户商品.年}",(this.txtYear1.Text=="")?DateTime.Now.Year:int.Parse(txtYear1.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula + string.Format(" ( {0} >={1} AND {2} <={3}) AND ",
				"{销售订单_客户商品.月}",(txtMonth1.Text=="")?1:int.Parse(txtMonth1.Text.Trim()),
				"{销售订单_客户商品.月}",int.Parse(txtMonth2.Text.Trim()));
			RecordSelectionFormula =		RecordSelectionFormula +  " ( ((IIF (IsNull ({销售订单_客户商品.销售数量}),0 ,{销售订单_客户商品.销售数量}) )-(IIF (IsNull ({销售订单_客户商品.销退数量}),0 ,{销售订单_客户商品.销退数量}))<> 0 )  OR ";
			RecordSelectionFormula =		RecordSelectionFormula +  "  ((IIF (IsNull ({销售订单_客户商品.销售金额}),0 ,{销售订单_客户商品.销售金额}) )-(IIF (IsNull ({销售订单_客户商品.销退金额}),0 ,{销售订单_客户商品.销退金额}))<> 0 ) )  ";
			reportDocument.DataDefinition.RecordSelectionFormula = RecordSelectionFormula;
			reportDocument = this.SetParameters( reportDocument );

			Session["reportSource"]=reportDocument;		
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		private bool HaveClientData()
		{
			string selectCmd = "select distinct 销售订单_客户货币.客户编号,销售订单_客户货币.货币名称,销售订单_客户货币.年";
			selectCmd = selectCmd + "    FROM   销售订单_客户货币,基础信息_客户档案";
			selectCmd = selectCmd + "    WHERE  (销售订单_客户货币.客户编号=基础信息_客户档案.客户编号) AND";
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户货币.客户编号 >='{0} ') AND ",EscapeQuote(this.txtClientID1.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户货币.客户编号 <='{0} ') AND ",EscapeQuote(this.txtClientID2.Text.Trim()));
			// A blank txtCurrency makes this first test match, letting every currency through as
			// in the report formula.
			selectCmd = selectCmd + string.Format("  ( '{0}' ='{1} ' OR ",EscapeQuote(this.txtCurrency.Text.Trim()),"");
			selectCmd = selectCmd + string.Format("   销售订单_客户货币.货币名称 ='{0} ') AND ",EscapeQuote(this.txtCurrency.Text.Trim()));
			// For a blank year this takes the first four characters of today's short date string,
			// while the formula and the 打印范围 text use DateTime.Now.Year.
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户货币.年 ={0} ) AND ",(txtYear1.Text=="")?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(txtYear1.Text.Trim()) );
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户货币.月 >={0} AND 销售订单_客户货币.月 <={1}) AND ",
				(this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			// Same non-zero net test as the formula, with ISNULL turning nulls into 0.
			selectCmd = selectCmd + "  ((ISNULL(销售订单_客户货币.销售数量,0)-ISNULL(销售订单_客户货币.销退数量,0) <> 0 ) OR ";
			selectCmd = selectCmd + "  (ISNULL(销售订单_客户货币.销售金额,0)-ISNULL(销售订单_客户货币.销退金额,0) <> 0 )) ";
			DBZenberia objDB = new DBZenberia();
			int I = 0;
			try
			{
				I = objDB.ExecuteSelectCommand(selectCmd,"销售订单_客户货币");
			}
			catch
			{
			}
			if(I < 1)
				return false;
			
			return true;
		}

		/// <summary>
		/// Same check as HaveClientData over 销售订单_客户产品. It is also joined on 物料编号 to 物料档案_基本档案, so
		/// products missing there do not count, and it is bounded by the product ID range.
		/// </summary>
		private bool HaveClientProductID()
		{
			string selectCmd = "select distinct 销售订单_客户产品.客户编号,销售订单_客户产品.货币名称,销售订单_客户产品.物料编号,销售订单_客户产品.年";
			selectCmd = selectCmd + "    FROM   销售订单_客户产品,物料档案_基本档案,基础信息_客户档案";
			selectCmd = selectCmd + "    WHERE  (销售订单_客户产品.物料编号=物料档案_基本档案.物料编号) AND";
			selectCmd = selectCmd + "    (销售订单_客户产品.客户编号=基础信息_客户档案.客户编号) AND";
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户产品.客户编号 >='{0} ') AND ",EscapeQuote(this.txtClientID1.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户产品.客户编号 <='{0} ') AND ",EscapeQuote(this.txtClientID2.Text.Trim()));
			selectCmd = selectCmd + string.Format("  ( '{0}' ='{1} ' OR ",EscapeQuote(this.txtCurrency.Text.Trim()),"");
			selectCmd = selectCmd + string.Format("   销售订单_客户产品.货币名称 ='{0} ') AND ",EscapeQuote(this.txtCurrency.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户产品.物料编号 >='{0} ') AND ",EscapeQuote(this.txtProductID1.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户产品.物料编号 <='{0} ') AND ",EscapeQuote(this.txtProductID2.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户产品.年 ={0} ) AND ",(txtYear1.Text=="")?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(txtYear1.Text.Trim()) );
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户产品.月 >={0} AND 销售订单_客户产品.月 <={1}) AND ",
				(this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			selectCmd = selectCmd + "  ((ISNULL(销售订单_客户产品.销售数量,0)-ISNULL(销售订单_客户产品.销退数量,0) <> 0 ) OR ";
			selectCmd = selectCmd + "  (ISNULL(销售订单_客户产品.销售金额,0)-ISNULL(销售订单_客户产品.销退金额,0) <> 0 )) ";
			DBZenberia objDB = new DBZenberia();
			int I = 0;
			try
			{
				I = objDB.ExecuteSelectCommand(selectCmd,"销售订单_客户产品");
			}
			catch
			{
			}
			if(I < 1)
				return false;
			
			return true;
		}

		/// <summary>
		/// Same check as HaveClientData over 销售订单_客户商品. It also requires 商品代码 to match a 设计分类 in
		/// 物料档案_设计分类 and is bounded by the product class range.
		/// </summary>
		private bool HaveClientProductClass()
		{
			string selectCmd = "select distinct 销售订单_客户商品.客户编号,销售订单_客户商品.货币名称,销售订单_客户商品.商品代码,销售订单_客户商品.年";
			selectCmd = selectCmd + "    FROM   销售订单_客户商品,基础信息_客户档案,物料档案_设计分类";
			selectCmd = selectCmd + "    WHERE  (销售订单_客户商品.商品代码=物料档案_设计分类.设计分类) AND";
			selectCmd = selectCmd + "    (销售订单_客户商品.客户编号=基础信息_客户档案.客户编号) AND";
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户商品.客户编号 >='{0} ') AND ",EscapeQuote(this.txtClientID1.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户商品.客户编号 <='{0} ') AND ",EscapeQuote(this.txtClientID2.Text.Trim()));
			selectCmd = selectCmd + string.Format("  ( '{0}' ='{1} ' OR ",EscapeQuote(this.txtCurrency.Text.Trim()),"");
			selectCmd = selectCmd + string.Format("   销售订单_客户商品.货币名称 ='{0} ') AND ",EscapeQuote(this.txtCurrency.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户商品.商品代码 >='{0} ') AND ",EscapeQuote(this.txtProductClass1.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户商品.商品代码 <='{0} ') AND ",EscapeQuote(this.txtProductClass2.Text.Trim()));
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户商品.年 ={0} ) AND ",(txtYear1.Text=="")?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(txtYear1.Text.Trim()) );
			selectCmd = selectCmd + string.Format(" ( 销售订单_客户商品.月 >={0} AND 销售订单_客户商品.月 <={1}) AND ",
				(this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			selectCmd = selectCmd + "  ((ISNULL(销售订单_客户商品.销售数量,0)-ISNULL(销售订单_客户商品.销退数量,0) <> 0 ) OR ";
			selectCmd = selectCmd + "  (ISNULL(销售订单_客户商品.销售金额,0)-ISNULL(销售订单_客户商品.销退金额,0) <> 0 )) ";
			DBZenberia objDB = new DBZenberia();
			int I = 0;
			try
			{
				I = objDB.ExecuteSelectCommand(selectCmd,"销售订单_客户商品");
			}
			catch
			{
			}
			if(I < 1)
				return false;
			
			return true;
		}

		/// <summary>
		/// Fills the three parameters the report expects and returns the same document. One
		/// ParameterValues list is cleared and refilled before each field is applied. 打印者 gets a
		/// 岗位名称 for the account in Session["uid"], or "" when none is found.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues ParaValues = new ParameterValues();

			ParameterDiscreteValue pdv = new ParameterDiscreteValue();
			string selectCmd ="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + EscapeQuote(Session["uid"].ToString())+ "')";
			DBZenberia objDB = new DBZenberia();
			if(objDB.ExecuteSelectCommand(selectCmd,"基础信息_岗位编号" ) > 0)
			{
				// Only the first row is used when the account matches more than one 岗位编号.
				pdv.Value = objDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				pdv.Value = "";
			}
			ParaValues.Add(pdv);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(ParaValues);

			ParameterDiscreteValue pdv1 = new ParameterDiscreteValue();
			// Uses the same blank-year fallback as the SQL pre-check.
			pdv1.Value = (this.txtYear1.Text=="")?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(txtYear1.Text.Trim());
			ParaValues.Clear();
			ParaValues.Add(pdv1);
			source.DataDefinition.ParameterFields["Year"].ApplyCurrentValues(ParaValues);

			pdv = new ParameterDiscreteValue(); 
			// The 打印范围 text uses the untrimmed box text. For example, index 0 with clients C01 to
			// C09, blank year, blank txtMonth1 and txtMonth2 6 gives [客户编号： C01--C09][年度：current
			// year][月份：1--/6].
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
					pdv.Value = "[客户编号： "+this.txtClientID1.Text+"--"+this.txtClientID2.Text+
						"][年度："+(txtYear1.Text==""?DateTime.Now.Year.ToString():this.txtYear1.Text)+
						"][月份："+(txtMonth1.Text==""?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					break;
				case 1:
					pdv.Value = "[产品编号： "+this.txtProductID1.Text+"--"+this.txtProductID2.Text+
						"][客户编号： "+this.txtClientID1.Text+"--"+this.txtClientID2.Text+
						"][年度："+(txtYear1.Text==""?DateTime.Now.Year.ToString():this.txtYear1.Text)+
						"][月份："+(txtMonth1.Text==""?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					break;
				case 2:
					pdv.Value = "[产品类别： "+this.txtProductClass1.Text+"--"+this.txtProductClass2.Text+
						"][客户编号： "+this.txtClientID1.Text+"--"+this.txtClientID2.Text+
						"][年度："+(txtYear1.Text==""?DateTime.Now.Year.ToString():this.txtYear1.Text)+
						"][月份："+(txtMonth1.Text==""?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					break;
			}
			ParaValues.Clear();
			ParaValues.Add(pdv);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(ParaValues);

			return source;
		}
		
		/// <summary>
		/// Checks in a fixed order and stops at the first failure, alerting and then focusing or
		/// selecting the failing box. The end client ID and end month are always required. The end
		/// product ID is required only for index 1 and the end class only for index 2. Year and
		/// start month go through IVUtil only when non-blank, because blank means the current year
		/// and month 1.
		/// </summary>
		private bool InspectData()
		{
			if(this.txtClientID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束客户编号不能为空！");
				JSUtil.Focus(this,"document.all.txtClientID2");
				return false;
			}
			
			if(this.ddlPrint.SelectedIndex == 1)
			{
				if(this.txtProductID2.Text == "")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			if(this.ddlPrint.SelectedIndex == 2)
			{
				if(this.txtProductClass2.Text == "")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}

			if (this.txtMonth2.Text.ToString().Trim()=="")
			{ 
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}	
			if(!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年度输入错误！");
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
		/// Hides and disables both product range groups. Callers run it first and then show one
		/// group, so a change of report never leaves the previous choice's boxes in use.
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
		/// Shows the product ID boxes without enabling them; after InEnabledProductIDClass they
		/// appear disabled, which is the layout for index 0.
		/// </summary>
		private void VisibleProductID()
		{
			this.LabProductID1.Visible = true;
			this.LabProductID2.Visible = true;
			this.txtProductID1.Visible = true;
			this.txtProductID2.Visible = true;
		}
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
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because it attaches
		/// increaseclient_main_Init to the Init event that base.OnInit raises; in the other order
		/// the double-click wiring and starting layout would not run.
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
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.increaseclient_main_Init);

		}
		#endregion

		/// <summary>
		/// Index 0 shows the product ID boxes disabled, 1 enables them, and 2 enables the class
		/// boxes instead. The reset call comes first in each case to clear whatever the previous
		/// choice showed.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlPrint.SelectedIndex)
			{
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
				default:
					break;
			}
		}

		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with fixed texts; a button
		/// matching none of them does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
				return ;
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file under the application's help folder,
				// then an entry DBUtil reports, and otherwise the message
				// ZenberiaDataBase.Info(1400) returns.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\increaseclient.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/SalesOrder/Statistics/increaseclient.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Statistics/increaseclient.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/increaseclient.aspx",250);
				}
				else
				{
					ZenberiaDataBase zenberiaDataBase  = new ZenberiaDataBase();
					JSUtil.Alert(this,zenberiaDataBase.Info(1400));
				}
				return ;
			}
		}

		/// <summary>
		/// Adds client-side double-click handlers that call the named script functions, so those
		/// functions must exist in the page's script. It then sets the same layout
		/// ddlPrint_SelectedIndexChanged gives index 0.
		/// </summary>
		private void increaseclient_main_Init(object sender, System.EventArgs e)
		{
			this.txtClientID1.Attributes.Add("OnDblClick","DblClickClientID()");
			this.txtClientID2.Attributes.Add("OnDblClick","DblClickClientID()");
			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtCurrency.Attributes.Add("OnDblClick","DblClickCurrency()");
			InEnabledProductIDClass();
			VisibleProductID();
		}
	}
}
