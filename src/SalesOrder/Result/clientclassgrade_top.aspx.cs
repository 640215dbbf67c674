/*
 * Drives the toolbar in the top frame. Edit and Delete are enabled when the Toolbar session flag
 * is present or the request is Event=Delete, and the flag is cleared after one use. Most buttons
 * call a client-side function of the same name and enable GiveUp, while GiveUp disables itself.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// clientclassgrade_top 的摘要说明。
	/// </summary>
	public class clientclassgrade_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnGiveUp",false);
			}
			// The flag is set by clientclassgrade_left when a row is selected. Clearing it here
			// keeps Edit and Delete enabled for only that one reload.
			if(Session["Toolbar"]!=null ||(Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString()=="Delete"))
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				Session["Toolbar"]=null;
				JSUtil.ExecuteBlock(this,"clientclassgrade_top.action=\"clientclassgrade_top.aspx\"");
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}

			if(Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString()=="GiveUp")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				JSUtil.ExecuteBlock(this,"clientclassgrade_top.action=\"clientclassgrade_top.aspx\"");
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


		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Handles only senders whose string form exactly equals one of these labels, that is
			// "ToolbarButton - " plus the button ID.
			switch (sender.ToString())
			{
				case "ToolbarButton - btnExit":
					JSUtil.CloseParent(this);
					break;
				case "ToolbarButton - btnAdd":
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
					JSUtil.ExecuteStartup(this,"btnAdd()");
					break;
				case "ToolbarButton - btnEdit":
					JSUtil.ExecuteStartup(this,"btnEdit()");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
					break;
				case "ToolbarButton - btnGiveUp":

					JSUtil.ExecuteStartup(this,"btnGiveUp()");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
					break;
				case "ToolbarButton - btnDelete":


					JSUtil.ExecuteStartup(this," btnDelete()");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
					break;
				case "ToolbarButton - btnHelp":
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
					// Uses a static help file under the application if one exists, then help
					// registered in the database, and otherwise alerts with the text Info returns
					// for that code.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\SalesOrder\\Result\\clientclassgrade.htm"))
					
					{
						JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Result/clientclassgrade.htm",250);
					}
					else if(DBUtil.IsHelpExists("SalesOrder/Result/clientclassgrade.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Result/clientclassgrade.aspx",250);
					}
					else
                        JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));

					break;
				
				case "ToolbarButton - btnSave":
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
					JSUtil.ExecuteStartup(this,"btnSave()");
					break;
			}
		}
	}
}
