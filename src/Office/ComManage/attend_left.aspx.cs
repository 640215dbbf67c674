/*
 * Code-behind for a page holding one TreeView. It only wires Page_Load, which is empty, so nothing
 * in this code fills or reads the tree.
 */
namespace brametra.Office.ComManage
{
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using TreeView = Microsoft.Web.UI.WebControls.TreeView;

    public class attend_left : Page
    {
        protected TreeView TreeView1;

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Empty handler: a load does no work here.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
