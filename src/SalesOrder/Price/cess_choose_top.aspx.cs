/*
 * Toolbar frame for the tax-rate chooser. When the session Event is Search, Page_Load turns the
 * search button into its show-all state and submits the main frame, which filters its rows and
 * clears Event. Clicking the search button opens the search dialog when the button is in search
 * state. In show-all state, the click restores the button and asks the main frame for ShowAll.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// cess_choose_top 的摘要说明。
	/// </summary>
	public class cess_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cess_choose_main");
						break;
					default:
						break;
				}

			}
		}

		#region OnInit
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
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
				JSUtil.CloseParent(this);
			}
			
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnSearch==null)
				{
					return;
				}

				// The button text is the mode flag: any text other than "搜索" means the grid is
				// currently filtered.
				if(btnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"cess_choose_top");
					JSUtil.SubmitForm(this,"cess_choose_top");
				}
				else
				{
					btnSearch.Text="搜索";
					btnSearch.ImageUrl="../../images/search.png";
					
					// The main frame reads this Event value on its next load, rebinds all rows and
					// clears the value.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cess_choose_main");
				}
			}
		}
	}
}
