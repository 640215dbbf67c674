/*
 * Runs the toolbar frame of a frameset. Each click stores the requested action in
 * Session["Event"], sets which buttons are enabled, and submits the period_main form in frame_main
 * with that event left in the session. On each postback, Page_Load sets the buttons from a Delete
 * query string, the one-shot thequitbuttonflage session entry, or whether
 * Session["DataGridSelection_period_top"] holds a selection. The view-state flag
 * theToolbarButtonClick, set true by Add, Save and Edit, makes the next postback keep that click's
 * button states once instead of recomputing them. Deleting takes two requests: a confirmation,
 * then a repost with Event=Delete.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using DataTransformService;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	///		Summary description for period_top.
	/// </summary>
	public class period_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Used only through Info(n), whose results are the texts of the Delete confirmation and
        /// the missing-help alert.
        /// </summary>
        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

    
		private void Page_Load(object sender, System.EventArgs e)
		{

			// First request: only Add is usable. The flag is seeded false so that the (bool)
			// unboxing of theToolbarButtonClick on later postbacks always finds a value.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnQuit",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",true);
		
				ViewState.Add("theToolbarButtonClick",false);
			}
			else
			{
				if (Request.QueryString["Event"] == "Delete")
				{			
					// This request is the repost made by the Delete confirmation. Resetting the
					// form action to Event=false keeps the next ordinary post from running this
					// branch again.
					JSUtil.ExecuteBlock(this,"window.document.period_top.action=\"period_top.aspx?Event=false\";");
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",true);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnQuit",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSave",false);
					Session.Remove("Event");
					// The main frame's page reads the event from the session. The submit on the
					// next line makes it act while the toolbar returns to its Add-only state.
					Session.Add("Event","Delete");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].period_main");

				}
				else
				{
					// A one-shot flag that is consumed as soon as it is seen: Quit and Save are
					// disabled and Add is enabled. Edit and Delete keep whatever state they
					// already had, and the click flag is cleared.
					if (Session["thequitbuttonflage"]!=null)
					{
						Session.Remove("thequitbuttonflage");
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnQuit",false);
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",true);
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSave",false);
					
						ViewState.Add("theToolbarButtonClick",false);
					}
					else
					{
						// When a click set the flag on the previous request, this postback leaves
						// the buttons as that click set them and only clears the flag. Otherwise
						// the buttons follow the grid selection.
						if(!(bool) ViewState["theToolbarButtonClick"])
						{
							// No selection gives the initial Add-only state. With a selection,
							// Edit, Delete and Quit are enabled and Add is disabled, so adding and
							// editing never overlap.
							if (Session["DataGridSelection_period_top"] ==null)
							{
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSave",false);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnQuit",false);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",true);
							}
							else
							{
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",true);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",true);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSave",false);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnQuit",true);
								UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",false);
							}
						}
						else
							ViewState.Add("theToolbarButtonClick",false);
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Dispatches on the button's ToString() text, in the form "ToolbarButton - &lt;id&gt;".
		/// Every branch returns, so only one runs. A button id with no branch does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender , System.EventArgs e)
		{
            // Exit closes the window without submitting to the main frame. It only drops any
            // pending Event.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                Session.Remove("Event");
                JSUtil.CloseWindow(this);
                return;
            }

            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                // Enters add mode: only Save and Quit stay usable. The flag keeps those states
                // through the next postback instead of letting the selection rules override them.
                ViewState.Add("theToolbarButtonClick", true);
                Session.Remove("Event");
                Session.Add("Event", "Add");

                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSave", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnQuit", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnAdd", false);
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].period_main");
                return;
            }

            // Save changes only Delete. The other buttons keep the state left by the Add or Edit
            // that came before it.
            if (sender.ToString() == "ToolbarButton - btnSave")
            {
                ViewState.Add("theToolbarButtonClick", true);
                Session.Remove("Event");
                Session.Add("Event", "Save");
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnDelete", false);
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].period_main");
                return;
            }

            // Stores the selected id in Session["EventArg"] and asks for confirmation. An empty id
            // ends the click without a prompt. Confirming reposts frame_top's period_top with
            // Event=Delete, which Page_Load handles.
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                ViewState.Add("theToolbarButtonClick", false);
                string tem_id = Session["DataGridSelection_period_top"].ToString();
                Session.Add("EventArg", tem_id );
                if (tem_id != "")
                {
                    JSUtil.Confirm(this, hexiedb.Info(1014), "parent.frames[\"frame_top\"].period_top", "period_top.aspx?Event=Delete");
                }		

                return;
            }

            // Edit puts the toolbar in the same Save/Quit-only state as Add. It differs only in
            // the event name sent to the main frame.
            if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                ViewState.Add("theToolbarButtonClick", true);
                Session.Remove("Event");
                Session.Add("Event", "Edit");
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSave", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnQuit", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnAdd", false);
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].period_main");
                return;
            }

            // Quit returns to the initial Add-only state and clears the click flag, so the
            // selection rules apply again on the next postback.
            if (sender.ToString() == "ToolbarButton - btnQuit")
            {
                ViewState.Add("theToolbarButtonClick", false);
                Session.Remove("Event");
                Session.Add("Event", "Quit");
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSave", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnQuit", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnAdd", true);
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].period_main");
                return;
            }

            // Help is tried in order: a static period.htm under the application's help folder on
            // disk, then a help page through CommonPage/help.aspx when DBUtil.IsHelpExists
            // confirms one, otherwise an alert with hexiedb.Info(1400).
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                ViewState.Add("theToolbarButtonClick", false);
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\SoftwareInfo\period.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/SoftwareInfo/period.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("BaseInfo/SoftwareInfo/period.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/SoftwareInfo/period.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, hexiedb.Info(1400));
                    }
                }
                return;
            }
		}
	}
}
