/*
 * Builds and prints a consumption summary report, either by material or by warehouse. Page_Load
 * hides the warehouse range on the first request, then calls Action on every request. Action uses
 * Hidden1 as a two-step flag. When it holds a textbox name, Action opens a picker dialog and
 * switches the flag to a result state. On the next postback that result state copies a Session
 * value into the textbox. The print button runs Check, then PrintPart or PrintProc by rdlChoose's
 * index. Each loads a Crystal report, sets its parameters, appends record-selection conditions,
 * stores the report in Session["reportSource"] and redirects to the viewer.
 */
namespace brametra.Inventory.Print{using global::System;using global::System.Collections;using global::System.Data;using global::System.Drawing;using global::System.Web;using global::System.Web.UI.WebControls;using global::System.Web.UI.HtmlControls;using global::System.Text;using global::Microsoft.Web.UI.WebControls;using global::Microsoft.Web.UI;using global::brametra.CommonUtility.BelvodexClass;//设计版本相关参数类
using global::System.IO;
using global::System.Data.OleDb;
using global::CrystalDecisions.Shared;
using global::CrystalDecisions.Web;
using global::CrystalDecisions.CrystalReports.Engine;

/// <summary>
///消耗汇总表
/// </summary>

public partial class wastebook01 : System.Web.UI.Page
{
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.Label Label2;
	protected System.Web.UI.WebControls.Label Label3;
	protected System.Web.UI.WebControls.Label Label4;
	protected System.Web.UI.WebControls.Label Label5;
	/// <summary>
	/// The first item selects the material summary. The item whose text is 仓库 also turns on the
	/// warehouse range fields.
	/// </summary>
	protected System.Web.UI.WebControls.RadioButtonList rdlChoose;
	protected System.Web.UI.WebControls.TextBox txtStartPart;
	protected System.Web.UI.WebControls.TextBox txtEndPart;
	protected System.Web.UI.WebControls.TextBox txtMonth;
	protected System.Web.UI.WebControls.TextBox txtYear;
	/// <summary>
	/// Holds the picker flag that Action reads. A textbox name requests a dialog, and StartProc,
	/// EndProc, StartPart or EndPart means a result is waiting in Session.
	/// </summary>
	protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	protected System.Web.UI.WebControls.Label Label6;
	protected System.Web.UI.WebControls.Label Label7;
	protected System.Web.UI.WebControls.TextBox txtStartProc;
	protected System.Web.UI.WebControls.TextBox txtEndProc;
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	private void Page_Load(object sender, System.EventArgs e)
	{
			// The warehouse range starts hidden because the page opens in material mode, matching
			// the 物料 branch of rdlChoose_SelectedIndexChanged.
			if(!IsPostBack)
			{
				//将按仓库
				Label6.Visible = false;
				Label7.Visible = false;
				txtStartProc.Visible = false;
				txtEndProc.Visible = false;
				txtStartProc.Enabled = false;
				txtEndProc.Enabled = false;

				// Setting Text to null leaves the boxes empty, so PrintPart passes empty procstart
				// and procend parameters.
				txtStartProc.Text = null;
				txtEndProc.Text = null;
			}

			// Runs on postbacks too, because picker results only come back through a postback that
			// Action must handle.
			Action();
	}

	protected override void OnInit(EventArgs e)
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
		this.rdlChoose.SelectedIndexChanged += new System.EventHandler(this.rdlChoose_SelectedIndexChanged);
		this.Load += new System.EventHandler(this.Page_Load);

	}

