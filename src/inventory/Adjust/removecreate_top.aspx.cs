/*
 * Runs the top toolbar frame for 'TFO' stock business documents and switches between a browse
 * toolbar (Toolbar1), an add toolbar and an edit toolbar. Selection numbers and event requests
 * arrive on the query string. The selected number is kept in ViewState, and the pending event name
 * is kept in Session["Event"], which this page and the left and main frames read after each form
 * submit. Button handlers set that event, then submit another frame's form or repoint the main
 * frames through injected script. Deleting takes two trips: a browser confirm, then a new request
 * with Event=Delete that Page_Load turns into the Delete call.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///盘点单(数量调整)：
	/// </summary>
	public class removecreate_top : System.Web.UI.Page
	{
		/// <summary>
		/// The three toolbars share one place on the page, and the handlers below switch which of
		/// them is visible to match the browse, add or edit mode.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;




		/// <summary>
		/// Runs on every request in this order: login check, query-string requests, Edit/Delete
		/// enablement from the stored selection, then the pending Session event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 连接数据数据库并判断权限
			// A missing or empty uid sends the user to the login page, and Response.End stops the
			// rest of Page_Load from running.
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			#endregion

			#region 菜单激发后的响应
			// A non-empty SelectionNumber means a row was picked elsewhere, so this forces the
			// browse toolbar and keeps the number in ViewState, where later postbacks can still
			// read it.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				ToolbarEdit.Visible = false;
				ToolbarAdd.Visible = false;
				Toolbar1.Visible = true;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The literal {*null*} clears the selection, which leaves ViewState empty so Edit
				// and Delete are disabled below.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}
				// Resets this frame's form action to the bare page URL, so the next postback does
				// not resend the query string and apply the same selection or event again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].removecreate_top.action=\"removecreate_top.aspx\"");
			}
			if(Request.QueryString["Event"] != null)
			{
				// An Event parameter, such as Event=Delete from the confirm step, is copied into
				// Session so the switch below and the other frames can act on it.
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].removecreate_top.action=\"removecreate_top.aspx\"");
			}
			#endregion

			#region formload后判断的响应
			// Edit and Delete are enabled only while a non-empty selection number is stored.
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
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
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].removecreate_top.action=\"removecreate_top.aspx\"");
			}
			// Session["Event"] outlives the request, so an event left by this page, a dialog or
			// another frame is handled here; only the save-miss cases clear it, and Delete
			// replaces it with ShowAll.
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						// Once a search or filter is active, the button is relabelled 全部 so its
						// next click clears it (see Toolbar1_ButtonClick), and the left list frame
						// is resubmitted to reload.
						Microsoft.Web.UI.WebControls.ToolbarButton iSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						iSearch.Text = "全部";
						iSearch.ImageUrl = "../../images/all.png";	
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].removecreate_left");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton iFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						iFilter.Text = "全部";
						iFilter.ImageUrl = "../../images/all.png";	
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].removecreate_left");
						break;
					// A save-miss event brings back the add or edit toolbar, and clearing the
					// event keeps the switch from repeating on the next load.
					case "AddSaveMiss":
						Toolbar1.Visible = false;
						ToolbarAdd.Visible  = true;
						Session["Event"] = null;						
						break;
					case "EditSaveMiss":
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null;						
						break;
					case "Delete":
						// Deletes the stored document, then sets ShowAll and resubmits the left
						// frame so its list reloads without it.
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].removecreate_left");
						break;
						
					default:
						break;
				}
			}
			#endregion
		}

		#region 根据传过来的参数ID删除记录
		/// <summary>
		/// Deletes the detail rows first and then the header, both limited to business code 'TFO'
		/// and header status 'OP'. The detail delete tests the header with EXISTS, so it must run
		/// while the header still exists; swapping the two statements would leave the detail rows
		/// behind. A null ID becomes an empty string and single quotes are doubled, so O'Neil is
		/// sent as 'O''Neil'. A database error is shown as an alert rather than thrown, and a
		/// document not in 'OP' is left unchanged without any message.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia dbexecutedelete = new DBZenberia();
			string strCmdText;
			string strSafeID = strID == null ? "" : strID.Replace("'","''");
			strCmdText="Delete from 仓储库存_业务子表 where  业务编号='TFO'  and  单据编号='"+strSafeID+"' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='TFO'  and  单据编号='"+strSafeID+"')"
                +"\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='TFO'  and  单据编号='"+strSafeID+"'";
			try
			{
				dbexecutedelete.ExecuteDeleteCommand(strCmdText);	
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+ee.Message.ToString());
				return;
			}
		}
		#endregion

		#region Toolbar1_ButtonClick 响应函数
		/// <summary>
		/// Identifies the clicked button by its ToString text, "ToolbarButton - " plus the button
		/// ID, so renaming a button ID in the markup needs the matching string changed here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			#region 退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			#endregion
			#region 搜索和过滤.
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton iSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button text holds the toggle state. 搜索 opens the search dialog aimed at this
				// frame. Any other text (全部, set by Page_Load) means a search is active, so the
				// click restores the label, sets ShowAll and reloads the left list.
				if(iSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].removecreate_top");
					return;
				}
				else
				{
					iSearch.Text = "搜索";
					iSearch.ImageUrl = "../../images/all.png";	
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].removecreate_left");
					return;
				}
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton iflt = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// Same toggle as search, with 筛选 as the idle label and the filter dialog in place
				// of the search dialog.
				if(iflt.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"removecreate_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].removecreate_top");
					return;
				}
				else
				{
					iflt.Text = "筛选";
					iflt.ImageUrl = "../../images/all.png";	
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].removecreate_left");
					return;
				}
			}
			#endregion
			#region 添加
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Adding needs no selection: it swaps to the add toolbar and loads the add pages
				// into both main frames.
				ToolbarAdd.Visible = true;
				Toolbar1.Visible  = false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location='removecreate_main_topAdd.aspx'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location='removecreate_main_downAdd.aspx'");
				return;
			}
			#endregion

			#region 修改
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				// Editing is allowed only while the header still exists with status 'OP', checked
				// at click time. The number is quote-doubled for the SQL and URL-encoded for the
				// frame URLs.
				string strCmdText = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='TFO' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia dbedit = new DBZenberia();
				if (dbedit.ExecuteSelectCommand (strCmdText,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible = false;
					ToolbarEdit.Visible = true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"removecreate_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"removecreate_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else 
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
				return;
			}
			#endregion

			#region 删除
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Makes the same status check, then asks for confirmation; the confirm target is
				// this page with Event=Delete, which Page_Load turns into the Delete call.
				string strCmdText = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='TFO' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia dbedit = new DBZenberia();
				if (dbedit.ExecuteSelectCommand (strCmdText,"仓储库存_业务主表")>0)
				{
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].removecreate_top","removecreate_top.aspx?Event=Delete");
					return;
				}
				else 
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
					return;
				}
			}
			#endregion

			#region 帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under help/inventory/Adjust, then a
				// database help entry shown through CommonPage/Help.aspx, and otherwise an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Adjust\\removecreate.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/removecreate.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Adjust/removecreate.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Adjust/removecreate.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
			#endregion
		}
		#endregion
		#region ToolbarEdit_ButtonClick 响应函数
		/// <summary>
		/// The row and save buttons pass their intent through Session["Event"] and submit a main
		/// frame's form, which acts on that event.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			#region 编辑状态的取消
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{

				// Cancel returns to browsing and reloads the show pages, passing strNumber only
				// when a selection is stored.
				Toolbar1.Visible = true;
				ToolbarEdit.Visible  = false;
				if( ViewState["SelectionNumber"]  != null)
				{
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx\"");
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx\"");
				}
			}
			#endregion
			#region 编辑状态的DelRow
			if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main_down\"].removecreate_main_downEdit");
			}
			#endregion
			#region 编辑状态的AddRow
			if(sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main_down\"].removecreate_main_downEdit");
			}
			#endregion
			#region 编辑状态的保存
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// The browse toolbar comes back at once; an EditSaveMiss event, when it arrives,
				// makes Page_Load restore the edit toolbar.
				Toolbar1.Visible=true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main_top\"].removecreate_main_topEdit");
			}
			#endregion
		}
		#endregion
		#region ToolbarAdd_ButtonClick 响应函数
		/// <summary>
		/// Mirrors the edit toolbar but targets the Add pages and uses the AddSave and AddSaveMiss
		/// events.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			#region 添加状态的取消
			if(sender.ToString() == "ToolbarButton - btnAddCancel")
			{

				Toolbar1.Visible = true;
				ToolbarAdd.Visible  = false;
				if( ViewState["SelectionNumber"]  != null)
				{
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx\"");
					JSUtil.ExecuteBlock( this,"parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx\"");
				}
			}
			#endregion
			#region 添加状态的AddRow
			if(sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main_down\"].removecreate_main_downAdd");
			}
			#endregion
			#region 添加状态的DelRow
			if(sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main_down\"].removecreate_main_downAdd");
			}
			#endregion
			#region 添加状态的保存
			if(sender.ToString() == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible = false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main_top\"].removecreate_main_topAdd");
			}
			#endregion

		}
		#endregion


		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the toolbar and Load handlers are
		/// attached before ASP.NET raises those events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 模板生成的代码

		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
