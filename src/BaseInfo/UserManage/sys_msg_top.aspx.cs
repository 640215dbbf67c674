/*
 * Drives the toolbar in the top frame of the 基础信息_信息提示 list page, and talks to the list page in
 * the frame named frame_main through Session keys. Page_Load checks the login and sets the
 * toolbar's buttons from the row keys in Session["DataGridSelection"]. It then carries out any
 * pending Session["Event"]. A button click either opens a dialog or stores an event in Session and
 * submits the main frame's form so that page can act on it. A delete takes two round trips: the
 * click stores the keys in Session["EventArg"] and shows a confirm, and the confirm reloads this
 * page with ?Event=Delete so Page_Load runs Delete.
 */
namespace brametra.BaseInfo.UserManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class sys_msg_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		/// <summary>
		/// Used only by Delete, which opens it and closes it on each call.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Gives the two confirmation texts shown by the delete button.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		
		/// <summary>
		/// Deletes each key on one open connection, reusing one command. A key that fails shows an
		/// alert and the loop goes on, so rows already deleted stay deleted. One log entry is
		/// written for each delete that succeeds. An empty array only opens and closes the
		/// connection.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand sqlCommand1     = new SqlCommand();
			sqlCommand1.Connection     = sqlConnection1;

			sqlConnection1.Open();

			// GetUpperBound(0) is the last index, so three keys give a bound of 2 and i takes the
			// values 0, 1 and 2.
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{

				sqlCommand1.CommandText    = "delete from 基础信息_信息提示 where 提示编号=@KeyWord";
				// The command is reused on every pass, so the parameter from the previous key must
				// be removed before @KeyWord is added again.
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
				try
				{
					sqlCommand1.ExecuteNonQuery();
					// 记录运行日志
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,9,null,"删除信息提示成功！");
				}
				catch(Exception myerror)
				{
					JSUtil.Alert(this,"删除信息提示" + KeyWords[i] + "出错！" + myerror.Message);
				}
			}

			sqlConnection1.Close();

		}
		

		/// <summary>
		/// Runs in this order: login check, first-load setup, toolbar state from the current
		/// selection, then handling of any pending event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End stops the request, so the code below never runs without a uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// 按照用户权限定制 Toolbar 1 上的按钮，初始化时，"复制"按钮不允许使用
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"9");

				// Clears the selection left from an earlier visit, so the first render takes the
				// no-selection branch below.
				Session["DataGridSelection"] = null;

				// 改变弹出窗口大小
				if (Session["nMenuNO"] != null)
				{
					// The size string is split on commas and used only when it has exactly three
					// parts and the third is "max" in any case. For "800,600,MAX" the dialog is
					// maximized with width 800, height 600, left -1 and top -1. A part that fails
					// to parse leaves that property unchanged.
					string DialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (DialogSize != null)
					{
						string[] DialogData = DialogSize.Split(',');
						// 最大化弹出窗口
						if (DialogData.GetUpperBound(0) == 2 && DialogData[2].ToLower().Equals("max"))
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								DialogDblMaxMin1.DialogWidth = Int32.Parse(DialogData[0]);
							}
							catch
							{}
							try
							{
								DialogDblMaxMin1.DialogHeight = Int32.Parse(DialogData[1]);
							}
							catch
							{}
						}
					}
				}
			}

			// With no selection, Edit and Delete are off and the button reads 增加. With one key,
			// Edit and Delete are on and it reads 复制. With more than one key, only Delete is on.
			// An empty array has a bound of -1 and matches neither branch.
			if(Session["DataGridSelection"] == null)
			{
				// 设置"修改"按钮不可用
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				// 设置"删除"按钮不可用
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				// 修改"复制"按钮为"增加"
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else
			{
				string[] KeyWords = (string[])Session["DataGridSelection"];
				if(KeyWords.GetUpperBound(0) == 0)		// 数组长度=1，表示只选择了一行
				{
					// 设置"修改"按钮可用
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					// 设置"删除"按钮可用
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					// 修改"增加"按钮为"复制"
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
				}
				else if(KeyWords.GetUpperBound(0) > 0)	// 数组长度>1，表示选择了一行以上
				{
					// 设置"修改"按钮不可用
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					// 设置"删除"按钮可用
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					// 修改"复制"按钮为"增加"
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}

			// 响应其他页面触发的事件
			if(Request.QueryString["Event"] != null)
			{
				// Copies the event into Session so the switch below sees it. The form's action is
				// reset to the URL without the query string, so later postbacks do not send the
				// event again.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"sys_msg_top.action=\"sys_msg_top.aspx\"");
			}
			// Session["Event"] is not cleared here. For Search and Filter it stays set for the
			// main frame to read when its form is submitted.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":			// 搜索
						// Setting the text to 全部 makes the next click on this button in
						// Toolbar1_ButtonClick reset the list instead of opening the dialog. If
						// the button is missing, the method returns and the main frame is not
						// submitted.
						ToolbarButton SearchButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(SearchButton == null)	 return;
						SearchButton.Text = "全部";
						SearchButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
						break;
					case "Filter":			// 筛选
						ToolbarButton FilterButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if(FilterButton == null)	 return;
						FilterButton.Text = "全部";
						FilterButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
						break;
					case "Delete":		// 删除信息提示
						Delete((string[])Session["EventArg"]);
						// Replaced before the main frame is submitted, so the main frame
						// redisplays everything instead of seeing Delete.
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
						break;
				}
			}
		}
		
		
		#region Web Form Designer generated code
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

		/// <summary>
		/// Picks the branch by comparing sender.ToString() with "ToolbarButton - " followed by the
		/// button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")			// 退出
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")	// 搜索
			{
				ToolbarButton SearchButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(SearchButton == null)	 return;
				// The button toggles. While it reads 搜索 it opens the search dialog. Any other text
				// resets the button, sets ShowAll and submits the main frame.
				if(SearchButton.Text == "搜索")
				{
					// The dialog is given this frame's form as its target, while Add and Edit give
					// the main frame's form.
					JSUtil.OpenDialog(this,"sys_user_search_dialog.aspx",240,180,"sys_msg_top");
					return;
				}
				else
				{
					SearchButton.Text = "搜索";
					SearchButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");			// 触发重新显示
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnFilter")	// 筛选
			{
				ToolbarButton FilterButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(FilterButton == null)	 return;
				if(FilterButton.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"sys_msg_filter_dialog.aspx",390,300,"sys_msg_top");
					return;
				}
				else
				{
					FilterButton.Text = "筛选";
					FilterButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");			// 触发重新显示
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")	// 增加
			{
				JSUtil.OpenDialog(this,"sys_msg_add_dialog.aspx",410,370,"parent.frames[\"frame_main\"].sys_msg_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")	// 修改
			{
				JSUtil.OpenDialog(this,"sys_msg_edit_dialog.aspx",410,370,"parent.frames[\"frame_main\"].sys_msg_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")	// 删除
			{
				// Delete is enabled only when Page_Load found a selection. The keys are kept in
				// EventArg for the Event=Delete reload. One key gets text 1024 and several keys
				// get text 1025.
				string[] KeyWords = (string[])Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);
				if(KeyWords.GetUpperBound(0) == 0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1024),"parent.frames[\"frame_top\"].sys_msg_top","sys_msg_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1025),"parent.frames[\"frame_top\"].sys_msg_top","sys_msg_top.aspx?Event=Delete");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnSetup")	// 报表设置
			{
				JSUtil.OpenDialog(this,"sys_user_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].sys_msg_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")	// 输出
			{
				Session.Add("Event","Output");			// 触发重新导出Excel表
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")	// 打印
			{
				Session.Add("Event","Print");			// 触发重新显示
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_msg_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")		// 帮助
			{
				// Tries the static help file first, then help held in the database, and otherwise
				// shows message 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\UserManage\sys_msg.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/help/BaseInfo/UserManage/sys_msg.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/UserManage/sys_msg.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=BaseInfo/UserManage/sys_msg.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
