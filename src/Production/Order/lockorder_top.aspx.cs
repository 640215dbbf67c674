/*
 * Toolbar frame of the order-lock screen. Exit drops any pending event and closes the parent
 * window. Help opens a static help file or a database-backed help page, or shows an alert if
 * neither exists. Yes stores "Yes" in Session["Event"] and submits the lockorder_main form in
 * frame_main, whose Page_Load performs the lock and removes the event.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.Production.Order
{
	/// <summary>
	/// lockorder_top 的摘要说明。
	/// </summary>
	public class lockorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region Toolbar单击事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")//退出
			{
				Session.Remove("Event");//(封锁)
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")//帮助
			{
				string LocalhelpPath =Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\lockorder.htm";
				string WebhelpPath=Request.ApplicationPath+"/help/Production/Order/lockorder.htm";
				string systemhelppath="Production/Order/lockorder.aspx";

				// LocalhelpPath is only checked on disk; the browser is sent to WebhelpPath.
				if(System.IO.File.Exists(LocalhelpPath))
					JSUtil.OpenIEWindowRight(this,WebhelpPath,250) ;
				else
				{
					if(DBUtil.IsHelpExists(systemhelppath))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName="+systemhelppath,250);
					else
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnYes")//确定
			{
				Session.Remove("Event");//(封锁)
				Session.Add("Event","Yes");//(封锁)
				// The event must already be in the session when the main frame posts, because its
				// Page_Load reads it during that request.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockorder_main");

			}
		}
		#endregion
	}
}
