/*
 * Drives the toolbar frame for the book-category list. It enables or disables Delete and Modify
 * from the selection kept in Session, and turns toolbar clicks into dialogs or confirmations.
 * Deletion takes two steps: a click stores the selected names in Session["EventArg"] and asks for
 * confirmation, and the confirmation reloads this page with Event=Delete so Page_Load performs it.
 * Session["Event"] carries the list state (Search, Filter, ShowAll) between this frame and the
 * main frame, which is resubmitted so it redraws.
 */
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.InnerResource
{
	public class booksliterature_class_top : System.Web.UI.Page
	{
		protected DBZenberia f_database = new DBZenberia();
		protected ZenberiaDataBase   hexiedb = new ZenberiaDataBase();
		protected Toolbar Toolbar1;

		#region Page Load - page load
		private void Page_Load(object sender, System.EventArgs e)
		{
			//页面初始化...
			if(!this.Page.IsPostBack)
			{
				// A first load clears any selection left from an earlier visit, so Delete and
				// Modify start disabled.
				Session["DataGridSelection"] = null;

			}
			// Load runs before the toolbar click handler, so the buttons reflect the selection as
			// it stood when the request arrived.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
			}
			switch(Request["Event"])
			{

				case "Delete":
					// With no stored names there is nothing confirmed to delete; returning here
					// also skips the Search/Filter handling below.
					if(Session["EventArg"]==null)
						return;
					Delete((string[])Session["EventArg"]);
					Session["EventArg"]=null;
					Session["Event"]="ShowAll"; //重新定位
					// The form action goes back to the bare page URL, so a later submit of this
					// frame does not carry Event=Delete again.
					JSUtil.ExecuteBlock(this,"booksliterature_class_top.action='booksliterature_class_top.aspx'");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_class_main");
					break;
			}
			// Search and Filter relabel their button with the 全部 text, so the next click on that
			// button takes the reset branch of Toolbar1_ButtonClick.
			switch(Convert.ToString(Session["Event"]))
			{

				case "Search":
					ToolbarButton xButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					xButton.Text="全部";
					xButton.ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_class_main");
					break;
				case "Filter":
					xButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					if(xButton==null)
						return;
					xButton.Text="全部";
					xButton.ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_class_main");
					break;
					
			}
		}
		#endregion

		#region Delete Record - 删除记录
		/// <summary>
		/// For each category name, a join of book details to categories shows whether any book
		/// still uses it. If so, only an alert is shown; otherwise the category row is deleted and
		/// the deletion logged. Failures are caught per name, so for {"A","B"} with books under A,
		/// only B is deleted and the loop still finishes.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			for (int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				string sql=@"SELECT 协同办公_图书明细.*  FROM  协同办公_图书明细,协同办公_图书类别 WHERE  协同办公_图书明细.类别编号=协同办公_图书类别.类别编号 AND 协同办公_图书类别.类别名称='"+KeyWords[i].Replace("'","''")+"'";
				if(f_database.ExecuteSelectCommand(sql,"result")>0)
				{
					JSUtil.Alert(this,"类别：[ "+KeyWords[i]+" ]下面已经定义了图书，系统不允许删除！");
				}
				else
				{
					sql="delete from 协同办公_图书类别 where 类别名称='"+KeyWords[i].Replace("'","''")+"'";

					try
					{
						f_database.ExecuteDeleteCommand(sql);
						DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress,String.Format("删除[协同办公_图书类别]，类别名称={0} ",KeyWords[i]));
					}
					catch(Exception error)
					{
						JSUtil.Alert(this,"删除[类别名称]="+KeyWords[i]+"出错！\n原因为："+error.Message);
					}
				}
				
			}
		}
		#endregion
		
		#region OnInit - 重载OnInit，用来初始化各个控件的OnCommand。
		
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load and ButtonClick handlers are
			// attached before those events fire.
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent - 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Toolbar1_ButtonClick - 工具栏删除等按钮公用事件

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " plus the button
		/// ID, so renaming a button ID means changing its string here as well.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//当用户点击某个按钮时发生
			if(sender.ToString()== "ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);
			if (sender.ToString()== "ToolbarButton - btnAdd")
				JSUtil.OpenDialog(this,"booksliterature_class_add.aspx",260,150,"parent.frames[\"frame_main\"].booksliterature_class_main");
			if (sender.ToString()== "ToolbarButton - btnEdit")
				JSUtil.OpenDialog(this,"booksliterature_class_edit.aspx",240,150,"parent.frames[\"frame_main\"].booksliterature_class_main");
			if (sender.ToString()== "ToolbarButton - btnFilter")
			{
				ToolbarButton xButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(xButton==null)
					return;
				if(xButton.Text=="筛选")
				{
					// The three entries give the filter dialog a caption, the qualified column and
					// the table to filter on.
					string[] s=new string[3];
					s[0]="类别";
					s[1]="协同办公_图书类别.类别名称";
					s[2]="协同办公_图书类别";
					Session["strContext"]=s;  
					//对非字段外的查询定制
					JSUtil.OpenDialog(this,@"../../CommonUtility/xuUtility/filter.htm",380,310,"booksliterature_class_top");
				}
				else
				{
					xButton.Text="筛选";
					xButton.ImageUrl="../../images/filter.png";
					// ShowAll tells the main frame to list every category when it is resubmitted.
					Session.Add("Event","ShowAll");//在显示前在定位事件中实现回调
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_class_main");
				}
			}
			if (sender.ToString()== "ToolbarButton - btnDelete")
			{
				string[] KeyWords=(string[])Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);
				// An upper bound of 0 means exactly one selected name. {"A"} uses message 1014 and
				// {"A","B"} uses 1015; either confirmation reloads this page with Event=Delete.
				if(KeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1014),"parent.frames[\"frame_top\"].booksliterature_class_top","booksliterature_class_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1015),"parent.frames[\"frame_top\"].booksliterature_class_top","booksliterature_class_top.aspx?Event=Delete");
				}
			}
			if (sender.ToString()== "ToolbarButton - btnSearch")
			{
				ToolbarButton xButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(xButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].booksliterature_class_top");
				}
				else
				{
					xButton.Text="搜索";
					xButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");//在显示前在定位事件中实现回调
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_class_main");
				}
			}
			if(sender.ToString()== "ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is tried first. Otherwise
				// a help entry known to DBUtil is shown through Help.aspx, and if neither exists
				// an alert with message 1400 appears.
				String FileName=Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\InnerResource\\booksliterature_class.htm";
				if(System.IO.File.Exists(FileName))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Office/InnerResource/booksliterature_class.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("Office/InnerResource/booksliterature_class.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/InnerResource/booksliterature_class.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}
		#endregion
	}
}
