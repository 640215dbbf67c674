/*
 * Runs the picker's top toolbar frame. It enables 确定 only while a selection reported by the grid
 * is held in ViewState, and it turns the search and filter buttons into 全部 toggles. It asks the
 * main frame to reload by setting Session["Event"] and submitting that frame's form. 确定 and 退出
 * both close the dialog, with 确定 passing the selection back through Session["thingNumber"].
 */
namespace brametra.inventory.common
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;

	/// <underThread>
	///	代码隐藏类:goodsNumber_choose_top
	///	功能单元:物料管理 >> 物料编码管理 >> 项目中其它地方选择物料编码时的顶部工具栏
	///	最近更新时间：2005年2月16日
	/// </underThread>  
	public class goodsNumber_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否登录。
			//如果没有登录，则转到登录页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//主画面刷新后，从Session variable得到selection 确定确定键是否可用
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				//Need to be sure the item remains selected on postback
				ViewState["Selection"] = Request.QueryString["SelectionNumber"];

				// The grid sends {*null*} when nothing is selected, which clears the stored
				// selection.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
					ViewState["Selection"] = null;

				// Resets the form action, so later toolbar postbacks do not carry SelectionNumber
				// again.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].goodsNumber_choose_top.action=\"goodsNumber_choose_top.aspx\"");
			}

			if(ViewState["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1, "确定", false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1, "确定", true);
			}

			//当Session variable显示事件发生时,只显示对象.
			if(Session["Event"] != null)
			{
				// The event is left in Session here; the main frame handles it and clears it after
				// this page submits that frame's form.
				switch(Session["Event"].ToString())
				{
					case "Search":		//触发了“搜索”事件
						// Items[1] is the search button and Items[2] the filter button; showing 全部
						// makes the next click list everything.
						ToolbarButton toolbarbutton1 = (ToolbarButton)Toolbar1.Items[1];
					
						toolbarbutton1.Text = "全部";
						toolbarbutton1.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].goodsNumber_choose_main");
						break;
					case "Filter":		//触发了“筛选”事件
						ToolbarButton toolbarbutton2 = (ToolbarButton)Toolbar1.Items[2];
					
						toolbarbutton2.Text = "全部";
						toolbarbutton2.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].goodsNumber_choose_main");
						break;
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The buttons are told apart by their string form, "ToolbarButton - " followed by the
			// button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")		//“退出”按钮被单击
			{
				JSUtil.CloseWindow(this);
			}
            if (sender.ToString() == "ToolbarButton - btnOK")		//“确定”按钮被单击
			{
				// Copies the selection the grid last reported; this is null when none is held.
				Session["thingNumber"]= ViewState["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			ToolbarButton toolbarbutton = (ToolbarButton)(Toolbar1.Items[1]);
			if(sender.ToString() == "ToolbarButton - btnSearch")	//“搜索”按钮被单击
			{
				// The label decides the action: 搜索 opens the search dialog; otherwise the button
				// reverts and a ShowAll event reloads the main frame.
				if(toolbarbutton.Text == "搜索")
				{
					//搜索框是在Purchase模块里定义的。
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].goodsNumber_choose_top");
				}
				else
				{
					//当显示所有时，菜单变为搜索。
					toolbarbutton.Text = "搜索";
					toolbarbutton.ImageUrl = "../../images/search.png";

					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].goodsNumber_choose_main");
				}
			}
			
			toolbarbutton=(ToolbarButton)(Toolbar1.Items[2]);
			if(sender.ToString() == "ToolbarButton - btnFilter")	//"筛选”按钮被单击
			{
				if(toolbarbutton.Text == "筛选")
				{
					// The main frame handles OpenFilter by saving its conditions and opening the
					// filter dialog.
					Session["Event"]="OpenFilter"; 
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].goodsNumber_choose_main");
				}
				else
				{
					//当显示所有时，菜单变为筛选。
					toolbarbutton.Text = "筛选";
					toolbarbutton.ImageUrl = "../../images/search.png";

					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].goodsNumber_choose_main");
				}
			}
		}
	}
}
