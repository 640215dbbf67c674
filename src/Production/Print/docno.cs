/*
 * Page with no server-side behavior: OnInit calls InitializeComponent, which attaches the empty
 * Page_Load to Load.
 */
namespace brametra.Production.Print
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class docno : Page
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
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
