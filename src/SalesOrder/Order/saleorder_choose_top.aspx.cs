/*
 * Runs the toolbar frame for the chooser whose grid is saleorder_choose_main. btnSearch toggles by
 * its label: 搜索 opens the search dialog and resubmits this frame. When Session["Event"] is Search,
 * the label becomes 全部 and the main frame is submitted to filter. Clicking 全部 restores 搜索 and sets
 * Event to ShowAll.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// saleorder_choose_top 的摘要说明。
	/// </summary>
	public class saleorder_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	
	private void Page_Load(object sender, System.EventArgs e)
	{
		if(Session["uid"]==null || Session["uid"].ToString()=="")
		{
			Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
			Response.End();
		}
		// Event is left in session here so that the main frame can still act on Search and then
		// clear it.
		if(Session["Event"]!=null)
			switch(Session["Event"].ToString())
			{
				case "Search":
					
					ToolbarButton tb1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					((ToolbarLabel)tb1).Text="全部";
					((ToolbarLabel)tb1).ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saleorder_choose_main");
					break;
				default:
					break;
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
		{
			JSUtil.CloseParent(this);

		}

		if(sender.ToString()=="ToolbarButton - btnSearch")
		{
			ToolbarButton tb1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");

			if(tb1==null)
				return;

			// The label text is the toggle state, so it must stay equal to the strings set in
			// Page_Load and in the else branch.
			if(((ToolbarLabel)tb1).Text=="搜索")
			{
				JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"saleorder_choose_top");

				JSUtil.SubmitForm(this,"saleorder_choose_top");
			}
			else
			{
				((ToolbarLabel)tb1).Text="搜索";
				((ToolbarLabel)tb1).ImageUrl="../../images/search.png";

				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saleorder_choose_main");
			}

		}

	}
	}
}
