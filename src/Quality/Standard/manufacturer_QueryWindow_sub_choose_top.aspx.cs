/*
 * Toolbar frame of a chooser window. It holds the value that arrives in the SelectionNumber query
 * string and enables 确定 only while a value is held. OK returns that value through
 * Session["manufacturer"]. The Search and Filter buttons either open a dialog or restore the full
 * list; restoring sets Session["Event"] to "ShowAll" and resubmits the form in frame_main. A
 * pending "Search" or "Filter" event switches the matching caption to 全部, so the next click clears
 * the search or filter.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class manufacturer_QueryWindow_sub_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

			// The value goes into ViewState so it outlives the toolbar's own postbacks, and
			// "{*null*}" means the selection was cleared. The form action is then reset to the
			// bare page URL so later postbacks don't resend the old query string and overwrite
			// ViewState.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				ViewState["manufacturer"] = Request.QueryString["SelectionNumber"];
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
					ViewState["manufacturer"]=null; 



				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_QueryWindow_sub_choose_top.action=\"manufacturer_QueryWindow_sub_choose_top.aspx\"");
			}

			if(ViewState["manufacturer"]==null)
			{	
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{	
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			// Session["Event"] is only read here, not cleared. Items[1] and Items[2] are taken by
			// position, so Search and Filter must stay in those toolbar slots.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];
						btnSearch.Text="全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_QueryWindow_sub_choose_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter =  (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
						btnFilter.Text="全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_QueryWindow_sub_choose_main");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(), which must be "ToolbarButton -
		/// " plus the button id. OK copies the held value into Session["manufacturer"] and sets
		/// window.returnValue to "SubmitForm" before closing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session["manufacturer"] = ViewState["manufacturer"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				// The caption doubles as state: 搜索 means no search is active, so the dialog opens;
				// any other caption means results are shown, so the click restores the full list.
				if(btnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"manufacturer_QueryWindow_sub_choose_top");	
				
				}
                else
				{
					btnSearch.Text="搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_QueryWindow_sub_choose_main");
				}
				return;
			}
			Microsoft.Web.UI.WebControls.ToolbarButton btnFilter =  (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				if(btnFilter.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"manufacturer_QueryWindow_sub_choose_Filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].manufacturer_QueryWindow_sub_choose_top");
				}				
				else
				{
					btnFilter.Text="筛选";
					btnFilter.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_QueryWindow_sub_choose_main");
				}
			}
		}
	}
}
