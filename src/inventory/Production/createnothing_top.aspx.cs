/*
 * Drives the toolbar frame of a frameset for business code 8101 slips that carry no order. It
 * keeps the selected slip number, switches between a browse toolbar and the add or edit toolbars,
 * and steers the sibling frames by emitting script. Frames talk to each other through
 * Session["Event"]: this page sets it and then submits another frame's form, and other frames post
 * back here with an Event query string. Edit and delete are offered only for a selected slip that
 * is still in state 'OP', and the delete itself comes back here as Event=Delete after the user
 * confirms.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Production
{
    /// <summary>
    /// createnothing_top: 领料单(无订单) (business 8101), written after untreadnothing_top (business 8102).
    /// </summary>
    public class createnothing_top : System.Web.UI.Page
	{
		/// <summary>
		/// The three toolbars share one frame, and each mode switch below shows one and hides the
		/// other: Toolbar1 while browsing, ToolbarAdd while a new slip is entered, ToolbarEdit
		/// while a slip is edited.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;

		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Requests without a logged-in user are sent to the login page, and Response.End stops
			// the rest of the page from running.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{			
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			#region "初始设置"
			// A non-empty SelectionNumber resets the frame to the browse toolbar and stores the
			// number in ViewState, so later postbacks of this frame still know which slip is
			// selected.
			if (Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;
				this.ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"]; 
				// The marker {*null*} clears the selection instead, so edit and delete are
				// disabled below.
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					this.ViewState["SelectionNumber"] = null;
				}
				// Points the form back at the bare page URL, so the next postback does not carry
				// this query string and repeat the selection.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].createnothing_top.action=\"createnothing_top.aspx\"");
			}
			if (Request.QueryString["Event"]!=null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].createnothing_top.action=\"createnothing_top.aspx\"");
			}
			// Edit (修改) and delete (删除) are enabled only while a slip number is held.
			if (this.ViewState["SelectionNumber"]!=null && this.ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
			}
			
			#endregion

			#region "各种Event处理"

			if (Request.QueryString["Event"]!=null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].createnothing_top.action=\"createnothing_top.aspx\"");
			}
			
			// The value of Session["Event"] decides what this load does. Search and Filter relabel
			// their button to 全部 so the next click clears the result. They leave the event set and
			// submit the left frame's form so that frame can act on it.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						((ToolbarLabel)(theButton)).Text = "全部";
						((ToolbarLabel)(theButton)).ImageUrl ="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createnothing_left");
						break;
					}
					case "Filter":
					{
						ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						((ToolbarLabel)(theButton)).Text = "全部";
						((ToolbarLabel)(theButton)).ImageUrl ="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createnothing_left");
						break;
					}				
					// A save that did not complete reports AddSaveMiss or EditSaveMiss, which
					// brings back the matching toolbar so the user can correct the input. The
					// event is cleared so a reload does not repeat it.
					case "AddSaveMiss":
					{						
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					}
					case "EditSaveMiss":
					{						
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
					}
					// Reached through the confirm dialog posting Event=Delete. After the delete
					// the event becomes ShowAll and stays set, and the left frame is submitted so
					// its list is queried again.
					case "Delete":
					{						
						Delete(this.ViewState["SelectionNumber"].ToString());
						this.Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createnothing_left");
						break;
					}
				}
			}
			#endregion
		}
		/// <summary>
		/// Removes the detail rows and then the header of the selected 8101 slip in one batch, and
		/// only while the header is still 'OP'. The detail delete checks the header's state with
		/// exists before the header row is gone. For a slip in any other state both statements
		/// match nothing and no alert appears. Single quotes in the number are doubled so it stays
		/// one SQL literal.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia dbh = new DBZenberia();
			string strSQL = 
					"Delete from 仓储库存_业务子表 where " + 
					" 业务编号='8101' and " +
					" 单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "' and exists(select 1 from 仓储库存_业务主表 m where m.状态='OP' and m.业务编号='8101' and m.单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "')\n" +  //删除主记录
					"Delete from 仓储库存_业务主表 where 状态='OP' and " +
					" 业务编号='8101' and " +
					" 单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
			// A database error is shown as an alert. Page_Load still switches the event to ShowAll
			// afterwards.
			try
			{
				dbh.ExecuteDeleteCommand(strSQL);
			}
			catch (Exception err)
			{
				JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + err.Message.ToString());
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus
			// the button ID, so renaming a button ID means changing these strings.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			
			//搜索
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
                
				ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The button's label doubles as its mode. 搜索 opens the search dialog aimed at this
				// frame. Any other label (全部, set after a search) restores 搜索 and sends ShowAll to
				// the left frame.
				if (((ToolbarLabel)(theButton)).Text =="搜索")
				{		
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].createnothing_top");
				}
				else
				{
					((ToolbarLabel)(theButton)).Text = "搜索";
					((ToolbarLabel)(theButton)).ImageUrl ="../../images/search.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createnothing_left");				
				}
			}

			//筛选
			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				// Same two-state label as search: 筛选 opens the filter dialog, and otherwise the
				// filter is dropped through ShowAll.
				if (((ToolbarLabel)(theButton)).Text =="筛选")
				{
					JSUtil.OpenDialog(this, "createnothing_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].createnothing_top");
				}
				else
				{
					((ToolbarLabel)(theButton)).Text = "筛选";
					((ToolbarLabel)(theButton)).ImageUrl ="../../images/search.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].createnothing_left");				
				}
			}

			// Switches to the add toolbar and loads the add pages into both main frames.
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createnothing_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createnothing_main_downAdd.aspx\"");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Before editing, looks for the selected number in state 'OP' and treats a result
				// above zero as found. The number is URL-encoded because it goes into the query
				// string of both edit pages.
				string strSQL = 
						"Select " + 
						" 状态 " +						
						" from  " +
						"仓储库存_业务主表 where 状态='OP' and " + 
						" 业务编号='8101' and " +
						" 单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
				DBZenberia dbh = new DBZenberia();				
				if (dbh.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createnothing_main_topEdit.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createnothing_main_downEdit.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
				
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				}					
				return;
			}
			// Only asks for confirmation here. The confirm targets this frame with
			// createnothing_top.aspx?Event=Delete, and Page_Load then does the delete.
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{

				string strSQL = 
						"Select " + 
						" 状态 " +						
						" from  " +
						"仓储库存_业务主表 where 状态='OP' and " + 
						" 业务编号='8101' and " +
						" 单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
				DBZenberia dbh = new DBZenberia();				
				if (dbh.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
				{
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].createnothing_top","createnothing_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				}
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
                // A static help page under the application root is preferred. Otherwise, when
                // DBUtil.IsHelpExists reports one, the stored help is opened through Help.aspx.
                // Otherwise an alert says no help exists.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\production\\createnothing.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/production/createnothing.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("inventory/production/createnothing.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/production/createnothing.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
				return;
			}
		}

		/// <summary>
		/// Cancel returns to browsing and reloads the show pages, for the held slip or empty when
		/// none is held. Row add and delete set AddRow or DelRow and submit the detail edit frame.
		/// Save restores the browse toolbar and submits the header edit form with EditSave;
		/// EditSaveMiss brings the edit toolbar back if that save does not complete.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				if (this.ViewState["SelectionNumber"] !=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx\"");
				}
			}
			if (sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				this.Session["Event"]="DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createnothing_main_downEdit");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createnothing_main_downEdit");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].createnothing_main_topEdit");
			}
		}

		/// <summary>
		/// Same pattern as the edit toolbar, aimed at the add pages. AddSave goes to the header add
		/// form, and AddSaveMiss restores this toolbar.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				if (this.ViewState["SelectionNumber"] !=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx\"");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createnothing_main_downAdd");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createnothing_main_downAdd");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].createnothing_main_topAdd");
			}
		}		
#region "Web Form Designer 生成的代码"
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
	}
}
