/*
 * Runs the browse toolbar in the top frame for documents in 仓储库存_业务主表 with 业务编号 '6303', and
 * switches between three toolbars: Toolbar1 for browsing, ToolbarAdd for a new document and
 * ToolbarEdit for editing one. The selected document number arrives in the query string and is
 * kept in ViewState across postbacks; it decides whether the edit and delete buttons are enabled.
 * Buttons and dialogs pass their action through Session["Event"], then submit or reload the left,
 * main-top or main-down frame. Page_Load also acts on events that come back to this page,
 * including the confirmed delete.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.Shared;
	using CrystalDecisions.CrystalReports.Engine;

	/// <summary>
	///		purchaseuntread_top 的摘要说明。
	/// </summary>
	public class purchaseuntread_top : System.Web.UI.Page
	{  
		


		/// <summary>
		/// Only one of these three toolbars should be visible at a time, and every handler that
		/// shows one hides the toolbar it replaces.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);


		}
		#endregion
        /// <summary>
        /// 页载入函数执行检查工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户登录状态
			if (Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				// Requests without a non-empty uid in session go to the login page before any
				// toolbar or database work runs.
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();	
			}

			// A non-empty SelectionNumber means a document was chosen, so the browse toolbar is
			// shown and the number is stored in ViewState for later postbacks of this page.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				this.Toolbar1.Visible = true;
				this.ToolbarAdd.Visible = false;
				this.ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// The marker {*null*} clears the selection, so the edit and delete buttons below
				// end up disabled.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"]=null;
				}
				// Resets the top frame form's action to the bare page so later postbacks do not
				// carry this query string and re-apply the same selection.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx\"");
			}

			// Copies an Event from the query string into the session so the switch below acts on
			// it, e.g. Event=Delete sent by the confirm that btnDelete raises.
			if(Request.QueryString["Event"] != null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx\"");
			}

			#region   签入按搜索条件
			// Edit and delete are only enabled while a document number is selected.
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString()!="")
			{
					UIUtil.EnableToolbarButton(this.Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(this.Toolbar1,"删除",true);
			}
			else
			{
					UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
			}
			#endregion

			if(Request.QueryString["Event"] != null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx\"");
			}

            // Session["Event"] outlives this request: only AddSaveMiss and EditSaveMiss clear it
            // here, Search and Filter leave it set while the left frame is submitted, and Delete
            // replaces it with ShowAll.
            if(Session["Event"] !=null )
            {
                switch (Session["Event"].ToString())
                {
                    ///////筛选,搜索//////
                    case "Search":
						// After a search, the search button becomes a 全部 button; clicking it again
						// in Toolbar1_ButtonClick restores 搜索 and requests ShowAll.
						ToolbarButton OldSearchButton;
						OldSearchButton = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
						OldSearchButton.Text = "全部";
						OldSearchButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseuntread_left");
                        break;
					case "Filter":
						ToolbarButton OldFilterButton;
						OldFilterButton = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
						OldFilterButton.Text = "全部";
						OldFilterButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseuntread_left");
						break;
					// Undoes the toolbar switch made by btnAddSave and shows ToolbarAdd again;
					// clearing the event stops later loads from repeating this.
					case "AddSaveMiss":
						this.Toolbar1.Visible=false;
						this.ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					case "EditSaveMiss":
						this.Toolbar1.Visible=false;
						this.ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
					// Reached after the user accepts the confirm from btnDelete; afterwards
					// ShowAll is set and the left frame is submitted so it reloads.
					case "Delete":
						//删除业务子表与业务主表
						Delete(ViewState["SelectionNumber"].ToString());
						//自动刷新
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseuntread_left");
                        break;
                }
            }
			
		}
		/// <summary>
		/// 删除函数
		/// </summary>
		private void Delete(string strID)
		{
			// First subtracts each detail row's 采购数量 from 在检数量 on the purchase order line it came
			// from, then deletes the detail and master rows; if the update throws, it alerts and
			// the delete is never attempted.
			string SQLCommand;

			//先更新在检数量
			SQLCommand=	"select  采购数量,采购订单号,采购订单行号 "
				+"from 仓储库存_业务子表 where 业务编号='6303' and  "
				+"单据编号='"+ ViewState["SelectionNumber"].ToString().Replace("'","''") +"'"; 
			DBZenberia DBZenberia = new DBZenberia();
			DBZenberia.ExecuteSelectCommand(SQLCommand,"仓储库存_业务子表");
			DataTable DataTable = DBZenberia.theDataSet.Tables["仓储库存_业务子表"];
            SQLCommand="";
			for (int i =0;i<DataTable.Rows.Count;i++) 
			{
				SQLCommand+=String.Format("update 仓储库存_表变数量 set  在检数量=coalesce(在检数量,0)-{0} "
					+"where     数据表名='采购进货_订单子表'"
					+"and  单据编号='{1}' and 单据行号={2} \n" 
					,DataTable.Rows[i]["采购数量"].ToString()
					,DataTable.Rows[i]["采购订单号"].ToString()
					,DataTable.Rows[i]["采购订单行号"].ToString());
			}
			// With no detail rows the batch stays empty, so the update is skipped and the delete
			// still runs.
			if (SQLCommand!="") 
			{
				try 
				{
					DBZenberia.ExecuteModifyCommand(SQLCommand);
				}
				catch (Exception ee) 
				{
					//如果更新表产生异常,那么向页面输出信息，并且终止SQL命令的执行
					JSUtil.Alert(this,"更新表出错，出错原因为：" + ee.Message.ToString());
					return;
				}
			}

			// Both deletes run as one batch; detail rows are removed whatever their 状态, and the
			// master row only while 状态 is 'OP'.
			SQLCommand= "Delete from 仓储库存_业务子表 where  " +
				"业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''")+ "'"+
				"\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''")+ "'";
			try 
			{
				DBZenberia.ExecuteDeleteCommand(SQLCommand);
			}
			catch(Exception ee) 
			{
				//如果删除出现异常，那么向页面输出信息，并且终止SQL命令的执行
				JSUtil.Alert(this,"删除"+ "仓储库存_业务主表" +"与" + "仓储库存_业务子表" + "出错，出错原因为：" + ee.Message.ToString());
				return;		
			}
		}

		

/// <summary>
/// Each toolbar handler identifies the clicked button by the sender's string form, 'ToolbarButton -
/// ' followed by the button ID, so renaming a button ID in the markup silently disables its branch.
/// </summary>
void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			//判断点击的是哪个按钮

			//退出
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//搜索
			if (sender.ToString() == "ToolbarButton - btnSearch") 
			{
				ToolbarButton btn;
				btn = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				// The button text holds the toggle state: 搜索 opens the dialog, and any other text
				// (全部 after a search) resets the button and shows all documents.
				if (btn.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].purchaseuntread_top");
				}
				else
				{					
					btn.Text = "搜索";
					btn.ImageUrl = "../../images/search.png";					
					//自动刷新目录条
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseuntread_left");
				}
			}
			//筛选
			if (sender.ToString() == "ToolbarButton - btnFilter") 
			{
				ToolbarButton btn;
				btn = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				if (btn.Text == "筛选") 
				{		
					// Five strings for the shared filter page: two field lists, the table name, a
					// fixed condition limiting rows to 业务编号 '6303', 状态 OP or CL and 有无订单 R, and a
					// list of 状态 values with their labels.
					string[] str = {"单据编号,单据日期,状态"
									   ," 单据编号,单据日期,状态"
										,"仓储库存_业务主表"
										,"业务编号='6303' and  "
										+" (状态='OP'  or 状态='CL') and upper(有无订单)='R'"
										,"状态,OP,未改库存,CL,已改库存"
									};
					
					Session["strContext"]= str;						
					
					JSUtil.OpenDialog(this,"../Query/common_filter.aspx",385,320,"parent.frames[\"frame_top\"].purchaseuntread_top");
				}                    
				else
				{
					btn.Text = "筛选";
					btn.ImageUrl = "../../images/search.png";					
					//自动刷新目录条
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseuntread_left");
				}
			}
			
			//增加按钮
			if (sender.ToString() == "ToolbarButton - btnAdd") 
			{
				// Entering add mode swaps in ToolbarAdd and loads the Add pages into both main
				// frames.
				this.Toolbar1.Visible = false;
				this.ToolbarAdd.Visible = true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topAdd.aspx\"");	
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downAdd.aspx\"");	
			}
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				//先查询是否存在此单号
				string SQLCommand;
				// Editing is allowed only while the document still exists with 状态 'OP'; otherwise
				// the user gets an alert and the toolbars stay as they are.
				SQLCommand= "Select  状态 from   仓储库存_业务主表 "
					        +"where 状态='OP' and  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''")+ "'";
				DBZenberia DBZenberia = new DBZenberia();
				if ( DBZenberia.ExecuteSelectCommand(SQLCommand,"仓储库存_业务主表") >0 )
				{
					this.Toolbar1.Visible = false;
					this.ToolbarEdit.Visible =true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
			//删除按钮
			if (sender.ToString() == "ToolbarButton - btnDelete") 
			{
				//先查询是否存在此单号
				string SQLCommand;
				SQLCommand= "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6303' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''")+ "'";
				DBZenberia DBZenberia = new DBZenberia();
				// The same 'OP' check guards deletion; an accepted confirm posts this frame to
				// purchaseuntread_top.aspx?Event=Delete, and Page_Load turns that into the Delete
				// call.
				if ( DBZenberia.ExecuteSelectCommand(SQLCommand,"仓储库存_业务主表")>0 )
				{
					//在确定后删除此单号
					JSUtil.Confirm(this,"你确定删除此单号吗？",
						"parent.frames[\"frame_top\"].purchaseuntread_top","purchaseuntread_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
			//帮助按钮
			if (sender.ToString()   == "ToolbarButton - btnHelp") 
			{
				// A static help file under the application's help folder is preferred;
				// DBUtil.IsHelpExists is the fallback before reporting that no help exists.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Purchase\\purchaseuntread.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/purchaseuntread.htm",250);  
					return;
				}
				else
				{
					if (DBUtil.IsHelpExists("inventory/Purchase/purchaseuntread.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +  "/CommonPage/Help.aspx?FileName=inventory/Purchase/purchaseuntread.aspx",250);
						return;
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
		}
		/// <summary>
		/// Cancel goes back to the browse toolbar and reloads both main frames with the Show pages,
		/// passing the selected number when one is set.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			//取消按钮
			if (sender.ToString() == "ToolbarButton - btnEditCancel") 
			{
				this.Toolbar1.Visible = true;
				this.ToolbarEdit.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");				
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx\"");
				}
			}
			//删除行按钮
			if (sender.ToString() == "ToolbarButton - btnEditDelRow") 
			{
				//改变状态为DelRow（DelRow为Add中删除行标志)
				Session["Event"]="DelRow";
				// Row changes are only signalled through Session["Event"]; they take effect when
				// the main-down edit form is submitted.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseuntread_main_downEdit");

			}
            //增加行按钮
			if (sender.ToString() == "ToolbarButton - btnEditAddRow") 
			{
				//改变状态为AddRow
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseuntread_main_downEdit");
			}
			//保存按钮
			if (sender.ToString() == "ToolbarButton - btnEditSave") 
			{
				// Toolbar1 is shown at once; if an EditSaveMiss event later reaches Page_Load, the
				// edit toolbar is restored.
				this.Toolbar1.Visible = true;
				this.ToolbarEdit.Visible = false;
				//Select  Case 改变状态为Edit的保存状态
				Session["Event"]="EditSave";				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].purchaseuntread_main_topEdit");				
			}		
		}

		/// <summary>
		/// Works like ToolbarEdit_ButtonClick, but for a new document: it targets the Add pages and
		/// sends AddSave.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			//取消按钮
			if (sender.ToString() == "ToolbarButton - btnAddCancel") 
			{
				this.Toolbar1.Visible = true;
				this.ToolbarAdd.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) +"\"");				
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx\"");
				}
			}
			//增加行按钮
			if (sender.ToString() == "ToolbarButton - btnAddAddRow") 
			{
				//改变状态为AddRow
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseuntread_main_downAdd");
			}
			//删除行按钮
			if (sender.ToString() == "ToolbarButton - btnAddDelRow") 
			{
				//改变状态为DelRow（DelRow为Add中删除行标志)
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseuntread_main_downAdd");
			}
			//保存按钮
			if (sender.ToString() == "ToolbarButton - btnAddSave") 
			{
				this.Toolbar1.Visible = true;
				this.ToolbarAdd.Visible = false;
				//Select  Case 改变状态为Add的保存状态
				Session["Event"]="AddSave";				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].purchaseuntread_main_topAdd");				
			}
		}

	}
}
