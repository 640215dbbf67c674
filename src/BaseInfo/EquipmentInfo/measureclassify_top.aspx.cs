/*
 * Drives the toolbar in the top frame of the measure classification screen and steers the main
 * frame through Session state. A toolbar click stores an event name in Session["Event"] and then
 * submits the form `measureclassify_main` in the sibling frame `frame_main`, so the request there
 * runs with that event already stored. Flags left in Session by other requests ("ClickTree",
 * "Success") decide which buttons are enabled, and each flag is cleared once used. Toolbar1 is the
 * browsing mode, and Toolbar2 (save and exit) is shown while an add or edit is in progress.
 */
namespace brametra.BaseInfo.EquipmentInfo {
	using System;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
    using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;
    using brametra.CustomControl;
    

    public class measureclassify_top : System.Web.UI.Page {

        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        protected Toolbar Toolbar1;
        protected Toolbar Toolbar2;
        /// <summary>
        /// Used here only to fetch message 1400 when no help page exists.
        /// </summary>
        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
        protected DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e) {
            // A missing or empty uid ends the request at the login page; Response.End stops the
            // rest of Page_Load from running.
            if ((Session["uid"] == null) || (Session["uid"].ToString() == "")) {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (Session["nMenuNO"] != null)
            {
                // The stored size is read as "width,height,max"; for example "800,600,max"
                // maximises the dialog at 800 by 600 with left and top set to -1.
                string strSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                if (strSize != null)
                {
                    string[] s = strSize.Split(',');
                    // GetUpperBound(0) == 2 means exactly three parts, so a string with two or
                    // four parts leaves the dialog settings as they were.
                    if (s.GetUpperBound(0) == 2 && s[2].ToLower() == "max")
                    {
                        DialogDblMaxMin1.IsDialogMax = true;
                        DialogDblMaxMin1.DialogLeft = -1;
                        DialogDblMaxMin1.DialogTop = -1;
                        try
                        {
                            // A width or height that fails to parse is ignored, and the dialog
                            // keeps its earlier value for that setting.
                            DialogDblMaxMin1.DialogWidth = int.Parse(s[0]);
                        }
                        catch { }
                        try
                        {
                            DialogDblMaxMin1.DialogHeight = int.Parse(s[1]);
                        }
                        catch { }
                    }
                }
            }
			// On first load, add, edit and delete stay disabled until a tree click sets the
			// "ClickTree" flag.
			if (!IsPostBack) {
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(),"370"); 
				UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);

				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
			}
            if (Session["ClickTree"] != null)
            {
                // "true" (a normal node) enables all three buttons, while "rootclick" enables only
                // 增加; the flag is then cleared so a later postback does not enable them again.
                if (Session["ClickTree"].ToString() == "true")
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
                    UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
                    UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
                    Session["ClickTree"] = null;
                    Toolbar1.Visible = true;
                    Toolbar2.Visible = false;
                }
                else if (Session["ClickTree"].ToString() == "rootclick")
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
                    UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                    UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
                    Session["ClickTree"] = null;
                    Toolbar1.Visible = true;
                    Toolbar2.Visible = false;
                }
            }
            // The delete confirmation reloads this page with ?Event=Delete; the value is copied
            // into Session, and the form action is reset to the bare URL so later postbacks do not
            // repeat the delete.
            if (Request.QueryString["Event"] != null) {
			    Session.Add("Event",Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this, "measureclassify_top.action=\"measureclassify_top.aspx\"");
		    }
			if (Session["Success"] != null) {
				switch (Session["Success"].ToString()) {
					// "OK" returns the toolbar to browsing mode with the buttons disabled and
					// clears the flag, so it takes effect only once.
					case "OK":
						UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
						UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
						UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
                        Session["Success"] = null;
						Toolbar1.Visible = true;
						Toolbar2.Visible = false;
						break;
				}
			}

			if (Session["Event"] != null) {

				// Session["Event"] is not cleared here, so "Delete" is forwarded to the main frame
				// on every load while it remains the stored event.
				switch (Session["Event"].ToString()) {
                    
					case "Delete":

                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].measureclassify_main");
                        break;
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
            this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, EventArgs e) {
			// Buttons are matched on the sender's ToString() text, so each case depends on the
			// "ToolbarButton - " prefix followed by the button ID.
			switch(sender.ToString()) {
				case "ToolbarButton - btnExit":
                    JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnHelp":
                    // Help is resolved in order: a static file under help/, then a help page known
                    // to DBUtil, and otherwise a message alert.
                    if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\EquipmentInfo\measureclassify.htm")) {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/BaseInfo/EquipmentInfo/measureclassify.htm", 250);
                    }
                    else {
                        if (DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/measureclassify.aspx")) {
                            JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/measureclassify.aspx" , 250);
                        }
                        else {
                            JSUtil.Alert(this,hexiedb.Info(1400));
                        }
                    }
					break;
				// Add and edit switch to Toolbar2 before the main frame is posted, so only save
				// and exit are offered while editing.
				case "ToolbarButton - btnAdd": 
					Toolbar1.Visible = false;
					Toolbar2.Visible = true;
					Session.Add("Event","AddMeasure");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureclassify_main");
					break;
				case "ToolbarButton - btnEdit": 
					Toolbar1.Visible = false;
					Toolbar2.Visible = true;
					Session.Add("Event","EditMeasure");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureclassify_main");
					break;
				case "ToolbarButton - btnDelete": 
                    // Nothing is deleted here; confirming reloads the top frame with Event=Delete,
                    // which Page_Load then forwards to the main frame.
                    JSUtil.Confirm(this,"您确认要删除这些数据吗？","parent.frames[\"frame_top\"].measureclassify_top","measureclassify_top.aspx?Event=Delete");
					break;
			 }
		}

		private void Toolbar2_ButtonClick(object sender, EventArgs e) {
			switch(sender.ToString()) {
				case "ToolbarButton - btnEditExit":
					Toolbar1.Visible = true;
					Toolbar2.Visible = false;
					// Leaving edit mode disables the buttons again, so a node must be selected
					// before the next action.
					UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
					UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
					UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
					Session.Add("Event","bar2exit");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureclassify_main");
					break;

				case "ToolbarButton - btnEditSave":
					// Toolbar2 stays visible after a save; the "Success" = "OK" branch in
					// Page_Load switches back to Toolbar1.
					Session.Add("Event","SaveNode");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureclassify_main");
					break;
			}
		}
    }
}
