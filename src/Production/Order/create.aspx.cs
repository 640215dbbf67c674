//GEN-BEGIN:BrameTra_Import_Others
// Import Others
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
//GEN-END:BrameTra_Import_Others

namespace brametra.Production.Order
{
	/// <summary>
	/// Summary description for create.
	/// </summary>
	public class create : System.Web.UI.Page
	{
		//GEN-BEGIN:BrameTra_Page_Events
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		//GEN-END:BrameTra_Page_Events

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Page_Load runs only because InitializeComponent attaches it before the base
			// initialisation.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
