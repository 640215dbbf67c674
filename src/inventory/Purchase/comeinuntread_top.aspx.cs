/*
 * Runs the toolbar frame of a multi-frame document screen. It shows one of three toolbars (browse,
 * add or edit), keeps the selected document number in ViewState, and reacts to query-string events
 * and to button clicks. Work in other frames is done by emitting script that repoints or submits
 * forms in sibling frames, with Session["Event"] as the shared flag telling the receiving page
 * what to do. Page_Load copies the selection and the event before dispatching on them, and it
 * enables the edit and delete buttons last so they match the final selection.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using Microsoft.Web.UI.WebControls;
	using System.Web.UI.WebControls;

	public class comeinuntread_top : System.Web.UI.Page
	{
		/// <summary>
		/// Only one toolbar is meant to be visible at a time: Toolbar1 for browsing, ToolbarAdd
		/// while a new document is open and ToolbarEdit while one is being edited. Page_Load and
		/// the click handlers always switch their Visible flags together.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检查
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				// Response.End stops the request here, so nothing below runs for a session without
				// a user id.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			//显示哪些按钮
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false; 
    
                //暂时记录被选中的单据编号
				ViewState["SelectionNumber"]=Server.UrlDecode(Request.QueryString["SelectionNumber"]);
				// The raw value "{*null*}" is checked before decoding and means "clear the
				// selection", so the page can be told that nothing is selected.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}

				//作用是是left页面的submitform指向本页
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].comeinuntread_top.action=\"comeinuntread_top.aspx\"");
			}


			if(Request.QueryString["Event"]!=null)
			{
					// The query-string event is moved into Session so the dispatch below reads one
					// place, whether the event came from this request or was left by another
					// frame's page.
					Session["Event"]=Request.QueryString["Event"];

					//作用是是left页面的submitform指向本页
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].comeinuntread_top.action=\"comeinuntread_top.aspx\"");
			}
			

			// Each case either clears the event or replaces it with the value the receiving frame
			// needs. This keeps later loads of this page from repeating the same action.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
						//新增保存不成功，到本页
					case "AddSaveMiss":
						// The save handlers switch back to Toolbar1 before submitting. When a save
						// fails, the request lands here and brings back the add toolbar so the
						// user stays in add mode.
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true; 
						Session["Event"]=null;
						break;
						//修改保存不成功，到本页
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true; 
						Session["Event"]=null;
						break;
					case "Delete": 
						// The number comes from ViewState, which keeps the selection set on an
						// earlier request, because the delete confirmation returns with only
						// Event=Delete in its URL.
						Delete(ViewState["SelectionNumber"].ToString());
						// "ShowAll" is left in Session for the left frame, which is resubmitted
						// next so its list no longer shows the deleted document.
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].comeinuntread_left");
						break;
					case "Search":
						// After a search the button shows "全部". A second click in
						// Toolbar1_ButtonClick then sees text other than "搜索" and clears the
						// search instead of opening the dialog.
						ToolbarButton tbbtn_search=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						tbbtn_search.Text="全部";
						tbbtn_search.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].comeinuntread_left");
						break;
					case "Filter":
						ToolbarButton tbbtn_filter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tbbtn_filter.Text="全部";
						tbbtn_filter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].comeinuntread_left");
						break;
				}
			}

			// This runs after the event dispatch, so edit and delete are enabled only when a
			// non-empty number is still selected after any clearing above.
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

		//删除一个单据
		private void Delete(string strID)
		{
			DBZenberia JsDelete=new DBZenberia();
			// Detail rows are deleted before the master row, and the master row only while its
			// status is 'OP'.
			string mysql="Delete from 仓储库存_业务子表 where  业务编号='6102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'"+"\n"+"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
			// The returned quantities must be reversed first, because the subquery sums this
			// document's detail rows and finds nothing once they are deleted. EXISTS limits the
			// update to matched lines, since SUM over no rows gives NULL. Example: a line with
			// 退货数量 10 and two detail rows of 3 and 2 ends at 10-(3+2)=5.
			try
			{
				//本单的退料数量先从收料单的退货数量中减去
				SqlCommand cmd=new SqlCommand("update 仓储库存_表变数量 set 退货数量=coalesce(退货数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6102' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='仓储库存_采购记录' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6102' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)",new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
				cmd.Parameters.Add(new SqlParameter("@p0",strID));
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				cmd.Connection.Close();
				// This runs on a separate connection from the update above, so the two steps are
				// not in one transaction.
				JsDelete.ExecuteDeleteCommand(mysql);
				
								
			}
			catch(Exception err)
			{
				// Any failure in either step only shows an alert with the exception message;
				// nothing is rolled back here.
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+err.Message.ToString());
			}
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the text of sender.ToString(), in the form "ToolbarButton
			// - " followed by the button id.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
	
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tbbtn_search=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button text holds the search state: "搜索" means no search is active, so the
				// dialog opens; any other text resets the list and restores the button.
				if(tbbtn_search.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].comeinuntread_top");
				}
				else
				{
					tbbtn_search.Text="搜索";
					Session["Event"]="ShowAll";
                    tbbtn_search.ImageUrl="../../images/search.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].comeinuntread_left");
				}
				return;
			}


			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton tbbtn_filter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbbtn_filter.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"comeinuntread_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].comeinuntread_top");
				}
				else
				{
					tbbtn_filter.Text="筛选";
                    tbbtn_filter.ImageUrl="../../images/filter.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].comeinuntread_left");
				}
				return;
			}



			// There is no return after this block, so the remaining checks still run, but none of
			// them match this sender.
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downAdd.aspx\"");	
			}


			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Editing is allowed only if the document exists with status 'OP'; a count of zero
				// rows triggers the alert.
				string	szSql="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia JsSql=new DBZenberia();	
				if(JsSql.ExecuteSelectCommand(szSql,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;

					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
						

			}

			if(sender.ToString()=="ToolbarButton - btnDel")
			{
				string	szSql="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6102' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia JsSql=new DBZenberia();	
				if(JsSql.ExecuteSelectCommand(szSql,"仓储库存_业务主表")>0)
				{
					// The confirm dialog resubmits this frame with Event=Delete, so the actual
					// delete runs in Page_Load on that request.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].comeinuntread_top","comeinuntread_top.aspx?Event=Delete");
				}
				else
				{
				JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}


			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				JSUtil.Alert(this,"没有做！");							
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page is tried first, then a help entry from the database, and an
				// alert is shown only if neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\comeinuntread.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/comeinuntread.htm",250);
				}
				else if(DBUtil.IsHelpExists("inventory/Purchase/comeinuntread.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Purchase/comeinuntread.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
				return;
			}
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				// Cancel reloads both main frames in show mode, passing the selected number if one
				// is kept; without one, the show pages load with no strNumber.
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downShow.aspx\"");	
				}
			}

			//换行操作
			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				// Row changes are handled by the detail frame. This page only sets the event and
				// submits that frame's form.
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].comeinuntread_main_downAdd");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].comeinuntread_main_downAdd");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				// The browse toolbar is restored before the top form is submitted; a failed save
				// comes back as "AddSaveMiss" and restores the add toolbar.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].comeinuntread_main_topAdd");
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// This mirrors the add toolbar's handler, except that it targets the edit pages and
			// uses the "EditSave" and "EditSaveMiss" events.
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downShow.aspx\"");	
				}
			}

			//换行操作
			if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].comeinuntread_main_downEdit");
				return;
			}




			if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].comeinuntread_main_downEdit");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].comeinuntread_main_topEdit");
			}
		}	
	}	
}
