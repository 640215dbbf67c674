/*
 * Prints CrystalReport3 filtered by material number or by forecast number, depending on the text
 * of the selected RadioButtonList1 item, and optionally by type from DropDownList1. Range ends are
 * picked through Hidden1: "startClick" or "endClick" opens the material dialog or queryplan05.aspx
 * and leaves "start" or "end". The following postback copies Session["ChooseMaterNo"] or
 * Session["SalesId_queryplan0501"] into the box. Changing the radio choice empties both boxes, so
 * a range picked in one mode is not used in the other. Printing stores the report in
 * Session["reportSource"] and redirects to the common print page.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using CrystalDecisions.CrystalReports.Engine;
	public class printplan01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request and needs a selected radio item. Both range labels show
			// that item's text.
			this.lblEnd.Text=this.lblStart.Text=this.RadioButtonList1.SelectedItem.Text;
			this.txtStart.BackColor=this.txtEnd.BackColor=Color.White;
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			this.txtEnd.Attributes.Add("ondblclick","txtDblClick2();");

			switch (this.Hidden1.Value)
			{
				case "startClick":
					this.Hidden1.Value="start";
					if (this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"printplan01");
						
					}
					else
					{
						// Forecast mode picks from queryplan05.aspx, and its result is read from
						// Session["SalesId_queryplan0501"] in the "start" and "end" cases.
						JSUtil.OpenDialog(this,"queryplan05.aspx",500,330,"printplan01");
					}
					break;

				case "endClick":

					this.Hidden1.Value="end";
					if (this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"printplan01");
						
					}
					else
					{
						JSUtil.OpenDialog(this,"queryplan05.aspx",500,330,"printplan01");
					}
					break;
				case "start":
					this.Hidden1.Value=null;
					// In every other case, including material mode when no material was chosen,
					// the box takes the forecast session value. A missing value empties the box.
					if (Session["ChooseMaterNo"]!=null && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						this.txtStart.Text=Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"]=null;
					}
					else
					{
						this.txtStart.Text=Session["SalesId_queryplan0501"]==null ?null:Session["SalesId_queryplan0501"].ToString();
						Session["SalesId_queryplan0501"]=null;
					}

					break;

				case "end":
					this.Hidden1.Value=null;
					if (Session["ChooseMaterNo"]!=null && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						this.txtEnd.Text=Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"]=null;
					}
					else
					{
						this.txtEnd.Text=Session["SalesId_queryplan0501"]==null ?null:Session["SalesId_queryplan0501"].ToString();
						Session["SalesId_queryplan0501"]=null;
					}
					break;
       
				default:
					this.Hidden1.Value=null;
					break;
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick_1);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Dispatches on the text of sender.ToString(). Exit closes the window. Help opens the
		/// static help file, else the database help page, else message 1400. Print builds and hands
		/// over the report.
		/// </summary>
		private void Toolbar1_ButtonClick_1(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				//关闭按钮
				JSUtil.CloseWindow(this);
				return;
			}
            
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				if ( File.Exists(Server.MapPath( Request.ApplicationPath)+@"\help\PlanManage\MrpManage\printplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/printplan.htm",250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MrpManage/printplan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/printplan.aspx",250);
				}
				else
				{
					JSUtil.Alert(this ,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				//用rpt
				//先编写rpt,再打印
			    string sqlTemp;	
				CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = new ReportDocument();
				rpt.Load(Server.MapPath(Request.ApplicationPath + "/PlanManage/MrpManage/CrystalReport3.rpt"));

				if (this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
				{
					// For example, start A1 and end A9 give {...物料编号}>='A1' AND {...物料编号}<='A9'.
					// Both bounds are inclusive string comparisons.
					sqlTemp="{计划管理_供需主表.物料编号}>='"+FormulaString(this.txtStart.Text.Trim())+"' AND {计划管理_供需主表.物料编号}<='"+FormulaString(this.txtEnd.Text.Trim())+"'";
					string Type =this.DropDownList1.SelectedItem.Value;
					// The type filter works as follows: "M" allows 类型 '0' or '2', "P" allows '4'
					// and "W" allows '6'. Any other value adds no type condition.
					switch(Type)
					{
						case "M" :
							sqlTemp += " AND ({计划管理_供需主表.类型}='0' OR {计划管理_供需主表.类型}='2')  ";
							break;
						case "P" :
							sqlTemp += " AND {计划管理_供需主表.类型} ='4' ";
							break;
						case "W" :
							sqlTemp += " AND {计划管理_供需主表.类型} ='6' ";
							break;
					}
					// The filter is appended to any formula already stored in the report file.
					rpt.DataDefinition.RecordSelectionFormula += sqlTemp;
				}
				else
				{
					// The same construction is used on forecast numbers, with the same type filter
					// as the material branch.
					sqlTemp="{计划管理_供需主表.预测单号}>='"+FormulaString(this.txtStart.Text.Trim())+"' AND {计划管理_供需主表.预测单号}<='"+FormulaString(this.txtEnd.Text.Trim())+"'";
					string Type =this.DropDownList1.SelectedItem.Value;
					switch(Type)
					{
						case "M" :
							sqlTemp += " AND ({计划管理_供需主表.类型}='0' OR {计划管理_供需主表.类型}='2') ";
							break;
						case "P" :
							sqlTemp += " AND {计划管理_供需主表.类型} ='4' ";
							break;
						case "W" :
							sqlTemp += " AND {计划管理_供需主表.类型} ='6' ";
							break;
					}
					rpt.DataDefinition.RecordSelectionFormula += sqlTemp;
				}
				Session["reportSource"] = rpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");			
			} 



		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.txtEnd.Text=this.txtStart.Text=null;
		}

		/// <summary>
		/// Doubles single quotes for use inside a quoted formula literal. A null value gives an
		/// empty string.
		/// </summary>
		private static string FormulaString(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}
	
	}
}
