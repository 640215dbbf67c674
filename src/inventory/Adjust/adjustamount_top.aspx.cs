/*
 * Runs the top toolbar frame for ADJI inventory adjustment documents and coordinates the left, top
 * and lower main frames through injected script, the URL query, ViewState and Session. The
 * selected document number comes in as the SelectionNumber query value and is kept in ViewState.
 * Toolbar clicks set Session["Event"] and submit another frame's form, or reload the main frames
 * with add, edit or show pages. Replies come back as the Event query value, which Page_Load copies
 * into Session and acts on. Delete only touches documents whose header still has status OP, and
 * Edit and Delete both check that status first.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
using System.Web.Mail;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_top 的摘要说明。
	/// </summary>
	public class adjustamount_top : System.Web.UI.Page
	{
		/// <summary>
		/// Only one toolbar is meant to be visible at a time: Toolbar1 while browsing, ToolbarAdd
		/// while entering a new document and ToolbarEdit while editing one, and every branch below
		/// flips their Visible flags together.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid in Session sends the user to the login page before any
			// toolbar or database work happens.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}

			// A non-empty SelectionNumber means the left frame has just reported a selection, so
			// the page switches back to browse mode and remembers that number in ViewState across
			// later postbacks.
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;

				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The literal {*null*} is how a caller reports "no selection", and it clears the
				// stored number instead of keeping the marker text.
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
					ViewState["SelectionNumber"] = null;
				// Resets the top frame form's action to this page, so that later posts from that
				// form come back here instead of going to whatever action it held before.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustamount_top.action=\"adjustamount_top.aspx\"");
			}

			// Edit and Delete (修改, 删除) are only enabled while a document number is stored, because
			// both handlers read ViewState["SelectionNumber"] with ToString and would fail on
			// null.
			if (ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
			    UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
    			UIUtil.EnableToolbarButton(Toolbar1,"删除",true);

			}
			else
			{
			    UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
    			UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			// The Event query value is copied into Session so it is still there for the
			// Session["Event"] branches below and for the other frames' pages on later requests.
			if (Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				//总是提交本页面的表单
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustamount_top.action=\"adjustamount_top.aspx\"");

			}

			// The branches below are checked in order, and each one returns after it runs, so at
			// most one event is handled per request.
			if (Session["Event"] != null)
			{
				if (Session["Event"].ToString() == "Search")
				{	
					// The button is relabelled 全部 ("All"). Its text no longer equals 搜索, so the
					// next click on it takes the else branch in Toolbar1_ButtonClick and reloads
					// the full list. Session["Event"] stays set here for the left frame's page to
					// act on.
					ToolbarButton TBTemp;
					TBTemp = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					TBTemp.Text = "全部";
					TBTemp.ImageUrl = "../../images/all.png";

					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustamount_left");
					return;
				}
				if (Session["Event"].ToString() == "Filter")
				{	
					ToolbarButton TBTemp;
					TBTemp = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					TBTemp.Text = "全部";
					TBTemp.ImageUrl = "../../images/all.png";

					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustamount_left");
					return;
				}

				// The save did not go through, so the add toolbar comes back and the Event is
				// cleared. Without clearing it, every later load would keep re-showing ToolbarAdd.
				if (Session["Event"].ToString() == "AddSaveMiss")
				{
					Toolbar1.Visible = false;
					ToolbarAdd.Visible = true;
					Session["Event"] = null;
					return;
				}

				if (Session["Event"].ToString() == "EditSaveMiss")
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;
					Session["Event"] = null;
					return;
				}
			

				// This is reached after the user accepts the confirm raised by btnDelete. That
				// confirm reloads this page with Event=Delete, and ShowAll is then set so that the
				// left list refreshes without the deleted document.
				if (Session["Event"].ToString() == "Delete")
				{
					Delete(ViewState["SelectionNumber"].ToString());
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustamount_left");
					return;
				}


			}
		}


			#region 删除单据
			/// <summary>
			/// Builds a two-statement batch and runs it with ExecuteDeleteCommand. Any exception is
			/// reported to the user as an alert and is not rethrown.
			/// </summary>
			private void Delete(string strID)
			{
				DBZenberia dbhexie = new DBZenberia();

					// Single quotes are doubled so the number stays inside the SQL literal; for
					// example, A'1 is written as A''1.
					strID = strID.Replace("'","''");
					string strDel;
					// Detail rows are deleted first. Their EXISTS test needs the OP header row to
					// still be there, so if the header went first the detail rows would be left
					// behind. A header that is not in OP status keeps both its header and its
					// detail rows.
					strDel=
					"Delete"
					+ " from 仓储库存_业务子表"
					+ " where  业务编号='ADJI'  and  单据编号='"+strID+"'"
					+ " and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and 业务编号='ADJI' and 单据编号='"+strID+"')"
					+"\n"

					+"Delete"
					+ " from 仓储库存_业务主表"
					+ " where 状态='OP' and  业务编号='ADJI'"
					+ " and  单据编号='"+strID+"'"
					;

				try
				{
					dbhexie.ExecuteDeleteCommand(strDel);

				}
				catch (Exception e)
				{
					// The error text is shown in the browser and the page carries on, so the
					// caller in Page_Load still sets ShowAll and refreshes the list even when the
					// delete failed.
					JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + e.Message.ToString());
				}
					
			}
			#endregion


		/// <summary>
		/// Buttons are told apart by the sender's string form, which has to equal "ToolbarButton -
		/// " plus the button ID. Renaming a button ID therefore breaks its branch here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton TBTemp;
				TBTemp = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button text works as a two-state switch. While it reads 搜索 the search dialog
				// opens; once Page_Load has relabelled it 全部, a click restores the label and asks
				// for the full list with ShowAll.
				if (TBTemp.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].adjustamount_top");
				}
				else
				{
					TBTemp.Text = "搜索";
					TBTemp.ImageUrl = "../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustamount_left");
				}
			}

			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton TBTemp;
				TBTemp = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (TBTemp.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"adjustamount_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].adjustamount_top");
				}
				else
				{
					TBTemp.Text = "筛选";
					TBTemp.ImageUrl = "../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustamount_left");
				}
			}
			// Add mode swaps to ToolbarAdd and loads the add pages into both main frames. No
			// selection is needed for this.
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				ToolbarAdd.Visible = true;
				Toolbar1.Visible =false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location='adjustamount_main_topAdd.aspx'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location='adjustamount_main_downAdd.aspx'");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				// Editing is only allowed when an ADJI header with this number is still in status
				// OP, meaning the query returns a positive count. Otherwise the user is told the
				// document is already stored or does not exist.
				string strSql = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='ADJI' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia dbhexie = new DBZenberia();
				if (dbhexie.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;

					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"adjustamount_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustamount_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				string strSql = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='ADJI' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia dbhexie = new DBZenberia();
				if (dbhexie.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
				{
					// The same OP check is run as for Edit. The confirm then reloads this page
					// with Event=Delete, where Page_Load performs the actual Delete.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].adjustamount_top","adjustamount_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
				return;
			}
			// Help is looked up in three steps: a module-specific HTML file under the
			// application's help folder, then a help entry checked through DBUtil.IsHelpExists,
			// and otherwise an alert that help does not exist (帮助不存在).
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//为每个模块定制帮助文档专用页
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Adjust\\adjustamount.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/adjustamount.htm",250);
				}
				else if(DBUtil.IsHelpExists("inventory/Adjust/adjustamount.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "inventory/Adjust/adjustamount.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}

		}

		/// <summary>
		/// Cancel has no return, so it falls through the remaining checks harmlessly. It reloads
		/// the show pages, with the stored number when there is one and without it otherwise.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				if (ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""
						+ "adjustamount_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""
						+ "adjustamount_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""
						+ "adjustamount_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""
						+ "adjustamount_main_downShow.aspx\"");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustamount_main_downEdit");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustamount_main_downEdit");
				return;
			}
			// Browse mode is restored before the save result is known. If the save comes back as
			// EditSaveMiss, Page_Load shows ToolbarEdit again.
			if (sender.ToString() == "ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].adjustamount_main_topEdit");
			}
		}

		/// <summary>
		/// This mirrors ToolbarEdit_ButtonClick, but row changes and saves go to the add pages'
		/// forms instead of the edit pages' forms.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				if (ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""
						+ "adjustamount_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""
						+ "adjustamount_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""
						+ "adjustamount_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""
						+ "adjustamount_main_downShow.aspx\"");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustamount_main_downAdd");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustamount_main_downAdd");
				return;
			}
			// The AddSave event is handed to the top add form. An AddSaveMiss reply makes
			// Page_Load bring ToolbarAdd back.
			if (sender.ToString() == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].adjustamount_main_topAdd");
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the toolbar and Load handlers. Without this wiring, none of
		/// the handlers in this class would run.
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
