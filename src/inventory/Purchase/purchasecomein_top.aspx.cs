/*
 * Drives the toolbar frame of a framed purchase-receipt screen. It keeps the selected document
 * number in ViewState, switches between a browsing toolbar and separate add and edit toolbars, and
 * steers the other frames with scripts passed to JSUtil. Commands to other frames travel as an
 * event name in Session["Event"], which is set just before a form in another frame is submitted.
 * Dialogs and confirmations reach this page through the Event query string, and Page_Load handles
 * them on each request. The button handlers only swap toolbars, set events and navigate or submit
 * frames; the one database write is in Delete.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using Microsoft.VisualBasic;

using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;


namespace brametra.inventory.Purchase
{
	public class purchasecomein_top : System.Web.UI.Page
	{
		/// <summary>
		/// The handlers keep exactly one of Toolbar1, ToolbarAdd and ToolbarEdit visible: Toolbar1
		/// while browsing, the others while a new or existing document is being entered.
		/// </summary>
		protected Toolbar ToolbarAdd;
		protected Toolbar ToolbarEdit;
		protected Toolbar Toolbar1;

		
		/// <summary>
		/// Runs on every request in this order: login check, selection from the query string,
		/// enabling of Edit and Delete, then the pending session event, so the Delete case below
		/// finds the selection already stored.
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{
			//判读用户是否已经登陆
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// A request without a uid in the session goes to the login page and the response
				// ends, so nothing below runs for it.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// A SelectionNumber in the query string means a document was picked in the list, so
			// the page returns to browsing mode and keeps the number in ViewState for later
			// postbacks.
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				//改变toolbar
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;

				//改变ViewState
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				// The literal {*null*} means no selection; it clears the stored number, which
				// disables Edit and Delete below.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}

				//改变表单提交路径
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchasecomein_top.action=\"purchasecomein_top.aspx\"");
			}

			// An Event in the query string, such as the one a confirmation sends, is copied into
			// the session so the switch below handles it on this same request.
			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchasecomein_top.action=\"purchasecomein_top.aspx\"");
			}



			// Edit (修改) and Delete (删除) are enabled only while a non-empty document number is
			// stored; the buttons are addressed by their caption text.
			if((ViewState["SelectionNumber"]!=null)&&(ViewState["SelectionNumber"].ToString()!=""))
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			//接受弹出对话框事件列表
			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchasecomein_top.action=\"purchasecomein_top.aspx\"");
			}

			if(Session["Event"]!=null)
			{
				// Search and Filter leave the session event in place, while the two save-failure
				// events are cleared after one use.
				switch(Session["Event"].ToString())
				{
					case "Search":
						// After a search the caption becomes 全部 (All), so the next click clears
						// the search instead of opening the dialog; the list frame is then
						// submitted to apply it.
						ToolbarButton tbLabel=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						tbLabel.Text="全部";
						tbLabel.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchasecomein_left");
						break;
					case "Filter":
						ToolbarButton tbLabel1=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						tbLabel1.Text="全部";
						tbLabel1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchasecomein_left");
						break;
					// A failed add save brings back the add toolbar that btnAddSave hid before the
					// outcome was known.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					// A failed edit save brings back the edit toolbar in the same way.
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
					// Reached after the user accepts the prompt raised by btnDelete; afterwards
					// the list is told to show all documents so the removed one drops out.
					case "Delete":
						//删除
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchasecomein_left");
						break;
				}
			}

		
		}



		/// <summary>
		/// 删除功能函数
		/// </summary>
		/// <param name="strID">单记录ID</param>
		private void Delete(string strID)
		{
			//创建Command对象
			DBZenberia aDBZenberia=new DBZenberia();
			// Detail rows go first and the header second, both only while the header status is OP,
			// so a document in any other state is left whole. The number comes from ViewState with
			// each apostrophe doubled, so A'1 is matched as the literal A'1, and both statements
			// run as one command split by a newline.
			string strDelCommand="Delete from 仓储库存_业务子表 where  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+
				"' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"')"+
				"\n"+"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";


			try
			{
				// A database error becomes an alert with its message instead of an exception, so
				// Page_Load still goes on to refresh the list.
				aDBZenberia.ExecuteDeleteCommand(strDelCommand);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+ex.Message.ToString());
			}
		}

		#region web窗体设计器生成代码
		
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so every handler is attached before the
		/// page raises its events.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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


		#region Toolbar1_ButtonClick(Toolbar工具栏添加-列表事件)

		/// <summary>
		/// Buttons are told apart by the sender's string form, ToolbarButton - followed by the
		/// button id, so a renamed button id in the markup needs the matching string changed here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
					
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tbLabel=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");

				// The caption shows the mode: 搜索 (Search) opens the search dialog, whose reply
				// returns through this frame; any other caption means a search is active, so the
				// click restores the caption, sets ShowAll and reloads the list.
				if(tbLabel.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].purchasecomein_top");
				}
				else
				{
					tbLabel.Text="搜索";
					tbLabel.ImageUrl="../../images/search.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchasecomein_left");
				}
			}		
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton tbLabel=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");

				// The filter button follows the same caption rule with 筛选 (Filter) and the filter
				// dialog.
				if(tbLabel.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"purchasecomein_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].purchasecomein_top");
				}
				else
				{
					tbLabel.Text="筛选";
					tbLabel.ImageUrl="../../images/search.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchasecomein_left");
				}
			}
			// Add switches to the add toolbar and loads the add pages into both main frames;
			// nothing is stored until btnAddSave.
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downAdd.aspx\"");
			}			
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				//检测记录能否修改
				string strCmd="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia aDBZenberia=new DBZenberia();
				// Editing goes ahead only if the selected header still has status OP; otherwise
				// the alert says the document was already put into stock or does not exist. The
				// number is URL-encoded so it arrives intact as a query value.
				if(aDBZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				//检测记录能否删除
				//已出库记录不能有删除！出录记录只能反删！
				string strCmd="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6101' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia aDBZenberia=new DBZenberia();
				// The same OP check runs before asking; the confirm target
				// purchasecomein_top.aspx?Event=Delete brings the request back to the Delete case
				// in Page_Load.
				if(aDBZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")>0)
				{
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].purchasecomein_top","purchasecomein_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help first looks for a static page under help\inventory\Purchase in the
				// application folder, then for an entry known to DBUtil, and alerts only when
				// neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\purchasecomein.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/purchasecomein.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Purchase/purchasecomein.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Purchase/purchasecomein.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}

			}
		}
		#endregion


		#region ToolbarEdit_ButtonClick(ToolbarEdit工具栏修改主表-列表事件)

		/// <summary>
		/// Cancel and save return to Toolbar1, while the row buttons only forward an event to the
		/// lower edit frame.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				// With a stored number the show pages reload that document; without one they load
				// with no document.
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx\"");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasecomein_main_downEdit");
			}
			if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasecomein_main_downEdit");
			}
			// Save shows Toolbar1 at once and hands EditSave to the upper edit form; a failed save
			// is reversed through the EditSaveMiss case in Page_Load.
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].purchasecomein_main_topEdit");
			}
		}
		#endregion


		#region ToolbarAdd_ButtonClick(添加记录-列表事件)

		/// <summary>
		/// Mirrors the edit toolbar but targets the add forms and uses the AddSave event, whose
		/// failure is reversed through AddSaveMiss.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx\"");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasecomein_main_downAdd");
			}
			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasecomein_main_downAdd");
			}
			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].purchasecomein_main_topAdd");
			}
		}
		#endregion
	}
}
