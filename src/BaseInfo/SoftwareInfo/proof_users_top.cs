/*
 * Drives a toolbar frame whose buttons tell a sibling frame what to do. After a login check,
 * Page_Load decides which of Save, Add and Delete are enabled: on first load it uses a one-shot
 * session flag, and afterwards it uses the grid selection held in session. The flag is moved from
 * Session into ViewState on the first request, so it survives postbacks but is consumed only once.
 * Each button click stores its verb in Session["Event"] and submits the proof_users_main form in
 * the frame_main frame, which reads that verb.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// Summary description for proof_users_top.
	/// </summary>
	public class proof_users_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a non-empty uid in session go to the login page before any toolbar
			// state is touched.
			if(Session["uid"] == null || Session["uid"].ToString() == "") //检测用户是否登录
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//修改工具栏按钮状态
 
			if(!this.IsPostBack)
			{
				// A missing Proof_ToolbarState session value disables all three buttons. A present
				// value enables Add and is then removed, so a later fresh load starts disabled
				// again.
				if(Session["Proof_ToolbarState"] == null)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
					ViewState.Add("Proof_ToolbarState", false);
				}
				else
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
					Session.Remove("Proof_ToolbarState");
					ViewState.Add("Proof_ToolbarState", true);
				}
			}

			// ViewState always holds a bool here, because both first-load branches store one;
			// first loads and postbacks both pass through this block.
			if( (bool)ViewState["Proof_ToolbarState"] == true)
			{
				if(Session["DataGridSelection"] == null)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				}
				else
				{
			
					// The selection is a comma-separated list: "a" gives an upper bound of 0 and
					// "a,b" gives 1, and both cases enable Add and Delete alike.
					string dgs = Session["DataGridSelection"].ToString();
					string[] SelectedDataGridString;
					SelectedDataGridString = dgs.Split(',');
								
					if(SelectedDataGridString.GetUpperBound(0) == 0)
					{
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
					}
					else if(SelectedDataGridString.GetUpperBound(0) > 0)
					{
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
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
			// The sender's ToString is compared with the text "ToolbarButton - " plus the button
			// ID, so renaming a button ID means changing these strings too.
			if(sender.ToString() == "ToolbarButton - btnExit")		
			{
				// Exit clears the session entries used by the editing frames before closing the
				// window.
				Session.Remove("DeleteproofparameterArray");
				Session.Remove("DeleteproofparaString");
				Session.Remove("SaveProofparameter");
				Session.Remove("SaveProof_dt");
				Session.Remove("ArrParameter");
				JSUtil.CloseWindow(this);

			}

			if(sender.ToString() == "ToolbarButton - btnAdd")		
			{
				

				// Removing before adding keeps the key holding a single current verb, which the
				// main frame reads after the form is submitted.
				Session.Remove("Event");
				Session.Add("Event", "Add");

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);
	
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].proof_users_main");

			}

			if(sender.ToString() == "ToolbarButton - btnDelete")		
			{
				Session.Remove("Event");
				Session.Add("Event", "Delete");

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);

				JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].proof_users_main");
			}


			if(sender.ToString() == "ToolbarButton - btnSave")	
			{

				Session.Remove("Event");
				Session.Add("Event", "Save");

	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
	

				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].proof_users_main");

			}


		}
	}
}
