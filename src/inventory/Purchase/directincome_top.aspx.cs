/*
 * Runs the toolbar frame of a framed screen for documents in 仓储库存_业务主表 and 仓储库存_业务子表 with 业务编号
 * '6302'. Three toolbars share the frame: Toolbar1 for browsing, ToolbarAdd while a document is
 * being added, and ToolbarEdit while one is being edited. The handlers swap their Visible flags so
 * that one set shows per mode. The page reaches its sibling frames in two ways: by emitting
 * script, and through Session["Event"], a one-shot message set before another frame's form is
 * submitted or received here as the Event query value. The selected document number arrives as
 * SelectionNumber and is kept in ViewState, where the button handlers and Delete read it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.inventory.Purchase
{
	public class directincome_top :System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    
		/// <summary>
		/// Runs in a fixed order: login check, selection from the query string, event from the
		/// query string, handling of the pending session event, and finally enabling edit and
		/// delete from whatever selection ViewState still holds.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Without a non-empty uid the user is sent to the login page, and Response.End stops
			// the request before any toolbar state is set.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// A non-empty SelectionNumber means a document was picked elsewhere. The page falls
			// back to the browse toolbar and keeps the number in ViewState so that later button
			// postbacks still know it.
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;
				ViewState["SelectionNumber"]=Server.UrlDecode(Request.QueryString["SelectionNumber"]);
				// The literal {*null*} clears the selection, so ?SelectionNumber={*null*} leaves
				// edit and delete disabled at the end of Page_Load.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Points this frame's form back at the bare page address, so the next postback
				// does not carry the same query values again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directincome_top.action=\"directincome_top.aspx\"");
			}
			if(Request.QueryString["Event"]!=null)
			{
				// Copied into Session so that the switch below handles it in this same request;
				// the delete confirmation comes back this way as Event=Delete.
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directincome_top.action=\"directincome_top.aspx\"");
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Shows ToolbarAdd again, undoing the switch to Toolbar1 made by btnAddSave,
					// and consumes the event.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
					// The rows are actually removed here, one request after the confirmation.
					// ShowAll is then left in Session while the left frame's form is submitted.
					case "Delete":
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directincome_left");
						break;
					// Relabelling the button 全部 makes the next click on it take the reset branch
					// in Toolbar1_ButtonClick. The event stays in Session while the left frame is
					// submitted.
					case "Search":
						ToolbarButton tbbtnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						tbbtnSearch.Text="全部";
						tbbtnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directincome_left");
						break;
					case "Filter":
						ToolbarButton tbbtnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tbbtnFilter.Text="全部";
						tbbtnFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directincome_left");
						break;
				}
			}
			if(ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
		}

		/// <summary>
		/// Sends one batch of two DELETE statements: detail rows first, then the main row. Both are
		/// limited to the number held in ViewState, 业务编号 '6302' and an 'OP' main row. The order
		/// matters because the detail delete finds its rows through the main table. Quotes are
		/// doubled, so A'B becomes A''B.
		/// </summary>
		private void Delete(string strID)
		{	
			DBZenberia db=new DBZenberia();
			string StrSql="Delete from 仓储库存_业务子表 where 单据编号 in (select 单据编号 from 仓储库存_业务主表 where 状态='OP' and 业务编号='6302') and "+ 
							" 业务编号='"+"6302"+"' and "+ 
							" 单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'\n"+	
							"Delete from 仓储库存_业务主表 where 状态='OP' and "+ 
							" 业务编号='"+"6302"+"' and "+ 
							" 单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";

			try
			{
				db.ExecuteDeleteCommand(StrSql);
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+err.Message.ToString());
				return;

			}
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
				//查询按钮
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tbbtnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The label holds the button's state. 搜索 opens the search dialog aimed at this
				// frame's form; any other label, such as the 全部 set by Page_Load, restores 搜索 and
				// sends ShowAll.
				if(tbbtnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].directincome_top");
				}
				else
				{
					tbbtnSearch.Text="搜索";
					Session["Event"]="ShowAll";
					tbbtnSearch.ImageUrl="../../images/search.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directincome_left");   
				}
			}	
				//筛选按钮
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton tbbtnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbbtnFilter.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"directincome_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].directincome_top");
				}
				else
				{
					tbbtnFilter.Text="筛选";
					tbbtnFilter.ImageUrl="../../images/filter.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directincome_left");   
				}
			}	
	
				//新建按钮
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				JSUtil.ExecuteBlock(this,  "parent.frames[\"frame_main_top\"].location=\"directincome_main_topAdd.aspx\"") ; 
				JSUtil.ExecuteBlock(this,  "parent.frames[\"frame_main_down\"].location=\"directincome_main_downAdd.aspx\"") ; 
            }
				//修改按钮
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Editing goes ahead only while the document still has 状态 'OP', where a result
				// above zero counts as found. Both main frames then load the edit pages, with the
				// URL-encoded number passed as strNumber.
				string StrSql=@"Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6302' and  单据编号='" +ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia db=new DBZenberia();
				int strE=db.ExecuteSelectCommand(StrSql,"仓储库存_业务主表");
				if(strE>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directincome_main_topEdit.aspx"+"?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directincome_main_downEdit.aspx"+"?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
				//删除按钮
			else if(sender.ToString()=="ToolbarButton - btnDel")
			{
				string StrSql=@"Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6302' and  单据编号='" +ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia db=new DBZenberia();
				int strE=db.ExecuteSelectCommand(StrSql,"仓储库存_业务主表");
				
				if(strE>0)
				{
					// The confirmation navigates this frame to ?Event=Delete, so Page_Load's
					// Delete case performs the deletion on that next request.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].directincome_top","directincome_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
				//输出按钮
			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				JSUtil.Alert(this,"没有做！");
			}
				//帮助按钮
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks for help in order: a static page, then help registered for this page name
				// and shown by Help.aspx, and otherwise an alert.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Purchase\\directincome.htm") == true)
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/directincome.htm",250);
				else if (DBUtil.IsHelpExists("inventory/Purchase/directincome.aspx"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Purchase/directincome.aspx",250);
				else
					JSUtil.Alert(this,"帮助不存在！");
			}
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			//取消按钮
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				// Returns to browse mode and shows the held document in both main frames, or plain
				// Show pages when nothing is selected.
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx\"");
				}
			}
				//删除按钮
			else if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				// The event name is put in Session before the lower frame's form is submitted, so
				// that frame's request can read it.
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directincome_main_downAdd");
			}
				//增加按钮
			else if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directincome_main_downAdd");
			}
				//保存按钮
			else if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				// Browse mode is restored before the save runs; a reload of this frame with
				// Event=AddSaveMiss brings ToolbarAdd back.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].directincome_main_topAdd");
			}
		}
	
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			//取消按钮
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx\"");
				}
			}
				//删除按钮
			else if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directincome_main_downEdit");
			}
				//增加按钮
			else if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directincome_main_downEdit");
			}
				//保存按钮
			else if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].directincome_main_topEdit");
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the handlers are attached before Load
		/// fires.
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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
