/*
 * Runs the toolbar in the top frame of the same frameset. Page_Load decides which buttons are
 * enabled. Edit and Delete are enabled only when the left frame has flagged a selection through
 * Session["Toolbar"] or the request carries Event=Delete, and GiveUp is enabled on Event=GiveUp.
 * Each button click emits a call to a client-side script function of the same name, toggles
 * GiveUp, or opens help.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.IO;


namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// clientgrade_top 的摘要说明。
	/// </summary>
	public class clientgrade_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				//初始化时禁掉“放弃”按钮
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
			}

			// Session["Toolbar"] is cleared once used, so Edit and Delete stay enabled only for
			// the request that follows a selection; any other request disables them.
			if(Session["Toolbar"]!=null || (Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString()=="Delete") )			//当左边Grid中有被选中的行，或者左边Grid中的某一行被删除后，Session["Toolbar"]设置了
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);	
				Session["Toolbar"] = null;
				// Resets the form action to the bare page URL so the next postback drops the Event
				// query.
				JSUtil.ExecuteBlock(this,"clientgrade_top.action=\"clientgrade_top.aspx\"");
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}

			
			if(Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString()=="GiveUp")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				JSUtil.ExecuteBlock(this,"clientgrade_top.action=\"clientgrade_top.aspx\"");
			}

		}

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
			
			// Buttons are told apart by the string form of the sender, "ToolbarButton - " followed
			// by the button ID; a button not matched below does nothing.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{	
				JSUtil.CloseParent(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				// Add, Edit, Delete, Help and Save enable GiveUp; GiveUp disables itself.
				JSUtil.ExecuteStartup(this,"btnAdd()");		
				return;
			}
		
			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.ExecuteStartup(this,"btnEdit()");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				JSUtil.ExecuteStartup(this,"btnGiveUp()");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);

				return;
			}

			if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				JSUtil.ExecuteStartup(this," btnDelete()");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);		
				return;
			
			}

			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);

				// Help is looked up in order: a local file under help/SalesOrder/Result, then a
				// help entry registered in the database for this page, and otherwise an alert with
				// message 1400 from ZenberiaDataBase.Info.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Result\\clientgrade.htm"))			//在相应目录下有帮助文件则访问其
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Result/clientgrade.htm",250);							
				}
				else																				//在相应目录下没有帮助文件则访问缺省的帮助文件
				{
					if(DBUtil.IsHelpExists("SalesOrder/Result/clientgrade.aspx")==true)
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Result/clientgrade.aspx",250);
					}
					else
					{
						ZenberiaDataBase db = new ZenberiaDataBase();
						JSUtil.Alert(this,db.Info (1400));
					
					}
				}				
				return;
					
			}

			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				JSUtil.ExecuteStartup(this,"btnSave()");		
			}

		}

	}
}
