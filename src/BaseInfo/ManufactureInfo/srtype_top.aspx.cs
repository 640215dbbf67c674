/*
 * Runs the top-frame toolbar of a two-frame editing screen and drives the main frame by putting an
 * action name in Session["Event"] and then submitting the srtype_main form in frame_main. Toolbar1
 * is the browse toolbar and Toolbar2 the edit-mode toolbar. The click handlers and Page_Load
 * switch between them. Session keys carry state between the frames: ClickTree enables the browse
 * buttons, and SaveError or EditSaveError reopen edit mode. A Delete request takes a round trip
 * through this page's own query string before it reaches the main frame.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Configuration;

	public class srtype_top : System.Web.UI.Page
	{
		/// <summary>
		/// Toolbar1 holds Add, Edit, Delete, Help and Exit; Toolbar2 holds the edit-mode Save and
		/// Exit buttons, and every path that changes one toolbar's visibility sets the other to the
		/// opposite.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid means no login, so the request is sent to the login page and
			// ended before any toolbar logic runs.
			if(    null == Session["uid"] || Session["uid"].ToString()==""   )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			// A save-error flag keeps the page in edit mode. The flag is cleared and the matching
			// Add or Edit event is set again, so the resubmitted main frame reopens the same
			// editor; the early return skips the rest of Page_Load.
			if(Session["SaveError"]!=null || Session["EditSaveError"]!=null)
			{
				this.Toolbar1.Visible = false;
				this.Toolbar2.Visible = true;
				if(Session["SaveError"]!=null)
				{
					Session["SaveError"] = null;
					Session.Add("Event","Addsrtype");
				}
				else if(Session["EditSaveError"]!=null)
				{
					Session["EditSaveError"] = null;
					Session.Add("Event","Editsrtype");
				}
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].srtype_main");
				return;
			}
			else
			{
				this.Toolbar1.Visible = true;
				this.Toolbar2.Visible = false;
			}
			if(!IsPostBack)
			{
                			UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"42");

				if(Session["nMenuNO"]!=null)
				{
					string s = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(s!=null)
					{
						string [] Para = s.Split(',');
						// Only a size string with exactly three comma-separated parts whose third
						// part is "max" (any case) applies; for "800,600,max" the width is 800 and
						// the height 600.
						if(Para.GetUpperBound(0) == 2 && Para[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							// A part that is not an integer leaves that dimension unchanged and
							// does not stop the other from being set.
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(Para[0]);
							}
							catch
							{}
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(Para[1]);
							}
							catch
							{}
						}
					}
				}
			}
			// With no ClickTree key the editing buttons stay disabled; the value "true" enables
			// them once and is then removed, and any other value leaves the buttons as they are.
			if(Session["ClickTree"]==null)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
			}
			else if(Session["ClickTree"].ToString()=="true")
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",true);
				this.Toolbar1.Visible = true;
				this.Toolbar2.Visible = false;
				Session.Remove("ClickTree");
			}
			// The delete confirmation reloads this page with Event=Delete; that value is copied
			// into the session so the switch below can forward it to the main frame.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"srtype_top.action=\"srtype_top.aspx\"");	
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Delete":
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].srtype_main");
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's text, which has the form "ToolbarButton - "
			// followed by the button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				// The tree-selection keys are cleared only when Name1 is present, before the
				// parent window closes.
				if(Session["Name1"]!=null)
				{
					Session.Remove("Name1");
					Session.Remove("ID1");
					Session.Remove("flag1");
					Session.Remove("node11");
					Session.Remove("node22");
					Session.Remove("node33");
				}
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{ 
				// A static help page on disk is preferred, then database-backed help through
				// help.aspx; if neither exists, message 1400 is shown.
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\BaseInfo\\ManufactureInfo\\srtype.htm") )
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/ManufactureInfo/srtype.htm",250);
				}
				else 
				{
					if(DBUtil.IsHelpExists("BaseInfo/ManufactureInfo/srtype.aspx"))
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=BaseInfo/ManufactureInfo/srtype.aspx",250);
					else
					{		
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
						return;
					}
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				this.Toolbar1.Visible = false;
				this.Toolbar2.Visible = true;
				Session.Add("Event","Addsrtype");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].srtype_main");	
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				this.Toolbar1.Visible = false;
				this.Toolbar2.Visible = true;
				Session.Add("Event","Editsrtype");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].srtype_main");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// No data is deleted here; confirming leads to srtype_top.aspx?Event=Delete, which
				// Page_Load turns into a Delete event for the main frame.
				JSUtil.Confirm(this,"您确认要删除这些数据吗？","parent.frames[\"frame_top\"].srtype_top","srtype_top.aspx?Event=Delete");
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			// Leaving edit mode clears the same tree keys as Exit, restores the browse toolbar and
			// resubmits the main frame.
			if(sender.ToString()=="ToolbarButton - btnEditExit")
			{
				if(Session["Name1"]!=null)
				{
					Session.Remove("Name1");
					Session.Remove("ID1");
					Session.Remove("flag1");
					Session.Remove("node11");
					Session.Remove("node22");
					Session.Remove("node33");
				}
				this.Toolbar1.Visible= true;
				this.Toolbar2.Visible= false;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].srtype_main");
				return;
			}
			
			// Toolbar2 stays visible after a save; if a SaveError or EditSaveError flag is found
			// on a later load, Page_Load keeps edit mode.
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Session.Add("Event","SaveNode");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].srtype_main");
				
			}
		}
	}
}
