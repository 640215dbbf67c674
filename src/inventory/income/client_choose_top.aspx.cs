/*
 * Sizes this toolbar frame's dialog from a per-menu setting and lets its first toolbar button
 * switch between opening a search dialog and restoring the full list. The button's label and image
 * record which mode it is in. A "Search" value in Session["Event"] at load flips the button to the
 * show-all image. Pressing it in that mode stores "ShowAll" instead. In both cases the form of
 * client_choose_main in the main frame is resubmitted so that frame can act on the event.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.income
{
    /// <summary>
    /// Summary description for client_choose_top.
    /// </summary>
    public class client_choose_top1 : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
	
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Any request without a non-empty uid in session is sent to the login page and goes no
            // further.
            if (Session["uid"] == null ||Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            // Dialog geometry is applied only on the first request; postbacks keep whatever the
            // control already holds.
            if(!IsPostBack &&Session["nMenuNO"] !=null)
            {
                string szDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                if(szDialogSize !=null)
                {
                    // The setting is a comma-separated triple. For example, "800,600,max" gives
                    // width 800, height 600 and maximized mode, while "800,600" or "800,600,min"
                    // leaves the control untouched.
                    string[] arrs = (szDialogSize).Split(new Char[] {','});
                    if(arrs.GetUpperBound(0) == 2 &&arrs[2].ToLower() == "max")
                    {
                        DialogDblMaxMin1.IsDialogMax = true;
                        this.DialogDblMaxMin1.DialogLeft = -1;
                        this.DialogDblMaxMin1.DialogTop = -1;
                        // An unparsable width or height is ignored and that dimension keeps its
                        // previous value; left and top of -1 are still applied.
                        try
                        {
                            this.DialogDblMaxMin1.DialogWidth = Int32.Parse(arrs[0]);
                        }
                        catch{}
                        try
                        {
                            this.DialogDblMaxMin1.DialogHeight = Int32.Parse(arrs[1]);
                        }
                        catch{}
                    }
                }
            }
            
            if (Session["Event"] != null)
            {
                // Session["Event"] is not cleared here, so the same value is still in session when
                // the main frame is resubmitted.
                switch(Session["Event"].ToString())
                {
                    case "Search":
                        // Once a search is shown, the first button switches to the show-all image,
                        // so its next click restores the full list.
                        ToolbarButton theToolbarButton = (ToolbarButton)Toolbar1.Items[0];
                        ((ToolbarLabel)theToolbarButton).Text = "全部";
                        ((ToolbarLabel)theToolbarButton).ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].client_choose_main");

                        break;
                }
            }
        }
	    	

        /// <summary>
        /// The toolbar click and Load handlers are attached before base.OnInit runs, so they are in
        /// place for the rest of the page lifecycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
		
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the text their ToString() returns, which carries the
            // button ID after "ToolbarButton - ".
            if(sender.ToString() == "ToolbarButton - btn_Exit")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            ToolbarButton theToolbarButton = (ToolbarButton)Toolbar1.Items[0];
            if(sender.ToString() == "ToolbarButton - btn_Search")
            {
                // In search mode this opens search_dialog.aspx at 320 by 140 with the top frame as
                // target. Otherwise it switches back to search mode and asks the main frame to
                // show everything.
                if(((ToolbarLabel)theToolbarButton).Text == "搜索")
                {
                    JSUtil.OpenDialog(this,"search_dialog.aspx",320,140,
                        "parent.frames[\"frame_top\"].client_choose_top");
                }
                else
                {
                    ((ToolbarLabel)theToolbarButton).Text = "搜索";
                    ((ToolbarLabel)theToolbarButton).ImageUrl = "../../images/search.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_choose_main");
                }
            }
        }
    }
}
