/*
 * Shows one notification read-only. On every request, postback or not, it loads the notification
 * by NotifyNO and copies publisher, time, title, content and range into the div elements.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Meeting_notify_Details 的摘要说明。
	/// </summary>
	public class Meeting_notify_Details : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl divDengji;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divDengjiTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divFabu;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divTitle;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divRange;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divContent;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divTime;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Int32.Parse throws on a missing or non-numeric NotifyNO, and Rows[0] assumes the
			// notification exists.
			DataTable dt = MeetingData.GetNotifyOriginalInfo(Int32.Parse(Request["NotifyNO"]));
			// InnerText HTML-encodes the values, so markup in stored text appears as plain text.
			divFabu.InnerText = dt.Rows[0]["发布人"].ToString();
			divTime.InnerText=dt.Rows[0]["发布时间"].ToString();
			divTitle.InnerText=dt.Rows[0]["通知标题"].ToString();
			divContent.InnerText=dt.Rows[0]["通知说明"].ToString();
			divRange.InnerText=dt.Rows[0]["通知范围"].ToString();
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
