namespace brametra.Quality.Report
{
	using System;

	/// <summary>
	/// Page with no logic of its own; it only attaches Page_Load.
	/// </summary>
	public class sysreason : System.Web.UI.Page
	{

		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
        /// <param name="e">包含事件数据的 System.EventArgs。</param>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
