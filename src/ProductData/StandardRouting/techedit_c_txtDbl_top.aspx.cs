/*
 * Toolbar frame that drives the main frame. Search and Filter open dialogs that set
 * Session["xEvent"]. When this page reloads with Search or Filter pending, it changes the matching
 * button caption to 全部 and resubmits the main frame, which runs and clears the event. Clicking the
 * button again sets "ShowAll", resubmits the main frame and restores the caption. The button
 * caption is the only record of whether a search or filter is active.
 */
using System;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_c_txtDbl_top1 的摘要说明。
	/// </summary>
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	public class techedit_c_txtDbl_top1 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}

			// xEvent is not cleared here; the main frame clears it after handling, so this page
			// must resubmit the main frame before then.
			if(Session["xEvent"]!=null)   //将搜索和筛选按钮变为全部
			{
				switch(Session["xEvent"].ToString())
				{
					case "Search":
					{
						ToolbarButton  tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(tb==null)
							return ;
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_c_txtDbl_main");

						return;
					}
					case "Filter":
					{
						ToolbarButton  tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if(tb==null)
							return ;
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_c_txtDbl_main");
						return;
					}
					default:break;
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")      //退出
			{
			 	JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")     //搜索
			{
					ToolbarButton  tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					// The caption tells whether to open the dialog or to cancel an active search.
					if(tb.Text=="搜索")
					{
						JSUtil.OpenDialog(this,"user_search_dialog.aspx",300,200,"techedit_c_txtDbl_top");

					}
					else
					{
					 	tb.Text="搜索";
						tb.ImageUrl="../../images/search.png";

						// ShowAll makes the main frame list every row with the current fields and
						// order.
						Session.Add("xEvent","ShowAll");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_c_txtDbl_main");
					}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")      //筛选
			{
				ToolbarButton  tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// Same caption toggle as Search, using the filter dialog instead.
				if(tb.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"techedit_c_txtDbl_filter_dialog.aspx",500,400,"techedit_c_txtDbl_top");
				}
				else
				{
					tb.Text="筛选";
					tb.ImageUrl="../../images/filter.png";
			
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_c_txtDbl_main");
				}
				
			}
		}
	}
}
