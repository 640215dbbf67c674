/*
 * Toolbar frame of a page split into frames. It changes no data itself. Each button stores a
 * command word in Session["EventArgs_setdate01"] and submits the form in another frame, which
 * reads that command: frame03 for most buttons, frame02 and then frame03 for Save. The add-row,
 * cut-row and save buttons are switched on and off here to keep the editing steps in order.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.PlanManage.MpsParameter
{
	public class setdate01 : System.Web.UI.Page
	{
	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A delete request returns to this frame as setdate01.aspx?Event=Delete. The event is
			// passed to frame03 through session, and the editing buttons are turned off.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("EventArgs_setdate01",Request.QueryString["Event"]);
				// Resets the form action to the plain page URL, so the next postback does not
				// carry the Event query string and repeat the delete.
				JSUtil.ExecuteBlock(this, @"setdate01.action=""setdate01.aspx""");
				
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave",false);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow",false);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow",false);		
				
				JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");
			}
			else if((Session["EventArgs_setdate03"] != null) && (Session["EventArgs_setdate03"].Equals("SucessCheck")))
			{
				Session.Remove("EventArgs_setdate03");						
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow",true);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow",true);				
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
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Each branch first stores its command in session, then submits the target frame,
				// which reads the command on its own postback; reversing this order would leave
				// the target frame with the old command.
				Session.Add("EventArgs_setdate01","Add");		
				//iframe submit
				JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");
			}
			else if (sender.ToString() == "ToolbarButton - btnAddRow")
			{
				// Adding a row also enables Save, which Delete, Save and Query turn off.
				Session.Add("EventArgs_setdate01","AddRow");	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave",true);		
				//iframe submit
				JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");
			}
			else if (sender.ToString() == "ToolbarButton - btnCutRow")
			{
				Session.Add("EventArgs_setdate01","CutRow");		
				//iframe submit
				JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");
			}
			else if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// Save submits frame02 first and then frame03, with the same command in session.
				// The row buttons stay off until Edit, or a successful check from frame03, turns
				// them on again.
				Session.Add("EventArgs_setdate01","Save");
				JSUtil.SubmitForm(this, "top.frames['frame02'].setdate02");
				//iframe submit
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow",false);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow",false);	
				
				JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");
			}
			else if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				Session.Add("EventArgs_setdate01","Edit");
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave",true);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow",true);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow",true);	
				JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");
			}
			else if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Confirm is given this frame and the Delete URL; the request that arrives with
				// Event=Delete is handled by the query-string branch in Page_Load.
				JSUtil.Confirm(this, "是否删除该记录？", "top.frames['frame01'].setdate01","setdate01.aspx?Event=Delete");
			}
			else if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave",false);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow",false);	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow",false);	
				// Query turns editing off and opens setdate04 as a dialog aimed at frame02's
				// setdate02 form.
				JSUtil.OpenDialog(this,"setdate04.aspx",680,480,"top.frames['frame02'].setdate02");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\PlanManage\MpsParameter\setdate.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/PlanManage/MpsParameter/setdate.htm", 250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MpsParameter/setdate.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=PlanManage/MpsParameter/setdate.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}

	}
}
