/*
 * Form for submitting a leave request: it fills a leader list, lets the user pick start and end
 * dates through a calendar dialog, validates the entry and saves it. Saving inserts a 协同办公_考勤登记
 * row (类型 '2', 状态 '1', 批示标记 '0') addressed to the chosen leader. It then inserts a 协同办公_短信息表
 * message to that leader, built from the applicant's name. Date picking is a round trip: a hidden
 * field names the wanted date, the dialog opens and the kind is kept in ViewState, and on a later
 * request Session["Date"] is copied into the matching box.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

using System.Xml.Xsl;
using System.Web.Caching;
using CrystalDecisions;


namespace brametra.Office.assistant
{
	public class timecard_leave_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.DropDownList ddlAskLeader;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// 初始化请假领导名称
        /// </summary>
        private void InitddlAskLeader()
        {
            // Looks up the user's 角色序号 through their post, then lists every employee whose post
            // has a 角色序号 at least that high. A user at 3 therefore sees people at 3, 4 and above,
            // themselves included.
            string strSql;
            DBZenberia zz = new DBZenberia();

            strSql = "select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.角色序号,基础信息_用户口令.用户帐号,基础信息_用户口令.岗位编号";
            strSql += " from 基础信息_岗位编号,基础信息_用户口令 ";
            // Single quotes in the user id are doubled, so a'b becomes a''b inside the literal.
            strSql += " where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and  基础信息_用户口令.用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "'";
            zz.ExecuteSelectCommand(strSql, "基础信息_用户口令");
            System.Data.DataTable thetable = zz.theDataSet.Tables["基础信息_用户口令"];
            // Needs at least one matching row holding an int; with no row, Rows[0] throws.
            int UserType = (int)thetable.Rows[0]["角色序号"];
            strSql = "select 基础信息_员工编号.员工姓名,基础信息_员工编号.用户帐号,基础信息_岗位编号.岗位编号,基础信息_岗位编号.角色序号,基础信息_用户口令.用户帐号 as 用户编号,基础信息_用户口令.岗位编号";
            strSql += " from 基础信息_岗位编号,基础信息_用户口令,基础信息_员工编号";
            strSql += string.Format(" where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and 基础信息_员工编号.用户帐号=基础信息_用户口令.用户帐号 and 基础信息_岗位编号.角色序号>={0}", UserType);
            // Results are read back from zz.theDataSet under the table name passed to
            // ExecuteSelectCommand.
            zz.ExecuteSelectCommand(strSql, "协同办公_考勤登记_用户帐号");

            //導入主要欄位內容
            System.Data.DataTable table = zz.theDataSet.Tables["协同办公_考勤登记_用户帐号"];
            ListItem Item;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Shows 员工姓名 and carries 用户帐号 as the value, which becomes the @leader parameter on
                // save.
                Item = new ListItem(table.Rows[i]["员工姓名"].ToString(), table.Rows[i]["用户帐号"].ToString());
                ddlAskLeader.Items.Add(Item);
            }
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//初始化
			if(!IsPostBack)
			{
                // Both dates default to today in the server's short date format. The list is
                // filled only on the first request.
                this.txtStartDate.Text = DateTime.Now.ToShortDateString();
                this.txtEndDate.Text = DateTime.Now.ToShortDateString();
                this.txtStartDate.Style.Add("TEXT-ALIGN", "center");
                this.txtEndDate.Style.Add("TEXT-ALIGN", "center");
                // Double-clicking a date box passes the same kind strings that the HiddenCommon
                // switch below handles.
                this.txtStartDate.Attributes.Add("OnDblClick", "return TextBox_OnDblClick('请假起始日期')");
                this.txtEndDate.Attributes.Add("OnDblClick", "return TextBox_OnDblClick('请假结束日期')");

                this.InitddlAskLeader();
			}
			//處理選擇值后的返回內容 
			if(this.ViewState["KindCommon"]!=null && Session["Date"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "请假起始日期":
					    this.txtStartDate.Text=Session["Date"].ToString();
	   					this.ViewState["KindCommon"]=null;
	   					Session["Date"]=null;	
						break;
					case "请假结束日期":
						this.txtEndDate.Text=Session["Date"].ToString();
       					this.ViewState["KindCommon"]=null;
       					Session["Date"]=null;							
						break;
				}
			}
			else
			{
				// First half: a non-empty HiddenCommon naming a date kind opens the calendar
				// dialog and remembers which box the date is for.
				if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
				{
					switch(Request["HiddenCommon"])
					{
						case "请假起始日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"timecard_leave_add");
							this.ViewState["KindCommon"]="请假起始日期";
							break;
						case "请假结束日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"timecard_leave_add");
							this.ViewState["KindCommon"]="请假结束日期";
							break;
					}
				}												
			}
            //處理共通操作內容
            JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].timecard_leave_add.HiddenCommon.value=\"\"");
		}

		#region Web 窗体设计器生成的代码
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
			this.PreRender += new System.EventHandler(this.timecard_leave_add_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() =="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{

				// Checks run in order and stop at the first failure, each one alerting and
				// focusing its field: start date present and parseable, end date the same, start
				// not after end, reason present, reason at most 100 characters.
				if(this.txtStartDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"请假起始日期不能为空，请输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus()\",200)");
					return;
				}
				else
				{
					try
					{
						Convert.ToDateTime(this.txtStartDate.Text.Trim());
					}
					catch
					{
						JSUtil.Alert(this,"请假起始日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus(); document.all.txtStartDate.select() \",200)");
						return;
					}
				}
				if(this.txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"请假结束日期不能为空，请输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
					return;
				}
				else
				{
					try
					{
						Convert.ToDateTime(this.txtEndDate.Text.Trim());
					}
					catch
					{
						JSUtil.Alert(this,"请假结束日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
						return;
					}				
				}
     			if(Convert.ToDateTime(this.txtStartDate.Text.Trim())>Convert.ToDateTime(this.txtEndDate.Text.Trim()))
     			{
					JSUtil.Alert(this,"请假起始日期不能大于请假结束日期，请确认后重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
     				Session["Event"]=null;
     				return;   			
     			}
				if(txtReason.Text.Trim()=="")
				{
					JSUtil.Alert(this,"请假原因不允许为空，请输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtReason.focus()\",200)");
					return;
				}
				// Measured before trimming, unlike the empty check, so surrounding spaces count
				// toward the 100.
				if(txtReason.Text.Length>100)
				{
					JSUtil.Alert(this,"请假原因长度不能>100！");
					return;
				}
				SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection1;
                sqlConnection1.Open();
                // Type '2' is the value the leave query page filters on. The literal flags fix the
                // new row's 状态 and 批示标记.
                cmd.CommandText = "insert into 协同办公_考勤登记(用户帐号,请示领导帐号,处理事宜,开始日期,结束日期,状态,批示标记,考勤登记类型) values(@uid,@leader,@reason,@start,@end,'1','0','2')";
                cmd.Parameters.AddWithValue("@uid", Session["uid"].ToString());
                cmd.Parameters.AddWithValue("@leader", ddlAskLeader.SelectedItem.Value.Trim());
                cmd.Parameters.AddWithValue("@reason", this.txtReason.Text.Trim());
                // Dates are reparsed and stored as short date strings, so any time of day typed in
                // is dropped.
                cmd.Parameters.AddWithValue("@start", DateTime.Parse(this.txtStartDate.Text.Trim()).ToShortDateString());
                cmd.Parameters.AddWithValue("@end", DateTime.Parse(this.txtEndDate.Text.Trim()).ToShortDateString());

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "保存协同办公_考勤登记记录出错，出错原因为：" + ee.Message.ToString());
                    return;
                }
				string s="";
				// Reuses the command with its @uid and @leader parameters, which stay bound for
				// the message insert below.
				cmd.CommandText="select  员工姓名  from  基础信息_员工编号 where 用户帐号=@uid";
				SqlDataReader  dreader;
					dreader = cmd.ExecuteReader();
					if(dreader.Read())
					{
					   // If the user has no employee row, s stays empty and the message is still
					   // inserted with empty content.
					   s =dreader[0].ToString()+"提交请假申请，请批示！";

					}
				dreader.Close();
                cmd.CommandText = "insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values (@uid,@leader,'3',@content,@sendTime)";
                cmd.Parameters.AddWithValue("@content", s);
                cmd.Parameters.AddWithValue("@sendTime", DateTime.Now.ToString());

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    // The leave row inserted above stays saved when this insert fails.
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "保存协同办公_短信息表记录出错，出错原因为：" + ee.Message.ToString());
                    return;
                }

				sqlConnection1.Close();

				// Leaves ShowAll in Session["Event"] for a page that reads it, and returns
				// "SubmitForm" to the window that opened this dialog.
				Session["Event"]="ShowAll"; 
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void timecard_leave_add_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers the hidden field on each render with the value just posted, so the form
			// keeps the field that Page_Load reads.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
        }

    }
}
