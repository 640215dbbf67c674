/*
 * Page_Load is attached to the Load event during OnInit, and its body is empty, so the page adds
 * no server-side behaviour to its markup.
 */
namespace brametra.inventory.Purchase 
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <underThread>
	///	代码隐藏类:goodsNumberA_choose
	///	功能单元:物料管理 >> 物料编码管理 >> 采购申请单里边选择物料编码时的弹出对话框
	///	最近更新时间：2005年2月17日
	/// </underThread>  
	public class goodsNumberA_choose : System.Web.UI.Page
	{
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Runs on every request, first load and postback alike, and has no effect.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

	}
}
