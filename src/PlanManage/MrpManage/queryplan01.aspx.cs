/*
 * Handles the plan query frame's toolbar. Exit closes the window. Help tries a static help file,
 * then the database help entry, then an alert. Query opens queryplan04.aspx as a 680 by 480 dialog
 * aimed at queryplan02 in frame02, and unlike queryold01 it sets no session flag.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO;
	using brametra.CustomControl;

	/// <summary>
	/// queryplan01 的摘要说明。
	/// </summary>
	public class queryplan01 : System.Web.UI.Page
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
			
			// The file check uses the physical application root, while both help URLs use the
			// virtual path.
			if(sender.ToString()=="ToolbarButton - btnHelp")  
			{
				// FileName列表示了文件档案中是否存在对应的帮助文件
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\queryplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/queryplan.htm" , 250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MrpManage/queryplan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/queryplan.aspx", 250);
				}
				else
				{
					ZenberiaDataBase theDataBase = new ZenberiaDataBase();			
					JSUtil.Alert(this,theDataBase.Info(1400));	
				}

			}
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"queryplan04.aspx",680,480,"top.frames['frame02'].queryplan02");
			}
		
		}
	}
}
