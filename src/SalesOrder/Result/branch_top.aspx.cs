/*
 * Runs the toolbar of a branch selection window and shares state with the main frame through
 * session values. A stored selection enables the OK button, and OK passes it on under the
 * department key before closing. The search button switches between opening a search dialog and a
 * show-all action that resubmits the main frame.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra;

	public class branch_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A fresh load clears any earlier selection, so OK stays disabled until a postback
			// finds one.
			if (!Page.IsPostBack)
			{
				Session["Selection"] = null;
			}

			if (Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
			}

			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// After a search, the button switches to its show-all label and the main frame
					// is resubmitted.
					case "Search":
						ToolbarButton tbbtnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						((ToolbarLabel)tbbtnSearch).Text = "全部";
						((ToolbarLabel)tbbtnSearch).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].branch_main");
						break;
				}
			}
		}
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")//退出
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnOk")//确定
			{
				Session["strDepartmentID"] = Session["Selection"];
				// Setting returnValue tells the opener to resubmit, and it can then read the
				// department value from the session.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnSearch")//搜索、全部
			{
				ToolbarButton tbbtnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The label text holds the toggle state: the search label opens the dialog, and
				// any other label resets it and asks for all rows.
				if (((ToolbarLabel)tbbtnSearch).Text == "搜索")
				{
					JSUtil.OpenDialog(this, "wang_search_dialog.aspx", 320, 140, "parent.frames[\"frame_top\"].branch_top");
				}
				else
				{
					((ToolbarLabel)tbbtnSearch).Text = "搜索";
					((ToolbarLabel)tbbtnSearch).ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].branch_main");
				}
			}
		}
	}
}
