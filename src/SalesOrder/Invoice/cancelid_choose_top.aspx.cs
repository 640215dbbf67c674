/*
 * Toolbar frame of the return-number chooser. It enables the 确定 button only while
 * Session["Selection"] holds a value set by the main frame, and copies that value to
 * Session["CancelID"] on confirm. The search button toggles between opening a search dialog and
 * restoring the full list.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		退货单号选择
	/// </summary>
	public class cancelid_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!this.Page.IsPostBack) 
			{                
				// A fresh load drops any selection left from an earlier use of the dialog.
				Session["Selection"] = null;	
			}
			if (Session["Selection"] == null) 
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}
			// For Search the button switches to the show-all state and the main frame is
			// submitted. Session["Event"] is left set here so cancelid_choose_main can read and
			// clear it.
			if (Session["Event"] != null) 
			{
				switch (Session["Event"].ToString()) 
				{
					case "Search":
						ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						tbSearch.Text = "全部";  
						tbSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cancelid_choose_main");
						break;
					default :
						return ;  
				}
				return ;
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
			//退出功能按钮
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			//确认
			if(sender.ToString()=="ToolbarButton - btnConfirm") 
			{
				Session["CancelID"] = Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); 
				JSUtil.CloseWindow(this);
			}
			//过滤搜索
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				// The button text tells the two states apart: 搜索 opens the search dialog, and
				// anything else resets the button and asks the main frame for all rows.
				if (((ToolbarLabel)tbSearch).Text == "搜索") 
				{
					JSUtil.OpenDialog((System.Web.UI.Page)this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].cancelid_choose_top");
				}
				else
				{
					((ToolbarLabel)tbSearch).Text = "搜索";  
					((ToolbarLabel)tbSearch).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cancelid_choose_main");
				}
			}
		}
	}
}
