/*
 * Runs the toolbar above the reason list. It requires a logged-in user, makes the search button a
 * two-state toggle and posts the main frame's form after each change. Session["Event"] is the
 * shared state: this page clears it on a first request and sets "ShowAll", the search dialog sets
 * "Search", and the main frame clears it once acted on.
 */
using System;
using System.Data.SqlClient;
namespace brametra.Production.Order
{
	public class SelectReason_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();return;
			}

			//页面初始化
			if(IsPostBack==false)
			{
				Session["Event"]=null;
			}
			//用户按钮时间控制
			if(Session["Event"]!=null)
			{
				// Event is not cleared here, so the main frame still sees "Search" when it is
				// submitted and runs the filtered query.
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
						theToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						if (theToolbarButton == null) {return;}
						theToolbarButton.Text = "全部";
						theToolbarButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"main\"].SelectReason_main");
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
				JSUtil.CloseParent(this);
				return;
			}
			
			//查询
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				// Text "搜索" means no filter is active, so the dialog opens. Otherwise the filter
				// is dropped and the main frame shows all rows again.
				if(theToolbarButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",220,140,"SelectReason_top");return;
				}
				theToolbarButton.Text = "搜索";
				theToolbarButton.ImageUrl = "../../images/search.png";
				//优化选择状态的变量
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"main\"].SelectReason_main");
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
