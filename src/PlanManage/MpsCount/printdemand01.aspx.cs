/*
 * Range-filter page for printing the report file CrystalReport1.rpt. The radio list rdlChoose
 * selects the criterion: sales order number, material number or completion date. FormatLabel
 * relabels and resizes the two range boxes to match that criterion. A hidden field drives a
 * two-postback exchange with picker dialogs: the first postback opens a picker, and the next one
 * copies the picker's result from session into the start or end box. On confirm, a range clause is
 * appended to the report's record selection formula. The loaded report is then passed through
 * Session["reportSource"] to the common print page.
 */
namespace brametra.PlanManage.MpsCount
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// printdemand01 的摘要说明。
	/// </summary>
	public class printdemand01 : System.Web.UI.Page
	{ 
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.RadioButtonList rdlChoose;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{		
			this.txtStart.Attributes.Add("ondblclick","startclick()");
			this.txtEnd.Attributes.Add("ondblclick","endclick()");
			// Labels are formatted only on the first request, so a postback keeps what the user
			// typed; later criterion changes reach FormatLabel through
			// rdlChoose_SelectedIndexChanged.
			if (!this.IsPostBack)
			{
				FormatLabel();
			}
			// Runs on every request, including toolbar postbacks, so a pending Hidden1 state is
			// consumed by whichever postback arrives next.
			ActionByDblclick();
		}
		
		private void FormatLabel()
		{
			// Matches on the selected item's display text, so the cases depend on the exact list
			// texts in the markup, and an item must be selected or reading .Text fails.
			switch (this.rdlChoose.SelectedItem.Text)
			{
				case "销售订单号码":
					this.lblStart.Text = "起始  销售订单号码";
					this.lblEnd.Text = "结束  销售订单号码";
					// Box width and length follow the criterion: 80 px and 9 characters for order
					// numbers, 150 px and 20 for material numbers, 100 px and 10 for dates.
					this.txtStart.Width = this.txtEnd.Width = 80;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 9;
					break;
				case "物料编号":
					this.lblStart.Text = "起始  物料编号";
					this.lblEnd.Text = "结束  物料编号";
					this.txtStart.Width = this.txtEnd.Width = 150;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 20;
					break;
				case "完工日期":
					this.lblStart.Text = "起始  完工日期";
					this.lblEnd.Text = "结束  完工日期";
					this.txtStart.Width = this.txtEnd.Width = 100;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 10;
					break;
			}
			// Both boxes are cleared for every criterion, so switching criteria discards any range
			// entered for the previous one.
			this.txtStart.Text = this.txtEnd.Text = null;
		}

		private void ActionByDblclick()
		{
			// A two-step state machine. "startclicked" opens the picker and sets "start". The
			// following postback, carrying "start", copies the picked value into txtStart and
			// resets the field to null. "endclicked" and "end" do the same for txtEnd. Any other
			// value does nothing.
			switch (this.Hidden1.Value)
			{
				case "startclicked" :
					this.Hidden1.Value = "start";
					switch (this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							// Each criterion pairs a picker page with a session key for its
							// result: publicno.aspx with "MpsCountpublicno-return",
							// materpublic.aspx with "publicMaterID", and date.aspx with
							// "ChooseDate".
							JSUtil.OpenDialog(this, "publicno.aspx", 680,480, "printdemand01");
							break;
						case "物料编号":
							// Stores under "materpublicselect" a query listing distinct materials
							// with inventory flag 'R' and planning method 'MPS'. It maps the
							// purchase/make codes P, C, M and W to display labels. Session.Add
							// replaces any earlier value under that key.
							Session.Add("materpublicselect", "SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.计划方法 = 'MPS') ");
							JSUtil.OpenDialog(this, "../MpsParameter/materpublic.aspx", 680,480, "printdemand01");
							break;
						case "完工日期":
							JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230,215,"printdemand01");
							break;
					}
					break;
				case "start" :
					this.Hidden1.Value = null;
					switch (this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							// The result key is cleared whether or not it held a value, so a stale
							// pick cannot fill a box on a later request.
							if (Session["MpsCountpublicno-return"] != null)
								this.txtStart.Text = Session["MpsCountpublicno-return"].ToString();
							Session["MpsCountpublicno-return"] = null;
							break;
						case "物料编号":
							if (Session["publicMaterID"] != null)
								this.txtStart.Text = Session["publicMaterID"].ToString();
							Session["publicMaterID"] = null;
							break;
						case "完工日期":
							if (Session["ChooseDate"] != null)
								this.txtStart.Text = Session["ChooseDate"].ToString();
							Session["ChooseDate"] = null;
							break;
					}
					break;
				case "endclicked" :
					this.Hidden1.Value = "end";
					switch (this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							JSUtil.OpenDialog(this, "publicno.aspx", 680,480, "printdemand01");
							break;
						case "物料编号":
							Session.Add("materpublicselect", "SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.计划方法 = 'MPS') ");
							JSUtil.OpenDialog(this, "../MpsParameter/materpublic.aspx", 680,480, "printdemand01");
							break;
						case "完工日期":
							JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230,215,"printdemand01");
							break;
					}
					break;
				case "end" :
					this.Hidden1.Value = null;
					switch (this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							if (Session["MpsCountpublicno-return"] != null)
								this.txtEnd.Text = Session["MpsCountpublicno-return"].ToString();
							Session["MpsCountpublicno-return"] = null;
							break;
						case "物料编号":
							if (Session["publicMaterID"] != null)
								this.txtEnd.Text = Session["publicMaterID"].ToString();
							Session["publicMaterID"] = null;
							break;
						case "完工日期":
							if (Session["ChooseDate"] != null)
								this.txtEnd.Text = Session["ChooseDate"].ToString();
							Session["ChooseDate"] = null;
							break;
					}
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
			this.rdlChoose.SelectedIndexChanged += new System.EventHandler(this.rdlChoose_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Re-runs FormatLabel, which also empties both range boxes.
		/// </summary>
		private void rdlChoose_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FormatLabel();
		}
		/// <summary>
		/// 处理工具条事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            CrystalDecisions.CrystalReports.Engine.ReportDocument report;
			// Dispatch relies on the button's ToString text, which embeds the button ID, for
			// example "ToolbarButton - btnConfirm".
			switch(sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
                    report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
					report.Load(Server.MapPath(base.Request.ApplicationPath + "/PlanManage/MpsCount/CrystalReport1.rpt"));
					
					switch (this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							// The clause begins with " and", so it extends the formula already
							// stored in the .rpt. The bounds are trimmed, and single quotes are
							// doubled. For example, start "A01" and end "A09" append " and
							// ({计划管理_供需展开.预测单号}>='A01' and {计划管理_供需展开.预测单号}<='A09')". The
							// comparison is a string comparison.
							report.DataDefinition.RecordSelectionFormula += " and ({计划管理_供需展开.预测单号}>='" + this.txtStart.Text.Trim().Replace("'", "''") + "' and {计划管理_供需展开.预测单号}<='" + this.txtEnd.Text.Trim().Replace("'", "''") + "')";
							break;
						case "物料编号":
							report.DataDefinition.RecordSelectionFormula += " and ({计划管理_供需展开.物料编号}>='" + this.txtStart.Text.Trim().Replace("'", "''") + "' and {计划管理_供需展开.物料编号}<='" + this.txtEnd.Text.Trim().Replace("'", "''") + "')";
							break;
						case "完工日期":
							break;
					}

					// The report object itself goes into session for the print page.
					// Response.Redirect ends the current response, so nothing after it runs.
					Session["reportSource"] = report;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnHelp":
					// Help is looked up in order: first a static page under the application's help
					// folder, then a database-registered help page shown through Help.aspx. If
					// neither exists, the message numbered 1400 is shown as an alert.
					if( System.IO.File.Exists (Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsCount\\printdemand.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MpsCount/printdemand.htm",250);
					}
					else  
					{
						if(DBUtil.IsHelpExists("PlanManage/MpsCount/printdemand.aspx"))
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsCount/printdemand.aspx",250);
						else
							JSUtil.Alert(this, new brametra.ZenberiaDataBase().Info(1400));
					}
					break;	
			}
		}
	}
}
