/*
 * Drives the toolbar in the top frame and steers the main frame through Session["Event"]. The
 * search button toggles: while labelled 搜索 it opens search_dialog.aspx, and while labelled 全部 it
 * sets Event to ShowAll and resubmits the main frame's form. When a load finds Event set to
 * Search, the button switches to 全部 and the main frame is resubmitted so that it binds the results
 * and clears the event.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		selectsaleno_top 的摘要说明。
	/// </summary>
	public class selectsaleno_top : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;

		/// <summary>
		/// Page_Load
		/// </summary>	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//控制条中搜索按钮的处理
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						//搜到结果后刷新按钮
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if (btnSearch == null) return;
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						
						//刷新主窗口显示搜索结果：	
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].selectsaleno_main");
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
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion

		/// <summary>
		///ButtonClick方法
		/// </summary>
		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{

			// Buttons are told apart by the sender's ToString text, so the IDs btnExit and
			// btnSearch must match these strings.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnExit":
					Session.Remove("Event");
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnSearch":	
					ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					if (btnSearch == null) return;
					//如果按钮为搜索的话
					if (btnSearch.Text == "搜索")
					{
						// Opens a 220 by 140 dialog and passes this page's name to it.
						JSUtil.OpenDialog(this,"search_dialog.aspx",220,140,"selectsaleno_top");
					}
					else//如果按钮为全部的话
					{
						btnSearch.Text="搜索";
						btnSearch.ImageUrl="../../images/search.png";
						Session.Add("Event","ShowAll");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].selectsaleno_main");
					}
					
					break;

			}
		}
	}
}
