/*
 * Body of the search dialog. It sends users without a login in Session["uid"] to PleaseLogin.aspx.
 * OK stores the entered text in Session["EventArg"], sets Session["Event"] to "Search" and closes
 * with returnValue "SubmitForm". The mater_right page later reads and removes both keys.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// forecastplan_matersearch_frame 的摘要说明。
	/// </summary>
	public class forecastplan_matersearch_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果没有登录(Session中没有登录者)则返回到登录页面
			if (Session["uid"] == null||Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End ();
			}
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
			// Cancel leaves the Session keys untouched, so no search follows.
			if (sender.ToString() == "ToolbarButton - btnCancel")//取消
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnOK")//确定
			{
				Session.Add("Event", "Search");
				// The text is stored as typed; mater_right trims and escapes it before building
				// its filter.
				Session.Add("EventArg", txtSearch.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
