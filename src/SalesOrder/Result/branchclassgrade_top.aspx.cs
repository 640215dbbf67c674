/*
 * Drives the toolbar frame: Edit and Delete are enabled only when the left page has set Session
 * Toolbar or the request carries Event=Delete. Give Up starts disabled and is switched on or off
 * as modes change. Exit closes the parent window and Help opens a help page; every other button
 * runs a client function of matching name through startup script.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Microsoft.Web.UI.WebControls;


	/// <summary>
	/// 部门每月的商品折扣表上侧页
	/// </summary>
	public class branchclassgrade_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
			}

			// The Toolbar flag is cleared once read, so Edit and Delete stay enabled only on the
			// request that follows a selection.
			if(Session["Toolbar"] != null || (Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString() =="Delete"))
			{
				//编辑，删除可用
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);				
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);				
				Session["Toolbar"] = null;
				// Resets the form action so the query-string event is not resent on the next
				// postback.
				JSUtil.ExecuteBlock(this,"branchclassgrade_top.action=\"branchclassgrade_top.aspx\""); 

			}
			else
			{
				//编辑，删除不可用
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);						
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);						
			}

			//添加完成后，作废也可以操作
			if(Request.QueryString["Event"] != null &&  Request.QueryString["Event"].ToString() =="GiveUp")
			{								
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);						

				JSUtil.ExecuteBlock(this,"branchclassgrade_top.action=\"branchclassgrade_top.aspx\""); 
			}
		}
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
		#region 工具按钮的实现
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the id, so renaming a button id breaks its match here.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);						

				JSUtil.ExecuteStartup(this,"btnSave()");				
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);				
				JSUtil.ExecuteStartup(this,"btnAdd()");				
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.ExecuteStartup(this,"btnEdit()");	
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);						
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				JSUtil.ExecuteStartup(this,"btnGiveUp()");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);						
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				JSUtil.ExecuteStartup(this," btnDelete()");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);						
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in three steps: first a static page under the application's
				// help folder, then a database help entry, and otherwise message 1400 from
				// ZenberiaDataBase is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\SalesOrder\Result\branchclassgrade.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Result/branchclassgrade.htm",250);
				}
				else if (DBUtil.IsHelpExists( @"SalesOrder/Result/branchclassgrade.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Result/branchclassgrade.aspx",250);
				}
				else
				{
					ZenberiaDataBase testDB=new ZenberiaDataBase();
					JSUtil.Alert(this, testDB.Info(1400));
				}
				return;
			}
		}
		#endregion	
	}
}
