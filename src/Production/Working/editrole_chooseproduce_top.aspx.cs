/*
 * Toolbar frame of the order picker. Its btnSearch button switches between search mode and
 * show-all mode, and it drives the main frame by setting Session "Event" and submitting that
 * frame's form. A "Search" event already in Session on load means a search was just set up. In
 * that case the button is switched to 全部 and the main frame is submitted to run the search.
 */
namespace brametra.Production.Working
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		editrole_chooseproduce_top 的摘要说明。
	/// </summary>
	public class editrole_chooseproduce_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{	
					//执行搜索后 显示搜索条件 改变名称和图标 以便再次显示所有记录
					case "Search":
						// If the button is not found, the load ends without submitting the main
						// frame.
						Microsoft.Web.UI.WebControls.ToolbarButton  Toolbarbtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						
						if(Toolbarbtn==null)
						{
							return;
						}
						
						Toolbarbtn.Text="全部";
						Toolbarbtn.ImageUrl="../../images/all.png";
						// Event stays "Search" here, and the main frame clears it after running
						// the query.
						JSUtil.SubmitForm(this,"parent.frames['frame_main'].editrole_chooseproduce_frame");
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
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{//取消
		      	Session.Remove("Event");
				JSUtil.CloseParent(this);
			}

			if(sender.ToString() =="ToolbarButton - btnSearch")
			{//搜索
				Microsoft.Web.UI.WebControls.ToolbarButton  Toolbarbtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(Toolbarbtn==null)
				{
					return;
				}
				// The button text is the mode flag. 搜索 opens the search-criteria dialog, and any
				// other text resets the button to 搜索 and asks the main frame for every row.
				if(Toolbarbtn.Text=="搜索")
				{//搜索条件
					JSUtil.OpenDialog(this,"create_searchdate_dialog.aspx",220,140, "editrole_chooseproduce_top");
				}
				else
				{//全部记录
					Toolbarbtn.Text="搜索";
					Toolbarbtn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].editrole_chooseproduce_frame");
				}
			}
			
		}
	}
}
