/*
 * Toolbar frame for the workflow settings page. Toolbar1 is the browse bar and Toolbar2 is the
 * edit bar; only one of them is visible at a time. Each button writes an event name to
 * Session["Event"] and submits the flowSet_main form in frame_main, which reads the event.
 * Entering edit mode swaps to Toolbar2 here. When flowSet_main posts this page with "End",
 * Page_Load swaps back to Toolbar1.
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// 工作流程设置的工具条：每个按钮把事件放进 Session["Event"]，再提交 frame_main 的 flowSet_main。
	/// flowSet_main 恢复后以 "End" 提交本页，本页换回主工具条。
	/// </summary>
	public class flowSet_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
			}
			// Only "End" is consumed here. Any other event name stays in Session for flowSet_main
			// to read.
			if(null!=Session["Event"])
			{
				switch (Session["Event"].ToString())
				{
					case "End":
						Session.Remove("Event");
						Toolbar2.Visible=false;
						Toolbar1.Visible=true;
						break;
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Puts the event in the shared Session slot before the main frame's form is submitted, so
		/// flowSet_main sees it on its postback.
		/// </summary>
		private void ToMain(string strEvent)
		{
			Session.Remove("Event");
			Session.Add("Event",strEvent);
			JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowSet_main");
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				// btnEdit1 changes the bars before the "bg_edit" event is sent, so the edit bar
				// shows while the main frame switches to editing.
				case "ToolbarButton - btnEdit1":
					Toolbar1.Visible=false;
					Toolbar2.Visible=true;
					ToMain("bg_edit");
					break;
				case "ToolbarButton - btnDelete":
					ToMain("btnDelete");
					break;
				case "ToolbarButton - btnSetup":
					ToMain("btnSetup");
					break;
				case "ToolbarButton - btnExit1":
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnHelp1":
					// Help is looked up in order: first a static page under help/, then a
					// database-registered help page shown through Help.aspx, and only then message
					// 1400 from ZenberiaDataBase.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\SysManage\\flowSet.htm"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Office\\SysManage/flowSet.htm" , 250);
					}
					else
					{
						if (DBUtil.IsHelpExists("Office\\SysManage/flowSet.aspx"))
						{
							JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "Office\\SysManage/flowSet.aspx", 250);
						}
						else
						{
							ZenberiaDataBase oInfo = new ZenberiaDataBase();
							JSUtil.Alert(this,oInfo.Info(1400));
						}
					}
					break;
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case "ToolbarButton - btnAddrow":
					ToMain("btnAddrow");
					break;
				case "ToolbarButton - btnSetup2":
					ToMain("btnSetup");
					break;
				case "ToolbarButton - btnSave2":
					ToMain("Save");
					break;
				case "ToolbarButton - btnExit2":
					// Leaving edit mode sends "Recover". The bars stay swapped until flowSet_main
					// answers with "End".
					ToMain("Recover");
					break;
			}
		}
	}
}
