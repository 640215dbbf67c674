/*
 * Runs the toolbar frame for the approved-order picker and steers the main frame through
 * Session["Event"]. The search button's text works as a two-state switch: while it reads "搜索" a
 * click opens the search dialog, and while it reads "全部" a click sets the "ShowAll" event. In both
 * cases the main frame's form is submitted so it runs the query. The exit button clears the event
 * and closes the parent window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for Select_OpenOrderID_top.
	/// </summary>
	public class Select_OpenOrderID_top : System.Web.UI.Page
	{
        protected Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{

			// When a search is pending, the button is switched to its "全部" state and the main
			// frame is submitted; the event is left set so the main page can run the search and
			// clear it.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						// Without the button there is nothing to switch, so the main frame is not
						// submitted either.
						if(btn==null)
							return;
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";				
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Select_OpenOrderID_main");
						break;
					default :
						break;
				}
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
			// Buttons are told apart by the text their ToString returns, in the form
			// "ToolbarButton - " followed by the button ID.
			if(sender.ToString( )=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");   
				JSUtil.CloseParent(this);
			}
			if(sender.ToString( )=="ToolbarButton - btnSearch")
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btn==null)
					return;
				// The button text holds the mode: "搜索" means no filter is active yet, and any
				// other text means a search is showing and the next click returns to the full
				// list.
				if(btn.Text=="搜索")
					JSUtil.OpenDialog(this,"../../Production/Order/search_dialog.aspx",220,140,"Select_OpenOrderID_top");
				else
				{
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Select_OpenOrderID_main");					
				}

			}

		}

	}
}
