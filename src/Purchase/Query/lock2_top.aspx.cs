/*
 * Handles the toolbar of the lock2 frame set: Exit closes the window, Query calls the client-side
 * query() function, and Help opens a help page or shows a message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Query
{
	public class lock2_top : System.Web.UI.Page
	{
		#region init

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region EventHandler

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string sender.ToString() returns, which ends in the
			// button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}		
			else if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				// The query itself runs in the browser; this only emits a startup call to query().
				JSUtil.ExecuteStartup(this,"query();");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help looks first for a static file under the application's help folder, then for
				// help registered in the database, and otherwise alerts the text Info(1400)
				// returns.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Purchase\Query\plan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Query/plan.htm", 250);
					return;
				}
				else if (DBUtil.IsHelpExists("Purchase/Query/plan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Query/plan.aspx",250);
					return;
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}			
			}
		}

		#endregion
	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	}
}
