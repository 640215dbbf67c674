/*
 * Handles the toolbar for the batch frames. Exit closes the window. Save sets a session flag and
 * submits the left frame's batch_left form. Help opens a static help page if one exists, otherwise
 * the database help page, and alerts if neither exists.
 */
namespace brametra.PlanManage.MpsManage{
	using System;


	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.IO;

	public class batch_top : System.Web.UI.Page {

		#region 自动生成的代码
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

		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//button 分工  退出  保存   帮助
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}  
			if (sender.ToString()=="ToolbarButton - btnSave")
			{		
				Session.Add("SaveVar","SaveVar");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].batch_left");
				return;
			} 
			// The static file under help takes precedence over the help registered in the
			// database.
			if (sender.ToString()=="ToolbarButton - btnHelp")			{								if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsManage\\batch.htm"))				{					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsManage/batch.htm",250);					return;				}																			if (DBUtil.IsHelpExists("PlanManage/MpsManage/batch.aspx"))				{					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsManage/batch.aspx",250);					return;				}				else				{					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));									}			}
		}
		#endregion
	}
}
