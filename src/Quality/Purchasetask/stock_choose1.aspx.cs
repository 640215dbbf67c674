/*
 * A page whose only behavior is its empty Page_Load handler. OnInit calls InitializeComponent to
 * subscribe that handler to Load before base.OnInit runs, so the handler is attached before the
 * page reaches its Load stage.
 */
namespace brametra.Quality.Purchasetask
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 选择对话框
	/// 结果输出: 
	/// 框架中输出列表
	/// 用途：
	/// 返回选择的结果
	/// </summary>
	public class stock_choose1 : System.Web.UI.Page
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
