/*
 * Handles the toolbar frame of the order status view. Each request needs a logged-in uid, and the
 * toolbar's click handler either closes the parent window or opens help. Help first tries a static
 * page on disk, then a help entry the database reports, and otherwise shows an alert.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// querystatus_saleordershow_top 的摘要说明。
	/// </summary>
	public class querystatus_saleordershow_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar	Toolbar1;	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Same login guard as the order details page: without a uid the request goes to
				// the login page.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// Toolbar1 按钮事件
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so changing a button's id
			// changes which branch runs.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Checks for the physical file under the mapped path; the URL opened next is
				// relative to this page, two folders deep.
				String strPath = Server.MapPath("\\brametra") + "\\help\\SalesOrder\\Order\\querystatus.htm";
				if(System.IO.File.Exists(strPath))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/querystatus.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Order/querystatus.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/querystatus.aspx",250);
				}
				else
				{
					// Reached only when neither help source exists; the alert text is message 1400
					// from this data object's Info.
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));
				}
			}
		}


	}
}
