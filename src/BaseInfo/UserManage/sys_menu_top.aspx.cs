/*
 * Runs the menu editor's toolbars in the top frame. Toolbar1 holds the browse actions, and
 * Toolbar2 holds the save/exit pair shown while the edit page is open. Session["MenuID"] decides
 * whether edit and delete are enabled, and a "SelectMenu" event from the main frame switches back
 * to Toolbar1. The button handlers never change the table themselves: they set Session["Event"]
 * and Session["EventArg"], then submit or navigate another frame, which does the work.
 */
namespace brametra.BaseInfo.UserManage 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.IO;

	/// <summary>
	/// 表示 sys_menu_top 的摘要说明。
	/// </summary>
	public class sys_menu_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// Runs only on the first load, adjusting Toolbar1 for the current user.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"6");

				//
				//处理模式对话框大小
				//
				if (Session["nMenuNO"] != null)
				{
					string strShowMode = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strShowMode != null)
					{
						string[] strShow = strShowMode.Split(',');
						// Only a three-part value whose third part is "max" maximises the dialog.
						// Example: "800,600,max" gives left and top -1, width 800 and height 600.
						// A part that does not parse leaves that size unchanged.
						if (strShow.GetUpperBound(0)==2 && strShow[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(strShow[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(strShow[1]);
							}
							catch{}
						}
					}
				}
			}
			// Checked on every request, so the buttons follow the current selection after each
			// submit from another frame.
			if(Session["MenuID"]==null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
			}

			if(Session["Event"]==null)
				return;
			switch(Session["Event"].ToString())
			{
				case "SelectMenu":
					Session["Event"]=null;
					Toolbar1.Visible=true;
					Toolbar2.Visible=false;
					break;
				default:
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
			base.OnInit(e);;
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 工具条事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's text, "ToolbarButton - " followed by the
			// button id.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static page under the application's help folder is used first. Otherwise
				// Help.aspx opens when DBUtil reports a help entry, and if there is none the
				// Info(1400) message is shown.
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\UserManage\\sys_menu.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/BaseInfo/UserManage/sys_menu.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("BaseInfo/UserManage/sys_menu.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/UserManage/sys_menu.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
						return;
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The add dialog is opened with a reference to the left frame's form.
				JSUtil.OpenDialog(this,"sys_menu_add_dialog.aspx",390,460,@"parent.frames[""frame_left""].sys_menu_left");
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"sys_menu_edit_frame.aspx\"");
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// EventArg is set before the check so that the left frame's DeleteMenu handler
				// finds the id after confirmation. When GetSubMenu returns non-null, the
				// Info(1018) alert replaces the confirmation.
				Session.Add("EventArg",Session["MenuID"].ToString());
				if(DBUtil.GetSubMenu(int.Parse(Session["MenuID"].ToString()))!=null)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1018));
				}
				else
				{
					// On confirmation the left frame is reached with Event=DeleteMenu in its query
					// string.
					JSUtil.Confirm(this,new ZenberiaDataBase().Info(1019),@"parent.frames[""frame_left""].sys_menu_left","sys_menu_left.aspx?Event=DeleteMenu");
				}
			}
		}
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditExit")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				// Leaves edit mode without saving by reloading the view page for the URL-encoded
				// MenuID.
				JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].location=\"sys_menu_main.aspx?MenuID="+HttpUtility.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
			}
			else if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				// The edit frame's postback reads these values, saves the row, and then submits
				// the left frame with the event still set.
				Session.Add("Event","UpdateMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_menu_edit_frame");
			}
		}
		#endregion
	}
}
