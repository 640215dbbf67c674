/*
 * Runs the top toolbar frame of the help-file list. The rows selected in the main frame are kept
 * in Session["DataGridSelection"], and the toolbar is adjusted to match them. Commands are passed
 * on through Session["Event"] and a client-side submit of the main frame's sys_help_main form.
 * Deleting takes a round trip: the Delete button stores the selection in Session["EventArg"] and
 * asks for confirmation. The confirmation reloads this page with ?Event=Delete, and Page_Load then
 * removes the rows and switches the event to ShowAll.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;


namespace brametra.BaseInfo.UserManage
{
    public class sys_help_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

        // 删除帮助文件记录
        private void Delete(String[] KeyWords)
        {
            // One open connection covers the whole loop. An empty array has upper bound -1, so the
            // loop is skipped and the connection is only opened and closed.
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            this.sqlConnection1.Open();
            for (int i = 0; i <= KeyWords.GetUpperBound(0); i++)
            {
                command.CommandText = "delete from 系统数据_帮助文件 where 文件名称=@FileName";
                // The same command is reused for every name, so the parameters are cleared first;
                // otherwise the second name would add a duplicate @FileName.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@FileName", KeyWords[i]);
                try
                {
                    // The affected-row count is not checked, so the log line is written even when
                    // no row had that name.
                    command.ExecuteNonQuery();
                    DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 8, null, "帮助文件删除成功！");
                }
                catch (Exception ex)
                {
                    // A failure in the delete or the log call only raises an alert with the
                    // exception text, and the loop goes on with the next name.
                    JSUtil.Alert(this, "删除帮助文件" + KeyWords[i] + "出错！" + ex.Message.ToString());
                }
            }
            this.sqlConnection1.Close();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!IsPostBack)
            {
                // 根据用户权限调整工具栏
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "8");

                // Clearing the selection on first load means the first render always takes the
                // null branch below: Edit and Delete are disabled and the Copy button is shown as
                // Add.
                Session["DataGridSelection"] = null;

                if (Session["nMenuNO"] != null)
                {
                    String sSize;
                    // Example: "800,600,max" splits into three parts whose third is "max" in any
                    // letter case, so the dialog is maximized at 800 by 600. Any other shape, such
                    // as "800,600", leaves the control untouched.
                    sSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (sSize != null)
                    {
                        String[] s;
                        s = sSize.Split(',');
                        if ((s.GetUpperBound(0) == 2) && (s[2].ToLower() == "max"))
                        {
                            DialogDblMaxMin1.IsDialogMax = true;
                            //调用窗口的位置
                            DialogDblMaxMin1.DialogLeft = -1;
                            DialogDblMaxMin1.DialogTop = -1;


                            //调用窗口的大小（像素）
                            try
                            {
                                // A non-numeric width or height is swallowed by the empty catch,
                                // and that dimension keeps its previous value.
                                DialogDblMaxMin1.DialogWidth = Convert.ToInt32(s[0]);
                            }
                            catch
                            {
                            }
                            try
                            {
                                DialogDblMaxMin1.DialogHeight = Convert.ToInt32(s[1]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            if (Session["DataGridSelection"] == null)
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
                UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
            }
            else
            {
                String[] KeyWordsArray;
                KeyWordsArray = (String[])Session["DataGridSelection"];

                // An upper bound of 0 means exactly one row: Edit and Delete are enabled and Add
                // turns into Copy. Two or more rows disable Edit, keep Delete and restore Add. An
                // empty array matches neither branch and leaves the toolbar as it was.
                if (KeyWordsArray.GetUpperBound(0) == 0)
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                    UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
                    UIUtil.ChangeToolbarButtonImage(Toolbar1, "复制", "..\\..\\images\\copy.png");
                }
                else if (KeyWordsArray.GetUpperBound(0) > 0)
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                    UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
                    UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
                }
            }

            if (Request.QueryString["Event"] != null)
            {
                // The event moves from the query string into the session. The form's action is
                // reset to the bare page address so that the next postback does not carry ?Event=
                // again.
                Session.Add("Event", Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this, "sys_help_top.action=\"sys_help_top.aspx\"");
            }


            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        {
                            ToolbarButton tb;
                            // Relabelling the button 全部 (All) marks a search as active, so its
                            // next click takes the reset branch in Toolbar1_ButtonClick instead of
                            // opening the dialog.
                            tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                            if (tb == null)
                            {
                                return;
                            }
                            ((ToolbarLabel)tb).Text = "全部";
                            ((ToolbarLabel)tb).ImageUrl = "../../images/all.png";

                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
                            break;
                        }
                    case "Filter":
                        {
                            ToolbarButton tb;
                            tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                            ((ToolbarLabel)tb).Text = "全部";
                            ((ToolbarLabel)tb).ImageUrl = "../../images/all.png";

                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
                            break;
                        }
                    case "Delete":
                        {
                            // EventArg holds the array that the Delete button stored before the
                            // confirmation. Afterwards the event becomes ShowAll before the main
                            // frame is submitted.
                            Delete((String[])Session["EventArg"]);
                            Session["Event"] = "ShowAll";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

        }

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
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
            // the button ID. A text that matches none of these branches does nothing.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton tb;
                tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if (tb == null)
                {
                    return;
                }
                // The label text holds the toggle state. 搜索 (Search) opens the dialog aimed at
                // this frame. Any other text resets the label and submits the main frame with
                // ShowAll. Filter below works the same way with 筛选.
                if (((ToolbarLabel)tb).Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "sys_user_search_dialog.aspx", 240, 180, "sys_help_top");
                }
                else
                {
                    ((ToolbarLabel)tb).Text = "搜索";
                    ((ToolbarLabel)tb).ImageUrl = "../../images/search.png";

                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton tb;
                tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                if (tb == null)
                {
                    return;
                }
                if (((ToolbarLabel)tb).Text == "筛选")
                {
                    JSUtil.OpenDialog(this, "sys_help_filter_dialog.aspx", 390, 300, "sys_help_top");
                }
                else
                {
                    ((ToolbarLabel)tb).Text = "筛选";
                    ((ToolbarLabel)tb).ImageUrl = "../../images/filter.png";

                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                // The Add and Edit dialogs get the main frame's form as their last argument, while
                // the search and filter dialogs get this frame's form.
                JSUtil.OpenDialog(this, "sys_help_add_dialog.aspx", 640, 480, "parent.frames[\"frame_main\"].sys_help_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                JSUtil.OpenDialog(this, "sys_help_edit_dialog.aspx", 640, 480, "parent.frames[\"frame_main\"].sys_help_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                String[] KeyWordsArray;
                KeyWordsArray = (String[])Session["DataGridSelection"];
                Session.Add("EventArg", KeyWordsArray);
                // One selected row gets the Info(1021) prompt and several rows get Info(1022).
                // Both confirmations point this frame at ?Event=Delete, which Page_Load turns into
                // the delete.
                if (KeyWordsArray.GetUpperBound(0) == 0)
                {
                    JSUtil.Confirm(this, hexiedb.Info(1021), "parent.frames[\"frame_top\"].sys_help_top", "sys_help_top.aspx?Event=Delete");
                }
                else
                {
                    JSUtil.Confirm(this, hexiedb.Info(1022), "parent.frames[\"frame_top\"].sys_help_top", "sys_help_top.aspx?Event=Delete");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnSetup")
            {
                JSUtil.OpenDialog(this, "sys_user_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_main\"].sys_help_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnOutput")
            {
                Session.Add("Event", "Output");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnPrint")
            {
                Session.Add("Event", "Print");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_help_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // The help lookup tries a static htm under the application's help folder first,
                // then a database entry shown through CommonPage/Help.aspx. The Info(1400) alert
                // appears only when both are missing.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\UserManage\\sys_help.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/UserManage/sys_help.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("BaseInfo/UserManage/sys_help.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/UserManage/sys_help.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase db = new ZenberiaDataBase();
                        JSUtil.Alert(this, db.Info(1400));
                    }
                }
            }
        }
    }
}
