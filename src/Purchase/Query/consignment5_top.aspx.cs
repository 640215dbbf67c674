/*
 * Toolbar frame for the consignment5 query. Exit closes the window, Query registers a call to the
 * client-side query() function, and Help opens a help page beside the current one.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class consignment5_top : System.Web.UI.Page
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
		/// Buttons are told apart by the sender's ToString text. Help first looks for a static
		/// consignment5.htm under the application's help folder, then for an entry DBUtil reports.
		/// If neither exists, it alerts message 1400 from ZenberiaDataBase.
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
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Query\\consignment5.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Query/consignment5.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Query/consignment5.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Query/consignment5.aspx",250);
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
