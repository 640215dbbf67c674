using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B_son 的摘要说明。
	/// </summary>
	public class editrole_main_B_son :System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
      
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Handlers are attached before base.OnInit raises Init. Page_Load does nothing, so
			// this page has no login check of its own.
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

	}
}
