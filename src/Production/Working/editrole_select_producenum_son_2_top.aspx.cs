/*
 * Drives the search toggle for the warehouse picker in frame__main, and the btnSearch button's
 * text holds the toggle state. While the button reads 搜索, a click opens
 * create_searchdate_dialog.aspx. When a load finds Session["Event"] equal to "Search", the button
 * turns to 全部 and the main frame is resubmitted to run its search. Clicking 全部 sets Event to
 * ShowAll and resubmits the main frame to list every row.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;

using System.Web.UI.WebControls.WebParts;
namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_select_producenum_son_2_top 的摘要说明。
	/// </summary>
	public class editrole_select_producenum_son_2_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session ["Event"]!=null)
			{
				switch(Session ["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(this.Toolbar1 , "btnSearch");
						if(tb==null)
							return;
						tb.Text = "全部";
						tb.ImageUrl = "../../images/all.png";
						// The flag is left in the session here because the main frame reads and
						// removes it on the postback this triggers.
						JSUtil.SubmitForm(this,"parent.frames[\"frame__main\"].editrole_select_producenum_son_2_main");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are matched on the sender's string form, so a changed button ID needs the
		/// compared text changed too.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//点击退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
				return;
			}

			//点击搜索
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(this.Toolbar1 , "btnSearch");
				if(tb==null)
					return;
				if(tb.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"create_searchdate_dialog.aspx",220,140,"editrole_select_producenum_son_2_top");
				}
				else
				{
					tb.Text = "搜索";
					tb.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame__main\"].editrole_select_producenum_son_2_main");
				}
			}
		}
	}
}
