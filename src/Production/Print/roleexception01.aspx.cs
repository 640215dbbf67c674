/*
 * Collects a date range and a range of operation names, then prints a Crystal report over
 * 生产控制_工序不良. On every load, AddEventToBox runs the Hidden1 dialog handshake. A date dialog fills
 * the date boxes, and an operation picker returns its pick through Session["sljProductionPrcode"].
 * Print checks the dates with Check and builds the selection formula. It then stores the report in
 * session and redirects to the common print page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using System.IO;

namespace brametra.Production.Print
{
	public class roleexception01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtEndId;
		protected System.Web.UI.WebControls.TextBox txtStartId;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label5;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Runs on postbacks too, so a dialog result reaches its box during Load, before
			// Toolbar1_ButtonClick reads the boxes.
			AddEventToBox();
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 逻辑实现
		private void AddEventToBox()
		{

			this.txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtStartId.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndId.Attributes.Add("ondblclick","txtDblClick(this)");

			// A textbox id in Hidden1 becomes its tag and opens the matching dialog. The next
			// postback with that tag copies the session result into the box, then clears Hidden1
			// and the session entry. Any other value does nothing.
			switch(Hidden1.Value)
			{
				case "txtStartDate":
					this.Hidden1.Value = "StartDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215, "roleexception01");
					break;
				case "StartDate":
					this.Hidden1.Value = null;
					if(Session["ChooseDate"] != null)
					{
						this.txtStartDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					break;
				case "txtEndDate":
					this.Hidden1.Value = "EndDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215, "roleexception01");
					break;
				case "EndDate":
					this.Hidden1.Value = null;
					if(Session["ChooseDate"] != null)
					{
						this.txtEndDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					break;
				case "txtStartId":
					this.Hidden1.Value = "StartId";
					JSUtil.OpenDialog(this,"prcode.aspx",400, 300,"roleexception01");
					break;
				case "StartId":
					this.Hidden1.Value = null;
					// The pick is copied with ToString and then cleared, so a later postback
					// carrying the same tag leaves the box alone.
					if(Session["sljProductionPrcode"] != null)
					{
						this.txtStartId.Text = Session["sljProductionPrcode"].ToString();
						Session["sljProductionPrcode"] = null;
					}
					break;
				case "txtEndId":
					this.Hidden1.Value = "EndId";
					JSUtil.OpenDialog(this,"prcode.aspx",400, 300,"roleexception01");
					break;
				case "EndId":
					this.Hidden1.Value = null;
					if(Session["sljProductionPrcode"] != null)
					{
						this.txtEndId.Text = Session["sljProductionPrcode"].ToString();
						Session["sljProductionPrcode"] = null;
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// The start date is optional and the end date required. A blank end date gives false with
		/// no alert. With both dates bad, CheckDate runs for the end date before &amp;&amp; flag,
		/// so both alerts appear.
		/// </summary>
		private bool Check()
		{
			bool flag = true;
			if(txtStartDate.Text.Trim()!="")
			{
				flag = CheckDate(txtStartDate.Text);
			}
			if(txtEndDate.Text.Trim()!="")
			{
				flag = CheckDate(txtEndDate.Text) && flag;
			}
			else
			{
				flag = false;
			}
			return flag;
		}

		/// <summary>
		/// Tests the format by parsing and discarding the result. On failure it shows an alert and
		/// returns false.
		/// </summary>
		private bool CheckDate(string date)
		{
			try
			{
				DateTime.Parse(date);
			}
			catch
			{
				JSUtil.Alert(this,"格式错误!");
				return false;
			}
			return true;
		}
		#endregion


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strStartDate;
			string strEndDate;
			string strStartId;
			string strEndId;
			ReportDocument reportDocument;
			switch(sender.ToString())
			{
				case "ToolbarButton - btnPrint":

					if(!Check())
					{
						return;
					}
					strStartDate = this.txtStartDate.Text.Trim();
					// A blank start date is replaced by a fixed early date, so the >= bound always
					// has a value for CDate.
					strStartDate = (strStartDate.Length==0) ? "1900-1-1" : strStartDate;
					strEndDate = this.txtEndDate.Text;
					// Single quotes are doubled so each name stays inside its quoted string. The
					// names are optional, and a blank end name yields <= ''.
					strStartId = this.txtStartId.Text.Replace("'","''");
					strEndId = this.txtEndId.Text.Replace("'","''");
					reportDocument = new ReportDocument();
					reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/Production/Print/CrystalReport3.rpt"));
					// The operation names are bounded by string comparison of 工序名称, from the start
					// box up to the end box inclusive.
					reportDocument.DataDefinition.RecordSelectionFormula =
						" {生产控制_工序不良.单据日期}>= CDate('"+ strStartDate +"') "+
						"AND {生产控制_工序不良.单据日期}<=CDate('"+ strEndDate +"') "+
						"AND {生产控制_工序不良.工序名称}>='"+ strStartId +"' "+
						"AND {生产控制_工序不良.工序名称}<='"+ strEndId +"' ";
					// The report goes to the common print page through Session["reportSource"],
					// and Response.Redirect ends this response.
					Session["reportSource"] = reportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case "ToolbarButton - btnHelp":
					// Tries the static help file, then DBUtil.IsHelpExists. If neither exists, it
					// alerts with ZenberiaDataBase().Info(1400).
					if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Print\\roleexception.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Print/roleexception.htm",250);
					}
					else if(DBUtil.IsHelpExists("Production/Print/roleexception.aspx"))
					{						
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Print/roleexception.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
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
