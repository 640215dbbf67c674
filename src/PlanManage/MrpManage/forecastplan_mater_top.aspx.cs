/*
 * Toolbar frame of the material reference page. Exit sets window.returnValue to "SubmitForm" and
 * closes the window, and Search opens the search dialog. When Session["Event"] is "Search",
 * Page_Load submits the mater_right frame's form so that page posts back and runs the search. That
 * page, not this one, clears the flag.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// forecastplan_mater_top 的摘要说明。
	/// </summary>
	public class forecastplan_mater_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Event"] != null && Session["Event"].Equals("Search"))
			{
				JSUtil.SubmitForm(this,"top.frames[\"mater_right\"].forecastplan_mater_right");
			}	
		}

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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so renaming a button ID
			// changes which branch runs.
			if (sender.ToString() == "ToolbarButton - btnExit")//关闭
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch")//搜索
			{
				//打开搜索窗口
				JSUtil.OpenDialog(this,"forecastplan_matersearch_dialog.aspx",240,180,"forecastplan_mater_top");
			}
		}
	}
}
