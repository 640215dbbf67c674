/*
 * An empty code-behind: OnInit attaches Page_Load, which does nothing, so this page runs no server
 * logic of its own.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Query
{
	public class lock3 : System.Web.UI.Page
	{
		#region Init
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
