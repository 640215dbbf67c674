/*
 * Toolbar frame for the lock1 view. Exit closes the window, Query registers a call to the
 * client-side query() function, and Help opens a help page beside the current one.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class lock1_top : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Buttons are matched by the sender's ToString text. Help looks for the static plan.htm
		/// file first, then for a plan entry reported by DBUtil, and otherwise alerts message 1400.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{				
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{				
        JSUtil.ExecuteStartup(this,"query();");
        return;
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Query\\plan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Query/plan.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Query/plan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Query/plan.aspx",250);
				}
				else
				{
					ZenberiaDataBase hdb=new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));
				}
			}

		}
	}
}
