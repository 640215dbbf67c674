/*
 * Serves as the toolbar frame of a client BOM chooser and refreshes the main frame, frame_main, by
 * posting its clientbom_choose_main form. The search button works as a toggle. While it reads
 * "搜索", a click opens a search dialog and resubmits this page. When a later request carries
 * Session["Event"] of "Search", Page_Load relabels the button "全部" and refreshes the main frame.
 * Clicking it then puts "ShowAll" into Session["Event"], restores the label and refreshes the main
 * frame again. The exit button closes the parent window.
 */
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


namespace brametra.SalesOrder.Order
{
	/// <summary>
	///		Summary description for clientbom_choose_top.
	/// </summary>
	public class clientbom_choose_top : System.Web.UI.Page
	{
        //****************************Control Define******************************
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {

            // With no logged-in user id in Session the user is sent to the login page, and the
            // response is ended so nothing below runs.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        ToolbarButton tbb1;

                        tbb1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                        tbb1.Text = "全部";
                        tbb1.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientbom_choose_main");
                        break;
                    default:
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
            this.ID = "clientbom_choose_top";
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the sender's text, "ToolbarButton - " followed by the
            // button ID, so renaming a button ID means changing these strings too.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
                return;
            }
            
            //3.搜索
            if(sender.ToString()=="ToolbarButton - btnSearch")
            {
                ToolbarButton tbb;
                tbb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");

                if (tbb == null)
                {
                    return;
                }
                // The button label holds the toggle state: "搜索" means no search is active yet.
                if (tbb.Text == "搜索")
                {
                    JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"clientbom_choose_top");
                    JSUtil.SubmitForm(this,"clientbom_choose_top");
                }
                else
                {
                    tbb.Text = "搜索";
                    Session.Add("Event","ShowAll");
                    tbb.ImageUrl = "../../images/search.png";

                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientbom_choose_main");

                }
                return;
            }
            
        }


	}
}
