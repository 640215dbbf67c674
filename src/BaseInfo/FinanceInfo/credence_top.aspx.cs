/*
 * Shows the toolbar frame for the voucher-category list (基础信息_凭证类别主表 and 基础信息_凭证类别子表) and drives
 * the list page through session state. Each button click either opens a dialog or puts a command
 * in Session["Event"] and submits the form of credence_main in the frame_main frame. Page_Load
 * sets the toolbar from Session["DataGridSelection"], and it handles an Event that arrives in the
 * query string. Deleting takes a round trip: the delete button stores the selection in
 * Session["EventArg"] and asks for confirmation, and the confirmation reloads this page with
 * Event=Delete.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Summary description for credence_top.
	/// </summary>
	public class credence_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		/// <summary>
		/// This connection is used only by Delete, which opens it once for every key and closes it
		/// after both delete loops.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				// Requests without a user id in session go to the login page, and ending the
				// response stops the rest of Page_Load from running.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}

			if(!IsPostBack) //第一次访问
			{
				UIUtil.AdjustToolbar(Toolbar1,	Session["uid"].ToString(), "27");
                
				// On first load the selection is cleared, so the toolbar block below always starts
				// in its no-selection state.
				Session["DataGridSelection"] = null;

				if( Session["nMenuNO"] != null )
				{
					// The menu's dialog size is read as comma-separated parts. For example,
					// "800,600,MAX" gives a maximized dialog of width 800 and height 600.
					string st = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(st != null)
					{
                
						string[] arrTemp = st.Split(new char[1] {','});
						// GetUpperBound(0) == 2 means exactly three parts. With any other count,
						// the dialog size is left unchanged.
						if(arrTemp.GetUpperBound(0)==2)
						{
							if(arrTemp[2].ToLower() == "max" )
							{
								this.DialogDblMaxMin1.IsDialogMax = true;
								this.DialogDblMaxMin1.DialogLeft = -1;
								this.DialogDblMaxMin1.DialogTop = -1;
								// A width or height that does not parse is skipped silently, and
								// the control keeps its existing value.
								try
								{
									this.DialogDblMaxMin1.DialogWidth = int.Parse(arrTemp[0]);
								}
								catch
								{
								}
								try
								{
									this.DialogDblMaxMin1.DialogHeight = int.Parse(arrTemp[1]);
								}
								catch
								{
								}
							}
						}
					}
				}
			}//end if	

      // With nothing selected, edit and delete are turned off and the copy button is shown as add.
      if ( Session["DataGridSelection"]==null )
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false );
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false );
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", @"..\..\images\add.png");
			}
			else
			{
				String[] arrDataSelect;
				arrDataSelect = (String[]) Session["DataGridSelection"];
				// An upper bound of 0 means exactly one row is selected. Edit and delete are
				// turned on, and the add button becomes copy with the copy image.
				if(arrDataSelect.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1, "修改", true );
					UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "复制", @"..\..\images\copy.png");

				}
				else if(arrDataSelect.GetUpperBound(0)>0)
				{

					// With several rows selected, only delete stays on, because edit works on a
					// single row. An empty array has an upper bound of -1 and matches neither
					// branch, so the toolbar is left as it is.
					UIUtil.EnableToolbarButton(Toolbar1, "修改", false );
					UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", @"..\..\images\add.png");
				}
			}

			// An Event in the query string is moved into session. The client form action is then
			// reset to the bare page, so the next post does not carry the query string again.
			if( Request.QueryString["Event"] !=null ) //如果URL方式打开本页
				{
					Session.Add("Event", Request.QueryString["Event"]);
					JSUtil.ExecuteBlock(this, "credence_top.action=\"credence_top.aspx\"");
				}

			if( Session["Event"] != null )
			{
				// Only Search, Filter and Delete are handled here. Any other Event value in
				// session is ignored by this page.
				switch( Session["Event"].ToString() )
				{
					case "Search" :
					{
						// After a search, the first toolbar item is relabelled "全部" (all), so the
						// next click on it clears the search instead of opening the dialog.
						ToolbarButton tb = (ToolbarButton)Toolbar1.Items[0];
						tb.Text = "全部";
						tb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].credence_main" );
						break;
					}
					case "Filter" :
					{
						ToolbarButton tb = (ToolbarButton)ReturnItem("btnFilter", Toolbar1);
						tb.Text = "全部";
						tb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].credence_main" );
						break;
					}
					case "Delete" :
					{
						// The keys were stored by the delete button before the confirmation. Event
						// is then set to ShowAll so that the list page reloads everything.
						Delete((string[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].credence_main");
						break;
					}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		#endregion

		/// <summary>
		/// Deletes master rows for every key first, then child rows for every key, using one open
		/// connection and a parameter list rebuilt for each key. A failed statement only raises an
		/// alert with the key and the error, and the loop goes on to the next key.
		/// </summary>
		private void Delete(string[] KeyWords)
		{

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			sqlConnection1.Open();

			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				//删除数据库表中内容: 凭证类别主表
				cmd.CommandText = "delete from 基础信息_凭证类别主表 where 凭证类别字=@KeyWord";
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
				try
				{
					cmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 27, null, "删除凭证类别成功！");
				}
				catch( Exception er )
				{
					JSUtil.Alert(this, "删除凭证类别" + KeyWords[i] + "出错！" + er.Message);
				}
			}


			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
				{
					//删除数据库表中内容: 凭证类别子表
					cmd.CommandText = "delete from 基础信息_凭证类别子表 where 凭证类别字=@KeyWord";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
					try
					{
						cmd.ExecuteNonQuery();       
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 25, null, "删除受限科目成功！");
                    
					}
					catch( Exception er )
					{
						JSUtil.Alert(this, "删除凭证类别" + KeyWords[i] + "出错！" + er.Message);
					}
				}


			sqlConnection1.Close();
		}

		/// <summary>
		/// The button is identified by the ToString text of the sender, "ToolbarButton - " followed
		/// by its ID. Each matched branch returns, so one click runs only one action.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString() == "ToolbarButton - btnExit" ) //退出
			{
				JSUtil.CloseWindow(this);
				return;
			}
            
			if( sender.ToString() == "ToolbarButton - btnSearch" ) //搜索
			{
                ToolbarButton tb = (ToolbarButton)Toolbar1.Items[0];
				// The search button toggles. Labelled "搜索" it opens the search dialog, which
				// returns to this frame. Any other label clears the search by restoring the label
				// and sending ShowAll to the list.
				if( tb.Text == "搜索" )
				{
					JSUtil.OpenDialog(this, "credence_search_dialog.aspx", 220, 115, "credence_top" );
				}
				else
				{
					tb.Text = "搜索";
					tb.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].credence_main" );
				}
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnFilter" ) //筛选
			{
				// The filter button uses the same toggle as search, but finds its button by ID and
				// not by position.
				ToolbarButton tb = (ToolbarButton)ReturnItem("btnFilter", Toolbar1);
				if(tb.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "credence_filter_dialog.aspx", 395, 370, "credence_top" );
				}
				else
				{
					tb.Text = "筛选";
					tb.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].credence_main" );
				}
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnAdd" ) //增加
			{
				JSUtil.OpenDialog(this, "credence_add_dialog.aspx", 310, 240, "parent.frames[\"frame_main\"].credence_main" );
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnEdit" ) //修改
			{
				JSUtil.OpenDialog(this, "credence_edit_dialog.aspx", 310, 240, "parent.frames[\"frame_main\"].credence_main" );
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnDelete" ) //删除
			{
				String[] arrDataSelect;
				// The selection is saved as EventArg for the Delete event. The confirmation text
				// differs for one row and for several rows, and confirming reloads this frame with
				// Event=Delete.
				arrDataSelect = (String[])Session["DataGridSelection"];
				Session.Add("EventArg", arrDataSelect);
				if(arrDataSelect.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this, hexiedb.Info(1008), "parent.frames[\"frame_top\"].credence_top", "credence_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this, hexiedb.Info(1009), "parent.frames[\"frame_top\"].credence_top", "credence_top.aspx?Event=Delete");
				}

				return;
			}

			if( sender.ToString() == "ToolbarButton - btnSetup" ) //设置
			{
				JSUtil.OpenDialog(this, "credence_setup_dialog.aspx", 370, 290, "parent.frames[\"frame_main\"].credence_main" );
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnOutput" ) //输出
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].credence_main" );
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnPrint" ) //打印
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].credence_main" );
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnHelp" ) //帮助
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then help stored in the database, then an alert.
				if( System.IO.File.Exists( Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\FinanceInfo\credence.htm" ) )
				{
					JSUtil.OpenIEWindowRight(this, @"../../help/BaseInfo/FinanceInfo/credence.htm", 400);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/FinanceInfo/credence.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/credence.aspx", 250);
				}
				else
				{
					JSUtil.Alert( this, "帮助不存在！" );
				}
			}



		}
		/// <summary>
		/// Searches the toolbar items by ID. When no item matches, it falls back to the first item.
		/// </summary>
		protected ToolbarButton ReturnItem(string st, Toolbar bar)
		{
			for(int i=0;i<bar.Items.Count;i++)
			{
				if(bar.Items[i].ID == st)
					return (ToolbarButton)Toolbar1.Items[i];
			}
			return (ToolbarButton)Toolbar1.Items[0];
		}
	}
}
