/*
 * Toolbar page for the sales-order search screen: the query button opens search04.aspx as a
 * 500×330 dialog aimed at search02 in frame02, exit closes the window, and help is looked up first
 * as a static page and then as a database entry.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
using brametra.CustomControl;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	///			search01 的摘要说明。
	/// </summary>
	public class search01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web Form 设计器生成的代码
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

		/// <summary>
		/// Buttons are matched by the sender's ToString text; each check is a separate if, and at
		/// most one can match.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog((Page)this,"search04.aspx",500,330,"top.frames['frame02'].search02");
			}
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MrpSource\\search.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpSource/search.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpSource/search.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/search.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));			
				}
			}
		}
	}
}
