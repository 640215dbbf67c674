/*
 * Serves the toolbar frame of the MRP calculation screen. Its buttons close the window or open
 * help. The calculate button sets a session flag and hands control through JSUtil.SubmitForm to
 * mrpcount_mid in frame_mid, which then triggers mrpcount_down.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MrpManage
{
	public class mrpcount_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 界面上功能按钮用到的自定义方法
		/// <summary>
		/// Buttons are told apart by the text sender.ToString() returns, so matching depends on the
		/// ids btnExit, btnHelp and btnCalculate. Help is looked for first as a static page under
		/// the application's help folder, then as a database help entry. If neither exists, the
		/// text from hdb.Info(1400) is shown.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MrpManage\\mrpcount.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/MrpManage/mrpcount.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpManage/mrpcount.aspx")) 
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/mrpcount.aspx",250);
				}
				else
				{
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnCalculate")
			{
				Session.Add("mrpcount_top_Calculate","StartCalculate");
				JSUtil.SubmitForm(this, "top.frames['frame_mid'].mrpcount_mid");
			}
		}
		#endregion
	}
}