	#region "自定义函数"
	private void Action()
	{
		// The attributes and styles are added on every request, so they are present whether or not
		// the request is a postback.
		txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");		//构造物料编号开始双击事件
		txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");		//构造物料编号结束双击事件
		txtStartProc.Attributes.Add("ondblclick","txtDblClick(this)");		//构造仓库编号开始双击事件
		txtEndProc.Attributes.Add("ondblclick","txtDblClick(this)");		//构造仓库编号结束双击事件

		//设置物料编号的阴影效果
		txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
		txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
		txtStartProc.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
		txtEndProc.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

		//构造年月的数值框
		txtYear.Style.Add("behavior","url(" + Request.ApplicationPath + "/CommonUtility/BelvodexClass/NumericBox.htc)");
		txtMonth.Style.Add("behavior","url(" + Request.ApplicationPath + "/CommonUtility/BelvodexClass/NumericBox.htc)");

		// Unmatched values, including an empty flag, fall through and do nothing.
		switch(Hidden1.Value)
		{
			case "txtStartProc":
				// The flag changes before the dialog opens, so the next postback takes the
				// StartProc branch and collects the result.
				Hidden1.Value = "StartProc";		//设置隐藏标志，传递开始仓库
				JSUtil.OpenDialog(this,"../../PlanManage/MrpPreparative/prloc.aspx",400,300,"wastebook01");
				break;
			case "StartProc":
				Hidden1.Value = null;
				// If the picker left no value, the textbox keeps its current text.
				if(Session["prloc02prlocid"] != null)
				{
					txtStartProc.Text = Session["prloc02prlocid"].ToString();
					// The start and end warehouse pickers share this key. Clearing it stops one
					// pick from being reused by the other.
					Session["prloc02prlocid"] = null;
				}
				break;
			case "txtEndProc":
				Hidden1.Value = "EndProc";		//设置隐藏标志，传递结束仓库
				JSUtil.OpenDialog(this,"../../PlanManage/MrpPreparative/prloc.aspx",400,300,"wastebook01");
				break;
			case "EndProc":
				Hidden1.Value = null;
				if(Session["prloc02prlocid"] != null)
				{
					txtEndProc.Text = Session["prloc02prlocid"].ToString();
					Session["prloc02prlocid"] = null;
				}
				break;
			case "txtStartPart":
				Hidden1.Value = "StartPart";		//设置隐藏标志，传递开始物料
				// The material query is put in Session under materpublicselect just before the
				// material picker opens. The start and end branches store the same text.
				Session.Add("materpublicselect" , "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
				JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"wastebook01");
				break;
			case "StartPart":
				Hidden1.Value = null;
				if(Session["publicMaterID"] != null)
				{
					txtStartPart.Text = Session["publicMaterID"].ToString();
					// Cleared for the same reason as the warehouse key, because both material
					// boxes read publicMaterID.
					Session["publicMaterID"] = null;
				}
				break;
			case "txtEndPart":
				Hidden1.Value = "EndPart";      //设置隐藏标志，传递结束物料
				Session.Add("materpublicselect" , "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
				JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"wastebook01");
				break;
			case "EndPart":
				Hidden1.Value = null;
				if(Session["publicMaterID"] != null)
				{
					txtEndPart.Text = Session["publicMaterID"].ToString();
					Session["publicMaterID"] = null;
				}
				break;
		}
	}

	/// <summary>
	/// 函数名:Check
	/// 功能：检查数据是否合法
	/// 输出:bool 合法,true;反之,false
	/// </summary>
	private bool Check()
	{
		// A false result from any IsEmptyAlert call ends the check at once. The start material is
		// not checked, so it may be empty.
		if(BelvodexTypical.IsEmptyAlert(this,"txtEndPart") == false)
			return false;

		// The end warehouse is required only when the selected item's text is 仓库.
		if(rdlChoose.SelectedItem.Text == "仓库")
		{
			if(BelvodexTypical.IsEmptyAlert(this,"txtEndProc") == false)
				return false;
		}

		if(BelvodexTypical.IsEmptyAlert(this,"txtYear") == false)
			return false;

		if(BelvodexTypical.IsEmptyAlert(this,"txtMonth") == false)
			return false;

		//判断是否是日期
		string theDate = txtYear.Text.Trim() + "-" + txtMonth.Text.Trim() + "-" + "01";

		if (BelvodexTypical.IsDate(theDate) == false)
		{
			return false;
		}
  
		return true;
	}

