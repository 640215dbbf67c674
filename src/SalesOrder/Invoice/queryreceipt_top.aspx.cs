/*
 * Handles the toolbar of the receipt query screen. Exit closes the parent window, Query opens
 * queryreceipt_query.aspx as a 470×270 dialog, and Help opens a help page. Buttons are told apart
 * by comparing sender.ToString() with fixed text that includes the button ID, so renaming a button
 * means changing these strings.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Invoice
{
	public class queryreceipt_top : System.Web.UI.Page
	{
protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{}

		#region Web 窗体设计器生成的代码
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
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				// 弹出查询窗口
				JSUtil.OpenDialog(this,"queryreceipt_query.aspx",470,270,"parent.frames[\"frame_main\"].queryreceipt_main");
				return;
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//打开指定网页
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\queryreceipt.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/queryreceipt.htm",250);
					return;
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Invoice/queryreceipt.aspx"))
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/queryreceipt.aspx",250);
					else
					{
						ZenberiaDataBase helpMyZenberiaDataBase = new ZenberiaDataBase();
						JSUtil.Alert(this,helpMyZenberiaDataBase.Info( 1400 ) );
					}
				}
			}
		}
	}
}
