/*
 * Posting this page clears Session["Event"] and Session["shownoneinmain2"], so a queued toolbar
 * event or display flag is not acted on by whichever frame loads next.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Petition
{
	/// <summary>
	/// 请购单录入的隐藏框架：create_top 的脚本在取消一个操作时提交它，清掉挂起的事件。
	/// </summary>
	public class create_hidden : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			Session["Event"] = null;
			Session["shownoneinmain2"] = null;
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
