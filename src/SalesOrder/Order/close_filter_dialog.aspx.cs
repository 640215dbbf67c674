using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using System.Drawing.Imaging;
using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// Summary description for close_filter_dialog.
	/// </summary>
	public class close_filter_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// Empty page; the filter dialog works through close_filter_frame.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Designer wiring only.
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
	}
}
