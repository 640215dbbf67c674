/*
 * Runs the toolbar frame of the reason-code chooser. Exit closes the dialog, and the Search button
 * toggles between opening the search dialog and asking the reasoncode_choose_main frame to show
 * all rows. After a search, an Event of "Search" in Session relabels the button "全部" and resubmits
 * the main frame, which applies the search and clears Event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// reasoncode_choose_top 摘要说明。
	/// </summary>
	public class reasoncode_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null  ||  Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Event is left in Session for the main frame to consume; this frame only relabels the
			// button and triggers the main frame's submit.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						tbb.Text="全部";
						tbb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reasoncode_choose_main");
						break;
				}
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
			this.ID = "reasoncode_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			// Same caption toggle as the order query toolbar: "搜索" opens the shared search dialog
			// and resubmits this frame; any other caption resets the button and sets Event
			// "ShowAll" so the main frame reloads.
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tbb==null)
				{
					return;
				}
				if (tbb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"reasoncode_choose_top");
					JSUtil.SubmitForm(this, "reasoncode_choose_top");
					return;
				}

				else
				{
					tbb.Text="搜索";
					tbb.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");

					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reasoncode_choose_main");
					return;
				}
			}
		}
	}
}
