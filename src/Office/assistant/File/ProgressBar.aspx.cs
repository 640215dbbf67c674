/*
 * Progress page that closes its own window once another request has set Session["ProgressFinish"];
 * the flag is cleared first so the next progress window does not close as soon as it opens.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant.File
{
	public class ProgressBar : System.Web.UI.Page
	{
		#region 类级方法和变量
		protected System.Web.UI.WebControls.Label Label5;
		#endregion

		#region 页面初始化和载入页面过程
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["ProgressFinish"] != null)
			{
				Session["ProgressFinish"] = null;
				JSUtil.CloseWindow(this);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
