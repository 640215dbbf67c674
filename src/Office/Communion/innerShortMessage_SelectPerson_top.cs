/*
 * Toolbar frame for the recipient picker. Each button is identified by the text of its sender. A
 * click either closes the window, opens a filter or search dialog, or stores a command in
 * Session["Event"] and submits the form of the main frame, which runs the command. The Filter and
 * Search buttons act as toggles. Their label shows whether a narrowed list is active, and clicking
 * again restores the full list with ShowAll.
 */
namespace brametra.Office.Communion
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// innerShortMessage_SelectPerson_top 的摘要说明。
	/// </summary>
	public class innerShortMessage_SelectPerson_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// When this page is reloaded with Event "Search", it relabels the button to 全部 and
			// forwards the submit to the main frame. The main frame runs the search and clears the
			// event, so the event is not removed here.
			if (Session["Event"]!=null)
			{
				
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton  _btnSearch = (Microsoft.Web.UI.WebControls.ToolbarButton )UIUtil.GetToolbarButtonByID(			this.Toolbar1,"btnSearch");
						// Stops silently if the toolbar has no btnSearch button.
						if (_btnSearch==null)return;
						_btnSearch.Text="全部";       
						_btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].innerShortMessage_SelectPerson_main");
						

						break;
					default :
				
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
		
			// sender.ToString() returns "ToolbarButton - " followed by the button ID, so every
			// branch compares against that exact text.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString()=="ToolbarButton - btnYes")
			{
				
				this.Session["Event"]="btnYes";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].innerShortMessage_SelectPerson_main");
				return ;
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton  _btnFilter = (Microsoft.Web.UI.WebControls.ToolbarButton )UIUtil.GetToolbarButtonByID(			this.Toolbar1,"btnFilter");
				// The label 筛选 means no filter is active, so the click opens the filter dialog.
				// Any other label means a filter is active, and the click resets the list.
				if (_btnFilter.Text=="筛选")
				{    
					
					// Four comma-separated strings are passed to the filter dialog through
					// Session["strContext"]. They are the column labels, the matching qualified
					// columns, the tables, and the join condition, and they mirror the main
					// frame's query.
					string [] a=new string [4]{"岗位编号,岗位名称,用户帐号","基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称,基础信息_用户口令.用户帐号","基础信息_岗位编号,基础信息_用户口令","基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号"};
					this.Session["strContext"]=a;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",385,320,"parent.frames[\"frame_main\"].innerShortMessage_SelectPerson_main");
					return;

				}
				else
				{
					_btnFilter.Text="筛选";       
					_btnFilter.ImageUrl="../../images/filter.png";
					// Session.Add overwrites any existing Event value. ShowAll reruns the
					// unfiltered query in the main frame.
					Session.Add("Event","ShowAll");

					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].innerShortMessage_SelectPerson_main");
					return ;
				}
				
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				
				Microsoft.Web.UI.WebControls.ToolbarButton  _btnSearch = (Microsoft.Web.UI.WebControls.ToolbarButton )UIUtil.GetToolbarButtonByID(			this.Toolbar1,"btnSearch");
				
				
				
			
				
				
				// Unlike the filter branch, this branch checks the lookup result for null before
				// reading the label.
				if (_btnSearch==null)return;
				if (_btnSearch.Text=="搜索")
				{
					// Opens the search dialog with this page as the form to submit. Page_Load then
					// handles the resulting Search event.
					JSUtil.OpenDialog(this,"../../Production/Working/create_searchdate_dialog.aspx",220,140,"innerShortMessage_SelectPerson_top");
					return;

				}
				else
				{
					
					_btnSearch.Text="搜索";     
					_btnSearch.ImageUrl="../../images/search.png";
					// Restores the search label and icon and asks the main frame to reload the
					// full list.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].innerShortMessage_SelectPerson_main");
					return ;
				}
				
			}

		}
	}
}
