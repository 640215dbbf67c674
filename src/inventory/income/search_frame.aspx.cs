/*
 * Search dialog page. It checks the login, then on OK with non-empty text stores Event=Search and
 * the text as EventArg in session, sets returnValue SubmitForm and closes; Cancel just closes the
 * window.
 */
namespace brametra.inventory.income
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		search_Frame 的摘要说明。
	/// </summary>
	public class search_Frame : System.Web.UI.Page
	{



		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.WebControls.Label Label1;
	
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户登录状态
			if (Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();	
			}
		}

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			//取消按钮
			if (sender.ToString() == "ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			// Empty text only raises an alert and leaves the dialog open; any earlier Event and
			// EventArg values in session are replaced, not appended to.
			if (sender.ToString() == "ToolbarButton - btnOK") 
			{
				if (txtSearch.Text == "") 
				{
					JSUtil.Alert(this,"搜索内容不能为空!");
					return;
				}
				Session.Add("Event","Search");
				Session.Add("EventArg",txtSearch.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
