/*
 * Runs the toolbar frame of the sales-order close screen and hands work to the other frames
 * through session keys. Toolbar clicks open dialogs, ask for confirmation, or set a session key
 * and submit the close_left or close_below frame. On later requests Page_Load reacts to these
 * session keys: it enables or disables the Close and CloseRow buttons and turns a confirmed Event
 * into CloseSaleOrder or CloseSaleOrderRow. Several keys are removed as soon as they are read, so
 * each of those is acted on once.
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
using System.IO;
using System.Drawing.Printing;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// close_top 的摘要说明。
	/// </summary>
	public class close_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// The checks run in a fixed order and several return early, so only the first matching key
		/// is handled in a request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( (Session["uid"]==null)||(Session["uid"].ToString()=="") )
			{
				Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// On first load the toolbar is adjusted for the user, and both close buttons start
			// disabled until a session key enables them.
			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"275");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnClose",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCloseRow",false);
			}

			if(Session["tblShowFilter"]!=null)
			{
				// The filter table is handed over as tblShowBom before the filter dialog opens,
				// and the request stops here.
				System.Data.DataTable theDataTable =(System.Data.DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",theDataTable);
				Session.Remove("tblShowFilter");
				JSUtil.OpenDialog(this,"close_filter_dialog.aspx",380,285,"close_top");
				JSUtil.SubmitForm(this,"close_top");
				return;
			}

			if (Request.QueryString["Event"] != null)
			{
				// A confirmed Close or CloseRow arrives as a query string. It is copied into the
				// session, and the form action is reset to the bare page so later submits don't
				// send it again.
				Session.Add("Event",(string)Request.QueryString["Event"]);
				JSUtil.ExecuteStartup(this,"close_top.action=\"close_top.aspx\"");
			}

			if(Session["strEnableButton"]!=null)
			{
				// This key is removed as it is read; it turns on btnClose, and the request stops
				// here.
				Session.Remove("strEnableButton");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnClose",true);
				return;
			}
			
			if(Session["strSelectRow"]!=null)
			{
				// Same pattern for the row button: the key is removed, btnCloseRow is enabled, and
				// the request stops.
				Session.Remove("strSelectRow");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCloseRow",true);
				return;
			}

			if(Session["Event"]!=null)
			{
				if(Session["Event"].ToString()=="Close")
				{
					// Event is replaced by CloseSaleOrder=yes before the left frame's form is
					// submitted.
					Session.Remove("Event");
					Session.Add("CloseSaleOrder","yes");
					JSUtil.SubmitForm(this," parent.frames[\"frame_left\"].close_left");
				}
				else if(Session["Event"].ToString()=="CloseRow")
				{
					Session.Remove("Event");
					// Event is replaced by CloseSaleOrderRow=yes, and the lower frame's form is
					// submitted instead.
					Session.Add("CloseSaleOrderRow","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].close_below");
				}
				else if(Session["Event"].ToString()=="Search")
				{
					// While a search is active the button reads 全部 with all.png. Unlike the close
					// branches, these branches leave Event in the session.
					ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					theButton.Text="全部";
					theButton.ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].close_left");
				}
				else if(Session["Event"].ToString()=="Filter")
				{
					ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					theButton.Text="全部";
					theButton.ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].close_left");
				}
			}
			else
			{
				// With no Event pending, a success key turns its close button off again; only one
				// of the two is handled per request.
				if(Session["CloseSuccess"]!=null)
				{
					Session.Remove("CloseSuccess");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnClose",false);
				}
				else if(Session["CloseRowSuccess"]!=null)
				{
					Session.Remove("CloseRowSuccess");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCloseRow",false);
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by sender.ToString(), compared against "ToolbarButton - "
		/// followed by the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(theButton ==null)
				{
					return;
				}
				// The button text holds the toggle state. 搜索 opens the search dialog; any other
				// text resets the button to 搜索 and sets Event=ShowAll for the left frame.
				if(theButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"close_top");
					JSUtil.SubmitForm(this,"close_top");
				}
				else
				{
					theButton.Text="搜索";
					theButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].close_left");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(theButton ==null)
				{
					return;
				}
				// Same toggle as search: 筛选 sets strFilter and submits the left frame; any other
				// text resets the button and sets Event=ShowAll.
				if(theButton.Text=="筛选")
				{
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].close_left");
				}
				else
				{
					theButton.Text="筛选";
					theButton.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].close_left");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClose")
			{
				// The confirm is given this frame and a URL carrying Event=Close. Page_Load copies
				// that query-string value into the session.
				JSUtil.Confirm(this," 确定要关闭此销售订单吗? "," parent.frames[\"frame_top\"].close_top","close_top.aspx?Event=Close");
			}
			else if(sender.ToString()=="ToolbarButton - btnCloseRow")
			{
				JSUtil.Confirm(this," 确定要关闭此销售订单记录行吗? "," parent.frames[\"frame_top\"].close_top","close_top.aspx?Event=CloseRow");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static file, then as help stored in the database.
				// If neither exists, a message from ZenberiaDataBase().Info is shown.
				if(File.Exists(Server.MapPath(@"\brametra") + @"\help\SalesOrder\Order\close.htm" ))
				{
					JSUtil.OpenIEWindowRight(this,@"../../help/SalesOrder/Order/close.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Order/close.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,@"../../CommonPage/help.aspx?FileName=SalesOrder/Order/close.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}

			}
		}
	}
}
