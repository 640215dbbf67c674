/*
 * Toolbar frame of the prefix picker, with one search button that toggles. When labelled 搜索, it
 * opens search_dialog.aspx and resubmits this frame. When labelled otherwise, it goes back to 搜索,
 * sets Session["Event"] to "ShowAll" and submits the main frame's prefix_choose_main form. A load
 * that finds Event "Search" relabels the button 全部 and submits the main frame so it runs its
 * in-memory search.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// prefix_choose_top 的摘要说明。
	/// </summary>
	public class prefix_choose_top : System.Web.UI.Page
	{


		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
	
	
		#region " 页面载入中初始化界面需要的数据 "
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			// The key is not cleared here; prefix_choose_main clears it after handling "Search",
			// so the main form must be submitted from this branch.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton theBtnChoose=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						theBtnChoose.Text="全部";
						theBtnChoose.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].prefix_choose_main");
						return;
				}
			}
		}
		#endregion " 页面载入中初始化界面需要的数据 "

		#region " Web 窗体设计器生成的代码 "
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
			
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
			
				return ;
			}
 
			if (sender.ToString()=="ToolbarButton - btnSearch") 
			{
				ToolbarButton theBtnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// Does nothing when no button with this ID exists.
				if(theBtnSearch==null)
					return;
				if(theBtnSearch.Text=="搜索")
					//打开搜索对话框
				{
					// The dialog is opened first, then this frame is resubmitted so Page_Load runs
					// again and can act on Session["Event"].
					JSUtil.OpenDialog(this,"search_dialog.aspx",230,140,"prefix_choose_top");
					JSUtil.SubmitForm(this,"prefix_choose_top");
					return ;
				}
				else
				{
					theBtnSearch.Text="搜索";
					theBtnSearch.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].prefix_choose_main");
					return ;
				}
			}
		}
	}
}
