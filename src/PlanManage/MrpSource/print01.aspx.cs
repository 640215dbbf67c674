/*
 * Collects a start and end 预测单号 and prints a Crystal Reports report for that range. Hidden1
 * carries the current step across postbacks. startClick or endClick sets a RowFilterQueryString
 * filter, opens ForecastSalesNo.aspx and becomes start or end. The next load then copies
 * ForecastNo_input into the matching box. The toolbar can close the window, open help, or load
 * CrystalReport1.rpt, apply the range, keep the report in the session and redirect to the shared
 * print page.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;


namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// print01 的摘要说明。
	/// </summary>
	public class print01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.txtStart.BackColor = this.txtEnd.BackColor = Color.White;
			txtStart.Attributes.Add("ondblclick", "txtDblClick1();");
			txtEnd.Attributes.Add("ondblclick", "txtDblClick2();");

			switch(Hidden1.Value)
			{
				case "startClick":				//开始文本框双击
					Hidden1.Value = "start";
					// The filter string reaches the picker through the session and limits its rows
					// to 状态 'N' or '09'.
					Session.Add("RowFilterQueryString","状态 IN ('N','09')");
					JSUtil.OpenDialog(this,"ForecastSalesNo.aspx",500,330,"print01");
					break;
				case "endClick":				//结束文本框双击
					Hidden1.Value = "end";
					Session.Add("RowFilterQueryString","状态 IN ('N','09')");
					JSUtil.OpenDialog(this,"ForecastSalesNo.aspx",500,330,"print01");
					break;
				case "start":					//填充起始文本框
					Hidden1.Value = null;
					// If the picker left nothing, the box is emptied; the session value is then
					// cleared so it is not reused.
					this.txtStart.Text = (Session["ForecastNo_input"] == null) ? null : Session["ForecastNo_input"].ToString();
					Session["ForecastNo_input"] = null;
					break;
				case "end":						//填充结束文本框
					Hidden1.Value = null;
					this.txtEnd.Text = (Session["ForecastNo_input"] == null) ? null : Session["ForecastNo_input"].ToString();
					Session["ForecastNo_input"] = null;
					break;
				default:
					// Any other value resets the step, so a leftover value cannot reopen the
					// picker or refill a box.
					Hidden1.Value = null;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text, which includes the button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Tries a static help page under the application's help folder first, then help
				// known to DBUtil, and otherwise shows message 1400 from ZenberiaDataBase.
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpSource\\print.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/"+ "PlanManage/MrpSource/print.htm",250);
					return;
				}
				if(DBUtil.IsHelpExists("PlanManage/MrpSource/print.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName="+"PlanManage/MrpSource/print.aspx",250);
					return;
				}
				else
				{
					
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					return;
				}
			}
			
			if (sender.ToString() == "ToolbarButton - btnPrint")
			{
				ReportDocument report=new ReportDocument();
				report.Load(Server.MapPath(Request.ApplicationPath + "/PlanManage/MrpSource/CrystalReport1.rpt"));
				ParameterValues pvoPreId = new ParameterValues();
				// The two boxes form one range value for the report's 预测单号范围 parameter; an empty
				// box passes an empty bound.
				ParameterRangeValue pvrPreid=new ParameterRangeValue();
				pvrPreid.StartValue=txtStart.Text;
				pvrPreid.EndValue=txtEnd.Text;
				pvoPreId.Add(pvrPreid);
				report.DataDefinition.ParameterFields["预测单号范围"].ApplyCurrentValues(pvoPreId);
				// The prepared report reaches the print page through the reportSource session
				// value.
				this.Session["reportSource"] = report;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			}
		}
	}
}
