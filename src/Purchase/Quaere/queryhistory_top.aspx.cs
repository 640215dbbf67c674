/*
 * Gives a logged-in user a toolbar frame whose buttons either close the parent window or open
 * help. Users without a session id are sent to the login page before anything else runs. The
 * toolbar is adjusted once, on the first request, using the user id and a page code. For help, the
 * page looks first for a static help file on disk. If there is none, it checks for a help record
 * in the database, and if that is missing too it shows message 1400 from ZenberiaDataBase.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Quaere
{
	/// <summary>
	/// queryhistory_top 的摘要说明。
	/// </summary>
	public class queryhistory_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty "uid" ends the request at the login redirect, so every later step
			// can assume Session["uid"] holds a non-empty value.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				// Runs only on the first GET; on postbacks the toolbar keeps the state it was
				// given here.
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "184");
			}
			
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the exact text of sender.ToString(), so renaming a button
			// id breaks the matching branch.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}			
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The static file under the application's help folder is preferred; the
				// database-backed Help.aspx page is only the fallback.
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Quaere\\queryhistory.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Quaere/queryhistory.htm", 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Quaere/queryhistory.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Quaere/queryhistory.aspx", 250);
					}
					else
					{
						ZenberiaDataBase myHexiedatabase = new ZenberiaDataBase();
						JSUtil.Alert(this, myHexiedatabase.Info(1400));
					}
				}
			}
		}
	}
}
