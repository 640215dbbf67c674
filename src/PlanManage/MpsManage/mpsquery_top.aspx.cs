/*
 * Handles the query screen's toolbar and drives the other frames through Session and form submits.
 * Query sets Session["Query"] to "Left" and submits the left frame. Search either opens the search
 * dialog or, when a search is active, resets the grid to ShowAll. Output and Print set
 * Session["Event"] and then submit the right frame. On load an Event from the query string is
 * copied into Session. When that event is Search, the search button switches to its reset state
 * and the right frame is refreshed.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsquery_top 的摘要说明.
	/// </summary>
	public class mpsquery_top : System.Web.UI.Page
	{
		//进入该网页时必须已登录//

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//开始编写代码//
			//取"界面流转图"传回的值//
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"sys_user_top.action=\"sys_user_top.aspx\"");
			}			

			//处理事件//
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// The button's Text is its state: "全部" means a search is active and the next
					// click resets it, while "搜索" means the next click opens the dialog.
					case "Search":
						//在界面上改变按钮的显示格式
						Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(theToolbarButton==null)
							return;
						theToolbarButton.Text="全部";
						theToolbarButton.ImageUrl="../../images/all.png";	
						JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].mpsquery_right");
						break;  		
				}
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
			Toolbar1.ButtonClick +=new System.EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
		
			//帮助//
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page on disk first, then an entry checked
				// through DBUtil, and otherwise an alert.
				if(File.Exists(Server.MapPath("\\brametra") + "\\help\\PlanManage\\MpsManage\\mpsquery.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/PlanManage/MpsManage/mpsquery.htm",400);
					return;
				}
				else
				{
					if(DBUtil.IsHelpExists("mpsquery.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../help.aspx?FileName=mpsquery.aspx",400,300);
						return;
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
						return;
					}				
				}
			}

			//按条件查询//
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{	
				Session.Add("Query","Left");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].mpsquery_left");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				//查找//
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(theToolbarButton==null)
					return;
				if(theToolbarButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"mpsedit_search_dialog.aspx",240,180,"mpsquery_top");
				}
				else
				{
					theToolbarButton.Text="搜索";
					theToolbarButton.ImageUrl="../../images/search.png";	
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].mpsquery_right");
				}
				return;
			}
                        
			//按条件设置//
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				// This branch has no return, so the checks below still run, but none of them match
				// this button.
				JSUtil.OpenDialog(this,"mpsquery_setup_dialog.aspx",380,310,"parent.frames[\"frame_right\"].mpsquery_right");
			}

			//数据输出//
			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].mpsquery_right");
				return;
			}

			//打印//
			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].mpsquery_right");
				return;
			}

		}
	}
}
