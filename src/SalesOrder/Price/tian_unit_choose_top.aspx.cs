/*
 * Toolbar frame for the unit picker. After a login check it reacts to Session["Event"] of Search
 * by relabeling the search button 全部 and submitting the main frame. Its button handler closes the
 * dialog, opens the search dialog, or restores the full list by setting Event to ShowAll. The
 * search button's text records which of the two states it is in.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// unit_choose_top 的摘要说明。
	/// </summary>
	public class unit_choose_top : System.Web.UI.Page
	{
		public unit_choose_top()
		{ 
		}

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null ||Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Response.End ends the request so that nothing further runs without a login.
				Response.End();
			}

			if(Session["Event"]!=null)
			{
				ToolbarButton btn;
				switch(Session["Event"].ToString())
				{
					case "Search":
						// Event is not removed here; the main frame clears it after filtering.
						btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].unit_choose_main");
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
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString().
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
               JSUtil.CloseParent(this);
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (btn==null)   return; 

				if (btn.Text=="搜索")
				{  
					// Opens the search dialog and then submits this frame, so its Page_Load runs
					// again and checks Session["Event"].
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"unit_choose_top");
					JSUtil.SubmitForm(this,"unit_choose_top");   

				}
				else
				{  btn.Text="搜索" ;
					btn.ImageUrl="../../images/search.png";
                    // The main frame answers ShowAll by reloading the full unit list.
                    Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].unit_choose_main");  
				}

			}
		}

}
}
