/*
 * Date picker page. Choosing a day in Calendar1 stores it as a short date string in
 * Session["Date"], sets that string as window.returnValue and closes the window, so the opener
 * receives the date as the dialog result.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
namespace brametra.CommonUtility.comInterface
{
	public class Calendar_main : System.Web.UI.Page
	{
		#region Control Declarations
		protected System.Web.UI.WebControls.Calendar Calendar1;
		#endregion

		#region Private Member Variables
		#endregion
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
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
			this.Load += new EventHandler(this.Page_Load);	
		}
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, EventArgs e)
		{      
		
		}


		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			// ToShortDateString follows the server's current culture, so the returned text format
			// depends on that culture.
			Session["Date"] = this.Calendar1.SelectedDate.ToShortDateString();
			JSUtil.ExecuteBlock(this, string.Format("window.returnValue='{0}'", Session["Date"].ToString()));
			JSUtil.CloseWindow(this);
		}
		#endregion

	}
}
