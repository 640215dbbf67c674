/*
 * Drives the top toolbar frame of the autonumber screen by swapping between Toolbar1 (browse
 * actions) and Toolbar2 (save and quit) and enabling buttons from Session values that other frames
 * set. "ClickTree" supplies the current group, "DataGridSelection" holds the comma-separated
 * selected prefixes, and "Event" tells the autonumber_main page in frame_main what to do when
 * JSUtil.SubmitForm posts it. Deleting takes two round trips. btnDelete asks for confirmation, and
 * the confirmed request returns with Event=Delete in the query string. Page_Load then removes the
 * rows for each selected prefix.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// autonumber_top 的摘要说明。
	/// </summary>
	public class autonumber_top : System.Web.UI.Page
	{
		/// <summary>
		/// Toolbar1 and Toolbar2 are never visible together: every branch that shows one hides the
		/// other.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Used here only to fetch message text by number (1079, 1080, 1400).
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		// SQLServer数据库连接对象
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);



		/// <summary>
		/// The blocks run in a fixed order, so later ones override earlier ones. The order is the
		/// tree click, KeepToolbar2, selection-based button state, the Search event, the Delete
		/// request, and finally the 全部 check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

			// 检查用户登录合法性
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// A missing or empty uid sends the user to the login page before any toolbar state
				// is touched.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// On the first request Edit, Delete, Add and Search start disabled, and returning here
			// skips all Session handling until a postback arrives.
			if (!IsPostBack)
			{
				// 设置工具条状态
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);

				return;
			}


			if (Session["ClickTree"] != null)
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;

				// The clicked node is kept in ViewState as currentID, which Delete_ID_Users later
				// uses as the group. Removing ClickTree makes each tree click count only once.
				ViewState.Add("currentID" , Session["ClickTree"].ToString() );
				Session.Remove("ClickTree");

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
			}


			// One-shot flag that keeps the save/quit toolbar on screen for this postback, removed
			// as soon as it is read.
			if (Session["KeepToolbar2"] != null)
			{
				Session.Remove("KeepToolbar2");

				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
			}

	

			//判断工具条上按钮状态
			if (Session["DataGridSelection"] == null)
			{

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
			}
			else
			{
				// One id such as "A" gives upper bound 0, which enables Edit and Delete. "A,B"
				// gives upper bound 1, so only Delete is enabled. An empty string still splits
				// into one element and counts as a single selection, and Add is off whenever a
				// selection exists.
				string stride = Session["DataGridSelection"].ToString().Trim();
				string[] stridarray = stride.Split(','); 

				if ( stridarray.GetUpperBound(0) == 0 )
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);


					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
				}
				else if ( stridarray.GetUpperBound(0) > 0 )
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);

					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
				}

			}



			// Only "Search" is handled. It relabels btnSearch to 全部 with all.png, so the next
			// click restores the full list, then posts frame_main.
			if (Session["Event"] != null)
				switch (Session["Event"].ToString())
				{
					case "Search":
					{
						Microsoft.Web.UI.WebControls.ToolbarButton ddd = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						if ( ddd != null )
						{
							ddd.Text = "全部";
							ddd.ImageUrl = "../../images/all.png";

							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");
						}

						break;
					}
				}


			// Reached when the confirmation raised by btnDelete reloads this page with
			// Event=Delete.
			if (Request.QueryString["Event"] == "Delete")
			{
				// Points the form's action at Event=false so later postbacks from this page do not
				// repeat the delete.
				JSUtil.ExecuteBlock(this, "window.document.autonumber_top.action=\"autonumber_top.aspx?Event=false\";");

				Session.Remove("Event");

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);


				string stride=Session["DataGridSelection"].ToString().Trim();
				string[] stridarray = stride.Split(','); 
				if (stridarray.Length > 0)
					Delete_ID_Users();

				// After deleting, frame_main is told to show all rows again.
				Session.Add("Event", "ShowAll");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");

				return;
			}


			// While the search button reads 全部 a filtered list is shown, so Edit and Delete are
			// turned off regardless of the selection checks above.
			Microsoft.Web.UI.WebControls.ToolbarButton objToolbarButton4 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");

			if ( objToolbarButton4.Text == "全部" )
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
			}

			
		}



		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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



		/// <summary>
		/// The button is identified by the sender's ToString text, "ToolbarButton - " plus its ID,
		/// and each branch returns, so one click runs one action.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}


			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton objToolButtonChoose = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (objToolButtonChoose == null) return;

				// The button toggles. Labelled 搜索, it opens the 220 by 140 search dialog;
				// otherwise it restores the 搜索 label and image and asks frame_main for all rows.
				if (objToolButtonChoose.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../UserManage/sys_user_search_dialog.aspx" , 220 , 140 , "autonumber_top" );					
				}
				else
				{
					objToolButtonChoose.Text = "搜索";
					objToolButtonChoose.ImageUrl = "../../images/search.png";

					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");
				}

				return;
			}



			// Add and Edit both switch to Toolbar2 and record the mode in Add_Edit, which Quit
			// removes; the Event value tells frame_main which form to show.
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;

				Session.Add("Add_Edit", "IsAdd");

				Session.Add("Event", "Add");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");

				return;
			}
				
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;

				Session.Add("Add_Edit", "IsEdit");

				Session.Add("Event", "Edit");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");

				return;
			}
				
				
			// Message 1079 is used for exactly one selected prefix and 1080 for several. The
			// confirm callback reloads this page with Event=Delete, where the rows are actually
			// removed.
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				
				string stride=Session["DataGridSelection"].ToString().Trim();
				string[] stridarray = stride.Split(','); 

				
				if ( stridarray.GetUpperBound(0) == 0 )
					JSUtil.Confirm(this, hexiedb.Info(1079), "parent.frames[\"frame_top\"].autonumber_top", "autonumber_top.aspx?Event=Delete");
				else
					JSUtil.Confirm(this, hexiedb.Info(1080), "parent.frames[\"frame_top\"].autonumber_top", "autonumber_top.aspx?Event=Delete");

				return;
			}


			// Help is looked up in order: a static htm under help/BaseInfo/SoftwareInfo, then a
			// database entry via DBUtil.IsHelpExists, and otherwise message 1400 is shown.
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\SoftwareInfo\\autonumber.htm") )
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/SoftwareInfo/autonumber.htm", 250 );
				else if ( DBUtil.IsHelpExists("BaseInfo/SoftwareInfo/autonumber.aspx") )
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/SoftwareInfo/autonumber.aspx", 250 );
				else
					JSUtil.Alert(this, hexiedb.Info(1400) );

				return;
			}
		}


		/// <summary>
		/// For each selected prefix, this deletes its rows in 系统数据_单据用户 and its level '2' rows in
		/// 系统数据_单据编号 for the current group. The shared connection is opened and closed once per
		/// prefix. A failing statement only raises an alert, and the loop goes on with the next
		/// statement and prefix.
		/// </summary>
		private void Delete_ID_Users()
		{
			// 删除选择的记录
			string stride=Session["DataGridSelection"].ToString();
			string[] stridarray = stride.Split(','); 

			// A null currentID, left when no tree node was clicked, is sent as an empty group.
			string strID = (string) ViewState["currentID"];

			for (int i=0;i<stridarray.Length;i++)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
				cmd.Connection = sqlConnection1;
				sqlConnection1.Open();

				// Both delete statements reuse these two parameters, so only CommandText changes
				// between them.
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@GroupID", strID == null ? "" : strID));
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Prefix", stridarray[i]));

				cmd.CommandText = "delete from 系统数据_单据用户 where 组别=@GroupID and 前缀=@Prefix";
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch ( Exception ee )
				{
					JSUtil.Alert(this, "删除系统数据_单据用户出错！" + ee.Message );
				}

				cmd.CommandText = "delete from 系统数据_单据编号 where 组别=@GroupID and 前缀=@Prefix and  级数 = '2'";
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch ( Exception ee )
				{
					JSUtil.Alert(this, "删除系统数据_单据编号出错！" + ee.Message );
				}

				sqlConnection1.Close();
			}

		}


		/// <summary>
		/// Quit drops the add/edit mode and reloads the full list. Save keeps Add_Edit set and
		/// sends the Save event so frame_main performs the write. Both return to Toolbar1 with Add
		/// enabled.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if ( sender.ToString() == "ToolbarButton - btnQuit" ) 		//退出按钮
			{
				Session.Remove("Add_Edit");

				Session.Add("Event", "ShowAll");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");

				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);

				return;
			}


			if ( sender.ToString() == "ToolbarButton - btnSave" ) 		//保存按钮
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				
				Session.Add("Event", "Save");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].autonumber_main");

				return;
			}

		}
	}
}
