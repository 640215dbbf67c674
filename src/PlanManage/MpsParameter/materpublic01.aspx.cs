/*
 * Toolbar for the material picker. Cancel just closes the window, while OK sets the dialog's
 * return value to SubmitForm before closing, so the opener can tell that a choice was confirmed.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		materpublic01 的摘要说明。
	/// </summary>
	public class materpublic01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}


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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the string form of the sender.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{				
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOk")
			{
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
