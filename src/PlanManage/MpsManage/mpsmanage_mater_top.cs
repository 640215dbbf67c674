/*
 * Toolbar frame for the material picker: Exit sets the window's return value to "SubmitForm" and
 * closes it, and Search opens the search dialog. On load, if Session Event is "Search", it submits
 * the right-hand frame's form so that page runs the search.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsManage
{
	public class mpsmanage_mater_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Event"] != null && Session["Event"].Equals("Search"))
			{
				JSUtil.SubmitForm(this, "top.frames[\"mater_right\"].mpsmanage_mater_right");
			}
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, which includes the button's ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{				
				JSUtil.OpenDialog(this, "mpsmanage_matersearch_dialog.aspx", 240, 180, "mpsmanage_mater_top");
				return;
			}
		}
	}
}
