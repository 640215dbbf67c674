/*
 * Runs the toolbar in the approval page's top frame: it checks the login and toggles Save, Quit
 * and Edit, so editing is either on or off. Each action is passed to the main frame by putting its
 * name in Session["Event"] and submitting that frame. Exit and Help are handled here, and
 * auditinglock only registers an empty load handler.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	
	public class auditing_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}   	
			// On the first visit only Edit is enabled. Edit turns on Save and Quit and disables
			// itself, and Save or Quit bring back this starting state.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnQuit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by the
		/// button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{	
			if(sender.ToString()==@"ToolbarButton - btnExit")
			{
				// Clears any pending action so the main frame does not run it on a later postback,
				// then closes the window.
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()==@"ToolbarButton - btnQuit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnQuit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
				Session.Remove("Event");
				Session.Add("Event","Quit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");	
			}
			if(sender.ToString()==@"ToolbarButton - btnSave")
			{
			
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnQuit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
				Session.Remove("Event");
				Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
			}
			if(sender.ToString()==@"ToolbarButton - btnEdit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnQuit", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				Session.Remove("Event");
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
			}
			if(sender.ToString()==@"ToolbarButton - btnHelp")
			{
				// Help first looks for a static page under the help folder, then for a help entry
				// in the database, and otherwise shows the text db.Info returns for 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\auditing.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Order/auditing.htm",250);
					return;
				}
				if (DBUtil.IsHelpExists("Production/Order/auditing.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Order/auditing.aspx",250);
					return;
				}
				ZenberiaDataBase db = new ZenberiaDataBase();
				JSUtil.Alert(this,db.Info(1400));
			}
			if(sender.ToString()==@"ToolbarButton - btnOutput")
			{
				// Output leaves the button states as they are, so it works in both edit and view
				// mode.
				Session.Remove("Event");
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
			}
		}			
	}


	public class auditinglock : System.Web.UI.Page
	{
		#region Web Form 设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	}
}
