/*
 * Toolbar frame for the production-order picker: it drives the grid in frame_main through
 * Session["Event"] and form submits. The search button toggles between two captions. While it
 * shows "搜索", clicking opens the search dialog. While it shows "全部", clicking sets "ShowAll" and
 * resubmits the grid. When this page loads with Event still "Search", it switches the caption to
 * "全部" and submits the grid form. It leaves the key in place so the grid page can act on it and
 * clear it. Exit clears the event and closes the parent window.
 */
namespace brametra.Production.OrderPrint
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Select_ProOrder_top : Page
    {
        protected Toolbar Toolbar1;
                       
        private void Page_Load(object sender, EventArgs e)
        {
            // Event is not removed here; Select_ProOrder_main reads "Search" on its submit and
            // clears it there.
            if (base.Session["Event"] != null)
            {
                string durationToken;
                if (((durationToken = base.Session["Event"].ToString()) != null) && (durationToken == "Search"))
                {
                    ToolbarButton tbn =UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch") as ToolbarButton ;
                    if (tbn != null)
                    {
                        tbn.Text = "全部";
                        tbn.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].Select_ProOrder_main");
                    }
                }
            }
        }



        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            

            this.Load += new EventHandler(this.Page_Load);
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by their ToString text, "ToolbarButton - " followed by the
            // button ID.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                this.Session.Remove("Event");
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton tbn =UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch") as ToolbarButton ;
                if (tbn == null) return;

                // The caption holds the toggle state: "搜索" means the grid shows everything,
                // anything else means a search is active.
                if (tbn.Text == "搜索")
                {
                    // Opens a 220×140 dialog; the last argument is this page's class name.
                    JSUtil.OpenDialog(this, @"../../Production/Order/search_dialog.aspx", 220, 140, "Select_ProOrder_top");
                }
                else
                {
                    tbn.Text = "搜索";
                    tbn.ImageUrl = "../../images/search.png";
                    this.Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].Select_ProOrder_main");
                }

            }
        }
    }
}
