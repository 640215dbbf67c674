/*
 * Code-behind for a quality report form that gathers a date range, part range, vendor and
 * inspection statuses, then prints a Crystal report. Double-clicking a text box posts back with a
 * step name in Hidden1; Action maps that name to a case that either opens a picker dialog or
 * copies the picked value from the session into the box. This round trip runs over two postbacks.
 * On print, Check validates the inputs and PrintOne builds the report's selection formula, stores
 * the report in the session and redirects to the shared print page.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Web.UI.WebControls;

using System.IO;

using System.Data.SqlClient;

namespace brametra.Quality.Report
{
	/// <summary>
	/// printbill 的摘要说明。
	/// </summary>
	public class printbill01 : System.Web.UI.Page
	{
		#region 服务器控件声明

		/// <summary>
		/// Holds the name of the pending picker step between postbacks; Action reads and rewrites
		/// it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RadioButtonList rdlType;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList drpChoose;
		protected System.Web.UI.WebControls.TextBox txtVendor;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.CheckBoxList cklStatus;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion
	
		#region 页面初始化

		/// <summary>
		/// Action runs on every load, postbacks included; the first three status boxes are checked
		/// only on the first load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			Action();			
			if(!IsPostBack)
			{
				cklStatus.Items[0].Selected=true;
				cklStatus.Items[1].Selected=true;
				cklStatus.Items[2].Selected=true;
			}
		}

		#endregion		

		#region Web 窗体设计器生成的代码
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
			this.drpChoose.SelectedIndexChanged += new System.EventHandler(this.drpChoose_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion	

		#region 业务逻辑处理
		private void Action()
		{
			// The table maps step names to switch cases and is built only when
			// BelvodexTypical.PrintBill01Cases is null; later requests reuse the stored table.
			if(BelvodexTypical.PrintBill01Cases==null)//建立文本框，按钮对照表;
			{
				Hashtable h =new Hashtable(20,0.5f);
				h.Add("txtStartPart",0);
				h.Add("StartPart",1);
				h.Add("txtEndPart",2);
				h.Add("EndPart",3);
				h.Add("txtStartDate",4);
				h.Add("StartDate",5);
				h.Add("txtEndDate",6);
				h.Add("EndDate",7);
				h.Add("txtVendor",8);
				h.Add("Vendor",9);
				BelvodexTypical.PrintBill01Cases=h;
			}
			//日期 厂商
			txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			txtVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')"); 
			// An empty or unknown Hidden1 value finds no entry, so no picker step runs.
			object index=null;
			if(Hidden1.Value!=null)
				index=BelvodexTypical.PrintBill01Cases[Hidden1.Value];
			if(index==null)
				return;
			switch((int)index) 		   
			{     		   
				// Trace: "txtStartPart" gives 0, which sets Hidden1 to "StartPart" and opens the
				// material picker; the next postback maps "StartPart" to 1, which copies the
				// picked material into txtStartPart.
				case 0: //开始	      
					Hidden1.Value="StartPart";	      
					// The picker query is passed through Session["materpublicselect"] and limits
					// the list to MPS-planned stock materials whose 使用状态 is not '4'.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");	      
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printbill01");	      
					break;		   
				case 1:	      
					Hidden1.Value="";	      
					// Clearing Hidden1 and the session value ends the round trip, so a stale pick
					// is not copied again.
					if(Session["publicMaterID"]!=null)	      
					{		 
						txtStartPart.Text=Session["publicMaterID"].ToString();		 
						Session["publicMaterID"]=null;   
					}	      
					break;		   
				case 2: //结束	      
					Hidden1.Value="EndPart";	      
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");	      
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printbill01");				      
					break;		   
				case 3:	      
					Hidden1.Value="";	      
					if(Session["publicMaterID"]!=null)	      
					{		 
						txtEndPart.Text=Session["publicMaterID"].ToString();		 
						Session["publicMaterID"]=null;   
					}	      
					break;		   
				// The date steps use the same two-postback pattern with Session["ChooseDate"].
				case 4://开始	      
					Hidden1.Value="StartDate";	      
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printbill01");		      
					break;		   
				case 5:	      
					Hidden1.Value="";	      
					if(Session["ChooseDate"]!=null)	      
					{		 
						txtStartDate.Text=Session["ChooseDate"].ToString();		 
						Session["ChooseDate"]=null;   
					}	      
					break;		   
				case 6://结束	      
					Hidden1.Value="EndDate";	      
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printbill01");    
					break;		   
				case 7:	      
					Hidden1.Value="";	      
					if(Session["ChooseDate"]!=null)	      
					{		 
						txtEndDate.Text=Session["ChooseDate"].ToString();		 
						Session["ChooseDate"]=null;   
					}	      
					break;		   
				// The vendor steps use supply.aspx and Session["sljQualitySupply"].
				case 8:	      
					Hidden1.Value="Vendor";	      
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printbill01");    
					break;		   
				case 9:	      
					Hidden1.Value="";	      
					if(Session["sljQualitySupply"]!=null)	      
					{		 
						txtVendor.Text=Session["sljQualitySupply"].ToString();		 
						Session["sljQualitySupply"]=null;   
					}	      
					break;		  
			}

		}
		//判断表单
		private bool Check()
		{
			// The vendor is required only when drpChoose's index is 2 or more, the same threshold
			// used to show it and filter by it.
			if(drpChoose.SelectedIndex>=2)
			{
				if (!BelvodexTypical.IsEmptyAlert(this,"txtVendor"))
					return false;
			}

			// End date and end part are required; start date and start part may be empty.
			if (!BelvodexTypical.IsEmptyAlert(this,"txtEndDate"))
				return false;
			if (!BelvodexTypical.IsEmptyAlert(this,"txtEndPart"))
				return false;
			// An empty start date is not validated, because PrintOne replaces it with a default.
			if(txtStartDate.Text.Trim()!="")
			{
				if(!BelvodexTypical.IsDate(txtStartDate.Text))
					return false;
			}
			if(!BelvodexTypical.IsDate(txtEndDate.Text))
				return false;
			
			return true;
		}
				
		private void drpChoose_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Indexes 2 and up show and enable the vendor box; lower indexes hide and disable it.
			if(drpChoose.SelectedIndex>=2)
			{
				Label3.Visible=true;
				txtVendor.Visible=true;
				txtVendor.Enabled=true;
			}
			else
			{
				Label3.Visible=false;
				txtVendor.Visible=false;
				txtVendor.Enabled=false;
			}
			//判断是哪种检验类型
			if(drpChoose.SelectedItem.Text.IndexOf("收料日期")!=-1)
				Label4.Text=Label5.Text="起始 收料日期";
			else
				Label4.Text=Label5.Text="结束 检验日期";

		}
		#endregion

		#region 打印

		//打印进货检验,在线检验 退货检验
		private void PrintOne()
		{
			string where="";
			string iDateT=txtStartDate.Text.Trim();
			// An empty start date becomes "1900-1-1", so only the end date bounds the range.
			iDateT=iDateT.Length==0?"1900-1-1":iDateT;
			string iDate=txtEndDate.Text;
			string part0=txtStartPart.Text.Replace("'","''");
			string part1=txtEndPart.Text.Replace("'","''");

			//质量检验_检验主表
			CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument(); 
			report.Load(Server.MapPath(Request.ApplicationPath+"/Quality/Report/CrystalReport2.rpt")); 
			//记录选择公式
			report.DataDefinition.RecordSelectionFormula="{质量检验_检验主表.到货日期}>=CDate('"+ iDateT + "') AND {质量检验_检验主表.到货日期}<=CDate('"+ iDate + "') AND {质量检验_检验主表.物料编号}>='"+ part0 + "' AND {质量检验_检验主表.物料编号}<='"+ part1+"'";
			// The radio item 采购 filters vendor category 'V'; any other selection filters 'S'.
			if(rdlType.SelectedItem.Text=="采购")
				report.DataDefinition.RecordSelectionFormula+=" AND {质量检验_检验主表.厂商类别} in ('V')";
			else
				report.DataDefinition.RecordSelectionFormula+=" AND {质量检验_检验主表.厂商类别} in ('S')";
			//判断是否是检验状态
			if(cklStatus.Items[0].Selected)
				where+=" OR {质量检验_检验主表.状态}= 'NA'";
			if(cklStatus.Items[1].Selected)
				where+=" OR {质量检验_检验主表.状态}= 'OP'";
			if(cklStatus.Items[2].Selected)
				where+=" OR {质量检验_检验主表.状态}= 'CL'";
			where=where.TrimStart(' ','O','R');
			// With NA and CL checked, where is " OR …'NA' OR …'CL'", and TrimStart removes the
			// leading " OR " up to the brace; if nothing is checked, no status filter is added.
			if(where!="")
				report.DataDefinition.RecordSelectionFormula+=" AND ("+where+")";
			// The vendor filter uses the same index-2 threshold as Check and
			// drpChoose_SelectedIndexChanged.
			if(drpChoose.SelectedIndex>=2)
				report.DataDefinition.RecordSelectionFormula+=" AND {质量检验_检验主表.厂商编号}='" + txtVendor.Text.Trim().Replace("'","''") + "'";
			
			// The loaded report is passed on through Session["reportSource"] before the redirect
			// to the shared print page.
			Session["reportSource"]=report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");		
		}

		private void PrintTwo()
		{}
		
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the text of sender.ToString().
			switch(sender.ToString()) 
			{
				case "ToolbarButton - btnPrint"://打印
					// A failed Check stops before any report is built.
					if(!Check())
						return;
					PrintOne();
					break;
				case "ToolbarButton - btnHelp":
					// The static help file is preferred; otherwise the registered help page opens,
					// and if neither exists message 1400 from ZenberiaDataBase is shown.
					if(File.Exists(Server.MapPath(@Request.ApplicationPath)+"\\help\\Quality\\Report\\printbill.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/Quality/Report/printbill.htm",250);
					}
					else
					{
						if(DBUtil.IsHelpExists("Production/Print/printbill.aspx"))
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Report/printbill.aspx",250);
						else
							JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
					break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}			
		}
		

	}
}
