/*
 * Drives the toolbar frame of the bank list. It checks the login, sets button states from the grid
 * selection kept in Session["DataGridSelection"], and turns toolbar clicks into dialogs or into a
 * submit of the bank_main form in the main frame. Commands pass through Session["Event"]: a click
 * or a query-string Event stores a command there, and Page_Load acts on it on the next request.
 * Deleting takes two round trips: btnDelete stores the selected keys in Session["EventArg"] and
 * asks for confirmation that reloads this page with Event=Delete, and only then does Delete remove
 * the rows.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using brametra.CustomControl;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// bank_top 的摘要说明。
	/// </summary>
	public class bank_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		/// <summary>
		/// One connection per page instance, opened and closed inside Delete.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id in the session, the request goes to the login page and stops
			// before any toolbar or event handling.
			if ( Session["uid"] == null || Session["uid"].ToString()=="" ) 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if( Page.IsPostBack == false )
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "31");;
				// A fresh load clears any earlier grid selection, so the buttons start in the
				// no-selection state below.
				Session["DataGridSelection"] = null;

				if ( Session["nMenuNO"] != null )
				{
					string sDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if ( sDialogSize != null )
					{
						// The menu's dialog size is read as "width,height,max". For "800,600,max",
						// Split gives three parts (upper bound 2), so the dialog is marked
						// maximised with width 800 and height 600. A part that fails to parse
						// leaves that size unchanged because the catch is empty.
						string[] ret = sDialogSize.Split(',');
						if ( ret.GetUpperBound(0) == 2 && ret[2].ToLower() == "max" ) 
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;;
							DialogDblMaxMin1.DialogTop = -1;;
							try{DialogDblMaxMin1.DialogWidth = Int32.Parse(ret[0]);}catch{}
							try{DialogDblMaxMin1.DialogHeight = Int32.Parse(ret[1]);}catch{}
						}
					}
				}
			}
			// With no selection, edit and delete are disabled and the button labelled 复制 (copy) is
			// renamed 增加 (add) with the add icon.
			if( Session["DataGridSelection"] == null ) 
			{
				UIUtil.EnableToolbarButton( Toolbar1,"修改",false );
				UIUtil.EnableToolbarButton( Toolbar1,"删除",false );
				UIUtil.ChangeToolbarButtonText( Toolbar1,"复制","增加" );
				UIUtil.ChangeToolbarButtonImage( Toolbar1,"增加","..\\..\\images\\add.png" );
			}
			else 
			{
				string[] KeyWords= (string[]) Session["DataGridSelection"];
				// Upper bound 0 means exactly one key, e.g. {"B01"}: edit and delete are enabled
				// and 增加 becomes 复制. With several keys only delete is allowed.
				if ( KeyWords.GetUpperBound(0) == 0) 
				{
					UIUtil.EnableToolbarButton( Toolbar1,"修改",true );
					UIUtil.EnableToolbarButton( Toolbar1,"删除",true );
					UIUtil.ChangeToolbarButtonText( Toolbar1,"增加","复制" );
					UIUtil.ChangeToolbarButtonImage( Toolbar1,"复制","..\\..\\images\\copy.png" );
				}
				else if ( KeyWords.GetUpperBound(0) > 0 )
				{
					UIUtil.EnableToolbarButton( Toolbar1,"修改",false );
					UIUtil.EnableToolbarButton( Toolbar1,"删除",true );
					UIUtil.ChangeToolbarButtonText( Toolbar1,"复制","增加" );
					UIUtil.ChangeToolbarButtonImage( Toolbar1,"增加","..\\..\\images\\add.png" );
				}
			}

			if ( Request.QueryString["Event"] != null ) 
			{
				// An Event in the query string, as sent back by the delete confirmation, is moved
				// into the session so the switch below sees it. The form action is set back to
				// plain bank_top.aspx.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"bank_top.action=\"bank_top.aspx\"");
			}
			
			if ( Session["Event"] != null ) 
			{
				Microsoft.Web.UI.WebControls.ToolbarButton item;
				switch( Session["Event"].ToString() ) 
				{
					// An active search or filter is shown by relabelling its button 全部 (all). The
					// click handler later reads that label as the cue to clear it.
					case "Search":
						item = (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[0];
						item.Text = "全部";
						item.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
						break;
					case "Filter":
						item = ReturnItem("btnFilter",Toolbar1);
						item.Text = "全部";
						item.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
						break;

					// Deletes the keys saved by btnDelete, then sets Event to ShowAll before
					// submitting the main frame so the full list is shown.
					case "Delete":
						Delete((string[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    

			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Deletes each key with one open connection and a reused command, clearing the parameters
		/// for each key. A failing key shows an alert with the key and the error, and the loop goes
		/// on, so the other keys are still deleted. Each success writes its own log entry.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand aCommand = new SqlCommand();
			aCommand.Connection = sqlConnection1;
			
			sqlConnection1.Open();

			for (int i=0;i<=KeyWords.GetUpperBound(0);i++) 
			{
				aCommand.CommandText="delete from 基础信息_开户银行 where 银行编号 = @KeyWord";
				aCommand.Parameters.Clear();
				aCommand.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
				try 
				{
					aCommand.ExecuteNonQuery();
					DBUtil.WriteLog( Session["uid"].ToString(),Request.UserHostAddress,31,null,"删除开户银行成功！");
				}
				catch (Exception e) 
				{
					JSUtil.Alert(this,"删除开户银行"+KeyWords[i]+"出错！"+e.Message);
				}
			}
			sqlConnection1.Close();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, compared against "ToolbarButton
			// - " followed by the button ID.
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this);
			}
			else if ( sender.ToString() == "ToolbarButton - btnSearch" )
			{
				// The first toolbar item is taken as the search button. While it reads 搜索 the
				// search dialog opens. Any other label means a search is active, so the label and
				// icon are restored and ShowAll is posted to the main frame.
				Microsoft.Web.UI.WebControls.ToolbarButton item = (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[0];
				if ( item.Text == "搜索" )
				{
					JSUtil.OpenDialog(this,"bank_search_dialog.aspx",235,130,"bank_top");
				}
				else
				{
					item.Text = "搜索";
					item.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
				}

			}
			else if ( sender.ToString() == "ToolbarButton - btnFilter" )
			{
				Microsoft.Web.UI.WebControls.ToolbarButton item;
				// Filter toggles the same way, but finds its button by ID through ReturnItem.
				item = ReturnItem("btnFilter",Toolbar1);
				if ( item.Text == "筛选" )
				{
					JSUtil.OpenDialog(this,"bank_filter_dialog.aspx",395,310,"bank_top");
				}
				else
				{
					item.Text = "筛选";
					item.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
				}
			}
			else if ( sender.ToString() == "ToolbarButton - btnAdd" )
			{
				JSUtil.OpenDialog(this,"bank_add_dialog.aspx",300,220,"parent.frames[\"frame_main\"].bank_main");
				
			}
			else if ( sender.ToString() == "ToolbarButton - btnEdit" )
			{
				JSUtil.OpenDialog(this,"bank_edit_dialog.aspx",300,220,"parent.frames[\"frame_main\"].bank_main");
			}
			else if ( sender.ToString() == "ToolbarButton - btnDelete" )
			{
				// The selection is saved in EventArg because the confirmation reloads this page
				// with Event=Delete, and Page_Load then hands EventArg to Delete. One key and
				// several keys use different confirmation messages.
				string[] KeyWords= (string[]) Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);
				if ( KeyWords.GetUpperBound(0) == 0) 
				{
					JSUtil.Confirm(this,hexiedb.Info(1008),"parent.frames[\"frame_top\"].bank_top","bank_top.aspx?Event=Delete");
				}
				else 
				{
					JSUtil.Confirm(this,hexiedb.Info(1009),"parent.frames[\"frame_top\"].bank_top","bank_top.aspx?Event=Delete");
				}
			}
			else if ( sender.ToString() == "ToolbarButton - btnSetup" )
			{
				JSUtil.OpenDialog(this,"bank_setup_dialog.aspx",370,290,"parent.frames[\"frame_main\"].bank_main");
				
			}
			else if ( sender.ToString() == "ToolbarButton - btnOutput" )
			{
				// Output and print are passed to the main frame only through Session["Event"] and
				// a submit of its form.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
			}
			else if ( sender.ToString() == "ToolbarButton - btnPrint" )
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bank_main");
			}
			else if ( sender.ToString() == "ToolbarButton - btnHelp" )
			{
				// Help looks first for a static page under the help folder, then for a help entry
				// known to DBUtil, and otherwise shows a message.
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\FinanceInfo\\bank.htm")) 
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/FinanceInfo/bank.htm",250);
				}
				else if (DBUtil.IsHelpExists("BaseInfo/FinanceInfo/bank.aspx")) 
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/bank.aspx",250);
				}
				else 
				{
					JSUtil.Alert(this,hexiedb.Info(1400));
				}					
			}
		}
		/// <summary>
		/// Returns the toolbar button whose ID equals st, scanning the items in order. When no ID
		/// matches, it falls back to the first item rather than returning null.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st,Microsoft.Web.UI.WebControls.Toolbar bar) 
		{
			for (int i =0; i < bar.Items.Count; i++)
			{
				if (bar.Items[i].ID == st) 
				{
					return (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[i];
				}
			}
			return (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[0];			
		}
	}
}
