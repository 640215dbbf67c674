/*
 * Drives the top frame of the game setup screen. Its buttons act on the other frames only through
 * client script, submitting the main frame's form to Main.aspx or the left frame's form to
 * TreeMenu.aspx with an action parameter. f_toolbar1 is the normal bar and f_toolbar2 is the
 * save/cancel bar shown while editing, and only one is visible at a time. Delete and edit start
 * disabled and are switched by a comma-separated action list such as
 * action=EnableDelete,EnableEdit. Any such request also brings f_toolbar1 back into view.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using brametra.Office.GameWindow;

namespace brametra.Office.SysManage.GameSetup
{
	/// <summary>
	/// ToolBox 的摘要说明。
	/// </summary>
	public class ToolBox : System.Web.UI.Page
	{
		protected GameData f_open=new GameData();
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				//第一页
				this.f_toolbar1.Visible=true;
				this.f_toolbar2.Visible=false;
				// Nothing is selected in the tree on a fresh load, so the buttons that need a
				// selected menu start disabled.
				UIUtil.EnableToolbarButton(f_toolbar1,"删除",false);
				UIUtil.EnableToolbarButton(f_toolbar1,"修改",false);
			}

			if(Request["action"]!=null)
			{
				this.f_toolbar1.Visible=true;
				this.f_toolbar2.Visible=false;
				string[] actions=Request["action"].Split(',');
				for(int ii=0;ii<actions.Length;ii++)
				{
					switch(actions[ii])
					{
						case "EnableDelete":
							UIUtil.EnableToolbarButton(f_toolbar1,"删除",true);
							break;
						case "DisableDelete":
							UIUtil.EnableToolbarButton(f_toolbar1,"删除",false);
							break;
						case "EnableEdit":
							UIUtil.EnableToolbarButton(f_toolbar1,"修改",true);
							break;
						case "DisableEdit":
							UIUtil.EnableToolbarButton(f_toolbar1,"修改",false);
							break;
					}
				}

				// Clears the query from the form target so the enable list is not sent again with
				// the next postback.
				JSUtil.ExecuteBlock(this,"ToolBox.action='ToolBox.aspx'");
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
			this.f_toolbar1.ButtonClick += new System.EventHandler(this.f_toolbar1_ButtonClick);
			this.f_toolbar2.ButtonClick += new System.EventHandler(this.f_toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void f_toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are recognised by the sender's ToString text, which includes the button id.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static page under the application, then as a help
				// record in the database. If neither exists, an alert shows the text TheDB.Info
				// returns for 1400.
				if(File.Exists(this.Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\SysManage\\GameSetup.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Office/SysManage/GameSetup.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("Office/SysManage/GameSetup.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/SysManage/GameSetup.aspx",250);
					}
					else
					{
						ZenberiaDataBase TheDB=new ZenberiaDataBase();
						JSUtil.Alert(this,TheDB.Info(1400));
					}
				}
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Opens AddPage.aspx inside the Frame.aspx wrapper as a dialog sized 390 and 460,
				// with the title URL-encoded.
				f_open.OpenDialog(this,
					"Frame.aspx?sSrc=AddPage.aspx&sTitle="+Server.UrlEncode("增加"),
					390,
					460,
					"parent.frames[\"frame_left\"].TreeMenu");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				// Swaps to the save/cancel bar at the same moment Main.aspx is told to unlock its
				// boxes.
				this.f_toolbar1.Visible=false;
				this.f_toolbar2.Visible=true;
				JSUtil.SubmitForm((System.Web.UI.Page)this,
					"parent.frames['frame_main'].document.forms[0]",
					"Main.aspx?action=Edit");
			}

			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				JSUtil.Confirm(this,
					"您确定要删除此菜单么？",
					"parent.frames['frame_left'].document.forms[0]",
					"TreeMenu.aspx?action=Delete");
			}
		}

		private void f_toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton ToolbarBtnEx=(Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			switch(ToolbarBtnEx.Text)
			{
				case "保存":
					JSUtil.SubmitForm((System.Web.UI.Page)this,
						"parent.frames['frame_main'].document.forms[0]",
						"Main.aspx?action=Save");
					break;
				case "取消":
					this.f_toolbar1.Visible=true;
					this.f_toolbar2.Visible=false;
					JSUtil.SubmitForm((System.Web.UI.Page)this,
						"parent.frames['frame_main'].document.forms[0]",
						"Main.aspx?action=Disable");
					break;
			}
		}
	}
}
