namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;


	/// <summary>
	/// forecastplan_matersearch_dialog 的摘要说明。
	/// </summary>
	public class forecastplan_matersearch_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// Empty handler; the page only hosts its markup.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Calls the base OnInit after InitializeComponent so the Load handler is registered
			// before any Init work runs.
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
	}
}
