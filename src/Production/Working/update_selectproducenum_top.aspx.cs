/*
 * Toolbar frame for a selection page that toggles one button between a search mode and a show-all
 * mode and signals the main frame through the shared Session key "Event". Exit clears "Event"
 * before closing the parent window, so a stale event does not carry over to the next visit.
 */
using System;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Working
{
	/// <summary>
	/// update_selectproducenum_top 的摘要说明。
	/// </summary>
	public class update_selectproducenum_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Session "Event" is written elsewhere. When it holds "Search", the button is
			// relabelled so that its next click brings back the full listing, and the main frame's
			// form is resubmitted to show the search result.
			if (Session["Event"] != null)
			{
				if(Session["Event"].ToString()== "Search")
				{
					//设置工具栏
					Microsoft.Web.UI.WebControls.ToolbarButton tlbl_search;
					tlbl_search = (Microsoft.Web.UI.WebControls.ToolbarButton) UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
					// Without the button there is nothing to relabel, so the page also skips
					// resubmitting the main frame.
					if ( tlbl_search == null )
					{return;}
					tlbl_search.Text = "全部";
					tlbl_search.ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this, "parent.frames['main'].update_selectproducenum_frame" );
				}
			}
		}


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持。这个方法的内容
			// 不能用代码编辑器修改。
			//
			this.InitializeComponent();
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
			//退出
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
				return;
			}
			
			//搜索
			if (sender.ToString() == "ToolbarButton - btnSearch")	
			{	
				//设置工具栏
				Microsoft.Web.UI.WebControls.ToolbarButton tlb_search;
				tlb_search = (Microsoft.Web.UI.WebControls.ToolbarButton) UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if ( tlb_search == null )
				{return;}
				// The button label serves as the mode flag. "搜索" means no search is active, so the
				// click opens the date dialog. Any other label means a result is showing, so the
				// click stores "ShowAll" and restores the label.
				if(tlb_search.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"create_searchdate_dialog.aspx",220,140,"update_selectproducenum_top");
				}
				else
				{
					tlb_search.Text = "搜索";
					tlb_search.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames['main'].update_selectproducenum_frame" );
				}
			}
		}
	}
}
