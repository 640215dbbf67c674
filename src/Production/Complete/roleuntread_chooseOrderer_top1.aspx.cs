/*
 * Runs the toolbar of a top frame in which one button switches between a search mode and a
 * show-all mode. The button's own text holds that mode: while it reads "搜索" it opens a search
 * dialog, and while it reads "全部" a click restores it and asks the main frame to show everything.
 * The Session "Event" key carries the mode between requests. Page_Load reacts to "Search" by
 * turning the button into "全部", and the toolbar handler either sets "ShowAll" or removes the key
 * when the user exits.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using brametra.CustomControl;
using System.Data.SqlClient;



namespace brametra.Production.Complete
{
	public class roleuntread_chooseOrderer_top1 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["Event"] != null)
            {
                // Page_Load reads the key but leaves it in Session, so "Search" turns the button
                // again on every load until the toolbar handler replaces or removes the key.
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        {
                            //将"搜索"工具按钮显示为"全部"按钮
                            Microsoft.Web.UI.WebControls.ToolbarButton btn =
                                        UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                            if (btn == null)
                            {
                                return;
                            }
                            btn.Text = "全部";
                            btn.ImageUrl = "../../images/all.png";
                            // Posts the form of the named frame inside frame_main back while the
                            // Session event is still set.
                            JSUtil.SubmitForm(this, "parent.frames['frame_main'].roleuntread_chooseOrderer_frame");
                            break;
                        }
                }
            }
        }
       
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, so the text "ToolbarButton - "
			// followed by the button ID must match exactly.
			if (sender.ToString()== "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
            else if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                //搜索
                Microsoft.Web.UI.WebControls.ToolbarButton btn =
                                    UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if (btn == null)
                {
                    return;
                }
                // The current text decides the action: "搜索" means search mode, and any other text
                // means the all mode that Page_Load set.
                if (btn.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "rolemateriel_searchdate_dialog.aspx", 220, 140, "roleuntread_chooseOrderer_top");
                }
                else
                {
                    //如果点击搜索按钮后.再点击全部按钮,使框架页恢复原样
                    btn.Text = "搜索";
                    btn.ImageUrl = "../../images/search.png";
                    // The event is stored before the submit, so the frame's postback already sees
                    // "ShowAll".
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames['frame_main'].roleuntread_chooseOrderer_frame");
                }
            }
        }
	}
}
