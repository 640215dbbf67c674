/*
 * Holds the toolbar of the shipment-print window. Its Load handler does nothing, and each click
 * acts on other frames: exit closes the parent window, print submits the main frame's form to
 * printshipment_main.aspx?action=print, and help opens a help page or alerts a message.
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
	/// printshipment_top 的摘要说明。
	/// </summary>
	public class printshipment_top : System.Web.UI.Page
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

		/// <summary>
		/// Buttons are matched by the text of sender.ToString(). A click that matches none of the
		/// three names does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			// The submitted action=print is what makes printshipment_main's Page_Load run its
			// print flow.
			if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]", "printshipment_main.aspx?action=print");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\printshipment.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/printshipment.htm", 250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Invoice/printshipment.aspx") == true)
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/printshipment.aspx", 250);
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
