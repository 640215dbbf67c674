/*
 * Handles the toolbar of the top frame for the getheringterm_choose_main list in frame_main. The
 * search button's text holds its state. On "搜索", a click opens the search dialog and posts this
 * page back. When Page_Load later sees "Search" in Session["Event"], it relabels the button "全部"
 * and submits the list frame. On "全部", a click relabels it "搜索", stores "ShowAll" in
 * Session["Event"] and submits the list frame. Session["Event"] is never cleared by this page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// getheringterm_choose_top 的摘要说明。
	/// </summary>
	public class getheringterm_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户是否有执行该项操作的权限
			//detect user if authorised to perform these operations
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Requests without a non-empty Session uid go to the login page. The redirect ends
				// processing, so the switch below is skipped.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "Search":

                        Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        btnSearch.Text = "全部";
                        btnSearch.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].getheringterm_choose_main");
                        break;
                    default:
                        break;
                }
            }
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.ID = "getheringterm_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
        
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is identified by the sender's ToString text, "ToolbarButton - " plus its
			// id.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				// close the current window
				JSUtil.CloseParent(this);

				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
                    Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                    if (btnSearch == null)
                        return;
					// Any text other than "搜索", such as "全部", leads to the show-all branch below.
					if(btnSearch.Text == "搜索")
					{
						JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"getheringterm_choose_top");
						JSUtil.SubmitForm(this,"getheringterm_choose_top");
						return;
					}

					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].getheringterm_choose_main");
                
			}
		} //end of the func Toolbar1_ButtonClick
		

	}
}
