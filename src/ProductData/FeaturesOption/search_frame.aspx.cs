/*
 * Search-text dialog. After the login check, OK with a non-empty txtSearch stores Event = "Search"
 * and EventArg = the text in the session, sets window.returnValue to "SubmitForm" and closes. A
 * toolbar page that later reads Event "Search" relabels its search button and submits its main
 * frame. Cancel closes without touching the session.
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
	/// search_frame 的摘要说明。
	/// </summary>
	public class search_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["uid"]==null || (Session["uid"].ToString()=="")) 
			{
				// This redirect path is resolved from the application root, like the other pages,
				// which use ApplicationPath.
				Response.Redirect(ResolveUrl("~/PleaseLogin.aspx"));
				Response.End();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
                
		
				// Only a truly empty string is rejected, so text made only of spaces is accepted
				// as search content.
				if (this.txtSearch.Text=="") 
				{
					JSUtil.Alert(this,"搜索内容不能为空！！");
					return ;

				}
				Session.Add("Event","Search");
				Session.Add("EventArg",txtSearch.Text);
                // returnValue is set before the window closes so the opener receives "SubmitForm"
                // as the dialog's result.
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
			}
		}
	}
}
