/*
 * Drives the toolbar in the top frame. Page_Load decides which buttons are enabled from Session
 * and the Event query value, and each button click becomes a call to a client function of the same
 * name. Edit and delete are enabled only on the request after the left frame stores Session
 * Toolbar, or on Event=Delete, and the session value is cleared once used. Give up is enabled by
 * any action button and disabled by its own click or on the first request.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// areapersonnelgrade_top 的摘要说明。
	/// </summary>
	public class areapersonnelgrade_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//根据左侧次页的删除情况设置按钮
			if (!IsPostBack)
			{
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
			}
        
			// Session Toolbar is cleared as soon as it is used, so a later reload without a new
			// selection disables edit and delete again.
			if (Session["Toolbar"] != null || (Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString() == "Delete"))
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true); 
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true); 
                Session["Toolbar"] = null;
				JSUtil.ExecuteBlock(this,"areapersonnelgrade_top.action=\"areapersonnelgrade_top.aspx\"");
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false); 
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);  
			}

			//根据main页的保存情况设置按钮
			if (Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString()=="GiveUp")
			{
				// Event=GiveUp enables the give-up button, and the second check resets the form
				// action so the event is not repeated.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true); 
			}			
			if (Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString()=="GiveUp")
			{
				JSUtil.ExecuteBlock(this,"areapersonnelgrade_top.action=\"areapersonnelgrade_top.aspx\"");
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
			// Buttons are told apart by the text of sender.ToString(), so each match depends on
			// the ToolbarButton text format and the button ID; an unmatched button does nothing.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				return;      
			}
			//“删除”按钮
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				string str= "<script language=JavaScript>";
				str = str+ "btnDelete()";
				str = str+ "</script>";
				// The startup script key adds the current time to a per-button prefix. The script
				// only calls the client function btnDelete(), and every action button except give
				// up also enables give up.
				RegisterStartupScript("areadelete"+DateTime.Now.ToString(),str);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				return;
			}
			//“增加”按钮
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string str= "<script language=JavaScript>";
				str = str+ "btnAdd()";
				str = str+ "</script>";
				RegisterStartupScript("areaadd"+DateTime.Now.ToString(),str);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				return;
			}
			//“保存”按钮
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				string str= "<script language=JavaScript>";
				str = str+ "btnSave()";
				str = str+ "</script>";
				RegisterStartupScript("areasave"+DateTime.Now.ToString(),str);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);

				return;
			}
			//“编辑”按钮
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				string str= "<script language=JavaScript>";
				str = str+ "btnEdit()";
				str = str+ "</script>";
				RegisterStartupScript("areaedit"+DateTime.Now.ToString(),str);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				return;
			}
			//“放弃”按钮
			if (sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				string str= "<script language=JavaScript>";
				str = str+ "btnGiveUp()";
				str = str+ "</script>";
                RegisterStartupScript("areagiveup"+DateTime.Now.ToString(),str);
                // Give up asks the client to run btnGiveUp() and then disables itself.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);

				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help looks first for a static help page under the application path, then for
				// help registered in the database, and otherwise alerts with the text returned by
				// zenberia.Info(1400).
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Result\\areapersonnelgrade.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Result/areapersonnelgrade.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("SalesOrder/Result/areapersonnelgrade.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Result/areapersonnelgrade.aspx",250);
					}
					else
					{
						ZenberiaDataBase zenberia=new ZenberiaDataBase();
						JSUtil.Alert(this,zenberia.Info(1400));
					}
				}
				return;
			}
		}
	}
}
