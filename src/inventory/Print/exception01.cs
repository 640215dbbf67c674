/*
 * Builds a report that lists only stock rows whose 现有量 is below zero, limited to a chosen range of
 * part numbers and a range of warehouse codes. Page_Load runs Action on every request; Action adds
 * double-click hooks and styles to the four text boxes and moves a two-step lookup forward using
 * Hidden1 and Session values. The print button runs Check and then Print, which stores the loaded
 * report in Session["reportSource"] and redirects to the shared print page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CommonUtility.BelvodexClass;
using brametra.CommonUtility;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
namespace brametra.Inventory.Print
{
	/// <summary>
	///负库存统计报表
	/// </summary>
	public class exception01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.TextBox txtStartProc;
		protected System.Web.UI.WebControls.TextBox txtEndProc;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		/// <summary>
		/// Hidden1 carries the lookup step between requests: a text box name such as "txtStartProc"
		/// starts a lookup, and a tag such as "StartProc" tells the next request to copy the picked
		/// value back.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Action();
		}

		#region Web Form Designer generated code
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

		private void Action()
		{
			//将TextBox设置为允许鼠标双击

			txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartProc.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndProc.Attributes.Add("ondblclick","txtDblClick(this)");

			//设置textbox样式
			txtStartPart.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			txtEndPart.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			txtStartProc.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			txtEndProc.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			
			// Each lookup takes two requests. For the start warehouse, Hidden1 arrives as
			// "txtStartProc", is changed to "StartProc", and prloc.aspx is passed to
			// JSUtil.OpenDialog. On the next request "StartProc" clears Hidden1, copies
			// Session["prloc02prlocid"] into txtStartProc, and nulls that key so a later lookup
			// cannot reuse it. Any other value matches no case.
			switch(Hidden1.Value)
			{
				case "txtStartProc":
					Hidden1.Value="StartProc";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpPreparative/prloc.aspx",400,300,"exception01");
					break;

				case "StartProc":					
					Hidden1.Value=null;
					if(Session["prloc02prlocid"]!=null)
					{
						txtStartProc.Text=Session["prloc02prlocid"].ToString();
						Session["prloc02prlocid"]=null;
					}
					break;

				case "txtEndProc":
					Hidden1.Value="EndProc";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpPreparative/prloc.aspx",400,300,"exception01");
					break;
				
				case "EndProc":
					Hidden1.Value=null;
					if(Session["prloc02prlocid"]!=null)
					{
						txtEndProc.Text=Session["prloc02prlocid"].ToString();
						Session["prloc02prlocid"]=null;
					}
					break;
		
				case "txtStartPart":
					Hidden1.Value="StartPart";	
                    // Before materpublic.aspx is passed to JSUtil.OpenDialog, a query is stored in
                    // Session["materpublicselect"]. It limits parts to 购制 P, C, M or W, 计划方法
                    // 'MPS', 库存 'R' and 使用状态 other than '4'. The end-part case stores the same
                    // text.
                    Session.Add("materpublicselect", "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"exception01");
					break;

				case "StartPart":
					Hidden1.Value=null;
					// Part lookups return through Session["publicMaterID"], a different key from
					// the warehouse lookups, and that key is cleared after copying.
					if(Session["publicMaterID"]!=null)
					{
						txtStartPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
				
				case "txtEndPart":
					Hidden1.Value="EndPart";	
                    Session.Add("materpublicselect", "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"exception01");
					break;
		
				case "EndPart":
					Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						txtEndPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
			}

		}

		/// <summary>
		/// Only the two end fields are passed to BelvodexTypical.IsEmptyAlert; a false result from
		/// either one stops the print.
		/// </summary>
		private bool Check()
		{
			if(!BelvodexTypical.IsEmptyAlert(this,"txtEndPart"))
			{
				return false;
			}

			if(!BelvodexTypical.IsEmptyAlert(this,"txtEndProc"))
			{
				return false;
			}

			return true;
			
		}

		private string CompanyInfo()
		{
			CompanyInfo zenberiaCompanyInfo=new CompanyInfo();
			return (string)zenberiaCompanyInfo.GetInfo("企业名称");
		}
		/// <summary>
		/// 输出到CrystalReport中，并写臃CrystalReport
		/// </summary>
		private void Print()
		{		
						
			string strStartPart,strEndPart,strStartProc,strEndProc;		
			// Single quotes are doubled because each value is placed inside a quoted literal of
			// the selection formula, so a part number such as AB'1 becomes AB''1.
			strStartPart=txtStartPart.Text.Replace("'","''");
			strEndPart=txtEndPart.Text.Replace("'","''");
			strStartProc=txtStartProc.Text.Replace("'","''");
			strEndProc=txtEndProc.Text.Replace("'","''");			

			ReportDocument myReport=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			// The report is loaded from the CrystalReport4.rpt file under the application path,
			// and its parameters are then set by name rather than by position.
			myReport.Load(Server.MapPath(Request.ApplicationPath + "/Inventory/Print/CrystalReport4.rpt"));		
			
			//增加报表参数
			ParameterValues parameters = new ParameterValues();
			ParameterDiscreteValue discreteValueDevice = new ParameterDiscreteValue();

			//--企业信息
			discreteValueDevice.Value = CompanyInfo();
			parameters.Add(discreteValueDevice);
			myReport.DataDefinition.ParameterFields["companyinfo"].ApplyCurrentValues(parameters);

			//--户名
			discreteValueDevice.Value = (Session["uid"] == null) ? "" : Session["uid"].ToString();
			// The same ParameterValues is emptied first, so userid gets only the user id.
			parameters.Clear();
			parameters.Add(discreteValueDevice);
			myReport.DataDefinition.ParameterFields["userid"].ApplyCurrentValues(parameters);
			
			// For example, parts A001 to A999 and warehouses W1 to W9 give "{仓储库存_平均成本.现有量} < 0
			// AND {…物料编号} >= 'A001' AND … <= 'A999' AND {…仓库编号} >= 'W1' AND … <= 'W9'". This plain
			// assignment must come first, because each += builds on the current formula.
			myReport.DataDefinition.RecordSelectionFormula="{仓储库存_平均成本.现有量} < 0";
			myReport.DataDefinition.RecordSelectionFormula+=" AND {仓储库存_平均成本.物料编号} >= '"+strStartPart+"' AND {仓储库存_平均成本.物料编号}	<= '"+strEndPart+"' ";
			myReport.DataDefinition.RecordSelectionFormula+=" AND {仓储库存_平均成本.仓库编号} >= '"+strStartProc+"' AND {仓储库存_平均成本.仓库编号} <= '"+strEndProc+"' ";
		
			// The report object itself is kept in session, and Response.Redirect ends the current
			// response, so nothing after it runs.
			Session["reportSource"] =  myReport;			
			
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");	
		}
		
		#region 按钮事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so each case label must
			// match that text exactly, including the "ToolbarButton - " prefix.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnPrint":					
					if (Check())
					{  
						Print();
					}
					break;
				// Help first looks for a static help file on disk, then asks DBUtil.IsHelpExists
				// for an entry for exception.aspx. Only when neither is found does it show the
				// message from Info(1400).
				case "ToolbarButton - btnHelp":
					//帮助
					if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Inventory\\Print\\exception.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Inventory/Print/exception.htm",250);
					}
					else
					{
						if (DBUtil.IsHelpExists(@"Inventory/Print/exception.aspx"))
						{
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Inventory/Print/exception.aspx",250);
						}
						else
						{
							JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
						}

					}
					break;
				case "ToolbarButton - btnExit":
					//退出
					JSUtil.CloseWindow(this);							
					break;
				
			}
	   
		}
		#endregion

	}
}
