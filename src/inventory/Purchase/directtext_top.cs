/*
 * Drives the top toolbar frame of a frameset for documents with 业务编号 6301. It sends browse, add
 * and edit actions to sibling frames through client script, and passes commands between frames in
 * Session["Event"]. Page_Load first requires a logged-in uid, then keeps the selected document
 * number from the query string in ViewState. It enables Modify and Delete only while a number is
 * held, and then acts on any pending Session event. A delete goes through a confirm that reloads
 * this page with Event=Delete, which Page_Load turns into a call to Delete.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	public class directtext_top : System.Web.UI.Page
	{
		#region web控件
		/// <summary>
		/// Shown in place of Toolbar1 while a new document is being added; the handlers swap
		/// visibility between the two.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Shown in place of Toolbar1 while an existing document is being edited.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				// Any request without a non-empty uid in Session is sent to the login page before
				// the rest of Page_Load runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//网页回传
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;
				// The number is held in ViewState so it survives later postbacks, which no longer
				// carry a query string once the form action is reset below.
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				// The literal {*null*} clears the held selection instead of storing it.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
					ViewState["SelectionNumber"]=null;
				// Resets this frame's form action to the bare page URL, so the next postback does
				// not resend SelectionNumber or Event from the query string.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directtext_top.action=\"directtext_top.aspx\"");	
			}
			
			//用于解决网页回传问题
								
			if(Request.QueryString["Event"] != null)
			{
				// An Event from the query string, such as Delete sent by the confirm in the
				// btnDelete branch, is moved into Session so the switch below sees it.
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directtext_top.action=\"directtext_top.aspx\"");
			}
						
			//工具栏
			if(this.ViewState["SelectionNumber"]!=null && this.ViewState["SelectionNumber"].ToString()!="")
			{	
				// Modify and Delete are enabled only while a non-empty selection number is held.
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
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directtext_top.action=\"directtext_top.aspx\"");
			}
			if(Session["Event"] != null)
			{					
				// Search, Filter and Delete leave a value in Session["Event"] when the left frame
				// is submitted, while the two SaveMiss cases clear it so they act only once.
				switch(Session["Event"].ToString())
				{	
					case "Search":
					{
						ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						// The button becomes a show-all toggle; because its text no longer matches
						// the search label, the next click reaches the restore branch in
						// Toolbar1_ButtonClick.
						btn.Text="全部";
						btn.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directtext_left");						
						break;
					}
					case "Filter":
					{
						ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");						
						btn.Text="全部";
						btn.ImageUrl = "../../images/all.png";
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directtext_left");						
						break;
					}
					case "AddSaveMiss":
					{
						// Brings back the add toolbar that btnAddSave hid; the event is cleared so
						// a later load does not repeat it.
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
					case "Delete":
					{
						// Reached after the user accepts the btnDelete confirm; ViewState must
						// still hold the number here because it is read with ToString.
						Delete(ViewState["SelectionNumber"].ToString());							
						// ShowAll replaces Delete in Session, so a later load of this page does
						// not delete again.
						Session["Event"] = "ShowAll";
					
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directtext_left");	
						break;
					}
						
				}
			
			}
		}
		/// <summary>
		/// Subtracts the document's detail 采购数量 from 验收数量 on the matching purchase-order lines,
		/// then deletes the detail rows and the master row, the latter only if it is still OP. The
		/// update must run before the deletes because its subqueries read the detail rows. For
		/// example, a line at 10 whose matching detail rows sum to 4 becomes 6, and a null 验收数量
		/// counts as 0 and becomes -4. Any failure is shown in an alert rather than thrown.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia hd=new DBZenberia();
			string strDelete;
			// The number is quote-doubled to fit the SQL literal, and the child-table DELETE runs
			// first in a two-statement batch. These statements read the number from ViewState,
			// while the update below binds strID.
			strDelete = "Delete from 仓储库存_业务子表 where  业务编号='6301' and  单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "'"
				+	"\n"
				+ "Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6301' and  单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";			
			
			try
			{
				//本单的验收数量先从收料单的验收数量中减去
				SqlCommand cmd = new SqlCommand("update 仓储库存_表变数量 set 验收数量=coalesce(验收数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='仓储库存_采购记录' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)", new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
				// @p0 is used twice; the exists clause limits the update to lines that have
				// matching detail rows, so the summed subquery is never null for an updated row.
				cmd.Parameters.Add(new SqlParameter("@p0", strID));
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				cmd.Connection.Close();
				// Runs only if the update succeeded, since an exception jumps to the catch.
				hd.ExecuteDeleteCommand(strDelete);
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+exp.Message.ToString());
			}
		}//end of funtion Delete

		//工具栏
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text in the form "ToolbarButton -
			// id"; each test is independent, and at most one matches.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{									
				JSUtil.CloseWindow(this);					
			}	
			//搜索按钮
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btn.Text=="搜索")
				{					
					// While the button still shows the search label, a click opens the 280 by 120
					// search dialog tied to this frame's form. After Page_Load has relabelled it,
					// the else branch undoes the search.
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].directtext_top");
				}
				else//恢复搜索
				{
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					
					// Sends ShowAll through Session together with a submit of the left frame.
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directtext_left");
				}
				
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btn.Text=="筛选")
				{					
					// Works the same way as search, using the 385 by 320 filter dialog.
					JSUtil.OpenDialog(this,"directtext_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].directtext_top");
				}
				else//恢复筛选
				{
					btn.Text="筛选";
					btn.ImageUrl="../../images/search.png";
					
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].directtext_left");
				}
				
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;

				// Both main frames switch to the blank add pages; the add toolbar stays until
				// Cancel or Save.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directtext_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downAdd.aspx\"");
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string sqlstr;
				// Edit goes ahead only if a master row with this number and 业务编号 6301 is still in
				// status OP.
				sqlstr="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6301' and  单据编号='"
					+ ViewState["SelectionNumber"].ToString().Replace("'","''")
					+ "'";

				DBZenberia hd = new DBZenberia();
				// A positive result from ExecuteSelectCommand is taken to mean the row was found.
				if(hd.ExecuteSelectCommand(sqlstr,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;

					// The number is URL-encoded before it goes into the frame URL's query string.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directtext_main_topEdit.aspx?strNumber=" 
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downEdit.aspx?strNumber=" 
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
					return;
				}
				
			}
			//删除按钮
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string sqlstr;
				sqlstr="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6301' and  单据编号='"
					+ ViewState["SelectionNumber"].ToString().Replace("'","''")
					+ "'";

				DBZenberia hd = new DBZenberia();
				if(hd.ExecuteSelectCommand(sqlstr,"仓储库存_业务主表")>0)
				{
					// The confirm targets this frame with Event=Delete, which Page_Load turns into
					// a Delete call.
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].directtext_top","directtext_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
					return;
				}
				
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{				
				// A static help page under the application's help folder is used first. Otherwise
				// a help entry registered for this page opens through the common Help page, and if
				// neither exists an alert is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\directtest.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/directtest.htm",250);
				}
				else
				{				
					if(DBUtil.IsHelpExists(@"inventory/Purchase/directtest.aspx"))
					{
						//在新窗口中打开帮助
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Purchase/directtest.aspx",250);
					}
					else
						JSUtil.Alert(this,"帮助不存在！");					
				}
			}//end of if						
		}//end of Toolbar1_ButtonClick
				
		//修改时的工具栏
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Restores the browse toolbar and reloads the show pages, passing the held number if
			// there is one.
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				if (ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directtext_main_topShow.aspx?strNumber=" 
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downShow.aspx?strNumber=" 
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directtext_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downShow.aspx\"");
				}
			}//end of if btnEditCancel
			//当删除行时
			if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				// The row command travels in Session["Event"] along with a submit of the detail
				// edit form in frame_main_down.
				Session["Event"]="DelRow";					
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directtext_main_downEdit");
			}//end of if btnEditDelRow
			//当增加行时
			if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";					
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directtext_main_downEdit");
			}//end of if btnEditAddRow
			//当保存时
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				// The browse toolbar returns before the save result is known; Page_Load's
				// EditSaveMiss case is what shows the edit toolbar again.
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				
				Session["Event"]="EditSave";
				// Save submits the header edit form in frame_main_top, not the detail form.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].directtext_main_topEdit");
			}//end of if btnEditSave
		}//end of ToolbarEdit_ButtonClick

		
		//增加时的工具栏
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			// Works like the edit toolbar: cancel returns to the show pages, and row commands go
			// to the detail add form. Save submits the header add form with AddSave, and
			// AddSaveMiss in Page_Load brings this toolbar back.
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				
				if (ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directtext_main_topShow.aspx?strNumber=" 
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downShow.aspx?strNumber=" 
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directtext_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downShow.aspx\"");
				}
			}//end of if btnAddCancel	
			//当增加行时
			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";					
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directtext_main_downAdd");
			}//end of if btnAddAddRow
			//当删除行时
			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"]="DelRow";					
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directtext_main_downAdd");
			}//end of if btnAddDelRow
			//当保存时
			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].directtext_main_topAdd");
			}//end of if btnAddSave
		}//end of ToolbarAdd_ButtonClick
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks the three ButtonClick handlers and Page_Load before
		/// base.OnInit runs.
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
