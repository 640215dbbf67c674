/*
 * Toolbar page for the new-style MPS print query. The query button puts a "query" flag in session
 * under query_mpsprintquerynew01 and submits the querynew02 form in frame02, which reads and
 * clears that flag. The help button opens a help page, and the exit button closes the window.
 */
using System;
using System.Data.SqlClient;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// querynew01 的摘要说明。
	/// </summary>
	public class querynew01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text the sender returns from ToString, so each case
			// string must match a toolbar button exactly; any other text does nothing.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnQuery":					Session.Add("query_mpsprintquerynew01","query");
					JSUtil.SubmitForm(this,"parent.frames['frame02'].querynew02");
					break;

				case "ToolbarButton - btnHelp":
					// Help is looked up in order: a static file under the application's help
					// folder, then a database help record, and failing both, ZenberiaDataBase
					// message 1400 is shown.
					if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\PlanManage\MpsPrint\querynew.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/" + @"PlanManage/MpsPrint/querynew.htm" ,250);
					}
						//如果没有但有记录，则从数据库中取相应数据
					else if (DBUtil.IsHelpExists(@"PlanManage/MpsPrint/querynew.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/querynew.aspx",250);
					}
						//如果既没有文件也没有数据库记录，则提示
					else
					{
						JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
					}
					break;

				case "ToolbarButton - btnExit":					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
