/*
 * Search prompt dialog. OK stores the event name "Search" and the entered text in session, then
 * closes with a return value of "SubmitForm". Cancel just closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Working
{
	/// <summary>
	/// create_searchdate_frame 的摘要说明。
	/// </summary>
	public class create_searchdate_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSearch;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()=="")) 
			{ 
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();			
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Search");
				// Each single quote in the text is doubled before it is stored, so a'b is stored
				// as a''b, and readers of EventArg receive it in that form.
				Session.Add("EventArg",txtSearch.Text.Replace("'","''"));

				// The return value is set before the window closes so the opener can read it.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
