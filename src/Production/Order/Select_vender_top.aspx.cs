/*
 * Runs the toolbar above the supplier list and posts the frame_main list form after each state
 * change. A pending Session["Event"] of "Search" flips the search button to "全部" and triggers the
 * filtered list. Clicking it in that state restores "搜索", sets Event to "ShowAll" and reposts the
 * list. In the "搜索" state it opens the search dialog. Exit removes Event and closes this window
 * itself.
 */
using System;
using System.Data.SqlClient;
namespace brametra.Production.Order
{
	public class select_vender_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			//用户按钮时间控制
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
						theToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						// Returning here leaves the list frame unsubmitted and the button
						// unchanged.
						if (theToolbarButton == null) {return;}
						theToolbarButton.Text = "全部";
						theToolbarButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].select_vender_main");
						break;
				}
			}
		}
		#endregion
	
		#region 工具栏
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
				return;
			}
			
			//查询
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if (theToolbarButton == null) {return;}
				// "搜索" marks the unfiltered state, so the click asks for a filter.
				if(theToolbarButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",220,140,"select_vender_top");return;
				}
				theToolbarButton.Text = "搜索";
				theToolbarButton.ImageUrl = "../../images/search.png";
				//优化选择状态的变量
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].select_vender_main");
				return;
			}
		}
		#endregion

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
