/*
 * The toolbar frame of the order-line pick dialog, with a search button that switches between
 * opening a search dialog and restoring the full list. When a load finds Session["Event"] set to
 * "Search", it relabels the button 全部 and submits the main frame to filter. Clicking the button in
 * its 全部 state sets Session["Event"] to "ShowAll", restores the 搜索 label and submits the main
 * frame, which handles and clears the event.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI;
using Microsoft.Web.UI.WebControls;



namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// salerow_choose_top 的摘要说明。
	/// </summary>
	public class salerow_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Left set here; the main frame clears it once it has filtered or reloaded.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton toolBtnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						toolBtnSearch.Text = "全部";
						toolBtnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].salerow_choose_main");
						break;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "prefix1_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
				JSUtil.CloseParent(this);
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{	
				ToolbarButton toolBtnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (toolBtnSearch == null)
					return;
				// The button text is the state flag: "搜索" means no filter is active.
				if(toolBtnSearch.Text == "搜索")
				{
					// Opens the search dialog and then resubmits this frame so Page_Load can react
					// to Session["Event"].
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"salerow_choose_top");
					JSUtil.SubmitForm(this,"salerow_choose_top");
				}
				else
				{
					toolBtnSearch.Text = "搜索";
					toolBtnSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].salerow_choose_main");
				}
			}
		}
	}
}
