/*
 * A page with no behaviour of its own: it only attaches an empty Load handler.
 */
using System;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// 此类源于指定的表 基础信息_成本差异
	/// </summary>
	public class differencecost_setup_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// 在此处放置用户代码以初始化页面
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached first.
		/// </summary>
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
