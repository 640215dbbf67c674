/*
 * Code-behind with no server-side logic of its own: OnInit wires the empty Page_Load through
 * InitializeComponent before calling the base OnInit.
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
	/// lockplan1_query 的摘要说明。
	/// </summary>
	public class lockplan1_query : System.Web.UI.Page
	{
		#region “Web 窗体设计器”生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is attached before
		/// the page's events begin.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// 必需的“Web 窗体设计器”所必需的
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所必需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
