/*
 * Toolbar frame for quote approval: it checks login, limits buttons by the user's rights for
 * function 286, and coordinates with the main grid frame through session flags and form submits.
 * Only one flag is handled per load because of the else-if chain. EnableAuditing enables the
 * approval button; the Audition query string sets Session["Audition"] and submits the main frame
 * to run the approval; EnableToolbar_false disables the button; Event "Search" relabels the search
 * button 全部 and submits the main frame. The search button's text doubles as its state.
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
	/// tian_audition_top 的摘要说明。
	/// </summary>
	public class tian_audition_top : System.Web.UI.Page
	{
		public tian_audition_top()
		{
		}

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null ||Session["uid"].ToString()=="" )
			{
				// Response.End stops the page so that nothing below runs for a user without a
				// session uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				//调整工具条按钮的权限
				UIUtil.AdjustToolbar (Toolbar1,Session["uid"].ToString(),"286");
				//设置核价按钮为Disable
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
			}
			//设置核价按钮状态为Enable
			if(Session["EnableAuditing"]!=null)
			{
				Session.Remove("EnableAuditing");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",true);
			}
			else if(Request.QueryString["Audition"]!=null)
			{
				Session.Add("Audition","yes");
				// Resets the form action to the page without its query string, so the next submit
				// of this frame does not carry Audition=yes again.
				JSUtil.ExecuteBlock(this,"tian_audition_top.action=\"tian_audition_top.aspx\"");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].tian_audition_main");
			}
			else if(Session["EnableToolbar_false"]!=null)
			{
				Session.Remove("EnableToolbar_false");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
			}
			else if(Session["Event"]!=null)
			{
					ToolbarButton btn;
				switch(Session["Event"].ToString())
				{
					case "Search":
						btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].tian_audition_main");
						break;
					default:
						break;
				}
			}//if(Session["Event"]!=null)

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
		//审核
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), which has the form
			// "ToolbarButton - " followed by the button id.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
            JSUtil.CloseParent(this);
			return;
			}
			//审核报价
			else if(sender.ToString()=="ToolbarButton - btnAuditing")
			{
				// The confirm target URL carries Audition=yes, the query string that Page_Load
				// looks for.
				JSUtil.Confirm(this,"要审核此报价单吗？","parent.frames[\"frame_top\"].tian_audition_top","tian_audition_top.aspx?Audition=yes");
			}
			else if (sender.ToString()=="ToolbarButton - btnSearch")
			{
			// A search changes the listed rows, so the approval button stays disabled until a row
			// is selected again.
			UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
			ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
		    if (btn==null)   return;

			// 搜索 opens the search dialog, while 全部 switches back to the full list.
			if (btn.Text=="搜索")
			{
				 JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"tian_audition_top");
			}
			else
			{
			  btn.Text="搜索" ;
			  btn.ImageUrl="../../images/search.png";

			  // The main frame reloads the full list on Event ShowAll and then clears the flag.
			  Session.Add("Event","ShowAll");
			  JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].tian_audition_main");
			}
			}
		}
	}
}
