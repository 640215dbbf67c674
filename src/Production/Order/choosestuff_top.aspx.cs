/*
 * Page_Load and the toolbar handler together run a two-state search button for a frameset page:
 * when the session key "Event" holds "Search", Page_Load switches btnSearch to its show-all label
 * and all.png icon and resubmits the choosestuff_main form in the parent's frame_main. Clicking
 * btnSearch then either opens search_dialog.aspx (label 搜索) or restores the search label, stores
 * "ShowAll" in "Event" and resubmits the main frame. btnQuit clears "Event" and closes the window.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;

	/// <summary>
	///		choosestuff_top 的摘要说明。
	/// </summary>
	public class choosestuff_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Event"] != null)
			{
				// Only "Search" changes anything; the key is not removed here, so it stays set
				// until another click replaces or removes it.
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnsearch;
						btnsearch =UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						if(btnsearch  == null)
							return;
						btnsearch.Text = "全部";
						btnsearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].choosestuff_main");
						return;
					default:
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
		///		设计器支持所需的方法 - 不要使用代码编辑器
		///		修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			// Buttons are told apart by matching the sender's ToString text exactly, so the
			// "ToolbarButton - " prefix and the ID must match.
			if(sender.ToString() == "ToolbarButton - btnQuit")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				
				Microsoft.Web.UI.WebControls.ToolbarButton btnsearch;
				btnsearch =UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if(btnsearch  == null)
					return;
				// The button label is the toggle state: the search label means no search is
				// active; any other label means results are filtered.
				if(btnsearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",220,140,"choosestuff_top");	
				}
				else
				{
					btnsearch.Text = "搜索";
					btnsearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].choosestuff_main");
				}

			}
		}
	}
}
