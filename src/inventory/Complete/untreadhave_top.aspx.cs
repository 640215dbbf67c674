/*
 * Drives the toolbar frame for documents under business code 7102. It checks the login, keeps the
 * selected document number in ViewState and switches among three toolbars: Toolbar1 for browsing,
 * ToolbarAdd for adding and ToolbarEdit for editing. Most button clicks act on other frames: they
 * load add, edit or show pages into frame_main_top and frame_main_down, or submit forms there and
 * in frame_left, after storing an event name in Session["Event"]. Page_Load reads that session
 * event on a later request and reacts to it, which is how a confirmed delete or a failed save
 * returns here. Edit and delete first check that the document header still has status OP.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadhave_top 的摘要说明。
	/// </summary>
	public class untreadhave_top : System.Web.UI.Page
	{
		/// <summary>
		/// Only one toolbar is meant to be visible at a time, so every handler that shows one
		/// toolbar also hides another.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page, and Response.End stops the
			// rest of Page_Load from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// A SelectionNumber in the query string means a document was picked elsewhere. The
			// browsing toolbar is restored and the number is kept in ViewState for later
			// postbacks.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The literal {*null*} clears the selection, which disables Edit and Delete
				// further down.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
					ViewState["SelectionNumber"] = null;
				// Resets the frame_top form action to this page without a query string, so later
				// toolbar postbacks go to the bare URL instead of resending SelectionNumber or
				// Event.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadhave_top.action=\"untreadhave_top.aspx\"" );
			}
			if(Request.QueryString["Event"] != null)
			{
				// An Event in the query string, for example Delete from the confirm prompt, is
				// copied into Session so the switch below picks it up.
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadhave_top.action=\"untreadhave_top.aspx\"");
			}

			//进行显示的控制
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != ""  )
			{
				// Edit (修改) and Delete (删除) are enabled only while a non-empty selection number is
				// held.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}


			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadhave_top.action=\"untreadhave_top.aspx\"");
			}
			// Search and Filter leave the session event in place, while AddSaveMiss and
			// EditSaveMiss clear it after use so it is not handled again.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton b;
						// After a search, the search button changes to 全部 (all) so that the next
						// click clears the search, and the left frame's form is resubmitted.
						b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						b.Text = "全部";
						b.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].untreadhave_left");
						break;
					case "Filter":
						b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						b.Text = "全部";
						b.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].untreadhave_left");
						break;
					// An AddSaveMiss event reopens the add toolbar, undoing the swap made by
					// btnAddSave, and clears the event.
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
						// This relies on ViewState still holding the selection number. After the
						// delete, the event becomes ShowAll and the left list is resubmitted.
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].untreadhave_left");
						break;

					default:
						break;
				}
			}
		}
		//删除数据主子表的函数
		private void Delete(string strID)
		{ 
			string strSQL;
			DBZenberia db = new DBZenberia();  
			// Single quotes are doubled so the number stays inside the SQL literal; for example,
			// A'1 becomes A''1.
			string strSafeID = strID.Replace("'","''");
			// This is one batch of two statements. Detail rows are deleted first, and only while
			// the header still has status OP; then the OP header itself is deleted. A header in
			// any other status leaves both tables unchanged.
			strSQL="Delete from 仓储库存_业务子表 where  业务编号='7102' and  单据编号='"+strSafeID+"'" +
				" and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+strSafeID+"')" +
				"\n"   
				+"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+strSafeID+"'";
			 try
			{
				db.ExecuteDeleteCommand(strSQL);			 
		 
			}
			catch(Exception ex)
			{
				// Any failure of the batch is shown to the user as an alert with the exception
				// message and is not rethrown.
				JSUtil.Alert (this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + ex.Message.ToString());
			}
		}
		#region 工具栏
		#region 工具栏按钮的点击
		/// <summary>
		/// Buttons are told apart by the sender's string form, which is "ToolbarButton - " followed
		/// by the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//取消按钮
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton b;
				b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button text also serves as state. 搜索 opens the search dialog aimed at the
				// top frame's form; any other text, such as 全部 after a search, resets the button
				// and asks the left frame to show all.
				if(b.Text == "搜索")
		        {
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].untreadhave_top");
                }
				else
				{
					b.Text = "搜索";
					b.ImageUrl = "../../images/search.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].untreadhave_left");
				}
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton b;
				b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// Works the same toggle as search, but with the filter dialog and the 筛选 text.
				if(b.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"untreadhave_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].untreadhave_top");
				}
				else
				{
					b.Text = "筛选";
					b.ImageUrl = "../../images/search.png";

					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].untreadhave_left");
				}
			}

			//增加按钮
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Swaps to the add toolbar and loads both add pages into the main frames; the
				// return skips the remaining checks.
				Toolbar1.Visible = false;
				ToolbarAdd.Visible = true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topAdd.aspx\"" );
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downAdd.aspx\"" );
				return;
			}

			//修改按钮
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				//判断单是否已未审核状态
				string strSQL;
				// Editing is allowed only if ExecuteSelectCommand gives a positive result for a
				// header with this number, business code 7102 and status OP.
				strSQL = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia db = new DBZenberia();
				if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表" ) > 0)
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;
					// The number is URL-encoded because it goes into a query string inside a
					// script literal.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topEdit.aspx?strNumber="+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"" );
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downEdit.aspx?strNumber="+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"" );
					return;
				}
				else
				{
					// Otherwise the user is told the document is already stocked or does not
					// exist, and nothing changes.
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
					return;
				}
			}

			//删除按钮
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				//判断单是否已未审核状态
				string strSQL;
				strSQL = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia db = new DBZenberia();
				if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表" ) > 0)
				{
					// Deletion happens only after the user confirms. The confirm targets this page
					// with Event=Delete, which Page_Load then handles as its Delete case.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].untreadhave_top","untreadhave_top.aspx?Event=Delete");
					return;
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
					return;
				}
			}

            //帮助按钮
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static file under the application's help folder,
				// then in the database through DBUtil.IsHelpExists; if neither exists, an alert is
				// shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\" + @"inventory\Complete\untreadhave.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/" + @"inventory/Complete/untreadhave.htm" , 250);
				else if(DBUtil.IsHelpExists("inventory/Complete/untreadhave.aspx")) 	//看看数据库中时候包含此帮助文件
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/" + @"Complete/untreadhave.aspx" , 250);
				else
					JSUtil.Alert(this,"帮助不存在！");
				return;
			}
		}
		#endregion

		#region 修改工具栏按钮的点击
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				// Cancel returns to the browsing toolbar and reloads the show pages, with the
				// selection number if one is held and without it otherwise.
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx?strNumber="+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\""  );
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx?strNumber="+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\""  );
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx\""  );
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx\"" );
				}
			}

			if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				// Row edits are passed on: the event name goes into Session and the edit detail
				// form in frame_main_down is submitted.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadhave_main_downEdit");
			}

			if(sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadhave_main_downEdit");
			}
 
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// The toolbars swap back before the result of the save is known. An EditSaveMiss
				// event that reaches Page_Load reopens the edit toolbar.
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].untreadhave_main_topEdit");
			}
		}
		#endregion

		#region 增加工具栏按钮的点击
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			// Works the same as edit cancel, but leaves the add toolbar.
			if(sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx?strNumber="+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"" );
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx?strNumber="+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"" );
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx\""  );
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx\"" );
				}
			}
			if(sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				// Adding and removing rows submit the add detail form in frame_main_down, with the
				// matching event in Session.
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadhave_main_downAdd");
			}
			if(sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadhave_main_downAdd");
			}
			if(sender.ToString() == "ToolbarButton - btnAddSave")
			{
				// The save is handed to the add header form in frame_main_top; an AddSaveMiss
				// event later reopens the add toolbar.
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].untreadhave_main_topAdd");
			}
		}
        #endregion
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the click and Load handlers are attached
		/// before the page raises Load.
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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
