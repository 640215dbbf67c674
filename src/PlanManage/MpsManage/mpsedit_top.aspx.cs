/*
 * Runs the top frame's toolbar and passes commands to the grid frame. Each button either opens a
 * dialog, or stores a command in Session["Event"] and submits the right frame's form so its
 * Page_Load carries the command out. Page_Load enables the work-order button once the grid has
 * stored mpsMaterID, and accepts an Event from the query string. After a search or filter it
 * relabels that button, so the next click resets the grid to all rows.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage {
        /// <summary>
        /// mpsedit_top 摘要。
        /// </summary>
        public class mpsedit_top : System.Web.UI.Page {

        #region 控件声明
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        #endregion

        private void Page_Load(object sender, System.EventArgs e) {
            Microsoft.Web.UI.WebControls.ToolbarButton tempButton;
            if (Session["mpsMaterID"] != null) {
                 tempButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnBill");
                //进入界面使生产工作单可用,但是图标要改变
                 tempButton.Enabled = true;
                 UIUtil.ChangeToolbarButtonImage(Toolbar1, "工作单", "..\\..\\images\\chalkitup.png");
            
            }
            // An Event from the query string is copied into session, and the form's action is set
            // to the plain page address without that query string.
            if (Request.QueryString["Event"] != null) {
                Session.Add("Event", Request.QueryString["Event"]);         
                //刷新用户菜单条
                JSUtil.ExecuteBlock(this, "mpsedit_top.action=\"mpsedit_top.aspx\"");
            }
            
            if (Session["Event"] != null) {
                //根据Event察看是否改变菜单的图像
                switch (Session["Event"].ToString()) {
                    // The button's Text becomes 全部, which the click handler reads as "search is
                    // active". Submitting the right frame then runs the stored search there; if
                    // the button is not found, both steps are skipped.
                    case "Search":
                         tempButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        if (tempButton==null) {
                           return;
                        }
                        tempButton.Text = "全部";
                        tempButton.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "top.frames[\"edit_right\"].mpsedit_rightnew");

                        break;
                    case "Filter":
                        tempButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        if (tempButton==null) {
                           return;
                        }
                        tempButton.Text = "全部";
                        tempButton.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "top.frames[\"edit_right\"].mpsedit_rightnew");

                        break;
                    default:
                        break;
                }
            }
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Buttons are told apart by sender.ToString(), which gives "ToolbarButton - " followed by
        /// the button's ID.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
            //如按“关闭”按钮
            if (sender.ToString() == "ToolbarButton - btnExit") {
                //关闭本窗口
                JSUtil.CloseWindow(this);

            } else {
                //如按“帮助”按钮
                if (sender.ToString() == "ToolbarButton - btnHelp") {
                    // Uses a static help page under the physical path mapped from /brametra when
                    // it exists. Otherwise it asks DBUtil for a stored help entry and alerts when
                    // there is none.
                    if (System.IO.File.Exists(Server.MapPath(@"\brametra") + "\\help\\PlanManage\\MpsManage\\mpsedit.htm")) {
                        JSUtil.OpenIEWindowRight(this, "../../help/PlanManage/MpsManage/mpsedit.htm", 400);
                    }
                    else {
                        if (DBUtil.IsHelpExists("mpsedit.aspx"))
                            JSUtil.OpenIEWindowRight(this, "../../help.aspx?FileName=mpsedit.aspx", 400, 300);
                        else
                            JSUtil.Alert(this, "帮助不存在！");
                    }
                } else {
                    //如按“工作单”按钮
                    if (sender.ToString() == "ToolbarButton - btnBill") {
                        OpenDialog(this, "mpsbill.aspx",715,450);
                    } else {

                        Microsoft.Web.UI.WebControls.ToolbarButton tempButton;
                        //如按“搜索”按钮
                        if (sender.ToString() == "ToolbarButton - btnSearch") {
                            tempButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                            if (tempButton == null) {
                                return;
                            }
                            // Text 搜索 means no search is active, so the dialog opens. Otherwise
                            // the button is reset and ShowAll makes the grid drop the search view.
                            if (tempButton.Text == "搜索") {
                                JSUtil.OpenDialog(this, "mpsedit_search_dialog.aspx", 240, 180, "mpsedit_top");
                            }
                            else {
                                tempButton.Text = "搜索";
                                tempButton.ImageUrl = "../../images/search.png";
                                Session.Add("Event", "ShowAll");
                                JSUtil.SubmitForm(this, "top.frames[\"edit_right\"].mpsedit_rightnew");
                            }
                        } else {
                            //如按“筛选”按钮
                            if (sender.ToString() == "ToolbarButton - btnFilter") {
                                // ReturnItem falls back to the first toolbar item, so tempButton
                                // is never null here.
                                tempButton = ReturnItem("btnFilter", Toolbar1);
                                if (tempButton.Text == "筛选") {
                                    JSUtil.OpenDialog(this, "mpsedit_filter_dialog.aspx", 380, 310, "mpsedit_top");
                                }
                                else {
                                    tempButton.Text = "筛选";
                                    tempButton.ImageUrl = "../../images/filter.png";
                                    Session.Add("Event", "ShowAll");
                                    JSUtil.SubmitForm(this, "top.frames[\"edit_right\"].mpsedit_rightnew");
                                }
                            } else {
                                //如按“设置”按钮
                                if (sender.ToString() == "ToolbarButton - btnSetup") {
                                    // The setup dialog reports back to the right frame's form,
                                    // because its Save leaves a ShowAll event that only the grid
                                    // page acts on.
                                    JSUtil.OpenDialog(this, "mpsedit_setup_dialog.aspx", 380, 310, "top.frames[\"edit_right\"].mpsedit_rightnew");
                                } else {
                                    //如按“输出”按钮
                                    if (sender.ToString() == "ToolbarButton - btnOutput") {
                                        // Output and Print are carried out by the grid page, which
                                        // holds the grid and its data.
                                        Session.Add("Event", "Output");
                                        JSUtil.SubmitForm(this, "top.frames[\"edit_right\"].mpsedit_rightnew");
                                    } else {
                                        //如按“打印”按钮
                                        if (sender.ToString() == "ToolbarButton - btnPrint") {
                                            Session.Add("Event", "Print");
                                            JSUtil.SubmitForm(this, "top.frames[\"edit_right\"].mpsedit_rightnew");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item whose ID equals st, cast to ToolbarButton. When nothing matches
        /// it returns the first toolbar item instead of null.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st, Microsoft.Web.UI.WebControls.Toolbar bar) {
            for (int i = 0; i < bar.Items.Count; i++) {
                if (bar.Items[i].ID == st) {
                    return (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[i]; ;
                }
            }
            return (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0]; ;
        }

        /// <summary>
        /// Opens URL in a modeless dialog of the given size by registering a startup script. The
        /// script key is the current time text plus the lowest unused suffix from 0 to 9999, so
        /// several calls in one request each register their own script instead of being dropped as
        /// duplicates.
        /// </summary>
        private static void OpenDialog(System.Web.UI.Page page, string URL, int Width, int Height) {
            string extraScript = "<script language=javascript>\n";
            extraScript += ("\twindow.showModelessDialog(\"" + URL + "\",null,\"" + "dialogWidth:" + Width.ToString() + "px;dialogHeight:" + Height.ToString() + "px;help:" + "no;unadorned:yes;resizable:yes;status:no\");\n");
            extraScript += "</script>";
            string strScriptName = DateTime.Now.ToString();
            int i;
            for (i = 0; i < 10000; i++) {
                if (page.IsStartupScriptRegistered(strScriptName + i.ToString()) == false) {
                    break;
                }
            }
            page.RegisterStartupScript(strScriptName + i.ToString(), extraScript);
        }
    }
}
