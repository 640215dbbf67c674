/*
 * Range-filter page for printing the report file CrystalReport2.rpt. RadioButtonList1 picks
 * sales-order or material ranges, and DropDownList1 restricts the part type. Labels are only
 * re-laid out when the radio selection changes, so the first render shows whatever the markup
 * defines. Double-click picking uses the same Hidden1 two-postback exchange as the demand print
 * page, with its own session keys. Confirm builds the record selection formula and hands the
 * report to the common print page through Session["reportSource"].
 */
namespace  brametra.PlanManage.MpsCount
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// printplan01 的摘要说明。
	/// </summary>
	public class printplan01 : System.Web.UI.Page
	{ 
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{		
			this.txtStart.Attributes.Add("ondblclick","startclick()");
			this.txtEnd.Attributes.Add("ondblclick","endclick()");
			// Runs on every request, so a pending Hidden1 state is consumed by the next postback
			// of any kind.
			ActionByDblclick();
		}
		
		private void ActionByDblclick()
		{
			// "startclicked" or "endclicked" opens a picker and records "start" or "end". The next
			// postback copies the session result into the matching box and resets Hidden1 to null.
			switch (this.Hidden1.Value)
			{
				case "startclicked" :
					this.Hidden1.Value = "start";
					switch (this.RadioButtonList1.SelectedItem.Text)
					{
						case "销售订单":
							// Sales-order picks come from publicframe.aspx and return through
							// "MpsCountpublicframe-return"; material picks use materpublic.aspx
							// and "publicMaterID".
							JSUtil.OpenDialog(this, "publicframe.aspx",500,330, "printplan01");
							break;
						case "料品":
							// This query lists every material that appears in 计划管理_供需主表, with
							// purchase/make codes mapped to labels. DISTINCT removes the
							// duplicates the join produces.
							Session.Add("materpublicselect", "SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_供需主表 ON 物料档案_基本档案.物料编号 = 计划管理_供需主表.物料编号 ");
							JSUtil.OpenDialog(this, "../MpsParameter/materpublic.aspx", 680,480, "printplan01");
							break;
					}
					break;
				case "start" :
					this.Hidden1.Value = null;
					switch (this.RadioButtonList1.SelectedItem.Text)
					{
						case "料品":
							if (Session["publicMaterID"] != null)
								this.txtStart.Text = Session["publicMaterID"].ToString();
							// Cleared even when empty, so an old pick cannot be reused.
							Session["publicMaterID"] = null;
							break;
						case "销售订单":
							if (Session["MpsCountpublicframe-return"] != null)
								this.txtStart.Text = Session["MpsCountpublicframe-return"].ToString();
							Session["MpsCountpublicframe-return"] = null;
							break;
					}
					break;
				case "endclicked" :
					this.Hidden1.Value = "end";
					switch (this.RadioButtonList1.SelectedItem.Text)
					{
						case "销售订单":
							JSUtil.OpenDialog(this, "publicframe.aspx",500,330, "printplan01");
							break;
						case "料品":
							Session.Add("materpublicselect", "SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_供需主表 ON 物料档案_基本档案.物料编号 = 计划管理_供需主表.物料编号 ");
							JSUtil.OpenDialog(this, "../MpsParameter/materpublic.aspx", 680,480, "printplan01");
							break;
					}
					break;
				case "end" :
					this.Hidden1.Value = null;
					switch (this.RadioButtonList1.SelectedItem.Text)
					{
						case "料品":
							if (Session["publicMaterID"] != null)
								this.txtEnd.Text = Session["publicMaterID"].ToString();
							Session["publicMaterID"] = null;
							break;
						case "销售订单":
							if (Session["MpsCountpublicframe-return"] != null)
								this.txtEnd.Text = Session["MpsCountpublicframe-return"].ToString();
							Session["MpsCountpublicframe-return"] = null;
							break;
					}
					break;
			}
		}
		
		private void LabelByChoose()
		{
			// Clears both boxes before relabelling, so switching criteria drops an entered range.
			this.txtStart.Text = this.txtEnd.Text = null;
			switch (this.RadioButtonList1.SelectedItem.Text)
			{
				case "销售订单":
					this.txtStart.Width = this.txtEnd.Width = 100;
					// Labels are absolutely positioned inline at TOP 121 and 155 px. LEFT is 24 px
					// for the longer sales-order captions and 46 px for material captions.
					this.Label1.Attributes.Add("style", "Z-INDEX: 104; LEFT: 24px; POSITION: absolute; TOP: 121px");
					this.Label2.Attributes.Add("style", "Z-INDEX: 105; LEFT: 24px; POSITION: absolute; TOP: 155px");
					this.Label1.Text = "起始  销售订单号码:";
					this.Label2.Text = "结束  销售订单号码:";
					break;
				case "料品":
					this.txtStart.Width = this.txtEnd.Width = 150;
					this.Label1.Attributes.Add("style", "Z-INDEX: 104; LEFT: 46px; POSITION: absolute; TOP: 121px");
					this.Label2.Attributes.Add("style", "Z-INDEX: 105; LEFT: 46px; POSITION: absolute; TOP: 155px");
					this.Label1.Text = "起始  物料编号:";
					this.Label2.Text = "结束  物料编号:";
					break;
			}
		}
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.txtEnd.TextChanged += new System.EventHandler(this.txtEnd_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LabelByChoose();
		}
		/// <summary>
		/// 处理工具条事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            CrystalDecisions.CrystalReports.Engine.ReportDocument report;
			switch(sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
					report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
					report.Load(Server.MapPath("~/PlanManage/MpsCount/CrystalReport2.rpt"));

					switch (this.RadioButtonList1.SelectedItem.Text)
					{
						case "销售订单":
							// Unlike the demand page, the criterion clause has no leading "and",
							// so it is joined straight onto the formula stored in the .rpt. The
							// bounds are trimmed and quote-doubled before embedding.
							report.DataDefinition.RecordSelectionFormula += " ({计划管理_供需主表.预测单号}>='" + this.txtStart.Text.Trim().Replace("'", "''") + "' and {计划管理_供需主表.预测单号}<='" + this.txtEnd.Text.Trim().Replace("'", "''") + "')";
							break;
						case "料品":
							report.DataDefinition.RecordSelectionFormula += " ({计划管理_供需主表.物料编号}>='" + this.txtStart.Text.Trim().Replace("'", "''") + "' and {计划管理_供需主表.物料编号}<='" + this.txtEnd.Text.Trim().Replace("'", "''") + "')";
							break;
					}
					// Part-type filter: 自制件 keeps 类型 '0' or '2', 委外件 keeps '6', and 采购件 keeps '4'.
					// Any other text adds nothing. Each clause starts with " and", so it needs a
					// preceding formula.
					switch (this.DropDownList1.SelectedItem.Text)
					{
						case "自制件":
							report.DataDefinition.RecordSelectionFormula += " and ( {计划管理_供需主表.类型}='0' or {计划管理_供需主表.类型}= '2')";
							break;
						case "委外件":
							report.DataDefinition.RecordSelectionFormula += " and ( {计划管理_供需主表.类型}='6')";
							break;
						case "采购件":
							report.DataDefinition.RecordSelectionFormula += " and ( {计划管理_供需主表.类型}='4' )";
							break;
					}
					// The report travels to the print page in session. The redirect ends this
					// response.
					Session["reportSource"] = report;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
				
				case "ToolbarButton - btnHelp":
					// Help is resolved as a static help file first, then as a database-registered
					// page, and otherwise as alert message 1400.
					if( System.IO.File.Exists (Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsCount\\printplan.htm"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/MpsCount/printplan.htm",250);
					}
					else  
					{
						if(DBUtil.IsHelpExists("PlanManage/MpsCount/printplan.aspx"))
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsCount/printplan.aspx",250);
						else
							JSUtil.Alert(this, new brametra.ZenberiaDataBase().Info(1400));
					}
					break;	
			}
		}

		private void txtEnd_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
