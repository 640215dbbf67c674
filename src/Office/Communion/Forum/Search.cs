/*
 * Search dialog for filtering articles by author, title, content and period. On 确定, each trimmed
 * box is stored in Session under author, title, content and period. Main.BuildSearchCondition
 * reads them after the dialog returns to Main.aspx?action=Search; 取消 closes the window without
 * storing anything.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CommonUtility;

namespace brametra.Office.Communion.Forum
{
	/// <summary>
	/// Search 的摘要说明。
	/// </summary>
	public class Search : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar m_toolbar;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox m_author;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox m_title;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox m_content;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox m_period;
		protected System.Web.UI.WebControls.Label Label5;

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
			this.m_toolbar.ButtonClick += new System.EventHandler(this.m_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void m_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton button = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			// Buttons are told apart by their displayed text, so these strings must match the
			// toolbar's button texts.
			switch(button.Text)
			{
				case "确定":
					SetTransferSearchCondition(m_author, "author");
					SetTransferSearchCondition(m_title, "title");
					SetTransferSearchCondition(m_content, "content");
					SetTransferSearchCondition(m_period, "period");
					
					JSUtil.ConfirmDialog(this);

					break;
				case "取消":
					JSUtil.CloseWindow(this);
					break;
			}
		}
		
		/// <summary>
		/// A blank box stores an empty string. The period is stored as text, and Main drops it when
		/// it is not an integer.
		/// </summary>
		private void SetTransferSearchCondition(TextBox textBox, string sessionIndex)
		{
			string text = textBox.Text.Trim();
			Session[sessionIndex] = text;
		}
	}
}
