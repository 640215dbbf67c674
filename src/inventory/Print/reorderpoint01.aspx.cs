/*
 * Collects a start and end value for one of three range kinds (material code, material type or
 * commodity code) and prints a Crystal report of materials whose on-hand quantity is below safety
 * stock, below reorder point or below either. Each value is picked over two requests: a
 * double-click posts a box name in Hidden1, Action opens a picker and moves Hidden1 to a waiting
 * state, and the next postback copies the picker's session value into the box. Print builds the
 * report's selection formula from both radio lists and hands the report to a shared print page
 * through Session["reportSource"].
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using brametra.CommonUtility.BelvodexClass;

namespace brametra.Inventory.Print
{
	/// <summary>
	/// 重订货点明细表(必填)
	/// </summary>
	public class reorderpoint01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Selects the range kind: 0 is material code, 1 is material type and 2 is commodity code;
		/// Action and Print both branch on this index.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.Label Label4;
		/// <summary>
		/// Selects the stock condition that Print appends: 0 is below safety stock, 1 is below
		/// reorder point and 2 is below either.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
		/// <summary>
		/// Carries the picker phase between postbacks: a posted "txtStartPart" or "txtEndPart" asks
		/// for a picker, "StartPart" or "EndPart" waits for its answer, and null means idle.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region Web 窗体设计器生成的代码
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Action runs on every request, postbacks included, because the second half of each
			// pick arrives as an ordinary postback.
			Action();
		}
		
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent(){    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Action()
		{
			//物料代码
			txtStartPart.Attributes.Add("ondblclick", "txtDblClick(this)");
			txtEndPart.Attributes.Add("ondblclick", "txtDblClick(this)");
			txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); //整体文本阴影效果.
			txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); //整体文本阴影效果.

			// A two-step state machine on Hidden1; any value outside its four cases, null
			// included, makes Action do nothing more.
			switch(Hidden1.Value)
			{
				//第一次双击
				case "txtStartPart":
					// Hidden1 moves to the waiting state before the picker opens, so the postback
					// that follows reads the chosen value instead of opening another picker.
					Hidden1.Value = "StartPart";
					switch(RadioButtonList1.SelectedIndex)
					{
						case 0: //物料选择
							// Only the material picker is given a query, through
							// Session["materpublicselect"]: it lists materials with 购制 P, C, M or
							// W, planned by MPS, with 库存 'R' and 使用状态 other than '4'. Session.Add
							// overwrites any earlier query under the same key.
							Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' " +
								"THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 " +
								"ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') " +
								"AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
							JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"reorderpoint01"); 
							break;
						case 1: //物料类型的处理部分
							JSUtil.OpenDialog(this,"itemtype.aspx",400,300,"reorderpoint01"); 
							break;
						case 2: //物料商品代码
							JSUtil.OpenDialog(this,"miniclass.aspx",400,300,"reorderpoint01"); 
							break;
					}
					break;
				case "txtEndPart":
					Hidden1.Value = "EndPart";
					switch(RadioButtonList1.SelectedIndex)
					{
						case 0: //物料选择
							Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' " +
								"THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 " +
								"ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') " +
								"AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
							JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"reorderpoint01"); 
							break;
						case 1: //物料类型的处理部分
							JSUtil.OpenDialog(this,"itemtype.aspx",400,300,"reorderpoint01"); 
							break;
						case 2: //物料商品代码
							JSUtil.OpenDialog(this,"miniclass.aspx",400,300,"reorderpoint01"); 
							break;
					}
					break;
				//第二次双击
				case "StartPart":
					// Clearing Hidden1 returns the page to idle, so the next double-click starts a
					// new pick.
					Hidden1.Value = null;
					switch(RadioButtonList1.SelectedIndex)
					{
						case 0: //物料选择
							// The value is read from the session key that matches the current
							// range kind and is then cleared, so it is not copied again on a later
							// pick; if the key is empty, the box keeps its text.
							if(Session["publicMaterID"] != null)
							{
								txtStartPart.Text = Session["publicMaterID"].ToString();
								Session["publicMaterID"] = null ;
							}
							break;
						case 1:
							if (Session["sljInventoryItemtype"]!=null)
							{
								txtStartPart.Text=Session["sljInventoryItemtype"].ToString();
								Session["sljInventoryItemtype"]=null;
							}
							break;
						case 2:
							if (Session["sljInventoryMinclass"]!=null)
							{
								txtStartPart.Text=Session["sljInventoryMinclass"].ToString();
								Session["sljInventoryMinclass"]=null;
							}
							break;
					}
					break;
				case "EndPart":
					Hidden1.Value = null;
					switch(RadioButtonList1.SelectedIndex)
					{
						case 0: //物料选择
							if(Session["publicMaterID"] != null)
							{
								txtEndPart.Text = Session["publicMaterID"].ToString();
								Session["publicMaterID"] = null ;
							}
							break;
						case 1:
							if (Session["sljInventoryItemtype"]!=null)
							{
								txtEndPart.Text=Session["sljInventoryItemtype"].ToString();
								Session["sljInventoryItemtype"]=null;
							}
							break;
						case 2:
							if (Session["sljInventoryMinclass"]!=null)
							{
								txtEndPart.Text=Session["sljInventoryMinclass"].ToString();
								Session["sljInventoryMinclass"]=null;
							}
							break;
					}
					break;
			}
		}

		//数据检查
		private bool Check()
		{
			// Only the end box is tested. An empty start box passes, and {code} >= '' then holds
			// for every code. When IsEmptyAlert returns false, Check returns false and printing
			// stops.
			if(!BelvodexTypical.IsEmptyAlert(this,"txtEndPart"))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Label2.Text = "起始 " + RadioButtonList1.SelectedItem.Text;
			Label3.Text = "结束 " + RadioButtonList1.SelectedItem.Text;
			// Both boxes are cleared because values picked for one range kind mean nothing as
			// bounds of another.
			txtStartPart.Text = null;
			txtEndPart.Text = null;
		}

		//打印
		private void Print()
		{
			// Single quotes are doubled so that a quote typed in a box stays inside the quoted
			// string of the formula.
			string sStartPart = txtStartPart.Text.Replace("'", "''") ;
			string sEndPart = txtEndPart.Text.Replace("'", "''") ;
			ReportDocument source = new ReportDocument();
			// The path is built from the application root, so the report file is found whatever
			// virtual directory the application runs under.
			source.Load( Server.MapPath(Request.ApplicationPath + "/Inventory/Print/CrystalReport3.rpt") );

			//添加参数 
			ParameterValues parameters = new ParameterValues();
			ParameterDiscreteValue info = new ParameterDiscreteValue();
			info.Value = CompanyInfo();
			parameters.Add(info);
			source.DataDefinition.ParameterFields["info"].ApplyCurrentValues(parameters);
			
			int iLocationID = RadioButtonList1.SelectedIndex;
			switch(iLocationID)
			{
				case 0:  //物料编码选择
					// The bounds are compared as strings and both ends are inclusive. For start
					// "A01" and end "A99", "A50" and "A99" are selected but "A990" is not.
					source.DataDefinition.RecordSelectionFormula = " {物料档案_基本档案.物料编号} >= '" + sStartPart + "' AND {物料档案_基本档案.物料编号} <= '" + sEndPart + "' " ;
					break;
				case 1:  //物料类型选择
					source.DataDefinition.RecordSelectionFormula = " {物料档案_基本档案.物料分类} >= '" + sStartPart + "' AND {物料档案_基本档案.物料分类} <= '" + sEndPart + "' " ;
					break;
				case 2:  //物料商品代码选择
					source.DataDefinition.RecordSelectionFormula = " {物料档案_基本档案.商品代码} >= '" + sStartPart + "' AND {物料档案_基本档案.商品代码} <= '" + sEndPart + "' " ;
					break;
			}
			// iLocationID is reused for the second list, which appends one stock condition to the
			// range formula with AND.
			iLocationID = RadioButtonList2.SelectedIndex;
			switch(iLocationID)
			{
				case 0:  //安全库存明细
					source.DataDefinition.RecordSelectionFormula = source.DataDefinition.RecordSelectionFormula + " AND {物料档案_数量档案.现有数量} < {物料档案_数量档案.安全库存}" ;
					break;
				case 1:  //重订货点明细 
					// With index 0 in the first list and 1 here, the formula becomes the code
					// range followed by AND {现有数量} < {重订货点}.
					source.DataDefinition.RecordSelectionFormula = source.DataDefinition.RecordSelectionFormula + " AND {物料档案_数量档案.现有数量} < {物料档案_控制档案.重订货点}" ;
					break;
				case 2: //概算安全库存(安全库存>0)
					// The OR is wrapped in parentheses so it binds inside the AND. Without them, a
					// material outside the range but below its reorder point would also be
					// selected.
					source.DataDefinition.RecordSelectionFormula = source.DataDefinition.RecordSelectionFormula + " AND ({物料档案_数量档案.现有数量} < {物料档案_数量档案.安全库存} OR {物料档案_数量档案.现有数量} < {物料档案_控制档案.重订货点})" ;
					break;
			}

			// The report object, with its parameter and formula already set, goes into the session
			// before the redirect because the redirect ends this request.
			Session["reportSource"] = source;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		//获得公司信息
		private string CompanyInfo() 
		{   
			CompanyInfo tmpCompanyInfo = new CompanyInfo();
			// GetInfo's result is cast to string and becomes the report's info parameter.
			string companyName = (string)tmpCompanyInfo.GetInfo("企业名称");
			return companyName;
		}
		
		//事件的处理部分
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text their ToString returns, so a renamed button id
			// would match no case.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnPrint":
				//添加数据检查
				if(Check()==false)
				{
					return;
				}
				this.Print();
				break;
				case "ToolbarButton - btnHelp":
					// A static help page under help/Inventory/Print is preferred. Otherwise help
					// stored for reorderpoint.aspx is shown through Help.aspx, and if neither
					// exists an alert shows the text from Info(1400).
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Inventory\\Print\\reorderpoint.htm"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath  + "/help/Inventory/Print/reorderpoint.htm", 250);
					}
					else
					{
						if(DBUtil.IsHelpExists("Inventory/Print/reorderpoint.aspx") == true)
						{
							JSUtil.OpenIEWindowRight(this, Request.ApplicationPath  + "/CommonPage/Help.aspx?FileName=Inventory/Print/reorderpoint.aspx", 250);
						}
						else
						{
							JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1400));
						}
					}
					break;
				case "ToolbarButton - btnExit":
				JSUtil.CloseWindow(this);
				break;
			}
		}
	}
}
