/*
 * Runs the toolbar frame that sits above the main list frame. It enables OK only once a row is
 * selected, and hands the chosen value on through the session. It also toggles the search button
 * between search and show-all modes. Page_Load and Toolbar1_ButtonClick share state only through
 * Session keys, and they reach the sibling frames by having client script submit those frames'
 * forms.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	
	/// <summary>
	/// 通用选择
	/// 大致流程：
	/// 1.如果判断到toolbar的按钮被点击，则直接判断该按钮的text属性，并使其做出相应改变。
	/// 同时调用父窗口中的Request的变量参数指向这个将要完成的功能名称
	/// 2.判断是否POST,如果POST了，则进行动作，这时需要取得子窗口的数据，详情看生成的代码。
	/// 3.如果GET，则进行初始化动作
	/// </summary>
	public class application_apply_top : System.Web.UI.Page
	{
		#region For code forms designer
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

		#region Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A fresh GET forgets any earlier selection, so "确定" starts disabled and is enabled on
			// later postbacks only once Session["Selection"] is set.
			if(!this.Page.IsPostBack)
			{
				Session["Selection"] = null;
			}
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// After a search, the button is relabelled "全部" so the next click restores the
					// full list, and the main frame's form is submitted. Session["Event"] is not
					// cleared here.
					case "Search":
						ToolbarButton toolbarbutton;
						toolbarbutton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel)toolbarbutton).Text = "全部";
						((ToolbarLabel)toolbarbutton).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].application_apply_main");
						break;
				}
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
			// Buttons are told apart by the sender's ToString text, so these literals must match
			// the button IDs exactly.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() =="ToolbarButton - btnOk")
			{
				// The selection goes through Session["strDepartmentID"], which
				// application_btnboardroom's Page_Load reads once. "SubmitForm" becomes the
				// dialog's return value.
				Session["strDepartmentID"] = Session["Selectionwang"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton toolbarbutton;
				toolbarbutton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The "搜索" label means search mode, which opens the search dialog aimed back at
				// this frame. Any other label restores search mode and posts "ShowAll" to the main
				// frame.
				if(((ToolbarLabel)toolbarbutton).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"wang_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].application_apply_top");
				}
				else
				{
					((ToolbarLabel)toolbarbutton).Text = "搜索";
					((ToolbarLabel)toolbarbutton).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].application_apply_main");
				}
			}
		}
	}
}
