/*
 * Hooks Page_Load, whose body is empty, so the page runs no server-side logic.
 */
using System;

namespace brametra.PlanManage.MpsSource
{
	public class revertorder04 : System.Web.UI.Page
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
