/*
 * Shows a calendar in a dialog frame and hands the picked date back through the session. Choosing
 * a day or pressing OK stores the date under ChooseDateTime1, sets the dialog return value to
 * 'SubmitForm' and closes the parent window. Exit closes the window without storing anything. A
 * request without a non-empty uid in the session is sent to the login page first.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// datetime_choose1_frame 的摘要说明。
	/// </summary>
	public class datetime_choose1_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnOK;
		protected System.Web.UI.WebControls.Button btnExit;
		protected System.Web.UI.WebControls.Calendar Calendar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")//如果用户没有登陆
			{ 
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				// Response.End stops the page here, so a visitor who is not logged in never
				// reaches the button handlers.
				Response.End();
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
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.Calendar1.SelectionChanged += new System.EventHandler(this.Calendar1_SelectionChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{			
            // ToShortDateString formats with the server's current culture, so the stored text
            // follows that culture's short date pattern.
            Session.Add("ChooseDateTime1", Calendar1.SelectedDate.ToShortDateString());
            string strJs = "";
            strJs += "window.returnValue='SubmitForm';\n";
            strJs += "window.parent.close()";
            JSUtil.ExecuteStartup(this, strJs);
		}

		/// <summary>
		/// Exit sets no window.returnValue; this is the only difference from the OK path apart from
		/// the session write.
		/// </summary>
		private void btnExit_Click(object sender, System.EventArgs e)
		{
            string strJs = "";
            strJs += "window.parent.close()";
            JSUtil.ExecuteStartup(this, strJs);
		}
		/// <summary>
		/// SelectionChanged fires only when a different day is clicked, so a single click stores
		/// the date and closes. OK is still needed when the wanted day is already selected.
		/// </summary>
		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			Session.Add("ChooseDateTime1", Calendar1.SelectedDate.ToShortDateString());
            string strJs = "";
            strJs += "window.returnValue='SubmitForm';\n";
            strJs += "window.parent.close()";
            JSUtil.ExecuteStartup(this, strJs);
		}

	}
}
