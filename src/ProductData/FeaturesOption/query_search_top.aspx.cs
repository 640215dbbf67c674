/*
 * Top toolbar frame for the feature-option search. After the user logs in, its search button works
 * as a toggle. While it reads "搜索" (search), a click opens search_dialog.aspx. After a search,
 * Page_Load sees Session["Event"] == "Search", relabels the button "全部" (all) and submits the
 * query_search_main form in the frame_main frame. The next click puts the label back, sets Event
 * to "ShowAll" and submits that form again. Session["Event"] is the state this page shares with
 * the dialog and the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// query_search_top 的摘要说明。
	/// </summary>
	public class query_search_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["uid"]==null || (Session["uid"].ToString()=="")) 
			{
				// A missing or empty Session["uid"] sends the visitor to the login page before any
				// toolbar state is read.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (Session["Event"]!=null) 
			{
			
				ToolbarButton btn;
				// Only "Search" has a case here. Any other Event value falls through, and this
				// page leaves it in the session.
				switch (Session["Event"].ToString()) 
				{
					case "Search":	// 搜索。
						// Items[0] is cast to a label, so this code expects the search button to
						// be the first toolbar item.
						btn = (ToolbarButton)Toolbar1.Items[0];
			            ((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl="../../images/all.png";
                        //执行页面查询。
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_search_main");
						break;
				}
			}
		}


		#region 代码生成的窗体设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "check_search_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text sender.ToString() returns, so each button ID must
			// match the ID in these strings exactly.
			if (sender.ToString()=="ToolbarButton - btn_Exit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btn_Search") 
			{

                ToolbarButton btn = (ToolbarButton)Toolbar1.Items[0];
                // The button label holds the toggle state: "搜索" means no search is active, and any
                // other text means results are filtered and the click should show everything
                // again.
                if (((ToolbarLabel)btn).Text == "搜索")
                {
                    //启动查询对话框
                    JSUtil.OpenDialog(this, "search_dialog.aspx", 180, 120, "query_search_top");
                }
                else
                {
                    ((ToolbarLabel)btn).Text = "搜索";
                    ((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_search_main");
                }
				return;
			}

		}

	}
}
