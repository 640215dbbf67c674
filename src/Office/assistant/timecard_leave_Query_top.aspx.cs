/*
 * Runs the toolbar of the leave query screen for a logged-in user, opening a search or filter
 * dialog and keeping each button's caption in step with whether a result is applied. A load that
 * finds Session["Event"] at "Search" or "Filter" switches the matching button to "全部" and submits
 * the timecard_leave_Query_main form in the frame_main frame. Clicking a button that shows "全部"
 * stores "ShowAll" in Session["Event"] instead and restores the normal caption and icon.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.Office.assistant
{
	/// <summary>
	/// timecard_leave_Query_top 的摘要说明。
	/// </summary>
	public class timecard_leave_Query_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Session["Event"] is only read on this page and never reset, so the caption switch
			// repeats on each load for as long as the value stays.
			if( Session["Event"] != null )
			{	
				switch(Session["Event"].ToString())
				{
					case "Search":
						// The caption doubles as the toggle state: "全部" means a result is on
						// screen, so the next click brings all rows back. A missing button ends
						// the load without submitting anything.
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if( btnSearch == null )return;

						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_leave_Query_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if( btnFilter == null )return;

						btnFilter.Text = "全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_leave_Query_main");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's text, "ToolbarButton - " followed by the
			// button ID, so a renamed ID must be matched here.
			if( sender.ToString() == "ToolbarButton - btnBack" )
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnSearch" )
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				
				if( btnSearch.Text == "搜索" )
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240, 180,"timecard_leave_Query_top");
				}
				else
				{
					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					// Session.Add overwrites an existing key, so "ShowAll" replaces whatever event
					// was pending.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_leave_Query_main");
				}
			}
			else if( sender.ToString() == "ToolbarButton - btnFilter" )
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				
				if( btnFilter == null )return;

				if( btnFilter.Text == "筛选" )
				{
					// The filter dialog gets its setup through Session["strContext"]: two
					// comma-separated name lists and a table name, the last kept with its trailing
					// space.
					String[] strs = new String[3];
					strs[0] = "请假原因,开始日期,结束日期";
					strs[1] = "处理事宜,开始日期,结束日期";
					strs[2] = "协同办公_考勤登记 ";
					Session["strContext"] = strs;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"timecard_leave_Query_top");
				}
				else
				{
					btnFilter.Text = "筛选";
					btnFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_leave_Query_main");
				}
			}
		}
	}
}
