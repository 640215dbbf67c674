/*
 * Toolbar frame for the client-product pages. Page_Load sets the button states for each request.
 * Edit and Delete are enabled only when the left frame's Session "Toolbar" value is present or the
 * Event query string is "Delete", and that session value is consumed here. Give-up starts disabled
 * and is enabled by most button clicks or by a "GiveUp" event. Each click is passed to a
 * client-side function of the same name, except Exit, which closes the parent, and Help, which
 * opens a help page or shows a message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;


namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// Summary description for clientproductgrade_top.
	/// </summary>
	public class clientproductgrade_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(IsPostBack == false)
			{
				// Give-up is disabled only on the first request; on later posts it keeps whatever
				// state the clicks below set.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);  
			}

			// Setting Session "Toolbar" back to null means Edit and Delete stay enabled only for
			// the request that follows a grid selection, unless a Delete event arrives. Without a
			// selection in that request, they are disabled again.
			if(Session["Toolbar"] != null || (Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString() == "Delete" ))
			{//从其他页面回来或者删除记录后的处理 or 从层次管理来的
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                Session["Toolbar"]=null;
				// The form action is reset to the bare page name so that the next post does not
				// repeat the Event query string.
				JSUtil.ExecuteBlock(this,"clientproductgrade_top.action=\"clientproductgrade_top.aspx\"");
			}
			else
			{//一般情况处理
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
			}

			// A "GiveUp" event from the query string turns give-up on for this request.
			if(Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString() == "GiveUp")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);  
				JSUtil.ExecuteBlock(this,"clientproductgrade_top.action=\"clientproductgrade_top.aspx\"");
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
            // Buttons are identified by the sender's ToString text, "ToolbarButton - " followed by
            // the button ID, so a renamed button ID must also be changed here.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
                JSUtil.ExecuteStartup(this, "btnAdd()");  //处理客户端

            }
            else if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                JSUtil.ExecuteStartup(this, "btnEdit()");  //处理客户端
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
            }
            else if (sender.ToString() == "ToolbarButton - btnGiveUp")
            {

                JSUtil.ExecuteStartup(this, "btnGiveUp()");  //处理客户端
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", false);
            }
            else if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                JSUtil.ExecuteStartup(this, " btnDelete()");  //处理客户端
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
                //存在一个帮助文件***********************************************************************
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Result\\clientproductgrade.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Result/clientproductgrade.htm", 250); 
                }
                //存在调用系统的指定页面帮助文件*****************************************
                else if (DBUtil.IsHelpExists("SalesOrder/Result/clientproductgrade.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Result/clientproductgrade.aspx", 250);
                }
                else
                {
                    //如果该栏目帮助是空的，提示用户“该栏目没有帮助文件”！
                    ZenberiaDataBase mydb = new ZenberiaDataBase();
                    JSUtil.Alert(this, mydb.Info(1400));
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);

                JSUtil.ExecuteStartup(this, "btnSave()");  //处理客户端

            }

		}

	}
}
