/*
 * Runs the top toolbar frame of a frameset for 业务编号 '6303' documents. It keeps the selected 单据编号
 * in ViewState, switches between Toolbar1 and the add and edit toolbars, and drives the left and
 * main frames by writing client script through JSUtil. Frames pass work to each other through
 * Session["Event"]: a click stores an event name there and then submits another frame's form,
 * while events arriving here by query string or session are acted on in Page_Load. Edit and delete
 * first check that the master row still has 状态 'OP'. The delete itself runs only after a client
 * confirm sends Event=Delete back to this page.
 */
using System;
using System.Web;


namespace brametra.inventory.Purchase
{
	public class directuntread_top : System.Web.UI.Page
	{
		/// <summary>
		/// Only one of the three toolbars is shown at a time: Toolbar1 while browsing, and
		/// ToolbarAdd or ToolbarEdit while the main frames hold the add or edit pages.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;

		private void Page_Load(object sender, System.EventArgs e)
		{	
	

			// Any request without a non-empty session uid is sent to the login page before any
			// toolbar or database work.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End ();
				return;
			}


			// A non-empty SelectionNumber in the query string means a record was chosen or the
			// choice was cleared. It resets the browse toolbar and is kept in ViewState, so later
			// postbacks of this page still know the selection.
			if (Request.QueryString["SelectionNumber"] != null  && Request.QueryString["SelectionNumber"].ToString() != "")
			{

				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;

				ViewState.Add ("SelectionNumber",Request.QueryString["SelectionNumber"]);

				// The literal "{*null*}" clears the stored selection, which in turn disables the
				// 修改 and 删除 buttons below.
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState.Add ("SelectionNumber",null);
				}
				// Points this frame's form back at the bare page URL, so later postbacks of this
				// page no longer carry the query string.
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_top\"].directuntread_top.action=\"directuntread_top.aspx\"");
			}

			// An Event in the query string is copied into the session so that the switch below can
			// act on it.
			if (Request.QueryString["Event"] != null)
			{

				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_top\"].directuntread_top.action=\"directuntread_top.aspx\"");
				
			}

			// The buttons captioned 修改 and 删除 are enabled only while a non-empty selection is
			// held.
			if (ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton (Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton (Toolbar1,"删除",true); 
			}
			else
			{
				UIUtil.EnableToolbarButton (Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton (Toolbar1,"删除",false);
			}


			if (Request.QueryString["Event"] != null)
			{

				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_top\"].directuntread_top.action=\"directuntread_top.aspx\"");
				
			}

			// Session["Event"] persists across requests. The two SaveMiss cases and Delete replace
			// it, while Search and Filter leave it set.
			if (Session["Event"] !=null)
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tb;
				switch (Session["Event"].ToString())
				{
					// After a search or filter the button caption becomes 全部, so its next click in
					// Toolbar1_ButtonClick clears the result instead of opening the dialog. The
					// left frame is then resubmitted to show the narrowed list.
					case "Search":
						tb = UIUtil.GetToolbarButtonByID (Toolbar1,"btnSearch");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text = "全部";
						((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directuntread_left");
						break;
					case "Filter":
						tb = UIUtil.GetToolbarButtonByID (Toolbar1,"btnFilter");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text = "全部";
						((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directuntread_left");
						break;
					// A save that did not go through comes back as AddSaveMiss or EditSaveMiss.
					// The matching toolbar is restored, and the event is set to null so the next
					// load skips this switch.
					case "AddSaveMiss":
						Toolbar1.Visible = false;
						ToolbarAdd.Visible = true;
						Session.Add("Event",null);
						break;
					case "EditSaveMiss":
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session.Add("Event",null);
						break;
					// Reached after the confirm from btnDelete. Once the rows are deleted, the
					// event becomes ShowAll and the left frame is resubmitted to refresh its list.
					case "Delete":
						Delete (ViewState["SelectionNumber"].ToString());
						Session.Add("Event","ShowAll");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directuntread_left");
						break;
				}
			}

		}

		/// <summary>
		/// Deletes the selected document in one two-statement batch: first the detail rows in
		/// 仓储库存_业务子表, then the master row in 仓储库存_业务主表, the latter only while its 状态 is 'OP'. The
		/// number is read from ViewState with single quotes doubled, so O'1 becomes 'O''1' and
		/// stays one SQL literal.
		/// </summary>
		private void Delete (string strID)
		{
			DBZenberia db = new DBZenberia();
			string strSql = "Delete from 仓储库存_业务子表 where  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
			strSql += "\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
			// A failure is reported only by alert and is not rethrown, so Page_Load still switches
			// to ShowAll and refreshes the left frame.
			try
			{
				db.ExecuteDeleteCommand (strSql);
			}
			catch (Exception ex)
			{
				JSUtil.Alert (this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + ex.Message.ToString ());
			}
		}

		/// <summary>
		/// Buttons are told apart by the sender's string form, "ToolbarButton - " plus the button
		/// ID, so renaming an ID means changing these comparisons.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString ()== "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow (this);
				return;
			}

			Microsoft.Web.UI.WebControls.ToolbarButton tb;

			if (sender.ToString () == "ToolbarButton - btnSearch")
			{
				tb = UIUtil.GetToolbarButtonByID (Toolbar1,"btnSearch");
				
				// The caption doubles as state. 搜索 means no search is active, so the dialog opens;
				// any other caption (全部, set in Page_Load) is reset, and all records are shown
				// again.
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text == "搜索")
				{
					JSUtil.OpenDialog (this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].directuntread_top");
				}
				else
				{

					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text = "搜索";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directuntread_left");
				}
			}

			// Same toggle as search, keyed on the caption 筛选 and opening the filter dialog; the
			// reset also restores search.png as the image.
			if (sender.ToString () == "ToolbarButton - btnFilter")
			{
				tb = UIUtil.GetToolbarButtonByID (Toolbar1,"btnFilter");
				
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text == "筛选")
				{
					JSUtil.OpenDialog (this,"directuntread_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].directuntread_top");
				}
				else
				{

					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text = "筛选";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directuntread_left");
				}
			}


			// Adding needs no selection: both main frames load the add pages and ToolbarAdd
			// replaces the browse toolbar.
			if (sender.ToString () == "ToolbarButton - btnAdd")
			{
				Toolbar1.Visible = false;
				ToolbarAdd.Visible = true;
				
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downAdd.aspx\"");
				return;
			}

			// Editing is refused unless a master row with 状态 'OP' exists for the selection. A
			// result of zero or less from ExecuteSelectCommand aborts with an alert before any
			// toolbar changes.
			if (sender.ToString () == "ToolbarButton - btnEdit")
			{
				string strSql = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
				DBZenberia db = new DBZenberia();

				if (db.ExecuteSelectCommand (strSql,"仓储库存_业务主表")<=0)
				{
					JSUtil.Alert (this,"此单号已入库或不存在，此操作被终止！");
					return;
				}

				Toolbar1.Visible = false;
				ToolbarEdit.Visible = true;
				
				// The selection is URL-encoded into strNumber for both edit pages.
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topEdit.aspx?strNumber="+ Server.UrlEncode (ViewState["SelectionNumber"].ToString()) +"\"");
				JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downEdit.aspx?strNumber="+ Server.UrlEncode (ViewState["SelectionNumber"].ToString()) +"\"");
				return;
			}

			// Delete checks the same 'OP' condition and then only asks for confirmation. The rows
			// are removed on the request that brings Event=Delete back to Page_Load.
			if (sender.ToString () == "ToolbarButton - btnDelete")
			{
				string strSql = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";
				DBZenberia db = new DBZenberia();

				if (db.ExecuteSelectCommand (strSql,"仓储库存_业务主表")<=0)
				{
					JSUtil.Alert (this,"此单号已入库或不存在，此操作被终止！");
					return;
				}

				JSUtil.Confirm (this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].directuntread_top","directuntread_top.aspx?Event=Delete");
				return;
			}

			// A static help page under the application's help folder is used first. If there is
			// none, a help entry registered in the database is shown, and only when neither exists
			// is an alert raised.
			if (sender.ToString () == "ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Purchase\\directuntread.htm"))
				{
					JSUtil.OpenIEWindowRight (this,"../../help/inventory/Purchase/directuntread.htm",250);
					return;
				}

				else
				{
					if (DBUtil.IsHelpExists ("inventory/Purchase/directuntread.aspx"))
					{
						JSUtil.OpenIEWindowRight (this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Purchase/directuntread.aspx",250);
						return;
					}

					JSUtil.Alert (this,"帮助不存在！");

				}


				return;
			}
		}

		/// <summary>
		/// Cancel restores the browse toolbar and reloads the show pages, passing the held
		/// selection if there is one and no number otherwise.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{

			if (sender.ToString () == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				
				if (ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx?strNumber="+ Server.UrlEncode (ViewState["SelectionNumber"].ToString()) +"\"");
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx?strNumber="+ Server.UrlEncode (ViewState["SelectionNumber"].ToString()) +"\"");
				}
				else
				{
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx\"");
				}
			}

			// Rows are not added or removed here: the event is stored and the edit grid's form in
			// frame_main_down is submitted.
			if (sender.ToString () == "ToolbarButton - btnEditDelRow")
			{
				Session.Add("Event","DelRow");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main_down\"].directuntread_main_downEdit");
				return ;
			}

			if (sender.ToString () == "ToolbarButton - btnEditAddRow")
			{
				Session.Add("Event","AddRow");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main_down\"].directuntread_main_downEdit");
				return ;
			}
			
			// The browse toolbar is restored before the save is known to succeed. A failed save
			// returns as EditSaveMiss, and Page_Load then brings ToolbarEdit back.
			if (sender.ToString () == "ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session.Add("Event","EditSave");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main_top\"].directuntread_main_topEdit");
				return ;
			}

		}

		/// <summary>
		/// Works like ToolbarEdit_ButtonClick for the add pages, using AddSave and AddSaveMiss in
		/// place of the edit events.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{

			if (sender.ToString () == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				
				if (ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx?strNumber="+ Server.UrlEncode (ViewState["SelectionNumber"].ToString()) +"\"");
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx?strNumber="+ Server.UrlEncode (ViewState["SelectionNumber"].ToString()) +"\"");
				}
				else
				{
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx\"");
				}
			}

			if (sender.ToString () == "ToolbarButton - btnAddAddRow")
			{
				Session.Add("Event","AddRow");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main_down\"].directuntread_main_downAdd");
				return ;
			}

			if (sender.ToString () == "ToolbarButton - btnAddDelRow")
			{
				Session.Add("Event","DelRow");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main_down\"].directuntread_main_downAdd");
				return ;
			}
			
			if (sender.ToString () == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				Session.Add("Event","AddSave");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main_top\"].directuntread_main_topAdd");
				return ;
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and ButtonClick handlers are
		/// attached before those events can fire.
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
