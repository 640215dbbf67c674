/*
 * Handles the query toolbar. Exit closes the window. Help opens a static help file, else a
 * database help page, else message 1400. Query opens query04.aspx as a dialog.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.IO;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using CrystalDecisions.CrystalReports.Engine;
	public class query01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				//关闭按钮
				JSUtil.CloseWindow(this);
				return;
			}
            
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				if ( File.Exists(Server.MapPath( Request.ApplicationPath)+@"\help\PlanManage\MrpManage\query.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/query.htm",250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MrpManage/query.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/query.aspx",250);
				}
				else
				{
					JSUtil.Alert(this ,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnQuery")
			{
				// The last argument names query02 in frame02 instead of this page. query02 reads
				// its search mode and range from Session["query04_title"] and
				// Session["query04_data"].
				JSUtil.OpenDialog(this,"query04.aspx",680,480,"top.frames['frame02'].query02");
			} 
		}
	}
}
