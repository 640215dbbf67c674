/*
 * Runs the toolbar frame of a framed page set for direct-receipt documents. It switches between a
 * browse toolbar and add and edit toolbars, and drives the sibling frames (frame_left,
 * frame_main_top, frame_main_down) by writing script that reloads them or submits their forms.
 * Other requests talk to it through the SelectionNumber and Event query-string values: Event is
 * copied into Session so Page_Load can act on it, and SelectionNumber is kept in ViewState across
 * postbacks. Edit and delete first check that the document header is still in state OP, and delete
 * goes through a browser confirm before the row is removed.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.inventory.Purchase
{
	/// <summary>
	/// directcomein_top 的摘要说明。
	/// </summary>
	public class directcomein_top : System.Web.UI.Page
	{

		/// <summary>
		/// Three toolbars share one place on the page: Toolbar1 is for browsing, and ToolbarAdd and
		/// ToolbarEdit replace it while a document is being entered or changed. The handlers flip
		/// Visible so that one of them shows at a time.
		/// </summary>
		protected Toolbar ToolbarAdd;
		protected Toolbar ToolbarEdit;
		protected Toolbar Toolbar1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面			
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Without a logged-in user id the request is sent to the login page, and
				// Response.End stops the rest of Page_Load from running.
				Response.Redirect (Request.ApplicationPath.ToString()+"/PleaseLogin.aspx");
				Response.End();
			} 
			
			// A non-empty SelectionNumber means a document has just been selected. The page
			// returns to browse mode and keeps the number in ViewState, so later postbacks for
			// edit and delete still know it.
			if (Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="" )
			{
				this.Toolbar1.Visible =true; 
				this.ToolbarAdd.Visible=false;
				this.ToolbarEdit.Visible=false;
				ViewState.Add("SelectionNumber",Request.QueryString["SelectionNumber"]);
				// The literal {*null*} is how a caller clears the selection. It is stored as null,
				// so the check at the end of Page_Load disables edit and delete.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")ViewState["SelectionNumber"] = null;
				// Resets the form action to the bare page URL, so the next postback does not carry
				// this query string again and repeat the selection.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directcomein_top.action=\"directcomein_top.aspx\"");
			}

			if (Request.QueryString["Event"]!=null)
			{
				// Session is also where this page's own handlers put Event values, such as AddSave
				// or DelRow, for the other frames to act on.
				Session.Add("Event",Request.QueryString["Event"]);
        JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directcomein_top.action=\"directcomein_top.aspx\"");
			}        
			
					
      
			// The Miss cases restore the add or edit toolbar and clear the event. Delete, Search
			// and Filter end by submitting the left frame's form.
			if (Session["Event"]!=null )
			{
				switch (Session["Event"].ToString())
				{						
					case "AddSaveMiss":
						Toolbar1.Visible =false; 
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible =false; 
						ToolbarEdit.Visible=true;	
						Session["Event"]=null;
						break;
					case "Delete":
						
						// Precondition: a selection must be in ViewState, because ToString is
						// called on it directly.
						Delete(ViewState["SelectionNumber"].ToString());
						// Event is set to ShowAll rather than cleared before the left frame is
						// submitted.
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].directcomein_left");
						break;
					case "Search":
						// While a search is active the button reads 全部. Clicking it again in
						// Toolbar1_ButtonClick then clears the search instead of opening the
						// dialog.
						ToolbarButton TBtnSearch;
						TBtnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						TBtnSearch.Text ="全部";
						TBtnSearch.ImageUrl="../../images/all.png"	;
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].directcomein_left");
						break;
					// Same caption switch as Search, applied to the filter button.
					case "Filter":
						ToolbarButton TBtnFilter;
						TBtnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						TBtnFilter.Text="全部";
						TBtnFilter.ImageUrl="../../images/all.png"	;	
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].directcomein_left");
						break;
				} 				
			}			
			// Edit and delete are found by their captions. They are enabled only while a document
			// number is held, so after {*null*} both are disabled.
			if (ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton (this.Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton (this.Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton (this.Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton (this.Toolbar1,"删除",false);
			}
		}


		#region 删除选择的仓储库存_业务子表与仓储库存_业务主表
		/// <summary>
		/// Deletes the lines and then the header of the selected document, as one batch of two
		/// statements. Both statements are limited to a header in state OP, so a document in any
		/// other state keeps its lines and its header. Single quotes in the number are doubled for
		/// the SQL literal. Errors are shown as a browser alert and are not thrown.
		/// </summary>
		private void Delete(string strID)
		{
			
			// The lines are deleted first, while the header still exists for the EXISTS check. If
			// the order were reversed, the line delete would match nothing.
			string strSql="Delete from 仓储库存_业务子表 where  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"')"
				+"\n"
				+"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";

			DBZenberia da=new DBZenberia ();
			try{
				
				da.ExecuteDeleteCommand (strSql);

			}

			catch(Exception Ex)
			{
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+Ex.Message.ToString());

			}			
		}

		#endregion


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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 浏览页面toolbar
		/// <summary>
		/// Dispatches on the clicked button, which is identified by its ToString text:
		/// "ToolbarButton - " followed by the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
		   ///退出本程序
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
           ///搜索
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton TBtnSearch;
				TBtnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The caption doubles as state. 搜索 means no search is active, so the dialog opens.
				// Any other caption, such as 全部 after a search, means a search is active, so it is
				// reset and the left frame is submitted with ShowAll.
				if(TBtnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].directcomein_top"); 
				}
				else
				{
					TBtnSearch.Text ="搜索";
					Session["Event"]="ShowAll";
					TBtnSearch.ImageUrl="../../images/search.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].directcomein_left");
				}
			}
			///筛选
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton TBtnFilter;
				TBtnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// Same caption toggle as search, with 筛选 as the idle caption.
				if(TBtnFilter.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"directcomein_filter_dialog.aspx",385,320, "parent.frames[\"frame_top\"].directcomein_top");
				}
				else
				{
					TBtnFilter.Text ="筛选";
					TBtnFilter.ImageUrl="../../images/filter.png";	
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].directcomein_left");
				}
			}

			///添加
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Add mode switches the toolbars and loads the blank entry pages into both main
				// frames.
				Toolbar1.Visible =false; 
				ToolbarAdd.Visible=true;

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_top.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_down.aspx\"");	

			}
			///修改
			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Editing proceeds only if the selected number's header exists in state OP. A
				// result greater than 0 is taken as found.
				string strSql="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia da=new DBZenberia ();
				if (da.ExecuteSelectCommand (strSql,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible =false; 
					ToolbarEdit.Visible=true;
					// The number is URL-encoded because it becomes a query-string value inside the
					// script.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");	
				}
			}
			///删除
			if (sender.ToString()=="ToolbarButton - btnDel")
			{
				string strSql="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia da=new DBZenberia ();
				if (da.ExecuteSelectCommand (strSql,"仓储库存_业务主表")>0)
				{
					// The confirm is given the URL directcomein_top.aspx?Event=Delete. That Event
					// value is what makes Page_Load call Delete with the ViewState number.
					JSUtil.Confirm(this,"你确定删除此单号吗？" ,"parent.frames[\"frame_top\"].directcomein_top","directcomein_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");	
				}
			}
			///打印
			if (sender.ToString()=="ToolbarButton - btnOutput")
			{
				JSUtil.Alert(this,"没有做！");

			}
			///使用帮助
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{

				// Help is looked for first as a static page under the site's help folder, then
				// through DBUtil.IsHelpExists. If neither has it, an alert is shown.
				if(System.IO.File.Exists(Server.MapPath(@"\brametra")+@"\help\inventory\Purchase\directcomein.htm") )
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/directcomein.htm",250);
				}
				
				else if(DBUtil.IsHelpExists("inventory/Purchase/directcomein.aspx")==true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath.ToString()+"/CommonPage/Help.aspx?FileName=inventory/Purchase/directcomein.aspx",250);						
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
			
		}
		#endregion

		#region 添加页面toolbar
		/// <summary>
		/// Row edits and saves are passed to the entry frames by setting Event in Session and then
		/// submitting that frame's form.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			///取消添加
			if (sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible =true; 
				ToolbarAdd.Visible=false;
				// Cancel returns the main frames to the display pages, showing the selected
				// document if one is held.
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");	
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downShow.aspx\"");	
				}
			}
		    ///删除一行	
			if (sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session.Add("Event","DelRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directcomein_main_down");

			}

			///增加一行
			if (sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session.Add("Event","AddRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directcomein_main_down");
			
			}

			///保存
			if (sender.ToString()=="ToolbarButton - btnAddSave")
			{
				// The browse toolbar is restored before the result of the save is known. The
				// AddSaveMiss event in Page_Load is what brings the add toolbar back.
				Toolbar1.Visible =true; 
				ToolbarAdd.Visible=false;

	

				// It is the header frame's form that is submitted for the save, not the lines
				// frame's form.
				Session.Add("Event","AddSave");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].directcomein_main_top");
			}

		}
		#endregion

		#region 编辑页面toolbar
		/// <summary>
		/// Works like the add toolbar, but targets the Edit forms in the main frames and saves with
		/// Event set to EditSave. EditSaveMiss in Page_Load restores this toolbar.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{

			///取消编辑
			if (sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible =true; 
				ToolbarEdit.Visible=false;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");	
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downShow.aspx\"");	
				}
			}

			///delrow
			if (sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				Session.Add("Event","DelRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directcomein_main_downEdit");

			}

			///增加一行
			if (sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session.Add("Event","AddRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directcomein_main_downEdit");
			
			}

			///保存
			if (sender.ToString()=="ToolbarButton - btnEditSave")
			{	
				Toolbar1.Visible =true; 
				ToolbarEdit.Visible=false;
				Session.Add("Event","EditSave");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].directcomein_main_topEdit");
			}



		}
		#endregion

	}
}
