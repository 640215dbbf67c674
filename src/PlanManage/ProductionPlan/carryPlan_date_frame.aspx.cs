/*
 * A calendar dialog: picking a date stores it in session under "carryPlan_frame_ChooseDate" and
 * closes the window with returnValue "SubmitForm", so the opener knows a date was chosen.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.ProductionPlan
{
	/// <summary>
	/// carryPlan_date_frame 的摘要说明。
	/// </summary>
	public class carryPlan_date_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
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
			// ToShortDateString formats with the server's current culture, so the stored text
			// follows that culture's short date pattern.
			Session.Add("carryPlan_frame_ChooseDate",Calendar1.SelectedDate.ToShortDateString());

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);	
		}
	}
}
