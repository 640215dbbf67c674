/*
 * Page class whose only logic is wiring an empty Page_Load in OnInit, so requests for it run no
 * server code beyond the Page base class.
 */
namespace brametra.inventory.Check
{
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class goodclass_choose : Page
    {
        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }
    }
}
