/*
 * Collects a search text in a toolbar page. OK stores Session["Event"]="Search" with the text as
 * EventArg, sets window.returnValue to "SubmitForm" and closes the window; Cancel just closes.
 * Users who are not logged in are redirected before any button is handled.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techquery_search_frame 的摘要说明。
	/// </summary>
	public class techquery_search_frame : Page
	{
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//没有登录时转到登录页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				// Response.End stops the request here, so no toolbar handler runs after the
				// redirect.
				Response.End();				
			}

		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
		
		//按钮处理
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text sender.ToString returns, so changing a button's
			// ID changes which branch runs.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				//如果没有输入查找参数
				if (txtSearch.Text.ToString()=="")
				{
					JSUtil.Alert(this,"搜索内容不能为空！");
					return;
				}
			
				// Session.Add replaces any earlier values, so the main frame always reads the
				// latest search command.
				Session.Add("Event","Search");//设置动作
				Session.Add("EventArg",txtSearch.Text);//设置动作参数

				//return submitform
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);

			}//Endif: sender.ToString()=="ToolbarButton - btnOK"
			
		}//Toolbar1_ButtonClick
	}
}
