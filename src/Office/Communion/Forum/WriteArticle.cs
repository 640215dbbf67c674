/*
 * Dialog for writing an article's title and content. On first load, if Main set
 * Session["bWriteNew"] to false, the title is filled from Session["articleName"] and made
 * read-only. On 保存, title and content go to Session, returnValue is set to 'SubmitForm' and the
 * window closes; any other button just closes it.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.Communion.Forum
{
	/// <summary>
	/// WriteArticle 的摘要说明。
	/// </summary>
	public class WriteArticle : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox m_title;
		protected System.Web.UI.WebControls.TextBox m_content;
		protected Microsoft.Web.UI.WebControls.Toolbar m_toolbar;
		protected System.Web.UI.WebControls.Label Label2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Main sets bWriteNew before opening this dialog. Equals(false) matches only a
				// stored false, so a new article keeps an editable title.
				if(Session["bWriteNew"].Equals(false))
				{
					m_title.Text = (string)Session["articleName"];
					m_title.ReadOnly = true;
				}
				// Cleared after the first read, so the flag does not carry over to the next
				// dialog.
				Session["bWriteNew"] = null;
			}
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
			if(button.Text == "保存")
			{
				// Main.AddNewArticle or EditArticle reads these Session values on the post that
				// follows the dialog.
				Session["title"] = m_title.Text;
				Session["content"] = m_content.Text;
				
				string strExecuteBlock = "window.returnValue='SubmitForm';";
				strExecuteBlock += "window.close();";
				JSUtil.ExecuteBlock(this, strExecuteBlock);
			}
			else
				{
				JSUtil.CloseWindow(this);
			}
		}
	}
}
