/*
 * Runs the top toolbar frame for one kind of stock document, kept in 仓储库存_业务主表 and 仓储库存_业务子表 under
 * 业务编号 '7101'. It switches between three toolbars: Toolbar1 for browsing, ToolbarAdd while a new
 * document is entered and ToolbarEdit while one is edited. Page_Load takes a selected document
 * number and an event name from the query string, keeping the number in ViewState and the event in
 * Session["Event"], and then acts on the event. The click handlers set Session["Event"] and pass a
 * sibling frame's form path to JSUtil, so other frames post back. Only documents still in state
 * 'OP' can be edited or deleted.
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.IO;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.inventory.Adjust;
    /// <summary>
    /// 业务工作栏按钮
    /// </summary>
	public class completeincome_top : System.Web.UI.Page
	{
        /// <summary>
        /// 业务工作栏按钮
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
        /// <summary>
        /// 业务工作栏按钮
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
        /// <summary>
        /// 业务工作栏按钮
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 加载前事件
        /// </summary>
        /// <param name="e"></param>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load is attached to Load before
			// the page reaches its Load stage.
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

        /// <summary>
        /// 加载时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid means no login, so none of the toolbar logic below may run.
			if (Session["uid"] == null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx") ;
				// Response.End ends the request by raising ThreadAbortException, so nothing after
				// the redirect executes.
				Response.End() ; 
			}
            // A non-empty SelectionNumber means a document was picked elsewhere; the browse
            // toolbar is forced visible and the number is held in ViewState, so postbacks from
            // this page still know it.
            if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
            {
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
                ToolbarEdit.Visible = false;
                ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
                // The literal "{*null*}" clears the held selection instead of storing that text,
                // so Edit and Delete are disabled just below.
                if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
                {
                    ViewState["SelectionNumber"] = null;
                }
                // Pointing this frame's form action at the bare page stops later postbacks from
                // resending the query string that caused this load.
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completeincome_top.action=\"completeincome_top.aspx\"");  //把表单页面
            }
            // This runs on every load, postbacks included, so 修改 and 删除 are enabled exactly while
            // a selection is held.
            if (ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
            {
                UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
            }
            if (Request.QueryString["Event"] != null)
            {
                // The event is copied into Session because the switch below, and any later load of
                // this page, read it from there rather than from the query string.
                Session["Event"] = Request.QueryString["Event"];

                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completeincome_top.action=\"completeincome_top.aspx\"");  //把表单页面
            }
            // The event is dispatched from Session, so an event set by a click handler in one
            // request takes effect on the next load.
            if (Session["Event"] != null)
            {
                ToolbarButton tb;
                switch (Session["Event"].ToString())
                {
                    // Search and Filter flip their button to "全部" so that the next click clears
                    // the filter, then submit the left frame's form; the event stays in Session.
                    case "Search":
                        tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        tb.Text = "全部";
                        tb.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeincome_left");
                        break;
                    case "Filter":
                        tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        tb.Text = "全部";
                        tb.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeincome_left");
                        break;
                    // The save-miss events bring back the add or edit toolbar and clear the event,
                    // so it is handled only once.
                    case "AddSaveMiss":
                        Toolbar1.Visible = false;
                        ToolbarAdd.Visible = true;
                        Session["Event"] = null;
                        break;
                    case "EditSaveMiss":
                        Toolbar1.Visible = false;
                        ToolbarEdit.Visible = true;
                        Session["Event"] = null;
                        break;
                    // Delete expects a selection in ViewState; this event is only requested by the
                    // confirm built in the btnDelete branch, after that selection was checked
                    // against the database.
                    case "Delete":
                        Delete(ViewState["SelectionNumber"].ToString());
                        // The event becomes ShowAll before the left frame's form is submitted,
                        // replacing Delete so the deletion is not repeated.
                        Session["Event"] = "ShowAll";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeincome_left");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="strID"></param>
        private void Delete(string strID)
        {
            DBZenberia dbe = new DBZenberia();
            // Doubling single quotes keeps the number inside the SQL literal; for example O'B
            // becomes O''B.
            strID = strID.Replace("'", "''");
            // Two statements in one batch: detail rows go first, and only while an 'OP' header
            // exists, then the 'OP' header itself; in the reverse order the exists test would fail
            // and the detail rows would remain.
            string strClause = "Delete from 仓储库存_业务子表 where  业务编号='7101'  and  单据编号='"+strID+"' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + strID + "')\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + strID + "'";
            try
            {
                dbe.ExecuteDeleteCommand(strClause);
            }
            catch (Exception esc)
            {
                // A failure is only reported in an alert; Page_Load still goes on to set ShowAll
                // and submit the left frame.
                JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + esc.Message.ToString());
            }
        }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by their ToString text, "ToolbarButton - " plus the button
            // id; each test is a separate if and not an else chain.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            // The search button toggles on its text: "搜索" opens the search dialog, and anything
            // else (the "全部" set after a search) resets it and asks for the full list through
            // ShowAll.
            if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if (tb.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].completeincome_top");
                }
                else
                {
                    tb.Text = "搜索";
                    tb.ImageUrl = "../../images/all.png";
                    Session["Event"] = "ShowAll";
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeincome_left");
                }
            }
            // The filter button works the same way, toggling between "筛选", which opens the filter
            // dialog, and a reset to ShowAll.
            if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                if (tb.Text == "筛选")
                {
                    JSUtil.OpenDialog(this, "completeincome_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].completeincome_top");
                }
                else
                {
                    tb.Text = "筛选";
                    tb.ImageUrl = "../../images/all.png";
                    Session["Event"] = "ShowAll";
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completeincome_left");
                }
            }
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                autoNumber an = new autoNumber("8101");
                an.Prefix = "GMN";
                // When PrefixCheck returns true, only the alert about the GMN prefix is shown and
                // the add screens are not opened.
                if (an.PrefixCheck())
                {
                    JSUtil.Alert(this, "此程序运行时会自动生成前缀为GMN的领料单,\n请先建立此预设前缀");
                }
                else
                {
                    // The add toolbar replaces the browse toolbar, and both main frames are sent
                    // to their Add pages.
                    ToolbarAdd.Visible = true;
                    Toolbar1.Visible = false;

                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location='completeincome_main_topAdd.aspx'");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location='completeincome_main_downAdd.aspx'");
            
                }

            }
            if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                // Before editing, the held number is checked again for an 'OP' header under
                // '7101'; quotes are doubled as in Delete.
                string strClause = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
                DBZenberia dbe = new DBZenberia();
                // A positive result from ExecuteSelectCommand is taken to mean the document can
                // still be edited; otherwise the alert says it is already stocked in or missing.
                if (dbe.ExecuteSelectCommand(strClause, "仓储库存_业务主表") > 0)
                {
                    Toolbar1.Visible = false;
                    ToolbarEdit.Visible = true;
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeincome_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeincome_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                }
                else
                {
                    JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
                }
            }
            // Delete runs the same 'OP' check and then shows a confirm whose target URL carries
            // Event=Delete, which Page_Load turns into the actual deletion.
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                string strClause = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
                DBZenberia dbe = new DBZenberia();
                if (dbe.ExecuteSelectCommand(strClause, "仓储库存_业务主表") > 0)
                {
                    JSUtil.Confirm(this, "你确定删除此单号吗？", "parent.frames[\"frame_top\"].completeincome_top", "completeincome_top.aspx?Event=Delete");
                }
                else
                {
                    JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
                }
            }
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked for first as a static file under the application's help folder,
                // then through DBUtil.IsHelpExists, and otherwise an alert says it does not exist.
                if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\recoil\\completeincome.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/inventory/recoil/completeincome.htm", 250);
                }
                else if (DBUtil.IsHelpExists("inventory/recoil/completeincome.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/completeincome.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, "帮助不存在！");
                }
            }
        }
        /// <summary>
        /// 在编辑画面中操作栏按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
        {
            // Cancelling an edit restores the browse toolbar and shows the held document in both
            // main frames, or the Show pages with no number when nothing is selected.
            if (sender.ToString() == "ToolbarButton - btnEditCancel")
            {
                Toolbar1.Visible = true;
                ToolbarEdit.Visible = false;
                if (ViewState["SelectionNumber"] != null)
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                }
                else
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx\"");
                }
            }
            // Row add and row delete only set the event and submit the lower edit frame's form.
            if (sender.ToString() == "ToolbarButton - btnEditDelRow")
            {
                Session["Event"] = "DelRow";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeincome_main_downEdit");
            }
            if (sender.ToString() == "ToolbarButton - btnEditAddRow")
            {
                Session["Event"] = "AddRow";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeincome_main_downEdit");
            }
            // The browse toolbar is restored before the save result is known; the EditSaveMiss
            // case in Page_Load is the path back to ToolbarEdit.
            if (sender.ToString() == "ToolbarButton - btnEditSave")
            {
                Toolbar1.Visible = true;
                ToolbarEdit.Visible = false;
                Session["Event"] = "EditSave";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].completeincome_main_topEdit");
            }
        }
        /// <summary>
        /// 在新增画面中操作事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
        {
            // Cancelling an add mirrors cancelling an edit, returning to the held selection if
            // there is one.
            if (sender.ToString() == "ToolbarButton - btnAddCancel")
            {
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
                if (ViewState["SelectionNumber"] != null)
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                }
                else
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx\"");
                }

            }
            if (sender.ToString() == "ToolbarButton - btnAddAddRow")
            {
                Session["Event"] = "AddRow";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeincome_main_downAdd");
            }
            if (sender.ToString() == "ToolbarButton - btnAddDelRow")
            {
                Session["Event"] = "DelRow";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completeincome_main_downAdd");
            }
            // As with edit save, the toolbar switches back at once, and AddSaveMiss in Page_Load
            // is the route back to ToolbarAdd.
            if (sender.ToString() == "ToolbarButton - btnAddSave")
            {
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
                Session["Event"] = "AddSave";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].completeincome_main_topAdd");
            }

        }
    }
}
