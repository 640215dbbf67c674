/*
 * Toolbar frame of the tech-classification screen. It works with the grid frame through the
 * session keys Event, EventArg and DataGridSelection. Most buttons either open a dialog or set
 * Session["Event"] and submit the grid frame's form, whose Page_Load carries out the action. Every
 * load also adjusts the edit, delete and add/copy buttons to how many keys are selected. Deleting
 * goes through a confirm that reloads this page with ?Event=Delete; that deletes the stored keys,
 * then asks the grid to show everything again.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// Summary description for techclassify_top.
	/// </summary>
	public class techclassify_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Deletes each key with its own statement on one open connection. A failure alerts for
		/// that key and the loop goes on to the next. Each success is logged against the current
		/// uid and client address.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();
			SQLCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			for (int loop1 = 0; loop1<=KeyWords.GetUpperBound(0); loop1++)
			{
				SQLCommand.CommandText = "delete from 工艺路线_工艺分类 where 分类编号=@KeyWord";
				// The same command object is reused for every key, so the previous @KeyWord is
				// cleared before the new one is added.
				SQLCommand.Parameters.Clear();
				SQLCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@KeyWord", KeyWords[loop1]));
				try 
				{
					SQLCommand.ExecuteNonQuery();
					brametra.DBUtil.WriteLog (Session["uid"].ToString(), Request.UserHostAddress, 364, null, "删除工艺分类成功！");
				} 
				catch (Exception e) 
				{
					JSUtil.Alert (this,"删除工艺分类" + KeyWords[loop1] + "出错！" + e.Message);
				}
			}
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Session maintainence
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				//Adjust Toolbar
				UIUtil.AdjustToolbar (Toolbar1, Session["uid"].ToString(), "364");		
				// A fresh toolbar starts with no selection. The grid frame sets the key again when
				// rows are picked.
				Session["DataGridSelection"] = null;
				//Change DialogSize
				if (Session["nMenuNO"] != null)
				{
					// When the size text has exactly three comma-separated parts and the third is
					// "max" (any case), the dialog is maximised. Width and height come from the
					// first two parts, so "800,600,max" gives width 800 and height 600. A part
					// that fails to parse leaves that size unchanged.
					string mds = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (mds != null)
					{
						string[] myds = mds.Split(',');
						if (myds.GetUpperBound(0) == 2 && myds[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try {DialogDblMaxMin1.DialogWidth = Int32.Parse(myds[0]);} catch {}
							try {DialogDblMaxMin1.DialogHeight = Int32.Parse(myds[1]);} catch {}
						}
					}
				}
			}

			//Does Selection Exist
			if (Session["DataGridSelection"] == null)
			{
				UIUtil.EnableToolbarButtonByID (Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID (Toolbar1, "btnDelete", false);
				UIUtil.ChangeToolbarButtonText (Toolbar1, "复制", "增加");
				UIUtil.ChangeToolbarButtonImage (Toolbar1, "增加", "..\\..\\images\\add.png");
			}
			else
			{
				string[] KeyWords = Session["DataGridSelection"].ToString().Split(',');
				//Event processing
				if (KeyWords.GetUpperBound(0) == 0)
				{
					UIUtil.EnableToolbarButtonByID (Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID (Toolbar1, "btnDelete", true);
					UIUtil.ChangeToolbarButtonText (Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage (Toolbar1, "复制", "..\\..\\images\\copy.png");
				}
				else if (KeyWords.GetUpperBound(0) > 0)
				{
					UIUtil.EnableToolbarButtonByID (Toolbar1, "btnEdit", false);
					UIUtil.EnableToolbarButtonByID (Toolbar1, "btnDelete", true);
					UIUtil.ChangeToolbarButtonText (Toolbar1, "复制", "增加");
					UIUtil.ChangeToolbarButtonImage (Toolbar1, "增加", "..\\..\\images\\add.png");
				}
			}

			//Deal with the GET method
			if (Request.QueryString["Event"] != null)
			{
				// The confirm reloads this page with ?Event=Delete, and that value is moved into
				// the session here. The script then resets the form action to the plain page, so
				// later postbacks do not carry the Delete request again.
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock (this,"techclassify_top.action=\"techclassify_top.aspx\"");
			}

			//Take off the frame_main as target
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// After a search returns, the button is relabelled 全部. Its next click reverts
					// to showing everything, and the grid frame is submitted to run the search. If
					// the toolbar lacks the button, the rest of Page_Load is skipped.
					case "Search":
						//Revert Back the Search String
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID (Toolbar1, "btnSearch");
						if (btnSearch == null)	return;
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
						break;
					case "Filter":
						ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID (Toolbar1, "btnFilter");
						if (btnFilter == null)	return;
						btnFilter.Text = "全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
						break;
					case "Delete":
						// EventArg holds the string array stored by btnDelete. Event is then
						// switched to ShowAll so the grid reloads without the deleted rows.
						Delete((string[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
						break;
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
			this.ID = "techclassify_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);
			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID (Toolbar1, "btnSearch");
				// The button's text holds the toggle state: 搜索 opens the search dialog, and any
				// other text means a search is active and gets undone by asking the grid for
				// everything.
				if (btn.Text == "搜索")
					JSUtil.OpenDialog (this, "../UserManage/sys_user_search_dialog.aspx", 180, 120, "techclassify_top");
				else
				{
					btn.Text = "搜索";
					btn.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID (Toolbar1, "btnFilter");
				if (btn.Text == "筛选")	
					JSUtil.OpenDialog (this, "techclassify_filter_dialog.aspx", 350, 250, "techclassify_top");
				else
				{
					btn.Text = "筛选";
					btn.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
				JSUtil.OpenDialog (this, "techclassify_add_dialog.aspx", 265, 190, "parent.frames[\"frame_main\"].techclassify_main");
			else if (sender.ToString() == "ToolbarButton - btnEdit")
				JSUtil.OpenDialog (this, "techclassify_edit_dialog.aspx", 265, 190, "parent.frames[\"frame_main\"].techclassify_main");
			else if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The delete button is only enabled when Page_Load found a selection, so
				// DataGridSelection is expected to be set here.
				string KeyWordsValue = Session["DataGridSelection"].ToString();
				string[] KeyWords = KeyWordsValue.Split(',');
				Session.Add("EventArg", KeyWords);

				//Confirm Dialog
				if (KeyWords.GetUpperBound(0) == 0)
				{
					JSUtil.Confirm (this,hexiedb.Info(1179),"parent.frames[\"frame_top\"].techclassify_top", "techclassify_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm (this,hexiedb.Info(1180),"parent.frames[\"frame_top\"].techclassify_top", "techclassify_top.aspx?Event=Delete");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
				JSUtil.OpenDialog (this, "../UserManage/sys_user_setup_dialog.aspx", 360, 250, "parent.frames[\"frame_main\"].techclassify_main");
			else if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				// Output and Print are handled by the grid frame, which needs the grid's current
				// contents to do them.
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnPrint")
			{				
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static page under the /brametra path, then as an
				// entry that DBUtil.IsHelpExists reports, and otherwise a message is shown.
				if (System.IO.File.Exists(Server.MapPath("\\brametra") + "\\help\\BaseInfo\\ProductInfo\\techclassify.htm"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/BaseInfo/ProductInfo/techclassify.htm", 250);
				else if (DBUtil.IsHelpExists("BaseInfo/ProductInfo/techclassify.aspx"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/help.aspx?FileName=BaseInfo/ProductInfo/techclassify.aspx", 250);
				else
					JSUtil.Alert (this,new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
