using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_recordquery.
	/// </summary>
	public class bomedit_recordquery : System.Web.UI.Page
	{

#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before the page's
		/// own Init handling; the designer relies on this order.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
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

		/// <summary>
		/// Nothing is loaded here; the page renders only its markup and performs no session check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
