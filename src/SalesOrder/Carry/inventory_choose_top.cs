/*
 * Toolbar frame above the chooser grid. It enables 确定 only while Session["Selection"] holds a row
 * picked in the main frame, and on 确定 it copies that selection into Session["thingNumber"] and
 * closes the dialog. The search button switches between 搜索, which opens a search dialog, and 全部,
 * which posts the "ShowAll" event to the main frame. A load that finds the "Search" event relabels
 * the button 全部 and resubmits the main frame, which runs the query and clears the event.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Carry
{
	public class inventory_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Clearing Selection on first display keeps 确定 disabled until a row is clicked.
				Session["Selection"] = null;
			}
			
			if(Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}
			
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btnSearch;
						btnSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].inventory_choose_main");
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
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnOk")
			{
				Session["thingNumber"] = Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch;
				btnSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				// The button text acts as its state: 搜索 opens the search dialog, and any other
				// text restores 搜索 and asks the main frame to list all rows.
				if(btnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../../BaseInfo/UserManage/sys_user_search_dialog.aspx", 320, 140, "parent.frames[\"frame_top\"].inventory_choose_top");
				}
				else
				{
					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].inventory_choose_main");
				}
			}
		}
	}
}
