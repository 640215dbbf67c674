/*
 * Toolbar frame of the missing-bill page. Exit closes the window. Help opens a static help file,
 * else a help-table entry, else an alert. Query sets the session flag "nobill01disp" and submits
 * the nobill02 form, so that page calls its stored procedure on its next load.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.PlanManage.MrpPreparative
{
	/// <summary>
	/// nobill01 的摘要说明。
	/// </summary>
	public class nobill01 : System.Web.UI.Page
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
			// 在此处放置初始化页的用户代码
		}
		/// <summary>
		/// 工具条事件处理
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the sender's string form, so each branch depends on the exact
			// button ID inside that text.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The static help file is preferred, and the help table is consulted only when the
				// file is absent.
				if(File.Exists(this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\PlanManage\\MrpPreparative\\nobill.htm"))
				{     //如果有专用帮助文件，显示专用帮助信息
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/help/PlanManage/MrpPreparative/nobill.htm",250);
				} 
				else if(DBUtil.IsHelpExists("PlanManage/MrpPreparative/nobill.aspx"))
				{     //如果没有专用帮助文件，但在帮助表中存在帮助信息，显示标准帮助信息
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/CommonPage/Help"+".aspx?FileName=PlanManage/MrpPreparative/nobill.aspx",250);
				}
				else
				{        //如果没有帮助信息，显示提示信息
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				Session.Add("nobill01disp","disp");
				// This submit targets parent.frames rather than top.frames, so it relies on
				// nobill02 being a sibling frame of this page.
				JSUtil.SubmitForm(this,"parent.frames['frame02'].nobill02");
			}
		}
	}
}
