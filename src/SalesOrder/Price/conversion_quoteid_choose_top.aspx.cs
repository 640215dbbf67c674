/*
 * Runs the toolbar frame of the quote-picking dialog, whose search button switches between
 * searching and showing all. The first click opens a search dialog and resubmits this frame. When
 * Session["Event"] is "Search" on load, the button changes to "全部" and the main frame is
 * resubmitted so that it filters its list. Clicking the button again sets Event to "ShowAll" and
 * resubmits the main frame, which reloads the list and clears Event.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.OleDb;

namespace brametra.SalesOrder.Price
{
	public class conversion__quoteid_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;



		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//判断搜索命令是否被执行
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
						//如果搜索命令被执行
					case "Search":
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						// This page leaves Event set; the main frame clears it once it has
						// filtered.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].conversion_quoteid_choose_main");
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
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID="seeabout_quoteid_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 工具栏事件处理
		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(), which is "ToolbarButton - "
		/// followed by the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
				//搜索
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
	
				if(btnSearch==null)
				{
					return;
				}
				
    		
				// The button's text shows which mode it is in: "搜索" means search, anything else
				// means show all.
				if(btnSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"conversion_quoteid_choose_top");					
					JSUtil.SubmitForm(this,"conversion_quoteid_choose_top");
				}
				else
				{
					btnSearch.Text="搜索";
					btnSearch.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].conversion_quoteid_choose_main");
				}
			}			
		}
		#endregion
	}
}
