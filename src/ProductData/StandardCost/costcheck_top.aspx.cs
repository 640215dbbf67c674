/*
 * Toolbar frame of the cost check page. Exit and help are handled here, search, filter and setup
 * open dialogs, and the other buttons store an event name in Session["Event"] and submit the
 * costcheck_main form in frame_main. The search and filter dialogs return to this page. Its load
 * then relabels the button just used as 全部 and submits the main frame. Clicking a 全部 button
 * restores it and sends CheckAll.
 */
using System;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// costcheck 的工具栏：costcheck_main 按 Session["Event"] 处理的
	/// 检查（CheckAll）、搜索、筛选、设置（ShowAll）、输出、打印都由这里发出。
	/// </summary>
	public class costcheck_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"2800");
			}
			//对话框返回后提交主框架
			if(Session["Event"]!=null && (Session["Event"].ToString()=="Search" || Session["Event"].ToString()=="Filter"))
			{
				// A button's 全部 text is what tells Toolbar1_ButtonClick that its search or filter
				// is active; a Search event marks btnSearch and a Filter event marks btnFilter.
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, Session["Event"].ToString()=="Search" ? "btnSearch" : "btnFilter");
				btn.Text = "全部";
				btn.ImageUrl = "../../images/all.png";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costcheck_main");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton btn = (ToolbarButton)sender;
			switch(btn.ID)
			{
				case "btnExit":
					JSUtil.CloseWindow(this);
					return;
				case "btnHelp":
					if(DBUtil.IsHelpExists("ProductData/StandardCost/costcheck.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/help.aspx?FileName=ProductData/StandardCost/costcheck.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
					return;
				case "btnSearch":
				case "btnFilter":
					// A second click on an active search or filter button restores its label and
					// icon and sends CheckAll instead of reopening the dialog.
					if(btn.Text=="全部")
					{
						btn.Text = btn.ID=="btnSearch" ? "搜索" : "筛选";
						btn.ImageUrl = btn.ID=="btnSearch" ? "../../images/search.png" : "../../images/filter.png";
						Session.Add("Event","CheckAll");
						break;
					}
					// These dialogs return to this page rather than to the main frame, so
					// Page_Load marks the button before the main frame is submitted.
					if(btn.ID=="btnSearch")
						JSUtil.OpenDialog(this,"costcheck_search_dialog.aspx",260,180,"costcheck_top");
					else
						JSUtil.OpenDialog(this,"costcheck_filter_dialog.aspx",380,310,"costcheck_top");
					return;
				case "btnSetup":
					// The setup dialog posts straight to the main frame, so no toolbar state
					// changes here.
					JSUtil.OpenDialog(this,"costcheck_setup_dialog.aspx",380,310,"parent.frames[\"frame_main\"].costcheck_main");
					return;
				case "btnCheck":
					Session.Add("Event","CheckAll");
					break;
				case "btnOutput":
					Session.Add("Event","Output");
					break;
				case "btnPrint":
					Session.Add("Event","Print");
					break;
			}
			// Cases that break, and any button ID not listed, reach this submit; the others return
			// first.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].costcheck_main");
		}
	}
}
