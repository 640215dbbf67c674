/*
 * Bare page class with an empty load handler wired in OnInit; it runs no server logic of its own.
 */
namespace brametra.inventory.Check
{
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Data.SqlClient;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class frostclass : Page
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
