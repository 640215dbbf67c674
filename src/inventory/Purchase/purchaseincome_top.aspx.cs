/*
 * Runs the toolbar frame of a multi-frame purchase-income screen. It turns away requests without a
 * login. It also remembers the document number chosen in another frame and swaps between three
 * toolbars: browse (Toolbar1), add and edit. The frames talk through the query string
 * (SelectionNumber, Event) and through Session["Event"]. Each action sets Session["Event"] before
 * JSUtil.SubmitForm posts a form in another frame. The chosen number lives in ViewState, so it
 * lasts only across postbacks of this page. Edit and delete first check that the document still
 * has state 'OP' under business number '6302'. Delete goes through a confirm dialog that reloads
 * this page with Event=Delete.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.IO;
using System.Web.Mail;
using System.Security.Cryptography;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchaseincome_top 的摘要说明。
	/// </summary>
	public class purchaseincome_top : System.Web.UI.Page 
	{
		/// <summary>
		/// Shown only while a document is being edited; the browse and edit handlers swap its
		/// visibility with Toolbar1, and ToolbarAdd works the same way for new documents.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit; 
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面

		
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Any request whose session has no non-empty uid is sent to the login page before
				// any other step runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			//点击其他表格刷新
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				// A SelectionNumber in the query string means another frame picked a document, so
				// the browse toolbar comes back and the number is kept in ViewState for later
				// postbacks.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				// The literal {*null*} clears the selection: ?SelectionNumber={*null*} leaves
				// ViewState["SelectionNumber"] null, so the Edit and Delete buttons below are
				// disabled.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Points the form's action back at the bare page, so the next postback of this
				// frame does not carry this query string again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseincome_top.action=\"purchaseincome_top.aspx\"");
			}

			// An Event value from the query string, such as Event=Delete from the confirm dialog,
			// is moved into the session so the switch below can act on it.
			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseincome_top.action=\"purchaseincome_top.aspx\"");
			}


			//Edit Add 等按钮的控制
			if(ViewState["SelectionNumber"]!=null&& ViewState["SelectionNumber"].ToString()!="")
			{
				// 修改 and 删除 stay enabled only while a non-empty document number is held in
				// ViewState.
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
			}

			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseincome_top.action=\"purchaseincome_top.aspx\"");
			}
			
			//保存搜索或者过滤事件
			if(Session["Event"]!=null)
			{
				// Session["Event"] may be set by this page, its dialogs or other frames. A case
				// that does not clear it runs again on every later load until some other value
				// replaces it.
				switch(Session["Event"].ToString())
				{
					// After a search the button is relabelled 全部, so its next click clears the
					// search. The left frame's form is then submitted while Session["Event"] still
					// reads Search.
					case "Search":
						//如果是"搜索"过来的
						//改变toolbar按钮
						ToolbarButton theSearchButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel)theSearchButton).Text="全部";
						((ToolbarLabel)theSearchButton).ImageUrl="../../images/all.png";
						//提交左边表
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseincome_left");
						break;
					case "Filter":
						//如果是"过滤"过来的
						//改变toolbar按钮
						ToolbarButton theFilterButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						((ToolbarLabel)theFilterButton).Text="全部";
						((ToolbarLabel)theFilterButton).ImageUrl="../../images/all.png";
						//提交左边表
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseincome_left");
						break;
					// A save that lacked required fields comes back here: the add toolbar is shown
					// again and the event is cleared, so a later load does not repeat this.
					case "AddSaveMiss":
						//如果增加数据时缺少字段
						ToolbarAdd.Visible=true;
						Toolbar1.Visible=false;
						Session["Event"]=null;
						break;
					// Same as the add case, but it restores the edit toolbar after an edit save
					// that lacked fields.
					case "EditSaveMiss":
						//如果编辑数据时缺少字段
						ToolbarEdit.Visible=true;
						Toolbar1.Visible=false;
						Session["Event"]=null;
						break;
					// Runs when the confirm dialog reloads this page with Event=Delete, and
					// deletes the document held in ViewState.
					case "Delete":
						//如果是确认删除过来的
						Delete(ViewState["SelectionNumber"].ToString());
						// Session.Add overwrites the existing Event, so the next load of this page
						// takes the default branch (ShowAll matches no case) and the left frame is
						// posted with ShowAll.
						Session.Add("Event","ShowAll");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseincome_left");
						break;
					default:
						break;
				}
			}	
				
			
		}


		/// <summary>
		/// Deletes the detail rows and then the header row in one batch of two statements, both
		/// limited to state 'OP' and business number '6302', so a document in any other state is
		/// left as it is. Single quotes are doubled: A'1 becomes A''1 inside the literal. A
		/// database error is shown as an alert and not rethrown.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia theDBZenberia=new DBZenberia();
			string theCommandString;
			// The detail rows are found through a subquery on the header, which matches only while
			// the header row still exists; that is why the details come first.
			theCommandString="Delete from 仓储库存_业务子表 where  业务编号='6302' and  单据编号 in (select 单据编号 from 仓储库存_业务主表 where 状态='OP' and  业务编号='6302' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"')"+
							 "\n"+"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6302' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
			try
			{
				//执行
				theDBZenberia.ExecuteDeleteCommand(theCommandString);
			}
			catch(Exception Exp)
			{
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+Exp.Message.ToString()); 
			}
		} 



		/// <summary>
		/// Picks the action by comparing sender.ToString() with "ToolbarButton - " plus the button
		/// ID, so renaming a button ID means changing the matching string here. The ifs are not
		/// chained, but only one ID can match.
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
				// The button's label is its state: 搜索 opens the search dialog. Any other label (全部
				// after a search) puts back 搜索 and asks the left frame to show all records.
				ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(((ToolbarLabel)theButton).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].purchaseincome_top");
				}
				else
				{
					((ToolbarLabel)theButton).Text="搜索";	
					((ToolbarLabel)theButton).ImageUrl="../../images/search.png";	
					// Session.Add replaces any current Event with ShowAll before the left frame's
					// form is submitted.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseincome_left");			
				}
			
			}

			//过滤
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				// Works like the search button, with 筛选 as the idle label and the purchase-income
				// filter dialog as the target.
				ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(((ToolbarLabel)theButton).Text=="筛选")
				{
					JSUtil.OpenDialog(this,"purchaseincome_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].purchaseincome_top");
				}
				else
				{
					((ToolbarLabel)theButton).Text="筛选";	
					((ToolbarLabel)theButton).ImageUrl="../../images/search.png";	
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseincome_left");			
				}
			
			}

			//增加
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Switches to the add toolbar and loads the blank add pages into both main frames.
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				//处理右边两张表的状态
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downAdd.aspx\"");
			}
			//修改
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				//定义SQL语句
				string SQLString="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6302' and  单据编号='"+
					ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				
				//创建实例
				DBZenberia theDBZenberia=new DBZenberia();

				//如果还没入库
				if(theDBZenberia.ExecuteSelectCommand(SQLString,"仓储库存_业务主表")>0)
				{
					//修改
					Toolbar1.Visible=false;
					// The edit toolbar appears only if the status query returned at least one row,
					// meaning the document is still 'OP'.
					ToolbarEdit.Visible=true;
					//处理右边两张表的状态
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topEdit.aspx?strNumber="+(Server.UrlEncode(ViewState["SelectionNumber"].ToString()))+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downEdit.aspx?strNumber="+(Server.UrlEncode(ViewState["SelectionNumber"].ToString()))+"\"");
				}
				else
				{
					// A zero row count means the document is missing or no longer 'OP', so editing
					// is refused.
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}

			}

			//删除
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				//定义SQL语句
				string SQLString="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6302' and  单据编号='"+
					ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				
				//创建实例
				DBZenberia theDBZenberia=new DBZenberia();

				//如果还没入库
				if(theDBZenberia.ExecuteSelectCommand(SQLString,"仓储库存_业务主表")>0)
				{
					// Nothing is deleted here; on confirmation the page reloads with Event=Delete,
					// and Page_Load performs the delete.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].purchaseincome_top","purchaseincome_top.aspx?Event=Delete");					
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}

			}


			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				
				// Looks for a static help page under help/inventory/Purchase in the application
				// folder first, then for a help entry found by DBUtil.IsHelpExists, and alerts
				// only if neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\purchaseincome.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/purchaseincome.htm",250);
				}
				else if(DBUtil.IsHelpExists("inventory/Purchase/purchaseincome.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Purchase/purchaseincome.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}


		}

		/// <summary>
		/// Handles the edit toolbar. Adding or removing rows sets Session["Event"] and submits the
		/// lower edit frame; saving submits the upper edit frame. Cancel brings back the browse
		/// toolbar and the read-only pages.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				//处理右边两张表的状态
				if(ViewState["SelectionNumber"]!=null)
				{
					// With a selection, the show pages get the URL-encoded number; without one,
					// they load with no number.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx?strNumber="+(Server.UrlEncode(ViewState["SelectionNumber"].ToString()))+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx?strNumber="+(Server.UrlEncode(ViewState["SelectionNumber"].ToString()))+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx\"");
				}
			}

			if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseincome_main_downEdit");
			}

			if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseincome_main_downEdit");
			}


			// The toolbars switch back before the result of the save is known. A save that lacked
			// fields returns later as EditSaveMiss, which shows the edit toolbar again.
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;		
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].purchaseincome_main_topEdit");
			}
		}

		/// <summary>
		/// Mirrors the edit handler for a new document, targeting the add pages in both main
		/// frames.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				//处理右边两张表的状态
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx?strNumber="+(Server.UrlEncode(ViewState["SelectionNumber"].ToString()))+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx?strNumber="+(Server.UrlEncode(ViewState["SelectionNumber"].ToString()))+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx\"");
				}
			}


			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseincome_main_downAdd");
			}

			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseincome_main_downAdd");
			}


			// As with editing, a save that lacked fields returns as AddSaveMiss, and Page_Load
			// then brings the add toolbar back.
			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				//处理左边按钮
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				//下面是处理表格数据提交的过程
				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].purchaseincome_main_topAdd");
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the toolbar and Load handlers; without it none of the
		/// handlers above would run.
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
