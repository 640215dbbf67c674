/*
 * Runs the toolbar frame above circle_search_main: it sends users without a session uid to the
 * login page and drives the main frame by setting Session["Event"] and submitting that frame's
 * form. Its first button toggles between a search state, which opens search_dialog.aspx, and a
 * show-all state.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// circle_search_top 的摘要说明。
	/// </summary>
	public class circle_search_top : System.Web.UI.Page
	{

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{ 
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// When a search is pending, the button switches to show-all and the main frame is
			// resubmitted; Session["Event"] is left for the main frame to clear.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
						btnSearch.Text="全部";   
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"frame_main\"].circle_search_main");
						break;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID ="circle_search_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{		
			// Buttons are told apart by the sender's string form, "ToolbarButton - " plus the
			// button ID.
			if(sender.ToString()=="ToolbarButton - btn_Exit")//退出
			{
				JSUtil.CloseWindow(this);   
			}
			else if(sender.ToString()=="ToolbarButton - btn_Search")//查询
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
				if (btn==null)
				{
					return;
				}
				// A button still reading "搜索" opens the dialog; otherwise it is reset to "搜索" and
				// the main frame is told to show everything.
				if(btn.Text=="搜索")
				{	
					JSUtil.OpenDialog((System.Web.UI.Page)this,"search_dialog.aspx",180,120,"circle_search_top");
				}
				else
				{
					btn.Text="搜索";   
					btn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"frame_main\"].circle_search_main");
				}
			}
		}
	}
}
