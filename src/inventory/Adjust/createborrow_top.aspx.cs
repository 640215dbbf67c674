/*
 * Runs the top toolbar frame of a framed page set for documents. Page_Load reads the selected
 * document number from the query string into ViewState and a requested action into
 * Session["Event"], then acts on that action. Toolbar1 is the browse toolbar, and ToolbarAdd or
 * ToolbarEdit takes its place while a document is being added or edited. Most button handlers set
 * Session["Event"] and then use JSUtil script to submit or reload the left, main-top or main-down
 * frames. Deleting takes two requests: the delete button asks for confirmation, and confirming
 * reloads this page with Event=Delete, which Page_Load then carries out.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using DataTransformService;
	using System.IO;
	/// <summary>
	/// createborrow_top 的摘要说明。
	/// </summary>
	public class createborrow_top : System.Web.UI.Page 
	{
		/// <summary>
		/// Browse toolbar. It is hidden while ToolbarAdd or ToolbarEdit is shown, and it comes back
		/// when those are cancelled or saved.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// ToolbarAdd holds the add-mode buttons and ToolbarEdit the edit-mode buttons. Both are
		/// handled below in ToolbarAdd_ButtonClick and ToolbarEdit_ButtonClick.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a non-empty Session["uid"] is sent to the login page, and no
			// toolbar logic runs for it.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//获得单据编号
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				// Receiving a selection number always returns the frame to browse mode, even if an
				// add or edit toolbar was showing.
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false ;
				ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The literal "{*null*}" clears the stored selection instead of storing the marker
				// itself. After that, the edit and delete buttons are disabled just below.
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}
                // The form action is reset to the bare page address, so the frame's later
                // postbacks no longer carry this request's query string.
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createborrow_top.action=\"createborrow_top.aspx\"");
			}
			
			//根据点击Left表格记录的所选记录来决定Toolbar按钮的有效性
			if(ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString() != "")
			{
				// Edit and delete are enabled only when a number is stored, because both handlers
				// read ViewState["SelectionNumber"].
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			
			//显示明细账功能
			if(Request.QueryString["Event"]!=null)
			{
				// The action is copied into Session, so it also applies on later loads of this
				// page until some branch clears or replaces it.
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createborrow_top.action=\"createborrow_top.aspx\"");
			}
			if(Session["Event"] != null)
			{		
				switch (Session["Event"].ToString())
				{
					case "Search":		//搜索
						// After a search, the button caption becomes 全部. The next click then takes
						// the show-all branch in Toolbar1_ButtonClick instead of opening the
						// dialog again. Session["Event"] is not cleared in this case.
						ToolbarButton ToolbarButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						ToolbarButton1.Text="全部";
						ToolbarButton1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createborrow_left");
						break;

					case "Filter":		//筛选
						ToolbarButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						ToolbarButton1.Text="全部";
						ToolbarButton1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createborrow_left");
						break;
				
					case "AddSaveMiss":		//添加数据任务没有完成
						// An add that did not finish brings the add toolbar back. Session["Event"]
						// is cleared so a later load does not switch toolbars again.
						Toolbar1.Visible = false;
						ToolbarAdd.Visible = true ;
						Session["Event"] = null;	//清空该Session
						break;
					case "EditSaveMiss":	//编辑数据任务没有完成
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null;	//清空该Session
						break;
					case "Delete":	          //删除记录
						// After deleting, the event becomes "ShowAll" and the left frame's form is
						// submitted to refresh the list.
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createborrow_left");
						break;
				}
			}
		}
		
		//执行数据删除功能
		private void Delete(string strID)
		{
			// Deletes one document by number, but only while its header row has status 'OP' and
			// business code 'TFO'.
			DBZenberia thedb = new DBZenberia();
			// Each single quote is doubled, so a quote inside the number stays within the SQL
			// string literal; for example, A'1 becomes A''1.
			string strSafeID = strID.Replace("'","''");
			// Detail rows are deleted first because their exists condition looks for the header
			// row. If the header were deleted first, no detail rows would match and they would be
			// left behind.
			string strSQL = "Delete from 仓储库存_业务子表 where ( 业务编号='TFO' or 业务编号='TFI' ) and  单据编号='" + strSafeID + "' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='TFO'  and  单据编号='" + strSafeID + "')\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='TFO'  and  单据编号='" + strSafeID + "'";
			try
			{
				thedb.ExecuteDeleteCommand(strSQL);	
			}
			catch(Exception ex)
			{
				// A failure is only shown as an alert and is not rethrown, so Page_Load still sets
				// "ShowAll" and refreshes the left frame.
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + ex.Message.ToString());
			}
		}
		
		/// <summary>
		/// Each button is recognised by its ToString text, "ToolbarButton - " followed by its ID.
		/// Each if is tested on its own.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			
			//搜索
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton ToolbarButton2 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button caption works as a toggle. 搜索 opens the search dialog, and any other
				// caption (全部, set in Page_Load) resets the button and shows all records.
				if (ToolbarButton2.Text=="搜索")
				{
					// The dialog's target is this frame's form, so the dialog's result comes back
					// through this page.
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].createborrow_top");
				}
				else
				{
					ToolbarButton2.Text = "搜索";
					ToolbarButton2.ImageUrl = "../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createborrow_left");
				}
			}
			
			//筛选
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton ToolbarButton3 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (ToolbarButton3.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"createborrow_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].createborrow_top");
				}
				else
				{
					ToolbarButton3.Text = "筛选";
					ToolbarButton3.ImageUrl = "../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createborrow_left");
				}
			}

			//添加
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Add mode switches the toolbars and loads the add pages into both main frames.
				ToolbarAdd.Visible = true ;
				Toolbar1.Visible = false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location='createborrow_main_topAdd.aspx'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location='createborrow_main_downAdd.aspx'");
			}
			
			//编辑修改
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Editing is allowed only while the header row still has status 'OP' and code
				// 'TFO'. This is the same condition that Delete uses.
				string strSQL="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='TFO' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
				DBZenberia thedb= new DBZenberia();

				if(thedb.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;	
					// The number is URL-encoded, so characters such as & or spaces reach the edit
					// pages intact.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
			
			//删除
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string strSQL="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='TFO' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
				DBZenberia thedb= new DBZenberia();
				if(thedb.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
				{
					// Confirming reloads this frame with Event=Delete. Page_Load then calls
					// Delete, which checks the 'OP' status again in its own SQL.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].createborrow_top","createborrow_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}

			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: first a static file under the application's help
				// folder, then a database entry shown through CommonPage/Help.aspx, and otherwise
				// an alert.
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Adjust\\createborrow.htm")==true)
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/createborrow.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Adjust/createborrow.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Adjust/createborrow.aspx"	,250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}

		}

		/// <summary>
		/// Handles edit mode: cancel, add or delete detail rows, and save. The work happens in the
		/// main frames, and this page only sets Session["Event"] and submits their forms.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			//取消
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible = true;	
				ToolbarEdit.Visible = false;
				// With a selection, the show pages open that document; without one, they are
				// loaded with no number.
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx\"");
				}
			}
			
			//删除明细行
			if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				// Session["Event"] must be set before the main-down edit form is submitted,
				// because the event travels through the session.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createborrow_main_downEdit");
			}

			//添加明细行
			if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createborrow_main_downEdit");
			}

			//编辑保存
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				// The browse toolbar is restored right away. If the save does not complete, a
				// later load with Event=EditSaveMiss brings ToolbarEdit back.
				Toolbar1.Visible = true;	
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].createborrow_main_topEdit");
			}
		}

		/// <summary>
		/// Works like ToolbarEdit_ButtonClick but uses the add pages. Saving submits the main-top
		/// add form with Event "AddSave", and AddSaveMiss brings ToolbarAdd back.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			//取消
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible = true;	
				ToolbarAdd.Visible = false;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx\"");
				}
			}

			//添加明细行
			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createborrow_main_downAdd");
			}

			//删除明细行
			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createborrow_main_downAdd");
			}

			//添加保存
			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible = true;	
				ToolbarAdd.Visible = false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].createborrow_main_topAdd");
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The click and Load handlers are attached here, before the Load event fires.
		/// </summary>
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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
