/*
 * Runs the top toolbar frame for business-code 8102 documents and switches between a browse
 * toolbar (Toolbar1) and the add and edit toolbars. It steers the other frames by writing
 * Session["Event"] and by sending client script that reloads or submits their forms. The list
 * frame posts the selected document number on the query string, and it is kept in ViewState; that
 * value turns Edit and Delete on or off. Deleting takes two steps: the Delete button only asks for
 * confirmation, which reposts with Event=Delete, and then Page_Load calls Delete. Edit and delete
 * go ahead only while the master row is still in status OP.
 */
using System;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createhaveuntread_top: 退料单(有订单)的工具栏, written after createhave_top; a deleted return gives its
	/// quantity back to the lot's issued quantity (已领数量).
	/// </summary>

    //在OnInit方法中，先调用InitializeComponent方法，再OnInit初始化，目地使主框架图的控件能够运行
	public class createhaveuntread_top : System.Web.UI.Page
	{

		/// <summary>
		/// Buttons on this toolbar are handled by ToolbarEdit_ButtonClick; the handlers switch it
		/// and Toolbar1 on and off as a pair.
		/// </summary>
		protected Toolbar ToolbarEdit;
		protected Toolbar Toolbar1;
		protected Toolbar ToolbarAdd;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Response.Redirect ends the response, so nothing below runs for a request without a
            // user id.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
		
			//设置选中的单据编号的状态标志
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				// Any selection message, even a cleared one, puts the frame back on the browse
				// toolbar.
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The list frame sends the literal {*null*} when no row is selected; storing null
				// here turns Edit and Delete off below.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}
				// Resets the form action to the bare page URL, so later postbacks of this frame
				// don't carry SelectionNumber or Event again.
				JSUtil.ExecuteBlock(this, @"parent.frames[""frame_top""].createhaveuntread_top.action=""createhaveuntread_top.aspx""");
			}

			//获取事件状态值
			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, @"parent.frames[""frame_top""].createhaveuntread_top.action=""createhaveuntread_top.aspx""");
			}


			//对按钮是否有效进行设置
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				// Edit and Delete need a selected number; the document's status is checked again
				// when either one is clicked.
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
			}
			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, @"parent.frames[""frame_top""].createhaveuntread_top.action=""createhaveuntread_top.aspx""");
			}
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// Search and Filter relabel their button 全部, so its next click clears the
					// condition, and then submit the list frame under the same Session["Event"].
					case "Search":
						ToolbarButton button1=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						button1.Text = "全部";
						button1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createhaveuntread_left");
						break;
					case "Filter":
						ToolbarButton button2=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						button2.Text = "全部";
						button2.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createhaveuntread_left");
						break;
					// These two events reopen the add or edit toolbar; the event is cleared here
					// so a later load does not repeat the switch.
					case "AddSaveMiss":
						Toolbar1.Visible = false;
						ToolbarAdd.Visible = true;
						Session["Event"] = null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null;
						break;
					case "Delete":
						// Relies on ViewState still holding the number chosen before the
						// confirmation. ShowAll then makes the submitted list frame show every
						// document again.
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createhaveuntread_left");
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Removes an open 8102 document and gives each detail row's quantity back to its lot, all
		/// in one database batch.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia db=new DBZenberia();
			// Single quotes are doubled because the number is placed inside SQL string literals.
			strID = strID.Replace("'", "''");

			// For every detail row of the document, adds its 采购数量 to 已领数量 of the lot matched by
			// material, lot number and warehouse (预入仓库 = 调入仓库). The join runs through 生产控制_已审订单 on
			// sales and production order and line. coalesce treats an empty 已领数量 as 0, so null
			// plus 5 gives 5. The exists clause limits this to documents whose master is still OP.
			string updatestrprosql = @"update 生产控制_批次编号  set  已领数量=coalesce(已领数量,0)+ 仓储库存_业务子表.采购数量  
                from  生产控制_批次编号,仓储库存_业务子表,生产控制_已审订单 
              where   生产控制_批次编号.物料编号=仓储库存_业务子表.物料编号  and 
              生产控制_批次编号.批次编号=仓储库存_业务子表.批次编号 and 生产控制_批次编号.预入仓库=仓储库存_业务子表.调入仓库  and 
                  生产控制_批次编号.销售订单号=生产控制_已审订单.销售订单号 and 生产控制_批次编号.销售订单行号=生产控制_已审订单.销售订单行号 and 生产控制_批次编号.生产订单号=生产控制_已审订单.生产订单号 
                    and 生产控制_批次编号.生产订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 
                    and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and  
                   仓储库存_业务子表.业务编号='8102' and    仓储库存_业务子表.单据编号='{0}' and 
                   exists(select 1 from 仓储库存_业务主表 m where m.状态='OP' and m.业务编号='8102' and m.单据编号='{0}')";

           // {0} appears twice in the template, and string.Format fills both places with the same
           // escaped number.
           string strSQLupdatepro = string.Format(updatestrprosql, strID);

			// Details are deleted before the master because their exists check needs the OP master
			// row; deleting the master first would leave the details behind.
			string strSQLDel = @"Delete from 仓储库存_业务子表 where  业务编号='8102' and  单据编号='" + strID + 
				@"' and exists(select 1 from 仓储库存_业务主表 m where m.状态='OP' and m.业务编号='8102' and m.单据编号='" + strID +
				@"')
Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='8102' and  单据编号='" + 
				strID + @"'";
			//执行SQL语句
			try
			{
				// The quantity update must run before the detail delete, since it reads those
				// rows. XACT_ABORT rolls back the whole batch on any error, so quantities and rows
				// change together or not at all.
				db.ExecuteDeleteCommand("SET XACT_ABORT ON BEGIN TRAN " + strSQLupdatepro + " " + strSQLDel + " COMMIT TRAN");
			}
			catch(Exception ex)
			{
				// A failure is only shown as an alert; the caller still sets ShowAll and reloads
				// the list.
				JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" +ex.Message.ToString());
			}
		}

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, which has the form "ToolbarButton
		/// - &lt;id&gt;".
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				// The label is the button's state. 搜索 means no search is active, so a click opens
				// the dialog. Any other label means a result is showing, so a click restores 搜索
				// and reloads the full list.
				ToolbarButton button=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");

				//设置搜索状态值
				if(button.Text == "搜索")
				{
					//打开搜索条件设置对话框
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].createhaveuntread_top");
				}
				else
				{
					button.Text = "搜索";
					button.ImageUrl = "../../images/search.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createhaveuntread_left");
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				// Works like the search toggle, with the 筛选 label and the filter dialog.
				ToolbarButton button=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");

				//设置筛选状态值
				if(button.Text == "筛选")
				{
					//打开筛选条件设置对话框
					JSUtil.OpenDialog(this, "createhaveuntread_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].createhaveuntread_top");
				}
				else
				{
					button.Text = "筛选";
					button.ImageUrl = "../../images/search.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createhaveuntread_left");
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Switches to the add toolbar and loads the add pages into both main frames.
				Toolbar1.Visible = false;
				ToolbarAdd.Visible = true;
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topAdd.aspx\"");	
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downAdd.aspx\"");	
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{			
				// Reads the master row again, so an edit is refused once the document has left
				// status OP or no longer exists.
				string strEdit="Select  状态 from   仓储库存_业务主表 " +
					"where 状态='OP' and  业务编号='8102' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
				
				DBZenberia myDBase=new DBZenberia();
				int myEdit;
				myEdit=myDBase.ExecuteSelectCommand(strEdit, "仓储库存_业务主表");
				
				// A positive result from ExecuteSelectCommand is taken to mean the open document
				// was found.
				if(myEdit>0)
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topEdit.aspx?strNumber=" + 
						Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downEdit.aspx?strNumber=" + 
						Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Same OP check as for edit. Passing it only shows a confirmation, and confirming
				// reposts with Event=Delete so that Page_Load runs the delete.
				string strDel="Select  状态 from   仓储库存_业务主表 " +
								"where 状态='OP' and  业务编号='8102' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";

				DBZenberia myDBase=new DBZenberia();
				int myDel;
				myDel=myDBase.ExecuteSelectCommand(strDel, "仓储库存_业务主表");
				
				if(myDel>0)
					JSUtil.Confirm(this, "你确定删除此单号吗？", "parent.frames[\"frame_top\"].createhaveuntread_top",
						"createhaveuntread_top.aspx?Event=Delete");
				else
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is used first; otherwise
				// the common Help.aspx is opened if DBUtil.IsHelpExists reports an entry.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\inventory\production\createhaveuntread.htm"))
					JSUtil.OpenIEWindowRight(this, @"../../help/inventory/production/createhaveuntread.htm", 250);
				else
				{
					if(DBUtil.IsHelpExists(@"inventory/production/createhaveuntread.aspx"))
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx" + "?FileName=inventory/production/createhaveuntread.aspx", 250);
					else
						JSUtil.Alert(this, "帮助不存在！");
				}
				return;
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Cancel returns to browse mode and reloads the show pages, for the kept number if
			// there is one and without a number otherwise.
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx?strNumber=" + 
						Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx?strNumber=" + 
						Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx\"");
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				// Rows are added and removed by the detail frame itself: Session["Event"] names
				// the action, and that frame's form is submitted.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createhaveuntread_main_downEdit");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createhaveuntread_main_downEdit");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// Switches back to browse right away and submits the header frame with EditSave;
				// an EditSaveMiss event on a later load brings the edit toolbar back.
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].createhaveuntread_main_topEdit");
			}
		}

		/// <summary>
		/// Mirrors ToolbarEdit_ButtonClick for the add pages; a later AddSaveMiss event reopens
		/// this toolbar after AddSave.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx?strNumber=" + 
						Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx?strNumber=" + 
						Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx\"");
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createhaveuntread_main_downAdd");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createhaveuntread_main_downAdd");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].createhaveuntread_main_topAdd");
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the toolbar and Load handlers are
		/// attached before those events fire.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
