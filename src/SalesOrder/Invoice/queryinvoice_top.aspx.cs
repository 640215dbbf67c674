/*
 * Holds the toolbar of the invoice-query window. Exit closes the parent window, and query opens
 * queryinvoice_query.aspx as a 340 by 240 dialog tied to the main frame's queryinvoice_main. Help
 * opens the static or database help page, or otherwise alerts a message.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// queryinvoice_top 的摘要说明。
	/// </summary>
	public class queryinvoice_top : System.Web.UI.Page
	{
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
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			
			// Results reach the main frame through the Session keys set by the dialog, not through
			// this handler.
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this, "queryinvoice_query.aspx", 340, 240, "parent.frames[\"frame_main\"].queryinvoice_main");
				return; 

			}
		
			// Help is looked up in order: the static file, then a help entry known to DBUtil, then
			// ZenberiaDataBase.Info(1400).
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\queryinvoice.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/queryinvoice.htm", 250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Invoice/queryinvoice.aspx") == true)
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/queryinvoice.aspx", 250);
				}
				else
				{
					ZenberiaDataBase MvarZenberiaDataBase = new ZenberiaDataBase ()	;
					JSUtil.Alert(this, MvarZenberiaDataBase.Info(1400) );
				}
			}
		}
	}
}
