/*
 * Toolbar frame for the rework screen. It turns button clicks into a command in Session["Event"]
 * and then submits the rework_main form in frame_main, and for Back also the rework_left form in
 * frame_left, so those frames do the actual work. Button availability is a small state machine
 * driven by Session flags. Back, Edit and Save start disabled. A postback that finds
 * DataGridSelection_top enables Back and Edit, Edit enables Save, and Back or the backbuttonflage
 * flag disables them again.
 */
namespace brametra.Production.Order
{
	using System;

	public class rework_top: System.Web.UI.Page
	{
		/// <summary>
		/// Used here only to fetch message 1400 when no help page exists.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)		//第一次调用此页
			{
				// Drops any selection left from an earlier visit, so a stale key cannot enable
				// Edit on the first postback.
				Session.Remove("DataGridSelection_top");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnBack",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
			}
			else			//第一次调用此页后
			{
				// backbuttonflage marks that the Back round-trip has completed. Both flags are
				// consumed, and the early return keeps a selection flag on the same request from
				// re-enabling buttons.
				if(Session["backbuttonflage"] != null)
				{
					Session.Remove("left_submit");
					Session.Remove("backbuttonflage");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnBack",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
					return;
				}
				// A row chosen in the list frame arrives as DataGridSelection_top. Removing it
				// after use means buttons are re-enabled once per selection, not on every
				// postback.
				if(Session["DataGridSelection_top"] != null)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnBack",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					Session.Remove("DataGridSelection_top");
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
    
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// sender.ToString() is compared with the text form "ToolbarButton - <id>", so renaming
			// a button ID needs a matching change here. The IDs differ, so at most one branch
			// matches.
			if(sender.ToString()=="ToolbarButton - btnExit")//退出按钮按下后

			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Remove("Event");
				Session.Add("Event","Save");	//触发事件为保存
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].rework_main");
			}
			if(sender.ToString()=="ToolbarButton - btnBack")	//返回按钮按下后
			{
				Session.Remove("Event");
				Session.Add("Event","Back");
				// "yes" is the same flag reworkplan_left reads to reload its grid on the next
				// load.
				Session.Add("ShowNew_Order","yes");

				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnBack",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				// Both frames are submitted so the detail view and the list refresh together after
				// Back.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].rework_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].rework_left");
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnBack",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				Session.Remove("Event");
				Session.Add("Event","Edit");	//编辑方法的调用
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].rework_main");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page wins over the database help entry, and message 1400 is shown
				// only when neither exists.
				if ( System.IO.File.Exists( Server.MapPath (Request.ApplicationPath) + "\\help\\Production\\Order\\rework.htm")  )
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Order/rework.htm",250);
					return;
				}  
				if(  DBUtil.IsHelpExists("Production/Order/rework.aspx")   )
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Order/rework.aspx",250);
					return;   
				}
				JSUtil.Alert(this,hexiedb.Info(1400));//提示：该页面无帮助文件
			}
		}

	}
}
