/*
 * Drives a sales-by-salesman print screen. The user picks one of three report layouts in ddlPrint,
 * fills in salesman, product or product-class ranges and a year/month span, then prints with the
 * toolbar OK button or an Enter-key reload. Each print request is checked by InspectData, then
 * tested for matching rows with a plain SQL query, and only then turned into a selection formula
 * on the matching .rpt file. SetParameters adds the printer's post name and a readable range
 * caption to the report. The finished ReportDocument is stored under Session["reportSource"] and
 * the browser is redirected to the common print page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.Services;
using System.Xml.Serialization;
using System.Xml.Schema;

using Microsoft.Web.UI.WebControls;

using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.SalesOrder.Print
{
	/// <summary>
	/// printpersonnel_main 的摘要说明。
	/// </summary>
	public class printpersonnel_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// The picker hand-back runs first, so a value chosen in a picker is already in its textbox
		/// when the Enter-key path below checks the input and prints in the same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.Text_OnDlbClick();   //判断双击的是否是应该处理的Text
			if(Request.QueryString["Event"] == "OnEnterPress")		// 判断是否是回车键按下触发的事件
			{
				// Points the form's action back at this page through injected script, then prints
				// exactly as the OK button does.
				JSUtil .ExecuteBlock(this,"printpersonnel_main.action=\"printpersonnel_main.aspx\"");
				DealWithPrint();
			}
		}

		/// <summary>
		/// 双击时，判断双击的是否是应该处理的Text
		/// </summary>
		private void Text_OnDlbClick()
		{
			// clickedid names the textbox to fill. Each of the Session keys PersonnalID, BomID and
			// ClassID that holds a value is written into that box and then cleared, so it is
			// applied only once. The keys are checked in that order, so if more than one is set,
			// ClassID wins. FindControl must return a TextBox with that id, or the cast or the
			// .Text access throws.
			if(Request.QueryString["clickedid"] != null)	//判断是否是双击的Text
			{
				if(Session["PersonnalID"] != null)	//判断是否双击的是需要处理的命令
				{
					((TextBox)this .Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();
					Session["PersonnalID"] = null;
				}
				if(Session["BomID"] != null)	//判断是否双击的是需要处理的命令
				{
					((TextBox)this .Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();
					Session["BomID"] = null;
				}
				if(Session["ClassID"] != null)	//判断是否双击的是需要处理的命令
				{
					((TextBox)this .Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;
				}
				// Resets the form action to this page, so the next postback, such as the OK
				// button, comes back here.
				JSUtil .ExecuteBlock(this,"printpersonnel_main.action=\"printpersonnel_main.aspx\"");
			}
		}

		/// <summary>
		/// 处理打印
		/// </summary>
		private void DealWithPrint()
		{
			// A failed check ends the print. InspectData has already shown the alert and moved
			// focus to the bad box.
			if(this .InspectData() == false)	//判断输入数据是否通过检查
			{
				return;
			}
			// Indexes 0, 1 and 2 select the salesman, salesman plus product number, and salesman
			// plus product class reports. Any other index prints nothing.
			switch(ddlPrint.SelectedIndex)			// 判断打印类型
			{
				case 0:			//业务员统计型
					this .DoPrint_Sales();
					break;
				case 1:
					this .DoPrint_SalesProductID();
					break;
				case 2:
					this .DoPrint_SalesProductClass();
					break;
			}
		}

		/// <summary>
		/// 打印
		/// </summary>
		private void DoPrint_Sales()
		{
			// The same filters are first run as plain SQL, so an empty result ends with an alert
			// instead of an empty report.
			if(this .HaveSalesData() == false)
			{
				JSUtil .Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument doc = new ReportDocument();
			// The .rpt path is resolved under the application path, so the file must sit in
			// SalesOrder/Print of the deployed site.
			doc.Load(Server.MapPath(this .Request .ApplicationPath + "/SalesOrder/Print/printpersonnel_CR1.rpt"));
			string ls_Where = "";
			// The formula is written in report-engine syntax with {table.field} references. Single
			// quotes are doubled, so a value like A'B stays inside its quoted literal. Salesman
			// numbers are compared as text, and both ends of the range are inclusive.
			ls_Where += string .Format(" ( {0} >='{1}') AND ","{销售订单_人员分析.销售员}",this .txtSalesID1 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} <='{1}') AND ","{销售订单_人员分析.销售员}",this .txtSalesID2 .Text .Trim().Replace("'","''"));
			// The four year/month clauses treat year and month together as one ordered key. With
			// 2003/5 to 2004/2, a row passes when (年>2003 or 年=2003 and 月>=5) and (年<2004 or
			// 年=2004 and 月<=2), which is 2003/05 through 2004/02. An empty start year becomes 1900
			// and an empty start month becomes 1, so the lower bound falls back to 1900/01. The
			// end year and month are always parsed, and InspectData has already required them.
			ls_Where += string .Format(" (( {0} > {1} ) OR ","{销售订单_人员分析.年}",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()));
			ls_Where += string .Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_人员分析.年}",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()),"{销售订单_人员分析.月}",this .txtMonth1 .Text == ""?1:int .Parse(this.txtMonth1.Text.Trim()));
			ls_Where += string .Format(" (( {0} < {1} ) OR ","{销售订单_人员分析.年}",int .Parse(this.txtYear2.Text.Trim()));
			ls_Where += string .Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_人员分析.年}",int .Parse(this.txtYear2.Text.Trim()),"{销售订单_人员分析.月}",int .Parse(this.txtMonth2.Text.Trim()));
			// Rows whose planned quantity and planned amount are both zero are left out.
			ls_Where += string .Format(" ( {0} <> 0 OR ","{销售订单_人员分析.预计销售数量}");
			ls_Where += string .Format("  {0} <> 0   ) ","{销售订单_人员分析.预计销售金额}");
			// Setting this replaces whatever selection formula the .rpt carried.
			doc.DataDefinition.RecordSelectionFormula=ls_Where;				//加入select查询条件
			doc=SetParameters(doc);
			// The document is kept in Session so it outlives this request. The redirect then sends
			// the browser to the shared print page.
			Session["reportSource"]=doc;
			this.Response.Redirect(UIUtil.GetCommonPagePath(this.Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 打印
		/// </summary>
		private void DoPrint_SalesProductID()
		{
			// Follows the same flow as DoPrint_Sales against the 人员产品 data and
			// printpersonnel_CR2.rpt. The product number range is added as an inclusive text
			// range.
			if(this .HaveSalesProductID() == false)
			{
				JSUtil .Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument doc = new ReportDocument();
			doc.Load(Server.MapPath(this .Request .ApplicationPath + "/SalesOrder/Print/printpersonnel_CR2.rpt"));
			string ls_Where = "";
			ls_Where += string .Format(" ( {0} >='{1}') AND ","{销售订单_人员产品.销售员}",this .txtSalesID1 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} <='{1}' ) AND ","{销售订单_人员产品.销售员}",this .txtSalesID2 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} >='{1}') AND ","{销售订单_人员产品.物料编号}",this .txtProductID1 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} <='{1}') AND ","{销售订单_人员产品.物料编号}",this .txtProductID2 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" (( {0} > {1} ) OR ","{销售订单_人员产品.年}",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()));
			ls_Where += string .Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_人员产品.年}",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()),"{销售订单_人员产品.月}",this .txtMonth1 .Text == ""?1:int .Parse(this.txtMonth1.Text.Trim()));
			ls_Where += string .Format(" (( {0} < {1} ) OR ","{销售订单_人员产品.年}",int .Parse(this.txtYear2.Text.Trim()));
			ls_Where += string .Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_人员产品.年}",int .Parse(this.txtYear2.Text.Trim()),"{销售订单_人员产品.月}",int .Parse(this.txtMonth2.Text.Trim()));
			ls_Where += string .Format(" ( {0} <> 0 OR ","{销售订单_人员产品.预计销售数量}");
			ls_Where += string .Format("  {0} <> 0   ) ","{销售订单_人员产品.预计销售金额}");
			doc.DataDefinition.RecordSelectionFormula=ls_Where;				//加入select查询条件
			doc=SetParameters(doc);
			Session["reportSource"]=doc;
			this.Response.Redirect(UIUtil.GetCommonPagePath(this.Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 打印
		/// </summary>
		private void DoPrint_SalesProductClass()
		{
			// Follows the same flow again with printpersonnel_CR3.rpt. Here the product-class text
			// boxes filter 商品代码.
			if(this .HaveSalesProductClass() == false)
			{
				JSUtil .Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument doc = new ReportDocument();
			doc.Load(Server.MapPath(this .Request .ApplicationPath + "/SalesOrder/Print/printpersonnel_CR3.rpt"));
			string ls_Where = "";
			ls_Where += string .Format(" ( {0} >='{1}') AND ","{销售订单_人员商品.销售员}",this .txtSalesID1 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} <='{1}' ) AND ","{销售订单_人员商品.销售员}",this .txtSalesID2 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} >='{1}') AND ","{销售订单_人员商品.商品代码}",this .txtProductClass1 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" ( {0} <='{1}') AND ","{销售订单_人员商品.商品代码}",this .txtProductClass2 .Text .Trim().Replace("'","''"));
			ls_Where += string .Format(" (( {0} > {1} ) OR ","{销售订单_人员商品.年}",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()));
			ls_Where += string .Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_人员商品.年}",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()),"{销售订单_人员商品.月}",this .txtMonth1 .Text == ""?1:int .Parse(this.txtMonth1.Text.Trim()));
			ls_Where += string .Format(" (( {0} < {1} ) OR ","{销售订单_人员商品.年}",int .Parse(this.txtYear2.Text.Trim()));
			ls_Where += string .Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_人员商品.年}",int .Parse(this.txtYear2.Text.Trim()),"{销售订单_人员商品.月}",int .Parse(this.txtMonth2.Text.Trim()));
			ls_Where += string .Format(" ( {0} <> 0 OR ","{销售订单_人员商品.预计销售数量}");
			ls_Where += string .Format("  {0} <> 0   ) ","{销售订单_人员商品.预计销售金额}");
			doc.DataDefinition.RecordSelectionFormula=ls_Where;				//加入select查询条件
			doc=SetParameters(doc);
			Session["reportSource"]=doc;
			this.Response.Redirect(UIUtil.GetCommonPagePath(this.Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 检查是否有相应的数据可供打印
		/// </summary>
		/// <returns></returns>
		private bool HaveSalesData()
		{
			// Builds a plain SQL query with the same salesman, period and nonzero filters as the
			// report formula. The join to 基础信息_员工编号 means only salesmen found there by 其它编号 are
			// counted. Only the row count returned by ExecuteSelectCommand is used; the rows
			// themselves are not read.
			string ls_SQL ="select distinct 销售订单_人员分析.销售员,销售订单_人员分析.年";
			ls_SQL +="    FROM   销售订单_人员分析,基础信息_员工编号";
			ls_SQL +="    WHERE  (销售订单_人员分析.销售员=基础信息_员工编号.其它编号) AND";
			ls_SQL +=string .Format(" ( 销售订单_人员分析.销售员 >='{0} ') AND ",this .txtSalesID1 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" ( 销售订单_人员分析.销售员 <='{0} ') AND ",this .txtSalesID2 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" (( 销售订单_人员分析.年 >{0} ) OR ",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员分析.年 ={0} AND 销售订单_人员分析.月 >={1})) AND ",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()),this .txtMonth1 .Text == ""?1:int .Parse(this.txtMonth1.Text.Trim()));
			ls_SQL +=string .Format(" (( 销售订单_人员分析.年 <{0} ) OR ",int .Parse(this.txtYear2.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员分析.年 ={0} AND 销售订单_人员分析.月 <={1})) AND ",int .Parse(this.txtYear2.Text.Trim()),int .Parse(this.txtMonth2.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员分析.预计销售数量 <> 0 OR ");
			ls_SQL +=string .Format("  销售订单_人员分析.预计销售金额 <> 0 )  ");
			DBZenberia theDB = new DBZenberia();
			int li_Rows = 0;
			// Any exception from the query is swallowed and leaves li_Rows at 0. A failed query
			// therefore reads as "no data", and the caller shows the no-data alert.
			try{
				li_Rows = theDB.ExecuteSelectCommand(ls_SQL,"销售订单_人员分析");
			}
			catch
			{
			}
			if(li_Rows < 1)						// 判断没有取到记录
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 检查是否有相应的数据可供打印
		/// </summary>
		/// <returns></returns>
		private bool HaveSalesProductID()
		{
			// Runs the same check for the product report. The extra join to 物料档案_基本档案 requires the
			// product number to exist there, and the product number range is added.
			string ls_SQL ="select distinct 销售订单_人员产品.物料编号,销售订单_人员产品.销售员,销售订单_人员产品.年";
			ls_SQL +="    FROM   销售订单_人员产品,物料档案_基本档案,基础信息_员工编号";
			ls_SQL +="    WHERE  (销售订单_人员产品.物料编号=物料档案_基本档案.物料编号) AND";
			ls_SQL +="    (销售订单_人员产品.销售员=基础信息_员工编号.其它编号) AND";
			ls_SQL +=string .Format(" ( 销售订单_人员产品.销售员 >='{0} ') AND ",this .txtSalesID1 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" ( 销售订单_人员产品.销售员 <='{0} ') AND ",this .txtSalesID2 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" ( 销售订单_人员产品.物料编号 >='{0} ') AND ",this .txtProductID1 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" ( 销售订单_人员产品.物料编号 <='{0} ') AND ",this .txtProductID2 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" (( 销售订单_人员产品.年 >{0} ) OR ",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员产品.年 ={0} AND 销售订单_人员产品.月 >={1})) AND ",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()),this .txtMonth1 .Text == ""?1:int .Parse(this.txtMonth1.Text.Trim()));
			ls_SQL +=string .Format(" (( 销售订单_人员产品.年 <{0} ) OR ",int .Parse(this.txtYear2.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员产品.年 ={0} AND 销售订单_人员产品.月 <={1})) AND ",int .Parse(this.txtYear2.Text.Trim()),int .Parse(this.txtMonth2.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员产品.预计销售数量 <> 0 OR ");
			ls_SQL +=string .Format("  销售订单_人员产品.预计销售金额 <> 0 )  ");
			DBZenberia theDB = new DBZenberia();
			int li_Rows = 0;
			try{
				// Any exception leaves li_Rows at 0 here as well, so this method then returns
				// false.
				li_Rows = theDB.ExecuteSelectCommand(ls_SQL,"销售订单_人员产品");
			}
			catch
			{
			}
			if(li_Rows < 1)						// 判断没有取到记录
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 检查是否有相应的数据可供打印
		/// </summary>
		/// <returns></returns>
		private bool HaveSalesProductClass()
		{
			// Runs the check for the class report. Each 商品代码 must match a 设计分类 in 物料档案_设计分类 and
			// fall inside the class range typed by the user.
			string ls_SQL ="select distinct 销售订单_人员商品.商品代码,销售订单_人员商品.年";
			ls_SQL +="    FROM   销售订单_人员商品,物料档案_设计分类,基础信息_员工编号";
			ls_SQL +="    WHERE  (销售订单_人员商品.商品代码=物料档案_设计分类.设计分类) AND";
			ls_SQL +="           (销售订单_人员商品.销售员=基础信息_员工编号.其它编号) AND";
			ls_SQL +=string .Format(" ( 销售订单_人员商品.商品代码 >='{0} ') AND ",this .txtProductClass1 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" ( 销售订单_人员商品.商品代码 <='{0} ') AND ",this .txtProductClass2 .Text .Trim().Replace("'","''"));
			ls_SQL +=string .Format(" (( 销售订单_人员商品.年 >{0} ) OR ",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员商品.年 ={0} AND 销售订单_人员商品.月 >={1})) AND ",this .txtYear1 .Text == ""?1900:int .Parse(this.txtYear1.Text.Trim()),this .txtMonth1 .Text == ""?1:int .Parse(this.txtMonth1.Text.Trim()));
			ls_SQL +=string .Format(" (( 销售订单_人员商品.年 <{0} ) OR ",int .Parse(this.txtYear2.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员商品.年 ={0} AND 销售订单_人员商品.月 <={1})) AND ",int .Parse(this.txtYear2.Text.Trim()),int .Parse(this.txtMonth2.Text.Trim()));
			ls_SQL +=string .Format(" ( 销售订单_人员商品.预计销售数量 <> 0 OR ");
			ls_SQL +=string .Format("  销售订单_人员商品.预计销售金额 <> 0 )  ");
			DBZenberia theDB = new DBZenberia();
			int li_Rows = 0;
			try{
				li_Rows = theDB.ExecuteSelectCommand(ls_SQL,"销售订单_人员商品");
			}
			catch
			{
			}
			if(li_Rows < 1)						// 判断没有取到记录
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 设置参数
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private ReportDocument SetParameters(ReportDocument source)
		{
			// Fills the two report parameters in turn. 打印者 gets the 岗位名称 of the logged-in user's
			// post, found through Session["uid"] in 基础信息_用户口令. Session["uid"] must be set, or
			// ToString throws.
			ParameterValues theParameters = new ParameterValues();
			ParameterDiscreteValue theDiscreteValues = new ParameterDiscreteValue();
			string ls_SQL="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session ["uid"].ToString().Replace("'","''")+"')";
			DBZenberia theDB = new DBZenberia();
			// Only the first returned row is used. With no row, the parameter is set to an empty
			// string so the report still receives a value.
			if(theDB.ExecuteSelectCommand(ls_SQL,"基础信息_岗位编号") >0)//判断是否取到记录
			{
				theDiscreteValues.Value= theDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				theDiscreteValues.Value= "";
			}
			theParameters.Add(theDiscreteValues);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(theParameters);
			// 设置打印范围
			theDiscreteValues=new ParameterDiscreteValue();
			theParameters = new ParameterValues();
			int li_Type = ddlPrint .SelectedIndex;
			switch(li_Type)
			{
				case 0:				// 业务员统计型
					// The caption is built from the raw, untrimmed textbox text. With salesman 001
					// to 009 and 2003/5 to 2004/2 it reads [销售员编号： 001--009][年/月： 2003/5--2004/2].
					// Empty start fields leave blanks, such as [年/月： /--2004/2].
					theDiscreteValues.Value="[销售员编号： "+this.txtSalesID1 .Text+"--"+this .txtSalesID2 .Text+"]"+"[年/月： "+this .txtYear1 .Text+"/"+this.txtMonth1.Text+"--"+this .txtYear2 .Text+"/"+this.txtMonth2.Text+"]";
					break;
				case 1:				// 业务员及产品代码
					// Puts the product number range in front of the same salesman and period text.
					theDiscreteValues.Value="[产品编号： "+this.txtProductID1 .Text+"--"+this .txtProductID2 .Text+"]"+"[销售员编号： "+this.txtSalesID1 .Text+"--"+this .txtSalesID2 .Text+"]"+"[年/月： "+this .txtYear1 .Text+"/"+this.txtMonth1.Text+"--"+this .txtYear2 .Text+"/"+this.txtMonth2.Text+"]";
					break;
				case 2:				// 业务员及产品类型统计型
					theDiscreteValues.Value="[产品类别： "+this.txtProductClass1 .Text+"--"+this .txtProductClass2 .Text+"]"+"[销售员编号： "+this.txtSalesID1 .Text+"--"+this .txtSalesID2 .Text+"]"+"[年/月： "+this .txtYear1 .Text+"/"+this.txtMonth1.Text+"--"+this .txtYear2 .Text+"/"+this.txtMonth2.Text+"]";
					break;
			}
			theParameters.Add(theDiscreteValues);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(theParameters);
			return source;
		}

		/// <summary>
		/// 检查录入数据合法性
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			// Checks run in a fixed order and stop at the first failure, which shows an alert and
			// focuses or selects the offending box. End fields are required. An empty start
			// salesman compares as '' and lets every salesman through.
			if(this .txtSalesID2 .Text.ToString().Trim()=="")
			{
				JSUtil .Alert(this,"结束业务员编号不能为空！");
				JSUtil .Focus(this,"document.all.txtSalesID2");
				return false;
			}
			// The end product number or end class is required only for the layout that filters on
			// it.
			if(this.ddlPrint.SelectedIndex == 1)		// 判断是否选择按产品统计
			{
				if(this .txtProductID2 .Text == "")
				{
					JSUtil .Alert(this,"结束产品编号不能为空！");
					JSUtil .Focus(this,"document.all.txtProductID2");
					return false;
				}
			}else if(this .ddlPrint .SelectedIndex == 2)
			{
				if(this .txtProductClass2 .Text == "")
				{
					JSUtil .Alert(this,"结束产品类别不能为空！");
					JSUtil .Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}
			if(this.txtYear2.Text.ToString().Trim()=="")
			{	
				JSUtil .Alert(this,"结束年份不能为空！");
				JSUtil .Focus(this,"document.all.txtYear2");
				return false;
			}
			// The end year must pass IVUtil.InspectYear here, because every print method later
			// calls int.Parse on it.
			if(IVUtil .InspectYear(this.txtYear2.Text.ToString().Trim())==false)
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil .Select(this,"document.all.txtYear2");
				return false;
			}
			if(this.txtMonth2.Text.ToString().Trim()=="")
			{	
				JSUtil .Alert(this,"结束月份不能为空！");
				JSUtil .Focus(this,"document.all.txtMonth2");
				return false;
			}
			// The end month is checked the same way before int.Parse uses it.
			if(IVUtil .InspectMonth(this.txtMonth2.Text.ToString().Trim())==false)
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil .Select(this,"document.all.txtMonth2");
				return false;
			}
			// Start year and month are checked only when filled in. When empty, they are replaced
			// by 1900 and 1 as the queries are built.
			if(this.txtYear1.Text != "" && IVUtil .InspectYear(this.txtYear1.Text.ToString().Trim())==false)
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil .Select(this,"document.all.txtYear1");
				return false;
			}
			if(this.txtMonth1.Text != "" && IVUtil .InspectMonth(this.txtMonth1.Text.ToString().Trim())==false)
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil .Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 产品编号、产品类别失效
		/// </summary>
		private void InEnabledProductIDClass()
		{
			// Hides and disables both the product number and product class controls. The layout
			// handlers start from this clean state before turning on the pair they need.
			this.LabProductClass1 .Visible = false;
			this.LabProductClass2 .Visible = false;
			this.LabProductID1 .Visible = false;
			this.LabProductID2 .Visible = false;
			this.txtProductClass1.Visible = false;
			this.txtProductClass2.Visible = false;
			this.txtProductID1.Visible = false;
			this.txtProductID2.Visible = false;
			LabProductClass1.Enabled = false;
			LabProductClass2.Enabled = false;
			LabProductID1.Enabled = false;
			LabProductID2.Enabled = false;
			txtProductClass1.Enabled = false;
			txtProductClass2.Enabled = false;
			txtProductID1.Enabled = false;
			txtProductID2.Enabled = false;
		}
		
		/// <summary>
		/// 产品编号生效
		/// </summary>
		private void EnabledProductID()
		{
			// Shows and enables the product number pair for layout 1.
			this.LabProductID1 .Visible = true;
			this.LabProductID2 .Visible = true;
			this.txtProductID1.Visible = true;
			this.txtProductID2.Visible = true;
			LabProductID1.Enabled = true;
			LabProductID2.Enabled = true;
			txtProductID1.Enabled = true;
			txtProductID2.Enabled = true;
		}

		/// <summary>
		/// 产品编号显示
		/// </summary>
		private void VisibleProductID()
		{
			// Only shows the product number pair and leaves Enabled unchanged. After
			// InEnabledProductIDClass, the boxes appear but cannot be edited, which is the
			// layout-0 look.
			this.LabProductID1 .Visible = true;
			this.LabProductID2 .Visible = true;
			this.txtProductID1.Visible = true;
			this.txtProductID2.Visible = true;

		}

		/// <summary>
		/// 产品类别生效
		/// </summary>
		private void EnabledProductClass()
		{
			// Shows and enables the product class pair for layout 2. The product number pair stays
			// hidden.
			this.LabProductClass1 .Visible = true;
			this.LabProductClass2 .Visible = true;
			this.txtProductClass1.Visible = true;
			this.txtProductClass2.Visible = true;
			LabProductClass1.Enabled = true;
			LabProductClass2.Enabled = true;
			txtProductClass1.Enabled = true;
			txtProductClass2.Enabled = true;
		}



		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
		/// printpersonnel_main_Init is only attached inside InitializeComponent.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.printpersonnel_main_Init);
		}
		#endregion

		/// <summary>
		/// 打印类型改变
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each layout first resets all product controls, then turns on its own pair. Layout 0
			// shows the product number boxes disabled, matching the start-up state set in
			// printpersonnel_main_Init.
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:                // 业务员统计型
					this .InEnabledProductIDClass();
					this .VisibleProductID();
					break;
				case 1:                // 业务员及产品代码
					this .InEnabledProductIDClass();
					this .EnabledProductID();
					break;
				case 2:                // 业务员及产品类型统计型
					this .InEnabledProductIDClass();
					this .EnabledProductClass();
					break;
			}
		}

		/// <summary>
		/// i工具按扭事件响应
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with fixed texts of the form
			// "ToolbarButton - id". A text that matches none of them does nothing.
			if(sender.ToString() == "ToolbarButton - btnExit")		// 判断是否选择了退出
			{
				JSUtil .CloseParent(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")		// 判断是否选择了打印
			{
				// Uses the same print path as the Enter-key reload in Page_Load.
				DealWithPrint();
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")//点击帮助图标
			{
				// A help page on disk under the application's help folder is used first. Otherwise
				// DBUtil.IsHelpExists decides whether the common Help.aspx page opens it. If
				// neither applies, message 1400 from ZenberiaDataBase.Info is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Print\\printpersonnel.htm")==true)//判断帮助是否存在
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+@"/help/SalesOrder/Print/printpersonnel.htm",250);
				}
				else
				{
					if(DBUtil .IsHelpExists("SalesOrder/Print/printpersonnel.aspx"))	// 判断网络上是否存在帮助
					{
						JSUtil .OpenIEWindowRight(this,this.Request.ApplicationPath+@"/CommonPage/Help.aspx?FileName=SalesOrder/Print/printpersonnel.aspx",250);
					}
					else
					{
						JSUtil .Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}

		}

		/// <summary>
		/// 手工设置Attributte
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void printpersonnel_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking a salesman, product or class box calls that box's client-side script
			// function. The calls below then set the start-up layout-0 state: product number boxes
			// visible but disabled, class boxes hidden.
			this .txtSalesID1 .Attributes .Add("OnDblClick","DblClickSalesID()");
			this .txtSalesID2 .Attributes .Add("OnDblClick","DblClickSalesID()");
			this .txtProductID1 .Attributes .Add("OnDblClick","DblClickProductID()");
			this .txtProductID2 .Attributes .Add("OnDblClick","DblClickProductID()");
			this .txtProductClass1 .Attributes .Add("OnDblClick","DblClickProductClass()");
			this .txtProductClass2 .Attributes .Add("OnDblClick","DblClickProductClass()");
			this .InEnabledProductIDClass();
			this .VisibleProductID();
		}

	}
}
