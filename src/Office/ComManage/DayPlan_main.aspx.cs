/*
 * Keeps a month calendar in step with session state: the year and month chosen elsewhere set the
 * visible month, and a clicked day is written back as year, month and day strings.
 */
using System;
using System.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// 日程安排月历：显示 DayPlan_top 选定的年（Session["YearID"]）和月（Session["MonthID"]）；
	/// DayPlan_top 换年月时以 strTop=Change 提交本页。点选的日子记入 Session["TxtDayID"]，
	/// DayPlan_New_main 和 DayPlan_Query_main 用它拼出事务的日期；未点选时为今天。
	/// </summary>
	public class DayPlan_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load, or when the top frame posts with strTop=Change, the stored month is
			// shown; other postbacks keep the user's paging.
			if (Session["YearID"]!=null && Session["MonthID"]!=null
				&& (!IsPostBack || Request.QueryString["strTop"]=="Change"))
			{
				Calendar1.VisibleDate = new DateTime(Int32.Parse(Session["YearID"].ToString()),Int32.Parse(Session["MonthID"].ToString()),1);
			}
			if (!IsPostBack && Session["TxtDayID"]==null)
			{
				// 未点选日子时为今天
				Calendar1.SelectedDate = DateTime.Today;
				// Setting SelectedDate in code does not raise SelectionChanged, so the handler is
				// called directly to store today.
				Calendar1_SelectionChanged(Calendar1, EventArgs.Empty);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Calendar1.SelectionChanged += new System.EventHandler(this.Calendar1_SelectionChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			Session["YearID"] = Calendar1.SelectedDate.Year.ToString();
			Session["MonthID"] = Calendar1.SelectedDate.Month.ToString();
			Session["TxtDayID"] = Calendar1.SelectedDate.Day.ToString();
		}
	}
}
