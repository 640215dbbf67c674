/*
 * Drives the toolbar frame of a framed page for bills with 业务编号 TFO, keeping one of Toolbar1,
 * ToolbarAdd and ToolbarEdit visible. Other frames reach it through the query string, passing
 * SelectionNumber for the chosen bill and Event for a pending action. It reaches them by setting
 * Session["Event"] and then submitting or reloading their forms with script. Page_Load keeps the
 * selection in ViewState, enables editing only with a selection, and carries out the pending
 * event. The click handlers open dialogs, swap toolbars, check bill status before edit or delete,
 * and delete through Delete.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
//新加的引用
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Adjust
{
	public class createreturn_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断当前用户是否已经登录系统：不为空，已经登陆系统；否则，需要重新登陆窗口
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//从物料信息列表框传过来做筛选用的保留字段SelectionNumber
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				// A selection from the list frame always brings back Toolbar1 and hides the add
				// and edit toolbars.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;

				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The value {*null*} clears the stored selection, so the edit and delete buttons
				// below are disabled.
				if( Request.QueryString["SelectionNumber"].ToString() =="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Resets this frame's form action to the bare page so later submits do not send
				// SelectionNumber or Event on the query string again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createreturn_top.action=\"createreturn_top.aspx\"");
			}
			// Runs on every request, so the 修改 and 删除 buttons always track whether ViewState holds
			// a non-empty selection.
			if(ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="" )
			{
				//设置修改与删除按钮起效
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}			
			//替他页面用的代码
			if(Request.QueryString["Event"] != null)
			{
				// An Event on the query string replaces any event already in Session.
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createreturn_top.action=\"createreturn_top.aspx\"");
			}
            if( Session["Event"] !=null )
			{
					ToolbarButton btn;
				switch(Session["Event"].ToString())
				{
					// Search and Filter leave Session["Event"] set and submit the left frame,
					// relabelling the button 全部 so the next click clears the search or filter.
					case "Search":
						btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btn.Text = "全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createreturn_left");
						break;
					case "Filter":
						btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btn.Text = "全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createreturn_left");
						break;
					// The SaveMiss events put back the add or edit toolbar that the save handlers
					// hid, then clear the event so it acts only once.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"] = null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"] = null;
						break;
					case "Delete":
						// Deletes the bill selected in ViewState, then sets ShowAll and submits
						// the left frame so it reloads its list.
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createreturn_left");
						break;
				}
			}
		}

		private static string SqlText(string value)
		{
			// Doubles single quotes for use inside a quoted SQL literal; for example A'1 becomes
			// A''1, and null stays null.
			return value == null ? null : value.Replace("'", "''");
		}

		private void Delete(string strID)
		{			
			DBZenberia dbhexie = new DBZenberia();
			string strDel;

			// One batch runs both deletes. Detail rows of TFO or TFI go first, and only while an
			// OP TFO main row with that number exists; that main row goes second. Run the other
			// way round, the exists check would find nothing and the detail rows would stay.
			strDel="Delete from 仓储库存_业务子表 where ( 业务编号='TFO' or 业务编号='TFI' ) and  单据编号='"+SqlText(strID)+"'"+
				" and exists (Select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='TFO'  and  单据编号='"+SqlText(strID)+"')\n"+
				"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='TFO'  and  单据编号='"+SqlText(strID)+"'";

			try
			{
				dbhexie.ExecuteDeleteCommand(strDel);
			}
			catch(Exception err)
			{
				// A failure is shown to the user and not rethrown, so the Delete case in Page_Load
				// still sets ShowAll and refreshes the list.
				JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + err.Message.ToString());
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString() == "ToolbarButton - btnSearch") 
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button text records the mode: 搜索 opens the search dialog, while anything
				// else means a search is showing, and the click returns to the full list.
				if( btn.Text =="搜索")
				{
					///打开一个对话框，输入要搜索的物料的关键字
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].createreturn_top");
				}
				else
				{
					btn.Text = "搜索";
					btn.ImageUrl="../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createreturn_left");
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnFilter") 
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if( btn.Text =="筛选")
				{
					///打开一个对话框，输入筛选条件
					JSUtil.OpenDialog(this,"createreturn_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].createreturn_top");
				}
				else
				{
					btn.Text = "筛选";
					btn.ImageUrl="../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createreturn_left");
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd") 
			{				
				///打开新增页面
				ToolbarAdd.Visible=true;
				Toolbar1.Visible=false;

				// Both main frames load their add pages, which the ToolbarAdd buttons later
				// submit.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location='createreturn_main_topAdd.aspx'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location='createreturn_main_downAdd.aspx'");
			}

			if(sender.ToString() == "ToolbarButton - btnEdit") 
			{
				//对于已入库的领料单不能修改与删除
				string strCheck="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='TFO' and  单据编号='"+SqlText(ViewState["SelectionNumber"].ToString())+"'";
				// A positive return from ExecuteSelectCommand is taken as found; the query matches
				// only a TFO bill with this number still in 状态 OP.
				DBZenberia myTest=new DBZenberia();
				int iStatus=myTest.ExecuteSelectCommand(strCheck,"仓储库存_业务主表") ;
				
				if(iStatus>0)
				{			
					///打开修改页面
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createreturn_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnDelete") 
			{
				//对于已入库的领料单不能修改与删除
				string strCheck="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='TFO' and  单据编号='"+SqlText(ViewState["SelectionNumber"].ToString())+"'";
				DBZenberia myTest=new DBZenberia();
				int iStatus=myTest.ExecuteSelectCommand(strCheck,"仓储库存_业务主表") ;
				
				if(iStatus>0)
				{			
					// Confirm is given this frame and createreturn_top.aspx?Event=Delete as its
					// target, which Page_Load handles in its Delete case.
					JSUtil.Confirm(this, "你确定删除此单号吗？", "parent.frames[\"frame_top\"].createreturn_top", "createreturn_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}

			}

			if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				//在帮助文件夹HELP下检测是否存在帮助，若存在，则打开帮助文件
				if(File.Exists( Server.MapPath(Request.ApplicationPath) +"\\help\\inventory\\Adjust\\createreturn.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/inventory/Adjust/createreturn.htm", 250);						
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Adjust/createreturn.aspx"))
					{
						JSUtil.OpenIEWindowRight( this,	Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Adjust/createreturn.aspx" , 250 );
					}
					else
					{
						JSUtil.Alert(this, "帮助不存在！");
					}
				}
			}

		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditCancel") 
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				if(ViewState["SelectionNumber"] !=null )				
				{	
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");	
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx\"");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnEditDelRow") 
			{
				// Session["Event"] is set before the submit so it is already in place when the
				// edit frame's postback reaches the server.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createreturn_main_downEdit");				
			}
			if(sender.ToString() == "ToolbarButton - btnEditAddRow") 
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createreturn_main_downEdit");
			}
			if(sender.ToString() == "ToolbarButton - btnEditSave") 
			{
				// Toolbar1 comes back at once; the EditSaveMiss case in Page_Load is the path that
				// shows ToolbarEdit again.
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].createreturn_main_topEdit");
			}
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnAddCancel") 
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				if(ViewState["SelectionNumber"] !=null )
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx\"");
				}
			}
			if(sender.ToString() == "ToolbarButton - btnAddAddRow") 
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createreturn_main_downAdd");
			}
			if(sender.ToString() == "ToolbarButton - btnAddDelRow") 
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createreturn_main_downAdd");	
			}
			if(sender.ToString() == "ToolbarButton - btnAddSave") 
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				// As with EditSave, the event is set before the top add form is submitted, and
				// AddSaveMiss in Page_Load is the path that restores ToolbarAdd.
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].createreturn_main_topAdd");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so all three toolbar handlers and
			// Page_Load are attached before Init and the later events fire.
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

	/// <summary>
	/// Has no behaviour of its own: Page_Load is empty and is only wired to Load.
	/// </summary>
	public class printborrow1 : System.Web.UI.Page
	{	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion		

	}
}
