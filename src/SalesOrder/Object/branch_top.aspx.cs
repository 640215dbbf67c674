/*
 * Toolbar frame of the department-product editor. Exit closes the parent window, and each other
 * button except help starts the client-side script function that has the button's ID as its name.
 * Help opens a local HTML file if one exists, otherwise a help page stored in the database,
 * otherwise an info message. Page_Load enables the edit and delete buttons only when strLeft is
 * Yes, as branch_left sends after a row is picked. It enables the give-up button only when
 * EnablebtnGiveUp is Yes.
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
	/// branch_top 的摘要说明。
	/// </summary>
	public class branch_top : System.Web.UI.Page
	{
		//Toolbar控件
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// 菜单事件，按钮分别是新增、保存、修改、放弃、删除、退出和帮助
		/// </summary>
		#region 菜单事件
		private void Toolbar1_ButtonClick(object sender, EventArgs e) 
		{
			switch(sender.ToString())
			{
				//退出
				case "ToolbarButton - btnExit":
					JSUtil.CloseParent(this);
					break;
				//删除
				case "ToolbarButton - btnDelete":
					JSUtil.ExecuteStartup(this,"btnDelete()");
					break;

				//新增
				case "ToolbarButton - btnAdd":
					JSUtil.ExecuteStartup(this,"btnAdd()");
					break;

				//保存
				case "ToolbarButton - btnSave":
					JSUtil.ExecuteStartup(this,"btnSave()");
					break;

				//修改
				case "ToolbarButton - btnEdit":
					JSUtil.ExecuteStartup(this,"btnEdit()");
					break;

				//放弃
				case "ToolbarButton - btnGiveUp":
					JSUtil.ExecuteStartup(this,"btnGiveUp()");
					break;
				//帮助
				case "ToolbarButton - btnHelp":
					//先查找HTML帮助文件，再查找数据库中的帮助
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\branch.htm"))
					{
						// The help file is looked up on disk under the application root first, and
						// the database is consulted only if that file is missing.
						JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Object/branch.htm"
							,250);
					}
					else
					{
						if(DBUtil.IsHelpExists("SalesOrder/Object/branch.aspx"))
						{
        					JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Object/branch.aspx"
								,250);
						}
						else
						{
							ZenberiaDataBase myDBHelp=new ZenberiaDataBase();
							JSUtil.Alert(this,myDBHelp.Info(1400));
						}
					}
					break;
			}
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
	
			// Request[...] checks the query string and the posted form alike, so either source can
			// enable these buttons.
			if(Request["strLeft"]!=null && Request["strLeft"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			// Any value other than Yes, including no value, leaves give-up disabled.
			if(Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"放弃",false);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
