/*
 * Toolbar page for the reason-code picker in frame_main. When btnSearch reads 搜索 it opens the
 * search dialog. When it reads 全部 it resets to 搜索, posts "ShowAll" in Session["Event"] and
 * resubmits the grid frame. A load that finds Session["Event"] = "Search" flips the button to 全部
 * and resubmits the frame to run the search.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;

	public class rolemateriel_chooseSeason_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{

		// 显示搜索条件
        if (  Session["Event"] != null )
        {
		switch( Session["Event"].ToString() ) 
		{	
		case "Search" :

			ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch") ;
			// A missing btnSearch ends the load without resubmitting the frame.
			if(btn == null)
				return;
			((ToolbarLabel)btn).Text = "全部";		
			((ToolbarLabel)btn).ImageUrl = "../../images/all.png"; 
			
			JSUtil.SubmitForm(this, "parent.frames['frame_main'].rolemateriel_chooseSeason_frame");
			break;

			// 默认
		default :
			break;
		}// end switch

		} // end if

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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{ 
		// Exit removes any pending event before JSUtil.CloseWindow, so the frame's next load in
		// this session does not replay a stale command.
		if (sender.ToString() == "ToolbarButton - btnExit")
		{
			Session.Remove("Event");
			JSUtil.CloseWindow(this);
		}
		else if ( sender.ToString() == "ToolbarButton - btnSearch")
		{
			ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch") ;
			if(btn == null)
				return;
			// The button's label is the toggle state: "搜索" means no filter is active.
			if( ((ToolbarLabel)btn).Text == "搜索")
			{
			JSUtil.OpenDialog(this,"rolemateriel_searchdate_dialog.aspx",220,140,"rolemateriel_chooseSeason_top");
			return;
			} 
			else
			{
			((ToolbarLabel)btn).Text = "搜索";		
			((ToolbarLabel)btn).ImageUrl = "../../images/search.png"; 
			Session.Add("Event" , "ShowAll" );
			JSUtil.SubmitForm(this, "parent.frames['frame_main'].rolemateriel_chooseSeason_frame");
			}// end else
		} // end else if

		} // end Toolbar1_ButtonClick
    }
}
