/*
 * Code-behind that subscribes an empty Page_Load to the Load event in OnInit; it also declares a
 * private Produce method whose body is empty.
 */
namespace brametra.PlanManage.MpsPrint
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class printdopeout : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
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
		
		private void Produce()
		{

		}

	}
}
