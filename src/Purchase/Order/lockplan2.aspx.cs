/*
 * Code-behind with no server-side logic of its own: OnInit attaches the empty Page_Load through
 * InitializeComponent and then calls the base OnInit.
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
	/// lockplan2 的摘要说明。
	/// </summary>
	public class lockplan2 : System.Web.UI.Page
	{
		#region “Web 窗体设计器”生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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
