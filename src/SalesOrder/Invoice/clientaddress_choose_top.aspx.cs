/*
 * Toolbar frame of the address chooser. It closes the chooser, opens a search dialog, or switches
 * the main frame back to the full list, and it shows 全部 on the search button while a search result
 * is displayed.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// clientaddress_choose_top 的摘要说明。
	/// </summary>
	public class clientaddress_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// On a Search event the main frame is submitted so it can filter; Session["Event"]
			// stays set for clientaddress_choose_main to read and clear.
			if (Session["Event"] != null) 
			{
				switch (Session["Event"].ToString()) 
				{
					case "Search":
						ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						tbSearch.Text = "全部";  
						tbSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
						break;
					default :
						return ;  
				}
				return ;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "clientaddress_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return ;
			}
			//查询	
			if(sender.ToString()=="ToolbarButton - btnSearch") 
			{
				ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if (tbSearch == null) 
				{
					return;
				}
				if (((ToolbarLabel)tbSearch).Text == "搜索") 
				{
					// After the dialog opens, this frame's own form is submitted, so Page_Load
					// runs again and can react to a Search event.
					JSUtil.OpenDialog((System.Web.UI.Page)this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"clientaddress_choose_top");
					JSUtil.SubmitForm(this,"clientaddress_choose_top");
				}
				else
				{
					((ToolbarLabel)tbSearch).Text = "搜索";  
					((ToolbarLabel)tbSearch).ImageUrl = "../../images/search.png";
					// ShowAll makes the main frame reload the customer's addresses, using the
					// customer ID kept in its view state.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
				}
				return;
			}
		}
	}
}
