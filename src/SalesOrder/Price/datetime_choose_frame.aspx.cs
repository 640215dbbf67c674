/*
 * Date-picker page that puts the chosen date in Session "ChooseDateTime" as a short date string in
 * the server's culture. Picking a day and pressing OK do the same thing: store the date, set
 * window.returnValue to 'SubmitForm' and close the parent window. Exit closes the parent window
 * without setting a return value or writing the session key.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// datetime_choose_frame 的摘要说明。
	/// </summary>
	public class datetime_choose_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;
		protected System.Web.UI.WebControls.Button btnOK;
		protected System.Web.UI.WebControls.Button btnExit;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a logged-in user id the request is sent to the login page and ended.
            if (this.Session["uid"] == null || this.Session["uid"].ToString() == "")
            {
                this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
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
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			this.Calendar1.SelectionChanged += new System.EventHandler(this.Calendar1_SelectionChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// If OK is pressed before any day is picked, SelectedDate is DateTime.MinValue, so its
			// short form is what gets stored.
			Session.Add("ChooseDateTime",this.Calendar1.SelectedDate.ToShortDateString());

			string strScript="";
			strScript +="window.returnValue=\'SubmitForm\';\n";

			strScript +="window.parent.close()";

			JSUtil.ExecuteStartup(this,strScript);
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			string strScript="";
			
			// Neither returnValue nor the session key is set on this path.
			strScript +="window.parent.close()";
			JSUtil.ExecuteStartup(this,strScript);
		}

		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			// A click on a day closes the picker at once, so the OK button is only needed to
			// confirm a date that is already selected.
			Session.Add("ChooseDateTime",this.Calendar1.SelectedDate.ToShortDateString());

			string strScript="";
			strScript +="window.returnValue=\'SubmitForm\';\n";

			strScript +="window.parent.close()";

			JSUtil.ExecuteStartup(this,strScript);
		}

	}
}
