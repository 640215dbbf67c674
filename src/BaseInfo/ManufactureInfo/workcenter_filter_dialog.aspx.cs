/*
 * A page whose code-behind does nothing at request time: OnInit wires Load to Page_Load, and
 * Page_Load has an empty body.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
    using System;
    using System.ComponentModel;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class workcenter_filter_dialog : Page
    {
        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += new EventHandler(this.Page_Load);
        }
    }
}
