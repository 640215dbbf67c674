/*
 * Toolbar page that drives another frame. Most buttons put a command word (Add, AddRow, CutRow,
 * Save or Edit) in Session["EventArgs_create03"] and submit the create03 form in frame03, enabling
 * or disabling Save, AddRow and CutRow to match. Delete goes through a confirm prompt that reloads
 * this page with ?Event=Delete, and Page_Load then forwards that event the same way. Session flags
 * set elsewhere disable or re-enable the editing buttons on the next load.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// 需求MPS-生产计划-生产计划-反向BOM指定的件数.aspx 的摘要说明。
	/// </summary>
	public class create01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["IsClose"]!=null && Session["IsClose"].Equals("Colosed"))
			{
				Session["IsClose"]=null;
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",false);
			}
			else if(Request.QueryString["Event"]!=null)
			{
				Session.Add("EventArgs_create03",Request.QueryString["Event"]);
				// Resets the form's action to the bare page so later postbacks no longer carry the
				// Event query value and repeat the command.
				JSUtil.ExecuteBlock(this,"create01.action=\"create01.aspx\"");
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");
			}
			else if(Session["CheckArgs_create03"] != null && Session["CheckArgs_create03"].Equals("sucess"))
			{
				Session["CheckArgs_create03"] = null;
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",true);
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

		/// <summary>
		/// 工具栏上的按钮执行函数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the sender's "ToolbarButton - id" text; unmatched ones do
			// nothing.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")//新增
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				Session.Add("EventArgs_create03","Add");
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");
			}
			else if(sender.ToString() == "ToolbarButton - btnAddRow")
			{
				Session.Add("EventArgs_create03","AddRow");
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");
			}
			else if(sender.ToString() == "ToolbarButton - btnCutRow")
			{
				Session.Add("EventArgs_create03","CutRow");
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")//保存
			{
				// Saving locks the row buttons until Edit or a later "sucess" flag turns them back
				// on.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",false);
				Session.Add("EventArgs_create03","Save");
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",true);
				Session.Add("EventArgs_create03","Edit");
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",false);
				// The delete command is not sent here but later, through the Event query value
				// that Page_Load forwards.
				JSUtil.Confirm(this,"是否删除该记录？","top.frames[\'frame01\'].create01","create01.aspx?Event=Delete");
			}
			else if(sender.ToString() == "ToolbarButton - btnQuery")//查询
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",false);
				// The query dialog is tied to the create02 form in frame02 rather than to frame03.
				JSUtil.OpenDialog(this,"create04.aspx",380,280,"top.frames[\'frame02\'].create02");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the help folder, then a database
				// entry for this page, else an alert with a stored message.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsSource\\create.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsSource/create.htm",250);
				else if(DBUtil.IsHelpExists("PlanManage/MpsSource/create.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/create.aspx",250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
