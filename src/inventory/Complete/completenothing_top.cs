/*
 * Runs the toolbar frame of a frameset that lists, edits, adds and deletes inventory documents
 * with business code '7101', and drives the left list frame and the two main frames through
 * emitted script. Page_Load copies the selected document number from the query string into
 * ViewState and enables or disables edit and delete from it. It then acts on an event name kept in
 * Session["Event"], which this page's button handlers also set. Only one of Toolbar1, ToolbarAdd
 * and ToolbarEdit is shown at a time; the add and edit toolbars replace Toolbar1 while a document
 * is being entered and pass their row and save actions to the main frames' forms.
 */
namespace brametra.inventory.Complete
{
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;


/// <summary>
///完成品入库单菜单
/// </summary>
public class completenothing_top : System.Web.UI.Page
{

	#region Web 窗体设计器生成的代码
	
		

    private void Page_Load(object sender, System.EventArgs e)
    {
        // A request without a non-empty user id in session is sent to the login page, and
        // Response.End stops the rest of Page_Load from running.
        if (Session["uid"] == null || Session["uid"].ToString() == "")
        {
            Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
            Response.End();
        }
        // A SelectionNumber in the query string means the list selected or cleared a document, so
        // the page returns to the main toolbar and keeps the number in ViewState, where it
        // survives this page's own postbacks.
        if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
        {
            //初始化toolbar
            Toolbar1.Visible = true;
            ToolbarAdd.Visible = false;
            ToolbarEdit.Visible = false;

            //保存查询条件

            ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
            // The value "{*null*}" means no selection; clearing ViewState here leaves edit and
            // delete disabled below.
            if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
            {
                ViewState["SelectionNumber"] = null;
            }
            // Resets this frame's form action to the bare page address, so the next postback
            // carries neither the SelectionNumber nor the Event query string again.
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completenothing_top.action=\"completenothing_top.aspx\"");

        }

