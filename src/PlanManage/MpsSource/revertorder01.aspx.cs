/*
 * Acts as a toolbar page that drives the other frames of the revert screen. Query opens
 * revertorder04 as a dialog aimed at revertorder02 in frame02. Save sets a session flag and
 * submits revertorder03 in frame03. Help opens a static help file, falls back to database help,
 * and otherwise shows message 1400.
 */
using System;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsSource
{
	public class revertorder01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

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
			// Each button is checked with its own if, matched on the text its ToString returns.
			if ( sender.ToString()=="ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);

			if ( sender.ToString()=="ToolbarButton - btnQuery" )
				JSUtil.OpenDialog(this,"revertorder04.aspx",380,280,"parent.frames['frame02'].revertorder02");

			if ( sender.ToString()=="ToolbarButton - btnSave" )
			{
				// The flag must be set before the submit: revertorder03's Page_Load looks for
				// "Closed" under this key, then runs UpdateData.
				Session.Add("EventArgs_revertorder01","Closed");
				JSUtil.SubmitForm(this,"parent.frames['frame03'].revertorder03");
			}

			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsSource\\revertorder.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsSource/revertorder.htm",250);
				else if (DBUtil.IsHelpExists("PlanManage/MpsSource/revertorder.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/revertorder.aspx",250);
				else 
				{
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));
				}
			}
		}
	}
}
