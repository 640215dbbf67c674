/*
 * Runs the toolbar frame of the revert screen and steers the other frames through session flags
 * and client script. Page_Load checks the login, sets up the toolbar on first load and reacts to
 * flags left by other pages: a filter table opens the filter dialog, an Event query value is
 * parked in the session, and a row selection enables the revert button. Toolbar1_ButtonClick turns
 * clicks into dialogs, submits of the left frame, or a confirm whose accepted answer reloads this
 * page with Event=RevertRow. The next load turns that answer into the RevertSaleOrderRow flag and
 * submits the lower frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;


namespace brametra.SalesOrder.Order
{
	public class revert_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				// Runs on the first load only; the revert button starts disabled and is enabled
				// later when a row-selection flag arrives.
				UIUtil.AdjustToolbar(this.Toolbar1,Session["uid"].ToString(),"276");

				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRevertRow",false);
			}

			// The filter table is moved under tblShowBom before the dialog opens, and the early
			// return skips all flag handling below on this load.
			if(Session["tblShowFilter"]!=null)
			{
				System.Data.DataTable tblShowFilter=(System.Data.DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",tblShowFilter);
				Session.Remove("tblShowFilter");
				JSUtil.OpenDialog(this,"revert_filter_dialog.aspx",380,285,"revert_top");
				JSUtil.SubmitForm(this,"revert_top");
				return;
			}

			else if (Request.QueryString["Event"]!=null) 
			{
				// Parks the event in the session and resets the form action to the bare page, so
				// the next submit drops the query string and the event is handled from the
				// session.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteStartup(this,"revert_top.action=\"revert_top.aspx\"");
			}

			// Only one branch runs per load: a row selection wins over a pending Event, which wins
			// over the success flag.
			if (Session["strSelectRow"]!=null)
			{
				Session.Remove("strSelectRow");					
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRevertRow",true);
			}
			else if (Session["Event"]!=null) 
			{
				if(Session["Event"].ToString()=="RevertRow")
				{
					// Event is removed before the lower frame is submitted, so the revert request
					// is handed on only once.
					Session.Remove("Event");
					Session.Add("RevertSaleOrderRow","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].revert_below");				    
				}
				//搜索后,搜索按钮的上移及文字的改变由搜索对话框返回revert_top之后改变
				else if(Session["Event"].ToString()=="Search")
				{		
					Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					btn.Text="全部";
					btn.ImageUrl="../../images/all.png";			
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].revert_left");
				}
				else if(Session["Event"].ToString()=="Filter")
				{
					Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					btn.Text="全部";
					btn.ImageUrl="../../images/all.png";

					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].revert_left");
				}
			}
			else if (Session["RevertRowSuccess"] != null)
			{
				Session.Remove("RevertRowSuccess");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRevertRow",false);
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
		/// Identifies the button by the sender's string form, so each literal below must match that
		/// text exactly; an unmatched sender does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
				//搜索和全部
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btn == null)
				{
					return ; 
				}
						
				// The button toggles on its caption: with the search caption it opens the search
				// dialog, otherwise it restores that caption and icon and posts ShowAll to the
				// left frame.
				if(btn.Text=="搜索")
				{					
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"revert_top");
					JSUtil.SubmitForm(this,"revert_top");
				}
				else
				{					
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].revert_left");
				}
			}
				//筛选和全部
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btn == null)
				{
					return ; 
				}
					
				// With the filter caption it only sets strFilter for the left frame; otherwise it
				// restores the caption and asks the left frame for ShowAll.
				if(btn.Text=="筛选")
				{
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].revert_left");
				}
				else
				{						
					btn.Text="筛选";
					btn.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].revert_left");
				}
			}
				//还原此行
			else if(sender.ToString()=="ToolbarButton - btnRevertRow")
			{
				// An accepted confirm reloads this frame with Event=RevertRow, which Page_Load
				// then moves into the session.
				JSUtil.Confirm(this," 确定要还原此销售订单记录行吗? "," parent.frames[\"frame_top\"].revert_top","revert_top.aspx?Event=RevertRow");
			}
				//帮助
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{	
				// Help is sought first as a static file, then through the database check, and
				// message 1400 is shown when neither exists.
				if(File.Exists(Server.MapPath("\\brametra")+"\\help\\SalesOrder\\Order\\revert.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/revert.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Order/revert.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/revert.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			
		}

	}
}
