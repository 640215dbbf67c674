/*
 * Handles the toolbar frame of the consignment1 query. Exit closes the window, Query makes the
 * browser call the client-side function query() when the response loads, and Help uses the same
 * lookup as the other pages. Help tries a static file first, then a database help record, then
 * message 1400.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment1_top 的摘要说明。
	/// </summary>
	public class consignment1_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
			// The button is identified by the exact text of sender.ToString().
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}			
			else if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				// No server-side query runs here; the registered startup script only calls
				// query(), which must exist in the page's client markup.
				JSUtil.ExecuteStartup(this,"query();");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The static help file is preferred; Help.aspx is used only when the database has
				// a help record for the page.
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Query\\consignment1.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Query/consignment1.htm", 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Query/consignment1.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Query/consignment1.aspx", 250);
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
