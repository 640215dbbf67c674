/*
 * Toolbar frame with the same search toggle as Select_ProOrder_top, aimed at the form
 * Select_ProductionID_main in frame_main. It acts on Session["Event"] and leaves it for that form
 * to clear. While the caption reads "搜索", the search button opens the search dialog. Otherwise it
 * restores "搜索", sets "ShowAll" and resubmits the grid. On load with Event "Search", it switches
 * the caption to "全部" and submits. Exit removes Event and closes the parent window.
 */
namespace brametra.Production.OrderPrint
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Select_ProductionID_top : Page
    {
        protected Toolbar Toolbar1;

        private void Page_Load(object sender, EventArgs e)
        {
            if (base.Session["Event"] != null)
            {
                string durationToken;
                // Event stays set after this; the submitted grid page is what consumes it.
                if (((durationToken = base.Session["Event"].ToString()) != null) && (durationToken == "Search"))
                {
                    ToolbarButton tbn = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
                    if (tbn != null)
                    {
                        tbn.Text = "全部";
                        tbn.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].Select_ProductionID_main");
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
            // Buttons are matched on ToolbarButton.ToString, "ToolbarButton - " plus the ID.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                this.Session.Remove("Event");
                JSUtil.CloseParent(this);
            }        
            else if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton tbn =UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch") as ToolbarButton ;
                if (tbn == null) return;

                if (tbn.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, @"../../Production/Order/search_dialog.aspx", 220, 140, "Select_ProductionID_top");
                }
                else
                {
                    tbn.Text = "搜索";
                    tbn.ImageUrl = "../../images/search.png";
                    // Session.Add replaces any earlier Event value, so "ShowAll" wins over a
                    // leftover "Search".
                    this.Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].Select_ProductionID_main");
                }

            }
        }
    }
}
