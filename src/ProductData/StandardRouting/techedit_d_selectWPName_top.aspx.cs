/*
 * Runs the top toolbar of the work-center picker and drives the main frame through
 * Session["xEvent"]. On load, an xEvent of Search or Filter switches the matching button to 全部 and
 * submits the main frame so that it shows the result. Pressing a button in 全部 mode restores its
 * label and asks the main frame for all rows with "ShowAll".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_d_selectWPName_top 的摘要说明。
	/// </summary>
	public class techedit_d_selectWPName_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
		 
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// xEvent is not cleared here; the main frame clears it after running its query.
			if(Session["xEvent"]!=null)
			switch(Session["xEvent"].ToString())
			{
				case "Search"://搜索结束
				{
					// If the button is not found, the page returns without submitting the main
					// frame.
					ToolbarButton tmpToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					if(tmpToolbarButton==null)
						return;

					((ToolbarLabel)tmpToolbarButton).Text="全部";
					((ToolbarLabel)tmpToolbarButton).ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectWPName_main");
					break;
				}
				case "Filter"://筛选结束
				{
					ToolbarButton tmpToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					if(tmpToolbarButton==null)
						return;

					((ToolbarLabel)tmpToolbarButton).Text="全部";
					((ToolbarLabel)tmpToolbarButton).ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectWPName_main");
					break;
				}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")//关闭
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")//搜索/全部
			{
				ToolbarButton tmpToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The label text is the mode: 搜索 opens user_search_dialog.aspx, and any other
				// label resets the button and the listing.
				if(((ToolbarLabel)tmpToolbarButton).Text=="搜索")
					JSUtil.OpenDialog(this,"user_search_dialog.aspx",300,200,"techedit_d_selectWPName_top");
				else
				{
					((ToolbarLabel)tmpToolbarButton).Text="搜索";
					((ToolbarLabel)tmpToolbarButton).ImageUrl="../../images/search.png";
					// ShowAll makes the main frame list every row using the session field list and
					// sort order.
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectWPName_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")//筛选/全部
			{
				ToolbarButton tmpToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// The filter button works the same way but opens the filter dialog at 500 by 400.
				if(((ToolbarLabel)tmpToolbarButton).Text=="筛选")
					JSUtil.OpenDialog(this,"techedit_d_selectWPName_filter_dialog.aspx",500,400,"techedit_d_selectWPName_top");
				else
				{
					((ToolbarLabel)tmpToolbarButton).Text="筛选";
					((ToolbarLabel)tmpToolbarButton).ImageUrl="../../images/filter.png";
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectWPName_main");
				}
			}
		}

	}
}
