/*
 * Toolbar frame for the schedule query. Exit closes the parent window and Delete runs the client
 * script btnDelete(); both set window.returnValue to SubmitForm.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace brametra.Office.ComManage 
{
	/// <summary>
	/// 日程安排查询工具栏页面。
	/// </summary>
	public class DayPlan_Query_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}

		#region Web Form Designer generated code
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}
			else if (sender.ToString()=="ToolbarButton - btnDelete") 
			{
				string strScript="<script language=JavaScript>";
				strScript+="btnDelete()";
				strScript+="</script>";
				string stri = System.DateTime.Now.ToString();
				// The key includes the current time to the second, so a later click gets a new key
				// instead of being ignored as a duplicate registration.
				this.RegisterStartupScript("areadelete"+stri,strScript);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}
		}
	}
}
