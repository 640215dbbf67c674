/*
 * Handles the toolbar of this query's top frame. Exit closes the window, and query runs the
 * client-side query() function through a startup script. Help opens a static help file, falls back
 * to a database help page, and otherwise alerts with the Info(1400) text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment3_top 的摘要说明。
	/// </summary>
	public class consignment3_top : System.Web.UI.Page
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
			// Dispatch compares the text from the clicked button's ToString, so a button whose
			// text matches no literal does nothing.
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnQuery") 
			{
				JSUtil.ExecuteStartup(this,"query();");
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp") 
			{
				// Checks the file on disk using a backslash path from the mapped root, then opens
				// it through a forward-slash URL.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\" + "help\\Purchase\\Query\\consignment3.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/Purchase/Query/consignment3.htm", 250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Query/consignment3.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Query/consignment3.aspx", 250);
				}
				else
				{
					// Reached only when neither the static file nor a database help entry exists.
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
