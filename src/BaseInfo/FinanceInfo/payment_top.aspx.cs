/*
 * Runs the toolbar frame of a payment-terms list. It requires a session user id and sizes the
 * page's dialog from menu settings. It enables toolbar buttons according to the grid selection
 * kept in session, and turns button clicks into dialogs, session "Event" values or submits of the
 * payment_main form in frame_main. Deletion takes two requests: the click stores the selected keys
 * in Session["EventArg"] and raises a confirm whose target URL carries Event=Delete. Page_Load
 * then reads that query value, deletes the rows and sets Event to "ShowAll".
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Configuration;
 
namespace brametra.BaseInfo.FinanceInfo
{
	public class payment_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Each page instance builds its own connection from the app setting; only Delete opens and
		/// closes it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath+ "/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"33");
				// Clearing the selection on first load makes the toolbar start in its no-selection
				// state below.
				Session["DataGridSelection"]=null;

				if (Session["nMenuNO"]!=null)
				{
					string strDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strDialogSize!=null)
					{						
						// The menu setting is expected as "width,height,max": an upper bound of 2
						// means exactly three parts. For "800,600,max" the dialog is flagged max
						// with width 800 and height 600. A non-numeric part skips its assignment
						// through the empty catch, and the property keeps its prior value.
						string[] sDialogSize=strDialogSize.Split(',');
						if (sDialogSize.GetUpperBound(0)==2)
						{
							if  (sDialogSize[2].ToLower ()=="max")
							{
								this.DialogDblMaxMin1.IsDialogMax =true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try
								{						
									DialogDblMaxMin1.DialogWidth=int.Parse (sDialogSize[0]);
								}
								catch
								{					
								}

								try
								{						
									DialogDblMaxMin1.DialogHeight=int.Parse (sDialogSize[1]);
								}
								catch
								{					
								}
							}
						}						
					}
				}//Session["nMenuNO"]!=null
			}//if (!IsPostBack)

			// Toolbar rules: with no selection, edit and delete are off and the button reads add.
			// With one key (upper bound 0), edit and delete are on and add becomes copy. With two
			// or more keys, only delete is on. An empty array (upper bound -1) matches no branch.
			if (Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加",@"..\..\images\add.png");
			}
			else
			{
				string[] KeyWords=(string[])Session["DataGridSelection"];
				if (KeyWords.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制",@"..\..\images\copy.png");
				}
				else
				{
					if (KeyWords.GetUpperBound(0)>0)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"修改",false);					
						UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
						UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
						UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加",@"..\..\images\add.png");
					}
				}
			}//Session["DataGridSelection"]==null

			if (Request.QueryString["Event"]!=null)
			{
				// The query value replaces any earlier Event. Resetting the form action to the
				// bare page stops later postbacks from carrying Event=Delete again.
				Session.Add ("Event",Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this, "payment_top.action=\"payment_top.aspx\"");
			}

			// Session["Event"] persists across requests, so it is acted on here until something
			// overwrites it. Values other than these three cases do nothing on this page.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search": //从搜索对话框返回
						// Items[0] is taken to be the search button. Relabeling it to "全部" makes
						// its next click clear the search (see the btnSearch branch).
						Microsoft.Web.UI.WebControls.ToolbarButton myitem=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
						myitem.Text="全部";
						myitem.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton myitem1=ReturnItem("btnFilter",this.Toolbar1);
						myitem1.Text="全部";
						myitem1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");
						break;
					case "Delete":
						// EventArg was stored by the delete button handler. Switching Event to
						// "ShowAll" afterwards keeps the delete from running again on this page
						// and precedes the main form submit.
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");
						break;
				}

			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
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
		/// One command is reused, with its parameters cleared for each key. A failing key raises an
		/// alert and the loop goes on, so for keys {"A","B"} a failure on "A" still attempts "B". A
		/// log entry is written per successful delete.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand mycommand =new SqlCommand();
			mycommand.Connection=sqlConnection1;

			sqlConnection1.Open ();
			for (int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				mycommand.CommandText = "delete from 基础信息_付款条件 where 付款条件编号=@KeyWord";
				mycommand.Parameters.Clear();
				mycommand.Parameters.AddWithValue("@KeyWord",KeyWords[i]);
                try 
				{
					mycommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 33,null, "删除付款条件成功！");
				}
				catch (Exception exp)
				{	
					JSUtil.Alert (this,"删除付款条件"+KeyWords[i]+"出错！"+exp.Message);	
				}				
			}
			sqlConnection1.Close ();
		}

		/// <summary>
		/// Buttons are told apart by sender.ToString() matching "ToolbarButton - &lt;ID&gt;". Each
		/// branch returns, so one click handles one button.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 退出
			if (sender.ToString ()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);			
				return;
			}
			//搜索
			if (sender.ToString ()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton myitem=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];

				// The button text doubles as state. "搜索" means no search is active, so the dialog
				// opens. Any other text means results are filtered, so the click restores the
				// label and asks for all rows.
				if (myitem.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"payment_search_dialog.aspx",235,120,"payment_top");
				}
				else
				{
					myitem.Text="搜索";
					myitem.ImageUrl="../../images/search.png";
					
					Session.Add ("Event","ShowAll");				
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");
				}
		
				return;
			}

			//筛选
			if (sender.ToString ()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton myitem=ReturnItem("btnFilter",this.Toolbar1);
				// Works the same way as search, but finds the button by ID instead of by position.
				if (myitem.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"payment_filter_dialog.aspx",410,325,"payment_top");			
				}
				else
				{
					myitem.Text="筛选";
					myitem.ImageUrl="../../images/filter.png";
					
					Session.Add ("Event","ShowAll");				
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");
				}
				return;
			}

			//增加
			if (sender.ToString ()=="ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"payment_add_dialog.aspx",460,290,"parent.frames[\"frame_main\"].payment_main");
				return;
			}
			//修改
			if (sender.ToString ()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"payment_edit_dialog.aspx",460,290,"parent.frames[\"frame_main\"].payment_main");
				return;
			}

			//删除
			if (sender.ToString ()=="ToolbarButton - btnDelete")
			{				
				// This assumes a selection exists, which holds when delete is enabled only with a
				// selection. Message 1008 is used for one key and 1009 for several.
				string[] KeyWords=(string[])Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);
				if (KeyWords.GetUpperBound (0)==0)
				{
					JSUtil.Confirm (this,hexiedb.Info(1008),"parent.frames[\"frame_top\"].payment_top","payment_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm (this,hexiedb.Info(1009),"parent.frames[\"frame_top\"].payment_top","payment_top.aspx?Event=Delete");
				}
				return;
			}

			//排序
			if (sender.ToString ()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"payment_setup_dialog.aspx",395,290,"parent.frames[\"frame_main\"].payment_main");
				return;
			}

			//导出
			if (sender.ToString ()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");
				return;
			}

			//打印
			if (sender.ToString ()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].payment_main");	
				return;
			}

			//帮助
			if (sender.ToString ()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the application folder, then a
				// help entry registered in the database, and otherwise message 1400.
				if (File.Exists (Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\FinanceInfo\\payment.htm"))
				{
					JSUtil.OpenIEWindowRight (this,"../../help/BaseInfo/FinanceInfo/payment.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("BaseInfo/FinanceInfo/payment.aspx"))
					{
						JSUtil.OpenIEWindowRight (this,Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/payment.aspx",250);
					}
					else
					{
						JSUtil.Alert (this,new ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}
		}

		/// <summary>
		/// Finds the index whose ID equals st in bar and returns the item at that index from
		/// Toolbar1. It falls back to the first item when no ID matches.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st,Microsoft.Web.UI.WebControls.Toolbar bar)
		{
			for(int i=0;i<bar.Items.Count ;i++)
			{
				if(bar.Items[i].ID==st)
				{
					return (Microsoft.Web.UI.WebControls.ToolbarButton )Toolbar1.Items[i];
				}
			}
			return (Microsoft.Web.UI.WebControls.ToolbarButton )Toolbar1.Items[0];
		}
	}
}
