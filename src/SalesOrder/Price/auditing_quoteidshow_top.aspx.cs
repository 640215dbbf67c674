/*
 * Toolbar frame for the quote view; it handles only exit and help. Page_Load sends users without a
 * session uid to the login page. For help, the click handler first looks for a static help file
 * under the application folder. If there is none, it uses CommonPage/help.aspx when DBUtil reports
 * an entry, and otherwise shows an alert with the text from Info(1400).
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using System.IO;
	
	/// <summary>
	///	auditing_quoteidshow_top 的摘要说明。
	/// </summary>
	public class auditing_quoteidshow_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region OnInit
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched on the sender's ToString text, "ToolbarButton - " plus the id,
			// so renaming a button id breaks the match.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{ 
				JSUtil.CloseParent(this);
			}
			
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The file check uses the physical path from Server.MapPath, while the window
				// opens the relative URL of the same file.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Price\\auditing.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/auditing.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Price/auditing.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/auditing.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
