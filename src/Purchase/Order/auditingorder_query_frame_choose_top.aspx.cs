/*
 * Toolbar frame of the order chooser. OK is enabled only while Session["Selection"] holds an order
 * number picked in the main frame. OK copies that number into Session["strDepartmentID"] and
 * closes with a return value. The search button toggles between the labels "搜索" and "全部". With
 * "搜索" it opens a search dialog. Otherwise it restores that label and sends "ShowAll" to the main
 * frame.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		auditingorder_query_frame_choose_top 的摘要说明。
	/// </summary>
	public class auditingorder_query_frame_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		

		#region 页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				// Clears any selection left in Session from an earlier chooser window.
				Session["Selection"]=null;
			}
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			// When a search event is pending, the button switches to "全部" and the main frame is
			// resubmitted. The key is left in place for the main frame to consume and clear.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btnButton =UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnButton.Text="全部";
						btnButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditingorder_query_frame_choose_main");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 工具
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is identified by its string form, "ToolbarButton - " followed by its ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOk")
			{
				Session["strDepartmentID"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnButton =UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnButton.Text=="搜索")
				{
					
					JSUtil.OpenDialog(this,"../../wang_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].auditingorder_query_frame_choose_top");
					
				}
				else
				{
					btnButton.Text="搜索";
					btnButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");//所有的
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditingorder_query_frame_choose_main");
				}
			}
		}
		#endregion
	}
}
