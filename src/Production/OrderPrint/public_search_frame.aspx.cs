/*
 * Handles the search dialog's toolbar. Cancel closes the window. OK rejects blank text; otherwise
 * it stores Event = Search and the trimmed text in session, returns "SubmitForm" and closes.
 * public_top reads that event, relabels its button and resubmits public_main, which then runs the
 * search.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for public_search_frame.
	/// </summary>
	public class public_search_frame : System.Web.UI.Page
	{

		#region 控件

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		#endregion
		
		#region Toolbar事件

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, which includes the button ID, so
		/// changing an ID breaks the match.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//取消
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

			//确定
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// Text made only of whitespace also counts as empty.
				if(txtSearch.Text == "" || txtSearch.Text.Trim()=="")
				{
					JSUtil.Alert(this,"搜索内容不能为空!");
					return;
				}
				Session.Add("Event","Search");
				Session.Add("EventArg",txtSearch.Text.Trim());
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			
		}

		#endregion

		#region 事件处理方法

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		#endregion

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
			this.ID="public_search_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
