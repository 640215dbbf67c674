/*
 * Serves a filter form for printing a Crystal inspection report, and fills its range boxes through
 * chooser dialogs. Every request runs Action, which builds a shared key table once, sets up the
 * text boxes, then reads Hidden1 to either open a chooser or copy that chooser's Session result
 * into a box. A chooser takes two postbacks: the first sets Hidden1 to the read-back key and opens
 * the dialog, and the second reads and clears Session. The Print button runs Check, then Print,
 * which turns the boxes into a record selection formula and hands the report to a shared print
 * page through Session.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;

namespace brametra.Quality.Report
{
	/// <summary>
	/// printmanufacturer 的摘要说明。
	/// </summary>
	public class printmanufacturer01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Item index 0 makes the IQC choosers open with type V, and item text 采购 makes Print
		/// filter 厂商类别 to V; any other selection means S in both places.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList rdlType;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndVendor;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStartVendor;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtStartIqcno;
		protected System.Web.UI.WebControls.TextBox txtEndIqcno;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		/// <summary>
		/// Filled together with txtStartIqcno from the second element of the vensub result array;
		/// Action attaches its NumericBox behavior.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartSeq;
	     
		//整个页面的工具条
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Carries the chooser key across postbacks: Action reads it, swaps an even key for its odd
		/// partner when it opens a chooser, and sets it to null once the result is read.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.TextBox txtEndSeq;
	
  
//***********************************************************************************自动方法
       
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, postbacks included, and ASP.NET raises Load before the
			// toolbar's click event, so a pending chooser key is handled before Print, Help or
			// Exit.
			Action();
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first, so the Load and ButtonClick handlers are attached
			// before Load fires for this request.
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
//****************************************************************************************自定义方法
		private void Action()
		{
			//程序启动时，使hash初始化
			if(SwitchCaseTables.PrintManufacturer01==null)
			{
				// The table is built only while SwitchCaseTables.PrintManufacturer01 is null, so later requests reuse it. Each
				// even value is a textbox name that opens a chooser. The odd value after it is the
				// key that reads that chooser's result back.
				System.Collections.Hashtable table=new System.Collections.Hashtable(32,0.5f);
				table.Add("txtStartIqcno",0);
				table.Add("StartIqcno",1);
				table.Add("txtEndIqcno",2);
				table.Add("EndIqcno",3);

				table.Add("txtStartDate",4);
				table.Add("StartDate",5);
				table.Add("txtEndDate",6);
				table.Add("EndDate",7);

				table.Add("txtStartPart",8);
				table.Add("StartPart",9);
				table.Add("txtEndPart",10);
				table.Add("EndPart",11);

				table.Add("txtStartVendor",12);
				table.Add("StartVendor",13);
				table.Add("txtEndVendor",14);
				table.Add("EndVendor",15);
				SwitchCaseTables.PrintManufacturer01=table;
			}

			// Whatever reaches the server in Hidden1 must match a table key; the even keys are
			// these box IDs, so a posted box ID opens that box's chooser.
			txtStartIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndVendor.Attributes.Add("ondblclick","txtDblClick(this)");

			txtStartIqcno.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndIqcno.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtStartVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

			// The sequence boxes get a NumericBox behavior under the application path instead of a
			// chooser, so they are typed by hand or filled by the IQC chooser.
			txtStartSeq.Style.Add("behavior", "url("+Request.ApplicationPath+"/CommonUtility/BelvodexClass/NumericBox.htc)"); 
			txtEndSeq.Style.Add("behavior", "url("+Request.ApplicationPath+"/CommonUtility/BelvodexClass/NumericBox.htc)"); 
			
			//文本框的DblClick
			string rtn=this.Hidden1.Value;
			// The null test must come first because a Hashtable throws on a null key; a value not
			// in the table returns null and ends Action with no chooser work.
			if(rtn==null || SwitchCaseTables.PrintManufacturer01[rtn]==null)
				return;
			switch((int)SwitchCaseTables.PrintManufacturer01[rtn])
			{

				case 0:
			
					// Hidden1 now holds the odd key, so the postback after the dialog lands in
					// case 1; sljDefaultType passes the V or S choice alongside the ven query
					// value.
					Hidden1.Value="StartIqcno";
					if (rdlType.SelectedIndex==0)
					{
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printmanufacturer01");
					}
					else
					{
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printmanufacturer01");
					}
					break;
				case 1:
			
					Hidden1.Value=null;
					if(Session["sljQualityVensub"]!=null)
					{
						// The result is a string array: element 0 is the IQC number and element 1
						// its line number. Clearing it afterwards keeps a later chooser from
						// reading this stale pair.
						this.txtStartIqcno.Text=((string[])Session["sljQualityVensub"])[0];
						this.txtStartSeq.Text=((string[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]=null;
					}
					break;

				case 2:
			
					Hidden1.Value="EndIqcno";
					if (rdlType.SelectedIndex==0)
					{
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printmanufacturer01");
					}
					else
					{
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printmanufacturer01");
					}
					break;
				case 3:
			
					Hidden1.Value=null;
					if(Session["sljQualityVensub"]!=null)
					{
						this.txtEndIqcno.Text=((string[])Session["sljQualityVensub"])[0];
						this.txtEndSeq.Text=((string[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]=null;
					}
					break;

				case 4:
			
					Hidden1.Value="StartDate";
					// The date chooser's pick comes back as Session ChooseDate and is read in case
					// 5 with ToString, so the box gets whatever text the chooser stored.
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printmanufacturer01");
					break;
				case 5:
			
					Hidden1.Value=null;
					if(Session["ChooseDate"]!=null)
					{
						this.txtStartDate.Text=Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;

				case 6:
			
					Hidden1.Value="EndDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printmanufacturer01");
					break;
				case 7:
			
					Hidden1.Value=null;
					if(Session["ChooseDate"]!=null)
					{
						this.txtEndDate.Text=Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;

				case 8:
			
					Hidden1.Value="StartPart";
					// The SQL placed in materpublicselect for the material chooser lists only
					// items whose 购制 is P, C, M or W, planned by MPS, with 库存 R and 使用状态 not 4;
					// both part boxes use the same query.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printmanufacturer01");
					break;
				case 9:
			
					Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						this.txtStartPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;

				case 10:
			
					Hidden1.Value="EndPart";
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printmanufacturer01");
					break;
				case 11:
			
					Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						this.txtEndPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;

				case 12:
			
					Hidden1.Value="StartVendor";
					// The vendor chooser's result comes back as Session sljQualitySupply, and
					// Check requires txtEndVendor to be filled before printing.
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printmanufacturer01");
					break;
				case 13:
			
					Hidden1.Value=null;
					if(Session["sljQualitySupply"]!=null)
					{
						this.txtStartVendor.Text=Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]=null;
					}
					break;

				case 14:
			
					Hidden1.Value="EndVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printmanufacturer01");
					break;
				case 15:
			
					Hidden1.Value=null;
					if(Session["sljQualitySupply"]!=null)
					{
						this.txtEndVendor.Text=Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]=null;
					}
					break;

			}

		}

		//公式中的字符串转义
		private static string FormulaText(string value)
		{
			// Doubles each single quote so the value stays inside a single-quoted formula literal,
			// e.g. AB'C becomes AB''C; null becomes an empty literal.
			return (value==null)?"":value.Replace("'","''");
		}

		//公式中的数字检查
		private static string FormulaNumber(string value)
		{
			decimal number;
			// Parses with the invariant culture, where NumberStyles.Number allows spaces, a sign,
			// a decimal point and comma grouping: " 1,200 " yields 1200, while null or "12a"
			// yields 0, so only a plain number enters the formula.
			if(value!=null && decimal.TryParse(value.Trim(),NumberStyles.Number,CultureInfo.InvariantCulture,out number))
				return number.ToString(CultureInfo.InvariantCulture);
			return "0";
		}

		//打印之前临时数据表生成
		private void Print()
		{
			string sterdate=txtStartDate.Text.Trim();
			// A blank start date becomes 1900-1-1 so the lower date bound stays open; the end date
			// gets no default because Check has already required it.
			sterdate=(sterdate.Length==0)?"1900-1-1":sterdate;
			string enddate=this.txtEndDate.Text;
			string sterpart=this.txtStartPart.Text;
			string endpart=this.txtEndPart.Text;
			string sterIqc=this.txtStartIqcno.Text;
			string sterseq=this.txtStartSeq.Text.Trim();
			// A blank start line number becomes 0. Blank start part and IQC numbers stay empty,
			// and an empty string sorts before any other text, so those lower bounds are open too.
			sterseq=(sterseq.Length==0)?"0":sterseq;
			string endIqc=this.txtEndIqcno.Text;
			string endseq=this.txtEndSeq.Text;

			CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			// The report file is loaded from the application's Quality/Report folder; the formula
			// then filters its 质量检验_检验主表 rows in parts joined with AND.
			report.Load(Server.MapPath(Request.ApplicationPath+"/Quality/Report/CrystalReport7.rpt"));
			// E.g. part boxes A and B add {质量检验_检验主表.物料编号}>='A' AND <='B'; dates go through CDate,
			// so they must be text that Crystal can convert.
			report.DataDefinition.RecordSelectionFormula ="{质量检验_检验主表.检验日期}>=CDate('"+FormulaText(sterdate)+"') AND {质量检验_检验主表.检验日期}<=CDate('"+FormulaText(enddate)+"') AND {质量检验_检验主表.物料编号}>='"+FormulaText(sterpart)+"' AND {质量检验_检验主表.物料编号}<='"+FormulaText(endpart)+"'";
			//供应商类型判断
			if(this.rdlType.SelectedItem.Text=="采购")
			{
				// Only the item text 采购 selects type V, while the choosers test the index, so the
				// two agree only while 采购 is item 0.
				report.DataDefinition.RecordSelectionFormula=report.DataDefinition.RecordSelectionFormula+" AND {质量检验_检验主表.厂商类别} IN ('V')";
			}
			else
			{
				report.DataDefinition.RecordSelectionFormula=report.DataDefinition.RecordSelectionFormula+" AND {质量检验_检验主表.厂商类别} IN ('S')";
			}
			//补充where and  IQC单
			report.DataDefinition.RecordSelectionFormula=report.DataDefinition.RecordSelectionFormula+" AND {质量检验_检验主表.检验单号}>='"+FormulaText(sterIqc)+"' AND {质量检验_检验主表.行号}>= "+FormulaNumber(sterseq)+" AND {质量检验_检验主表.检验单号}<='"+FormulaText(endIqc)+"' AND {质量检验_检验主表.行号}<="+FormulaNumber(endseq)+" ";

			// The IQC number bounds and the line bounds before this are tested separately, so the
			// start line limits lines under every number in range; finally only rows with 状态 CL
			// and a non-null 判定结果 remain.
			report.DataDefinition.RecordSelectionFormula=report.DataDefinition.RecordSelectionFormula+" AND {质量检验_检验主表.状态}='CL' AND NOT ISNULL({质量检验_检验主表.判定结果})";
			// The loaded ReportDocument is handed over in Session reportSource for the shared
			// print page, and Response.Redirect then ends this response.
			this.Session["reportSource"]=report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");

		}
		//打印之前判断非空及日期格式
		private bool Check()
		{
			bool ret=true;

			// Checks stop at the first failure. Each IsEmptyAlert gets a control ID, and the
			// end-side boxes are required because Print gives them no defaults.
			ret=BelvodexTypical.IsEmptyAlert(this,"txtEndIqcno");
			if(!ret)
				return false;
			ret=BelvodexTypical.IsEmptyAlert(this,"txtEndSeq");
			if(!ret)
				return false;
			ret=BelvodexTypical.IsEmptyAlert(this,"txtEndDate");
			if(!ret)
				return false;
			ret=BelvodexTypical.IsEmptyAlert(this,"txtEndPart");
			if(!ret)
				return false;
			ret=BelvodexTypical.IsEmptyAlert(this,"txtEndVendor");
			if(!ret)
				return false;
			// The end date must pass IsDate, and the start date must pass only when it is
			// non-blank, matching the 1900-1-1 default that Print gives a blank start.
			ret=BelvodexTypical.IsDate(txtEndDate.Text);
			if(!ret)
				return false;
			if(this.txtStartDate.Text.Trim()!="" && !BelvodexTypical.IsDate(this.txtStartDate.Text))
				return false;
			return true;

		
		}
//******************************************************************************事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The sender's ToString text is matched exactly, so a button whose text matches none
			// of these cases does nothing.
			switch(sender.ToString())
			{
				case  "ToolbarButton - btnPrint":
				    if(!Check())
						return;
					this.Print();
					break;
				case  "ToolbarButton - btnHelp":
					// A help file on disk under help/Quality/Report is used first; otherwise the
					// DBUtil lookup decides, and when neither applies the alert shows the text
					// returned by Info(1400).
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Report\\printmanufacturer.htm"))
					{ 
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Quality/Report/printmanufacturer.htm",250);				
					}else
						if(DBUtil.IsHelpExists(@"Production/Print/printmanufacturer.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Report/printmanufacturer.aspx",250);
					}
					else
					{
						
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
					break;
				case  "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}
		
		}
	}
}
