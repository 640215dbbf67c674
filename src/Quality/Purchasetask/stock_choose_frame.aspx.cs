/*
 * After a login check, btnCancel closes the window. btnOK stores Event "Search" and the text of
 * txtSearch in the session, then closes the window with returnValue "SubmitForm".
 * stock_choose_top's Page_Load reacts to that Event by relabelling its search button and
 * resubmitting the main frame.
 */
namespace brametra.Quality.Purchasetask
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;


	///<summary>
    ///Form of stock_choose_frame.
    ///</summary>
	public class stock_choose_frame : System.Web.UI.Page
	{
		#region Define web controls and variables
		///<summary>
        ///Define variables.
        ///</summary>	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.WebControls.Label Label1;
		#endregion


		#region Event handler
		
		/// <summary>
		/// Any request whose session lacks a non-empty uid is redirected to the login page, so the
		/// toolbar handler does not run for it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Check session whether exists.
			if(Session["uid"] == null || Session["uid"].ToString()=="") 
			{
				//Session timeout, redirect to the login page and end current processing.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}
		}
		#endregion	

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion		
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Search");				
                    // Single quotes are doubled before storing, so a'b is stored as a''b.
                    Session.Add("EventArg", txtSearch.Text.Replace("'", "''"));
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
