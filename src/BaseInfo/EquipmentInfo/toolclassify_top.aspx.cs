/*
 * Top frame holding the toolbar that drives the main classification frame. Toolbar1 holds exit,
 * help, add, edit and delete; add and edit swap in Toolbar2 with save and cancel. Every command is
 * passed on by writing its name into Session["Event"] and submitting the main frame's form. The
 * main frame in turn sets Session["ClickTree"] after a tree click, which this page reads to enable
 * buttons. Deletion goes through a confirm that reloads this page with Event=Delete before the
 * command is forwarded.
 */
namespace brametra.BaseInfo.EquipmentInfo
{
    using System;
    using System.Drawing.Printing;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;
    using brametra.CustomControl;


    /// <summary>
    /// toolclassify_top 的摘要说明。
    /// </summary>
    public class toolclassify_top : System.Web.UI.Page
    {
        /// <summary>
        /// Dialog sizing control, configured from the size stored for the menu in
        /// Session["nMenuNO"].
        /// </summary>
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 取得用户登录信息。

            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            //处理对话框大小
            if (Session["nMenuNO"] != null)
            {
                // The size string is read as "width,height,max". With "800,600,max" the dialog is
                // maximised at 800 by 600; any other third part or number of parts leaves the
                // control's defaults.
                string sDlg = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                if (sDlg != null)
                {
                    string[] arr = sDlg.Split(',');
                    if (arr.GetUpperBound(0) == 2 && arr[2].ToLower() == "max")
                    {
                        DialogDblMaxMin1.IsDialogMax = true;

                        DialogDblMaxMin1.DialogLeft = -1;
                        DialogDblMaxMin1.DialogTop = -1;
                        // A width or height that is not an integer is ignored, and the control
                        // keeps its previous value.
                        try
                        {
                            DialogDblMaxMin1.DialogWidth = int.Parse(arr[0]);
                        }
                        catch
                        {
                        }
                        try
                        {
                            DialogDblMaxMin1.DialogHeight = int.Parse(arr[1]);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // 第一次加载页面。
            if (!IsPostBack)
            {

                // 加载按钮状态。
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "368");

                // Node buttons stay disabled until a node is clicked in the tree.
                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);

                Toolbar1.Visible = true;
                Toolbar2.Visible = false;
            }

            // ClickTree is written by the main frame: "true" after a real node, "rootclick" after
            // the root, where only adding applies. It is cleared once applied so later postbacks
            // keep the state the user left.
            if (Session["ClickTree"] != null)
            {
                if (Session["ClickTree"].ToString() == "true")
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
                    UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
                    UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
                    Session["ClickTree"] = null;

                    Toolbar1.Visible = true;
                    Toolbar2.Visible = false;
                }
                else
                {
                    if (Session["ClickTree"].ToString() == "rootclick")
                    {
                        UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
                        UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                        UIUtil.EnableToolbarButton(Toolbar1, "删除", false);

                        Session["ClickTree"] = null;

                        Toolbar1.Visible = true;
                        Toolbar2.Visible = false;
                    }
                }
            }

            // Arrives from the delete confirmation URL. The event is copied into the session, and
            // the form action is reset to the bare page so the next postback does not carry
            // Event=Delete again.
            if (Request.QueryString["Event"] != null)
            {
                Session.Add("Event", Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this, "toolclassify_top.action=\"toolclassify_top.aspx\"");
            }
            // A Success value of "OK" resets the toolbar to its idle state and is consumed once.
            if (Session["Success"] != null)
            {
                switch (Session["Success"].ToString())
                {
                    case "OK":
                        UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                        UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                        UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
                        Session["Success"] = null;

                        Toolbar1.Visible = true;
                        Toolbar2.Visible = false;
                        break;

                        
                    default:
                        break;
                }
            }
            if (Session["Event"] != null)
            {

                switch (Session["Event"].ToString())
                {
                    // Forwards the confirmed delete to the main frame, whose Delete case passes
                    // the node on to the left frame.
                    case "Delete":
                        {                            
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolclassify_main");
                        }
                        break;
                    default:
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Source of the numbered message texts used for alerts and the delete confirmation.
        /// </summary>
        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();


        /// <summary>
        /// Buttons are told apart by the sender's string form, which contains the button ID; each
        /// branch returns, so only one action runs per click.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help first looks for a static page under the application's help folder, then for
                // a help entry known to the database, and otherwise shows message 1400.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\EquipmentInfo\\toolclassify.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/EquipmentInfo/toolclassify.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/toolclassify.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/toolclassify.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, hexiedb.Info(1400));
                    }
                }
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {

                // Add and edit swap the toolbars so that only save and cancel are available until
                // the main frame has finished.
                Toolbar1.Visible = false;
                Toolbar2.Visible = true;
                Session.Add("Event", "AddTool");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolclassify_main");
                return;
            }


            if (sender.ToString() == "ToolbarButton - btnEdit")
            {

                Toolbar1.Visible = false;
                Toolbar2.Visible = true;
                Session.Add("Event", "EditTool");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolclassify_main");
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                // The delete is not carried out here. The confirm call is given this frame and the
                // URL toolclassify_top.aspx?Event=Delete, which Page_Load picks up to forward the
                // delete.
                JSUtil.Confirm(this, hexiedb.Info(1196), "parent.frames[\"frame_top\"].toolclassify_top", "toolclassify_top.aspx?Event=Delete");
                return;
            }
        }

        /// <summary>
        /// Save keeps Toolbar2 visible so the user can correct rejected input and save again;
        /// cancel restores Toolbar1 with the node buttons disabled and tells the main frame to
        /// restore its view.
        /// </summary>
        private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnEditExit")
            {
                Toolbar1.Visible = true;
                Toolbar2.Visible = false;

                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);

                Session.Add("Event", "bar2exit");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolclassify_main");
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnEditSave")
            {
                Session.Add("Event", "SaveNode");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolclassify_main");

                return;
            }
        }

    }




}
