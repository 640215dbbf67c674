/*
 * Drives the toolbar frame of the equipment screen. Each load checks the login and sizes the
 * dialog control from the current menu's stored size. It also sets the Add, Edit and Delete
 * buttons from session flags left by the tree and the grid. A button click either opens a dialog,
 * or puts an action name into Session["Event"] and submits the equipments_main form in frame_main.
 * Results come back through the Event query-string value, which Page_Load copies into the session
 * and handles in the same request, so a confirm or dialog can trigger Delete, Search or Filter
 * here.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_top 的摘要说明。
	/// </summary>
	public class equipments_top : System.Web.UI.Page
	{
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//用户验证
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//处理对话框大小问题
			if(Session["nMenuNO"] != null)
			{
				// The size string is split on commas, and only a three-part value whose third part
				// is "max" (any case) changes the control. For "600,400,max" the dialog is
				// maximised at left and top -1, with width 600 and height 400. A part that fails
				// int.Parse leaves that dimension as it was.
				string sizeString = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if (sizeString != null)
				{
					string [] twoSize = sizeString.Split(',');
					if (twoSize.GetUpperBound(0) == 2 && twoSize[2].ToLower() == "max")
					{
						this.DialogDblMaxMin1.IsDialogMax = true;
						this.DialogDblMaxMin1.DialogLeft = -1;
						this.DialogDblMaxMin1.DialogTop = -1;
						try
						{
							this.DialogDblMaxMin1.DialogWidth = int.Parse(twoSize[0]);
						}
						catch
						{
						}
						try
						{
							this.DialogDblMaxMin1.DialogHeight = int.Parse(twoSize[1]);
						}
						catch
						{
						}
					}
				}
				
			}
				//点击左树时激活增加按钮。
			if (Session["ClickTree"] == null)
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
			else if(Session["ClickTree"].ToString() == "true")
			{
				// A "true" ClickTree flag enables only Add and is then removed, so on the next
				// load without a new tree click the null branch above disables Add again. Any
				// other value leaves the buttons alone.
				UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				Session.Remove("ClickTree");
			}
			//处理DataGrid点击时的修改按钮和删除按钮状态问题
			if (Session["DataGridSelection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else
			{
				// DataGridSelection holds comma-separated IDs. One ID (upper bound 0) enables Edit
				// and Delete; several, e.g. "3,7" with upper bound 1, enable only Delete. An empty
				// string still splits into one element, so it counts as one ID.
				string [] IDs = Session["DataGridSelection"].ToString().Split(',');
				if (IDs.GetUpperBound(0) == 0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
				else if (IDs.GetUpperBound(0) > 0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
			}
			// Runs after the session-driven states, so on the first load all three edit buttons
			// end disabled whatever the flags said, once AdjustToolbar has adjusted the toolbar
			// for the user id.
			if (!IsPostBack)
			{
				//控制ToolbarButton是否显示
				UIUtil.AdjustToolbar(this.Toolbar1, Session["uid"].ToString(), "381");
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			// An Event in the query string is moved into the session. The form's action is reset
			// to the bare page URL, so later posts from this frame do not carry the Event again.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"equipments_top.action=\"equipments_top.aspx\"");
			}
			//执行从帮助窗口反馈回来的工具栏操作
			if(Session["Event"] != null)
			{
				// This switch does not clear Session["Event"]; the value is still set when the
				// main frame's form is submitted.
				switch(Session["Event"].ToString())
				{
					case "Delete":
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");
						break;
					case "Search":
					{
						// After a search or filter result, the button reads "全部" with the all
						// icon, and EquipID is emptied before the main frame is resubmitted.
						// Toolbar1_ButtonClick reads that label to decide whether the next click
						// opens the dialog or restores the full list.
						Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text = "全部";
						((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						Session["EquipID"]="";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");
						break;
					}
					case "Filter":
					{
						Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text = "全部";
						((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						Session["EquipID"]="";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");
						break;
					}
					default:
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by the
		/// button ID, so renaming a button ID means changing the matching string here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//处理查询按钮被点击的事件
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				// The label doubles as state. "搜索" opens the search dialog with equipments_top as
				// its result target; any other text restores "搜索" and asks the main frame for the
				// full list through the ShowEquip event.
				Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if(((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text == "搜索") 
				{
					
					//在此打开查询设置对话框
					JSUtil.OpenDialog(this, "equipments_search_dialog.aspx", 240, 105, "equipments_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text = "搜索";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowEquip");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");
				}

            }
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				// Same toggle as the search button, using "筛选" and the filter dialog.
				Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if(((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text == "筛选") 
				{
					//在此打开筛选设置对话框
					JSUtil.OpenDialog(this,"equipments_filter_dialog.aspx",375, 295, "equipments_top");

				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text = "筛选";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowEquip");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");
				}

			}
			else if (sender.ToString() == "ToolbarButton - btnExit")//退出按钮被点击
			{
				Session.Remove("EquipID");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"equipments_add_dialog.aspx", 265,260,  "parent.frames[\"frame_main\"].equipments_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")//修改
			{
				JSUtil.OpenDialog(this,"equipments_edit_dialog.aspx",265,260,  "parent.frames[\"frame_main\"].equipments_main");
			}
			else if(sender.ToString()== "ToolbarButton - btnDelete")
			{
				// Needs Session["DataGridSelection"] to be set, and the Delete button is only
				// enabled when it is. The split IDs go to EventArg, and a confirmed prompt reloads
				// this frame with Event=Delete, which Page_Load turns into a submit of the main
				// frame. The two branches differ only in the prompt text.
				string[] tmpIDs = Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg", tmpIDs);
				if(tmpIDs.GetUpperBound(0) == 0)//单条记录的删除
				{
					JSUtil.Confirm(this, "您确认要删除这条记录吗？",
						"parent.frames[\"frame_top\"].equipments_top",
						"equipments_top.aspx?Event=Delete");
				}
				else//批量删除
				{
					JSUtil.Confirm(this, "您确认要批量删除记录吗？",
						"parent.frames[\"frame_top\"].equipments_top",
						"equipments_top.aspx?Event=Delete");	
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//当本地目录中存在相应文件时，优先考虑
				string localFile = Server.MapPath(Request.ApplicationPath) 
					+ "\\help\\BaseInfo\\EquipmentInfo\\equipments.htm";
				// Help is looked up in order: a static page under the application's help folder,
				// then a database help record shown through Help.aspx, and otherwise an alert with
				// message 1400.
				if (System.IO.File.Exists(localFile))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath
						+ "/help/BaseInfo/EquipmentInfo/equipments.htm", 250);
				}
				else
				{
					//如果有记录在数据库，则取之
					if (DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/equipments.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath
							+ "/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/equipments.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				// Output and Print only set the event name and submit the main frame.
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main");  
			}

		}


	}
}
