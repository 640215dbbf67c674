/*
 * Runs the toolbar frame above the warehouse list. Its "btnSearch" button switches between two
 * modes: "搜索" opens a search dialog, and "全部" sets Session["Event"] = "ShowAll" and submits the
 * main frame's form so every row is reloaded. When this page loads with Session["Event"] equal to
 * "Search", it switches the button to "全部" and submits the main frame's form. It leaves the key in
 * place; the main frame clears it after running its search.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// storeid_choose_top 的摘要说明。
	/// </summary>
	public class stockid_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                        btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stockid_choose_main");
					}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The handler compares sender's string form with "ToolbarButton - " followed by the
			// button ID to tell the buttons apart.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);		
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton MyToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(MyToolbarButton == null)
					return;				
				// The button text records the mode. "搜索" means the full list is shown; any other
				// text means a search result is on screen.
				if(MyToolbarButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"stockid_choose_top");	
					// After opening the 210 by 160 dialog, this frame's own form is submitted.
					JSUtil.SubmitForm(this,"stockid_choose_top");
				}
				else
				{
					MyToolbarButton.Text = "搜索";
					MyToolbarButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stockid_choose_main");	
				}
			}
		}
	}
}
