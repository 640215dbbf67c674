/*
 * Lets the user pick an end date: every load clears Session["EndDate"], and choosing a day stores
 * it there as a short date string, sets window.returnValue to "SubmitForm" and closes the dialog.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		会计科目的结束日期选择框：选中的日期放在 Session["EndDate"]，由 subjectadd 填入结束日期
	/// </summary>
	public class subject_enddate_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// SelectionChanged fires after Load, so on the selecting postback the value is first
			// cleared here and then written again.
			Session.Remove("EndDate");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Calendar1.SelectionChanged += new System.EventHandler(this.Calendar1_SelectionChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			Session.Add("EndDate",Calendar1.SelectedDate.ToShortDateString());
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
	}
}
