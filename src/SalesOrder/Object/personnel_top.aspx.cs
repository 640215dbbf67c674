/*
 * Drives the toolbar in the top frame of the personnel screens. Page_Load enables 修改 and 删除 only
 * when strLeft equals "Yes", which the left frame sends after a row is chosen, and enables 放弃 only
 * when EnablebtnGiveUp equals "Yes". Most clicks just emit a startup script that calls the client
 * function of the same name, such as btnSave(), so the real work happens in the browser. Exit
 * closes the parent, and help opens the first help source it finds.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// personnel_top 的摘要说明。
	/// </summary>
	public class personnel_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null||Session["uid"].ToString()=="")//判断用户是否登陆入口页
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//修改前先判断是否选择了数据行
			if(Request["strLeft"]!=null&&Request["strLeft"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
		
			//修改保存后还要确定能否激活完成修改按钮
			if(Request["EnablebtnGiveUp"]!=null&&Request["EnablebtnGiveUp"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		//处理工具条中的消息
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus
			// the button ID. Each match returns, so one click triggers one action.
			if(sender.ToString()=="ToolbarButton - btnExit")		//退出
			{
				JSUtil.CloseParent(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnDelete")		//删除
			{
				JSUtil.ExecuteStartup(this,"btnDelete()");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAdd")		//添加
			{
				JSUtil.ExecuteStartup(this,"btnAdd()");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSave")		//保存
			{
				JSUtil.ExecuteStartup(this,"btnSave()");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEdit")		//修改
			{
				JSUtil.ExecuteStartup(this,"btnEdit()");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnGiveUp")		//放弃
			{
				JSUtil.ExecuteStartup(this,"btnGiveUp()");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")		//帮助
			{
                // Help is looked for in order: a static file under help\SalesOrder\Object, then a
                // help entry known to the database, and otherwise the alert shows the text
                // hDB.Info(1400) returns.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SalesOrder\Object\personnel.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Object/personnel.htm", 250);           
                }
                else
                {
                    if (DBUtil.IsHelpExists("SalesOrder/Object/personnel.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Object/personnel.aspx", 250); 
                    }
                    else
                    {
                        ZenberiaDataBase hDB = new ZenberiaDataBase();
                        JSUtil.Alert(this, hDB.Info(1400));		
                    }

                }
			}
		}
	}
}
