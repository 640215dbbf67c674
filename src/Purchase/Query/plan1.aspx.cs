/*
 * An empty code-behind: OnInit attaches only Page_Load, which does nothing, so no server logic
 * runs when this page is loaded.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.Purchase.Query
{
	public class plan1 : System.Web.UI.Page
	{
		#region init

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region EventHandler

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#endregion
	}
}
