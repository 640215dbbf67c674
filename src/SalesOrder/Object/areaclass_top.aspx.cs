/*
 * Renders the toolbar frame of the area-product screen and turns its button clicks into client
 * script. On every request, including postbacks, edit and delete are enabled only when strLeft
 * equals Yes, and give-up only when EnablebtnGiveUp equals Yes. The frame's URL therefore decides
 * their state. Add, save, edit, delete and give-up clicks each register a startup script that
 * calls the client function of the same name. Exit closes the parent, and help opens a help page.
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
	/// areaclass_top 的摘要说明。
	/// </summary>
	public class areaclass_top : System.Web.UI.Page
	{

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//判断是否点击左边区域
			if (Request["strLeft"]!=null && Request["strLeft"].ToString() =="Yes" )
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			//判断放弃按钮是否能用
			if (Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString() =="Yes" )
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

		//工具条上的按钮触发事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//如果是退出按钮，则执行
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				// Buttons are identified by the text of sender.ToString(), so each branch depends
				// on the exact "ToolbarButton - " plus button id string.
				JSUtil.CloseParent(this);
			}
				//如果是删除按钮，则执行
			else if ( sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The script key ends with the DateTime.Now text, so it differs from keys
				// registered at other times.
				System.String ScriptString = "<script language=JavaScript>";
				ScriptString += "btnDelete()";
				ScriptString += "</script>";
				//注册这个Script
				RegisterStartupScript("areaclassdelete"+DateTime.Now.ToString(),ScriptString);

			}
			else if ( sender.ToString()=="ToolbarButton - btnAdd")
			{
				System.String ScriptString = "<script language=JavaScript>";
				ScriptString += "btnAdd()";
				ScriptString += "</script>";
				//注册这个Script
				RegisterStartupScript("areaclassadd"+DateTime.Now.ToString(),ScriptString);

			}
			else if ( sender.ToString()=="ToolbarButton - btnSave")
			{
				System.String ScriptString = "<script language=JavaScript>";
				ScriptString += "btnSave()";
				ScriptString += "</script>";
				//注册这个Script
				RegisterStartupScript("areaclasssave"+DateTime.Now.ToString(),ScriptString);
			}
			else if ( sender.ToString()=="ToolbarButton - btnEdit")
			{
				System.String ScriptString = "<script language=JavaScript>";
				ScriptString += "btnEdit()";
				ScriptString += "</script>";
				//注册这个Script
				RegisterStartupScript("areaclassedit"+DateTime.Now.ToString(),ScriptString);
			}
			else if ( sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				System.String ScriptString = "<script language=JavaScript>";
				ScriptString += "btnGiveUp()";
				ScriptString += "</script>";
				//注册这个Script
				RegisterStartupScript("areaclassgiveup"+DateTime.Now.ToString(),ScriptString);
			}
				//如果是帮助按钮，则执行
           
			else if ( sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: first a static page under help/SalesOrder/Object in
				// the application folder, then a help entry for areaclass.aspx known to DBUtil,
				// and otherwise an alert showing message 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\SalesOrder\\Object\\areaclass.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/areaclass.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("SalesOrder/Object/areaclass.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/areaclass.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));

					}
				}
			
			}
		}

	}
}
