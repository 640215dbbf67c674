/*
 * Drives the employee picker's toolbar, where the search button toggles between two states. In its
 * "搜索" state a click opens a search dialog aimed back at this page. When a load finds
 * Session["Event"] equal to "Search", the button is relabelled "全部" and the main frame is
 * submitted to run the search. Clicking again restores "搜索" and asks the main frame for all rows.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		saleman_choose_top 的摘要说明。
	/// </summary>
	public class saleman_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果没有登录，重定向浏览器到PleaseLogin.aspx页面
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Event is not cleared here; the main frame clears it after handling, so it must still
			// be set when that frame loads.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)theToolbarButton).Text="全部";
						((Microsoft.Web.UI.WebControls.ToolbarLabel)theToolbarButton).ImageUrl="../../images/all.png";	

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saleman_choose_main");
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
			this.ID="saleman_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// If no button has that ID, there is nothing to toggle.
				if(theToolbarButton==null)
					return;
				if(theToolbarButton.Text=="搜索")
				{
					// The dialog is tied to this page's ID, and the form is submitted again so
					// that Page_Load can see what the dialog left in Session.
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"saleman_choose_top");
					JSUtil.SubmitForm(this,"saleman_choose_top");
				}
				else 
				{	
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theToolbarButton).Text="搜索";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theToolbarButton).ImageUrl="../../images/search.png";		
					// The event is set before the main frame is submitted, because that frame's
					// load reads it.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saleman_choose_main");
				}
			}
		}
	}
}
