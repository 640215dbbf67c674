/*
 * Toolbar frame of the new day-plan dialog. Ok and Next emit script that points the main frame's
 * form at DayPlan_New_main.aspx with strTop set to the button name and then submits it; Give up
 * closes the parent window. Both submit buttons also put a NewDayImages flag into session.
 */
namespace brametra.Office.ComManage
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;

    /// <summary>
	///		DayPlan_New_top 的摘要说明。
	/// </summary>
	public class DayPlan_New_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so renaming a button id
			// changes these strings.
			if (sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnNext")
			{
				// The action must be set before SubmitForm so the posted request carries strTop.
				JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main\"].DayPlan_New_main.action=\"DayPlan_New_main.aspx?strTop={0}\";","btnNext"));
				JSUtil.SubmitForm((Page)this,"parent.frames[\"frame_main\"].DayPlan_New_main");
				Session.Add("NewDayImages","NewDayImages");
				// Only btnNext sets returnValue here; for btnOk the main page sets it after
				// saving.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}
			if (sender.ToString() == "ToolbarButton - btnOk")
			{
				JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main\"].DayPlan_New_main.action=\"DayPlan_New_main.aspx?strTop={0}\";","btnOk"));
				JSUtil.SubmitForm((Page)this,"parent.frames[\"frame_main\"].DayPlan_New_main");
				Session.Add("NewDayImages","NewDayImages");
			}
		}
	}
}
