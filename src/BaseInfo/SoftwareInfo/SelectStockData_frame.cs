/*
 * Lets the user pick a date on a calendar and hands it back through the session. The save button
 * stores the chosen date under mySelectedData, or today's date when none is picked. It then sets
 * the dialog's return value and closes it, while exit only closes.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// SelectStockData_frame 的摘要说明。
	/// </summary>
	public class SelectStockData_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;
		protected Toolbar Toolbar1;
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
		/// Required method for Designer support - do not modify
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
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button ID, so renaming a button ID breaks the match.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// An unselected Calendar reports DateTime.MinValue, which is what 0001-1-1 parses
				// to, so this tests whether any date was picked.
				if(Calendar1.SelectedDate.CompareTo(DateTime.Parse("0001-1-1")) != 0)
				{
					Session.Add("mySelectedData",Calendar1.SelectedDate.ToShortDateString());
				}
				else
				{
					Session.Add("mySelectedData",System.DateTime.Now.ToShortDateString());
				}

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
			}			
		}
	}
}
