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
	/// query_top 的摘要说明。
	/// </summary>
	public class query_top : System.Web.UI.Page
	{

		/// <summary>
		/// Empty load handler; this page carries no server-side logic.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
			// InitializeComponent runs before base.OnInit so the Load handler is wired before the
			// Load event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
