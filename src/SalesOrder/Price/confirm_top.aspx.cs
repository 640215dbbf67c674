/*
 * Serves as the toolbar frame that drives confirm_main through Session flags and form submissions
 * to the other frame. It also reacts to flags that confirm_main sets before submitting this frame
 * back. Search and filter each toggle between starting an operation and, once their caption has
 * switched, asking confirm_main to show everything again. Confirm asks the user, then reloads this
 * page with Confirm in the query string; in that same request the flag becomes Session["Confirm"]
 * for confirm_main. The confirm button stays disabled until confirm_main reports a selected row.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		confirm_top 的摘要说明。
	/// </summary>
	public class confirm_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			DataTable tbl=new DataTable();		
			ToolbarButton oToolbarButton;

			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{						
				// AdjustToolbar receives the user and 406, the same number ConfirmQuote logs with,
				// and confirm starts disabled.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"406");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnConfirm",false);
			}
			
			// These flags are checked in a fixed order and each handled branch returns, so one
			// request acts on at most one of them.
			if(Session["tblShowFilter"]!=null )
			{
				tbl=(DataTable) Session["tblShowFilter"];
				// tblShowBom is the key that confirm_filter_frame's Page_Load reads and then
				// removes.
				Session.Add("tblShowBom",tbl);
				Session.Remove("tblShowFilter");
				JSUtil.OpenDialog(this,"confirm_filter_dialog.aspx",380,285,"confirm_top");
				JSUtil.SubmitForm(this,"confirm_top");
				return;
			}
			else if(Session["EnableConfirm"]!=null)
			{
				Session.Remove("EnableConfirm");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnConfirm",true);
				return;
			}
			else if(Session["EnableToolbar_false"]!=null)
			{
				Session.Remove("EnableToolbar_false");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnConfirm",false);
				return;
			}
			
			else if(Request.QueryString["Confirm"]!=null)
			{
				// The flag goes into ViewState and is consumed just below. The startup script
				// points the form's action at confirm_top.aspx, so the next submit carries no
				// query string and does not repeat the confirm.
				ViewState.Add("Confirm","yes");
				JSUtil.ExecuteStartup(this,"confirm_top.action=\"confirm_top.aspx\"");
			}
			
			// Turns the flag into Session Confirm and submits confirm_main, whose Confirm branch
			// updates the selected quote.
			if(ViewState["Confirm"]!=null)
			{
				ViewState.Remove("Confirm");
				Session.Add("Confirm","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
			}
			else if (Session["Event"]!=null)
			{
				// For a pending search or filter, that button's caption becomes 全部 with the all
				// icon, so its next click restores the full list. Event is left in Session for
				// confirm_main to clear.
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						oToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						oToolbarButton.Text="全部";
						oToolbarButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
						break;
					}
					case "Filter":
					{
						oToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						oToolbarButton.Text="全部";
						oToolbarButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
						break;
					}
					default:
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
			this.ID = "confirm_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			if (sender.ToString()=="ToolbarButton - btnExit")//退出
			{		
				JSUtil.CloseParent(this);
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnSearch")//搜索
			{
				// Search, filter and help disable confirm until confirm_main reports a new row
				// selection.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnConfirm",false);
				ToolbarButton oToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (oToolbarButton==null)
					return;
				// The caption acts as state: 搜索 opens the search dialog, and any other caption
				// sends Event ShowAll to confirm_main.
				if (oToolbarButton.Text=="搜索") 
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"confirm_top");
					JSUtil.SubmitForm(this,"confirm_top");
				}
				else
				{
					oToolbarButton.Text="搜索";
					oToolbarButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
				}
				return;

			}
			else if (sender.ToString()=="ToolbarButton - btnFilter")//筛选
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnConfirm",false);
				ToolbarButton oToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (oToolbarButton==null)
					return;
				if (oToolbarButton.Text=="筛选") 
				{
					// The filter dialog is not opened here: strFilter makes confirm_main send its
					// table back through tblShowFilter, and Page_Load then opens the dialog.
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
				}
				else
				{
					oToolbarButton.Text="筛选";
					oToolbarButton.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
				}
				return;
			}	
			else if(sender.ToString()=="ToolbarButton - btnConfirm")//客户确认
			{
				// The prompt targets this frame with Confirm=Yes in the query string, which
				// Page_Load picks up.
				JSUtil.Confirm(this,"确定要确认此报价单吗?","parent.frames[\"frame_top\"].confirm_top","confirm_top.aspx?Confirm=Yes");
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp") //帮助
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnConfirm",false);

				// A static help page under the application's help folder is tried first, then a
				// help entry known to DBUtil, and otherwise the message from Info(1400) is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Price\\confirm.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/confirm.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Price/confirm.aspx"))
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/confirm.aspx",250);
					else
						JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1400));
				}		
				return;
			}	
		}

		
	}
}
