/*
 * Page with no server-side behaviour: OnInit wires Page_Load to the Load event, and Page_Load does
 * nothing.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// lockorder 的摘要说明。
	/// </summary>
	public class lockorder : System.Web.UI.Page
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
