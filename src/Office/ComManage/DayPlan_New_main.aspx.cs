/*
 * Handles a new day-plan entry: when the request carries strTop set to btnOk or btnNext, it checks
 * that content was typed and builds start and end timestamps from the session's year, month and
 * day plus four hour and minute lists. It rejects a start after the end, then inserts the entry
 * into the schedule table. If the checkbox is ticked, it also stores the content as a short
 * message to the same user. btnOk then returns a value to the opener and closes the dialog, while
 * btnNext clears the content box so another entry can follow.
 */
namespace brametra.Office.ComManage
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    ///		DayPlan_New_main 的摘要说明。
    /// </summary>
    public class DayPlan_New_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.DropDownList DropDownList3;
		protected System.Web.UI.WebControls.DropDownList DropDownList4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox WorkSyntax;
		protected System.Web.UI.WebControls.TextBox StartTime;
		protected System.Web.UI.WebControls.TextBox EndTime;
		protected System.Web.UI.WebControls.DropDownList DropDownList5;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;

		/// <summary>
		/// One connection per page instance; DealwithEvent is the only method that opens and closes
		/// it.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// The selected index is the current hour or minute itself, so these lists must
				// hold 0–23 and 0–59 in order; at 14:05 the hour lists select index 14 and the
				// minute lists index 5.
				DropDownList1.SelectedIndex = int.Parse(DateTime.Now.Hour.ToString());
				DropDownList2.SelectedIndex = int.Parse(DateTime.Now.Minute.ToString());
				DropDownList3.SelectedIndex = int.Parse(DateTime.Now.Hour.ToString());
				DropDownList4.SelectedIndex = int.Parse(DateTime.Now.Minute.ToString());
				WorkSyntax.Text="";
				CheckBox1.Checked=true;
			}

			// The action comes from the query string that the toolbar frame sets before posting
			// this form; on the first GET none is present and only the defaults above apply.
			if ( Request.QueryString["strTop"] != null && Request.QueryString["strTop"].ToString().Trim() == "btnOk" )
			{
				if (WorkSyntax.Text=="")
				{
					JSUtil.Alert(this,"请输入事务内容");
					return;
				}

				// UniteDate must run first because it writes the StartTime and EndTime boxes
				// compared next.
				UniteDate();
				// A plain string comparison; both strings share the date prefix built in
				// UniteDate, so the hour and minute text decides the order.
				if (StartTime.Text.ToString().CompareTo(EndTime.Text.ToString())>0)
				{
					JSUtil.Alert(this,"开始时间不能大于结束时间");
					return;
				}

				DealwithEvent();
				if (CheckBox1.Checked)
					DealwithMessage();
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
			}

			if ( Request.QueryString["strTop"] != null && Request.QueryString["strTop"].ToString().Trim() == "btnNext" )
			{
				if (WorkSyntax.Text=="")
				{
					JSUtil.Alert(this,"请输入事务内容");
					return;
				}
				
				UniteDate();
				if (StartTime.Text.ToString().CompareTo(EndTime.Text.ToString())>0)
				{
					JSUtil.Alert(this,"开始时间不能大于结束时间");
					return;
				}

				DealwithEvent();
				if (CheckBox1.Checked)
					DealwithMessage();
				// Only the content is cleared, so the chosen times, type and checkbox carry over
				// to the next entry.
				WorkSyntax.Text="";

			}
		}

		private void UniteDate()
		{
			// If any date part is missing from session, both boxes keep their posted text.
			if (Session["YearID"]==null || Session["MonthID"]==null || Session["TxtDayID"]==null)
				return;
			// Uses the text of the selected items, so hour item 09 and minute item 30 give
			// year-month-day followed by 09:30.
			StartTime.Text =Session["YearID"].ToString()+"-"+
							Session["MonthID"].ToString()+"-"+
							Session["TxtDayID"].ToString()+" "+
							DropDownList1.Items[DropDownList1.SelectedIndex].Text+":"+
							DropDownList2.Items[DropDownList2.SelectedIndex].Text;
			EndTime.Text =	Session["YearID"].ToString()+"-"+
							Session["MonthID"].ToString()+"-"+
							Session["TxtDayID"].ToString()+" "+
							DropDownList3.Items[DropDownList3.SelectedIndex].Text+":"+
							DropDownList4.Items[DropDownList4.SelectedIndex].Text;
		}

		private void DealwithMessage()
		{
			// Session uid must be set, or ToString on null throws here.
			string strSender = Session["uid"].ToString();
			string sType	   = "4";
			DBZenberia db = new DBZenberia();
			// Sender and receiver are both the current user and the send time is the entry's start
			// time; single quotes are doubled so the values stay inside the SQL string literals.
			string strSql = @"INSERT INTO  协同办公_短信息表 (发送者,接受者,短信类型,短信内容,发送时间) values ('{0}','{1}','{2}','{3}','{4}')";
			strSql=String.Format(strSql,strSender.Replace("'","''"),strSender.Replace("'","''"),sType,this.WorkSyntax.Text.ToString().Replace("'","''"),this.StartTime.Text.ToString().Replace("'","''"));
			db.ExecuteInsertCommand(strSql);
		}

		private void ClearSession()
		{
			Session["YearID"] = null;
			Session["MonthID"] = null;
		}
		private bool DealwithEvent()
		{
			// Stays empty when the selected type text matches neither listed option.
			string cbValue="";
			SqlCommand	sqlCmd2 = new SqlCommand();
			sqlCmd2.Connection = this.sqlConnection1;

			// Opened before the command runs; both the success and failure paths close it.
			sqlConnection1.Open(); 
			if (DropDownList5.Items[DropDownList5.SelectedIndex].Text=="工作事务")
				cbValue="1";
			else if (DropDownList5.Items[DropDownList5.SelectedIndex].Text=="个人事务")
				cbValue="0";

			sqlCmd2.CommandText = "insert into 协同办公_日程安排(用户帐号,开始日期,结束日期,事务类型,内容) values ";
			sqlCmd2.CommandText += "	(@UserAccount,@StartDate,@EndDate,@EventType,@Content)";
			sqlCmd2.Parameters.Add(new SqlParameter("@UserAccount", Session["uid"].ToString()));
			sqlCmd2.Parameters.Add(new SqlParameter("@StartDate", this.StartTime.Text.ToString()));
			sqlCmd2.Parameters.Add(new SqlParameter("@EndDate", this.EndTime.Text.ToString()));
			sqlCmd2.Parameters.Add(new SqlParameter("@EventType", cbValue));
			sqlCmd2.Parameters.Add(new SqlParameter("@Content", this.WorkSyntax.Text.ToString()));
			// On failure the user sees the database error text and false is returned; success is
			// logged with the user and the client address.
			try
			{
				sqlCmd2.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 310, null, "增加表“协同办公_日程安排”中记录成功！");
			}
			catch (Exception ee)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ee.Message);
				sqlConnection1.Close();
				return false;
			}			

			sqlConnection1.Close();
			return true;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
