/*
 * Top toolbar page of a batch-choice window that works with the page in the parent's frame_main
 * through the session. Users with no session uid are sent to the login page. The Search button is
 * a toggle whose state is its own text. While it reads 搜索, a click opens a search dialog. When a
 * Search event is found in the session, the button switches to 全部 and the main frame is
 * resubmitted; the next click resets the button and posts a ShowAll event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// batchid_choose_top 的摘要说明。
	/// </summary>
	public class batchid_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Now handle Main window SubmitForm Event
			if (Session["Event"] != null)
			{
				// Session Event is read but not cleared here, so the main frame submitted below
				// still sees the same Search event.
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].batchid_choose_main");
						break;
					}
					
				}
			}// End
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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

			this.ID = "clientaddress_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - "
			// followed by the button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tb == null) return;
				
				if (tb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,
						"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",
						210,
						160,
						"batchid_choose_top");
					JSUtil.SubmitForm(this, "batchid_choose_top");
				
				}
				else
				{
					tb.Text="搜索";
					tb.ImageUrl="../../images/search.png";
				
					//Send Event to Main
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].batchid_choose_main");
				}
				return;
			}
		}
	}
}
