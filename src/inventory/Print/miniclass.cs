using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CommonUtility.BelvodexClass;
using brametra.CommonUtility;

namespace brametra.Inventory.Print
{
	/// <summary>
	/// miniclass 的摘要说明。
	/// </summary>
	public class miniclass : System.Web.UI.Page
	{
	
		/// <summary>
		/// Page with no behaviour of its own; Load is wired but the handler does nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is attached before
			// the base Init raises its events.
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
