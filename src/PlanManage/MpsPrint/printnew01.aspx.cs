/*
 * Prints a Crystal report of parts filtered by supply type and by a part number range. Page_Load
 * wires the double-click handlers and calls Action, which runs a two-postback pick keyed on
 * Hidden1. "StartPartClicked" or "EndPartClicked" stores a lookup query in session and opens the
 * materpublic dialog; "StartPart" or "EndPart" then moves Session["publicMaterID"] into the box.
 * The print button builds a selection formula from CheckBoxList1 and both boxes, loads
 * CrystalReport2.rpt and passes it on through Session["reportSource"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.Web;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// printnew01 的摘要说明。
	/// </summary>
	public class printnew01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
                txtStartPart.Attributes.Add("ondblclick", "txtStartPart_ondblclick()");
                txtEndPart.Attributes.Add("ondblclick", "txtEndPart_ondblclick()");
                Action();
            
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

		/// <summary>
		/// Does nothing when Hidden1 is empty or holds any other text, so ordinary postbacks such
		/// as toolbar clicks pass straight through.
		/// </summary>
		private void Action()
		{
			switch (Hidden1.Value) 
			{
				case "StartPartClicked":
					Hidden1.Value = "StartPart"; 
					// Unlike the query in printfuture01, this one also requires 计划方法 = 'MPS', so
					// only parts with that planning method can be picked.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printnew01");
					return;
				case "StartPart":	
					// Clears both the state and the session value, so a pick already used is not
					// copied in again.
					Hidden1.Value = null ;
                    if (Session["publicMaterID"] != null)
                    {
                        txtStartPart.Text=Session["publicMaterID"].ToString();
                        Session["publicMaterID"]=null;
                    }
                    return;
				case "EndPartClicked":
					Hidden1.Value = "EndPart"; 
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printnew01");
					return;
				case "EndPart":	
					Hidden1.Value = null ;
                    if (Session["publicMaterID"] != null)
                    {
                        txtEndPart.Text=Session["publicMaterID"].ToString();
                        Session["publicMaterID"]=null;
                    }
					return;		
			}
		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString ())
			{
				case "ToolbarButton - btnPrint":
					ReportDocument myReportDocument =new ReportDocument();
					myReportDocument.Load( Server.MapPath(Request.ApplicationPath+"/PlanManage/MpsPrint/CrystalReport2.rpt")); 
					
					// Opens a bracketed OR group that always admits parts whose 购制 is null; each
					// checked box adds one more code. With 成品 and 采购 checked, the group reads
					// IsNull(...) or ...='C' or ...='P'. With none checked, only parts with a null
					// 购制 pass.
					myReportDocument.DataDefinition.RecordSelectionFormula+="AND ( IsNull({物料档案_基本档案.购制}) ";
					// FindByValue returns null when no item has that value. The null test
					// therefore comes first, and a missing item simply adds nothing.
					if (CheckBoxList1.Items.FindByValue("成品")!=null && CheckBoxList1.Items.FindByValue("成品").Selected)
						myReportDocument.DataDefinition.RecordSelectionFormula+=" or {物料档案_基本档案.购制}='C' ";
					if (CheckBoxList1.Items.FindByValue("自制")!=null && CheckBoxList1.Items.FindByValue("自制").Selected)
						myReportDocument.DataDefinition.RecordSelectionFormula+=" or {物料档案_基本档案.购制}='M' ";
					if (CheckBoxList1.Items.FindByValue("采购")!=null && CheckBoxList1.Items.FindByValue("采购").Selected)
						myReportDocument.DataDefinition.RecordSelectionFormula+=" or {物料档案_基本档案.购制}='P' ";
					if (CheckBoxList1.Items.FindByValue("委外")!=null && CheckBoxList1.Items.FindByValue("委外").Selected)
						myReportDocument.DataDefinition.RecordSelectionFormula+=" or {物料档案_基本档案.购制}='W' ";
					// Closes the OR group, then adds the part range with single quotes doubled so
					// the typed text stays inside each quoted literal.
					myReportDocument.DataDefinition.RecordSelectionFormula+=" ) and {物料档案_基本档案.物料编号} >= '"+txtStartPart.Text.Replace("'", "''")+"' and {物料档案_基本档案.物料编号}<= '"+txtEndPart.Text.Replace("'", "''")+"'";
					
					// The report object itself is kept in session so the print page reached by the
					// redirect can use it.
					Session["reportSource"]=myReportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(this.Request) + "/Print/Default.htm");
                    break;
				case "ToolbarButton - btnHelp":
                    if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsPrint\\printnew.htm"))
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/MpsPrint/printnew.htm", 250);
                    else if (DBUtil.IsHelpExists("PlanManage/MpsPrint/printnew.aspx") == true)
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/printnew.aspx", 250);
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
