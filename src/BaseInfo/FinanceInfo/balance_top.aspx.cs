/*
 * Drives the toolbar frame of the settlement-method list. It enables and relabels buttons
 * according to the row keys held in Session["DataGridSelection"], and it opens the search, filter,
 * add, edit and setup dialogs. To signal the main frame, it puts a name in Session["Event"] and
 * then submits the main frame's balance_main form. A delete runs in two steps: the button saves
 * the keys in Session["EventArg"] and raises a confirm naming balance_top.aspx?Event=Delete, and
 * when this page loads with that query, Page_Load runs Delete on those keys.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using brametra.CustomControl;
using brametra;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// balance_top 的摘要说明。
	/// </summary>
	public class balance_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Source of the numbered message texts used in alerts and confirms.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; it is opened and closed only
		/// inside Delete.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// On a postback this runs before Toolbar1_ButtonClick, so the Session["Event"] switch
		/// below sees the value left by an earlier request, not one set by a click in this request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// A missing or empty uid sends the user to the login page before any toolbar work
				// is done.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// Adjusts the toolbar for this user under code "32", the same number Delete uses
				// when it writes to the log.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"32");
				// Because the selection is cleared here, a first load always takes the
				// nothing-selected branch below.
				Session["DataGridSelection"]=null;

				if(Session["nMenuNO"]!=null)
				{
					// The size is a comma list, and only a three-part value whose third part is
					// "max" (in any case) changes the dialog. For example, "800,600,max" gives a
					// maximized dialog 800 by 600 at left and top -1, while "800,600" has upper
					// bound 1 and is ignored.
					string strSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strSize!=null)
					{
						string[] aryDlgSize = strSize.Split(',');
						if(aryDlgSize.GetUpperBound(0)==2 && aryDlgSize[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							// Each dimension is parsed on its own; a part that is not an integer
							// is skipped, and the dialog keeps its current value for it.
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(aryDlgSize[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(aryDlgSize[1]);
							}
							catch
							{
							}
						}
					}
				}
			}

			// With no selection, edit and delete are off and the button reads "增加". Exactly one
			// key (upper bound 0) turns both on and changes that button to "复制". Several keys
			// allow delete only.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else
			{
				string[] KeyWords = (string[])Session["DataGridSelection"];
				// An empty array has upper bound -1, matches neither branch and leaves the buttons
				// as they were.
				if(KeyWords.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
				}
				else if(KeyWords.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}

			// The query-string event is copied into the session, and the form action is reset to
			// the bare page URL, so the next postback does not send ?Event=... again.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"balance_top.action=\"balance_top.aspx\"");
			}
			
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Search and Filter turn their button into a "全部" toggle, so the next click on
					// it restores the full list through Toolbar1_ButtonClick.
					case "Search":
						// The search button is taken by position 0 here and again in
						// Toolbar1_ButtonClick.
						Microsoft.Web.UI.WebControls.ToolbarButton searchbut = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
						searchbut.Text="全部";
						searchbut.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton filterbut = ReturnItem("btnFilter",Toolbar1);
						filterbut.Text="全部";
						filterbut.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
						break;
					// Deletes the keys saved by the delete button, then changes the event to
					// ShowAll before the main frame's form is submitted.
					case "Delete":
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
						break;
				}		
			}
		}		

		#region Web Form Designer generated code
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
		/// Deletes the keys one at a time over a single open connection, clearing and re-adding the
		/// one parameter for each row. If a key fails, an alert shows that key with the error, and
		/// the loop goes on to the next key. Each successful row writes a log entry under code 32.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();

			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = "delete from 基础信息_结算方式 where 结算编号 = @KeyWord";
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
				try
				{
					sqlCommand1.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 32, null, "删除结算方式成功！");
				}
				catch(Exception i_err)
				{
					JSUtil.Alert(this,hexiedb.Info(1518) + KeyWords[i] + hexiedb.Info(1519) + i_err.Message);
				}
			}

			sqlConnection1.Close();
		}


		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus the
		/// button ID; a button not listed here does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);//关闭窗口
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton searchbut = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
				// The label holds the toggle state. "搜索" opens the search dialog; any other label,
				// such as the "全部" set after a search, is reset and a show-all request goes to the
				// main frame.
				if(searchbut.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"balance_search_dialog.aspx",215,120,"balance_top");
				}
				else
				{
					searchbut.Text="搜索";
					searchbut.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton filterbut = ReturnItem("btnFilter",Toolbar1);
				// Same toggle as search, using "筛选" and the filter dialog; the button is found by
				// ID rather than by position.
				if(filterbut.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"balance_filter_dialog.aspx",365,310,"balance_top");
				}
				else
				{
					filterbut.Text="筛选";
					filterbut.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Add, edit and setup dialogs are given the main frame's form as their target,
				// while search and filter target this page's balance_top form.
				JSUtil.OpenDialog(this,"balance_add_dialog.aspx",460,340,"parent.frames[\"frame_main\"].balance_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"balance_edit_dialog.aspx",260,185,"parent.frames[\"frame_main\"].balance_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The selection is copied to EventArg because the confirm reloads this page with
				// Event=Delete, and Page_Load then deletes exactly these keys. Message 1008 is
				// used for one key and 1009 for several.
				string[] KeyWords = (string[])Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);
				if(KeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1008),"parent.frames[\"frame_top\"].balance_top","balance_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1009),"parent.frames[\"frame_top\"].balance_top","balance_top.aspx?Event=Delete");
				}
			
			}
			else if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"balance_setup_dialog.aspx",370,285,"parent.frames[\"frame_main\"].balance_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				// Output and print are passed on as events, followed by a submit of the main
				// frame's form.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].balance_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: first a static page under help/BaseInfo/FinanceInfo,
				// then help for balance.aspx known to DBUtil, and otherwise message 1400 is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\FinanceInfo\\balance.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/BaseInfo/FinanceInfo/balance.htm", 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("BaseInfo/FinanceInfo/balance.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/balance.aspx", 250);
					}
					else
					{
						ZenberiaDataBase objZenberiaDB = new ZenberiaDataBase();
						JSUtil.Alert(this, objZenberiaDB.Info(1400));
					}
				}
			}
		}

		/// <summary>
		/// Finds a toolbar button by ID and falls back to the first item when no ID matches. The
		/// match is searched in bar but the button is returned from Toolbar1, so bar has to be
		/// Toolbar1.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st,Microsoft.Web.UI.WebControls.Toolbar bar)
		{
			for(int i=0;i<bar.Items.Count;i++)
			{
				if(bar.Items[i].ID == st)
					return (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[i];
			}
			return (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
		}

	}
}
