/*
 * Toolbar frame of the sales order picker, driven by Session; 确定 is enabled only while
 * Session["Selection"] holds an order number chosen in the main frame. The search button flips
 * between "搜索", which opens a search dialog, and "全部", which requests "ShowAll" and resubmits the
 * main frame. 确定 moves the selection into Session["SalesOrderID"], sets window.returnValue to
 * "SubmitForm" and closes the window.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// salesorder_choose_top 的摘要说明。
	/// </summary>
	public class salesorder_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 用户检查
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// 初始化菜单
			if(!Page.IsPostBack)
			{
				// Cleared on the first load so a stale order number cannot enable 确定.
				Session["Selection"]=null;
			}

			if(Session["Selection"]==null)
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			else
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

			// 响应检索工具条的请求
			if(Session["Event"]!=null)
				switch(Session["Event"].ToString())
				{
					// Relabels the button "全部" and submits the main frame, leaving
					// Session["Event"] set so that frame runs the filter and then clears it.
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=  UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						// 提交表单执行Tab切换
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].salesorder_choose_main");
						break;
				}	
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// 设计器支持所必需的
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



		/// <summary>
		/// Each branch compares sender.ToString() with "ToolbarButton - " plus a button ID, so a
		/// given sender matches at most one branch.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 返回
			if(sender.ToString()== "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			} 

			// 确定
			if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				Session["SalesOrderID"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			// 搜索
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=  UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnSearch.Text == "搜索" )
				{
					// Opens a 320 by 140 dialog, passing this top frame's form path as the last
					// argument.
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].salesorder_choose_top");
				}
				else
				{
					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].salesorder_choose_main");
				}
			}
		}

	}
}
