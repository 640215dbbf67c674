/*
 * Toolbar page for the business-trip query; it drives the main frame's page through session state
 * and form submission. When a Search or Filter event is waiting in Session["Event"], the matching
 * button's caption is switched to 全部 and the main frame's form is submitted, so that page runs the
 * query and clears the event. Clicking that button again sets Event to ShowAll and submits, which
 * restores the full list and the button's original caption.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

using System.Xml.Xsl;
using System.Web.Caching;
using CrystalDecisions;



namespace brametra.Office.assistant
{
	public class timecard_GoOnErrands_Query_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The event is read but not cleared here, because the main page must still find it
			// when its form is submitted.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton tbb=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						if(tbb==null) return;
						tbb.Text="全部";
						tbb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_GoOnErrands_Query_main");
						break;
					case "Filter":
						ToolbarButton tbb1=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						if(tbb1==null) return;
						tbb1.Text="全部";
						tbb1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_GoOnErrands_Query_main");
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button ID.
			if(sender.ToString() =="ToolbarButton - btnBack")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tbb=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				// The caption doubles as state: 搜索 means no search is active and opens the search
				// dialog. Any other caption means a search is shown, so the click returns to the
				// full list.
				if(tbb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"timecard_GoOnErrands_Query_top");
				}
				else
				{
					tbb.Text="搜索";
					tbb.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_GoOnErrands_Query_main");
				}
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton tbbFilter=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				if(tbbFilter==null) return;
				if(tbbFilter.Text=="筛选")
				{
					// Context for the filter dialog: display column names, the real columns in the
					// same order (出差地区 pairs with 处理事宜, matching the main page's alias), and the
					// table name.
					string[] strs=new string[3];
                    strs[0] = "出差地区,开始日期,结束日期";
                    strs[1] = "处理事宜,开始日期,结束日期";
                    strs[2] = "协同办公_考勤登记 ";
					Session["strContext"]=strs;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"timecard_GoOnErrands_Query_top");
				}
				else
				{
					// Same toggle as the search button: leaving an active filter restores the 筛选
					// caption and asks the main page for the full list.
					tbbFilter.Text="筛选";
					tbbFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_GoOnErrands_Query_main");
				}
			}
		}
	}
}
