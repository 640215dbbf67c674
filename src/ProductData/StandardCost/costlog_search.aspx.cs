/*
 * Search dialog for the cost log. OK stores "Search" and the typed text in Session["Event"] and
 * Session["EventArg"], sets the dialog's return value so the opener submits, and closes. Cancel
 * only closes.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardCost
{
	public class costlog_search : System.Web.UI.Page 
	{
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    protected System.Web.UI.WebControls.Label label;
    protected System.Web.UI.WebControls.TextBox txtSearch;

    /// <summary>
    /// Sessions without a user id are sent to the login page, and the redirect ends the response.
    /// </summary>
    private void Page_Load(object sender, System.EventArgs e)
		{
      // Put user code to initialize the page here
      if (Session["uid"] == null || Session["uid"].ToString() == "")
      {
        Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
        Response.End();
      }
		}

		#region Web Form Designer generated code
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
      this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
		  this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
    
    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnCancel")
      {
        JSUtil.CloseWindow(this);
        return;
      }

      if (sender.ToString() == "ToolbarButton - btnOK")
      {
        Session.Add("Event", "Search");
        // The text is stored exactly as typed, even when empty; the list page escapes it when it
        // builds its row filter.
        Session.Add("EventArg", txtSearch.Text);
        // A returnValue of "SubmitForm" tells the opening window to submit its form once this
        // modal dialog closes.
        JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
        JSUtil.CloseWindow(this);
      }
    } 
	}
	
}
