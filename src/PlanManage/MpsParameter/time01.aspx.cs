/*
 * Serves as the toolbar frame of a three-frame editor. Each button stores a command word in
 * Session["EventArgs_time01"] and posts the list page in frame02 or the detail page in frame03,
 * which read and clear that key when they load. After a save, the detail page sets
 * Session["Result_time03"] to "Saved" and posts this frame back, so the Save button is turned off
 * here.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// time01 的摘要说明。
	/// </summary>
	public class time01 : System.Web.UI.Page
	{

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
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString["Event"] !=null)
			{
				Session.Add("EventArgs_time01",Request.QueryString["Event"]);
				// Resets the form's action to time01.aspx without the query string, so later posts
				// of this form do not carry the Event value again.
				JSUtil.ExecuteBlock(this,"time01.action=\"time01.aspx\"");
				JSUtil.SubmitForm(this,"top.frames['frame03'].time03");
				return;
			}

			if(Session["Result_time03"] != null)
			{
				
				switch (Session["Result_time03"].ToString()) 
				{
					case "Saved" :
					{
						// The flag is consumed once, so the result of one save is not applied
						// again on later posts.
						Session["Result_time03"] = null;
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
						break;
					}
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Each button is told apart by comparing the sender's string form with "ToolbarButton
			// - " plus its ID; the first match handles the click and returns.
			if(sender.ToString() == "ToolbarButton - " + "btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnQuery")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				Session.Add("EventArgs_time01","Querytime02");
				JSUtil.SubmitForm(this,"top.frames['frame02'].time02");
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnAdd")
			{
				Session.Add("EventArgs_time01","Addtime03");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				JSUtil.SubmitForm(this,"top.frames['frame03'].time03");
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnEdit")
			{
				Session.Add("EventArgs_time01","Edittime03");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				JSUtil.SubmitForm(this,"top.frames['frame03'].time03");
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnSave")
			{
				Session.Add("EventArgs_time01","Savetime03");
				JSUtil.SubmitForm(this,"top.frames['frame03'].time03");
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnDelete")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				// The delete command reaches the detail frame only through the
				// time01.aspx?Event=Deletetime03 URL given to the confirm script, which Page_Load
				// then hands on through the session.
				JSUtil.Confirm(this,"是否删除该记录？","top.frames['frame01'].time01", "time01.aspx?Event=Deletetime03");
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnHelp")
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then help registered in the database for this page, else an alert with a stored
				// info message.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsParameter\\time.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MpsParameter/time.htm",250);
					return;
				}
				if(DBUtil.IsHelpExists("PlanManage/MpsParameter/time.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsParameter/time.aspx",250);
					return;
				}
				JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
				return;
			}
		}
	}
}
