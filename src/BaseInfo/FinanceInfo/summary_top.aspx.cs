/*
 * Runs the toolbar frame for the summary records list and hands work to the main frame through
 * session entries. A click either opens a dialog, or sets Session Event and submits summary_main
 * in frame_main. Deleting goes through a confirm that reloads this page with Event=Delete in the
 * query string. Page_Load copies that value into the session and then acts on Event: it relabels
 * the search or filter button to its show-all state, or deletes the keys held in EventArg, before
 * submitting the main frame. DataGridSelection decides which buttons are enabled.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Summary description for summary_top.
	/// </summary>
	public class summary_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();		
		/// <summary>
		/// Shared connection that is opened and closed only inside Delete.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
	    /// <summary>
	    /// Deletes each key in KeyWords by summary number, reusing one parameterised command over a
	    /// single open of the shared connection. If one key fails, an alert names that key and the
	    /// loop goes on to the next. A log entry is written after every delete call that returns,
	    /// even when it removed no row.
	    /// </summary>
	    private void Delete(string[] KeyWords)
	    {
		    SqlCommand delcmd=new SqlCommand();
		    delcmd.Connection=sqlConnection1;
		    sqlConnection1.Open();
		    //delete
		    for(int j=0;j <= KeyWords.GetUpperBound(0);j++)
		    {
			    delcmd.CommandText="delete from 基础信息_常用摘要 where 摘要编号=@KeyWord";
			    // Clearing the parameters on each pass keeps the command from carrying two
			    // @KeyWord parameters.
			    delcmd.Parameters.Clear();
			    delcmd.Parameters.Add(new SqlParameter("@KeyWord",KeyWords[j]));
			    
			    try
			    {
				    delcmd.ExecuteNonQuery();
				    DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,28,null,"删除常用摘要成功！");
			    }
			    catch(Exception e)
			    {
				    JSUtil.Alert(this,"删除常用摘要" + KeyWords[j] + "出错！" + e.Message);
			    }
		    }
		    sqlConnection1.Close();
	    }
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"28");
				// Clearing the selection on first load makes the button-state block below start in
				// its no-selection form.
				Session["DataGridSelection"]=null;
				//应用此参数调整尺寸
				if(Session["nMenuNO"]!=null)
				{
					// The size string is expected as width,height,max. For example, "800,600,Max"
					// maximises the dialog at left and top -1 with width 800 and height 600.
					// "800,600" has upper bound 1, so nothing changes. A width or height that
					// fails to parse is skipped and leaves that setting as it was.
					string StrAdjustedSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(StrAdjustedSize != null)
					{
						string [] strArrayAdjustedSize=StrAdjustedSize.Split(new char[]{','});
						if(strArrayAdjustedSize.GetUpperBound(0)==2 && strArrayAdjustedSize[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							//框架始终最大化
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(strArrayAdjustedSize[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(strArrayAdjustedSize[1]);
							}
							catch{}
						}
					}
				}
			}
			// With no selection, 修改 and 删除 are disabled and the first button reads 增加. With one
			// key (upper bound 0), both are enabled and it becomes 复制 with the copy image. With
			// several keys, only 删除 is enabled. An empty array (upper bound -1) matches neither
			// branch and leaves the buttons as they were.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else
			{
				string[] strArray=(string[])Session["DataGridSelection"];
				if(strArray.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
				}
				else if(strArray.GetUpperBound(0) > 0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}
			// A confirmed delete arrives here as Event=Delete in the query string. Resetting the
			// form action to the bare page keeps a later postback from carrying that query again.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"summary_top.action=\"summary_top.aspx\"");
			}
			if(Session["Event"]!=null)
			{
				// Search finds its button by position (item 0), while Filter looks its button up
				// by ID. Both captions become 全部, so the next click on that button shows
				// everything again.
				switch(Session["Event"].ToString())
				{
					case "Search":								
						//取得工具按钮
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].summary_main");
						break;
					
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter=ReturnItem("btnFilter",Toolbar1);
						btnFilter.Text="全部";
						btnFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].summary_main");
						break;
					case "Delete":
						// EventArg was filled by the delete click before the confirm. Setting
						// Event to ShowAll afterwards makes the delete run only once.
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].summary_main");
						break;	
					default:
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
				// The button toggles. While it reads 搜索 it opens the search dialog. Otherwise it
				// is in the show-all state that Page_Load set, so a click restores its caption and
				// reloads everything.
				if(btnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"summary_search_dialog.aspx",235,120,"summary_top");
				}
				else
				{
					btnSearch.Text="搜索";
					btnSearch.ImageUrl="../../images/search.png";
					//显示全部
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].summary_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnFilter=ReturnItem("btnFilter",Toolbar1);
				if(btnFilter.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"summary_filter_dialog.aspx",355,285,"summary_top");
				}
				else
				{
					btnFilter.Text="筛选";
					btnFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].summary_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"summary_add_dialog.aspx",300,320,"parent.frames[\"frame_main\"].summary_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"summary_edit_dialog.aspx",300,320,"parent.frames[\"frame_main\"].summary_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The selection is stored in EventArg because the confirm reloads this page and
				// Delete then reads it from the session. This relies on Page_Load enabling the
				// delete button only when a selection exists. The message number differs for one
				// key and for several.
				string[] strArray=(string[])Session["DataGridSelection"];
				Session.Add("EventArg",strArray);
				if(strArray.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1008),"parent.frames[\"frame_top\"].summary_top","summary_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1009),"parent.frames[\"frame_top\"].summary_top","summary_top.aspx?Event=Delete");	
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnSetup")
			{			
				JSUtil.OpenDialog(this,"summary_setup_dialog.aspx",370,285,"parent.frames[\"frame_main\"].summary_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].summary_main");
			}
            else if (sender.ToString() == "ToolbarButton - btnPrint")
            {
                Session.Add("Event", "Print");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].summary_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//如果帮助存在
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\FinanceInfo\\summary.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/FinanceInfo/summary.htm",400);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/FinanceInfo/summary.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/summary.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}
		
		/// <summary>
		/// Scans bar for an item with ID st. When none matches, the first item comes back, so a
		/// caller always gets a button. Items are returned from Toolbar1, and every call here
		/// passes Toolbar1 as bar.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st,Microsoft.Web.UI.WebControls.Toolbar bar)
		{
			for(int i=0;i<bar.Items.Count;i++)
			if(bar.Items[i].ID==st)
			{
				return (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[i];
			}
			return (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[0];
		}//end func

	}
}
