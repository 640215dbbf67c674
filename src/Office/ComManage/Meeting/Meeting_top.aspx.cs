/*
 * Runs the frame_top toolbar for meeting management. It shows only the toolbar that matches the
 * remembered page name. A comma-separated action list in the query string turns single buttons on
 * or off. Each button click emits script that sends a command URL to the form in frame_main or
 * opens a modal dialog. The page name is kept in Session["MeetingTopPage"], so it survives
 * postbacks that carry no query string.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting 
{
	/// <summary>
	/// Meeting_top 会议管理的工具栏（frame_top）。Meeting_left 以 ?page= 打开它，与 frame_main 中的
	/// 会议信息、会议登记、会议通知、会议纪要页面配对；这些页面选中行后以 ?action= 提交它，按钮再把命令交回 frame_main。
	/// </summary>
	public class Meeting_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar tbInformation;
		protected Microsoft.Web.UI.WebControls.Toolbar tbRegister;
		protected Microsoft.Web.UI.WebControls.Toolbar tbNotify;
		protected Microsoft.Web.UI.WebControls.Toolbar tbSummary;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only a request that names a page replaces the stored choice. Postbacks and action
			// requests reuse it, and when nothing is stored the information toolbar is shown.
			if (Request["page"] != null)
				Session["MeetingTopPage"] = Request["page"];
			string sPage = (Session["MeetingTopPage"] == null) ? "information" : Session["MeetingTopPage"].ToString();
			tbInformation.Visible = (sPage == "information");
			tbRegister.Visible = (sPage == "register");
			// The value compared is spelled "notift", the same spelling as Meeting_notift.aspx,
			// which this toolbar's button targets.
			tbNotify.Visible = (sPage == "notift");
			tbSummary.Visible = (sPage == "summary");
			// On first load every button that depends on a selection starts disabled, and a later
			// action request turns on the ones that apply.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButton(tbInformation, "通知情况", false);
				UIUtil.EnableToolbarButton(tbInformation, "回复情况", false);
				UIUtil.EnableToolbarButton(tbRegister, "修改", false);
				UIUtil.EnableToolbarButton(tbRegister, "删除", false);
				UIUtil.EnableToolbarButton(tbNotify, "发布通知", false);
				UIUtil.EnableToolbarButton(tbSummary, "会议纪要", false);
			}
			if (Request["action"] != null)
			{
				// Tokens have the form EnableX or another 7-character prefix plus X. A leading
				// "Enable" (6 chars) is cut off and gives true; any other token loses its first 7
				// chars and gives false. Example: "EnableQuery,DisableRemark" enables both
				// information buttons and disables the notify and summary buttons. Unknown names
				// match no case and are ignored. A token that does not start with Enable and is
				// shorter than 7 chars makes Substring throw.
				string[] arrAction = Request["action"].Split(',');
				for (int i = 0; i < arrAction.Length; i++)
				{
					bool bEnable = arrAction[i].StartsWith("Enable");
					switch (arrAction[i].Substring(bEnable ? 6 : 7))
					{
						case "Query":
							UIUtil.EnableToolbarButton(tbInformation, "通知情况", bEnable);
							UIUtil.EnableToolbarButton(tbInformation, "回复情况", bEnable);
							break;
						case "Edit":
							UIUtil.EnableToolbarButton(tbRegister, "修改", bEnable);
							break;
						case "Delete":
							UIUtil.EnableToolbarButton(tbRegister, "删除", bEnable);
							break;
						case "Remark":
							UIUtil.EnableToolbarButton(tbNotify, "发布通知", bEnable);
							UIUtil.EnableToolbarButton(tbSummary, "会议纪要", bEnable);
							break;
					}
				}
				// Points the form back at the bare page, so later button postbacks do not resend
				// this action list. The toolbar choice still comes from the session.
				JSUtil.ExecuteBlock(this, "document.forms[0].action='Meeting_top.aspx'");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.tbInformation.ButtonClick += new System.EventHandler(this.Toolbar_ButtonClick);
			this.tbRegister.ButtonClick += new System.EventHandler(this.Toolbar_ButtonClick);
			this.tbNotify.ButtonClick += new System.EventHandler(this.Toolbar_ButtonClick);
			this.tbSummary.ButtonClick += new System.EventHandler(this.Toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			// This is a client-side expression, not a server object. It names the first form in
			// the sibling frame frame_main and is handed to the JS helpers as the form to act on.
			string sMain = "parent.frames['frame_main'].document.forms[0]";
			// sender.ToString() yields text of the form "ToolbarButton - <ID>", so each case is
			// tied to a button ID in the page markup. An ID that is not listed does nothing.
			switch (sender.ToString())
			{
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
				// Each command case passes the frame_main form expression and a target page with
				// its ?action= to JSUtil.SubmitForm. The target page handles the command.
				case "ToolbarButton - btnNotify":
					JSUtil.SubmitForm(this, sMain, "Meeting_information.aspx?action=Notify");
					break;
				case "ToolbarButton - btnAnswer":
					JSUtil.SubmitForm(this, sMain, "Meeting_information.aspx?action=Answer");
					break;
				case "ToolbarButton - btnAdd":
					// Add needs no selection. It opens the shared comFrame host in a 510×480
					// dialog, with a URL-encoded title and Meeting_register_add.aspx as its
					// source, and passes the frame_main form expression along.
					MCUtil.OpenModalDialog(this, "../../../CommonUtility/comInterface/comFrame.aspx?sTitle=" + Server.UrlEncode("增加会议") + "&sSrc=../../Office/ComManage/Meeting/Meeting_register_add.aspx", 510, 480, sMain);
					break;
				case "ToolbarButton - btnEdit":
					JSUtil.SubmitForm(this, sMain, "Meeting_register.aspx?action=Edit");
					break;
				case "ToolbarButton - btnDelete":
					JSUtil.SubmitForm(this, sMain, "Meeting_register.aspx?action=LogicalDelete");
					break;
				case "ToolbarButton - btnRemark":
					JSUtil.SubmitForm(this, sMain, "Meeting_notift.aspx?action=Add");
					break;
				case "ToolbarButton - btnSummary":
					JSUtil.SubmitForm(this, sMain, "Meeting_summary.aspx?action=Add");
					break;
			}
		}
	}
}
