/*
 * Serves a page with no server-side work: Page_Load is empty, InitializeComponent only hooks it to
 * Load, and every request, first load or postback alike, returns the page as written.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// 储备件需求规划查询地跳转页面，以免publish时出错，因为在frameset之间跳转，JSUtil.ExecuteStartup不可以publish，但是在aspx内，就可以
	/// </summary>
	public class editpurchase3 : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
