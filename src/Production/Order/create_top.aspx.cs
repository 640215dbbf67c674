/*
 * Runs the toolbar frame of an order-creation screen. It keeps the enabled state of its buttons in
 * step with what other frames report, and passes each button press on as a Session "Event" value
 * before submitting the create_main form in frame_main. A grid selection arrives in Session
 * "DataGridSelection_top", and its first comma-separated field is kept in ViewState as the item to
 * delete. A delete goes through a confirmation that reloads this page with Event=Delete in the
 * query string, and Page_Load turns that into a Delete event for the main frame.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		create_top 的摘要说明。
	/// </summary>
	public class create_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Supplies the message texts shown through Info.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// On first load any leftover grid selection is dropped, and Back, Edit, Delete and
				// Save start disabled.
				Session.Remove("DataGridSelection_top");
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
			}
			
			//判断页面是否被标记差回数据
			if(Session["backbuttonflage"] != null)
			{
				// A back flag from another frame returns the toolbar to add mode, and the early
				// return skips the selection handling below.
				Session.Remove("left_submit");
				Session.Remove("backbuttonflage");

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				return;
			}
			
			//进行了删除操作返回	
			if(Request.QueryString["Event"] == "Delete")
			{
				// The accepted delete confirmation arrives here as a request with Event=Delete.
				// Resetting the form action to Event=false keeps the next postback from this frame
				// from being read as another delete.
				JSUtil.ExecuteBlock(this, "window.document.create_top.action=\"create_top.aspx?Event=false\";");
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);

				Session.Remove("Event");
				Session.Add("Event", "Delete");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
				return;
			}

			// With no selection pending, only Add is turned on.
			if(Session["DataGridSelection_top"]  == null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit",	true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);

				string temp = Session["DataGridSelection_top"].ToString();
				string[]  temp1 = temp.Split(',');
				// Only the first field of the selection is kept, so "A001,2" stores "A001". The
				// Session entry is removed, but the value stays in ViewState for a later btnDelete
				// postback.
				ViewState.Add("DeleteItem", temp1[0]);

				Session.Remove("DataGridSelection_top");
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The key is also placed in Session "EventArg" for the main frame. When the key is
				// empty, no confirmation is shown. When the user accepts the confirmation, this
				// frame posts to create_top.aspx?Event=Delete, which Page_Load handles.
				string deleteItemValue = (string)ViewState["DeleteItem"];
				Session.Add("EventArg", deleteItemValue);
						
				if(deleteItemValue != "")
				{
					JSUtil.Confirm(this, hexiedb.Info(1014),
						"parent.frames[\"frame_top\"].create_top", "create_top.aspx?Event=Delete");
				}
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// Delete is turned off while saving, and the main frame performs the save when it
				// reads Event "Save".
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				Session.Remove("Event");
				Session.Add("Event", "Save");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				Session.Remove("Event");
				Session.Add("Event", "Add");
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);

				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");			
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnBack")
			{
				Session.Remove("Event");
				Session.Add("Event","Back");
				// Back sets ShowNew_Order and submits both the main and the left frame, so both
				// react to the same Event value.
				Session.Add("ShowNew_Order","yes");
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave",	false);

				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].create_left");
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnBack", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);

				Session.Remove("Event");
				Session.Add("Event", "Edit");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//是否存在文件？
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Order\\create.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production/Order/create.htm", 250);
				}
					//是否存在帮助
				else if (DBUtil.IsHelpExists("Production/Order/create.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Order/create.aspx", 250);
				}	
				else
				{
					JSUtil.Alert(this, hexiedb.Info(1400));
				}	
			}	
		}		
	}
}
