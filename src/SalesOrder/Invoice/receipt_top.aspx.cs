/*
 * A toolbar frame for the receipt screen that turns each button click into a client-side action:
 * closing, calling the page scripts btn_Save or btn_Edit, opening the query dialog, or showing
 * help. Buttons are told apart by matching sender.ToString() against "ToolbarButton - " followed
 * by the button ID, so renaming a button ID means changing these literals.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.IO;


namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// receipt_top 的摘要说明。
	/// </summary>
	public class receipt_top : System.Web.UI.Page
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
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}

			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// ExecuteStartup runs the named script function when the page next renders on the
				// client.
				JSUtil.ExecuteStartup(this,"btn_Save()");
			}

			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.ExecuteStartup(this,"btn_Edit()");
			}


			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				// Opens receipt_query.aspx at 340 by 240 and passes the main frame's receipt_main
				// path as the last argument.
				JSUtil.OpenDialog(this,"receipt_query.aspx",340,240,"parent.frames[\"frame_main\"].receipt_main");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				//it be exist?
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Invoice\\receipt.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/receipt.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Invoice/receipt.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/receipt.aspx",250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
