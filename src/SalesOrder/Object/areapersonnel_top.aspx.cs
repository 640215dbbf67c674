/*
 * Toolbar for the top frame of the editor. On each load, Edit and Delete are enabled only when
 * strLeft equals "Yes", and Give Up only when EnablebtnGiveUp equals "Yes". A click is matched by
 * the button's ToString() text and mostly answered with a startup script that calls the client
 * function of the same name, such as btnSave(). Exit closes the parent window and Help opens a
 * help page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// areapersonnel_top 的摘要说明。
	/// </summary>
	public class areapersonnel_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			//未登录，请重新登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//左边框架页已经指向某条资料，就把“修改”项设成可用
			if(Request["strLeft"] != null && Request["strLeft"].ToString() == "Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
			}

			if(Request["EnablebtnGiveUp"] != null && Request["EnablebtnGiveUp"].ToString() == "Yes")
				UIUtil.EnableToolbarButton(Toolbar1, "放弃", true);
			else
				UIUtil.EnableToolbarButton(Toolbar1, "放弃", false);      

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//单击工具条相应图片
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strBlock;
			
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus
			// the button id, so these literals must follow any change to a button id. A button
			// that matches none of them does nothing.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				strBlock = "<script language=JavaScript>";
				strBlock += "btnDelete()";
				strBlock += "</script>";
				// Adding the current time to the key keeps it distinct from keys already
				// registered, because a repeated key would not be added again.
				this.RegisterStartupScript("areapersonneldelete" + System.DateTime.Now.ToString(),strBlock);
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				strBlock = "<script language=JavaScript>";
				strBlock += "btnAdd()";
				strBlock += "</script>";
				this.RegisterStartupScript("areapersonneladd" + System.DateTime.Now.ToString(),strBlock);
			}
			else if (sender.ToString() == "ToolbarButton - btnSave")
			{
				strBlock = "<script language=JavaScript>";
				strBlock += "btnSave()";
				strBlock += "</script>";
				this.RegisterStartupScript("areapersonnelsave" + System.DateTime.Now.ToString(),strBlock);
			}
			else if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				strBlock = "<script language=JavaScript>";
				strBlock += "btnEdit()";
				strBlock += "</script>";
				this.RegisterStartupScript("areapersonneledit" + System.DateTime.Now.ToString(),strBlock);
			}
			else if (sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				strBlock = "<script language=JavaScript>";
				strBlock += "btnGiveUp()";
				strBlock += "</script>";
				this.RegisterStartupScript("areapersonnelgiveup" + System.DateTime.Now.ToString(),strBlock);
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under help/SalesOrder/Object, then a
				// help entry known to DBUtil, and otherwise an info message from ZenberiaDataBase
				// shown in an alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\areapersonnel.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/areapersonnel.htm",250);
				//判断帮助文件使用self还是本地盘
				else if(DBUtil.IsHelpExists("SalesOrder/Object/areapersonnel.aspx"))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/areapersonnel.aspx",250);
				else
				{
					ZenberiaDataBase ie=new ZenberiaDataBase();
					JSUtil.Alert(this ,ie.Info(1400));
				}
			}
		}
	}
}
