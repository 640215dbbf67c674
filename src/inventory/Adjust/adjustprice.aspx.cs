/*
 * Page with an empty Load handler; OnInit only wires Load, so the page runs no code of its own.
 */
namespace brametra.inventory.Adjust
{
	using System;

	/// <summary>
	///	adjustprice 的摘要说明。
	/// </summary>
	public class adjustprice : System.Web.UI.Page
	{
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 编译器必需的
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
