/*
 * Lets the user pick a range of part numbers and prints a Crystal report filtered to that range.
 * Double-clicking either text box is wired to client script, and each later postback is steered by
 * the value in Hidden1. The first step stores a lookup query in Session["materpublicselect"] and
 * opens the materpublic dialog; the next step copies Session["publicMaterID"] into the matching
 * box. The print button loads CrystalReport5.rpt, appends the part range to its selection formula
 * and hands the report to the shared print page through Session["reportSource"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;


namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// printfuture01 的摘要说明。
	/// </summary>
	public class printfuture01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		/// <summary>
		/// Runs on every request, so the double-click attributes are added again each time. The
		/// switch does nothing unless Hidden1 holds one of its four state strings.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
            txtStartPart.Attributes.Add("ondblclick", "clicked('start')");
            txtEndPart.Attributes.Add("ondblclick", "clicked('end')");
            switch (Hidden1.Value) 
			{
				case "start":
					// The state moves on before the dialog opens, so the next postback takes the
					// "startclicked" branch and collects the chosen part.
					Hidden1.Value = "startclicked"; 
                  
					// Query offered to the lookup dialog: parts whose 购制 is P, C, M or W, whose 库存
					// is 'R' and whose 使用状态 is not '4', with 购制 mapped to a text label as 供应形态.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格, CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4')");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printfuture01");
					return;
				case "startclicked":	
					// Clearing the state lets ordinary postbacks skip the switch. The session
					// value is cleared too, so a stale pick cannot later be copied into the other
					// box.
					Hidden1.Value = null ;
                    if (Session["publicMaterID"] != null)
                    {
                        txtStartPart.Text=Session["publicMaterID"].ToString();
                        Session["publicMaterID"]=null;
                    }
                    return;
				case "end":
					Hidden1.Value = "endclicked"; 
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格, CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4')");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printfuture01");
					return;
				case "endclicked":	
					Hidden1.Value = null ;
                    if (Session["publicMaterID"] != null)
                    {
                        txtEndPart.Text=Session["publicMaterID"].ToString();
                        Session["publicMaterID"]=null;
                    }
					return;		
			}
		}


		#region OnInit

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
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so each case string must
			// match that text exactly.
			switch (sender.ToString ())
			{
				case "ToolbarButton - btnPrint":
					ReportDocument myReportDocument =new ReportDocument();
					myReportDocument.Load(Server.MapPath(Request.ApplicationPath+"/PlanManage/MpsPrint/CrystalReport5.rpt")); 
					// Appends to the formula already saved in the report, doubling single quotes
					// so the typed text stays inside the quoted literals. For example, A100 and
					// A200 add " and {计划管理_供需展开.物料编号} >= 'A100' and ... <= 'A200'", which is a
					// text comparison.
					myReportDocument.DataDefinition.RecordSelectionFormula+=" and {计划管理_供需展开.物料编号} >= '"+txtStartPart.Text.Replace("'", "''")+"' and {计划管理_供需展开.物料编号} <= '"+txtEndPart.Text.ToString().Replace("'", "''")+"'";
					
					Session["reportSource"]=myReportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(this.Request) + "/Print/Default.htm");
					break;
				case "ToolbarButton - btnHelp":
                    // Help is looked up in this order: a static page under help, then an entry
                    // known to DBUtil, and otherwise an alert showing the text from Info(1400).
                    if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsPrint\\printfuture.htm"))
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/MpsPrint/printfuture.htm", 250);
                    else if (DBUtil.IsHelpExists("PlanManage/MpsPrint/printfuture.aspx") == true)
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/printfuture.aspx", 250);
                    else
                        JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
                    break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}
		}

               
	}
}
