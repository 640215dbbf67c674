/*
 * Runs the top toolbar frame of a selection window: it holds the code picked in a sibling frame,
 * enables 确定 only while a code is held, and on 确定 hands that code back through
 * Session["manufacturer"]. New picks arrive as the SelectionNumber query value, and the search
 * button either opens a search dialog or asks the main frame to show every row again through
 * Session["Event"].
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;
	
	/// <summary>
	///		物料编号查询窗口--上下位框架
	/// </summary>
	public class manufacturer_QueryWindow_basic_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 窗体初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			//1.检查用户是否登录
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//2.保存返回值
			if ((Request.QueryString["SelectionNumber"]!=null)&&(Request.QueryString["SelectionNumber"].ToString()!=""))		
			{
				ViewState["manufacturer"] = Request.QueryString["SelectionNumber"];
				// {*null*} is the sentinel for "nothing selected", so the stored code is cleared
				// rather than kept as that text.
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}" )
				{
					ViewState["manufacturer"] = null;
				}

				// Resets the form action to the bare page so later postbacks don't resend the old
				// SelectionNumber and overwrite ViewState.
				JSUtil.ExecuteBlock (this, "parent.frames[\"frame_top\"].manufacturer_QueryWindow_basic_choose_top.action=\"manufacturer_QueryWindow_basic_choose_top.aspx\"");
			}

			//3.确定按钮
			if (ViewState["manufacturer"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1, "确定", false );
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "确定", true );
			}
			
			//4.“搜索”/“全部” 互相转换
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString()) 
				{
					case "Search" :
						// Items[1] is the search button: after a search it reads 全部 so the next
						// click restores the full list, and the main frame is resubmitted to show
						// the result.
						ToolbarButton btn = (ToolbarButton) Toolbar1.Items[1];
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm (this, "parent.frames[\"frame_main\"].manufacturer_QueryWindow_basic_choose_main");
						break;
				}
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		#region 操作“确定”和“取消”按钮
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of sender.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				Session["manufacturer"] = ViewState["manufacturer"];
				JSUtil.ExecuteBlock (this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			ToolbarButton btn = (ToolbarButton) Toolbar1.Items[1];
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				if(((ToolbarLabel)btn).Text =="搜索")
				{
					JSUtil.OpenDialog(this, "../Purchasetask/stock_choose_search_dialog.aspx", 240, 180, "manufacturer_QueryWindow_basic_choose_top");
				}
				else
				{
					((ToolbarLabel)btn).Text = "搜索";
					((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					Session.Add ("Event", "ShowAll");
					JSUtil.SubmitForm (this, "parent.frames[\"frame_main\"].manufacturer_QueryWindow_basic_choose_main");
				}
			}
		}
		#endregion
		

	}
}
