/*
 * A small search dialog that stops unauthenticated callers and, when OK is clicked, queues a
 * "Search" action with the entered text in session. The list page later reads that action in its
 * Page_Load. The dialog then sets window.returnValue to "SubmitForm" and closes.
 */
namespace brametra.ProductData.StandardCost
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// Summary description for WebForm3.
	/// </summary>
	public class costedit_search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label label;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		
		}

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

		/// <summary>
		/// The branch is chosen by the sender's string form. Session.Add replaces earlier Event and
		/// EventArg values, so only the latest search is queued.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString())
			{
				case "ToolbarButton - btnCancel":
				{
					JSUtil.CloseWindow(this);
					break;
				}
				case "ToolbarButton - btnOK":
				{
					Session.Add("Event","Search");
					Session.Add("EventArg",this.txtSearch.Text);
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
					break;
				}
			}
		}
	}
}
