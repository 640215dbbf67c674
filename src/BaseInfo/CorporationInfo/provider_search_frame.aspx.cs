/*
 * Collects a search term in a dialog and hands it back to its opener through session state: OK
 * stores Event "Search" with the typed text as EventArg, sets the window's return value to
 * "SubmitForm" and closes, while Cancel only closes.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// Summary description for provider_search_frame.
	/// </summary>
	public class provider_search_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a non-empty uid in session are sent to the login page.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
							
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			 {
				// An empty term is rejected with an alert and nothing is written to session, so
				// the opener sees no Search event.
				if(txtSearch.Text=="")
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
		

		#region Web Form 设计器生成的代码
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


	}
}
