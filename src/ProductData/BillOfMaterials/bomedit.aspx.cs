/*
 * Code-behind for the bomedit page, which only wires an empty Load handler, so the page's markup
 * is rendered without any server-side processing.
 */
namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit.
	/// </summary>
	public class bomedit : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Subscribing Page_Load here during Init is what makes the empty handler run at all on
			// each request.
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
