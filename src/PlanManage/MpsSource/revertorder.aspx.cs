/*
 * Hooks Page_Load, which has an empty body; the page has no server-side behavior.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsSource
{
	public class revertorder : System.Web.UI.Page

	{
		private void Page_Load(object sender, System.EventArgs e)
		{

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
	}
}
