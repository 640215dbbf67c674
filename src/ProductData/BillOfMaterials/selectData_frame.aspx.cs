/*
 * Lets the user pick a start date on Calendar1 and returns it to the opener through the
 * "SelectDataFrom" session key. Toolbar1's save button stores the date and sets window.returnValue
 * to "SubmitForm" before closing. Toolbar2's exit button closes without storing anything, so an
 * earlier value stays in session.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Globalization;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// selectData_frame 的摘要说明。
	/// </summary>
	public class selectData_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected System.Web.UI.WebControls.Calendar Calendar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				// A Calendar with no selection reports 0001-01-01, the smallest DateTime, so
				// equality with it means no date was picked.
				if (Calendar1.SelectedDate.CompareTo(DateTime.Parse("0001-1-1"))!=0)
				{
					// ToShortDateString uses the current culture, so the stored text's format
					// follows the server thread's culture settings.
					Session.Add("SelectDataFrom",Calendar1.SelectedDate.ToShortDateString());
				}
				else
				{
					// With no date picked, the fixed date 1900-01-01 is stored instead, so the
					// session key is always set after a save.
					string zero_day="1900-01-01";
					DateTime zero_dt=DateTime.Parse(zero_day);
					Session.Add("SelectDataFrom",zero_dt.ToShortDateString());
				}
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
		}
	}
}
