/*
 * A toolbar frame for the cost log view. It holds a start and end date range and drives the main
 * frame: each action writes an Event (and often a TimeArg date condition) into the session, then
 * submits parent.frames["frame_main"].costlog_main. Dates are picked in two round trips. First a
 * request marked StartTime or EndTime opens DateTime_dialog.aspx; a later request copies
 * Session["DateTime"] into the textbox. A hidden DateTime field, re-emitted in PreRender, carries
 * the marker between those requests. Search, Filter and Find use their button label as toggle
 * state: the label switches to 全部 while a result is applied and back to its own label on reset.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// Summary description for costlog_top.
	/// </summary>
	public class costlog_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		protected brametra.CustomControl.DialogDblMaxMin	DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( !IsPostBack )
			{
				// Double-click handlers are added on the first load; further ones are added on
				// every request further down.
				txtStart.Attributes.Add("OnDblclick", "txtIDStart_OnDblClick();");
				txtEnd.Attributes.Add("OnDblclick", "txtIDEnd_OnDblClick();");
				// The user id and "376" are passed to UIUtil.AdjustToolbar as they stand.
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "376");

				if ( Session["nMenuNO"] != null )
				{
					// The menu's dialog size is expected as three comma-separated parts: width,
					// height and a mode. Only the mode "max", in any case, changes the dialog
					// control. For example, "800,600,MAX" sets width 800, height 600, and left and
					// top -1. A part that fails to parse is skipped by its empty catch, and that
					// property keeps its earlier value.
					string strSize = DBUtil.GetMenuDialogSize( Session["nMenuNO"].ToString() );
					if ( strSize != null )
					{
						string[] strInfo = strSize.Split(',');
						// An upper bound of 2 means exactly three parts.
						if ( strInfo.GetUpperBound( 0 ) == 2 )
						{
							if ( strInfo[2].ToLower() == "max" )
							{
								this.DialogDblMaxMin1.IsDialogMax = true;
								this.DialogDblMaxMin1.DialogLeft = -1;
								this.DialogDblMaxMin1.DialogTop = -1;
								try{this.DialogDblMaxMin1.DialogWidth = int.Parse(strInfo[0]);}catch{}
								try{this.DialogDblMaxMin1.DialogHeight= int.Parse(strInfo[1]);}catch{}
							}
						}
					}
				}
			}

			txtStart.Attributes.Add("OnDblClick", "StartTime();");
			txtEnd.Attributes.Add("OnDblClick", "EndTime();");
	

			// An Event passed on the query string is copied into the session so that the switch
			// below can act on it.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"costlog_top.action=\"costlog_top.aspx\"");
			}


			// When a date has been picked and the request marks StartTime, the date goes into
			// txtStart and the session copy is removed. The client script then resets the hidden
			// marker to "null" so that the next postback does not apply the date again.
			if (Session["DateTime"] != null)
			{
				if (Request["DateTime"] != null && Request["DateTime"] == "StartTime")
				{
					txtStart.Text = Session["DateTime"].ToString();
					Session.Remove("DateTime");

					JSUtil.ExecuteStartup(this, "document.all.DateTime.value = \"null\"");
				}
			}
			else if( Request["DateTime"] != null && Request["DateTime"] == "StartTime" )
			{
				// With no date picked yet, the picker dialog opens, and the return skips the Event
				// handling below for this request.
				JSUtil.OpenDialog(this, "DateTime_dialog.aspx", 350, 300, "costlog_top");
				return;
			}


			if (Session["DateTime"] != null)
			{
				if (Request["DateTime"] != null && Request["DateTime"] == "EndTime")
				{
					txtEnd.Text = Session["DateTime"].ToString();
					Session.Remove("DateTime");

					JSUtil.ExecuteStartup(this, "document.all.DateTime.value = \"null\"");
				}
			}
			else if( Request["DateTime"] != null && Request["DateTime"] == "EndTime" )
			{
				JSUtil.OpenDialog(this, "DateTime_dialog.aspx", 350, 300, "costlog_top");
				return;
			}


			// Dialogs set Event to "Search" or "Filter" before this frame reloads. The matching
			// button's label turns to 全部, so that its next click resets the view, and the main
			// frame is resubmitted.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton btnSearch	=	ReturnItem("btnSearch",Toolbar1);
						((ToolbarLabel)btnSearch).Text="全部";
						((ToolbarLabel)btnSearch).ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
						break;
					}
					case "Filter":
					{
						ToolbarButton btnFilter	=	ReturnItem("btnFilter",Toolbar1);
						((ToolbarLabel)btnFilter).Text="全部";
						((ToolbarLabel)btnFilter).ImageUrl="../../images/all.png";
					  
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
						break;
					}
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
			// base.OnInit raises Init, so InitializeComponent must run first for costlog_top_Init
			// to be called.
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
			this.Init += new System.EventHandler(this.costlog_top_Init);
			this.PreRender += new System.EventHandler(this.costlog_top_PreRender);
		}
		#endregion

		/// <summary>
		/// A linear search by item ID. When no item matches, the first toolbar item is returned, so
		/// an ID that is not found acts on the first button.
		/// </summary>
		protected ToolbarButton  ReturnItem(string st,Toolbar bar)
		{
			int i;
			for(i=0;i<bar.Items.Count;i++)
			{
				if(bar.Items[i].ID==st)
				{
					return (ToolbarButton)Toolbar1.Items[i];
				}
			}
			return (ToolbarButton)Toolbar1.Items[0];
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch=ReturnItem("btnSearch",Toolbar1);
				// The label "搜索" means no search is active: the date condition is stored and the
				// search dialog opens. Any other label resets the button and shows all rows within
				// the date range.
				if(((ToolbarLabel)btnSearch).Text=="搜索")
				{
					Session.Add("TimeArg",Condition());
					JSUtil.OpenDialog(this,"costlog_search_dialog.aspx",260,180,"costlog_top");	
				}
				else
				{
					((ToolbarLabel)btnSearch).Text="搜索";
					((ToolbarLabel)btnSearch).ImageUrl="../../images/search.png";

					Session.Add("Event","ShowAll");
					Session.Add("TimeArg",Condition());

					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter=ReturnItem("btnFilter",Toolbar1);
				if(((ToolbarLabel)btnFilter).Text=="筛选")
				{
					Session.Add("TimeArg",Condition());
					JSUtil.OpenDialog(this,"costlog_filter_dialog.aspx",380,310,"costlog_top");
				}
				else
				{
					((ToolbarLabel)btnFilter).Text="筛选";
					((ToolbarLabel)btnFilter).ImageUrl="../../images/filter.png";

					Session.Add("Event","ShowAll");
					Session.Add("TimeArg",Condition());
					
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
				}
			}
			// The first click applies the date range at once as "FindAll". The second click clears
			// both dates, so Condition() returns null and TimeArg holds null for "ShowAll".
			if (sender.ToString()=="ToolbarButton - btnFind")
			{
				ToolbarButton btnFind	=	ReturnItem("btnFind",Toolbar1);
				if(((ToolbarLabel)btnFind).Text=="查询")
				{
					Session.Add("Event","FindAll");
					Session.Add("TimeArg",Condition());
					
					btnFind					=	ReturnItem("btnFind",Toolbar1);
					((ToolbarLabel)btnFind).Text		=	"全部";
					((ToolbarLabel)btnFind).ImageUrl	=	"../../images/all.png";

					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
				}
				else
				{
					((ToolbarLabel)btnFind).Text		=	"查询";
					((ToolbarLabel)btnFind).ImageUrl	=	"../../images/query.png";
					txtStart.Text=null;
					txtEnd.Text=null;
					Session.Add("Event","ShowAll");
					Session.Add("TimeArg",Condition());

					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				// The setup dialog reports back to the main frame, not to this toolbar frame.
				JSUtil.OpenDialog(this,"costlog_setup_dialog.aspx",380,310,"parent.frames[\"frame_main\"].costlog_main");
			}
			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
			}
			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costlog_main");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the application path, then a
				// help page registered in the database, then an alert.
				if ( File.Exists( Server.MapPath( Request.ApplicationPath ) + @"\help\ProductData\StandardCost\costlog.htm" ) )
				{
					JSUtil.OpenIEWindowRight( this, @"../../help/ProductData/StandardCost/costlog.htm", 400 );
					return;
				}
				else if ( DBUtil.IsHelpExists( "ProductData/StandardCost/costlog.aspx" ) )
				{
					JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=ProductData/StandardCost/costlog.aspx", 250 );
					return;
				}
				else
				{
					JSUtil.Alert(this, "帮助不存在！");
				}
			}
		}

		/// <summary>
		/// Builds a condition on C.日志时间 from the two textboxes. The start date is padded with
		/// 00:00:00 and the end date with 23:59:59, so both end days are included. For example, a
		/// start of X and an empty end give "C.日志时间 &gt;= 'X 00:00:00'". Two filled dates are
		/// joined with " and ", and two empty ones give null.
		/// </summary>
		protected string Condition()
		{
			string strStart =null;
			string strEnd	=null;
			if(txtStart.Text!=null && txtStart.Text!="")
			{
				// Single quotes are doubled so that the typed text stays inside the SQL string
				// literal.
				strStart="C.日志时间 >= '" + txtStart.Text.Trim().Replace("'","''") + " 00:00:00'";
			}
			if(txtEnd.Text!=null &&txtEnd.Text!="")
			{
				strEnd="C.日志时间 <= '" + txtEnd.Text.Trim().Replace("'","''") + " 23:59:59'";
			}
			if(strStart!=null &&strEnd!=null)
			{
				return strStart+" and "+strEnd;
			}
			else if(strStart!=null &&strEnd==null)
			{
				return strStart;
			}
			else if(strStart==null&&strEnd!=null)
			{
				return strEnd;
			}
			else
			{
				return null;
			}
		}

		private void costlog_top_PreRender(object sender, System.EventArgs e)
		{
			// The incoming DateTime marker is echoed back as a hidden field, so the next postback
			// still knows which date box is being picked.
			RegisterHiddenField( "DateTime", Request["DateTime"] );
		}

		private void costlog_top_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// On first load, a picked date left over from earlier use is cleared so that it
				// cannot fill a box unasked.
				this.Session.Remove( "DateTime" );
			}
		}
	}
}
