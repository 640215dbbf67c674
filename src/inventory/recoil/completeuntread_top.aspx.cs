/*
 * Acts as the toolbar frame of a framed page for documents with 业务编号 7102: it switches between a
 * browse toolbar and add or edit toolbars, and it drives the other frames by setting their
 * locations or submitting their forms. ViewState["SelectionNumber"] holds the document chosen in
 * the left frame and arrives through the query string. Session["Event"] carries commands between
 * frames; Page_Load either consumes it or leaves it for the frame it submits. Delete is a two-step
 * flow: btnDelete checks the header and asks for confirmation, and the confirmed request returns
 * here with Event=Delete, which Page_Load carries out.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Web.UI.WebControls;
using System.Xml.XPath;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeuntread_top 的摘要说明。
	/// </summary>
	public class completeuntread_top : System.Web.UI.Page
	{
		/// <summary>
		/// Shown only while a document is being edited; its buttons handle edit rows, save and
		/// cancel.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		/// <summary>
		/// Shown only while a new document is being added.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		/// <summary>
		/// Browse toolbar with search, filter, add, edit, delete, help and exit.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		
			// Response.End stops the request, so nothing below runs for a user who is not logged
			// in.
			if(Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

	
			// A SelectionNumber in the query string means the left frame picked a document, so the
			// page goes back to browse mode with only Toolbar1 visible.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;

				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];

				// The literal {*null*} clears the selection, which disables edit and delete below.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}

			
				// The form action drops the query string, so later postbacks do not apply the same
				// selection again.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completeuntread_top.action=\"completeuntread_top.aspx\"");
			}


			// This runs on every request, including postbacks, because ViewState keeps the
			// selection between them; edit and delete are enabled only when a number is present.
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "" ) 
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true );
				UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false );
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false );
			}

	
			// The event is copied into Session so that the switch below and the other frames can
			// read it. Resetting the form action keeps a command such as Delete from running again
			// on the next postback.
			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completeuntread_top.action=\"completeuntread_top.aspx\"");
			}

			if(Session["Event"] != null)
			{
				// Only AddSaveMiss and EditSaveMiss clear the event here. Delete replaces it with
				// ShowAll, and Search and Filter leave it in place for the left frame, which is
				// submitted next.
				switch(Session["Event"].ToString())
				{
					// Returns to the add toolbar, and clears the event so it is handled once.
					case "AddSaveMiss" :
						Toolbar1.Visible = false;
						ToolbarAdd.Visible = true;
					
						Session["Event"] = null;
						break;

					case "EditSaveMiss" :
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
					
						Session["Event"] = null;
						break;
					
					case "Delete":
						// Uses the selection kept in ViewState. The event is then set to ShowAll
						// and the left frame is resubmitted, so the list reloads without the
						// deleted document.
						Delete(ViewState["SelectionNumber"].ToString() );
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeuntread_left");
						break;

					case "Search":
						// The button caption doubles as state: after a search it reads 全部, which
						// Toolbar1_ButtonClick reads as a request to show everything.
						ToolbarButton ToolbarBtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						ToolbarBtn.Text = "全部";
						ToolbarBtn.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeuntread_left");
						break;

					case "Filter":
						ToolbarButton ToolbarBtn2 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						ToolbarBtn2.Text = "全部";
						ToolbarBtn2.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeuntread_left");
						break;


				}
			
			}
		}
		/// <summary>
		/// Deletes the detail rows first, then the header, both in one batch. Only an open ('OP')
		/// header is removed, and detail rows only while that header is open.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia dbOpe = new DBZenberia();
			// Doubling quotes keeps the number inside its SQL literal; for example A'1 becomes
			// A''1.
			string strSafeID = strID.Replace("'", "''");
			// Both statements run in one batch. The detail rows go first because their EXISTS
			// check needs the OP header to still be there; deleting the header first would leave
			// the detail rows in place.
			string strDelete ="Delete from 仓储库存_业务子表 where  业务编号='7102'  and  单据编号='"+strSafeID+"' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+strSafeID+"')\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+strSafeID+"'";
			try
			{
				// A failure is only shown as an alert and is not rethrown, so Page_Load still sets
				// ShowAll and refreshes the left frame.
				dbOpe.ExecuteDeleteCommand(strDelete );
			}
			catch(Exception exc)
			{
				JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+exc.Message.ToString() );
				return;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are recognised by the sender's ToString text, in the form "ToolbarButton -
			// <id>". The checks are separate ifs rather than else-ifs, and each matches one id.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton ToolbarBtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The caption 搜索 means no search is active, so the search dialog opens. Any other
				// caption clears the search, restores the caption and tells the left frame to show
				// all rows.
				if(ToolbarBtn.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].completeuntread_top");
				}
				else
				{
					ToolbarBtn.Text = "搜索";
					ToolbarBtn.ImageUrl = "../../images/all.png";

					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeuntread_left");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton ToolbarBtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				// Same caption toggle as search, using 筛选 and the filter dialog.
				if(ToolbarBtn.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "completeuntread_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].completeuntread_top");
				}
				else
				{
					ToolbarBtn.Text = "筛选";
					ToolbarBtn.ImageUrl = "../../images/all.png";

					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeuntread_left");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Before add mode starts, the auto-number object is set up with prefix GMR; when
				// PrefixCheck returns true, an alert is shown and add mode is not entered.
				brametra.inventory.autoNumber anN = new brametra.inventory.autoNumber("8102");
				anN.Prefix="GMR";
				if (anN.PrefixCheck())
				{
					JSUtil.Alert(this,"此程序运行时会自动生成前缀为GMR的退料单,\n请先建立此预设前缀");
					return;
				}

				// Swaps to the add toolbar and loads blank add pages into both main frames.
				ToolbarAdd.Visible = true;
				Toolbar1.Visible = false;

				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location='completeuntread_main_topAdd.aspx'");
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location='completeuntread_main_downAdd.aspx'");
			}
		
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
		
				// Editing is allowed only while the header is still OP. A row count of zero means
				// the number was not found or is no longer open.
				string strDispatcheOrder = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+@"'";
				DBZenberia dbopdispatcheOrder = new DBZenberia();		


			
				int n =0;

				n =dbopdispatcheOrder.ExecuteSelectCommand(strDispatcheOrder,"仓储库存_业务主表" );
				if(n > 0)
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;

					// The number is URL-encoded because it is passed in the query string of both
					// edit pages.
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())  +"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
					return;
				}
			}

			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
		
				string strDispatcheOrder = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+@"'";
				DBZenberia dbopdispatcheOrder = new DBZenberia();		


			
				int n =0;

				n =dbopdispatcheOrder.ExecuteSelectCommand(strDispatcheOrder,"仓储库存_业务主表" );
				if(n > 0)
				{
					// When confirmed, this frame is loaded with Event=Delete, which Page_Load
					// turns into the actual Delete call.
					JSUtil.Confirm(this, "你确定删除此单号吗？", "parent.frames[\"frame_top\"].completeuntread_top", "completeuntread_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
					return;
				}
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help file under the brametra path is tried first, then help stored in
				// the database, then a "not found" alert.
				if(File.Exists(Server.MapPath( @"\brametra") + @"\help\inventory\recoil\completeuntread.htm"))
				{
					JSUtil.OpenIEWindowRight(this, @"../../help/inventory/recoil/completeuntread.htm", 250);
				}
				else if ( DBUtil.IsHelpExists( "inventory/recoil/completeuntread.aspx" ) )
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/completeuntread.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, "帮助不存在！");
				}
			}		
		
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Cancel returns to browse mode and shows the current selection, or empty show pages
			// when nothing is selected.
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;

				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())  +"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx\"");
				}
			}

			// Row operations only set the event and submit the lower frame's form, which reads the
			// event from Session.
			if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeuntread_main_downEdit");
			}

			if(sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeuntread_main_downEdit");
			}

			// The browse toolbar is restored before the save result is known; an EditSaveMiss
			// event, handled in Page_Load, brings the edit toolbar back.
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;

				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].completeuntread_main_topEdit");
			}
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			// Mirrors ToolbarEdit_ButtonClick for add mode, with the add pages as the submit
			// targets.
			if(sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;

				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())  +"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx\"");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeuntread_main_downAdd");
			}

			if(sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeuntread_main_downAdd");
			}

			if(sender.ToString() == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;

				Session["Event"] = "AddSave";
				// An AddSaveMiss event, handled in Page_Load, puts the add toolbar back.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].completeuntread_main_topAdd");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Load handler is attached
			// before Load fires.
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
