/*
 * Top-frame toolbar page for a purchase-document screen whose other frames (frame_left,
 * frame_main_top, frame_main_down) are driven from here by client script. Toolbar1 is used for
 * browsing, and ToolbarAdd or ToolbarEdit replaces it while a document is being added or edited.
 * The left frame passes the selected document number through the SelectionNumber query string, and
 * it is kept in ViewState. Frames signal each other through Session["Event"], which Page_Load
 * dispatches on. A delete is confirmed on the client and comes back as Event=Delete, which runs
 * Delete.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using brametra;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasetext_top 的摘要说明。
	/// </summary>
	public class purchasetext_top : System.Web.UI.Page
	{
		/// <summary>
		/// ToolbarAdd and ToolbarEdit are shown only in add or edit mode; every path that shows one
		/// of them hides Toolbar1, and the reverse.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	   

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Users who are not logged in are redirected, and Response.End stops the rest of the
			// page from running.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// A non-empty SelectionNumber means the left frame has posted here after a row was
			// selected, so the page goes back to the browse toolbar.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				
				this.Toolbar1.Visible = true;
				this.ToolbarAdd.Visible= false;
				this.ToolbarEdit.Visible = false ;

				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				// "{*null*}" means no row is selected; clearing ViewState makes the check below
				// disable the edit and delete buttons.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
					ViewState["SelectionNumber"] = null;

				// Resets the form action to the bare page, so later postbacks from this frame do
				// not resend SelectionNumber or Event.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchasetext_top.action=\"purchasetext_top.aspx\"");

			}
			// An Event in the query string, such as the Event=Delete set by the delete
			// confirmation, is copied into Session so the switch below acts on it.
			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchasetext_top.action=\"purchasetext_top.aspx\"");
			}
			// Edit and delete are enabled only while a document number is held.
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改", true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除", true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改", false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除", false);
			}
			
			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchasetext_top.action=\"purchasetext_top.aspx\"");

			}
			// Session["Event"] may have been set by this page, a dialog or another frame, and
			// stays set until a case below or another page clears it.
			if(Session["Event"] != null )
			{
				switch(Session["Event"].ToString())
				{
					// While a search is active, the search button reads "全部" and acts as a reset
					// (see Toolbar1_ButtonClick), and the left frame's form is submitted so that
					// page can act on the same Session value.
					case "Search":
						ToolbarButton toBtnSearch ;
						toBtnSearch = UIUtil.GetToolbarButtonByID (Toolbar1 , "btnSearch");
						((ToolbarLabel)toBtnSearch).Text = "全部";
						((ToolbarLabel)toBtnSearch).ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].purchasetext_left");
						break; 
					case "Filter":
						ToolbarButton toBtnFilter;
						toBtnFilter = UIUtil.GetToolbarButtonByID (Toolbar1 , "btnFilter");
						((ToolbarLabel)toBtnFilter).Text = "全部";
						((ToolbarLabel)toBtnFilter).ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].purchasetext_left");
						break;
					// Puts the add toolbar back, then clears the event so the next load does not
					// apply it again.
					case "AddSaveMiss":
						this.Toolbar1.Visible = false;
						this.ToolbarAdd.Visible= true;

						Session["Event"] = null;
						break;
					case "EditSaveMiss":
						this.Toolbar1.Visible = false;
						this.ToolbarEdit.Visible= true;

						Session["Event"] = null;
						break;
					// ViewState must hold a SelectionNumber here, since ToString is called on it.
					// After the delete, "ShowAll" and a resubmit make the left frame reload its
					// list.
					case "Delete":
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].purchasetext_left");
						break;

					default:
						break;
				}
			}

		}

		/// <summary>
		/// Runs the quantity update first, because it reads this document's 仓储库存_业务子表 lines, and
		/// those lines are then deleted by sqlDel. Example: two lines against the same order line
		/// with 采购数量 3 and 2 change a 验收数量 of 10 to 5, and a null 验收数量 becomes -5. The exists
		/// clause limits the update to rows that have matching lines.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia dh=new DBZenberia();
			string sqlDel;
			// One batch of two statements that deletes child rows before the master row; the
			// master row is deleted only while 状态 is 'OP'. The document number is read from
			// ViewState, not from strID, so both must name the same document.
			sqlDel="Delete from 仓储库存_业务子表 where  业务编号='6301' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+ "'" +
				"\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='6301' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+ "'";
            try{
				 //本单的验收数量先从收料单的验收数量中减去
				 SqlCommand cmd = new SqlCommand("update 仓储库存_表变数量 set 验收数量=coalesce(验收数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='仓储库存_采购记录' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)", new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
				 // One parameter serves both @p0 references in the statement.
				 cmd.Parameters.Add(new SqlParameter("@p0", strID));
				 cmd.Connection.Open();
				 cmd.ExecuteNonQuery();
				 cmd.Connection.Close();
				 dh.ExecuteDeleteCommand(sqlDel);
			}catch(Exception ex){
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Buttons are told apart by sender.ToString(), which is expected to read "ToolbarButton -
		/// " followed by the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton toBtnSearch ;
				toBtnSearch = UIUtil.GetToolbarButtonByID (Toolbar1 , "btnSearch");

				// The button label doubles as state: "搜索" means no search is active, so the dialog
				// opens; any other label resets the list to show all.
				if(((ToolbarLabel)toBtnSearch).Text == "搜索")
				{
					JSUtil.OpenDialog (this , "search_dialog.aspx" , 280 , 120 , "parent.frames[\"frame_top\"].purchasetext_top");
				}
				else
				{
					((ToolbarLabel)toBtnSearch).Text = "搜索";
					((ToolbarLabel)toBtnSearch).ImageUrl = "../../images/search.png";

					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].purchasetext_left");
				}
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton toBtnFilter;
				toBtnFilter = UIUtil.GetToolbarButtonByID (Toolbar1 , "btnFilter");

				if(((ToolbarLabel)toBtnFilter).Text == "筛选")
				{
					JSUtil.OpenDialog (this , "purchasetext_filter_dialog.aspx" , 385 , 320 , "parent.frames[\"frame_top\"].purchasetext_top");
				}
				else
				{
					((ToolbarLabel)toBtnFilter).Text = "筛选";
					((ToolbarLabel)toBtnFilter).ImageUrl = "../../images/search.png";

					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].purchasetext_left");
				}
			}

			// Switches to add mode and loads the blank add pages into both main frames.
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				this.Toolbar1.Visible = false;
				this.ToolbarAdd.Visible= true;

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downAdd.aspx\"");

			}

            // Edit goes ahead only when ExecuteSelectCommand returns more than zero, meaning an
            // 'OP' master row exists for the selected number.
            if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				//判断主表的仓储库存_业务主表中是否为OP状态,如正确则正常修改，否则，终止此过程。
				string sqlStr;
				sqlStr="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6301' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+"'" ;
				DBZenberia dh=new DBZenberia();
				if(dh.ExecuteSelectCommand(sqlStr,"仓储库存_业务主表")>0)
				{
					this.Toolbar1.Visible = false;
					this.ToolbarEdit.Visible= true;
					// The document number is URL-encoded because it is placed in a query string
					// inside a script string.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topEdit.aspx?strNumber=" +Server.UrlEncode( ViewState["SelectionNumber"].ToString() )  + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");

				}

			}

			// Nothing is deleted here; the confirmation is given this page's URL with
			// Event=Delete, which the "Delete" case in Page_Load handles.
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				//判断主表的仓储库存_业务主表中是否为OP状态,如正确则正常删除，否则，终止此过程。
			

                string sqlStr;
				sqlStr="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='6301' and  单据编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+"'" ;
				DBZenberia dh=new DBZenberia();
				if(dh.ExecuteSelectCommand(sqlStr,"仓储库存_业务主表")>0)
				{
					JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].purchasetext_top","purchasetext_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");

				}
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static file under the application path, then as an
				// entry checked by DBUtil.IsHelpExists, and an alert is shown if neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\inventory\Purchase\purchasetest.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/purchasetest.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Purchase/purchasetest.aspx") == true )
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Purchase/purchasetest.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
				
			}
		}

		/// <summary>
		/// Cancel returns to browse mode and shows the selected document again, or empty show pages
		/// when none is selected.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				this.Toolbar1.Visible = true;
				this.ToolbarEdit.Visible= false;

				if(ViewState["SelectionNumber"] != null)
				{
				    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx\"");
				}
			}

			// Row changes are not made here; the Session event is set and the lower edit frame's
			// form is submitted so that page can act on it.
			if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchasetext_main_downEdit");
			}

			if(sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchasetext_main_downEdit");
			}

			// Toolbar1 comes back at once, before the save result is known; only the
			// "EditSaveMiss" case in Page_Load puts ToolbarEdit back. The save is submitted from
			// the upper edit frame.
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				this.Toolbar1.Visible = true;
				this.ToolbarEdit.Visible= false;
		
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].purchasetext_main_topEdit");

			}
		}

		/// <summary>
		/// Works the same way as ToolbarEdit_ButtonClick, using the add pages and the "AddSave" and
		/// "AddSaveMiss" events.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				this.Toolbar1.Visible = true;
				this.ToolbarAdd.Visible= false;

				if(ViewState["SelectionNumber"] != null)
				{
				    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx\"");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchasetext_main_downAdd");
			}
			if(sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchasetext_main_downAdd");
			}

			if(sender.ToString() == "ToolbarButton - btnAddSave")
			{
				this.Toolbar1.Visible = true;
				this.ToolbarAdd.Visible= false;

				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].purchasetext_main_topAdd");

			}

		}


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The handlers are wired in InitializeComponent before base.OnInit runs, so Page_Load is
		/// attached before the Load event fires.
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
