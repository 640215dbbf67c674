/*
 * Runs the toolbar frame of the die-number screen and turns button clicks and session state into
 * commands for the main grid frame. Each button either opens a dialog, or writes Session["Event"]
 * (and EventArg) and submits the dieid_main form, whose Page_Load runs the command. On each load,
 * Page_Load here re-reads ClickTree and DataGridSelection to enable or disable Add, Edit and
 * Delete. Search and Filter toggle between their own caption and "全部"; clicking in the "全部" state
 * issues ShowDie to restore the full list. Delete goes through a confirm that reloads this page
 * with Event=Delete, which forwards the command to the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieid_top 的摘要说明。
	/// </summary>
	public class dieid_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				this.Response.End();
				return ;
			}

			string szDialogSize;
			// The menu's dialog size is maximised only when it has exactly three comma-separated
			// parts and the third is "max". For example, "800,600,max" gives width 800, height 600
			// and left/top -1. A non-numeric width or height is ignored and keeps the control's
			// current value.
			if ( Session["nMenuNO"] != null )
			{
				szDialogSize = DBUtil.GetMenuDialogSize( Session["nMenuNO"].ToString() );
				if ( szDialogSize != null )
				{
					string[] arrDialogSize = szDialogSize.Split( new char[]{','} );
					if ( arrDialogSize.GetUpperBound(0) == 2 && arrDialogSize[2].ToLower() == "max" )
					{
						DialogDblMaxMin1.IsDialogMax = true;
						DialogDblMaxMin1.DialogLeft = -1;
						DialogDblMaxMin1.DialogTop = -1;
						try
						{
							DialogDblMaxMin1.DialogWidth = int.Parse( arrDialogSize[0] );
						}
						catch{}
						try
						{
							DialogDblMaxMin1.DialogHeight = int.Parse( arrDialogSize[1] );
						}
						catch{}
					}
				}
			}	

			//根据情况对工具栏上的按钮进行了一些操作.
			if(Session["ClickTree"]==null) //鼠标按下树节点
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
			else 
			{
				// ClickTree is one-shot: Add is enabled, Edit and Delete are disabled, and the
				// flag is removed.
				if(Session["ClickTree"].ToString() == "true")
				{
					UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
					Session.Remove("ClickTree");
				}
			}

			// A selection of "D01" splits to upper bound 0, which allows Edit and Delete.
			// "D01,D07" gives upper bound 1, which allows Delete only.
			if(Session["DataGridSelection"] == null) //鼠标按下DataGrid中的行 
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else
			{
				string[] arrTemp = Session["DataGridSelection"].ToString().Split( new char[]{','} );
				if(arrTemp.GetUpperBound(0)==0) //如果选中的只有一条记录
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
				else if(arrTemp.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
			}

			// This block runs after the checks above, so on a first load all three buttons end up
			// disabled whatever is in session.
			if(!IsPostBack) //如果该页面第一次被加载
			{
				UIUtil.AdjustToolbar( Toolbar1, Session["uid"].ToString(), "373" );

				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			// The Event arrives here from the Delete confirm and is copied into session. The form
			// action is reset to the bare page so the next post-back does not carry Event=Delete
			// again.
			if( Request.QueryString["Event"] != null )
			{
				Session.Add( "Event", Request.QueryString["Event"] );
				JSUtil.ExecuteBlock( this, "dieid_top.action=\"dieid_top.aspx\"" );
			}

			//Session["Event"]非空时才有如下执行操作
			if( (Session["Event"]  == null ) == false )
			{
				ToolbarButton toolbarbutton;

				// Session["Event"] is not cleared here; the main frame clears it after acting.
				// Search and Filter set DieID to "" so that a later ShowDie lists every category.
				switch( Session["Event"].ToString() )
				{
					case "Delete":  //删除功能
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
						break;

					case "Search":   //搜索功能
						toolbarbutton = UIUtil.GetToolbarButtonByID( Toolbar1, "btnSearch" );
						toolbarbutton.Text = "全部";
						toolbarbutton.ImageUrl = "../../images/all.png";
						Session["DieID"] = "";
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
						break;					
				
					case "Filter":  //筛选功能
						toolbarbutton = UIUtil.GetToolbarButtonByID( Toolbar1, "btnFilter" );
						toolbarbutton.Text = "全部";
						toolbarbutton.ImageUrl = "../../images/all.png";					
						Session["DieID"] = "";
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
						break;
				}					
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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
		
		//元素工具栏上的某个元素被点中
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The clicked button is recognised by matching sender.ToString() against
			// "ToolbarButton - " plus its ID.
			string[] arrTemp;
			ToolbarButton toolbarbutton;

			if(sender.ToString()=="ToolbarButton - btnSearch") //"搜索"功能
			{
				toolbarbutton = UIUtil.GetToolbarButtonByID( Toolbar1, "btnSearch" );
				// The caption holds the toggle state: "搜索" opens the dialog, while any other
				// caption resets to "搜索" and relists all rows.
				if ( toolbarbutton.Text == "搜索" )
				{	
					JSUtil.OpenDialog( this, "dieid_search_dialog.aspx", 240, 105,
						"dieid_top"  );
				}
				else
				{
					toolbarbutton.Text = "搜索";
					toolbarbutton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowDie");
					JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
				}
			}
			else if( sender.ToString() == "ToolbarButton - btnFilter") //"过滤"功能
				{
					toolbarbutton = toolbarbutton = UIUtil.GetToolbarButtonByID( Toolbar1, "btnFilter" );
					if ( toolbarbutton.Text == "筛选" )
						JSUtil.OpenDialog( this, "dieid_filter_dialog.aspx", 375, 295,
							"dieid_top" );
					else
					{
						toolbarbutton.Text = "筛选";
						toolbarbutton.ImageUrl = "../../images/filter.png";
						Session.Add("Event","ShowDie");
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
					}
				}
			else if( sender.ToString() == "ToolbarButton - btnExit") //"退出"功能
				{
					// Removing DieID makes the next entry into the main page start again as
					// "firstload".
					Session.Remove("DieID");
					JSUtil.CloseWindow(this);
				}
			else if( sender.ToString() == "ToolbarButton - btnAdd" ) //"增加"功能
				JSUtil.OpenDialog( this, "dieid_add_dialog.aspx", 265, 260,
					 "parent.frames[\"frame_main\"].dieid_main" );
			else if( sender.ToString() == "ToolbarButton - btnEdit" ) //"修改"功能
				JSUtil.OpenDialog( this, "dieid_edit_dialog.aspx", 265, 260,
					"parent.frames[\"frame_main\"].dieid_main" );
			else if( sender.ToString() == "ToolbarButton - btnDelete" )  //"删除"功能
				{					
					// Relies on DataGridSelection being set, which holds whenever Delete is
					// enabled. The split keys become the EventArg array that DeleteDieinfo
					// receives.
					arrTemp = Session["DataGridSelection"].ToString().Split( new char[]{','} );
					Session.Add("EventArg",arrTemp);

					if(arrTemp.GetUpperBound(0) == 0) //如果只选中了一行
						JSUtil.Confirm(this,"您确认要删除这条记录吗？","parent.frames[\"frame_top\"].dieid_top",
							"dieid_top.aspx?Event=Delete");
					else  //如果选中的有多行
						JSUtil.Confirm(this,"您确认要批量删除记录吗？","parent.frames[\"frame_top\"].dieid_top",
							"dieid_top.aspx?Event=Delete");
				}
			else if( sender.ToString() == "ToolbarButton - btnHelp") //"帮助"功能
				{
					// The help lookup tries the static page under /help first, then a database
					// help entry, and otherwise shows a stored message.
					if ( System.IO.File.Exists( Server.MapPath( Request.ApplicationPath ) + 
						"\\help\\BaseInfo\\EquipmentInfo\\dieid.htm"	) )
						JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + 
							"/help/BaseInfo/EquipmentInfo/dieid.htm", 250  );
					else
					{
						if ( DBUtil.IsHelpExists( "BaseInfo/EquipmentInfo/dieid.aspx" ) )
							JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + 
								"/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/dieid.aspx", 250  );
						else
							JSUtil.Alert( this, new ZenberiaDataBase().Info( 1400 ) );
					}					 
				}
			else if( sender.ToString() == "ToolbarButton - btnOutput") //"输出"功能
				{
					Session.Add( "Event", "Output" );
					JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
				}
			else if( sender.ToString() == "ToolbarButton - btnPrint") //"打印"功能
				{
					Session.Add( "Event", "Print" );
					JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );					
				}
			
		}
	}
}
