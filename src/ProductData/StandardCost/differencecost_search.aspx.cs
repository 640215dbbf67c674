/*
 * Collects search text in a dialog. OK stores Session["Event"] = "Search" and puts the text in
 * Session["EventArg"], sets window.returnValue to "SubmitForm" and closes the window; Cancel only
 * closes it.
 */
using System;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// 此类源于指定的表 基础信息_成本差异
	/// </summary>
	public class differencecost_search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label label;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// 在此处放置用户代码以初始化页面
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, so a renamed toolbar button no
			// longer matches either branch.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				Session.Add("Event", "Search");
				Session.Add("EventArg", txtSearch.Text);

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
