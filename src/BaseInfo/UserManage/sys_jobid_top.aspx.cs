/*
 * Serves the toolbar frame for job-number maintenance: each button either opens a dialog, or
 * stores an event name in Session["Event"] and submits the form in the sibling frame_main so that
 * frame acts on it. On every request Page_Load sets Edit, Delete and the Add/Copy caption from the
 * row selection held in Session["DataGridSelection"], then handles any pending event. Deleting
 * takes two steps. The Delete button saves the selection to Session["EventArg"] and asks for
 * confirmation. Confirming reloads this page with Event=Delete, which runs the deletes and then
 * has frame_main show all rows.
 */
using System;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 岗位编号维护的工具栏页面（sys_jobid_main 提交的 frame_top 表单 sys_jobid_top），
	/// 按 sys_user_top 的式样处理搜索、筛选、增加、修改、删除、设置、输出、打印、帮助、退出。
	/// </summary>
	public class sys_jobid_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		/// <summary>
		/// Used only to look up alert and confirmation texts by number in Toolbar1_ButtonClick.
		/// </summary>
		private ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		/// <summary>
		/// Opened and closed only inside Delete.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Deletes the keys one after another over one open connection, reusing one command and
		/// clearing its parameters for each key. If one key fails, an alert shows that key and the
		/// error message, and the loop goes on with the next key. Each success writes a log entry
		/// for the current user.
		/// </summary>
		private void Delete(String[] KeyWords)
		{
			SqlCommand command = new SqlCommand();
			command.Connection = sqlConnection1;
			sqlConnection1.Open();

			// GetUpperBound(0) is the last index, so every key is visited; an empty array runs no
			// deletes.
			for (int i = 0; i <= KeyWords.GetUpperBound(0); i++)
			{
				command.CommandText = "delete from 基础信息_岗位编号 where 岗位编号=@KeyWord";
				command.Parameters.Clear();
				command.Parameters.AddWithValue("@KeyWord", KeyWords[i]);
				try
				{
					command.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 5, null, "删除岗位成功！");
				}
				catch (Exception esql)
				{
					JSUtil.Alert(this, "删除岗位" + KeyWords[i] + "出错！" + esql.Message);
				}
			}

			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user the request is sent to the login page and processing stops.
			if (Session["uid"] == null || (Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "5");
				// Drops any selection left from an earlier visit, so Edit and Delete start
				// disabled.
				Session["DataGridSelection"] = null;

				if (Session["nMenuNO"] != null)
				{
					// The menu's dialog size must have exactly three comma parts with "max" last.
					// For example "800,600,max" maximises the dialog at 800 by 600. A width or
					// height that doesn't parse is skipped and leaves the control's value as it
					// was.
					string sDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (sDialogSize != null)
					{
						string[] asDialogSize = sDialogSize.Split(new char[]{','});

						if ((asDialogSize.GetUpperBound(0) == 2) && (asDialogSize[2].ToLower() == "max"))
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								DialogDblMaxMin1.DialogWidth = Int32.Parse(asDialogSize[0]);
							}
							catch
							{}

							try
							{
								DialogDblMaxMin1.DialogHeight = Int32.Parse(asDialogSize[1]);
							}
							catch
							{}
						}
					}
				}
			}

			// No selection disables Edit and Delete and shows 增加. Exactly one row (upper bound 0)
			// enables both and turns the button into 复制. Several rows enable only Delete. An empty
			// array matches no branch and leaves the toolbar unchanged.
			if (Session["DataGridSelection"] == null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
			}
			else
			{
				string[] asSelect = (string[])Session["DataGridSelection"];
				if (asSelect.GetUpperBound(0) == 0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "复制", "..\\..\\images\\copy.png");
				}
				else if (asSelect.GetUpperBound(0) > 0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
				}
			}

			// Moves the event from the query string into Session. The script resets the form
			// action to the bare page so that later postbacks don't resend ?Event=Delete.
			if (Request.QueryString["Event"] != null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "sys_jobid_top.action=\"sys_jobid_top.aspx\"");
			}

			// Session["Event"] stays set after this request; each case ends by submitting
			// frame_main's form.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					// After a filter or search the button reads 全部, so the next click removes the
					// restriction instead of opening the dialog.
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarLabel sw = (Microsoft.Web.UI.WebControls.ToolbarLabel)UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						if (sw == null)	return;
						sw.Text = "全部";
						sw.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
						break;
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarLabel ss = (Microsoft.Web.UI.WebControls.ToolbarLabel)UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						if (ss == null)	return;
						ss.Text = "全部";
						ss.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
						break;
					// Runs the deletes saved by the Delete button, then switches the event to
					// ShowAll before frame_main is submitted, so the grid reloads without the
					// removed rows.
					case "Delete":
						Delete((String[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
						break;
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new EventHandler(Toolbar1_ButtonClick);
			this.Load += new EventHandler (this.Page_Load);

		}
		#endregion

		/// <summary>
		/// A button is recognised by its ToString text "ToolbarButton - &lt;ID&gt;", so renaming a
		/// button ID means changing the matching string here.
		/// </summary>
		private void Toolbar1_ButtonClick(Object sender, EventArgs e)
		{
			// 按钮退出
			if((sender.ToString()) == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			// 按钮搜索
			else if ((sender.ToString()) == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton sw = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (sw == null)	return;
				// The caption works as a toggle. 搜索 opens the search dialog aimed at this form;
				// any other caption resets the button and asks frame_main for ShowAll.
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)sw).Text == "搜索")
				{
					JSUtil.OpenDialog(this, "sys_user_search_dialog.aspx", 240, 180, "sys_jobid_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)sw).Text = "搜索";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)sw).ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
				}
			}

			// 按钮筛选
			else if ((sender.ToString()) == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton sw = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (sw == null)	return;
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)sw).Text == "筛选")
				{
					JSUtil.OpenDialog(this, "sys_jobid_filter_dialog.aspx", 380, 310, "sys_jobid_top");
				}
				else 
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)sw).Text = "筛选";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)sw).ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
				}
			}

			// 按钮增加
			else if ((sender.ToString()) == "ToolbarButton - btnAdd")
			{
				// The add and edit dialogs return to frame_main's form, not to this toolbar.
				JSUtil.OpenDialog(this, "sys_jobid_add_dialog.aspx", 240, 150, "parent.frames[\"frame_main\"].sys_jobid_main");
			}

			// 按钮修改
			else if ((sender.ToString()) == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this, "sys_jobid_edit_dialog.aspx", 240, 150, "parent.frames[\"frame_main\"].sys_jobid_main");
			}

			// 按钮删除
			else if ((sender.ToString()) == "ToolbarButton - btnDelete")
			{
				// Delete is enabled only when at least one row is selected, so the array holds one
				// or more keys. A single key gets one confirmation text, several keys get another.
				string[] asSelection = (string[])Session["DataGridSelection"];
				Session.Add("EventArg", asSelection);

				if (asSelection.GetUpperBound(0) == 0)   
				{
					JSUtil.Confirm(this, hexiedb.Info(1014), "parent.frames[\"frame_top\"].sys_jobid_top", "sys_jobid_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this, hexiedb.Info(1015), "parent.frames[\"frame_top\"].sys_jobid_top", "sys_jobid_top.aspx?Event=Delete");
				}
			}

			// 按钮格式设定
			else if ((sender.ToString()) == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, "sys_user_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_main\"].sys_jobid_main");
			}

			// 按钮输出
			else if ((sender.ToString()) == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
			}

			// 按钮打印
			else if ((sender.ToString()) == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_jobid_main");
			}

			// 按钮帮助
			else if ((sender.ToString()) == "ToolbarButton - btnHelp")
			{
				// Tries the static help page first, then help registered in the database,
				// otherwise alerts.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\UserManage\\sys_jobid.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/UserManage/sys_jobid.htm", 250);
				}
				else if (DBUtil.IsHelpExists("BaseInfo/UserManage/sys_jobid.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "BaseInfo/UserManage/sys_jobid.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, hexiedb.Info(1400));
				}
			}
		}
	}
}
