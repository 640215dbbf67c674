/*
 * Toolbar frame for the personnel grade screen. Page_Load sets which buttons are enabled, and
 * Toolbar1_ButtonClick turns each click into a client-side script call or a help window. Edit and
 * Delete are enabled when the left page has set the Session "Toolbar" flag, or when Event=Delete.
 * The flag is then cleared, so the next request disables them again unless it is set anew. Every
 * request first needs a non-empty uid in session.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Data.SqlClient ; 
	using System.Web ; 
	using System.IO ;
	using System.Web.UI ; 
	using System.Web.UI.WebControls ;
	using Microsoft.Web.UI.WebControls ;

	/// <summary>
	/// personnelgrade_top 的摘要说明。
	/// </summary>
	public class personnelgrade_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session ["uid"] == null || Session ["uid"].ToString () =="")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx") ; 
				Response.End () ; 
				return ; 
			}
			
			///Put user code to initialize the page here
			if (! IsPostBack)
			{
				// GiveUp is disabled only on the first GET. Later requests change it only through
				// the Event and click branches.
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,false ) ;
			}

			// The flag is consumed here, so Edit and Delete stay enabled for this one response.
			if (Session ["Toolbar"] != null || (Request.QueryString ["Event"] != null && Request.QueryString ["Event"].ToString () == "Delete"))//如果从详细页面的的“取消”按钮返回到本页面，则Toolbar上的按钮恢复相应的状态
			{
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnEdit" ,true) ;
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnDelete" ,true) ;				
				Session ["Toolbar"] = null ; 
				// Resets the form action so the Event query value is not posted again.
				JSUtil .ExecuteBlock (this ,@"personnelgrade_top.action=""personnelgrade_top.aspx""" ) ; 
			}
			else 
			{
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnEdit" ,false) ;				
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnDelete" ,false) ;				
			}		
			// Event=GiveUp turns the GiveUp button back on.
			if (Request.QueryString ["Event"] != null && Request.QueryString ["Event"].ToString () == "GiveUp")
			{
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,true) ; 
				JSUtil .ExecuteBlock (this ,@"personnelgrade_top.action=""personnelgrade_top.aspx""" ) ; 
			}
		}
		#region Web Form Designer generated code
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
			// Buttons are told apart by sender.ToString() in the form "ToolbarButton - id". Each
			// branch returns, so one click runs only one action.
			if (sender.ToString ()  == "ToolbarButton - btnExit")
			{
				// Exit closes the parent window through JSUtil and skips every button-state
				// change.
				JSUtil .CloseParent (this) ; 
				return ; 
			}	
			if (sender.ToString ()  == "ToolbarButton - btnAdd")
			{					
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,true) ;
				// Add, Edit, Delete, Help and Save each enable GiveUp so the action can be
				// cancelled, and GiveUp disables itself.
				JSUtil .ExecuteStartup (this ,"btnAdd()") ; 
				return ; 
			}
			if (sender.ToString () == "ToolbarButton - btnEdit")
			{
				JSUtil .ExecuteStartup (this ,"btnEdit()") ; 
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,true) ;
				return ; 
			}
			if (sender.ToString () == "ToolbarButton - btnGiveUp")
			{
				JSUtil .ExecuteStartup (this ,"btnGiveUp()") ; 
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,false) ;
				return ; 
			}
			
			if (sender.ToString () == "ToolbarButton - btnDelete")
			{
				JSUtil .ExecuteStartup (this ," btnDelete()") ; 
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,true) ;
				return ; 
			}
			if (sender.ToString () == "ToolbarButton - btnHelp")
			{
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,true) ;
				// Help is looked up in order: a static htm file under the application path, then
				// database help via DBUtil.IsHelpExists, and otherwise an alert with
				// hxDB.Info(1400).
				if (File .Exists (Server .MapPath (Request.ApplicationPath)+ @"\help\SalesOrder\Result\personnelgrade.htm") )
				{					
					JSUtil .OpenIEWindowRight (this ,@"../../help/SalesOrder/Result/personnelgrade.htm" ,250) ; 					
				}
				else 
					if (DBUtil .IsHelpExists ("SalesOrder/Result/personnelgrade.aspx"))
				{
					JSUtil .OpenIEWindowRight (this ,@"../../CommonPage/help.aspx?FileName=SalesOrder/Result/personnelgrade.aspx" ,250) ; 					
				}			
				else 
				{
					ZenberiaDataBase hxDB = new ZenberiaDataBase () ; 
					JSUtil .Alert (this ,hxDB .Info(1400) ) ; //系统中没有录入此选项的帮助信息
				}
				return ; 
			}
			// Save enables GiveUp first, then calls the client-side btnSave().
			if (sender.ToString () == "ToolbarButton - btnSave")
			{
				UIUtil .EnableToolbarButtonByID (Toolbar1 ,"btnGiveUp" ,true) ; //调试说明：当进行增加操作时，如果取消按纽一直不激活，则检查一下personnelgrade_below.aspx中的SetControlBackColor ("Column" + "1" + "Row" + "0") ; 中的参数是否有效，
				JSUtil .ExecuteStartup (this ,"btnSave()") ; 
				return ;
			}
		}
	}
}
