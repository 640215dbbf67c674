/*
 * Runs the toolbar in the top frame of the edit screen, handling only Exit and Help. Exit clears
 * Session["Event"] and calls JSUtil.CloseParent. Help looks for edit.htm first, then help
 * registered for edit.aspx, and otherwise shows message 1400.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Materiel
{
	/// <summary>
	/// edit_top 的摘要说明。
	/// </summary>
	public class edit_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	private void Page_Load(object sender, System.EventArgs e)
	{
				
	}



		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			// Buttons are matched by the text of sender.ToString(), so the button IDs must stay
			// btnExit and btnHelp.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The file path is built from the application's physical root, and the window URL
				// from its virtual path.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Materiel\\edit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Production/Materiel/edit.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Production/Materiel/edit.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/Materiel/edit.aspx",250);
					else
						JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
				}
			}
		}
	}
}
