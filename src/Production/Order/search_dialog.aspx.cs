/*
 * Backs a page with no behaviour of its own: OnInit attaches the empty Page_Load to Load before
 * base initialization.
 */
using System;
namespace brametra.Production.Order
{
	public class search_dialog : System.Web.UI.Page
	{
		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//Web 窗体设计器所必需的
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
