/*
 * Toolbar page for a frameset: a button click closes the window, opens help, or asks another frame
 * to query. Page_Load does nothing, and all behaviour sits in Toolbar1_ButtonClick. That handler
 * tells buttons apart by their ToString text and returns after handling exit or help.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using DataTransformService;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MrpPreparative
{
	public class abnormity01 : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		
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
			//退出系统
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
                JSUtil.CloseWindow(this);
                return;
			}
			
			//显示模块帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Looks for a static help page first, then database help through the shared
				// viewer, and alerts a stored message when neither exists.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpPreparative\\abnormity.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpPreparative/abnormity.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpPreparative/abnormity.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpPreparative/abnormity.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
				return;
			}

			//上查询数据
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				// The flag is left in Session for the page in frame02, whose form is submitted
				// next so it can act on the flag during its own load.
				Session.Add("abnormity01disp","disp");
				JSUtil.SubmitForm(this,"top.frames['frame02'].abnormity02"); 
			}
		}
	}
}
