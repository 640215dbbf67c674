/*
 * Top toolbar frame of the die selector, relaying search and filter commands to the main frame.
 * The search and filter buttons open their dialogs. When this page loads with xEvent set to Search
 * or Filter, the matching button's caption becomes the show-all label and the main frame's form is
 * submitted so it runs that command. Clicking a button that shows the show-all label sets xEvent
 * to ShowAll, restores the caption and resubmits the main frame.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;

	/// <summary>
	/// 顶菜单
	/// </summary>
	public class techedit_g_selectDieID_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// xEvent is only read here. The main page clears it after running the matching query.
			if(Session["xEvent"]!=null)
			{
				switch(Session["xEvent"].ToString())
				{
					case "Search":
						ToolbarButton btnS=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						if(btnS==null)
							return;
						btnS.Text="全部";
						btnS.ImageUrl="../../images/all.png";
						// Submitting the main frame's form reloads it, and its Page_Load then acts
						// on xEvent.
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_g_selectDieID_main");
						break;
					case "Filter":
						ToolbarButton btnF=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						if(btnF==null)
							return;
						btnF.Text="全部";
						btnF.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_g_selectDieID_main");

						break;
					
					default:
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
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The caption doubles as the button's state. The search caption opens the dialog,
				// and any other caption reverts to showing all records.
				if(btnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this, "user_search_dialog.aspx", 300, 200, "techedit_g_selectDieID_top");
				}
				else
				{
					btnSearch.Text="搜索";
					btnSearch.ImageUrl="../../images/search.png";
					Session.Add("xEvent", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_g_selectDieID_main");
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				// Same caption-as-state scheme as the search button, using the filter dialog
				// instead.
				if(btnFilter.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "techedit_g_selectDieID_filter_dialog.aspx", 500, 400, "techedit_g_selectDieID_top");
				}
				else
				{
					btnFilter.Text="筛选";
					btnFilter.ImageUrl="../../images/filter.png";
					Session.Add("xEvent", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_g_selectDieID_main");
				}
			}

		}
	}
}
