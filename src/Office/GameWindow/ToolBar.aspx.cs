/*
 * Runs the game window's toolbar frame. It holds two toolbars, and only one is visible at a time.
 * With action=VisibleToolbar2 the second toolbar is shown. Any other request shows the first
 * toolbar and points frame_main at PlayGame.aspx. Buttons on both toolbars are told apart by their
 * caption text.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.GameWindow
{
	/// <summary>
	/// ToolBar 的摘要说明。
	/// </summary>
	public class ToolBar : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar2;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Request["action"] == "VisibleToolbar2")
			{
				f_toolbar1.Visible = false;
				f_toolbar2.Visible = true;
				// Resets the form named ToolBar to the bare page URL, so its postbacks arrive
				// without the action query string.
				JSUtil.ExecuteBlock(this,"ToolBar.action='ToolBar.aspx'");
				return ;
			}
			f_toolbar1.Visible = true;
			f_toolbar2.Visible = false;
			// This runs on every request outside the VisibleToolbar2 branch, postbacks included,
			// and reloads PlayGame.aspx in frame_main each time.
			JSUtil.ExecuteStartup(this,"parent.frames['frame_main'].location='PlayGame.aspx'");
			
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
			this.f_toolbar1.ButtonClick += new System.EventHandler(this.f_toolbar1_ButtonClick);
			this.f_toolbar2.ButtonClick += new System.EventHandler(this.f_toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton choose = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
		
			// Captions other than the two handled ones are ignored.
			switch(choose.Text)
			{
				case "全屏":
					JSUtil.ExecuteStartup(this,"parent.frames['frame_main'].location='PlayGame.aspx?action=fullscreen'");
					break;
				case "取消":
					f_toolbar1.Visible = true;
					f_toolbar2.Visible = false;
					break;
			}
		}

		private void f_toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton choose = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			switch(choose.Text)
			{
				case "帮助":
					// Help is looked up in order: a static page under the help folder, then a
					// database help entry, then alert message 1400.
					if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Office\GameWindow\booksliterature.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/help/Office/GameWindow/booksliterature.htm",250);
					}
					else
						if (DBUtil.IsHelpExists("Office/GameWindow/booksliterature.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/GameWindow/booksliterature.aspx",250);
					}
					else
					{
						ZenberiaDataBase database = new ZenberiaDataBase();
						JSUtil.Alert(this,database.Info(1400));
					}
					break;
				case "退出":		
					JSUtil.CloseParent(this);					
					break;				
			}		
		}
	}
}
