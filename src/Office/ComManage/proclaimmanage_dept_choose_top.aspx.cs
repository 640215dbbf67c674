/*
 * Toolbar frame for the department picker. Each load enables the OK button only while
 * Session["thingNumber"] holds a selection. After a "Search" event, it turns the search button
 * into a show-all button and resubmits the main frame. Cancel closes the window, and OK sets
 * returnValue to "SubmitForm" and closes it. Search opens the search dialog, or, when results are
 * already shown, restores the button and posts "ShowAll" to the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// proclaimmanage_dept_choose_top 的摘要说明。
	/// </summary>
	public class proclaimmanage_dept_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(Session["thingNumber"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			
			if(Session["Event"]!=null)
			{
				ToolbarButton tlbButton;
				
				switch(Session["Event"].ToString())
				{
					case "Search":
						tlbButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						// Without a btnSearch button there is nothing to relabel, so the main
						// frame is not resubmitted.
						if(tlbButton==null)
						{
							return;
						}
						tlbButton.Text="全部";
						tlbButton.ImageUrl="../../images/all.png";
						// This frame leaves Session["Event"] set. The main frame's reload runs the
						// search and clears the event.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].proclaimmanage_dept_choose_main");
						break;
					default:
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		#region Toolbar按纽的功能
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
            
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			ToolbarButton tlbButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				// A caption of "搜索" means the full list is shown, so the click opens the search
				// dialog. Otherwise search results are shown, and the click restores the full
				// list.
				if(tlbButton.Text=="搜索")
				{
				    JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"proclaimmanage_dept_choose_top");
					return;
				}
				else
				{
					tlbButton.Text="搜索";
					tlbButton.ImageUrl="../../images/search.png";
					// Session.Add replaces any existing "Event" value, so the main frame's next
					// load sees "ShowAll".
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].proclaimmanage_dept_choose_main");
				}
			}
		}
		#endregion
	}
}
