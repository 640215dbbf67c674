/*
 * Runs the toolbar of the order edit frame, telling each button click apart by the sender's
 * ToString text. Exit clears the Session "Event" value and closes the window. Help opens a static
 * or database help page beside it. Quit, Query, Save and Edit store their own name in Session
 * "Event" and then submit the editorder_main form in the parent's frame_main, which can read that
 * value on its postback.
 */
using System;
using System.IO;
using System.Web.UI;

namespace brametra.Production.Order
{
	public class editorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e){}
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the toolbar click handler and the Load
		/// handler are attached before the Init stage finishes.
		/// </summary>
		protected override void OnInit(EventArgs e){InitializeComponent();base.OnInit(e);}
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			this.Load += new System.EventHandler(this.Page_Load);

		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{			
				// Any earlier Event value is dropped, so a page that reads Session "Event" after
				// the window closes finds nothing pending.
				if(Session["Event"] != null)
				{
					Session.Remove("Event");
				}
				JSUtil.CloseWindow(this);

			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help file under the application's help folder is used first. The
				// database help page is tried only when that file is absent.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\editorder.htm"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page) this,Request.ApplicationPath+"/help/Production/Order/editorder.htm",250);
				}
				else if(DBUtil.IsHelpExists("Production/Order/editorder.aspx"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page) this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/Order/editorder.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnQuit") 
			{
				if(Session["Event"] != null)
				{
					Session.Remove("Event");
				}
				Session.Add("Event","Quit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editorder_main"); 
			}			
			else if(sender.ToString() == "ToolbarButton - btnQuery") 
			{
				if(Session["Event"] != null)
				{
					Session.Remove("Event");
				}
				Session.Add("Event","Query");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editorder_main"); 
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")
			{
				if(Session["Event"] != null)
				{
					Session.Remove("Event");
				}
				Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editorder_main"); 
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				if(Session["Event"] != null)
				{
					Session.Remove("Event");
				}
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editorder_main"); 
			}

		}
	}
}
