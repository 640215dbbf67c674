/*
 * Serves the toolbar in the top frame of the event screen. An action list in the request turns the
 * edit and delete buttons on or off. Most button clicks either open a dialog or set
 * Session["Event"] and submit the form in the main frame, where Event_main carries out the
 * command. The search and filter buttons switch between their own label and 全部; clicking them in
 * the 全部 state sends ShowAll and puts the label back.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.SignificantInfo
{
	public class Event_top : System.Web.UI.Page
	{
		protected Toolbar f_toolbar;
		protected ToolbarButton theButton;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Nothing is selected on first load, so edit and delete start disabled.
				UIUtil.EnableToolbarButton(f_toolbar, "修改", false);
				UIUtil.EnableToolbarButton(f_toolbar, "删除", false);
			}
			if(Request["action"] != null)
			{
				// The list comes from Event_main's selection handler, for example
				// "EnableEdit,EnableDelete". Tokens are applied in order and unknown tokens are
				// ignored.
				string[] arr_szNewStatus = Request["action"].Split(new char[]{','});
				for(int i = 0;i < arr_szNewStatus.Length;i++)
				{
					switch(arr_szNewStatus[i])
					{
						case "EnableDelete":
							UIUtil.EnableToolbarButton(f_toolbar, "删除", true);
							break;
						case "DisableDelete":
							UIUtil.EnableToolbarButton(f_toolbar, "删除", false);
							break;
						case "EnableEdit":
							UIUtil.EnableToolbarButton(f_toolbar, "修改", true);
							break;
						case "DisableEdit":
							UIUtil.EnableToolbarButton(f_toolbar, "修改", false);
							break;
					}
				}
			}
			// When a Search or Filter command is waiting in the session, the matching button
			// switches to the show-all state and the main frame is submitted so that Event_main
			// runs the query and clears the command.
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
						if( theButton == null )
							return;
						theButton.Text = "全部";
						theButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames['frame_main'].Event_main");
						break;
					case "Filter":
						theButton=UIUtil.GetToolbarButtonByID(f_toolbar, "btnFilter");
						if( theButton == null )
							return;
						theButton.Text = "全部";
						theButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames['frame_main'].Event_main");
						break;
				}
			}
		}
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.f_toolbar.ButtonClick += new System.EventHandler(f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton button = (ToolbarButton)sender;
			// The switch goes by visible text, so a search or filter button showing 全部 is matched
			// by none of these cases and is handled only by the ID checks below.
			switch( button.Text )
			{
				case "新建" :
					MCUtil.OpenModalDialog(this,"NewFrame.aspx?sTitle="+Server.UrlEncode("新建事件")+"&sSrc=AddNewEvent.aspx",510,440, "parent.frames['frame_main'].document.forms[0]");
					break;
				case "修改" :
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]",
						"Event_main.aspx?action=Edit");
					break;
				case "删除":
					// Event_main sees this command and first shows a confirmation; the actual
					// delete happens on the confirmed resubmit.
					Session["Event"] = "Delete";
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]");
					break;
				case "帮助":
					// Help is looked up in order: the static help file, then a help entry in the
					// database, and otherwise an alert with the text Info returns for 1400.
					if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\SignificantInfo\\Event.htm"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Office/SignificantInfo/Event.htm",250);
					else
					{	if(DBUtil.IsHelpExists("Office/SignificantInfo/Event.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/SignificantInfo/Event.aspx",250);
					else
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
					break;
				case "退出":
					JSUtil.CloseWindow(this);
					break;
			}

			// The button is identified by comparing sender.ToString() with this exact text, which
			// combines the type name and the button ID.
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
				// The 搜索 label means no search is active, so the search dialog opens; any other
				// label means search results are shown, so the label is reset and the main frame
				// is asked for all rows.
				if( theButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"Event_top");
				}
				else
				{
					theButton.Text = "搜索";
					theButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames['frame_main'].Event_main");
				}
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter");
				if( theButton == null )
					return;
				if( theButton.Text == "筛选" )
				{
					// Passed to the filter dialog through Session["strContext"]: display headers,
					// table-qualified fields, the table name, a null entry, and the 密级程度 codes
					// paired with their names.
					string[] arr_szContext=new string[]{
														   "主题,发生时间,记录人,密级程度",//headertext
														   "协同办公_重大事件.主题,协同办公_重大事件.发生时间,协同办公_重大事件.记录人,协同办公_重大事件.密级程度",//datafield
														   "协同办公_重大事件",
														   null,
														   "密级程度,1,秘密,2,机密,3,绝密"};
					Session["strContext"] = arr_szContext;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"Event_top");
				}
				else
				{
					theButton.Text = "筛选";
					theButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames['frame_main'].Event_main");
				}
			}
		}
	}
}
