/*
 * Top-frame toolbar page for the create screen. It turns toolbar clicks into scripts that reload
 * or submit the sibling frame_main page, using the number typed in txtNumber. Toolbar1 and
 * ToolbarEdit are swapped in and out of view to mark edit mode. Save sets a session flag and then
 * hands control to the main frame's form.
 */
namespace brametra.inventory.Check
{
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class create_top : Page
    {
        protected Label Label1;
        protected TextBox txtNumber;
        protected Toolbar Toolbar1;
        protected Toolbar ToolbarEdit;

        /// <summary>
        /// Visitors without a non-empty session uid are sent to the login page, and Response.End
        /// stops the rest of the request.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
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
            this.ToolbarEdit.ButtonClick += new EventHandler(this.ToolbarEdit_ButtonClick);
            base.Load += new EventHandler(this.Page_Load);
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the sender's string form, which reads "ToolbarButton - "
            // followed by the button id.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            if (sender.ToString() == "ToolbarButton - btnQuery")
            {
                // The number is URL-encoded so that characters such as & or spaces cannot break
                // the query string; for example, "A&B" is sent as "A%26B".
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"create_main.aspx?strNumber=" + HttpUtility.UrlEncode(this.txtNumber.Text) + "\"");
            }
            if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                // Swapping the toolbars keeps the page in edit mode until cancel or save on
                // ToolbarEdit swaps them back.
                this.Toolbar1.Visible = false;
                this.ToolbarEdit.Visible = true;
                string block = "parent.frames[\"frame_main\"].location=\"create_main.aspx?strNumber=" + HttpUtility.UrlEncode(this.txtNumber.Text) + "&Event=Edit\"";
                JSUtil.ExecuteBlock(this, block);
            }
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in order: a static page on disk, then a help record checked
                // through DBUtil, and otherwise an alert.
                if (System.IO.File.Exists(base.Server.MapPath(base.Request.ApplicationPath) + @"\help\inventory\Check\create.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/inventory/Check/create.htm", 250);
                }
                else if (DBUtil.IsHelpExists("inventory/Check/create.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/create.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, "帮助不存在！");
                }
            }
        }

        private void ToolbarEdit_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnEditCancel")
            {
                this.Toolbar1.Visible = true;
                this.ToolbarEdit.Visible = false;
                string block = "parent.frames[\"frame_main\"].location=\"create_main.aspx?strNumber=" + HttpUtility.UrlEncode(this.txtNumber.Text) + "\"";
                JSUtil.ExecuteBlock(this, block);
            }
            if (sender.ToString() == "ToolbarButton - btnEditSave")
            {
                this.Toolbar1.Visible = true;
                this.ToolbarEdit.Visible = false;
                // The flag is stored before the submit script is issued, so it is already in
                // session when the main frame's form posts.
                Session["Event"] = "Save";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
            }
        }
    }
}
