/*
 * Runs the toolbar of a product-class selection dialog, whose pick is kept in
 * Session["Selection"]. The 确定 button is enabled only while that value is set. When
 * Session["Event"] is "Search", Page_Load turns the search button into its 全部 form and submits
 * class_choose_main in frame_main. A click either closes the window, copies the pick into
 * Session["ClassID"] and returns "SubmitForm" to the opener, opens the search dialog, or returns
 * to search mode by setting Session["Event"] to "ShowAll" and resubmitting the main frame.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	///		Summary description for class_choose_top.
	/// </summary>
	public class class_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!this.Page.IsPostBack)
			{
				// A first (non-postback) load drops any pick left from an earlier use of the
				// dialog, so 确定 starts disabled.
				Session["Selection"] = null;
			}

			//判断查询的事件是否有发生

			if (Session["Selection"] == null)
			{
				
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			// Session["Event"] is read but not cleared here, so the Search branch repeats on each
			// load while the value stays "Search".
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						//更改查询按钮的显示
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = 
							UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						
						//提交表单
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].class_choose_main");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnConfirm" )
			{
				// class_main reads Session["ClassID"] on its next load to fill its product-class
				// box.
				Session["ClassID"] = Session["Selection"];

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");

				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch = 
					UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				// The button's text serves as its mode: "搜索" opens the search dialog, and any
				// other text, such as the "全部" set after a search, switches back to showing all.
				if (btnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,
						"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",
						320,
						140,
						"parent.frames[\"frame_top\"].class_choose_top");
				}
				else
				{
					//将查询全部按钮变为查询按钮
					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";

					Session.Add("Event","ShowAll");

					//提交表单
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].class_choose_main");
				}
				
			}

	
		}
	
	}
}
