/*
 * Date picker for the add page's end date. Confirming stores the selected date in the session key
 * "Calendar1" and sends the browser back to plantdate_add_frame.aspx, unless the date is earlier
 * than today. Cancelling goes back without storing anything.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class plantdate_calendar_frame1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Calendar Calendar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{	
			// The date is stored before the check, so a rejected past date is still picked up the
			// next time the add page loads.
			Session.Add("Calendar1",Calendar1.SelectedDate.ToShortDateString());
			if(Calendar1.SelectedDate < System.DateTime.Today)  //日期小于今天
			{
				JSUtil.Alert(this,"所选日期不能小于当前日期!");
				return;
			}
			JSUtil.ExecuteBlock(this,"window.location=\"plantdate_add_frame.aspx\"");
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// Returns to the add page without setting a date.
			JSUtil.ExecuteBlock(this,"window.location=\"plantdate_add_frame.aspx\"");
		}
	}
}
