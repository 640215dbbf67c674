/*
 * Builds a personal start page for the account held in Session["uid"], with four blocks: current
 * bulletins, mail counts, pending work and today's schedule. Page_Load calls the four builders
 * once, on the first request. Each builder creates its own DBZenberia, runs SQL assembled from
 * strings with user values passed through SqlText, and reads the result from theDataSet by table
 * name. The mail, pending-work and schedule blocks follow one pattern. A menu-permission query
 * decides whether their links open a dialog through OpenDialogEmail or show a no-permission alert.
 * The finished HTML is written straight into Literal and Label controls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.office.assistant
{
    public class ToDayWork : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.TabStrip TabStrip1;
        /// <summary>
        /// The ten bulletinN/bulletinDN label pairs are found by ID through FindControl in
        /// Bulletion_Content, so these IDs must stay exactly "bulletin1".."bulletin10" and
        /// "bulletinD1".."bulletinD10".
        /// </summary>
        protected System.Web.UI.WebControls.Label bulletin1;
        protected System.Web.UI.WebControls.Label bulletinD1;
        protected System.Web.UI.WebControls.Label bulletin2;
        protected System.Web.UI.WebControls.Label bulletinD2;
        protected System.Web.UI.WebControls.Label bulletin3;
        protected System.Web.UI.WebControls.Label bulletinD3;
        protected System.Web.UI.WebControls.Label bulletin4;
        protected System.Web.UI.WebControls.Label bulletinD4;
        protected System.Web.UI.WebControls.Label bulletin5;
        protected System.Web.UI.WebControls.Label bulletinD5;
        protected System.Web.UI.WebControls.Label bulletin6;
        protected System.Web.UI.WebControls.Label bulletinD6;
        protected System.Web.UI.WebControls.Label bulletin7;
        protected System.Web.UI.WebControls.Label bulletinD7;
        protected System.Web.UI.WebControls.Label bulletin8;
        protected System.Web.UI.WebControls.Label bulletinD8;
        protected System.Web.UI.WebControls.Label bulletin9;
        protected System.Web.UI.WebControls.Label bulletinD9;
        protected System.Web.UI.WebControls.Label bulletin10;
        protected System.Web.UI.WebControls.Label bulletinD10;
        protected System.Web.UI.WebControls.Panel Panel1;
        /// <summary>
        /// These Literals receive ready-made table-row markup rather than plain text.
        /// </summary>
        protected System.Web.UI.WebControls.Literal LitEmail;
        protected System.Web.UI.WebControls.Literal LitStayWork;
        protected System.Web.UI.WebControls.Literal LitDayWork;
        protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                // The builders share no state, so their order only sets the order of the queries.
                // Three of them call Session["uid"].ToString(), which throws if the session holds
                // no uid.
                Bulletion_Content();
                Email_Content();
                StayWork();
                DayWork();
            }

        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil, and null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        private void DayWork()
        {
            //日程安排内容
            string strDayWorkList = "";
            // Keeps only the user's entries whose start date, cut to its date part by CONVERT
            // style 102, equals today; today is written in the server's short-date format.
            string strDayWork = "SELECT 日程编号,内容,开始日期,结束日期 FROM 协同办公_日程安排 WHERE (用户帐号 = N'" + SqlText(Session["uid"].ToString()) + "') AND (convert(datetime,CONVERT(nvarchar(10),开始日期,102)) =  '" + DateTime.Now.ToShortDateString() + "')";
            DBZenberia Daywork = new DBZenberia();
            Daywork.ExecuteSelectCommand(strDayWork, "协同办公_日程安排");
            //写权限判断
            strDayWork = "SELECT a.菜单编号,   a.窗口大小 FROM 基础信息_软件菜单 a ,基础信息_用户口令 b,基础信息_岗位菜单 c  where 文件名称 = 'Office/ComManage/DayPlan.aspx' and a.开关 = 1 and  c.菜单编号 = a.菜单编号 and  b.岗位编号 = c.岗位编号 and b.用户帐号 = '" + SqlText(Session["uid"].ToString()) + "'";
            // Looks up whether any of the user's posts (岗位编号) grants the enabled menu for
            // DayPlan.aspx; the first matching row supplies the menu number and window size.
            Daywork.ExecuteSelectCommand(strDayWork, "基础信息_软件菜单");
            DataTable tb_Menu = Daywork.theDataSet.Tables["基础信息_软件菜单"];
            string DayWork_click = "alert(\"你无权使用此菜单！\")";	//无权使用菜单的处理语句

            //菜单权限判断，有权
            if (tb_Menu.Rows.Count > 0)
            {
                string DlgWidth = "0", DlgHight = "0"; //零表示使用自适应（菜单窗口大小配置为自适应时）
                string menu = tb_Menu.Rows[0]["菜单编号"].ToString();
                // 窗口大小 is expected as "MAX" or "width,height". For example, "800,600" yields width
                // 800 and height 600, while "MAX" keeps both at 0. A non-MAX value without a comma
                // makes Split(',')[1] throw.
                if (tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0].ToUpper() != "MAX") //菜单窗口大小配置成具体大小，非自适应
                {
                    DlgWidth = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0];
                    DlgHight = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[1];
                }
                // Builds a call such as
                // OpenDialogEmail("../ComManage/DayPlan.aspx","800","600",12); the menu number is
                // inserted unquoted.
                DayWork_click = "OpenDialogEmail(\"../ComManage/DayPlan.aspx\"," + "\"" + DlgWidth + "\",\"" + DlgHight + "\"," + menu + ")";
            }
            DataTable dt = Daywork.theDataSet.Tables["协同办公_日程安排"];
            // With no entries for today, only the placeholder row is written.
            if (dt.Rows.Count == 0)
            {
                strDayWorkList += "<tr><td><CENTER>无日程安排！<CENTER></td></tr>";
            }
            // Every schedule row gets the same click handler, so each one opens the DayPlan dialog
            // rather than the specific entry.
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                strDayWorkList += "<tr><td  >&nbsp; &nbsp;" + "<a href='#' onclick ='" + DayWork_click + "'>" +
                    HttpUtility.HtmlEncode(dt.Rows[j]["内容"].ToString()) + "</a>&nbsp; &nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["开始日期"].ToString()) + " 至 " + HttpUtility.HtmlEncode(dt.Rows[j]["结束日期"].ToString()) + "</a></td></tr> ";
            }
            LitDayWork.Text = strDayWorkList;
        }

        private void StayWork()
        {
            //待办事宜内容
            string strStayWorkList = "";
            string strStayWork = "";
            //写权限判断
            DBZenberia staywork = new DBZenberia();
            // Same permission lookup as in DayWork, here for the timecard.htm menu.
            strStayWork = "SELECT a.菜单编号,   a.窗口大小 FROM 基础信息_软件菜单 a ,基础信息_用户口令 b,基础信息_岗位菜单 c  where 文件名称 = 'office/assistant/timecard.htm' and a.开关 = 1 and  c.菜单编号 = a.菜单编号 and  b.岗位编号 = c.岗位编号 and b.用户帐号 = '" + SqlText(Session["uid"].ToString()) + "'";
            staywork.ExecuteSelectCommand(strStayWork, "基础信息_软件菜单");
            DataTable tb_Menu = staywork.theDataSet.Tables["基础信息_软件菜单"];
            string StayWork_Menu_click = "alert(\"你无权使用此菜单！\")";	//无权使用菜单的处理语句
            //菜单权限判断，有权
            if (tb_Menu.Rows.Count > 0)
            {
                string DlgWidth = "0", DlgHight = "0"; //零表示使用自适应（菜单窗口大小配置为自适应时）
                string menu = tb_Menu.Rows[0]["菜单编号"].ToString();
                if (tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0].ToUpper() != "MAX") //菜单窗口大小配置成具体大小，非自适应
                {
                    DlgWidth = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0];
                    DlgHight = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[1];
                }

                StayWork_Menu_click = "OpenDialogEmail(\"timecard.htm\"," + "\"" + DlgWidth + "\",\"" + DlgHight + "\"," + menu + ")";
            }
            // Assigned, not appended, so the clock-in/out link is always the first row of this
            // block, with or without permission.
            strStayWorkList = "<tr><td>个人考勤：&nbsp; &nbsp;" + "<a href='#' onclick ='" + StayWork_Menu_click + "'>上下班登记 </a></td></tr> ";
            // Empties the DataSet so that the next lookup, stored under the same table name, is
            // read into a fresh table.
            staywork.theDataSet.Tables.Clear();
            //工作流的菜单权限判断

            strStayWork = "SELECT a.菜单编号,   a.窗口大小 FROM 基础信息_软件菜单 a ,基础信息_用户口令 b,基础信息_岗位菜单 c  where 文件名称 = 'Office/ComManage/flowWork.aspx' and a.开关 = 1 and  c.菜单编号 = a.菜单编号 and  b.岗位编号 = c.岗位编号 and b.用户帐号 = '" + SqlText(Session["uid"].ToString()) + "'";
            staywork.ExecuteSelectCommand(strStayWork, "基础信息_软件菜单");
            tb_Menu = staywork.theDataSet.Tables["基础信息_软件菜单"];
            // The handler is reset to the alert so that a permission granted for timecard.htm does
            // not carry over to flowWork.aspx.
            StayWork_Menu_click = "alert(\"你无权使用此菜单！\")";	//无权使用菜单的处理语句
            //菜单权限判断，有权
            if (tb_Menu.Rows.Count > 0)
            {
                string DlgWidth = "0", DlgHight = "0"; //零表示使用自适应（菜单窗口大小配置为自适应时）
                string menu = tb_Menu.Rows[0]["菜单编号"].ToString();
                if (tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0].ToUpper() != "MAX") //菜单窗口大小配置成具体大小，非自适应
                {
                    DlgWidth = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0];
                    DlgHight = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[1];
                }

                StayWork_Menu_click = "OpenDialogEmail(\"../ComManage/flowWork.aspx\"," + "\"" + DlgWidth + "\",\"" + DlgHight + "\"," + menu + ")";
            }
            // Lists at most 9 workflow steps assigned to the user whose 流程状态 is 未接收 or 已接收, newest
            // 步骤创建时间 first, with each card name (流程卡名) joined in through 流程名称.
            strStayWork = "SELECT top 9  协同办公_工作流卡.流程卡名, 协同办公_流程汇总.文件记录编号 FROM 协同办公_工作流卡 INNER JOIN "
                + "      协同办公_流程汇总 INNER JOIN "
                + "      协同办公_流程步骤 ON "
                + "       协同办公_流程汇总.文件记录编号 = 协同办公_流程步骤.文件记录编号 INNER JOIN "
                + "      协同办公_流程名称 ON "
                + "       协同办公_流程汇总.流程编号 = 协同办公_流程名称.流程编号 ON "
                + "       协同办公_工作流卡.流程卡号 = 协同办公_流程名称.流程卡号 "
                + " WHERE (协同办公_流程步骤.用户帐号 = '" + SqlText(Session["uid"].ToString())
                    + "') AND "
                + " (协同办公_流程步骤.流程状态 = N'未接收' OR 协同办公_流程步骤.流程状态 = N'已接收') ORDER BY 协同办公_流程步骤.步骤创建时间  DESC";
            staywork.ExecuteSelectCommand(strStayWork, "协同办公_工作流卡");
            DataTable dt = staywork.theDataSet.Tables["协同办公_工作流卡"];
            if (dt.Rows.Count == 0)
            {
                strStayWorkList += "<tr><td>&nbsp; &nbsp;没有工作流！</td></tr>";
            }
            // Each row shows "card name -- 文件记录编号", and all rows share the flowWork dialog
            // handler.
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                strStayWorkList += "<tr><td>&nbsp;工作流：&nbsp; &nbsp;" + "<a href='#' onclick ='" + StayWork_Menu_click + "'> " +
                    HttpUtility.HtmlEncode(dt.Rows[j]["流程卡名"].ToString()) + " -- " + HttpUtility.HtmlEncode(dt.Rows[j]["文件记录编号"].ToString()) + "</a></td></tr>";
            }
            LitStayWork.Text = strStayWorkList;
        }
        //Bulletion_Content
        private void Bulletion_Content()
        {
            //公告内容
            string strBulletin = "SELECT TOP 10 公告编号, 主题,  发送日期 FROM 协同办公_公告通知 WHERE  ( 生效日期 <= '" + DateTime.Now.ToShortDateString() + "' or 生效日期 is null)  and ( 失效日期 >= '" + DateTime.Now.ToShortDateString() + "' or 失效日期  is null )   ORDER BY 生效日期 DESC ";
            // The query above keeps bulletins whose 生效日期..失效日期 window contains today, treating a
            // null bound as open, newest 生效日期 first; TOP 10 matches the ten label pairs.
            DBZenberia bulletin = new DBZenberia();
            bulletin.ExecuteSelectCommand(strBulletin, "协同办公_公告通知");
            DataTable dt = bulletin.theDataSet.Tables["协同办公_公告通知"];
            Label lb;
            Label lb2;
            // Every pair is reset on each load. For example, with 3 rows, pairs 1–3 show bulletins
            // and pairs 4–10 show &nbsp;. A missing label ID makes FindControl return null, and
            // setting Text then throws.
            for (int i = 1; i <= 10; i++)
            {
                lb = (Label)Page.FindControl("bulletin" + i.ToString());
                lb2 = (Label)Page.FindControl("bulletinD" + i.ToString());
                lb.Text = "&nbsp;";
                lb2.Text = "&nbsp;";
                // Label 1 carries the no-bulletin text by default, and the next block overwrites
                // it whenever at least one row exists.
                if (i == 1)
                {
                    lb.Text = "没有公告通知！";
                }
                if (i <= dt.Rows.Count)
                {
                    // The bulletin number is URL-encoded for the query string and then
                    // HTML-encoded because it sits inside an attribute; the subject is
                    // HTML-encoded as link text.
                    lb.Text = "<a href='#'  onclick = 'OpenDialog(\"../document/proclaim_main_content.aspx?content_ID=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(dt.Rows[i - 1]["公告编号"].ToString())) + " \",350,300)'>" + HttpUtility.HtmlEncode(dt.Rows[i - 1]["主题"].ToString()) + "</a>";
                    // Keeps only the text before the first space of 发送日期, which drops the time
                    // part of the date string.
                    lb2.Text = HttpUtility.HtmlEncode(dt.Rows[i - 1]["发送日期"].ToString().Split(' ')[0]);
                }
            }
        }
        private void Email_Content()
        {
            //邮件内容
            string strEmail = "";
            //新邮件（收件箱），邮件（收件箱），邮件（发件箱）
            string strtmp =
            string.Format("select count(1)  from  协同办公_内部邮件 where  协同办公_内部邮件.收信人 ='{0}' and   协同办公_内部邮件.删除标记=0 union all select count(1)  from  协同办公_内部邮件 where  协同办公_内部邮件.收信人 ='{0}' and  阅读标记 = 0 and   协同办公_内部邮件.删除标记=0 union all select count(1)    FROM     协同办公_内部邮件 WHERE       协同办公_内部邮件.删除标记=0 AND  协同办公_内部邮件.发送标记=0 AND  ( 协同办公_内部邮件.发信人 ='{0}')",
        SqlText(Session["uid"].ToString()));
            DBZenberia email = new DBZenberia();
            // UNION ALL returns three single-count rows. Row 0 counts undeleted mail where the
            // user is 收信人, row 1 counts those of them with 阅读标记 = 0, and row 2 counts undeleted
            // mail from the user with 发送标记 = 0.
            email.ExecuteSelectCommand(strtmp, "协同办公_内部邮件");
            //写权限判断
            strtmp = "SELECT a.菜单编号,   a.窗口大小 FROM 基础信息_软件菜单 a ,基础信息_用户口令 b,基础信息_岗位菜单 c  where 文件名称 = 'Office/Communion/email.aspx' and a.开关 = 1 and  c.菜单编号 = a.菜单编号 and  b.岗位编号 = c.岗位编号 and b.用户帐号 = '" + SqlText(Session["uid"].ToString()) + "'";
            email.ExecuteSelectCommand(strtmp, "基础信息_软件菜单");
            DataTable tb_Menu = email.theDataSet.Tables["基础信息_软件菜单"];
            string Email_Menu_click = "alert(\"你无权使用此菜单！\")";	//无权使用菜单的处理语句

            //菜单权限判断，有权
            if (tb_Menu.Rows.Count > 0)
            {
                string DlgWidth = "0", DlgHight = "0"; //零表示使用自适应（菜单窗口大小配置为自适应时）
                string menu = tb_Menu.Rows[0]["菜单编号"].ToString();
                if (tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0].ToUpper() != "MAX") //菜单窗口大小配置成具体大小，非自适应
                {
                    DlgWidth = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[0];
                    DlgHight = tb_Menu.Rows[0]["窗口大小"].ToString().Split(',')[1];
                }
                Email_Menu_click = "OpenDialogEmail(\"../Communion/email.aspx\"," + "\"" + DlgWidth + "\",\"" + DlgHight + "\"," + menu + ")";
            }

            // Rows are read by position 0, 1 and 2, matching the order of the three SELECTs; both
            // links use the same email.aspx handler.
            DataTable dt = email.theDataSet.Tables["协同办公_内部邮件"];
            strEmail = "<tr><td><a href='#' onclick ='" + Email_Menu_click + "'> 收件箱 </a></td> <td> " + dt.Rows[0][0].ToString()
                + "  封邮件，" + dt.Rows[1][0].ToString() + " 封新邮件</td></tr> ";
            strEmail += "<tr> <td> <a href='#' onclick ='" + Email_Menu_click + "'> 发件箱 </a> </td> <td> " + dt.Rows[2][0].ToString() + " 封邮件 </td><tr>";
            LitEmail.Text = strEmail;
        }



        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            // Calling base.OnInit after InitializeComponent ensures that Page_Load is subscribed
            // before Load fires.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
