/*
 * Runs the toolbar frame of the equipment-classification screen, which talks to the main frame
 * through session values. Page_Load checks the login and sizes the dialog from a stored
 * "width,height,max" setting. It then enables Toolbar1 buttons from the flags "ClickTree" and
 * "Success" and clears each flag after use. The toolbar handlers change no data themselves. Each
 * one stores an "Event" string in the session and submits the equipclassify_main form in
 * frame_main. Toolbar2 (save/exit) replaces Toolbar1 while an add or edit is under way.
 */
using System;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipclassify_top 的摘要说明。
	/// </summary>
	public class equipclassify_top : System.Web.UI.Page
	{
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		

		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
			
				//关闭该输出流。所有在此时刻之后进行的输出，都会被忽略
				Response.End();
				return;
			}
			
			if(Session["nMenuNO"] != null)
			{
				string TmpStr = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				
				if(TmpStr != null)
				{
					// The setting applies only when it has exactly three comma-separated parts and
					// the third is "max" in any case. For example, "800,600,max" gives width 800,
					// height 600, and left/top of -1. A part that does not parse leaves that size
					// unchanged.
					string[] s = TmpStr.Split(',');

					if(s.GetUpperBound(0) == 2)
					{
						if(s[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
					
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
									
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(s[0]); ;
							}
							catch
							{}
							
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(s[1]);
							}
							catch
							{}
						}
					}
				}
			}

			
			// On the first request, add, edit and delete stay disabled until the tree reports a
			// click through "ClickTree".
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(), "367");
				UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
				
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
			}

			// "true" enables all three buttons, while "rootclick" enables only add. The flag is
			// cleared so that it affects just this one load.
			if(Session["ClickTree"] != null)
			{
				if(Session["ClickTree"].ToString() == "true")				
				{
					UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
					UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
					UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
					Session["ClickTree"] = null;
					Toolbar1.Visible = true;
					Toolbar2.Visible = false;
				}
				else if(Session["ClickTree"].ToString() == "rootclick")
				{
					UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
					UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
					UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
					Session["ClickTree"] = null;
					Toolbar1.Visible = true;
					Toolbar2.Visible = false;
				}
			}

			// The delete confirmation reloads this page with Event=Delete. The value is copied to
			// the session, and the form action is reset to the bare page URL so that later
			// postbacks do not carry the query string again.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"equipclassify_top.action=\"equipclassify_top.aspx\"");
			}

			// Appending "" turns a null session value into "", so the switch never calls a method
			// on null.
			switch(Session["Success"]+"")
			{
				case "OK":
				{
					UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
					UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
					UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
					Session["Success"] = null;

					Toolbar1.Visible = true;
					Toolbar2.Visible = false;

					break;
				}
			}

			// "Event" is read on every load and is not cleared here. While it stays "Delete",
			// every load submits the main frame again.
			switch(Session["Event"]+"")
			{
				case "Delete":
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].equipclassify_main");
					break;
				}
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are recognized by the text of sender.ToString(), so renaming a button ID
			// breaks the match.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{

				// Help lookup order: first a static page under /help, then a help entry stored in
				// the database, and otherwise message 1400.
				string strHelpPath=Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\EquipmentInfo\\equipclassify.htm";
				if(System.IO.File.Exists(strHelpPath))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/BaseInfo/EquipmentInfo/equipclassify.htm",250);	
				}
				else
				{
					if(DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/equipclassify.aspx"))
					{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/equipclassify.aspx",250);	
					}
					else
					{
						JSUtil.Alert(this,hexiedb.Info(1400));
					}
				}
				
				return;
			}
			
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Switching to Toolbar2 limits the user to save or exit until the add finishes.
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;

				Session.Add("Event", "AddEquip");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].equipclassify_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;

				Session.Add("Event", "EditEquip");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].equipclassify_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnDelete")
			{

				// Asks for confirmation with message 1196. The target is frame_top with
				// equipclassify_top.aspx?Event=Delete, which Page_Load above handles.
				JSUtil.Confirm(this,hexiedb.Info(1196),"parent.frames[\"frame_top\"].equipclassify_top","equipclassify_top.aspx?Event=Delete");
				return;
			}
		}

		private void Toolbar2_ButtonClick(object sender, EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditExit")
			{
				// Leaving edit mode restores Toolbar1 with all edit buttons disabled, and tells
				// the main frame "bar2exit".
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				
				UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);



				Session.Add("Event", "bar2exit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].equipclassify_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// Toolbar2 stays visible on save. Toolbar1 comes back only through "bar2exit" or
				// the "Success" flag.
				Session.Add("Event", "SaveNode");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].equipclassify_main");
				return;
			}
		}

		
		
	}
}
