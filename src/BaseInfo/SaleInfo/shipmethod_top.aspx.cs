/*
 * Toolbar frame that drives the shipping-method grid in frame_main. Page_Load sets the buttons
 * according to Session["DataGridSelection"], which the grid frame writes, and then handles an
 * Event arriving in the query string or the session. Toolbar1_ButtonClick turns clicks into
 * dialogs or Session["Event"] values, then submits shipmethod_main's form so the grid frame
 * carries out the action. Deletion takes two requests: the button stores the selected keys in
 * EventArg and shows a confirm that posts back with ?Event=Delete. Load then deletes those keys,
 * sets Event to ShowAll and refreshes the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// 发运方式右下框架
	/// </summary>
	public class shipmethod_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Provides the numbered message texts used in confirms and alerts.
		/// </summary>
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();

		
		private void Delete(string[] KeyWords)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			for (int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				myCommand.CommandText=" delete "+
					" from 基础信息_发运方式 "+
					" where 发运编号=@KeyWord";
				myCommand.Parameters.Clear();
				myCommand.Parameters.Add("@KeyWord",SqlDbType.NVarChar).Value=KeyWords[i];
				try
				{
					myCommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,37,null,"发运方式删除成功！");
				}
				catch (Exception e)
				{
					JSUtil.Alert(this, "删除发运方式"+KeyWords[i]+"出错！" + e.Message);
				}
			}
			sqlConnection1.Close();	
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"37");
				if (Session["nMenuNO"]!=null)
				{
					// Only a size with three parts and "max" last is used. "800,600,max" maximises
					// the dialog at -1,-1 with width 800 and height 600. A number that cannot be
					// parsed keeps the control's existing value, and a two-part size is ignored.
					string sDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (sDialogSize!=null)
					{
						string[] DialogSizeSplit=sDialogSize.Split(',');
						if (DialogSizeSplit.GetUpperBound(0)==2 && DialogSizeSplit[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=System.Int32.Parse(DialogSizeSplit[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=System.Int32.Parse(DialogSizeSplit[1]);
							}
							catch
							{
							}
						}
					}
				}
			}
			
			
			// With no selection, the button reads 增加 and Edit and Delete are disabled. With one
			// key (split upper bound 0), 增加 becomes 复制 and both are enabled. With several keys,
			// e.g. "01,03" with upper bound 1, only Delete is enabled.
			if (Session["DataGridSelection"]==null)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				string[] DataGridSelectionSplit=Session["DataGridSelection"].ToString().Split(',');
				if (DataGridSelectionSplit.GetUpperBound(0)==0)
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}
				else if (DataGridSelectionSplit.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}


			// The first request always starts in the no-selection state, whatever the session
			// holds.
			if (!IsPostBack)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}

			// An Event in the query string (the confirmed Delete) moves into the session, and the
			// form action is reset to the plain URL so later posts do not carry ?Event=Delete
			// again.
			if (Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"shipmethod_top.action=\"shipmethod_top.aspx\"");
			}


			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					// Search and Filter turn their button into 全部, so the next click restores the
					// full list. The grid frame is then submitted to run the query.
					case "Search":
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
						break;
					
					case "Filter":
						ToolbarButton btnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btnFilter.Text="全部";
						btnFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
						break;
					
					case "Delete":
						// EventArg holds the string[] that the Delete button stored. Event becomes
						// ShowAll so the grid frame reloads without the deleted rows.
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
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
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load+=new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are identified by comparing sender.ToString() with "ToolbarButton - " plus the
		/// button ID. Each branch returns.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (btnSearch==null)
					return;
				
				// The text acts as the state: 搜索 opens the search dialog and resubmits this frame,
				// while any other text (全部) restores the button and asks the grid for every row.
				if (btnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"salefee_search_dialog.aspx",210,160,"shipmethod_top");
					JSUtil.SubmitForm(this,"shipmethod_top");
				}
				else
				{
					btnSearch.Text="搜索";
					btnSearch.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (btnFilter==null)
					return;

				if (btnFilter.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"shipmethod_filter_dialog.aspx",380,285,"shipmethod_top");
					JSUtil.SubmitForm(this,"shipmethod_top");
				}
				else
				{
					btnFilter.Text="筛选";
					btnFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				}
				return;
			}
			

			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The Copy flag is set only when exactly one row is selected, before the add
				// dialog opens.
				if (Session["DataGridSelection"]!=null)
				{
					string[] DataGridSelectionSplit=Session["DataGridSelection"].ToString().Split(',');
					if (DataGridSelectionSplit.GetUpperBound(0)==0)
					{
						Session.Add("Copy","Copping");
					}
				}
				JSUtil.OpenDialog(this,"shipmethod_add_dialog.aspx",280,165,"parent.frames[\"frame_main\"].shipmethod_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"shipmethod_edit_dialog.aspx",280,165,"parent.frames[\"frame_main\"].shipmethod_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				// This relies on DataGridSelection being set, which holds while Delete is enabled.
				// Message 1129 is used for one key and 1130 for several.
				string[] KeyWords=Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg",KeyWords);
				if (KeyWords.GetUpperBound(0)==0)
				{	
					JSUtil.Confirm(this,hexiedb.Info(1129),"parent.frames[\"frame_top\"].shipmethod_top","shipmethod_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1130),"parent.frames[\"frame_top\"].shipmethod_top","shipmethod_top.aspx?Event=Delete");
				}
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"salefee_setup_dialog.aspx",368,280,"parent.frames[\"frame_main\"].shipmethod_main");
				return;
			}

			// Output and Print only set Event, and the grid frame does the work.
			if (sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks first for a static help file under the application's help folder, then for
				// a help entry known to the database, and otherwise shows message 1400.
				string pathHelp=Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\SaleInfo\\shipmethod.htm";
				if (System.IO.File.Exists(pathHelp))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/SaleInfo/shipmethod.htm",250);
					return;
				}

				if (DBUtil.IsHelpExists("BaseInfo/SaleInfo/shipmethod.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=BaseInfo/SaleInfo/shipmethod.aspx",250);
					return;
				}

				JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
				return;
			}
		}

	}
}
