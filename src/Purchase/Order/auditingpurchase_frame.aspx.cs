/*
 * Entry page for the two processing pages: Button1 and Button2 redirect to auditingpurchase1.aspx
 * and auditingpurchase2.aspx and are enabled only in the response to the toolbar's OK. Button4 and
 * Cancel close windows through JSUtil, and Help checks a static file before the database help
 * page.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	public class auditingpurchase_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Button Button1;
	
		/// <summary>
		/// Load runs on every request before postback events, so both process buttons start
		/// disabled each time and only the response to an OK click renders them enabled.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Button1.Attributes.Add("OnMouseEnter","hover()");
			Button2.Attributes.Add("OnMouseEnter","hover()");
			Button4.Attributes.Add("OnMouseEnter","hover()");
			Button1.Attributes.Add("OnMouseOut","out()");
			Button2.Attributes.Add("OnMouseOut","out()");
			Button4.Attributes.Add("OnMouseOut","out()");

			//  Disable Process Button
			Button1.Enabled = false;
			Button2.Enabled = false;
		}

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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Button4.Click += new System.EventHandler(this.Button4_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// The path is built from the application root, so it does not depend on this page's
			// folder.
			Response.Redirect(Request.ApplicationPath + "/Purchase/Order/auditingpurchase1.aspx");
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(Request.ApplicationPath + "/Purchase/Order/auditingpurchase2.aspx");
		}

		private void Button4_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//Cancel
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//OK
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				//  Enable Process Button
				Button1.Enabled = true;
				Button2.Enabled = true;
				return;
			}
          
			//Help
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//  首先检测文件是否存在, 如果存在优先执行
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Purchase\Order\auditingpurchase.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Order/auditingpurchase.htm",250);
					return;
				}
				
					// Reached only when no static help file exists; the database help page is
					// tried next, otherwise the text from AssistDB.Info(1400) is alerted.
					if (DBUtil.IsHelpExists("Purchase/Order/auditingpurchase.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/auditingpurchase.aspx", 250);
					}
					else
					{
						ZenberiaDataBase AssistDB = new ZenberiaDataBase();
						JSUtil.Alert(this,AssistDB.Info(1400));
					}
			}
		}
	}
}
