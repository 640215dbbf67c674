/*
 * Page class whose only code wires Page_Load to Load in OnInit. Page_Load has an empty body, so
 * requests get default Page handling.
 */
namespace brametra.PlanManage.MrpSource
{
    using System;
    using System.Web;
    using System.Web.UI;

    public class closerow : Page
    {
        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