	//选择汇总条件
	private void rdlChoose_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Choosing 物料 also empties the warehouse boxes, so a range typed earlier is not sent with
		// a material report.
		if(rdlChoose.SelectedItem.Text == "物料")
		{
			Label6.Visible = false;
			Label7.Visible = false;
			txtStartProc.Visible = false;
			txtEndProc.Visible = false;
			txtStartProc.Enabled = false;
			txtEndProc.Enabled = false;

			txtStartProc.Text = null;
			txtEndProc.Text = null;
		}
		else
		{
			Label6.Visible = true;
			Label7.Visible = true;
			txtStartProc.Visible = true;
			txtEndProc.Visible = true;
			txtStartProc.Enabled = true;
			txtEndProc.Enabled = true;
		}
				
	}

	//获取企业名称
	private string CompanyInfo()
	{
		CompanyInfo theCompanyInfo = new CompanyInfo();
		// GetInfo's result is cast to string, so the stored company name must be a string or null.
		return (string)theCompanyInfo.GetInfo("企业名称");
	}

	//按照物料打印
	private void PrintPart()
	{
		string strStartPart = txtStartPart.Text;		//开始物料
		string strEndPart = txtEndPart.Text;			//结束物料
		string yararStr = txtYear.Text;					//年份
		string monthStr = txtMonth.Text;				//月份

		string beginDate,endDate;
		//调用DatePeriod
		DateTime[] tempTime = GetDatePeriod(Int32.Parse(yararStr), Int32.Parse(monthStr));
		// ToShortDateString formats with the current culture. The text is later given to CDate in
		// the selection formula.
		beginDate = tempTime[0].ToShortDateString();
		endDate = tempTime[1].ToShortDateString();

		ReportDocument theReport = new ReportDocument();				//创建报表对象
		theReport.Load(Server.MapPath(Request.ApplicationPath + "/Inventory/Print/CrystalReport5.rpt"));		//载入rpt文件

		ParameterValues theValues = new ParameterValues();				//水晶报表参数集合
		ParameterDiscreteValue paraValue = new ParameterDiscreteValue();					//创建单个参数对象
			
		//循环赋值
		paraValue.Value = CompanyInfo();				//公司信息
		// One ParameterValues collection is reused; it is emptied before each later add, so every
		// parameter receives only its own value.
		theValues.Add(paraValue);
		// The ParameterFields names must match the parameters defined in CrystalReport5.rpt.
		theReport.DataDefinition.ParameterFields["companyinfo"].ApplyCurrentValues(theValues);
			
		paraValue.Value = rdlChoose.SelectedItem.Text;	//汇总种类
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["title"].ApplyCurrentValues(theValues);

		paraValue.Value = Session["uid"] == null ? "" : Session["uid"].ToString();	//打印人
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["printer"].ApplyCurrentValues(theValues);
			
		paraValue.Value = txtStartPart.Text;						//开始物料编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["partstart"].ApplyCurrentValues(theValues);

		paraValue.Value = txtEndPart.Text;							//结束物料编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["partend"].ApplyCurrentValues(theValues);

		paraValue.Value = txtStartProc.Text;						//开始仓库编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["procstart"].ApplyCurrentValues(theValues);

		paraValue.Value = txtEndProc.Text;							//结束仓库编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["procend"].ApplyCurrentValues(theValues);

		paraValue.Value = txtYear.Text + " - " + txtMonth.Text ;	//年月
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["date"].ApplyCurrentValues(theValues);
					
		//添加条件
		DataDefinition theDefinition = theReport.DataDefinition;
		// Each appended piece starts with AND, so the formula loaded from the .rpt must already
		// hold a condition. Single quotes are doubled to keep the code inside the formula's string
		// literal, so A'1 becomes A''1.
		theDefinition.RecordSelectionFormula += " AND {仓储库存_调整子表.物料编号} >= '" + strStartPart.Replace("'", "''") + "'" //开始物料
			+ " AND {仓储库存_调整子表.物料编号} <= '" + strEndPart.Replace("'", "''") + "' "			//结束物料
			; 

		//添加条件
		theDefinition.RecordSelectionFormula += " AND {仓储库存_期初物料.年} = " + yararStr			//年份
												+ " AND {仓储库存_期初物料.月}= " + monthStr 			//月份;
			; 


		//添加条件
		//年月的上个月期初物料
		theDefinition.RecordSelectionFormula += " AND {仓储库存_调整主表.验收日期} >= CDate('" + beginDate + "')"			
			+ " AND {仓储库存_调整主表.验收日期}< CDate('" + endDate + "')"			
			; 

		// The configured ReportDocument goes into Session so the viewer page reached by the
		// redirect can use it.
		Session["reportSource"] = theReport;
		
		//转到显示水晶报表的页面
		Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm"); 

	}

	//按照仓库打印
	private void PrintProc()
	{
		string strStartPart = txtStartPart.Text;		//开始物料
		string strEndPart = txtEndPart.Text;			//结束物料
		string yararStr = txtYear.Text;					//年份
		string monthStr = txtMonth.Text;				//月份

		string beginDate,endDate;
		//调用DatePeriod
		DateTime[] tempTime = GetDatePeriod(Int32.Parse(yararStr), Int32.Parse(monthStr));
		beginDate = tempTime[0].ToShortDateString();
		endDate = tempTime[1].ToShortDateString();

		string strProc1 = txtStartProc.Text;		//开始仓库
		string strProc2 = txtEndProc.Text;			//结束仓库

		ReportDocument theReport = new ReportDocument();				//创建报表对象
		// Uses CrystalReport6.rpt, whose parameter names are set the same way as the material
		// report's.
		theReport.Load(Server.MapPath(Request.ApplicationPath + "/Inventory/Print/CrystalReport6.rpt"));		//载入rpt文件

		ParameterValues theValues = new ParameterValues();				//水晶报表参数集合
		ParameterDiscreteValue paraValue = new ParameterDiscreteValue();					//创建单个参数对象
			
		//循环赋值
		paraValue.Value = CompanyInfo();				//公司信息
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["companyinfo"].ApplyCurrentValues(theValues);

		paraValue.Value = rdlChoose.SelectedItem.Text;	//汇总种类
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["title"].ApplyCurrentValues(theValues);

		paraValue.Value = Session["uid"] == null ? "" : Session["uid"].ToString();	//打印人
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["printer"].ApplyCurrentValues(theValues);
			
		paraValue.Value = txtStartPart.Text;						//开始物料编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["partstart"].ApplyCurrentValues(theValues);

		paraValue.Value = txtEndPart.Text;							//结束物料编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["partend"].ApplyCurrentValues(theValues);

		paraValue.Value = txtStartProc.Text;						//开始仓库编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["procstart"].ApplyCurrentValues(theValues);

		paraValue.Value = txtEndProc.Text;							//结束仓库编号
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["procend"].ApplyCurrentValues(theValues);

		paraValue.Value = txtYear.Text + " - " + txtMonth.Text ;	//年月
		theValues.Clear();
		theValues.Add(paraValue);
		theReport.DataDefinition.ParameterFields["date"].ApplyCurrentValues(theValues);
					
		//添加条件
		DataDefinition theDefinition = theReport.DataDefinition;
		// Material bounds here filter 仓储库存_平均成本, not 仓储库存_调整子表 as in PrintPart.
		theDefinition.RecordSelectionFormula += " AND {仓储库存_平均成本.物料编号} >= '" + strStartPart.Replace("'", "''") + "'" //开始物料
			+ " AND {仓储库存_平均成本.物料编号} <= '" + strEndPart.Replace("'", "''") + "' "			//结束物料
			; 

		//添加条件
		theDefinition.RecordSelectionFormula += " AND {仓储库存_期初仓库.年} = " + yararStr			//年份
												+ " AND {仓储库存_期初仓库.月}= " + monthStr 			//月份;
			; 


		//添加条件
		//年月的上个月期初物料
		theDefinition.RecordSelectionFormula += " AND {仓储库存_调整主表.验收日期} >= CDate('" + beginDate + "')"			
			+ " AND {仓储库存_调整主表.验收日期}< CDate('" + endDate + "')"			
			; 

		//添加条件
		//仓库
		theDefinition.RecordSelectionFormula += " AND {仓储库存_平均成本.仓库编号} >= '" + strProc1.Replace("'", "''") + "'"			
			+ " AND {仓储库存_平均成本.仓库编号} <= '" + strProc2.Replace("'", "''") + "'"			
			; 


		Session["reportSource"] = theReport;
		
		//转到显示水晶报表的页面
		Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm"); 
	}
	#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		// Buttons are told apart by the text of sender.ToString(), so the case labels depend on
		// that exact format.
		switch(sender.ToString())
		{
			case "ToolbarButton - btnPrint":
				if(Check() != false)
				{
					// Index 0 prints by material and any other index prints by warehouse. Check
					// instead tests the item's text.
					if(rdlChoose.SelectedIndex == 0)
						PrintPart();		//按物料汇总
					else
						PrintProc();		//按仓库汇总
				}
				break;

			case "ToolbarButton - btnHelp":
            // Help is looked up in order: a static help page on disk, then help stored in the
            // database, and otherwise an alert with message 1400.
            if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Inventory\\Print\\wastebook.htm"))
            {
			   JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Inventory/Print/wastebook.htm",250);
            }
            else if(DBUtil.IsHelpExists("Inventory/Print/wastebook.aspx"))
            {
                JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Inventory/Print/wastebook.aspx",250);
            }
            else
            {
                JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
            };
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
