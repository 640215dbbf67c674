/*
 * Toolbar frame for an update page that handles three buttons, identified by the sender's string
 * form. Exit clears the shared Session "Event" and closes the parent window. Help opens a help
 * page beside the window. OK sets "Event" to "Yes" and submits the form in the frame_main frame so
 * that page can act on it.
 */
using System;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Working
{
	/// <summary>
	/// update_top 的摘要说明。
	/// </summary>
	public class update_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持。这个方法的内容
			// 不能用代码编辑器修改。
			//
			this.InitializeComponent();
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
			//退出
			if (sender.ToString().Trim() == "ToolbarButton - btnExit") 
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
				return;
			}

			//帮助
			if (sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// Help is looked for first as a static file under the application's help folder,
				// then through the common help page when DBUtil reports an entry for this page
				// name. An alert is shown only when neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Working\\update.htm"))//如果文件存在
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Production\\Working/update.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Production\\Working/update.aspx") == true)
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production\\Working/update.aspx",250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
				}
				return ;
			}

			//确定
			if (sender.ToString().Trim() == "ToolbarButton - btnOk") 
			{
				// Clearing and re-adding leaves "Yes" as the only event the main frame sees when
				// its form arrives.
				Session.Remove("Event");//清除Session值
				Session.Add("Event","Yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].update_main" );
			}
		}
	}
}
