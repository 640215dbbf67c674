/*
 * Serves a dialog page with no server-side logic; Page_Load is empty and OnInit only attaches it
 * to Load.
 */
namespace brametra.inventory.income {
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using brametra.CustomControl;

    public class depot_state_choose_dialog : System.Web.UI.Page {
        private void Page_Load(object sender, System.EventArgs e) {
        }
        /// <summary>
        /// InitializeComponent runs first so the Load handler is in place before Load fires.
        /// </summary>
        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
