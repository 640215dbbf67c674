/*
 * Shows one meeting's stored details as read-only text. Page_Load fetches the meeting identified
 * by the MeetingNO request value through MeetingData and copies the columns of the first row into
 * matching divs. It runs on every request, including postbacks, and needs MeetingNO to parse as an
 * integer and to match at least one row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting
{
	/// <summary>
	/// Meeting_Details 的摘要说明。
	/// </summary>
	public class Meeting_Details : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl divName;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divSubject;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divStartTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divZhuchi;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divShuji;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divDengji;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divDengjiTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divContent;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divAttendence;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divAddress;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divEndTime;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only Rows[0] is read, so any further rows returned for the same number are ignored.
			System.Data.DataTable thedatatable = MeetingData.GetAllMeetingOriginalInfo(int.Parse(this.Request["MeetingNO"]));
			// InnerText HTML-encodes what it is given, so meeting text that contains markup is
			// shown literally rather than rendered.
			this.divName.InnerText = thedatatable.Rows[0]["会议名称"].ToString();
			// A DBNull subject is shown as an empty string; the clerk and description columns
			// below are handled the same way.
			this.divSubject.InnerText = thedatatable.Rows[0]["会议主题"].Equals(System.DBNull.Value) ? "" : thedatatable.Rows[0]["会议主题"].ToString();
			// Times are formatted by ToString under the server's current culture rather than a
			// fixed pattern.
			this.divStartTime.InnerText = thedatatable.Rows[0]["开始时间"].ToString();
			this.divZhuchi.InnerText = thedatatable.Rows[0]["主持人"].ToString();
			this.divShuji.InnerText = thedatatable.Rows[0]["书记员"].Equals(System.DBNull.Value) ? "" : thedatatable.Rows[0]["书记员"].ToString();
			this.divDengji.InnerText = thedatatable.Rows[0]["登记人"].ToString();
			this.divDengjiTime.InnerText = thedatatable.Rows[0]["登记时间"].ToString();
			this.divContent.InnerText = thedatatable.Rows[0]["会议说明"].Equals(System.DBNull.Value) ? "" : thedatatable.Rows[0]["会议说明"].ToString();
			this.divAttendence.InnerText = thedatatable.Rows[0]["出席人员"].ToString();
			this.divAddress.InnerText = thedatatable.Rows[0]["会议地点"].ToString();
			this.divEndTime.InnerText = thedatatable.Rows[0]["结束时间"].ToString();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
