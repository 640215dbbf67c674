/*
 * Toolbar frame for the sales-order picker; it drives selectsaleno_main in frame_main through
 * Session["Event"] and form submits. While the search button reads "搜索", clicking opens the search
 * dialog. Otherwise clicking restores "搜索", sets "ShowAll" and resubmits the grid. Loading with
 * Event "Search" flips the caption to "全部" and submits the grid, leaving the key for that page to
 * clear. Exit removes Event and closes this window itself.
 */
namespace brametra.Production.OrderPrint
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class selectsaleno_top : Page
    {
        protected Toolbar Toolbar1;

        private void Page_Load(object sender, EventArgs e)
        {
            if (base.Session["Event"] != null)
            {
                string durationToken;
                // Event is not removed here; selectsaleno_main consumes and clears it after its
                // submit.
                if (((durationToken = base.Session["Event"].ToString()) != null) && (durationToken == "Search"))
                {
                    ToolbarButton tbn =UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch") as ToolbarButton ;
                    if (tbn != null)
                    {
                        tbn.Text = "全部";
                        tbn.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].selectsaleno_main");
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
            // Buttons are recognised by ToString, "ToolbarButton - " followed by the ID.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                this.Session.Remove("Event");
                JSUtil.CloseWindow(this);
            }        
            else if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton tbn =UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch") as ToolbarButton ;
                if (tbn == null) return;

                // The caption holds the toggle state: "搜索" while the full list is shown, "全部"
                // during a search.
                if (tbn.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, @"../../Production/Order/search_dialog.aspx", 220, 140, "selectsaleno_top");
                }
                else
                {
                    tbn.Text = "搜索";
                    tbn.ImageUrl = "../../images/search.png";
                    // Session.Add overwrites any prior Event, so a stale "Search" is replaced.
                    this.Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].selectsaleno_main");
                }

            }
        }
    }
}
