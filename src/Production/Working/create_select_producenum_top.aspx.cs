/*
 * Toolbar frame that drives the list frame through Session["Event"] and form submits. Its search
 * button toggles between two labels. "搜索" opens a search dialog, and "全部" asks the list frame to
 * show every order again. Exit clears the event and closes the window.
 */
using System;





using System.Web;

using System.Web.SessionState;

using System.Web.UI;

using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls;

using Microsoft.Web.UI.WebControls;



namespace brametra.Production.Working
{
	/// <summary>
	/// 生产任务_选择和添加生产订单号_top 的摘要说明。
	/// </summary>
	public class create_select_producenum_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{				
					// When a search is pending, the button switches to "全部" and the main frame is
					// submitted. The event is left for that frame to run and clear.
					case "Search":
						//get a Pointer to tool bar button
						ToolbarButton butn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(butn == null)
							return;
						butn.Text="全部";
						butn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"main\"].create_select_producenum_frame"); 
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
			// Buttons are told apart by the sender's ToString text, which must match exactly.
			if( sender.ToString() =="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
				return;
			}
			if( sender.ToString() =="ToolbarButton - btnSearch")
			{
				//get a Pointer to tool bar button
				ToolbarButton showorsearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(showorsearch == null)
					return;
				string strText=showorsearch.Text;
				if(strText =="搜索")
				{
					JSUtil.OpenDialog(this,"create_searchdate_dialog.aspx",220,140,"create_select_producenum_top");
				}
				else
				{
					// This returns the button to search mode, so the next click opens the dialog
					// again.
					showorsearch.Text="搜索";					
					showorsearch.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");

					JSUtil.SubmitForm(this,"parent.frames[\"main\"].create_select_producenum_frame");
				}
			}		
		}
	}
}
