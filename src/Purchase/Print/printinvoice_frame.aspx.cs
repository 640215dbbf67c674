/*
 * Collects a supplier range, an acceptance date range and a with-or-without-invoice choice, then
 * builds a Crystal Reports record selection formula and passes the loaded report to a shared print
 * page through session. Every load first attaches client handlers to the text boxes, then applies
 * results returned by pop-ups. A chosen supplier or date arrives in session and is copied into the
 * box named in the query string. A date box that lost focus holding an unparsable value is
 * refocused. The OK button checks the required fields before building the formula.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient ;
namespace brametra.Purchase.Print
{
	public class printinvoice_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtProvider2;
		protected System.Web.UI.WebControls.TextBox txtProvider1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label3;

		#region LJ_Code
		private void myStatement()
		{
			// These handlers name client functions defined in the page markup, and they are
			// re-added on every load, postbacks included.
			txtDate1.Attributes.Add("OnDblClick","SelectDate()");
			txtDate2.Attributes.Add("OnDblClick","SelectDate()");
			
			////日期框失去焦点事件
			txtDate1.Attributes.Add("OnBlur","HaveDate()");
			txtDate2.Attributes.Add("OnBlur","HaveDate()");

			///供应商框上双击鼠标
			txtProvider1.Attributes.Add("OnDblClick","SelectProvider()");
			txtProvider2.Attributes.Add("OnDblClick","SelectProvider()");			
		
		}

		private void myEvent()
		{
			//弹出框选择供应商后
			if (Session["mySelectedProvider"]!=null && Session["mySelectedProviderShort"]!=null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["mySelectedProvider"].ToString().Trim();
				// Clearing both supplier keys means the pop-up's choice is applied only on this
				// load. The target box comes from the clickedid query value, so that value must
				// name a TextBox on this page.
				Session["mySelectedProvider"] =null;
				Session["mySelectedProviderShort"] =null;
			}

			//弹出框设置时间后
			if (Session["mySelectedData"]!=null)
			{
				// A date that arrives without dateclickedid, or with an ID other than the two
				// boxes, is dropped, because the session value is cleared either way.
				if (Request.QueryString["dateclickedid"] !=null)
				{
					switch(Request.QueryString["dateclickedid"].ToString())
					{
						case "txtDate1":
							txtDate1.Text =Session["mySelectedData"].ToString();
							break;
						case "txtDate2":
							txtDate2.Text =Session["mySelectedData"].ToString();
							break;
					}
				}
				Session["mySelectedData"] =null;
			}

			///日期框失去焦点后
			if(Request.QueryString["dateonblur"] !=null && Request.QueryString["dateonblurid"] !=null)
			{
				// The box is refocused only when the date fails to parse and the ID consists
				// solely of letters, digits and underscores, since that ID is written into the
				// script text. HaveDate itself shows the error alert.
				if (HaveDate(Request.QueryString["dateonblur"].ToString().Trim()).Equals(false) && System.Text.RegularExpressions.Regex.IsMatch(Request.QueryString["dateonblurid"].ToString(),"^[A-Za-z0-9_]+$"))
				{				
					string myjs="<script language=javascript>";
					myjs+=System.String.Format("document.all.{0}.focus();document.all.{1}.select();",Request.QueryString["dateonblurid"].ToString(),Request.QueryString["dateonblurid"].ToString());
					myjs+="</script>";
					RegisterStartupScript("onblurdate"+DateTime.Now.ToString(),myjs);					
				}
			}

		}

		//判断日期框是否为日期
		private bool HaveDate(string strs1) 
		{ 
			
			// Validity depends only on whether DateTime.Parse succeeds under the server's current
			// culture. An empty string or text such as "abc" throws, so the alert is shown and
			// false is returned.
			bool YesFlag =true;

			DateTime myminDateTime =DateTime.Parse("1900-01-01");
			
			try
			{
				DateTime myDateTime =DateTime.Parse(strs1);
			
			}
			catch
			{
				YesFlag =false;
				JSUtil.Alert(this,"输入的日期有误！");
			}

			return YesFlag;			
		}	

		//公式中的文本值
		private string FormulaText(string strs1)
		{
			// Single quotes are doubled so the value stays inside the quoted string of the
			// selection formula; for example, A'B becomes A''B.
			return strs1.Replace("'","''");
		}

		//公式中的日期值
		private string FormulaDate(string strs1)
		{
			// Every # is removed because # delimits date literals in the formula; for example, a#b
			// becomes ab.
			return strs1.Replace("#","");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached before pop-up results are applied, and both steps run on every
			// request.
			myStatement();

			myEvent();
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK") 
			{

				///检查是否输入了供应商名称
				if (txtProvider2.Text.ToString().Trim().Equals(""))
				{
					// Only the end supplier and the end date are required; the start supplier may
					// be empty, and the start date gets a default below.
					string s="<script language=javascript>";
					s+="alert('此栏位必须填入！');document.all.txtProvider2.focus();";
					s+="</script>";
					RegisterStartupScript("txtProvider2"+DateTime.Now.ToString(),s);
					return;		
				}	
				///检查截止日期是否为空，为空，则不能查询
				if (txtDate2.Text.ToString().Trim().Equals(""))
				{
					string s="<script language=javascript>";
					s+="alert('此栏位必须填入！');document.all.txtDate2.focus();";
					s+="</script>";
					RegisterStartupScript("txtDate2"+DateTime.Now.ToString(),s);
					return;		
				}	

				// Index 0 selects rows that have an invoice number. Any other index, including -1
				// when nothing is selected, selects rows whose trimmed invoice number is empty.
				int myIndex =this.RadioButtonList1.SelectedIndex;
				if (myIndex.Equals(0))
				{
					// An empty start date is replaced by a fixed early date, so the lower bound
					// admits all earlier rows.
					string str1 =txtDate1.Text.ToString().Trim()=="" ? "1800-1-1" : txtDate1.Text.ToString().Trim();

					CrystalDecisions.CrystalReports.Engine.ReportDocument myObject ;
					myObject=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
					// The report file is loaded from the application's Purchase/Money folder, and
					// the formula set below replaces its record selection.
					myObject.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Money/printprintinvoice.rpt"));
					
					string myDB;				
					//有发票的
					myDB = " ({仓储库存_调整主表.业务编号} = '6301' OR { 仓储库存_调整主表.业务编号} = '6302'  OR  {仓储库存_调整主表.业务编号} = '6303')  AND {仓储库存_调整主表.业务单位}>='"+FormulaText(txtProvider1.Text.ToString().Trim())+"' AND {仓储库存_调整主表.业务单位}<='"+FormulaText(txtProvider2.Text.ToString().Trim())+"' AND {仓储库存_调整主表.验收日期}>=#"+FormulaDate(str1)+"#  AND {仓储库存_调整主表.验收日期}<=#"+FormulaDate(txtDate2.Text.ToString())+"# AND Trim({仓储库存_调整子表.发票号码})<>''";
		
					// The formula limits business codes to the three listed values and bounds both
					// supplier and acceptance date at each end. The two branches differ only in
					// the invoice-number test.
					myObject.DataDefinition.RecordSelectionFormula=myDB;

					// The loaded report is left in session under reportSource for the shared print
					// page that the browser is redirected to.
					Session["reportSource"]=myObject;

					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				}
				else
				{
					string str1 =txtDate1.Text.ToString().Trim()=="" ? "1800-1-1" : txtDate1.Text.ToString().Trim();

					CrystalDecisions.CrystalReports.Engine.ReportDocument myObject ;
					myObject=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
					myObject.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Money/printprintinvoice.rpt"));
					
					string myDB;				
					//无发票的
					myDB = " ({仓储库存_调整主表.业务编号} = '6301' OR { 仓储库存_调整主表.业务编号} = '6302'  OR  {仓储库存_调整主表.业务编号} = '6303')  AND {仓储库存_调整主表.业务单位}>='"+FormulaText(txtProvider1.Text.ToString().Trim())+"' AND {仓储库存_调整主表.业务单位}<='"+FormulaText(txtProvider2.Text.ToString().Trim())+"' AND {仓储库存_调整主表.验收日期}>=#"+FormulaDate(str1)+"#  AND {仓储库存_调整主表.验收日期}<=#"+FormulaDate(txtDate2.Text.ToString())+"# AND Trim({仓储库存_调整子表.发票号码})=''";
		
					myObject.DataDefinition.RecordSelectionFormula=myDB;

					Session["reportSource"]=myObject;

					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				}
				
				return;
			}	
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//是否有该界面的帮助手册
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Money\\printinvoice.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Money/printinvoice.htm",250);
				else
				{
					// Help lookup follows the same order as the other pages: a static file first,
					// then DBUtil.IsHelpExists for the shared Help.aspx page, otherwise the
					// message from Info(1400).
					if (DBUtil.IsHelpExists("Purchase/Money/printinvoice.aspx")) 
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Money/printinvoice.aspx",250);
					else
					{
						//得到提示语
						ZenberiaDataBase myZenberiaDataBase=new ZenberiaDataBase();
						JSUtil.Alert(this,myZenberiaDataBase.Info(1400));
					}
				}				
			}
		}
		#endregion

		#region Web_code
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
