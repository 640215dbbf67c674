/*
 * Prints a sales-order summary by customer, by customer and product number, or by customer and
 * product class, for ddlPrint index 0, 1 or 2. Init adds double-click scripts to the range boxes.
 * Every load copies a value left in session into the box named by the clickedid query value.
 * Printing starts from the OK button or an OnEnterPress event: it validates the inputs, runs a SQL
 * check that rows exist, loads the matching Crystal report, sets its selection formula and two
 * parameters, stores it in Session["reportSource"] and redirects to the shared print page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Xml.XPath;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Print
{
	public class printclient_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtClientID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtClientID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtCurrency;

		/// <summary>
		/// Text_OnDlbClick runs before the print check, so if one request carries both clickedid
		/// and Event=OnEnterPress, the copied value is already in its box when the filters are
		/// read.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			// OnEnterPress in the query string prints on load, the same as the OK button, after
			// the form's action is pointed back at this page.
			if (Request.QueryString["Event"] == "OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"printclient_main.action=\"printclient_main.aspx\"");//直接跳转
				DealWithPrint();
			}
		}
		/// <summary>
		/// Doubles each apostrophe so user text stays inside the single-quoted literal it is placed
		/// in, e.g. a'b becomes a''b; null is returned unchanged.
		/// </summary>
		private static string SqlQuote(string value)
		{
			if (value==null)
				return value;
			return value.Replace("'","''");
		}
		/// <summary>
		/// Does nothing unless the query string has clickedid, which must be the ID of a TextBox on
		/// this page or the cast fails. Each session key that is set is written to that box and
		/// then cleared, so it is applied once. If several are set, later ones overwrite earlier
		/// ones and ClassID wins.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if (Request.QueryString["clickedid"]!=null)
				//printclient_main.action=\"printclient_main.aspx\"让执行完双击注册动作之后不要跳转         
			{
				if (Session["ClientID"]!=null)//根据代码标志分配双击名称
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["ClientID"].ToString().Trim();
					Session["ClientID"] = null;
				}
				if (Session["Currency"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["Currency"].ToString().Trim();
					Session["Currency"] = null;
				}
				if (Session["BomID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["BomID"].ToString().Trim();
					Session["BomID"] = null;
				}
				if (Session["ClassID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;
				}
				JSUtil.ExecuteBlock(this,"printclient_main.action=\"printclient_main.aspx\"");//直接跳转
			}
			return;
		}
		/// <summary>
		/// Validation must pass first. The index then picks one of three print paths, and any other
		/// index prints nothing and shows no message.
		/// </summary>
		private void DealWithPrint()
		{
			if (!this.InspectData())
				return;//检验数据
			switch (this.ddlPrint.SelectedIndex)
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
		/// Checks with SQL that matching rows exist, alerting and stopping if not, then hands the
		/// report to the print page through Session["reportSource"]. Response.Redirect ends the
		/// response, so the session value must be set before it.
		/// </summary>
		private void DoPrint_Client()
		{
			if (!HaveClientData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument crystalReport1 = new ReportDocument();
			crystalReport1.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Print/printclient_CR1.rpt"));

			string recordsel="";

			// With a blank currency box the left test compares two empty literals, so every
			// currency passes. Otherwise only the named currency matches.
			recordsel+=string.Format("  ( '{0}' ='{1}' OR ",SqlQuote(this.txtCurrency.Text.Trim()),"");
			recordsel+=string.Format("   {0} ='{1}') AND ","{销售订单_客户货币.货币名称}",SqlQuote(this.txtCurrency.Text.Trim()));
			
			// Customer numbers are compared as strings. A blank start box gives >= '' and so
			// matches every customer, while InspectData always requires the end box.
			recordsel+=string.Format(" ( {0} >='{1}') AND ","{销售订单_客户货币.客户编号}",SqlQuote(this.txtClientID1.Text.Trim()));
			recordsel+=string.Format(" ( {0} <='{1}') AND ","{销售订单_客户货币.客户编号}",SqlQuote(this.txtClientID2.Text.Trim()));
			
			// A blank start year or month falls back to 1900 and 1, and the end year and month are
			// parsed directly after InspectData has required them. Example: 2003/5 to 2004/2 keeps
			// months 5–12 of 2003 and months 1–2 of 2004; 2004/3 to 2004/6 keeps only months 3–6
			// of 2004.
			recordsel+=string.Format(" (( {0} > {1} ) OR ","{销售订单_客户货币.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			recordsel+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_客户货币.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_客户货币.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			recordsel+=string.Format(" (( {0} < {1} ) OR ","{销售订单_客户货币.年}",int.Parse(txtYear2.Text.Trim()));
			recordsel+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_客户货币.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_客户货币.月}",int.Parse(txtMonth2.Text.Trim()));

			// Drops rows whose expected quantity and amount are both zero; a row with either one
			// nonzero stays.
			recordsel+=string.Format(" ( {0} <> 0 OR ","{销售订单_客户货币.预计销售数量}");
			recordsel+=string.Format("  {0} <> 0   ) ","{销售订单_客户货币.预计销售金额}");
			crystalReport1.DataDefinition.RecordSelectionFormula=recordsel;
			crystalReport1=SetParameters(crystalReport1);
			Session["reportSource"]=crystalReport1;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		/// <summary>
		/// Follows the same flow as DoPrint_Client but reads 销售订单_客户产品 with report CR2, and adds a
		/// 物料编号 range taken from the product ID boxes.
		/// </summary>
		private void DoPrint_ClientProductID()
		{
			if (!HaveClientProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument crystalReport1 = new ReportDocument();
			crystalReport1.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Print/printclient_CR2.rpt"));
			string recordsel="";

			recordsel+=string.Format("  ( '{0}' ='{1}' OR ",SqlQuote(this.txtCurrency.Text.Trim()),"");
			recordsel+=string.Format("   {0} ='{1}') AND ","{销售订单_客户产品.货币名称}",SqlQuote(this.txtCurrency.Text.Trim()));
			
			recordsel+=string.Format(" ( {0} >='{1}') AND ","{销售订单_客户产品.客户编号}",SqlQuote(this.txtClientID1.Text.Trim()));
			recordsel+=string.Format(" ( {0} <='{1}') AND ","{销售订单_客户产品.客户编号}",SqlQuote(this.txtClientID2.Text.Trim()));
			
			// A blank start product number matches every product, as with the customer range;
			// InspectData requires the end value in this mode.
			recordsel+=string.Format(" ( {0} >='{1}') AND ","{销售订单_客户产品.物料编号}",SqlQuote(this.txtProductID1.Text.Trim()));
			recordsel+=string.Format(" ( {0} <='{1}') AND ","{销售订单_客户产品.物料编号}",SqlQuote(this.txtProductID2.Text.Trim()));
			
			recordsel+=string.Format(" (( {0} > {1} ) OR ","{销售订单_客户产品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			recordsel+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_客户产品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_客户产品.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			recordsel+=string.Format(" (( {0} < {1} ) OR ","{销售订单_客户产品.年}",int.Parse(txtYear2.Text.Trim()));
			recordsel+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_客户产品.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_客户产品.月}",int.Parse(txtMonth2.Text.Trim()));

			recordsel+=string.Format(" ( {0} <> 0 OR ","{销售订单_客户产品.预计销售数量}");
			recordsel+=string.Format("  {0} <> 0   ) ","{销售订单_客户产品.预计销售金额}");
			crystalReport1.DataDefinition.RecordSelectionFormula=recordsel;
			crystalReport1=SetParameters(crystalReport1);
			Session["reportSource"]=crystalReport1;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		/// <summary>
		/// Follows the same flow over 销售订单_客户商品 with report CR3, and narrows by a 商品代码 range taken
		/// from the product-class boxes.
		/// </summary>
		private void DoPrint_ClientProductClass()
		{
			if (!HaveClientProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument crystalReport1 = new ReportDocument();
			crystalReport1.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Print/printclient_CR3.rpt"));
			string recordsel="";
			recordsel+=string.Format("  ( '{0}' ='{1}' OR ",SqlQuote(this.txtCurrency.Text.Trim()),"");
			recordsel+=string.Format("   {0} ='{1}') AND ","{销售订单_客户商品.货币名称}",SqlQuote(this.txtCurrency.Text.Trim()));
			
			recordsel+=string.Format(" ( {0} >='{1}') AND ","{销售订单_客户商品.客户编号}",SqlQuote(this.txtClientID1.Text.Trim()));
			recordsel+=string.Format(" ( {0} <='{1}') AND ","{销售订单_客户商品.客户编号}",SqlQuote(this.txtClientID2.Text.Trim()));
			
			recordsel+=string.Format(" ( {0} >='{1}') AND ","{销售订单_客户商品.商品代码}",SqlQuote(this.txtProductClass1.Text.Trim()));
			recordsel+=string.Format(" ( {0} <='{1}') AND ","{销售订单_客户商品.商品代码}",SqlQuote(this.txtProductClass2.Text.Trim()));
			
			recordsel+=string.Format(" (( {0} > {1} ) OR ","{销售订单_客户商品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			recordsel+=string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_客户商品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_客户商品.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			recordsel+=string.Format(" (( {0} < {1} ) OR ","{销售订单_客户商品.年}",int.Parse(txtYear2.Text.Trim()));
			recordsel+=string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_客户商品.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_客户商品.月}",int.Parse(txtMonth2.Text.Trim()));

			recordsel+=string.Format(" ( {0} <> 0 OR ","{销售订单_客户商品.预计销售数量}");
			recordsel+=string.Format("  {0} <> 0   ) ","{销售订单_客户商品.预计销售金额}");
			crystalReport1.DataDefinition.RecordSelectionFormula=recordsel;
			crystalReport1=SetParameters(crystalReport1);
			Session["reportSource"]=crystalReport1;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Builds a SQL query with the customer, currency, date and nonzero filters, inner-joined
		/// to 基础信息_客户档案, so rows whose customer is missing from that table are not counted.
		/// </summary>
		private bool HaveClientData()
		{
			string strSelectText="select distinct 销售订单_客户货币.客户编号,销售订单_客户货币.货币名称,销售订单_客户货币.年";
			strSelectText+="    FROM   销售订单_客户货币,基础信息_客户档案";
			strSelectText+="    WHERE  (销售订单_客户货币.客户编号=基础信息_客户档案.客户编号) AND";
			
			strSelectText+=string.Format(" ( 销售订单_客户货币.客户编号 >='{0} ') AND ",SqlQuote(this.txtClientID1.Text.Trim()));
			strSelectText+=string.Format(" ( 销售订单_客户货币.客户编号 <='{0} ') AND ",SqlQuote(this.txtClientID2.Text.Trim()));

			strSelectText+=string.Format("  ( '{0}' ='{1} ' OR ",SqlQuote(this.txtCurrency.Text.Trim()),"");
			strSelectText+=string.Format("   销售订单_客户货币.货币名称 ='{0} ') AND ",SqlQuote(this.txtCurrency.Text.Trim()));
			
			// A blank start year and month default to 1900 and 1, as in the report formula.
			strSelectText+=string.Format(" (( 销售订单_客户货币.年 >={0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));				
			strSelectText+=string.Format(" ( 销售订单_客户货币.年 ={0} AND 销售订单_客户货币.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strSelectText+=string.Format(" (( 销售订单_客户货币.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()));				
			strSelectText+=string.Format(" ( 销售订单_客户货币.年 ={0} AND 销售订单_客户货币.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));

			strSelectText+=" ( 销售订单_客户货币.预计销售数量 <> 0 OR ";
			strSelectText+="  销售订单_客户货币.预计销售金额 <> 0 )  ";

			DBZenberia myDB=new DBZenberia();
			int result=0;
			// Any exception from the query is swallowed and leaves result at 0, so a database
			// error shows the same no-data alert as an empty result.
			try
			{
				result=myDB.ExecuteSelectCommand(strSelectText,"销售订单_客户货币1");
			}
			catch
			{}
			// A return value below 1 means there is nothing to print.
			if (result<1)
				return false;
			return true;
		}


		/// <summary>
		/// Runs the same check for product mode, also joined to 物料档案_基本档案 on 物料编号, so only products
		/// present there count.
		/// </summary>
		private bool HaveClientProductID()
		{
			string strSelectText="select distinct 销售订单_客户产品.客户编号,销售订单_客户产品.货币名称,销售订单_客户产品.物料编号,销售订单_客户产品.年";
			strSelectText+="    FROM   销售订单_客户产品,物料档案_基本档案,基础信息_客户档案";
			strSelectText+="    WHERE  (销售订单_客户产品.物料编号=物料档案_基本档案.物料编号) AND";
			strSelectText+="    (销售订单_客户产品.客户编号=基础信息_客户档案.客户编号) AND";
			
			strSelectText+=string.Format(" ( 销售订单_客户产品.客户编号 >='{0} ') AND ",SqlQuote(this.txtClientID1.Text.Trim()));
			strSelectText+=string.Format(" ( 销售订单_客户产品.客户编号 <='{0} ') AND ",SqlQuote(this.txtClientID2.Text.Trim()));

			strSelectText+=string.Format("  ( '{0}' ='{1} ' OR ",SqlQuote(this.txtCurrency.Text.Trim()),"");
			strSelectText+=string.Format("   销售订单_客户产品.货币名称 ='{0} ') AND ",SqlQuote(this.txtCurrency.Text.Trim()));
			
			strSelectText+=string.Format(" ( 销售订单_客户产品.物料编号 >='{0} ') AND ",SqlQuote(this.txtProductID1.Text.Trim()));
			strSelectText+=string.Format(" ( 销售订单_客户产品.物料编号 <='{0} ') AND ",SqlQuote(this.txtProductID2.Text.Trim()));
			
			strSelectText+=string.Format(" (( 销售订单_客户产品.年 >={0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));				
			strSelectText+=string.Format(" ( 销售订单_客户产品.年 ={0} AND 销售订单_客户产品.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strSelectText+=string.Format(" (( 销售订单_客户产品.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()));				
			strSelectText+=string.Format(" ( 销售订单_客户产品.年 ={0} AND 销售订单_客户产品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));

			strSelectText+=" ( 销售订单_客户产品.预计销售数量 <> 0 OR ";
			strSelectText+="  销售订单_客户产品.预计销售金额 <> 0 )  ";

			DBZenberia myDB=new DBZenberia();
			int result=0;
			try
			{
				result=myDB.ExecuteSelectCommand(strSelectText,"销售订单_客户产品");
			}
			catch
			{}
			if (result<1)
				return false;
			return true;
		}

		/// <summary>
		/// Runs the same check for class mode, joining 商品代码 to 物料档案_设计分类.设计分类.
		/// </summary>
		private bool HaveClientProductClass()
		{
			string strSelectText="select distinct 销售订单_客户商品.客户编号,销售订单_客户商品.货币名称,销售订单_客户商品.商品代码,销售订单_客户商品.年";
			strSelectText+="    FROM   销售订单_客户商品,基础信息_客户档案,物料档案_设计分类";
			strSelectText+="    WHERE  (销售订单_客户商品.商品代码=物料档案_设计分类.设计分类) AND";
			strSelectText+="    (销售订单_客户商品.客户编号=基础信息_客户档案.客户编号) AND";
			
			strSelectText+=string.Format(" ( 销售订单_客户商品.客户编号 >='{0} ') AND ",SqlQuote(this.txtClientID1.Text.Trim()));
			strSelectText+=string.Format(" ( 销售订单_客户商品.客户编号 <='{0} ') AND ",SqlQuote(this.txtClientID2.Text.Trim()));

			strSelectText+=string.Format("  ( '{0}' ='{1} ' OR ",SqlQuote(this.txtCurrency.Text.Trim()),"");
			strSelectText+=string.Format("   销售订单_客户商品.货币名称 ='{0} ') AND ",SqlQuote(this.txtCurrency.Text.Trim()));
			
			strSelectText+=string.Format(" ( 销售订单_客户商品.商品代码 >='{0} ') AND ",SqlQuote(this.txtProductClass1.Text.Trim()));
			strSelectText+=string.Format(" ( 销售订单_客户商品.商品代码 <='{0} ') AND ",SqlQuote(this.txtProductClass2.Text.Trim()));
			
			strSelectText+=string.Format(" (( 销售订单_客户商品.年 >={0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));				
			strSelectText+=string.Format(" ( 销售订单_客户商品.年 ={0} AND 销售订单_客户商品.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strSelectText+=string.Format(" (( 销售订单_客户商品.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim()));				
			strSelectText+=string.Format(" ( 销售订单_客户商品.年 ={0} AND 销售订单_客户商品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));

			strSelectText+=" ( 销售订单_客户商品.预计销售数量 <> 0 OR ";
			strSelectText+="  销售订单_客户商品.预计销售金额 <> 0 )  ";

			DBZenberia myDB=new DBZenberia();
			int result=0;
			try
			{
				result=myDB.ExecuteSelectCommand(strSelectText,"销售订单_客户商品");
			}
			catch
			{}
			if (result<1)
				return false;
			return true;
		}
		/// <summary>
		/// Fills the report's 打印者 and 打印范围 parameters and returns the same document.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues paras=new ParameterValues();
			ParameterDiscreteValue parav1=new ParameterDiscreteValue();//--打印者parameter!
			// Looks up the 岗位名称 of the logged-in user's 岗位编号. Session["uid"] must be set, since
			// ToString is called on it directly. If no row comes back, the parameter is an empty
			// string; if several do, the first is used.
			string str11="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')";
			DBZenberia myDB1=new DBZenberia();
			if(myDB1.ExecuteSelectCommand(str11,"基础信息_岗位编号")>0)
				parav1.Value=myDB1.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			else
				parav1.Value="";
			paras.Add(parav1);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(paras);
			ParameterDiscreteValue paraV=new ParameterDiscreteValue();//--打印范围paratemer!
			// The range text echoes the box contents, with a blank currency shown as ALL. E.g.
			// customers C01 to C09, 2004/3 to 2004/6 and no currency give [客户编号： C01--C09][年/月：
			// 2004/3--2004/6][币别： ALL]. An index outside 0–2 leaves the value unset, but
			// DealWithPrint never reaches this method then.
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0:
					paraV.Value=   "[客户编号： "+(this.txtClientID1.Text)+"--"+(this.txtClientID2.Text)+"]"+
						"[年/月： "+(this.txtYear1.Text)+"/"+(this.txtMonth1.Text)+"--"+(this.txtYear2.Text)+"/"+(this.txtMonth2.Text)+"]"+
						"[币别： "+(this.txtCurrency.Text==""?"ALL":this.txtCurrency.Text)+"]";
					break;
				case 1:
					paraV.Value=   "[产品编号： "+(this.txtProductID1.Text)+"--"+(this.txtProductID2.Text)+"]"+
						"[客户编号： "+(this.txtClientID1.Text)+"--"+(this.txtClientID2.Text)+"]"+
						"[年/月： "+(this.txtYear1.Text)+"/"+(this.txtMonth1.Text)+"--"+(this.txtYear2.Text)+"/"+(this.txtMonth2.Text)+"]"+
						"[币别： "+(this.txtCurrency.Text==""?"ALL":this.txtCurrency.Text)+"]";
					break;
				case 2:
					paraV.Value=   "[产品类别： "+(this.txtProductClass1.Text)+"--"+(this.txtProductClass2.Text)+"]"+
						"[客户编号： "+(this.txtClientID1.Text)+"--"+(this.txtClientID2.Text)+"]"+
						"[年/月： "+(this.txtYear1.Text)+"/"+(this.txtMonth1.Text)+"--"+(this.txtYear2.Text)+"/"+(this.txtMonth2.Text)+"]"+
						"[币别： "+(this.txtCurrency.Text==""?"ALL":this.txtCurrency.Text)+"]";
					break;
			}
			// A fresh ParameterValues is needed so 打印范围 receives only its own value and not the
			// 打印者 value as well.
			paras=new ParameterValues();
			paras.Add(paraV);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(paras);
			return source;
		}
		/// <summary>
		/// Alerts and focuses or selects the first bad field, then returns false, so only one
		/// problem is reported per attempt. End customer, end year and end month are always
		/// required. The end product number or class is required only in modes 1 and 2. Start
		/// fields are optional but are checked when filled.
		/// </summary>
		private bool InspectData()
		{
			if ( this.txtClientID2.Text.ToString().Trim().Equals("") )
			{
				JSUtil.Alert(this,"结束客户编号不能为空！");
				JSUtil.Focus(this,"document.all.txtClientID2");
				return false;
			}
			if (this.ddlPrint.SelectedIndex==1)
			{
				if (this.txtProductID2.Text=="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			else if (this.ddlPrint.SelectedIndex==2)
			{
				if (this.txtProductClass2.Text=="")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}
			if ( this.txtYear2.Text.ToString().Trim().Equals("") )
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			else  if(!IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");	
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}
			if ( this.txtMonth2.Text.ToString().Trim().Equals("") )
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			else if(!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");	
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			// Writing the trimmed text back matters because the print code tests txtYear1.Text ==
			// "" before trimming. A space-only entry becomes blank here and takes the 1900 default
			// instead of reaching int.Parse.
			this.txtYear1.Text=this.txtYear1.Text.Trim();
			if (this.txtYear1.Text!="" && !IVUtil.InspectYear(this.txtYear1.Text))
			{
				JSUtil.Alert(this,"年份输入错误！");	
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			// Likewise, a space-only start month becomes blank here and defaults to 1.
			this.txtMonth1.Text=this.txtMonth1.Text.Trim();
			if (this.txtMonth1.Text!="" && !IVUtil.InspectMonth(this.txtMonth1.Text))
			{
				JSUtil.Alert(this,"月份输入错误！");	
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Hides and disables both the product-number and product-class label and box pairs; every
		/// mode change starts from this state.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			this.LabProductClass1.Visible=false;
			this.LabProductClass2.Visible=false;
			this.LabProductID1.Visible=false;
			this.LabProductID2.Visible=false;
			this.txtProductClass1.Visible=false;
			this.txtProductClass2.Visible=false;
			this.txtProductID1.Visible=false;
			this.txtProductID2.Visible=false;

			this.LabProductClass1.Enabled=false;
			this.LabProductClass2.Enabled=false;
			this.LabProductID1.Enabled=false;
			this.LabProductID2.Enabled=false;
			this.txtProductClass1.Enabled=false;
			this.txtProductClass2.Enabled=false;
			this.txtProductID1.Enabled=false;
			this.txtProductID2.Enabled=false;
		}
		private void EnabledProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;

			this.LabProductID1.Enabled=true;
			this.LabProductID2.Enabled=true;
			this.txtProductID1.Enabled=true;
			this.txtProductID2.Enabled=true;
		}
		/// <summary>
		/// Shows the product-number pair without enabling it, so in mode 0 the boxes are visible
		/// but stay disabled.
		/// </summary>
		private void VisibleProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;

		}
		private void EnabledProductClass()
		{
			this.LabProductClass1.Visible=true;
			this.LabProductClass2.Visible=true;
			this.txtProductClass1.Visible=true;
			this.txtProductClass2.Visible=true;

			this.LabProductClass1.Enabled=true;
			this.LabProductClass2.Enabled=true;
			this.txtProductClass1.Enabled=true;
			this.txtProductClass2.Enabled=true;
		}
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit raises Init, so printclient_main_Init is
		/// already attached when Init fires.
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
			this.Init += new System.EventHandler(this.printclient_main_Init);

		}
		#endregion

		/// <summary>
		/// Resets both ranges, then turns on the one the new mode uses: index 0 shows the
		/// product-number boxes disabled, 1 enables product number, and 2 enables product class.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (this.ddlPrint.SelectedIndex)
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
		/// Tells buttons apart by the text of sender.ToString(), so the button IDs must match these
		/// literals exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")//退出
				JSUtil.CloseParent(this);
			else if(sender.ToString()=="ToolbarButton - btnOK")
				DealWithPrint();
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
#region 文件打开
				// Looks first for a static help page under the application's help folder, then for
				// help known to DBUtil, and opens the first one found in a side window. If neither
				// exists, an alert shows a message fetched through ZenberiaDataBase.
				if (File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Print\\printclient.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/SalesOrder/Print/printclient.htm",250);				
						return;
					}
				else if (DBUtil.IsHelpExists("SalesOrder/Print/printclient.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Print/printclient.aspx",250);				
					return;
				}
#endregion

				//没有找正帮助文件的处理
				ZenberiaDataBase Exeinfo=new ZenberiaDataBase();//错误信息库访问类，具备根据错误编号输出错误信息的方法；			
				JSUtil.Alert(this,Exeinfo.Info(1400));
			}
		}

		/// <summary>
		/// The attributes only name client-side double-click functions. This handler also applies
		/// the mode 0 layout at Init on every request; changes made later by
		/// ddlPrint_SelectedIndexChanged come after it.
		/// </summary>
		private void printclient_main_Init(object sender, System.EventArgs e)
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
