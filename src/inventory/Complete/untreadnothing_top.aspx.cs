/*
 * Manages the toolbar frame for bills kept in the 仓储库存 header and detail tables under 业务编号 '7102'.
 * Page_Load checks the login, stores the selected bill number from the query string in ViewState,
 * and acts on the Session["Event"] value. The three toolbar handlers set Session["Event"] and
 * then, by script, submit or reload the left, main-top or main-down frames. Edit and delete first
 * check that the header row still has status 'OP'. Deleting takes a round trip: the confirm
 * reloads this page with Event=Delete, and Page_Load then calls Delete.
 */
namespace brametra.inventory.Complete
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	public class untreadnothing_top : System.Web.UI.Page
	{
		#region 生成的设计代码

		/// <summary>
		/// The page switches among three toolbars: Toolbar1 for browsing, and ToolbarAdd or
		/// ToolbarEdit while a new or an existing bill is open in the main frames; the handlers
		/// below flip Visible between them.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
	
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);            
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion



		/// <summary>
		/// Runs on every request, including those that other frames trigger by pointing this frame
		/// at a URL with SelectionNumber or Event in the query string.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面

			//判断是否登录
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Without a non-empty Session["uid"], the user is sent to the login page before
				// anything else runs.
				Response.Redirect( Request.ApplicationPath+ "/PleaseLogin.aspx" );
				Response.End();
			}

			// A non-empty SelectionNumber means a bill was picked: the browsing toolbar is shown,
			// and the number is kept in ViewState so later postbacks of this page still have it.
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The literal {*null*} clears the held selection, which disables Edit and Delete
				// further down.
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Points this frame's form action at the bare page URL, so later toolbar postbacks
				// do not carry the query string and repeat these branches.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].untreadnothing_top.action=\"untreadnothing_top.aspx\"");
			}
			
			if (Request.QueryString["Event"] != null)
			{
				// Copies the event into Session, where the switch below reads it.
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].untreadnothing_top.action=\"untreadnothing_top.aspx\"");
			}

			// 重载工具条按钮          
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString()!="") 
			{
				// Edit (修改) and Delete (删除) are enabled only while a selection is held; after
				// ?SelectionNumber={*null*}, for example, both are disabled.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);                
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);                
			}

			if (Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].untreadnothing_top.action=\"untreadnothing_top.aspx\"");
			}
			// Session["Event"] is shared with the other frames' pages; the cases here either clear
			// or replace it, while Search and Filter leave it set for the form submitted in the
			// left frame.
			if (Session["Event"] != null) 
			{
				switch (Session["Event"].ToString())
				{
					case "Search":			
					case "Filter":			
					{
						// After a search or filter, the matching button is relabelled 全部 with the
						// all icon; Toolbar1_ButtonClick treats any label other than the original
						// as a request to show everything again.
						if (Session["Event"].ToString() == "Search") 
						{
							//在toolbar上生成一个标签'全部'用于点击全部任务
							ToolbarButton btnSet2=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
							((ToolbarLabel)btnSet2).Text="全部";
							((ToolbarLabel)btnSet2).ImageUrl="../../images/all.png";
							// 显示全部
							JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].untreadnothing_left");
						} 
						if (Session["Event"].ToString() == "Filter") 
						{
							//在toolbar上生成一个标签'全部'用于点击全部任务
							ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
							((ToolbarLabel)btn).Text="全部";
							((ToolbarLabel)btn).ImageUrl="../../images/all.png";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].untreadnothing_left");
						}
						break;
					}
					// AddSaveMiss and EditSaveMiss bring back the matching entry toolbar, and the
					// event is cleared so a reload does not repeat the switch.
					case "AddSaveMiss":
					{
						// 显示键变了，进入SaveMiss

						Toolbar1.Visible = false;
						ToolbarAdd.Visible = true;
						Session["Event"] = null;  
						break;
					}
					case "EditSaveMiss":
					{
						// 显示键变了，进入SaveMiss

						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null;  
						break;
					}
					case "Delete":
					{
						// Reached through the confirm issued by btnDelete; afterwards ShowAll is
						// left in Session and the left frame's form is submitted.
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].untreadnothing_left");
						break;
					}
				}

			}
		}

		/// <summary>
		/// Deletes the detail rows first and then the header row, in one batch. Both are
		/// removed only while the header status is 'OP'. Quotes are doubled so the bill number stays
		/// inside its SQL literal.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia objDBZenberia =new DBZenberia();
			string sqlString ;

			// Detail rows go first because their EXISTS check looks up the header row; if the
			// header were deleted first, the detail delete would match nothing and its rows would
			// remain. Both statements go out as one command text separated by a newline.
			sqlString="Delete from 仓储库存_业务子表 where  业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"'"
				+" and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"')"
				+"\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"'" ;


			try
			{
				objDBZenberia.ExecuteDeleteCommand(sqlString);
			}
			catch(Exception e1)
			{
				// The error is shown by alert and not rethrown, so Page_Load still sets ShowAll
				// and submits the left frame after a failed delete.
				JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+e1.Message.ToString());
				return ;
			}
		}
		/// <summary>
		/// Each button is identified by its ToString text, "ToolbarButton - " followed by its ID;
		/// the checks are separate ifs, and the texts differ, so at most one matches a given
		/// sender.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The label doubles as a mode flag: 搜索 means no search is active, so the search
				// dialog opens; any other label (such as 全部 from Page_Load) restores the label and
				// sends ShowAll to the left frame.
				if (((ToolbarLabel)btn).Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].untreadnothing_top");
				}
				else
				{
					((ToolbarLabel)btn).Text="搜索";
					((ToolbarLabel)btn).ImageUrl="../../images/search.png";
					// 显示全部
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].untreadnothing_left");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{

				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				// Same toggle as search, using the label 筛选 and the filter dialog in this folder.
				if (((ToolbarLabel)btn).Text == "筛选")
				{
					JSUtil.OpenDialog(this, "untreadnothing_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].untreadnothing_top");
				}
				else
				{
					((ToolbarLabel)btn).Text="筛选";
					((ToolbarLabel)btn).ImageUrl="../../images/search.png";
					// 显示全部
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].untreadnothing_left");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Shows the add toolbar in place of the browsing one and loads the two Add pages
				// into the main frames.
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downAdd.aspx\"");
			}

			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				// Editing goes ahead only while the header row of the held bill still has status
				// 'OP'; otherwise the alert says the bill is already stocked in or does not exist.
				string myCommandText ="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia objDBZenberia =new DBZenberia();
				if (  objDBZenberia.ExecuteSelectCommand(myCommandText, "仓储库存_业务主表")>0  )
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					// The bill number is URL-encoded into strNumber so characters such as & or
					// spaces survive in the query string.
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				string myCommandText ="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia objDBZenberia =new DBZenberia();
				if (  objDBZenberia.ExecuteSelectCommand(myCommandText, "仓储库存_业务主表")>0  )
				{
					// The confirm is given this page's URL with Event=Delete; that request is what
					// reaches the Delete case in Page_Load.
					JSUtil.Confirm(this, "你确定删除此单号吗？"
						, "parent.frames[\"frame_top\"].untreadnothing_top", "untreadnothing_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				}
			}

			//增加帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help first looks for a static page under help\inventory\Complete in the
				// application folder, then for help registered under this page's path, and
				// otherwise shows an alert that no help exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Complete\\untreadnothing.htm"))
				{
//						页面名从aspx 转到.htm 文件
					JSUtil.OpenIEWindowRight(this, "../../help/inventory/Complete/untreadnothing.htm" , 250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Complete/untreadnothing.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Complete/untreadnothing.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}

		}
		/// <summary>
		/// Cancel returns to browsing and reloads the Show pages for the held selection, or the
		/// Show pages without strNumber when none is held.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, EventArgs e)
		{

			if (sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx\"");
				}
			}

			if (sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				// This handler only leaves DelRow or AddRow in Session and submits the main-down
				// Edit form, whose page handles the row change.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].untreadnothing_main_downEdit");
			}
			
			if (sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].untreadnothing_main_downEdit");
			}
			if (sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// Save switches back to the browsing toolbar at once and leaves EditSave in
				// Session for the main-top Edit page; the EditSaveMiss case in Page_Load is what
				// brings the edit toolbar back.
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].untreadnothing_main_topEdit");
			}
		}
		/// <summary>
		/// Mirrors the edit handler but targets the Add pages and the AddSave event.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx\"");
				}
			}

			if (sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].untreadnothing_main_downAdd");
			}
			
			if (sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].untreadnothing_main_downAdd");
			}
			if (sender.ToString() == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].untreadnothing_main_topAdd");
			}
		}
	}
}
