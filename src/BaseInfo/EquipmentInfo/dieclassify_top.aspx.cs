/*
 * Top-frame toolbar page for the die classification screen. Which of Toolbar1's add, edit and
 * delete buttons (增加, 修改, 删除) are enabled is decided from one-shot session flags, ClickTree and
 * Success. Toolbar2 replaces Toolbar1 while an add or edit is in progress. Button clicks never
 * touch the database here: each one records an action name in Session["Event"] and submits the
 * form of the frame_main frame. Delete takes a detour: the confirm reloads this page with
 * ?Event=Delete, and Page_Load copies that into the session before submitting the main frame.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls;	//下拉列表菜单使用的命名空间

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// 模具分类top，实现对模具分类的更新（拖动），添加，修改，删除
	/// </summary>
	public class dieclassify_top :System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Only used for the fallback help message, hexiedb.Info(1400).
		/// </summary>
		protected ZenberiaDataBase hexiedb =new ZenberiaDataBase();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Without a non-empty uid the request is redirected to the login page and ended,
				// so no later step dereferences Session["uid"].
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if (Session["nMenuNO"] != null)
			{
				// The setting is read as "width,height,max", and GetUpperBound(0)==2 demands
				// exactly three parts. For "800,600,MAX" the dialog is maximised at -1,-1 with
				// width 800 and height 600. A part that is not an integer is skipped by the empty
				// catch, leaving that dimension unchanged.
				string menu_info=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if (menu_info != null)
				{
					string[] dd = menu_info.Split(','); 
					if (dd.GetUpperBound(0) == 2 && dd[2].ToLower() == "max")
					{
						DialogDblMaxMin1.IsDialogMax = true;
						DialogDblMaxMin1.DialogLeft = -1;
						DialogDblMaxMin1.DialogTop = -1;
						try
						{
							DialogDblMaxMin1.DialogWidth = int.Parse(dd[0]);
						}
						catch{}//如果转换失败 什么也不做
						try
						{
							DialogDblMaxMin1.DialogHeight = int.Parse(dd[1]);
						}
						catch{}//如果转换失败 什么也不做
					}
				}
			}
			// On first load all three edit buttons start disabled and the normal toolbar is shown.
			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"372");
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				Toolbar1.Visible	= true;
				Toolbar2.Visible	= false;

				
			}
			// ClickTree is consumed once: it is set to null after use, so a later load does not
			// re-enable the buttons. "true" enables all three buttons; "rootclick" allows only
			// adding. Any other value is left in the session untouched.
			if(Session["ClickTree"]!=null)//igrid是否已经初始化
			{
				if(Session["ClickTree"].ToString()=="true")
				{
					//激活Top的按钮
					UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					Session["ClickTree"]=null;
					Toolbar1.Visible	= true;
					Toolbar2.Visible	= false;
				}
				else if(Session["ClickTree"].ToString()=="rootclick")//点击根节点
				{
					UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
					Session["ClickTree"]=null;
					Toolbar1.Visible	= true;
					Toolbar2.Visible	= false;
				}
			}

			// A Success value of "OK" puts the toolbar back in its disabled state and is cleared
			// the same way.
			if(Session["Success"]!=null)
			{
				switch(Session["Success"].ToString())
				{
					case "OK":
						UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
						UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
						UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
						Session["Success"]=null;
						Toolbar1.Visible	= true;
						Toolbar2.Visible	= false;
						break;
					default:break;
				}
			}
			//由iframe传过来数据显示本身
			if(Request.QueryString["Event"] != null)
			{
				// Copies the query-string action into the session. It then points the form action
				// at the bare URL so later postbacks no longer carry ?Event=....
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"dieclassify_top.action=\"dieclassify_top.aspx\"");
			}

			// Only "Delete" is acted on here; the other action names set by the click handlers
			// pass through untouched.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Delete":			
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dieclassify_main");
						break;

					default:break;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which for these toolbar buttons gives
			// "ToolbarButton - " plus the button ID. Renaming an ID in the markup therefore breaks
			// the match.
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// Help is looked up in order: a static htm file under /help on disk, then a help
				// entry known to DBUtil, else an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\EquipmentInfo\\dieclassify.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/BaseInfo/EquipmentInfo/dieclassify.htm",250);
				else if(DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/dieclassify.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/dieclassify.aspx",250);
				else
					JSUtil.Alert(this,hexiedb.Info(1400));
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd") 
			{
				// Switches to the save/exit toolbar and records AddDie before submitting the main
				// frame; btnEdit does the same with EditDie.
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Session.Add("Event","AddDie");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dieclassify_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit") 
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Session.Add("Event","EditDie");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dieclassify_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete") 
			{
				// Nothing is deleted here. The confirm targets this top frame with ?Event=Delete,
				// and the resulting load submits the main frame through the Delete case in
				// Page_Load.
				JSUtil.Confirm(this,"您确认要删除这些数据吗？","parent.frames[\"frame_top\"].dieclassify_top","dieclassify_top.aspx?Event=Delete");
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditExit") 
			{
				// Leaving edit mode restores Toolbar1 with all three buttons disabled, as after a
				// fresh load, and passes bar2exit on.
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);

				Session.Add("Event","bar2exit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dieclassify_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnEditSave") 
			{
				// Saving keeps Toolbar2 shown; only the SaveNode action is passed on.
				Session.Add("Event","SaveNode");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dieclassify_main");
			}
		}
	}
}
