/*
 * Turns toolbar clicks of the edit frameset into session Event values and submits the form of the
 * frame that handles them. Edit, add, save, delete, quit and exit go to the frame editworking_b.
 * Query sends Query_to_m to editworking_m, which validates the order number. Help looks for a
 * static page first, then a database entry, then shows a stock message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Security.Principal;
using System.IO ;

using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Working
{
	public class editworking_t : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
			private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
		
                // The physical help file is tried first, then DBUtil.IsHelpExists for the same
                // page; the alert is shown only when both fail.
                if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Working\\editworking.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/help/Production\Working/editworking.htm",250);		
				}
				else if(DBUtil.IsHelpExists(@"Production\Working/editworking.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/CommonPage/Help.aspx?FileName=Production\Working/editworking.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{	
				// Event is set before submitting so the receiving frame finds it when its post is
				// handled.
				Session.Add("Event","bg_edit");							
				JSUtil.SubmitForm(this,"parent.frames['editworking_b'].editworking_b");
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{				
				Session.Add("Event","bg_Add");
				JSUtil.SubmitForm(this,"parent.frames['editworking_b'].editworking_b");
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames['editworking_b'].editworking_b");
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				Session.Add("Event","Delete");
				JSUtil.SubmitForm(this,"parent.frames['editworking_b'].editworking_b");
			}
			if(sender.ToString()=="ToolbarButton - btnQuit")
			{
				Session.Add("Event","cancle");
				JSUtil.SubmitForm(this,"parent.frames['editworking_b'].editworking_b");
			}	
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				Session.Add("Event","Query_to_m");
				JSUtil.SubmitForm(this,"parent.frames['editworking_m'].editworking_m");
			}
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Exit sends the same cancle event as quit, so editworking_b gets it before this
				// window closes.
				Session.Add("Event","cancle");
				JSUtil.SubmitForm(this,"parent.frames['editworking_b'].editworking_b");
				JSUtil.CloseWindow(this);
			}
		}

	}
}
