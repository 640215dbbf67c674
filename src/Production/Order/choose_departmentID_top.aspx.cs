/*
 * Toolbar frame for the department chooser. Exit clears the event flag and closes the window.
 * btnSearch toggles on its own text: "搜索" opens search_dialog.aspx targeted at this page, and "全部"
 * restores "搜索", sets "ShowAll" and submits the main frame. When Load finds Event "Search", it
 * switches the button to "全部" and submits the main frame so the filter is applied.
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
	/// choose_departmentID_top 页面类
	/// 部门编号－生产管理－部门编号管理
	/// </summary>
	public class choose_departmentID_top : System.Web.UI.Page
{
		protected Toolbar Toolbar1;

		/// <summary>
		/// 页面载入事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btn;
						btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if (btn==null)
						{
							// When the button is not found, the "Search" flag stays in the session
							// and the main frame is not submitted.
							return;
						}
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].choose_departmentID_main");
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
		/// 工具栏按钮单击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{   
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");	
				// The flag is removed first so a stale event does not reach the next page that
				// reads Session["Event"].
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnSearch")
			{	
				ToolbarButton btn;
				btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (btn==null)
				{
					return;
				}
				if (btn.Text=="搜索")
				{
					// Only the dialog is opened here; no event is set and no frame is submitted by
					// this click.
					JSUtil.OpenDialog(this,"search_dialog.aspx",220,140,"choose_departmentID_top");
				}
				else
				{
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].choose_departmentID_main");
				}
			}
		}	
		
	}
}
