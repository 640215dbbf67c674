/*
 * Collects an end date and a range of production order numbers and lines, then prints a Crystal
 * report over 生产控制_任务工序. On every load, Action drives the Hidden1 dialog handshake. The order
 * picker returns an order number and its line together, and a date dialog fills the end date. On
 * the first load the end date defaults to today. Print returns without a message on any bad input,
 * otherwise it builds a selection formula and hands the report to the common print page through
 * session.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using System.IO;

namespace brametra.Production.Print
{
	public class roledate01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtStartId;
		protected System.Web.UI.WebControls.TextBox txtEndId;
		protected System.Web.UI.WebControls.TextBox txtEndSeq;
		protected System.Web.UI.WebControls.TextBox txtStartSeq;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			Action();
			// Today's date is filled in only on the first request, so a date entered or chosen
			// later survives postbacks.
			if(!IsPostBack)txtEndDate.Text=System.DateTime.Today.ToShortDateString();}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 逻辑实现
		private void Action()
		{
			this.txtStartId.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndId.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			// A CSS behavior style attaches NumericBox.htc to both line boxes. The server still
			// checks them with IsInteger before printing.
			this.txtStartSeq.Style.Add("behavior","url(" + Request.ApplicationPath + "/CommonUtility/BelvodexClass/NumericBox.htc)");
			this.txtEndSeq.Style.Add("behavior","url(" + Request.ApplicationPath + "/CommonUtility/BelvodexClass/NumericBox.htc)");
			switch(Hidden1.Value)
			{
				case "txtStartId":
					this.Hidden1.Value ="StartId" ;
					JSUtil.OpenDialog(this,"momno.aspx",400, 300,"roledate01");
					break ;
				case "StartId":
					this.Hidden1.Value =null;
					// The picker stores a string array: element 0 is the order number and element
					// 1 its line. Both boxes are filled from it, and the entry is then cleared.
					if(Session["sljProductionMom"]!= null)
					{
						txtStartId.Text=((string[])Session["sljProductionMom"])[0];
						txtStartSeq.Text=((string[])Session["sljProductionMom"])[1];
						Session["sljProductionMom"]=null;
					}
					break ;
				case "txtEndId":
					this.Hidden1.Value ="EndId" ;
					JSUtil.OpenDialog(this,"momno.aspx",400, 300,"roledate01");
					break ;
				case "EndId":
					this.Hidden1.Value =null;
					if(Session["sljProductionMom"]!= null)
					{
						txtEndId.Text=((string[])Session["sljProductionMom"])[0];
						txtEndSeq.Text=((string[])Session["sljProductionMom"])[1];
						Session["sljProductionMom"]=null;
					}
					break ;
				case "txtEndDate":
					this.Hidden1.Value ="EndDate" ;
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215, "roledate01");
					break ;
				case "EndDate":
					this.Hidden1.Value =null;
					if(Session["ChooseDate"]!= null)
					{
						txtEndDate.Text=Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break ;
			}
		}
		private bool IsDate(String strDate)
		{
			// Both helpers test by parsing and catching any exception, with no message to the
			// user. IsInteger also rejects values outside the int range.
			try{DateTime.Parse(strDate);}
			catch{return false;}
			return true;
		}
		private bool IsInteger(String strNumber)
		{
			try{int.Parse(strNumber);}
			catch{return false;}
			return true;
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strEndDate;
			string strStartId;
			string strStartSeq;
			string strEndId;
			string strEndSeq;
			ReportDocument reportDocument;
			switch(sender.ToString())
			{
				case "ToolbarButton - btnPrint":
					if(!IsDate(txtEndDate.Text))return;
					// The end date, end order number and end line are required, while the start
					// order and start line may be blank.
					if(txtEndId.Text.Trim()=="" || txtEndSeq.Text=="")return;
					strEndDate = this.txtEndDate.Text;
					strStartId = this.txtStartId.Text.Replace("'","''");
					strStartSeq = this.txtStartSeq.Text.Trim();
					// A blank start line becomes 0. The end line is not trimmed, but int.Parse
					// accepts surrounding spaces.
					strStartSeq=(strStartSeq.Length==0)?"0":strStartSeq;
					strEndId = this.txtEndId.Text.Replace("'","''");
					strEndSeq = this.txtEndSeq.Text ;
					// Both lines must parse as integers because they go into the formula unquoted,
					// as numbers.
					if(!IsInteger(strStartSeq) || !IsInteger(strEndSeq))return;
			
					reportDocument = new ReportDocument();
					reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/Production/Print/CrystalReport4.rpt"));
					// Keeps rows whose 是否完工 is not 'Y' and whose planned start date comes after
					// the end date. Order number and line are bounded separately, not as one key.
					// With start A/5 and end C/2, the row B/3 is excluded because 3 > 2.
					reportDocument.DataDefinition.RecordSelectionFormula =
						" {生产控制_任务工序.是否完工}<> 'Y' "+
						"AND {生产控制_任务工序.预计开工日}> CDate('"+ strEndDate +"') "+
						"AND {生产控制_任务工序.生产订单号}>='"+ strStartId +"' "+
						"AND {生产控制_任务工序.生产订单行号}>="+ strStartSeq +" "+
						"AND {生产控制_任务工序.生产订单号}<='"+ strEndId +"' "+
						"AND {生产控制_任务工序.生产订单行号}<="+ strEndSeq +"";
					// The report goes on through Session["reportSource"], and Response.Redirect
					// ends this response.
					Session["reportSource"] = reportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case "ToolbarButton - btnHelp":
					// Tries the static help file, then DBUtil.IsHelpExists. If neither exists, it
					// alerts with ZenberiaDataBase().Info(1400).
					if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Print\\roledate.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Print/roledate.htm",250);
					}
					else if(DBUtil.IsHelpExists("Production/Print/roledate.aspx"))
					{						
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Print/roledate.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
					break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
				default:
					break;
			}

		}
	}
}
