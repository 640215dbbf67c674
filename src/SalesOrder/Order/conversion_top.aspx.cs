/*
 * Serves the toolbar frame for the conversion screen. It sends users without a Session uid to the
 * login page and adjusts the toolbar for function code 491 on first load. The convert button sets
 * Session strConversion and submits the conversion_main form in frame_main, whose Page_Load acts
 * on that flag. Exit closes the parent window, and help falls back from a static page to a
 * database help page to an info message.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// conversion_top 的摘要说明。
	/// </summary>
	public class conversion_top : System.Web.UI.Page
	{
		//******************* Web 控件 ******************//
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		//***************** Web 控件结束 ****************//
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();	//为了终止继续执行该页！
			}
			if(!IsPostBack)
			{
				// 调整工具栏上的按钮
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"491");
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the sender's ToString text, so a change to a button's ID
			// stops its branch from running.
			if(sender.ToString() == "ToolbarButton - btnExit")	//退出！
			{	JSUtil.CloseParent(this);	}
			else if(sender.ToString()=="ToolbarButton - btnConversion")	//结转！
			{
				Session.Add("strConversion","yes");
		JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].conversion_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")//帮助！
			{
				if(File.Exists(Server.MapPath("\\brametra") + "\\help\\SalesOrder\\Order\\conversion.htm"))
				{	JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/conversion.htm",250);}
				else if(DBUtil.IsHelpExists("SalesOrder/Order/conversion.aspx"))
				{	JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/conversion.aspx",250);	}
				else
				{
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));
				}
			}
		}
	}
}
