/*
 * Runs the toolbar frame that sits above the attendance list frame, for four record kinds: out,
 * errand, leave and attend. On arrival, the query-string value "action" picks the record kind. It
 * removes the toolbar items that kind does not use and keeps the kind in TextBox1. The
 * query-string value "Event" enables the approve, reject, delete and cancel-leave buttons
 * according to the session flags Toolbarerrand, Toolbarleave and Toolbarout, and keeps the kind in
 * TextBox2. A pending Session["Event"] of Search or Filter relabels that button and resubmits the
 * matching page in frame_main. Toolbar clicks then forward filter, search and show-all to the page
 * for TextBox1, and approve, reject, delete and cancel-leave to the page for TextBox2.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
    /// <summary>
    /// 处理首页所打开页面的类
    /// </summary>
    public class attend_top : System.Web.UI.Page
    {
        /// <summary>
        /// Receives the whole 协同办公_排班设置 table when ListHead runs.
        /// </summary>
        protected System.Data.DataTable Table = new DataTable();
        protected Toolbar Toolbar1;
        protected string[] strShowFields;
       
        private void Page_Load(object sender, System.EventArgs e)
        {
            // On the first request every action button starts disabled and both kind boxes start
            // empty. On later postbacks the boxes keep their posted text, so the kinds chosen
            // earlier stay in force.
            if (!IsPostBack)
            {
                //功能菜单按钮初始设置为不可用
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
                Session["Selection"] = null;
                TextBox1.Text = "";
                TextBox2.Text = "";
            }
            // Filter and search only make sense once a record kind is known, so they are enabled
            // here. Items are removed by position, so the removals depend on the toolbar's item
            // order.
            if (Request.QueryString["action"] != null)
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
                //外出按钮状态
                if (Request.QueryString["action"].ToString() == "out")
                {
                     //删除功能按钮图标
                    Toolbar1.Items.RemoveAt(4);
                    // Only the fifth item (index 4) is removed for this kind.
                    TextBox1.Text = "out";
                }
                //出差按钮状态
                else if (Request.QueryString["action"].ToString() == "errand")
                {
                    //删除功能按钮图标
                    Toolbar1.Items.RemoveAt(2);
                    // Each RemoveAt shifts the later items down by one. Three removals at index 2
                    // therefore drop the items that started at indexes 2, 3 and 4.
                    Toolbar1.Items.RemoveAt(2);
                    Toolbar1.Items.RemoveAt(2);
                    TextBox1.Text = "errand";
                }
                //请假按钮状态
                else if (Request.QueryString["action"].ToString() == "leave")
                {
                    TextBox1.Text = "leave";
                }
                //考勤按钮状态
                else if (Request.QueryString["action"].ToString() == "attend")
                {
                    //删除功能按钮图标
                    Toolbar1.Items.RemoveAt(2);
                    Toolbar1.Items.RemoveAt(2);
                    Toolbar1.Items.RemoveAt(2);
                    TextBox1.Text = "attend";
                }

                // Emits script that points the form named attend_top back at attend_top.aspx with
                // no query string. Later postbacks then do not re-run the action and Event
                // branches, so items are not removed a second time.
                JSUtil.ExecuteBlock(this, "attend_top.action='attend_top.aspx'");
            }
            //点击每个按钮处理
            if (Request.QueryString["Event"] != null)
            {
                // The session flag compared in each case selects one fixed set of enabled buttons.
                // A flag value not listed leaves the buttons as they were.
                switch (Request.QueryString["Event"].ToString() )
                {
                    //考勤
                    case "attend":
                        // Attendance records only support delete, so only that button is turned
                        // on.
                        UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                        TextBox2.Text = "attend";
                        break;
                    case "errand":
                        //用于判断删除按钮是否可用
                        if (this.Session["Toolbarerrand"].ToString() == "1")
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                        else if (this.Session["Toolbarerrand"].ToString() == "2")
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                        TextBox2.Text = "errand";
                        break;
                    case "leave":
                        // Leave flags: "10" enables approve and reject, "21" enables only
                        // cancel-leave, "23" enables only delete, and "11" disables all four
                        // buttons.
                        if (this.Session["Toolbarleave"].ToString() == "10")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                        }
                        else if(this.Session["Toolbarleave"].ToString()=="21")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);                        }
                        else if(this.Session["Toolbarleave"].ToString()=="23")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", false);
                        }
                        else if (this.Session["Toolbarleave"].ToString() == "11")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                        }
                        // The flag is cleared once read, so each value applies to a single Event
                        // request.
                        Session["Toolbarleave"]=null;
                        TextBox2.Text = "leave";
                        break;
                    case "out":
                        // Out flags: "0" enables approve and reject, "2" enables only delete, and
                        // "1" disables all four buttons.
                        if (this.Session["Toolbarout"].ToString() == "0")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                        }
                        else if (this.Session["Toolbarout"].ToString() == "2")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", false); 
                        }
                        else if (this.Session["Toolbarout"].ToString() == "1")
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoleave", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnNoSanction", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSanction", false); 
                        }
                        Session["Toolbarout"] = null;
                        // TextBox2 is what Toolbar1_ButtonClick reads for approve, reject, delete
                        // and cancel-leave, so it must match the kind whose buttons were just
                        // enabled.
                        TextBox2.Text = "out";
                        break;
                }
                // Same form-action reset as above, so the Event branch runs once per navigation.
                JSUtil.ExecuteBlock(this, "attend_top.action='attend_top.aspx'");
                }
            // Session["Event"] holds the result of a search or filter dialog;
            // dailyQuery_filter_frame, for example, sets it to "Filter" on OK. It is handled on
            // whatever request comes next and then cleared.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {

                    case "Search":
                        // The caption becomes 全部 so that the next click on this button takes the
                        // restore branch in Toolbar1_ButtonClick and shows every record again.
                        ToolbarButton tbbtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        (tbbtn).Text = "全部";
                        (tbbtn).ImageUrl = "../../images/all.png";
                        if (TextBox1.Text.ToString() != null)
                        {
                            if (TextBox1.Text.ToString() == "attend")
                            {
                                // Submits the attend_main_attend form in frame_main with
                                // Event=Search, so the list page applies the search. The three
                                // checks below do the same for the other kinds.
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_attend", "attend_main_attend.aspx?Event=Search");
                            }
                            if (TextBox1.Text.ToString() == "out")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=Search");
                            }
                            if (TextBox1.Text.ToString() == "leave")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=Search");
                            }
                            if (TextBox1.Text.ToString() == "errand")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_errand", "attend_main_errand.aspx?Event=Search");
                            }
                        }
                        break;
                    case "Filter":
                        // Mirrors the Search case for the filter button, using Event=Filter.
                        ToolbarButton tbbtn1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        (tbbtn1).Text = "全部";
                        (tbbtn1).ImageUrl = "../../images/all.png";
                        if (TextBox1.Text.ToString() != null)
                        {
                            if (TextBox1.Text.ToString() == "attend")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_attend", "attend_main_attend.aspx?Event=Filter");
                            }
                            if (TextBox1.Text.ToString() == "out")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=Filter");
                            }
                            if (TextBox1.Text.ToString() == "leave")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=Filter");
                            }
                            if (TextBox1.Text.ToString() == "errand")
                            {
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_errand", "attend_main_errand.aspx?Event=Filter");
                            }
                        }
                        break;

                }
                // Cleared so that a later postback or refresh does not resubmit the same search or
                // filter.
                Session["Event"] = null;
            }
        }
        /// <summary>
        /// TextBox1 holds the record kind from "action" and drives filter, search and show-all.
        /// TextBox2 holds the kind from the last "Event" and drives the approval and delete
        /// actions.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.TextBox TextBox2;

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Handlers are wired before base.OnInit so they are attached before the Load event is
        /// raised.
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
            Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Reads every row of 协同办公_排班设置 through DBZenberia into Table.
        /// </summary>
        private void ListHead()
        {
            string strSql = " select * from 协同办公_排班设置 ";
            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(strSql, "协同办公_排班设置");
            Table = db.theDataSet.Tables["协同办公_排班设置"];
        }



        /// <summary>
        /// Toolbar单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            //筛选
            ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
            // Buttons are told apart by the text "ToolbarButton - " plus the button ID, as
            // returned by sender.ToString(). A renamed button ID must also change here.
            if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                // The caption 筛选 means no filter is active, so the filter dialog opens. Any other
                // caption means a filter is in force, and the click restores the full list.
                if (btn.Text == "筛选")
                {

                    // The three entries are the column captions, the column expressions in the
                    // same order, and the FROM clause with its joins. The captions and expressions
                    // must line up one-to-one; for "out" there are six of each.
                    string[] strfileds = new string[3];
                    if (TextBox1.Text.ToString() != null)
                    {
                        if (TextBox1.Text.ToString() == "out")
                        {
                            strfileds[0] = "部门,姓名,外出原因,外出时间,预计归来时间,申请类型";
                            strfileds[1] = "基础信息_部门编号.部门名称 ,基础信息_员工编号.员工姓名,协同办公_考勤登记.处理事宜,协同办公_考勤登记.外出欲出发时间,协同办公_考勤登记.外出欲归来时间,协同办公_考勤登记.状态";
                            strfileds[2] = "基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 INNER JOIN 协同办公_考勤登记 ON 基础信息_员工编号.用户帐号 = 协同办公_考勤登记.用户帐号 ";
                            Session["strContext"] = strfileds;
                        }
                        else if (TextBox1.Text.ToString() == "leave")
                        {
                            strfileds[0] = "部门,姓名,销假原因,开始日期,结束日期,申请类型";
                            strfileds[1] = "基础信息_部门编号.部门名称,基础信息_员工编号.员工姓名,处理事宜,开始日期,结束日期,协同办公_考勤登记.状态";
                            strfileds[2] = "基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 INNER JOIN 协同办公_考勤登记 ON 基础信息_员工编号.用户帐号 = 协同办公_考勤登记.用户帐号 ";
                            Session["strContext"] = strfileds;
                        }
                        else if (TextBox1.Text.ToString() == "errand")
                        {
                            strfileds[0] = "部门,姓名,出差地点,开始日期,结束日期,状态";
                            strfileds[1] = "基础信息_部门编号.部门名称 ,基础信息_员工编号.员工姓名,处理事宜,开始日期,结束日期,协同办公_考勤登记.状态";
                            strfileds[2] = "基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 INNER JOIN 协同办公_考勤登记 ON 基础信息_员工编号.用户帐号 = 协同办公_考勤登记.用户帐号 ";
                            Session["strContext"] = strfileds;
                        }
                        else if (TextBox1.Text.ToString() == "attend")
                        {
                            // Attendance joins 协同办公_上下班登记 instead of 协同办公_考勤登记, and offers only
                            // department and name.
                            strfileds[0] = "部门,姓名";
                            strfileds[1] = "基础信息_部门编号.部门名称 ,基础信息_员工编号.员工姓名";
                            strfileds[2] = "基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 INNER JOIN 协同办公_上下班登记 ON 基础信息_员工编号.用户帐号 = 协同办公_上下班登记.用户帐号 ";
                            Session["strContext"] = strfileds;
                        }
                    }
                    // Stored again after the branches, so even an unmatched kind leaves a
                    // three-entry array, with null entries, in the session.
                    Session["strContext"] = strfileds;
                    // Opens filter.htm as a 385x320 dialog and passes this frame's attend_top form
                    // as the last argument.
                    JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"frame_top\"].attend_top");
                }
                else
                {
                    // Restores the filter caption and icon, then asks the current kind's list page
                    // for every record with Event=ShowAll.
                    btn.Text = "筛选";
                    btn.ImageUrl = "../../images/filter.png";


                    if (TextBox1.Text.ToString() != null)
                    {
                        if (TextBox1.Text.ToString() == "attend")
                        {
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_attend", "attend_main_attend.aspx?Event=ShowAll");
                        }
                        if (TextBox1.Text.ToString() == "leave")
                        {
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=ShowAll");
                        }
                        if (TextBox1.Text.ToString() == "out")
                        {
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=ShowAll");
                        }
                        if (TextBox1.Text.ToString() == "errand")
                        {
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_errand", "attend_main_errand.aspx?Event=ShowAll");
                        }
                    }
                }
                // Returning here keeps one click from reaching the later button checks.
                return;
            }
            //搜索
            else if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                // btn still refers to the filter button at this point, so the search button is
                // fetched before its caption is read.
                btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if ((btn).Text == "搜索")
                {
                    // The caption 搜索 means no search is active, so search.htm opens as a 320x140
                    // dialog. Any other caption means a search is in force, and the else branch
                    // restores the full list.
                    JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/search.htm", 320, 140, "parent.frames[\"frame_top\"].attend_top");
                }
                else
                {
                    (btn).Text = "搜索";
                    (btn).ImageUrl = "../../images/search.png";

                    if (TextBox1.Text.ToString() == "attend")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_attend", "attend_main_attend.aspx?Event=ShowAll");

                    }
                    if (TextBox1.Text.ToString() == "leave")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=ShowAll");

                    }
                    if (TextBox1.Text.ToString() == "out")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=ShowAll");

                    }
                    if (TextBox1.Text.ToString() == "errand")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_errand", "attend_main_errand.aspx?Event=ShowAll");
                    }
                }
                return;
            }
            //帮助
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in order: first a static page under the application's help
                // folder, then a help entry known to DBUtil. If neither exists, message 1400 from
                // ZenberiaDataBase.Info is shown as an alert.
                if (File.Exists(Server.MapPath(Request.ApplicationPath) + ("\\help\\Office\\ComManage\\attend.htm")))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/Office/ComManage/attend.htm", 250);
                }
                else if(DBUtil.IsHelpExists("Office/ComManage/attend.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=Office/ComManage/attend.aspx",250);
                }
                else
                {
                    ZenberiaDataBase hexiemsg = new ZenberiaDataBase();
                    string strmsg = hexiemsg.Info(1400);                    
                    JSUtil.Alert(this, strmsg);
                }
                return;
            }
            //退出
            else if (sender.ToString() == "ToolbarButton - btnExit")
            {
                // Closes the parent window that holds these frames.
                JSUtil.CloseParent(this);
                return;
            }
            //批准
            if (sender.ToString() == "ToolbarButton - btnSanction")
            {
                // Approval only applies to out and leave records. For any other kind nothing is
                // submitted, but the form action is still reset.
                if (TextBox2.Text != null)
                {
                    if (TextBox2.Text.ToString() == "out")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=Sanction");
                    }
                    else if (TextBox2.Text.ToString() == "leave")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=Sanction");
                    }
                }
                JSUtil.ExecuteBlock(this, "attend_top.action='attend_top.aspx'");
            }
            //不批准
            if (sender.ToString() == "ToolbarButton - btnNoSanction")
            {
                // Rejection is limited to out and leave, the same as approval.
                if (TextBox2.Text != null)
                {
                    if (TextBox2.Text.ToString() == "out")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=NoSanction");
                    }
                    else if (TextBox2.Text.ToString() == "leave")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=NoSanction");
                    }
                }
                JSUtil.ExecuteBlock(this, "attend_top.action='attend_top.aspx'");
            }
            //删除
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                // Delete is forwarded for all four kinds, each to its own list page with
                // Event=delete.
                if (TextBox2.Text != null)
                {
                    if (TextBox2.Text.ToString() == "errand")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_errand", "attend_main_errand.aspx?Event=delete");
                    }
                    else if (TextBox2.Text.ToString() == "leave")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=delete");
                    }
                    else if (TextBox2.Text.ToString() == "attend")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_attend", "attend_main_attend.aspx?Event=delete");
                    }
                    else if (TextBox2.Text.ToString() == "out")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_out", "attend_main_out.aspx?Event=delete");
                    }
                }
                JSUtil.ExecuteBlock(this, "attend_top.action='attend_top.aspx'");
            }
            //销假
            if (sender.ToString() == "ToolbarButton - btnNoleave")
            {
                // Cancel-leave is forwarded only when the last Event was "leave".
                if (TextBox2.Text != null)
                {
                    if (TextBox2.Text.ToString() == "leave")
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].attend_main_leave", "attend_main_leave.aspx?Event=Noleave");
                    }
                }
                JSUtil.ExecuteBlock(this, "attend_top.action='attend_top.aspx'");
            }
        }
    }
}
