/*
 * Runs the toolbar frame of the currency-type list: it reshapes the toolbar to match the current
 * grid selection, turns button clicks into dialogs or pending events, and carries out deletes.
 * State moves between this frame, the dialogs and the main frame through session keys:
 * "DataGridSelection" holds the selected keys, "Event" names the pending action and "EventArg"
 * holds the keys to delete. A delete takes two requests. The click stores the keys and hands the
 * confirm step the URL moneyclass_top.aspx?Event=Delete. When that URL loads, Page_Load copies the
 * event into session, deletes the rows, swaps the event to ShowAll and submits the main frame's
 * form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.BaseInfo.FinanceInfo
{
	public class moneyclass_top : System.Web.UI.Page
	{
		/// <summary>
		/// Click handling finds buttons by the text "ToolbarButton - &lt;ID&gt;" from
		/// sender.ToString(). Item 0 is treated as the search button both here and in Page_Load.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Gets width, height and a -1 left/top only when the menu's dialog size is flagged "max";
		/// otherwise it keeps its own settings.
		/// </summary>
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Supplies the numbered confirm and help texts used in the click handler.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		/// <summary>
		/// Opened and closed only inside Delete.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Any request without a non-empty "uid" in session is sent to the login page before
			// any toolbar or database work.
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				// The same code 29 is passed to WriteLog in Delete.
				UIUtil.AdjustToolbar(Toolbar1,(string)Session["uid"],"29");
				// Each fresh load drops any selection left in session, so the toolbar starts in
				// its no-selection state.
				Session["DataGridSelection"] = null;
				if(Session["nMenuNO"] != null)
				{
					// Dialog size is expected as "width,height,max". For example, "800,600,MAX"
					// gives 800 by 600, maximized at -1,-1. "800,600" has upper bound 1, so
					// nothing changes.
					String strDialogSize = DBUtil.GetMenuDialogSize(  (String)Session["nMenuNO"]);
					if(strDialogSize != null)
					{
						String[] s = strDialogSize.Split(new char[]{','});
						if( s.GetUpperBound(0) == 2 && s[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;				
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;		
							// A value that will not parse is skipped, and the control keeps its
							// previous size in that dimension.
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(s[0]);
							}
							catch
							{
							}

							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(s[1]);
							}
							catch
							{
							}				
				
											
						}	
				
					}
				}
			}
			
			// With no selection, Edit and Delete are off and the add/copy button reads "增加" (Add).
			// With exactly one key (upper bound 0), both are on and that button becomes "复制"
			// (Copy). An empty array (upper bound -1) matches no branch and leaves the toolbar as
			// it is.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else
			{
				String[] strKey=(String[])Session["DataGridSelection"];
				if(strKey.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");

				}
				else if (strKey.GetUpperBound(0)>0)
				{
					// With several keys, editing is disabled but multi-row delete stays on.
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}			

			// Copies the query-string event into session so it outlives this request. The script
			// points the form's action back at the bare page, so later postbacks do not resend
			// ?Event.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"moneyclass_top.action=\"moneyclass_top.aspx\"");
			}
			
			// The event stays in session across loads, so this switch runs again on every later
			// load until something replaces it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						// The caption becomes "全部" (All). The next click on this button then takes
						// the reset branch in the click handler instead of reopening the dialog.
						ToolbarButton s = (ToolbarButton) Toolbar1.Items[0];
						s.Text="全部";
						s.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");
						break;
					}
					case "Filter":
					{
						// Filter finds its button by ID, while Search uses item 0 directly.
						ToolbarButton s = ReturnItem("btnFilter",Toolbar1);
						s.Text="全部";
						s.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");
						break;
					}
					case "Delete":
					{
						Delete((String[])Session["EventArg"]);
						// Swapping to ShowAll makes the main frame reload the full list, and later
						// loads here fall through the switch without deleting again.
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");
						break;
					}
				}
			}
		}

		/// <summary>
		/// 删除某条记录
		/// </summary>
		private void Delete(String[] KeyWords)
		{
			// One command and connection serve every key, and parameters are cleared each pass so
			// only one @Name is bound. If the array is empty, the connection just opens and
			// closes.
			SqlCommand sqlComm = new SqlCommand();
			sqlComm.Connection=sqlConnection1;
			sqlConnection1.Open();
		
			for (int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				sqlComm.CommandText="delete from 基础信息_货币种类 where 货币名称 = @Name";
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@Name", KeyWords[i]));
				try
				{
					// Each key is deleted on its own. A failure alerts with that key and the error
					// text, then the loop moves on to the next key.
					sqlComm.ExecuteNonQuery();
					DBUtil.WriteLog((String)Session["uid"],Request.UserHostAddress,29,null,"删除货币种类成功！");
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"删除货币种类"  +  KeyWords[i]  +  "出错！"  +  ex.Message);
				}
			}
			sqlConnection1.Close();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick_1);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Each branch returns after acting. The help branch falls through to the end because it is
		/// last.
		/// </summary>
		private void Toolbar1_ButtonClick_1(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				// Caption "搜索" (Search) opens the search dialog. Any other caption, which is "全部"
				// after a search, resets the button and asks the main frame to show everything.
				ToolbarButton s = (ToolbarButton)Toolbar1.Items[0];
				if(s.Text=="搜索")
				{
					JSUtil.OpenDialog( this, "moneyclass_search_dialog.aspx", 235, 120, "moneyclass_top");
					return;
				}
				s.Text="搜索";
				s.ImageUrl="../../images/search.png";
				Session.Add("Event", "ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");					
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton s=ReturnItem("btnFilter",Toolbar1);
				if(s.Text=="筛选")
				{
					JSUtil.OpenDialog( this, "moneyclass_filter_dialog.aspx", 395, 310, "moneyclass_top");
					return;
				}
				s.Text="筛选";
				s.ImageUrl="../../images/filter.png";
				Session.Add("Event", "ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The add, edit and setup dialogs are handed the main frame's form instead of this
				// one.
				JSUtil.OpenDialog( this, "moneyclass_add_dialog.aspx", 250, 270, "parent.frames[\"frame_main\"].moneyclass_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog( this, "moneyclass_edit_dialog.aspx", 250, 270, "parent.frames[\"frame_main\"].moneyclass_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The keys are stored in "EventArg" so the Delete case in Page_Load can read them
				// after confirmation. One key picks text 1008 and several keys pick 1009.
				String[] KeyWords=(string[])Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);
				if(KeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this, hexiedb.Info(1008),"parent.frames[\"frame_top\"].moneyclass_top","moneyclass_top.aspx?Event=Delete");	
				}
				else
				{
					JSUtil.Confirm(this, hexiedb.Info(1009),"parent.frames[\"frame_top\"].moneyclass_top","moneyclass_top.aspx?Event=Delete");				
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog( this, "moneyclass_setup_dialog.aspx", 370, 285, "parent.frames[\"frame_main\"].moneyclass_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				// Output and Print only set the event, and the main frame acts on it when its form
				// is submitted.
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].moneyclass_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is tried in order: a static page under the help folder, then a
				// database-backed help page, then an alert.
				if(File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\FinanceInfo\\moneyclass.htm"))
				{
					JSUtil.OpenIEWindowRight( this,"../../help/BaseInfo/FinanceInfo/moneyclass.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/FinanceInfo/moneyclass.aspx"))
				{
					JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/moneyclass.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}

		}
		
		/// <summary>
		/// 查询菜单
		/// </summary>
		protected ToolbarButton ReturnItem(String st, Toolbar bar)
		{
			// Returns the first item whose ID matches. If none match, it falls back to item 0.
			for(int i = 0; i< bar.Items.Count; i++)
			{
				if (bar.Items[i].ID == st)
					return (ToolbarButton) Toolbar1.Items[i];
			}
			return (ToolbarButton) Toolbar1.Items[0];
		}
	}
}
