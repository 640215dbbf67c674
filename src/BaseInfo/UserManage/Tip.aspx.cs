/*
 * Shows a tip page and decides on each request whether to keep it open. A first load or an
 * ordinary postback moves client focus to the tip label, while a postback made after the "Tip"
 * session flag was set closes the window.
 */
using System;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// Tip 的摘要说明。
	/// </summary>
	public class Tip : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
				JSUtil.ExecuteStartup(this, "window.document.Tip.LabelTip.focus();");
			else
			{
				if (Session["Tip"] != null)
				{
					// The flag is removed before closing, so it acts once and a later tip window
					// is not closed by it.
					Session.Remove("Tip");
					JSUtil.CloseWindow(this);
				}
				else
				{
					JSUtil.ExecuteStartup(this, "window.document.Tip.LabelTip.focus();");
				}
			}
		}

		#region Web Form Designer generated code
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
