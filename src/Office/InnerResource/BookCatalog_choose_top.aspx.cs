/*
 * Runs the top frame of the book-category picker. Its confirm button is enabled only while
 * Session["Selection"] holds a value set by the main frame. Confirm copies Selection into
 * BookClassID, sets the dialog's return value, and closes the window. Search and filter toggle
 * like the query page, but they resubmit the BookCatalog_choose_main form. That form clears
 * Session["Event"] after acting on it, so this frame reads the event without clearing it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.InnerResource
{
	/// <summary>
	/// BookCatalog_choose_top 的摘要说明。
	/// </summary>
	public class BookCatalog_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码		
			if (!this.Page.IsPostBack)
			{	
				// The first load clears any selection left by an earlier use of the dialog.
				Session["Selection"] = null;
			}
			if (Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(f_toolbar1,"确定",false);	
			}
			else
			{
				UIUtil.EnableToolbarButton(f_toolbar1,"确定",true);
			}
			// The event is left set on purpose: the submitted main frame reads it next and then
			// clears it.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton theButton1 = UIUtil.GetToolbarButtonByID(f_toolbar1,"btnSearch");
						theButton1.Text = "全部";
						theButton1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BookCatalog_choose_main");
						break;					
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton theButton2 = UIUtil.GetToolbarButtonByID(f_toolbar1,"btnFilter");
						if (theButton2 == null) return ;
						theButton2.Text = "全部";
						theButton2.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BookCatalog_choose_main");						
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
			this.f_toolbar1.ButtonClick += new System.EventHandler(this.f_toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Confirm hands over whatever the main frame last stored. That value is null if
				// nothing was picked.
				Session["BookClassID"] = Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theButton1 = UIUtil.GetToolbarButtonByID(f_toolbar1,"btnSearch");
				if (theButton1.Text == "搜索")
				{	
					// The search dialog's return value is posted to this frame's own form.
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].BookCatalog_choose_top");										
				}
				else
				{
					theButton1.Text = "搜索";
					theButton1.ImageUrl = "../../images/search.png";
					// ShowAll is set before the main frame is submitted, so that frame's Page_Load
					// reloads every category and then clears the event.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BookCatalog_choose_main");	

				}
			}
			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theButton2 = UIUtil.GetToolbarButtonByID(f_toolbar1,"btnFilter");
				if (theButton2 == null) 
					return ;
				if (theButton2.Text == "筛选")
				{
					// Only three slots are filled: display name, field, and table. This single
					// table needs no join condition or value mapping.
					string[] strContext = new string[3];
					strContext[0]="类别" ;  //显示列
					strContext[1]="协同办公_图书类别.类别名称";  //字段
					strContext[2]="协同办公_图书类别";  //表
					Session["strContext"] =strContext;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"parent.frames[\"frame_top\"].BookCatalog_choose_top");					
				}
				else
				{
					theButton2.Text = "筛选";
					theButton2.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BookCatalog_choose_main");	 	
				}			
			}

		}
	}
}
