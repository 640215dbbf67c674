/*
 * A page with no server-side behaviour. OnInit attaches an empty Page_Load handler to Load before
 * base.OnInit runs, so no session or request data is read here.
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
 /// myDepartmentfilter_dialog 的摘要说明。
 /// </summary>
	public class myDepartmentfilter_dialog : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit( System.EventArgs e )
		{

			InitializeComponent();
			base.OnInit( e );

		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
