/*
 * Toolbar page for the matrix configuration. btnExit closes the window. btnSave sets
 * Session["configureok"] to "okok" and submits the matrix_main frame, whose Page_Load then
 * collects the checked leaf options into Session["ProductConfigure"].
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// matrix_top 的摘要说明。
	/// </summary>
	public class matrix_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web Form Designer generated code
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
		#endregion

		/// <summary>
		/// Buttons are told apart by sender.ToString(), in the form "ToolbarButton - " plus the
		/// button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString().Equals("ToolbarButton - btnExit")) 
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString().Equals("ToolbarButton - btnSave"))
			{
				// The flag must be in the session before the other frame is submitted, because
				// that frame tests it on its next load.
				Session.Add("configureok","okok");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].matrix_main");
			}

		}
	}
}
