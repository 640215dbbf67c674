/*
 * Code-behind for a filter dialog page with no server-side logic: the Load handler is attached in
 * OnInit but has an empty body, so a request does only the page's standard rendering.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.Sql;
using System.Data.SqlClient;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_c_txtDbl_filter_dialog.
	/// </summary>
	public class techedit_c_txtDbl_filter_dialog : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web OnInit

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
