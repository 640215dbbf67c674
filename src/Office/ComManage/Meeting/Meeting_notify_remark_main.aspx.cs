/*
 * Shows the header details of one meeting. On first load it fetches the meeting by MeetingNO and
 * fills the labels from the columns 会议名称 through 登记时间. Later postbacks keep the label text from
 * ViewState without reading the database again.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Meeting_notify_remark_main 的摘要说明。
	/// </summary>
	public class Meeting_notify_remark_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lbeMeetingName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lbeMeetingSubject;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label lbeStartTime;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label lbeEndTime;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label lbeZhuchi;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label lbeShuji;
		protected System.Web.UI.WebControls.Label lbeDengjiTime;
		protected System.Web.UI.WebControls.Label lbeDengji;
		protected System.Web.UI.WebControls.Label Label12;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				// Int32.Parse throws on a missing or non-numeric MeetingNO.
				DataTable dt = MeetingData.GetAllMeetingOriginalInfo(Int32.Parse(Request["MeetingNO"]));
				// A null table leaves every label blank; a non-null one must hold at least one
				// row, because Rows[0] is read without a count check.
				if (dt!=null)
				{
				   
				    this.lbeMeetingName.Text=dt.Rows[0]["会议名称"].ToString();
				    this.lbeMeetingSubject.Text=dt.Rows[0]["会议主题"].ToString();
				    this.lbeStartTime.Text=dt.Rows[0]["开始时间"].ToString();
				    this.lbeEndTime.Text=dt.Rows[0]["结束时间"].ToString();
				    this.lbeZhuchi.Text=dt.Rows[0]["主持人"].ToString();
				    this.lbeShuji.Text=dt.Rows[0]["书记员"].ToString();

				    this.lbeDengji.Text=dt.Rows[0]["登记人"].ToString();
				    this.lbeDengjiTime.Text=dt.Rows[0]["登记时间"].ToString();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Meeting_notify_remark_main_Init);

		}
		#endregion

		private void Meeting_notify_remark_main_Init(object sender, System.EventArgs e)
		{
		
		}
	}
}
