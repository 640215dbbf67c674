/*
 * Drives the top toolbar frame of the boardroom screen. On the first request it disables the
 * delete, edit and query buttons, and any request carrying an action list switches them on or off.
 * Each button click becomes client script that does one of these things: closes the window,
 * reloads both frames, opens an add dialog, submits the main frame's form to Boardroom_main.aspx
 * with an action, or opens help. The sibling frames are reached by the names frame_main and
 * frame_top, so both must exist under a shared parent.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Conference 
{
	/// <summary>
	/// Boardroom_top 的摘要说明。
	/// </summary>
	public class Boardroom_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected Microsoft.Web.UI.WebControls.ToolbarButton theButton;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				UIUtil.EnableToolbarButton(f_toolbar, "删除", false);
				UIUtil.EnableToolbarButton(f_toolbar, "修改", false);
				UIUtil.EnableToolbarButton(f_toolbar, "查询", false);
			}
			// The action value is a comma-separated list, so one request can flip several buttons.
			// For example, action=EnableDelete,DisableEdit enables delete and disables edit.
			// Unknown tokens match no case and are ignored, and this branch runs on postbacks as
			// well as first requests.
			if (Request["action"] != null)
			{
				string[] arrSelectionChangedEventArgument = Request["action"].Split(new char[]{','});
				for (int e1=0; e1 < arrSelectionChangedEventArgument.Length; e1++)    
				{
					switch (arrSelectionChangedEventArgument[e1])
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
						case "EnableQuery":
							UIUtil.EnableToolbarButton(f_toolbar, "查询", true);
							break;
						case "DisableQuery":
							UIUtil.EnableToolbarButton(f_toolbar, "查询", false);
							break;
					}
				}
				// Points the form's post target back to this page without the action query string,
				// so a later toolbar postback does not carry the button toggles again.
				JSUtil.ExecuteBlock(this, "document.forms[0].action='Boardroom_top.aspx'");
				return;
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		//----------------------------------------------------------
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so a changed button ID stops
			// its branch from matching. The checks are separate ifs, not else-ifs.
			if  (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if  ( sender.ToString() == "ToolbarButton - btnRefresh")
			{
				JSUtil.ExecuteStartup(this,"window.parent.frames[\"frame_main\"].location='Boardroom_main.aspx';\n  window.parent.frames[\"frame_top\"].location='Boardroom_top.aspx'");
			}
			
			if  ( sender.ToString() == "ToolbarButton - btnAdd")
			{	
				// Add opens FrameMe.aspx as a 510 by 480 modal dialog that hosts
				// Boardroom_Add.aspx, with the title URL-encoded. The main frame's form reference
				// is passed as the final argument.
				MCUtil.OpenModalDialog(this,"FrameMe.aspx?sTitle=" + Server.UrlEncode("增加") + "&sSrc=Boardroom_Add.aspx",510,480,"parent.frames['frame_main'].document.forms[0]");
			}

			if  ( sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","Boardroom_main.aspx?action=Edit");
			}

			if  ( sender.ToString() == "ToolbarButton - btnDelete")
			{
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","Boardroom_main.aspx?action=LogicalDelete");
			}

			if  ( sender.ToString() == "ToolbarButton - btnQuery")
			{
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","Boardroom_main.aspx?action=Query");
			}
			
			if  ( sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is tried in order: first a static page under the application's help folder,
				// then an entry DBUtil reports as existing, and otherwise the text from
				// DB.Info(1400) is shown in an alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath )+ "\\help\\Office\\ComManage\\Boardroom.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Office/ComManage/Boardroom.htm",250);
				else
				if(DBUtil.IsHelpExists("Office/ComManage/Boardroom.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/ComManage/Boardroom.aspx",250);
				}
				else
				{
					ZenberiaDataBase DB=new ZenberiaDataBase();
					JSUtil.Alert(this,DB.Info(1400));
				}
			}
		}
	}
}
