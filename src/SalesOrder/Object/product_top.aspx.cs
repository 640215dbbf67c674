/*
 * Runs the toolbar frame of the product screen after the same Session "uid" login check. On each
 * load it turns the Edit and Delete buttons on only when "strLeft" is "Yes", and the Give-up
 * button only when "EnablebtnGiveUp" is "Yes"; otherwise they are off. A click is recognised by
 * the text of sender.ToString() and mostly turned into a startup call to a client function of the
 * same name. Help opens a static page, then a database help page, and otherwise shows message
 * 1400.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// product_top 的摘要说明。
	/// </summary>
	public class product_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}


			//进入页面时判断删除，编辑按钮是否可用
			//屏幕左边点选相应资料后修改、删除按钮可用
			if(Request["strLeft"]!=null && Request["strLeft"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
			}

			//放弃按钮是否可用
			if(Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
			// The comparisons depend on the exact "ToolbarButton - <id>" text the sender returns.
			// A button whose id is not listed does nothing.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				JSUtil.ExecuteStartup(this,"btnDelete()");
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				JSUtil.ExecuteStartup(this,"btnAdd()");
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				JSUtil.ExecuteStartup(this,"btnSave()");
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.ExecuteStartup(this,"btnEdit()");
			}
			else if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				JSUtil.ExecuteStartup(this,"btnGiveUp()");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")				
			{
				// The static help file under the application's help folder wins. If it is missing,
				// a help entry stored in the database is used. If neither exists, info message
				// 1400 is shown.
				if(System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\product.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/product.htm",250);
				else if(DBUtil.IsHelpExists("SalesOrder/Object/product.aspx"))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/product.aspx",250);
				else
				{
					ZenberiaDataBase objInfo = new ZenberiaDataBase();
					JSUtil.Alert(this,objInfo.Info(1400));
				}
			}

		}
	}
}
