/*
 * Acts as the toolbar frame of the receiving-line chooser. It keeps the key that
 * formAccept_choose_main posts in through ?SelectionNumber= in ViewState["Selection"], enables 确定
 * only while a key is held, and on 确定 copies it to Session["thingNumber"] and closes the dialog.
 * 搜索 and 筛选 open their dialogs; when Session["Event"] comes back as Search or Filter the button
 * turns into 全部 and frame_main's form is submitted so the main page applies the event, and
 * pressing 全部 sends ShowAll instead.
 */
namespace brametra.inventory.common
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient ;
	/// <summary>
	///		收料单选择（Purchase/formAccept_choose.aspx 的 frame_top）：选中的“收料单号.行号”由 formAccept_choose_main
	///		交来（?SelectionNumber=），“确定”把它放进 Session["thingNumber"] 交回调用页；搜索、筛选
	///		（formAccept_choose_filter_dialog）交给 formAccept_choose_main。写法同 formNumber_choose_top。
	/// </summary>
	public class formAccept_choose_top : System.Web.UI.Page
	{
		#region web控件实例
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
            #region 防止非法用户
            if(Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            #endregion
			
            #region 设置初始筛选条件
			if(!Page.IsPostBack)
			{
				if(Session["strWhere"] != null)
				{
					// The caller's range is saved here so 筛选 can put it back into
					// Session["strWhere"] before opening its dialog.
					ViewState["strWhere"] = Session["strWhere"];
						
				}
				else
				{
					ViewState["strWhere"] = "";
				}
			}
			#endregion

			#region 货品编号
			if((Request.QueryString["SelectionNumber"] != null) && (Request.QueryString["SelectionNumber"].ToString() != ""))
			{
				ViewState["Selection"] = Request.QueryString["SelectionNumber"];
				// {*null*} marks that the main frame has no selected row.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["Selection"] = null;
				}


				// Resets the form action to the bare URL so later postbacks from this frame do not
				// resend the old SelectionNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].formAccept_choose_top.action=\"formAccept_choose_top.aspx\"");
			}
			#endregion

			#region 设置"确定"按钮为可用
			// Runs on every load, so the state of 确定 always follows the selection currently held
			// in ViewState.
			if(ViewState["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			#endregion

			#region 监视选择按钮文字变化
			// The event is not cleared here; formAccept_choose_main clears it after applying it
			// when this submit reaches it.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						// Items[1] is taken as the search button and Items[2] as the filter
						// button; the text 全部 records that a search or filter is in force.
						ToolbarButton btn1 = (ToolbarButton)Toolbar1.Items[1];
						btn1.Text = "全部";
						btn1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].formAccept_choose_main");
						return;
					case "Filter":
						ToolbarButton btn2 = (ToolbarButton)Toolbar1.Items[2];
						btn2.Text = "全部";
						btn2.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].formAccept_choose_main");
						return;
				}
			}
			#endregion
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
			this.ID = "formAccept_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 按钮单击事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with text that carries the
			// button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//向子窗口传递物料编号值
				Session["thingNumber"] = ViewState["Selection"];
				//执行子窗口中的表单提交操作
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				//关闭子窗口
				JSUtil.CloseWindow(this);
			}
			ToolbarButton ToolBtn1 = (ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				// The button text holds the mode: 搜索 opens the search dialog, anything else
				// restores the full list by sending ShowAll.
				if(ToolBtn1.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].formAccept_choose_top");
					return;
				}
				ToolBtn1.Text = "搜索";
				ToolBtn1.ImageUrl = "../../images/search.png";
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].formAccept_choose_main");
				return;
			}
			ToolbarButton ToolBtn2 = (ToolbarButton)Toolbar1.Items[2];
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				if(ToolBtn2.Text == "筛选")
				{
					// Restores Session["strWhere"] from this frame's saved copy before the filter
					// dialog opens.
					Session["strWhere"] = ViewState["strWhere"];
					JSUtil.OpenDialog(this,"formAccept_choose_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].formAccept_choose_top");
					return;
				}
				ToolBtn2.Text = "筛选";
				ToolBtn2.ImageUrl = "../../images/search.png";
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].formAccept_choose_main");
				return;
			}
		}
		#endregion
	}
}
