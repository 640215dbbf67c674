/*
 * Lets the signed-in user file one out-of-office request and later withdraw it. On first load,
 * Page_Load fills the leader list and calls HaveOutRecord, which shows either the entry form or a
 * summary of the existing request. A Session["Event"] of "AppliedOut" runs StartAppliedOut, which
 * validates the form, inserts a type '1' attendance record and a type '3' message to the chosen
 * leader. "ComeBack" runs DeleteAppliedOut. After either event, HaveOutRecord refreshes the view,
 * and the top frame's form is resubmitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Office.assistant
{
	/// <summary>
	/// 工作列表
	/// </summary>
	public class timecard_main_out : System.Web.UI.Page
	{
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected TextBox txtStartTime;
        protected TextBox txtEndTime;
        protected TextBox txtReason;
        protected DropDownList ddlAskLeader;
        protected Label LableShow;
        protected System.Web.UI.WebControls.Label Label4;

        /// <summary>
        /// Only StartAppliedOut uses this connection, opening it before its inserts and closing it
        /// on every path after that point.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Returns true and shows the input controls when the user has no type '1' record.
        /// Otherwise it hides them and shows a sentence built from the first matching row.
        /// </summary>
        private bool HaveOutRecord()
        {
            string szSql = "select 基础信息_员工编号.员工姓名,基础信息_员工编号.用户帐号,协同办公_考勤登记.用户帐号,协同办公_考勤登记.请示领导帐号,协同办公_考勤登记.处理事宜,协同办公_考勤登记.开始日期,协同办公_考勤登记.批示标记,协同办公_考勤登记.外出欲出发时间,协同办公_考勤登记.外出欲归来时间";
            // Doubles any single quote in the account so the value stays inside the quoted SQL
            // literal.
            szSql = szSql + " from 基础信息_员工编号,协同办公_考勤登记 where 协同办公_考勤登记.用户帐号=基础信息_员工编号.用户帐号 and 协同办公_考勤登记.用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "' and 协同办公_考勤登记.考勤登记类型='1'";
            DBZenberia Conn = new DBZenberia();
            Conn.ExecuteSelectCommand(szSql, "协同办公_考勤登记");
            DataTable dt = Conn.theDataSet.Tables["协同办公_考勤登记"];
            if(dt.Rows.Count<1)
            {
                LableShow.Visible = false;
                Label1.Visible = true;
                Label2.Visible = true;
                Label3.Visible = true;
                Label4.Visible = true;
                txtStartTime.Visible = true;
                txtEndTime.Visible = true;
                txtReason.Visible = true;
                ddlAskLeader.Visible = true;
                return true;
            }
            else
            {
                LableShow.Visible = true;
                Label1.Visible = false;
                Label2.Visible = false;
                Label3.Visible = false;
                Label4.Visible = false;
                txtStartTime.Visible = false;
                txtEndTime.Visible = false;
                txtReason.Visible = false;
                ddlAskLeader.Visible = false;
                // The Replace chain maps 批示标记 to text. None of the replacement texts contain the
                // digits 0 to 2, so a later Replace never alters an earlier result; for example,
                // "1" becomes the approved text.
                LableShow.Text = "       今天，" + dt.Rows[0]["员工姓名"].ToString() + "  因  " + dt.Rows[0]["处理事宜"].ToString() + "  由  " + dt.Rows[0]["外出欲出发时间"].ToString() + "  至  " + dt.Rows[0]["外出欲归来时间"].ToString() + "  申请外出，" + dt.Rows[0]["批示标记"].ToString().Replace("0", "领导尚未批示。").Replace("1", "领导批示：已批准。").Replace("2", "领导批示：不批准。");
                return false;
            }
        }

        /// <summary>
        /// Offers as leaders every user whose post has a 角色序号 at least as large as the current
        /// user's. For example, a user at 3 sees users at 3, 4 and above, including themselves.
        /// </summary>
        private void InitddlAskLeader()
        {
            string strSqlTmp;

            DBZenberia Conn = new DBZenberia();
            strSqlTmp = "select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.角色序号,基础信息_用户口令.用户帐号,基础信息_用户口令.岗位编号";
            strSqlTmp = strSqlTmp + " from 基础信息_岗位编号,基础信息_用户口令 ";
            strSqlTmp = strSqlTmp + " where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and  基础信息_用户口令.用户帐号='" + Session ["uid"].ToString().Replace("'", "''") + "'";
            Conn.ExecuteSelectCommand(strSqlTmp, "基础信息_用户口令");
            DataTable tbtemp = Conn.theDataSet.Tables["基础信息_用户口令"];
            // Assumes the current user has a post row with an integer 角色序号. An empty result throws
            // here.
            int ii = (int)tbtemp.Rows[0]["角色序号"];
            strSqlTmp = "select 基础信息_员工编号.员工姓名,基础信息_员工编号.用户帐号,基础信息_岗位编号.岗位编号,基础信息_岗位编号.角色序号,基础信息_用户口令.用户帐号 as 用户编号,基础信息_用户口令.岗位编号";
            strSqlTmp = strSqlTmp + " from 基础信息_岗位编号,基础信息_用户口令,基础信息_员工编号";
            strSqlTmp = strSqlTmp + string.Format(" where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and 基础信息_员工编号.用户帐号=基础信息_用户口令.用户帐号 and 基础信息_岗位编号.角色序号>={0}",ii);
            Conn.ExecuteSelectCommand(strSqlTmp, "协同办公_考勤登记_用户帐号");
            DataTable dt = Conn.theDataSet.Tables["协同办公_考勤登记_用户帐号"];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The list shows names but keeps account values. The account is what gets stored
                // as 请示领导帐号 and as the message receiver.
                ListItem li = new ListItem(dt.Rows[i]["员工姓名"].ToString(), dt.Rows[i]["用户帐号"].ToString());
                ddlAskLeader.Items.Add(li);
            }
        }
        /// <summary>
        /// Every validation failure alerts and returns before the connection is opened, so nothing
        /// is written for invalid input.
        /// </summary>
        private void StartAppliedOut()
        {
            DateTime dateOut;
            if (txtStartTime.Text.Trim() == "")
            {
                JSUtil.Alert(this, "外出起始时间不能为空！");
                return;
            }
            try
            {
                // Success of the parse is the actual check here.
                dateOut = DateTime.Parse(txtStartTime.Text.Trim());
                dateOut.ToShortTimeString();
            }
            catch
            {
                JSUtil.Alert(this, "输入时间格式错误！");
                return;
            }
            if (txtEndTime.Text.Trim() == "")
            {
                JSUtil.Alert(this, "外出截止时间不能为空！");
                return;
            }
            try
            {
                dateOut = DateTime.Parse(txtEndTime.Text.Trim());
                dateOut.ToShortTimeString();
            }
            catch
            {
                JSUtil.Alert(this, "输入时间格式错误！");
                return;
            }
            // Time-only input parses onto today's date, so "09:00" against "17:30" compares as two
            // times on one day. The defaults of equal start and end pass.
            if (DateTime.Parse(txtStartTime.Text.Trim()) > DateTime.Parse(txtEndTime.Text.Trim()))
            {
                JSUtil.Alert(this, "外出起始日期不能大于截止日期！");
                return;
            }
            if(txtReason.Text.Trim() == "")
            {
                JSUtil.Alert(this, "外出原因不能为空！");
                return;
            }
            // The limit applies to the trimmed text, so surrounding spaces do not count.
            if (txtReason.Text.Trim().Length > 100)
            {
                JSUtil.Alert(this, "外出原因长度不能>100！");
                return;
            }
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            sqlConnection1.Open();

            // 开始日期 receives the current moment as the application time and 结束日期 an empty string.
            // 批示标记 '0' marks the request as awaiting a decision. The typed times go to the 外出 time
            // columns as entered.
            cmd.CommandText = "insert into 协同办公_考勤登记(用户帐号,请示领导帐号,处理事宜,开始日期,结束日期,批示标记,外出欲出发时间,外出欲归来时间,考勤登记类型) values(@uid,@leader,@reason,@applyTime,'','0',@startTime,@endTime,'1')";
            cmd.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
            cmd.Parameters.Add(new SqlParameter("@leader", ddlAskLeader.SelectedItem.Value.Trim()));
            cmd.Parameters.Add(new SqlParameter("@reason", txtReason.Text.Trim()));
            cmd.Parameters.Add(new SqlParameter("@applyTime", System.DateTime.Now.ToString()));
            cmd.Parameters.Add(new SqlParameter("@startTime", txtStartTime.Text.Trim()));
            cmd.Parameters.Add(new SqlParameter("@endTime", txtEndTime.Text.Trim()));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                sqlConnection1.Close();

                JSUtil.Alert(this, "保存协同办公_考勤登记记录出错，出错原因为：" + e.Message.ToString());
                return;
            }
            //保存短信息表
            string[] strMessage=new string[2];
            // Parameters must be cleared before reuse. @uid is re-added for the two lookups that
            // build the message.
            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
            cmd.CommandText = "select  员工姓名  from  基础信息_员工编号 where 用户帐号=@uid";
            SqlDataReader MyrTmp = cmd.ExecuteReader();
            if (MyrTmp.Read())
            {
                strMessage[0] = MyrTmp[0].ToString() + "提交外出申请，请批示！";
            }
            MyrTmp.Close();
            // Reads the first type '1' record's 开始日期, normally the application time just inserted,
            // and uses it as the message's send time.
            cmd.CommandText = "select 开始日期 from 协同办公_考勤登记 where 用户帐号=@uid and 考勤登记类型='1'";
            MyrTmp = cmd.ExecuteReader();
            if (MyrTmp.Read())
            {
                strMessage[1] =  MyrTmp[0].ToString();
            }
            MyrTmp.Close();
            cmd.Parameters.Clear();
            // Short message type '3' goes from the user to the selected leader. A missing name or
            // time becomes an empty string.
            cmd.CommandText = "insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values (@sender,@receiver,'3',@content,@sendTime)";
            cmd.Parameters.Add(new SqlParameter("@sender", Session["uid"].ToString()));
            cmd.Parameters.Add(new SqlParameter("@receiver", ddlAskLeader.SelectedItem.Value.Trim()));
            cmd.Parameters.Add(new SqlParameter("@content", strMessage[0] == null ? "" : strMessage[0]));
            cmd.Parameters.Add(new SqlParameter("@sendTime", strMessage[1] == null ? "" : strMessage[1]));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The attendance row inserted above stays in place when this second insert fails.
                sqlConnection1.Close();

                JSUtil.Alert(this, "保存协同办公_短信息表记录出错，出错原因为：" + e.Message.ToString());
                return;
            }

            // Resubmits the top frame's form so it picks up the new state before the connection
            // closes.
            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].timecard_top");
            sqlConnection1.Close();
        }
        private void DeleteAppliedOut()
        {
            DBZenberia Conn = new DBZenberia();
            // Removes every type '1' record of the user, so HaveOutRecord then shows the entry
            // form again.
            string szSqlTmp = "delete from 协同办公_考勤登记 where 协同办公_考勤登记.考勤登记类型='1' and 协同办公_考勤登记.用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "'";

            try
            {
                Conn.ExecuteDeleteCommand(szSqlTmp);
            }
            catch (Exception e)
            {
                JSUtil.Alert(this, "删除协同办公_考勤登记记录出错，出错原因为：" + e.Message.ToString());
                return;
            }
            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].timecard_top");
        }
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!IsPostBack)
            {
                // Both times default to the current short time, which passes the start-before-end
                // check unchanged.
                txtStartTime .Text = System.DateTime.Now.ToShortTimeString();
                txtEndTime.Text = System.DateTime.Now.ToShortTimeString();
                txtStartTime.Style.Add("TEXT-ALIGN", "center");
                txtEndTime.Style.Add("TEXT-ALIGN", "center");
                InitddlAskLeader();
                HaveOutRecord();
            }
            // The event is read on every request, including a first load. Clearing it after
            // handling keeps a refresh from repeating the insert or delete.
            if (Session["Event"] != null)
            {
                switch ( Session["Event"].ToString())
                {
                    case "AppliedOut":
                        StartAppliedOut();
                        HaveOutRecord();
                        Session["Event"] = null;
                        break;
                    case "ComeBack":
                        DeleteAppliedOut();
                        HaveOutRecord();
                        Session["Event"] = null;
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
			// Handlers are wired by InitializeComponent before the base Init runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.ddlAskLeader.SelectedIndexChanged += new System.EventHandler(this.ddlAskLeader_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
		}
        #endregion

        private void ddlAskLeader_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
	}
}
