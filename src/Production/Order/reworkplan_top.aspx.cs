/*
 * Toolbar of the rework plan screen. Edit, Save and Quit each map to a command string in
 * Session["Event"] followed by a submit of reworkplan_main in frame_main, while Exit and Help act
 * in this frame. Delete takes two requests: the click shows a confirm dialog, acceptance reloads
 * this page with Event=Delete, and only that Page_Load posts the command. A declined confirm
 * therefore never reaches the main frame.
 */
using System;
namespace brametra.Production.Order
{
	/// <summary>
	/// Toolbar frame for the rework plan; it never edits data itself, but stores the requested
	/// action in Session["Event"] and submits the main frame, which reads it.
	/// </summary>
	public class reworkplan_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Supplies the confirm text, message 1014, for Delete; the help branch creates its own
		/// instance instead.
		/// </summary>
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();

		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Second leg of delete: the confirm dialog reloads this frame with Event=Delete once
			// the user accepts.
			if(Request.QueryString["Event"]=="Delete")
			{
				// Resets the form action so the next postback of this frame does not carry
				// Event=Delete and repeat the delete.
				JSUtil.ExecuteBlock(this,"window.document.reworkplan_top.action=\"reworkplan_top.aspx?Event=false\";");
				Session.Remove("Event");
				// Remove before Add keeps exactly one "Event" entry for the main frame to read.
				Session.Add("Event","Delete");
				// The main frame reads Event on its next load and calls its own Delete, which runs
				// only when a record is shown.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkplan_main");
			}
		}
		#endregion

		#region 工具栏
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            
            //退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Event is cleared so no pending command is left in Session after the window
				// closes.
				Session.Remove("Event");
				JSUtil.CloseParent(this);
				return;
			}

			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page wins over the database help entry; message 1400 is shown only
				// when neither exists.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\reworkplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Order/reworkplan.htm",250);return;
				}
				if (DBUtil.IsHelpExists("Production/Order/reworkplan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Order/reworkplan.aspx",250);return;
				}
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));return;
			}

			//编辑
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				Session.Remove("Event");
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkplan_main");
				return;
			}

			//保存
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Remove("Event");
				// Save carries no data; the main frame reads the values from its own boxes when it
				// handles the event.
				Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkplan_main");
				return;
			}

			//删除
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
                // Delete asks for confirmation only when the main grid has a selection; otherwise
                // the click does nothing.
                if (Session["DataGridSelection_top"] != null)
                {
                    // The confirm target is this frame, so acceptance reloads reworkplan_top
                    // rather than the main frame.
                    JSUtil.Confirm(this, hexiedb.Info(1014), "parent.frames[\"frame_top\"].reworkplan_top", "reworkplan_top.aspx?Event=Delete");
                }
                return;
			}

			//退出
			if(sender.ToString()=="ToolbarButton - btnQuit")
			{
				Session.Remove("Event");
				// Quit makes the main frame reload its stored record, dropping unsaved edits.
				Session.Add("Event","Quit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkplan_main");
				return;
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent wires the toolbar click handler before base.OnInit, so the
			// handler is attached before any postback event is raised.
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
