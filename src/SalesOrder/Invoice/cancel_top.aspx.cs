/*
 * Drives the toolbar frame of the return-order screen and, through client script, the sibling
 * frames frame_left, frame_main and frame_below. Three toolbars take turns: Toolbar1 is the main
 * one, while ToolbarAdd and ToolbarEdit replace it during adding and editing. Each handler swaps
 * their Visible flags before sending scripts. The Event query value switches into edit mode, or
 * back to Toolbar1 after AddSuccess or EditSuccess. Buttons are told apart by the text of
 * sender.ToString(), "ToolbarButton - " followed by the button ID, so renaming a button means
 * changing these literals.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO;

	/// <summary>
	///		退货控制栏
	/// </summary>
	public class cancel_top : System.Web.UI.Page
	{
		//控件声明
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Requests without an Event value leave toolbar visibility as it is.
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "Edit"://打开编辑界面
						JSUtil.ExecuteBlock(this,"cancel_top.action=\"cancel_top.aspx\"");
						this.Toolbar1.Visible=false;
						this.ToolbarEdit.Visible=true;
						// Edit mode narrows the left frame to 1 pixel through the parent's cols
						// setting and posts the main and lower frame forms with Event=Edit.
						JSUtil.ExecuteStartup(this,"document.body.scrollLeft=0;parent.leftposition.cols='1,*'");
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].cancel_main.action=\"cancel_main.aspx?Event=Edit\";\n parent.frames[\"frame_main\"].cancel_main.submit() ");
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].cancel_below.action=\"cancel_below.aspx?Event=Edit\";\n parent.frames[\"frame_below\"].cancel_below.submit() ");
						break;
			
					// After a save the add or edit toolbar is hidden and Toolbar1 is shown again.
					case "AddSuccess":
						JSUtil.ExecuteBlock(this,"cancel_top.action=\"cancel_top.aspx\"");
						this.Toolbar1.Visible=true;
						this.ToolbarAdd.Visible=false;
						break;

					case "EditSuccess":
						JSUtil.ExecuteBlock(this,"cancel_top.action=\"cancel_top.aspx\"");
						this.Toolbar1.Visible=true;
						this.ToolbarEdit.Visible=false;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//第一级工具栏[Add Edit Query Exit]event response function
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出功能按钮
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;
			}
			//删除功能按钮
			if(sender.ToString()=="ToolbarButton - btnDelete") 
			{
				// Delete and edit are handled by the client-side functions btnDelete and btnEdit,
				// run as startup script.
				JSUtil.ExecuteStartup(this,"btnDelete()");
				return;			
			}
			//添加功能按钮
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Adding collapses the left frame like edit mode, posts the main frame with
				// Event=Add and reloads the lower frame at cancel_below.aspx without query values.
				this.Toolbar1.Visible=false;
				this.ToolbarAdd.Visible=true;
				//打开添加界面
				JSUtil.ExecuteStartup(this,"document.body.scrollLeft=0;parent.leftposition.cols='1,*'");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].cancel_main.action=\"cancel_main.aspx?Event=Add\";\n parent.frames[\"frame_main\"].cancel_main.submit() ");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].location=\"cancel_below.aspx\"");
				return ;
			}	
			//修改功能按钮
			if(sender.ToString()=="ToolbarButton - btnEdit") 
			{
				JSUtil.ExecuteStartup(this,"btnEdit()");
				return;
			}
			//查询功能按钮
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				// Opens cancel_query.aspx as a 340 by 240 dialog; the last argument names the
				// cancel_left form in frame_left.
				JSUtil.OpenDialog((System.Web.UI.Page)this,"cancel_query.aspx", 340,240,"parent.frames[\"frame_left\"].cancel_left");
				return;
			}
			//帮助功能按钮
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static cancel.htm under the application's help
				// folder, then a help entry known to DBUtil.IsHelpExists, and otherwise a stored
				// message is alerted.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\cancel.htm"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page)this,"../../help/SalesOrder/Invoice/cancel.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Invoice/cancel.aspx"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page)this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/cancel.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
		}
			
		//修改档工具栏[Edit_Save Edit_Cancel Edit_AddRow Edit_DelRow Edit_AddComm Edit_DelComm]event response function
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			//退出功能按钮
			if(sender.ToString()=="ToolbarButton - btnEdit_Cancel") 
			{	
				//恢复第一级工具栏
				this.Toolbar1.Visible=true;
				// Cancelling edit restores Toolbar1, resets the frame widths to 122 and 84%, and
				// reloads all three sibling frames, discarding their current page state.
				this.ToolbarEdit.Visible=false;
				//打开主界面
				JSUtil.ExecuteStartup(this,"document.body.scrollLeft=0;parent.leftposition.cols='122,84%';");			
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].location=\"cancel_left.aspx\"");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"cancel_main.aspx\"");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].location=\"cancel_below.aspx\"");
			}
			//增加纪录功能按钮
			if(sender.ToString()=="ToolbarButton - btnEdit_AddRow")
			{
				// Row add and delete in edit mode reuse the add-mode client functions
				// btnAdd_AddRow and btnAdd_DelRow.
				JSUtil.ExecuteStartup(this,"btnAdd_AddRow()");
				return ;			
			}
			//删除纪录功能按钮
			if(sender.ToString()=="ToolbarButton - btnEdit_DelRow")
			{
				JSUtil.ExecuteStartup(this,"btnAdd_DelRow()");
				return ;			
			}
			//保存纪录功能按钮
			if(sender.ToString()=="ToolbarButton - btnEdit_Save") 
			{
				JSUtil.ExecuteStartup(this,"btnEdit_Save()");
				return;
			}
		}

		//添加工具栏[Add_Save Add_Cancel Add_AddRow Add_DelRow Add_AddComm Add_DelComm]event response function
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			//退出功能按钮
			if(sender.ToString()=="ToolbarButton - btnAdd_Cancel") 
			{	
				//恢复第一级工具栏
				this.Toolbar1.Visible=true;
				// Same restore sequence as the cancel button on the edit toolbar.
				this.ToolbarAdd.Visible=false;
				//打开主界面
				JSUtil.ExecuteStartup(this,"document.body.scrollLeft=0;parent.leftposition.cols='122,84%';");			
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].location=\"cancel_left.aspx\"");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"cancel_main.aspx\"");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].location=\"cancel_below.aspx\"");
			}
			//保存功能按钮
			if(sender.ToString()=="ToolbarButton - btnAdd_Save") 
			{	
				// Saving is left to the client function btnAdd_Save.
				JSUtil.ExecuteStartup(this,"btnAdd_Save()");
				return;
			}
			//增加纪录功能按钮	
			if(sender.ToString()=="ToolbarButton - btnAdd_AddRow") 
			{
				JSUtil.ExecuteStartup(this,"btnAdd_AddRow()");
				return;
			}
			//删除纪录功能按钮
			if(sender.ToString()=="ToolbarButton - btnAdd_DelRow") 
			{
				JSUtil.ExecuteStartup(this,"btnAdd_DelRow()");
				return;
			}
		}
	}
}
