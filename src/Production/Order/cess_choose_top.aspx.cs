/*
 * Toolbar frame for the tax-rate chooser. The btnSearch text holds the filter state: "搜索" means
 * all rows are shown, "全部" means a filter is active. Clicking "搜索" opens the search dialog
 * targeted at this page. A later Load that finds Event "Search" flips the button to "全部" and
 * submits the main frame. Clicking "全部" restores "搜索", sets "ShowAll" and submits the main frame.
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
	/// cess_choose_top 页面类
	/// 可自动计算的销售价格中选择税率
	/// </summary>
	public class cess_choose_top : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		
		/// <summary>
		/// 页面载入事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a session uid are redirected to the login page, and Redirect ends
			// the response.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}	
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					// The flag is left in place here because cess_choose_main reads "Search" and
					// clears it after filtering.
					case "Search":	
						//触发Search事件关闭搜索窗口时	
						ToolbarButton btn;
						btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cess_choose_main");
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 工具栏单击按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{   
			// As in the other toolbar pages, buttons are matched on the sender's ToString text.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);	//关闭该页面
			}		
			else if (sender.ToString()=="ToolbarButton - btnSearch")
			{	
				ToolbarButton btn;
				btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (btn==null)
				{
					return;
				}
				// The button text is the state: "搜索" opens the dialog, and any other text ends the
				// filter.
				if (btn.Text=="搜索")
				{
					//弹出搜索窗口
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"cess_choose_top");
					JSUtil.SubmitForm(this,"cess_choose_top");
				}
				else
				{
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					//触发ShowAll事件
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cess_choose_main");	
				}
			}
		}	
		
	}
}
