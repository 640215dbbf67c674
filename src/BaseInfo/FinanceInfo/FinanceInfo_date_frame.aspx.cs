/*
 * Date picker page. Every load clears the Date session entry. Picking a day on Calendar1 stores it
 * as a short date string under Date, sets the dialog's return value to SubmitForm and closes the
 * window, so Date is present only after a selection.
 */
using System;
using System.Globalization;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// FinanceInfo_date_frame 的摘要说明。
	/// </summary>
	public class FinanceInfo_date_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Session.Remove("Date");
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
			this.Calendar1.SelectionChanged += new System.EventHandler(this.Calendar1_SelectionChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			Session.Add("Date", Calendar1.SelectedDate.ToShortDateString());
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);		
		}
	}
}
