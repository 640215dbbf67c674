/*
 * Runs the toolbar above the production order list. A Session["Event"] of "Search", left by the
 * search dialog, switches the search button to its "全部" state and posts the list frame, which runs
 * the filtered query and clears the entry. Clicking the button in that state resets it, sets Event
 * to "ShowAll" and posts the list again. In the "搜索" state it opens the search dialog instead.
 */
using System;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	public class Select_ProductionID_top : System.Web.UI.Page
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
						// Returning here leaves the list frame unsubmitted.
						if (theToolbarButton == null) {return;}
						theToolbarButton.Text = "全部";
						theToolbarButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Select_ProductionID_main");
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
				// Removing Event before closing keeps a pending value from being acted on the next
				// time these pages load.
				Session.Remove("Event");
				JSUtil.CloseParent(this);
				return;
			}
			
			//查询
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if (theToolbarButton == null) {return;}
				if(theToolbarButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",220,140,"Select_ProductionID_top");return;
				}
				theToolbarButton.Text = "搜索";
				theToolbarButton.ImageUrl = "../../images/search.png";
				//优化选择状态的变量
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Select_ProductionID_main");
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
