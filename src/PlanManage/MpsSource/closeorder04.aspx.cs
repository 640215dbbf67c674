/*
 * Page whose code-behind only registers an empty Load handler, so a request to it does no
 * server-side work of its own.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// closeorder04 的摘要说明。
	/// </summary>
	/// 
	//**********************************************
	public class closeorder04 : System.Web.UI.Page
	{
		//===========================================
		//   ↓↓↓辅助说明      
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		//   ↑↑↑辅助说明  //===========================================

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so its Load registration is in place before
			// base.OnInit raises Init and the lifecycle goes on.
			base.OnInit(e);
		}
		
		//===========================================
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.Load += new System.EventHandler(this.Page_Load);

		}
		
		//===========================================
	}
}
