/*
 * Handles this page's toolbar. Exit closes the window. Help opens a static help file if one
 * exists, then a database help page, and otherwise shows message 1400. Query sets a session flag
 * and submits the queryfuture02 form in frame02.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.PlanManage.MrpManage
{
	public class queryfuture01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			
			if(sender.ToString()=="ToolbarButton - btnHelp")
			
			{
				// The static file is checked on disk under the application's physical root, and
				// that file is preferred over help held in the database.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\queryfuture.htm"))
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath +"/help/PlanManage/MrpManage/queryfuture.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("PlanManage/MrpManage/queryfuture.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/queryfuture.aspx",250);
					}
					else
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
			
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				// The "queryfuture01" flag is set before the frame02 form is submitted, so that page
				// sees it on its postback.
				Session.Add("queryfuture01","Disp");
				JSUtil.SubmitForm(this,"top.frames['frame02'].queryfuture02");			
			}


		}
}
}
