/*
 * Handles the toolbar of the quotation dialog. Every request is first checked for a logged-in uid,
 * and button clicks either close the parent window or open help.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Security;
using System.IO;

namespace brametra.SalesOrder.Price
{
	public class query_quoteidshow_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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
			// Buttons are told apart by the sender's ToString text, so renaming a button ID breaks
			// this match.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{	
				// Help is looked up in order: a static page under the application root, then a
				// help entry known to DBUtil. If neither exists, message 1400 is shown as an
				// alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Price\\query.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/query.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Price/query.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/query.aspx",250);
					}
					else
					{
						ZenberiaDataBase myZenberiaDataBase = new ZenberiaDataBase();
						JSUtil.Alert(this,myZenberiaDataBase.Info(1400));
					}
				}
			}
		}
	}
}
