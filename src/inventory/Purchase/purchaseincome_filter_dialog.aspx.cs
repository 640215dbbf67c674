/*
 * Code-behind for a dialog page with no server logic: OnInit attaches the empty Page_Load to Load,
 * so requests run no code of this class.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using Microsoft.VisualBasic;
namespace brametra.inventory.Purchase
{
	public class purchaseincome_filter_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// 页面加载函数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, EventArgs e)
		{
		}


		#region web窗体设计器生成代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// Handlers are attached before base.OnInit so they are in place for all later page
			// events.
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
