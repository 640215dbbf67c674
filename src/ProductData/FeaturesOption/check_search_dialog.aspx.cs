/*
 * Registers an empty Page_Load during Init, so the dialog runs no server-side code of its own
 * beyond the base Page lifecycle.
 */
namespace brametra.ProductData.FeaturesOption
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class check_search_dialog : Page
    {
        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
