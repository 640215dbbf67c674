using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace brametra.CommonUtility.xuUtility
{
	public class calendardate_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;

		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			// Stores the selected date as a culture-dependent short date string in Session for the
			// opening form to read.
			Session["Date"]=Calendar1.SelectedDate.ToShortDateString();
			// Tells the modal opener to submit its form, then closes this popup.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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

		}
		#endregion
	}
}