        if (Request.QueryString["Event"] != null)
        {
            // Keeps the query-string event in session so the switch below sees it; the delete
            // confirmation from btnDelete arrives here as Event=Delete.
            Session["Event"] = Request.QueryString["Event"];
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completenothing_top.action=\"completenothing_top.aspx\"");
        }
        // Edit and delete are enabled only while a document number is held in ViewState.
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
            Session["Event"] = Request.QueryString["Event"];
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completenothing_top.action=\"completenothing_top.aspx\"");
        }
        // Session["Event"] persists across requests, so each case that must act only once either
        // clears it or replaces it.
        if (Session["Event"] != null)
        {
            ToolbarButton tbn;
            switch (Session["Event"].ToString())
            {
                // After a search, the search button becomes a "全部" button that restores the full
                // list, and the left frame's form is submitted to refresh the list.
                case "Search":
                    tbn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                    tbn.Text = "全部";
                    tbn.ImageUrl = "../../images/all.png";
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completenothing_left");
                    break;
                case "Filter":
                    tbn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                    tbn.Text = "全部";
                    tbn.ImageUrl = "../../images/all.png";
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completenothing_left");
                    break;
                // AddSaveMiss and EditSaveMiss put the add or edit toolbar back in place of
                // Toolbar1, and the event is cleared so the next load does not switch again.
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
                // Reached after the user confirms the prompt from btnDelete: the document is
                // deleted, ShowAll is recorded and the left list is resubmitted.
                case "Delete":
                    Delete(ViewState["SelectionNumber"].ToString());
                    Session["Event"] = "ShowAll";
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completenothing_left");
                    break;
            }
        }
    }

    /// <summary>
    /// Deletes the detail rows and then the header row of document strID with business code '7101',
    /// only while the header's status is 'OP'. Detail rows go first because their delete tests that
    /// the 'OP' header still exists. Both statements are sent as one command text separated by a
    /// newline, and single quotes in strID are doubled so they stay inside the SQL string literal.
    /// </summary>
    private void Delete(string strID)
    {
        DBZenberia db = new DBZenberia();
        String strDelCommand = "Delete from 仓储库存_业务子表 where  业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "')\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "'";
        try
        {
            db.ExecuteDeleteCommand(strDelCommand);
        }
        catch (Exception ex)
        {
            // A failure is only reported in an alert; the caller continues and still records
            // ShowAll.
            JSUtil.Alert(this, "删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + ex.Message.ToString());
        }
    }


    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
        // The clicked button is recognised by the sender's ToString text, "ToolbarButton - "
        // followed by the button ID, so changing a button ID means changing these strings too.
        if (sender.ToString() == "ToolbarButton - btnExit")
        {
            JSUtil.CloseWindow(this);
        }
        else if (sender.ToString() == "ToolbarButton - btnSearch")
        {
            ToolbarButton tbn;
            tbn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
            // The button text holds the state: "搜索" opens the search dialog, while any other text
            // (the "全部" set after a search) resets the button and asks the list for all documents.
            if (tbn.Text == "搜索")
            {
                JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].completenothing_top");
            }
            else
            {
                tbn.Text = "搜索";
                tbn.ImageUrl = "../../images/search.png";
                Session["Event"] = "ShowAll";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completenothing_left");
            }
        }
        else if (sender.ToString() == "ToolbarButton - btnFilter")
        {
            ToolbarButton tbn;
            tbn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
            if (tbn.Text == "筛选")
            {
                JSUtil.OpenDialog(this, "completenothing_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].completenothing_top");
            }
            else
            {
                tbn.Text = "筛选";
                tbn.ImageUrl = "../../images/search.png";
                Session["Event"] = "ShowAll";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].completenothing_left");
            }
        }
        else if (sender.ToString() == "ToolbarButton - btnAdd")
        {
            // Adding swaps in the add toolbar and loads the blank add pages into both main frames.
            Toolbar1.Visible = false;
            ToolbarAdd.Visible = true;
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completenothing_main_topAdd.aspx\"");
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downAdd.aspx\"");

        }
        else if (sender.ToString() == "ToolbarButton - btnEdit")
        {
            //判断该记录是否已入库
            String strCommand = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
            DBZenberia db = new DBZenberia();
            // Editing is allowed only when a header with status 'OP' and business code '7101'
            // exists for the number; a result above zero from ExecuteSelectCommand counts as
            // found.
            if (db.ExecuteSelectCommand(strCommand, "仓储库存_业务主表") > 0)
            {
                Toolbar1.Visible = false;
                ToolbarEdit.Visible = true;
                // The document number is URL-encoded because it goes into a query string inside a
                // script string literal.
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completenothing_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
            }
            else
            {
                JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
                return;
            }

        }
        else if (sender.ToString() == "ToolbarButton - btnDelete")
        {
            //判断该记录是否已入库
            String strCommand = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
            DBZenberia db = new DBZenberia();
            if (db.ExecuteSelectCommand(strCommand, "仓储库存_业务主表") > 0)
            {
                // The delete is not done here: the confirmation reposts this frame with
                // Event=Delete, which Page_Load handles.
                JSUtil.Confirm(this, "你确定删除此单号吗？", "parent.frames[\"frame_top\"].completenothing_top", "completenothing_top.aspx?Event=Delete");
            }
            else
            {
                JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
                return;
            }

        }
        else if (sender.ToString() == "ToolbarButton - btnHelp")
        {
            //其他系统公用的帮助文件名不能一样
            if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Complete\\completenothing.htm"))
            {
                // The static help page under the application's help folder is used first; without
                // it the help stored for this page key is shown, and if neither exists an alert is
                // shown.
                JSUtil.OpenIEWindowRight(this, "../../help/inventory/Complete/completenothing.htm", 250);
            }
            else if (DBUtil.IsHelpExists("inventory/Complete/completenothing.aspx"))
            {
                JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Complete/completenothing.aspx", 250);
            }
            else
            {
                JSUtil.Alert(this, "帮助不存在！");
            }
        }
    }

    /// <summary>
    /// Row actions and save in edit mode go to the main frames' edit forms through
    /// Session["Event"]; cancel restores Toolbar1 and reloads the show pages for the selected
    /// document, or without a number when none is selected.
    /// </summary>
    private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
    {
        if (sender.ToString() == "ToolbarButton - btnEditCancel")
        {
            Toolbar1.Visible = true;
            ToolbarEdit.Visible = false;
            if (ViewState["SelectionNumber"] != null)
            {
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
            }
            else
            {
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx\"");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx\"");
            }
        }
        else if (sender.ToString() == "ToolbarButton - btnEditDelRow")
        {
            Session["Event"] = "DelRow";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completenothing_main_downEdit");

        }
        else if (sender.ToString() == "ToolbarButton - btnEditAddRow")
        {
            Session["Event"] = "AddRow";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completenothing_main_downEdit");
        }
        else if (sender.ToString() == "ToolbarButton - btnEditSave")
        {
            // Toolbar1 is restored before the save result is known; the edit form in the top main
            // frame is submitted with EditSave recorded.
            Toolbar1.Visible = true;
            ToolbarEdit.Visible = false;
            Session["Event"] = "EditSave";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].completenothing_main_topEdit");
        }



    }

    /// <summary>
    /// Same pattern as the edit toolbar, but aimed at the add pages with the AddRow, DelRow and
    /// AddSave events.
    /// </summary>
    private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
    {
        if (sender.ToString() == "ToolbarButton - btnAddCancel")
        {
            Toolbar1.Visible = true;
            ToolbarAdd.Visible = false;
            if (ViewState["SelectionNumber"] != null)
            {
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
            }
            else
            {
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx\"");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx\"");
            }
        }
        else if (sender.ToString() == "ToolbarButton - btnAddAddRow")
        {
            Session["Event"] = "AddRow";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completenothing_main_downAdd");
        }
        else if (sender.ToString() == "ToolbarButton - btnAddDelRow")
        {
            Session["Event"] = "DelRow";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completenothing_main_downAdd");
        }
        else if (sender.ToString() == "ToolbarButton - btnAddSave")
        {
            Toolbar1.Visible = true;
            ToolbarAdd.Visible = false;
            Session["Event"] = "AddSave";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].completenothing_main_topAdd");
        }



    }

	/// <summary>
	/// InitializeComponent wires the button and Load handlers before base.OnInit, so they are
	/// attached before the Load stage.
	/// </summary>
	protected override void OnInit(EventArgs e)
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

    protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
    protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
    /// <summary>
    /// Main toolbar, shown when no document is being added or edited; ToolbarAdd and ToolbarEdit
    /// take its place during those modes.
    /// </summary>
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

   
}
}
