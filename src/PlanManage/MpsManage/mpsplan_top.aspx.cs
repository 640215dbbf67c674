/*
 * Runs the toolbar of the MPS plan frameset. Page_Load enables the work menu button and changes
 * its image once the right frame has stored a material id in mpsMaterID. Clicks are matched on the
 * sender's text. Most branches either open a dialog or write a value to the session key "Event"
 * and then re-post another frame's form. Search and Filter toggle: the default caption opens a
 * dialog, and any other caption restores the default and requests "ShowAll". The help button
 * checks for a static page and then a database entry.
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

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsplan_top 的摘要说明。
	/// </summary>
	public class mpsplan_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Info(number) on this object supplies the numbered messages used for the confirmations
		/// and the missing-help alert.
		/// </summary>
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["mpsMaterID"]!=null)
			{
				// The button is enabled only while mpsMaterID is set, so the work menu always has
				// a selected material to act on.
				ToolbarButton menu = UIUtil.GetToolbarButtonByID(Toolbar1, "btnWorkMenu");
				menu.Enabled = true;
				menu.ImageUrl = "..\\..\\images\\chalkitup.png";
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
			// 如果是退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);     // 关闭窗口并且不弹出确认窗口询问是否要保存
				return ;
			}
			// 如果是搜索
			ToolbarButton b;

			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				b = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if(b == null)
					return;

				// The caption decides the action. "搜索" opens the search dialog, and any other
				// caption takes the reset path, which restores the caption and image.
				if (b.Text== "搜索") 
				{ 					
					JSUtil.OpenDialog(this,"sys_user_search_dialog.aspx",240,180,"sys_jobid_top");
				} 
				else 
				{ 
					b.Text = "搜索"; 
					b.ImageUrl = "../../images/search.png"; 
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_jobid_main");
				} 
				
			} 
			// 如果是筛选
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				b = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if(b == null)
					return;

				// This follows the search toggle, keyed on the caption "筛选" and the filter dialog.
				if (b.Text== "筛选") 
				{ 					
					JSUtil.OpenDialog(this,"sys_jobid_filter_dialog.aspx",380,310,"sys_jobid_top");
				} 
				else 
				{ 
					b.Text = "筛选"; 
					b.ImageUrl = "../../images/filter.png"; 
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_jobid_main");
				} 
				
			} 


			// 显示工作菜单
			if(sender.ToString() == "ToolbarButton - btnWorkMenu")
			{
				// Opens mpsmenu.aspx as a 720 by 540 dialog, the page whose toolbar sets the
				// recalculate and save flags.
				JSUtil.OpenDialog((Page)this,"mpsmenu.aspx",720,540);
			}
			// 如果是编辑
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"sys_jobid_edit_dialog.aspx",240,150,"parent.frames[\"frame_main\"].sys_jobid_main");
			}
			// 如果是删除
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The selection array is passed on in EventArg. An upper bound of 0 means exactly
				// one item is selected, which picks message 1014. Any other count uses 1015.
				string [] tmpList = (string[])Session["DataGridSelection"];
				Session.Add("EventArg",tmpList);
				
				if (tmpList.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1014),"parent.frames[\"frame_top\"].sys_jobid_top","sys_jobid_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1015),"parent.frames[\"frame_top\"].sys_jobid_top","sys_jobid_top.aspx?Event=Delete");
				}
			}
			// 如果是设置
			if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"sys_user_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].sys_jobid_main");
			}
			// 如果是输出
			if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				// Output and Print differ only in the Event value handed to the target frame's
				// page.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_jobid_main");
			}
			// 如果是打印
			if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_jobid_main");
			}

			// 如果是帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The help path is built from the application root. If no static page exists, the
				// database entry is tried, and message 1400 is shown when neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsManage\\mpsplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath +"/help/PlanManage/MpsManage/mpsplan.htm", 250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MpsManage/mpsplan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=PlanManage/MpsManage/mpsplan.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this,hexiedb.Info(1400));
				}
			}
		}
	}
}
