/*
 * Runs the toolbar frame of the user log screen and also serves as the download endpoint for a
 * log's attached file. When a FileName value is present on the first request, Page_Load streams
 * that file and ends the response. Otherwise the page talks to the main frame (sys_log_main)
 * through session keys. Toolbar clicks either open a dialog or confirmation, or set
 * Session["Event"] and submit the main frame's form. A confirmed delete comes back as
 * ?Event=Delete, which Page_Load copies into Session["Event"]. It then removes the rows whose keys
 * Toolbar1_ButtonClick stored earlier in Session["EventArg"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.UserManage
{
    public class sys_log_top : System.Web.UI.Page
    {
        protected Toolbar Toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
        /// <summary>
        /// Shared by Delete and the download branch, each of which opens and closes it around its
        /// own queries.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

        /// <summary>
        /// Deletes each key in turn with one reused command; a failing key raises an alert and the
        /// loop goes on to the next key. For an array of three keys, GetUpperBound(0) is 2, so i
        /// runs 0, 1, 2.
        /// </summary>
        private void Delete(string[] KeyWords)
        {
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = sqlConnection1;
            sqlConnection1.Open();
            for (int i = 0; i <= KeyWords.GetUpperBound(0); i++)
            {
                sqlCommand1.CommandText = "delete from 基础信息_用户日志 where 顺序编号=@No";
                // The same command object is reused, so the previous @No must be cleared or the
                // next Add would put a second parameter with the same name on the command.
                sqlCommand1.Parameters.Clear();
                sqlCommand1.Parameters.Add("@No", KeyWords[i]);
                try
                {
                    sqlCommand1.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    JSUtil.Alert(this, "删除日志记录" + KeyWords[i] + "出错！" + e.Message);
                }
            }
            // Writes a single log entry for the whole batch after the loop, whether or not some
            // keys raised an alert.
            DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 10, null, "删除用户日志成功！");
            sqlConnection1.Close();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Requests without a logged-in user id are sent to the login page before any toolbar
            // or database work.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            if (!IsPostBack)
            {
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "10");
                // Clearing the selection on first load keeps the delete button disabled until a
                // selection is stored in the session again.
                Session["DataGridSelection"] = null;

                string sMenu_Dialog;
                string[] Menu_Dialog;
                string sFileNo = Request["FileName"];
                // Download branch: the stored name is read with a parameterized query, the
                // response is set up as an attachment with the URL-encoded name, and the bytes are
                // written from a second query.
                if (Request["FileName"] != "" && Request["FileName"] != null)
                {
                    string sFileName = null;
                    SqlCommand sqlcmdFileName = new SqlCommand();
                    sqlcmdFileName.CommandText = "Select 文件名称 from 基础信息_用户日志 where 顺序编号=@FileNo";
                    sqlcmdFileName.Parameters.Add("@FileNo", sFileNo);
                    sqlcmdFileName.Connection = sqlConnection1;
                    sqlConnection1.Open();
                    SqlDataReader sqldrFileName = sqlcmdFileName.ExecuteReader();
                    if (sqldrFileName.Read()) sFileName = sqldrFileName[0].ToString().Trim();
                    sqldrFileName.Close();
                    sqlConnection1.Close();
                    Response.Clear();
                    Response.ContentType = "binary";
                    Response.AddHeader("content-disposition", "attachment; filename=" + Server.UrlEncode(sFileName));

                    // Single quotes in the number are doubled before it is placed inside the SQL
                    // string literal.
                    string sSQLString = "Select 文件内容 from 基础信息_用户日志 where 顺序编号='" + sFileNo.Replace("'", "''") + "'";
                    DBZenberia dbFileContent = new DBZenberia();
                    dbFileContent.ExecuteSelectCommand(sSQLString, "fileContent");
                    Response.BinaryWrite((byte[])dbFileContent.theDataSet.Tables["fileContent"].Rows[0][0]);

                    // Ending the response here keeps the page's own markup from being appended
                    // after the file bytes.
                    Response.End();
                    return;
                }

                if (Session["nMenuNO"] != null)
                {
                    // The menu's dialog size is expected as "width,height,max". For "800,600,max"
                    // the split gives three parts, so the upper bound is 2 and the third part is
                    // "max". The dialog is then maximized with left and top at -1, width 800 and
                    // height 600. A part that is not a number is skipped by its empty catch, and
                    // the control keeps its own value.
                    sMenu_Dialog = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (sMenu_Dialog != null)
                    {
                        Menu_Dialog = sMenu_Dialog.Split(new char[] { ',' });
                        if (Menu_Dialog.GetUpperBound(0) == 2 && Menu_Dialog[2].ToLower() == "max")
                        {
                            DialogDblMaxMin1.IsDialogMax = true;
                            DialogDblMaxMin1.DialogLeft = -1;
                            DialogDblMaxMin1.DialogTop = -1;
                            try { DialogDblMaxMin1.DialogWidth = int.Parse(Menu_Dialog[0]);}
                            catch { }
                            try{DialogDblMaxMin1.DialogHeight = int.Parse(Menu_Dialog[1]);}
                            catch{}
                        }
                    }
                }
            }
            // Runs on every request, postbacks included, so the delete button follows whether a
            // selection is currently stored.
            if (Session["DataGridSelection"] == null)
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
            else
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);

            // The Event value from the query string is moved into the session. The form's action
            // is reset to the bare page URL so that later postbacks are posted without the Event
            // query string.
            if (Request.QueryString["Event"] != null)
            {
                Session.Add("Event", Request.QueryString["Event"]);
                JSUtil.ExecuteBlock((Page)this, "sys_log_top.action=\"sys_log_top.aspx\"");
            }

            // Search and Filter relabel their button "全部" with the all image, which makes the next
            // click in Toolbar1_ButtonClick take the show-all path. Both then submit the main
            // frame's form.
            if (Session["Event"] != null)
            {
                ToolbarButton btn;
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        // Without the button the handler returns and the main frame is not
                        // submitted.
                        if (btn == null) return;
                        ((ToolbarLabel)btn).Text = "全部";
                        ((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
                        break;
                    case "Filter":
                        btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        if (btn == null) return;
                        ((ToolbarLabel)btn).Text = "全部";
                        ((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
                        break;
                    case "Delete":
                        // Uses the keys stored in EventArg by the delete button. The event then
                        // becomes "ShowAll" before the main frame's form is submitted.
                        Delete((string[])Session["EventArg"]);
                        Session["Event"] = "ShowAll";
                        JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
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
            this.Init += new System.EventHandler(this.sys_log_top_Init);
        }
        #endregion

        #region 处理 Toolbar1 的事件
        /// <summary>
        /// Buttons are told apart by sender.ToString(), which has the form "ToolbarButton -
        /// &lt;id&gt;". The exit button is handled before anything else.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            ToolbarButton btn;
            switch (sender.ToString())
            {
                case "ToolbarButton - btnSearch":
                    btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                    if (btn == null) return;
                    // The button label works as a toggle. "搜索" opens the search dialog with this
                    // frame as its target. Any other label means a search is active, so the label
                    // and image are restored and the main frame is asked to show all rows.
                    if (((ToolbarLabel)btn).Text == "搜索")
                    {
                        JSUtil.OpenDialog((Page)this, "sys_user_search_dialog.aspx", 240, 180, "sys_log_top");
                    }
                    else
                    {
                        ((ToolbarLabel)btn).Text = "搜索";
                        ((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
                        Session.Add("Event", "ShowAll");
                        JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
                    }
                    break;
                case "ToolbarButton - btnFilter":
                    btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                    if (btn == null) return;
                    // Same toggle as search, using "筛选" and the filter dialog.
                    if (((ToolbarLabel)btn).Text == "筛选")
                    {
                        JSUtil.OpenDialog((Page)this, "sys_log_filter_dialog.aspx", 390, 300, "sys_log_top");
                    }
                    else
                    {
                        ((ToolbarLabel)btn).Text = "筛选";
                        ((ToolbarLabel)btn).ImageUrl = "../../images/filter.png";
                        Session.Add("Event", "ShowAll");
                        JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
                    }
                    break;
                case "ToolbarButton - btnDelete":
                    // The current grid selection is kept in EventArg until the confirmed reload
                    // handles the Delete event. An array with one key has upper bound 0 and gets
                    // Info(1024); any larger array gets Info(1408). In both cases, confirming
                    // reloads this frame with Event=Delete.
                    string[] KeyWords = (string[])Session["DataGridSelection"];
                    Session.Add("EventArg", KeyWords);
                    if (KeyWords.GetUpperBound(0) == 0)
                        JSUtil.Confirm((Page)this, hexiedb.Info(1024), "parent.frames[\"frame_top\"].sys_log_top", "sys_log_top.aspx?Event=Delete");
                    else
                        JSUtil.Confirm((Page)this, hexiedb.Info(1408), "parent.frames[\"frame_top\"].sys_log_top", "sys_log_top.aspx?Event=Delete");
                    break;
                case "ToolbarButton - btnSetup":
                    // The setup dialog reports back to the main frame rather than to this toolbar.
                    JSUtil.OpenDialog((Page)this, "sys_user_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_main\"].sys_log_main");
                    break;
                case "ToolbarButton - btnOutput":
                    // Output and Print only set the event and submit the main frame's form; this
                    // page does no further work for them.
                    Session.Add("Event", "Output");
                    JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
                    break;
                case "ToolbarButton - btnPrint":
                    Session.Add("Event", "Print");
                    JSUtil.SubmitForm((Page)this, "parent.frames[\"frame_main\"].sys_log_main");
                    break;
                case "ToolbarButton - btnHelp":
                    // A static help file under the application's help folder is preferred. If none
                    // exists, the database-backed help page is used when DBUtil reports an entry.
                    // Otherwise an Info(1400) message is shown.
                    if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\UserManage\\sys_log.htm"))
                    {
                        JSUtil.OpenIEWindowRight((Page)this, Request.ApplicationPath + "/help/BaseInfo/UserManage/sys_log.htm", 250);
                    }
                    else
                    {
                        if (DBUtil.IsHelpExists("BaseInfo/UserManage/sys_log.aspx"))
                        {
                            JSUtil.OpenIEWindowRight((Page)this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/UserManage/sys_log.aspx", 250);
                        }
                        else
                        {
                            JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                        }
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Wired to Init in InitializeComponent and has no body.
        /// </summary>
        private void sys_log_top_Init(object sender, System.EventArgs e)
        {
        }
    }
}
