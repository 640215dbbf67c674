/*
 * Toolbar frame of the tool-number page. On each load it checks the login, reads a dialog size for
 * the current menu, and sets the 增加, 修改 and 删除 buttons from flags that toolid_main leaves in
 * session. Button clicks either open dialogs or put a command into Session["Event"] and submit the
 * main frame, where toolid_main carries it out. On its own load this page also relays pending
 * Delete, Search and Filter events to the main frame. It shares Session["ToolID"],
 * Session["DataGridSelection"] and Session["EventArg"] with toolid_main.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.EquipmentInfo
{
    /// <summary>
    /// toolid_top 的摘要说明。
    /// </summary>
    public class toolid_top : System.Web.UI.Page
    {
        protected Toolbar Toolbar1;
        protected DialogDblMaxMin DialogDblMaxMin1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            else
            {
                if (Session["nMenuNO"] != null)
                {
                    string strDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (strDialogSize != null)
                    {
                        // The size string must have exactly three comma-separated parts. For
                        // example, "800,600,max" gives a maximised dialog with width 800 and
                        // height 600 at left and top -1, and any other form leaves the control's
                        // defaults.
                        string[] arrSize = strDialogSize.Split(',');
                        if (arrSize.GetUpperBound(0) == 2)
                        {
                            if (arrSize[2].ToLower() == "max")
                            {
                                DialogDblMaxMin1.IsDialogMax = true;
                                DialogDblMaxMin1.DialogLeft = -1;
                                DialogDblMaxMin1.DialogTop = -1;
                                // A part that is not a number is ignored, and that dimension keeps
                                // its default.
                                try
                                {
                                    DialogDblMaxMin1.DialogWidth = Int32.Parse(arrSize[0]);
                                }
                                catch { }
                                try
                                {
                                    DialogDblMaxMin1.DialogHeight = Int32.Parse(arrSize[1]);
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            // ClickTree is set by toolid_main when a category opens the page. It enables 增加 once
            // and is removed, so later loads fall through to the selection rules.
            if (Session["ClickTree"] == null)
            {
                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
            }
            else if (Session["ClickTree"].ToString() == "true")
            {
                UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
                Session.Remove("ClickTree");
            }

            // One selected key ("T01") turns both 修改 and 删除 on. Several keys ("T01,T02") leave
            // only 删除 on.
            if (Session["DataGridSelection"] == null)
            {
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
            }
            else
            {
                string[] arrResult = Session["DataGridSelection"].ToString().Split(',');
                if (arrResult.GetUpperBound(0) == 0)
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
                    UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
                }
                else if (arrResult.GetUpperBound(0) > 0)
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                    UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
                }
            }

            // On the first request the toolbar is adjusted for the user and all three buttons are
            // switched off, overriding the settings above.
            if (!this.IsPostBack)
            {
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "369");
                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
            }

            // 是否从其他菜单进入本菜单
            if (Request.QueryString["Event"] != null)
            {
                // The delete confirmation reloads this page with ?Event=Delete. The value is
                // copied into session, and the form action is reset to the plain URL so later
                // posts do not carry the query again.
                Session.Add("Event", Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this, "toolid_top.action=\"toolid_top.aspx\"");
            }

            // Event is only read here; toolid_main clears or replaces it after handling.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    // For Delete only the main frame is submitted; toolid_main deletes the keys in
                    // EventArg and then lists the rows again.
                    case "Delete":
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
                        break;
                    case "Search":
                        // The button becomes 全部 so its next click restores the full list, and
                        // ToolID "" makes that list include every category.
                        ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        theButton.Text = "全部";
                        theButton.ImageUrl = "../../images/all.png";
                        Session["ToolID"] = "";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
                        break;
                    case "Filter":
                        ToolbarButton filterButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        filterButton.Text = "全部";
                        filterButton.ImageUrl = "../../images/all.png";
                        Session["ToolID"] = "";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
                        break;
                }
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Handles toolbar clicks, telling buttons apart by the sender's string form,
        /// "ToolbarButton - " plus the button ID.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                // The search button toggles. While it reads 搜索 it opens the search dialog;
                // otherwise it is reset and a ShowTool event reloads the main frame using the
                // current ToolID, which is "" after a search.
                if (theButton.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "toolid_search_dialog.aspx",240,105, "toolid_top");
                }
                else
                {
                    theButton.Text = "搜索";
                    theButton.ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowTool");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                // The filter button toggles the same way between 筛选 and opening
                // toolid_filter_dialog.aspx.
                if (theButton.Text == "筛选")
                {
                    JSUtil.OpenDialog(this, "toolid_filter_dialog.aspx",375,295, "toolid_top");
                }
                else
                {
                    theButton.Text = "筛选";
                    theButton.ImageUrl = "../../images/filter.png";
                    Session.Add("Event", "ShowTool");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnExit")
            {
                // Removing ToolID makes the next first load of toolid_main start from "firstload".
                Session.Remove("ToolID");
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                // The add and edit dialogs are tied to toolid_main as their target, not to this
                // frame.
                JSUtil.OpenDialog(this, "toolid_add_dialog.aspx",265,260, "parent.frames[\"frame_main\"].toolid_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                JSUtil.OpenDialog(this, "toolid_edit_dialog.aspx",265,260, "parent.frames[\"frame_main\"].toolid_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                // 删除 is enabled only while a selection is stored, and the split keys become
                // EventArg for toolid_main's delete.
                string[] KeyWords = Session["DataGridSelection"].ToString().Split(',');
                Session.Add("EventArg", KeyWords);
                // A single key gets the single-record prompt and several keys get the batch
                // prompt; either way, confirming reloads this page with Event=Delete.
                if (KeyWords.GetUpperBound(0) == 0)
                {
                    JSUtil.Confirm(this, "您确认要删除这条记录吗？", "parent.frames[\"frame_top\"].toolid_top", "toolid_top.aspx?Event=Delete");
                }
                else
                {
                    JSUtil.Confirm(this, "您确认要批量删除记录吗？", "parent.frames[\"frame_top\"].toolid_top", "toolid_top.aspx?Event=Delete");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // 先查找有没有本地化的帮助文件，如果没有，则查找系统自带的帮助文件
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\EquipmentInfo\toolid.htm"))
                {
                    // A local help file under the application's help folder takes precedence over
                    // the built-in help.
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/EquipmentInfo/toolid.htm", 250);
                }
                else if (DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/toolid.aspx"))//否则查找系统自带的
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "BaseInfo/EquipmentInfo/toolid.aspx", 250);
                }
                else
                {
                    ZenberiaDataBase db = new ZenberiaDataBase();
                    // When neither help source is found, message 1400 from ZenberiaDataBase is
                    // shown.
                    JSUtil.Alert(this, db.Info(1400));
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnOutput")
            {
                // Output and print run in toolid_main, which holds the grid; this frame only
                // queues the event and submits the main frame.
                Session.Add("Event", "Output");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnPrint")
            {
                Session.Add("Event", "Print");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
            }
        }
    }
}
