/*
 * Runs the toolbar frame of a two-frame query page. It reads commands from a comma-separated
 * action parameter, acts on a Session["Event"] value left by a search or filter dialog, and
 * handles toolbar clicks. The search and filter buttons act as toggles keyed on their caption. In
 * the default caption a click opens a dialog; in the "全部" caption a click restores the default and
 * has Query_main.aspx in frame_main show all rows. Session["Event"] is cleared after it is
 * handled, so each dialog result triggers exactly one resubmission of the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ExamineQuery
{
	/// <summary>
	/// Query_top 的摘要说明。
	/// </summary>
	public class Query_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected Microsoft.Web.UI.WebControls.ToolbarButton theButton;


		private void Page_Load(object sender, System.EventArgs e)
		{		
			// The print button starts disabled only on the first GET. On postbacks the toolbar
			// keeps whatever state the previous request left it in.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButton(f_toolbar,"打印",false);
			}
			// Commands are applied left to right, so "EnablePrint,DisablePrint" leaves printing
			// disabled. Entries that match neither case are ignored.
			if (Request["action"] != null)
			{
				string action = Request["action"];
				string[] actions;
				char[] chSeparator = new char[1];
				chSeparator[0]= ',';
				actions =action.Split(chSeparator);
				for(int i=0 ;i < actions.Length ;i++)
				{
					switch(actions[i])
					{
						case "EnablePrint":
							UIUtil.EnableToolbarButton(f_toolbar,"打印",true);
							break;
						case "DisablePrint":
							UIUtil.EnableToolbarButton(f_toolbar,"打印",false);
							break;
					}
				}
				// Points the form back at the bare page URL, so a postback does not carry the
				// action query string again and repeat these commands.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Query_top.aspx'");				
			}
			if (Session["Event"] != null)
			{	
				
				switch (Session["Event"].ToString())
				{
					case "Search":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
						// A missing button skips the main-frame submit, but Session["Event"] is
						// still cleared below.
						if (theButton == null)  break;
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]","Query_main.aspx?action=Search"); 	
						break;					
					case "Filter":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter");
						if (theButton == null)  break;
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]","Query_main.aspx?action=Filter"); 	
						break;
				}
		
				// Clearing the event here means a later postback of this frame will not submit the
				// main frame a second time.
				Session["Event"] = null;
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text "ToolbarButton - &lt;id&gt;". The
		/// checks are independent ifs, but at most one id can match.
		/// </summary>
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{			
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
				// The caption doubles as the toggle state: "搜索" opens the search dialog, and any
				// other caption resets to "搜索" and shows all rows.
				if (theButton.Text == "搜索")
				{	
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"document.forms[0]");										
				}
				else
				{
					theButton.Text = "搜索";
					theButton.ImageUrl = "../../images/search.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]","Query_main.aspx?action=ShowAll"); 	
					
				}
			}
			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter");
				if (theButton == null)  
					return;
				if (theButton.Text == "筛选")
				{
                    // The filter dialog reads this array from the session. Slot 0 holds display
                    // names, slot 1 the matching fields in the same order, slot 2 the tables, slot
                    // 3 the join condition, and slot 4 the column name followed by stored-value
                    // and label pairs.
                    string[] strContext = new string[5];
                    // 显示列 表 过滤条件
                    strContext[0]="类别,填报人,申请时间,申请部门,审批情况";
                    strContext[1] = "协同办公_事务类别.类别名称 ,协同办公_事务申请.填报人,协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,协同办公_事务申请.审批否";
                    strContext[2] = "协同办公_事务申请,协同办公_事务类别";
                    strContext[3] = "协同办公_事务类别.类别编号=协同办公_事务申请.类别";
                    //审批否，
                    strContext[4] = "审批情况,Y,同意,N,不同意,0,未审批,1,不同意且退回,2,审批中";
					Session["strContext"] =strContext;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"document.forms[0]");										
				}
				else
				{
					theButton.Text = "筛选";
					theButton.ImageUrl = "../../images/filter.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]","Query_main.aspx?action=ShowAll"); 	 	
				}			
			}

			if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				// Print is disabled before the main frame is submitted with action=Print.
				UIUtil.EnableToolbarButton(f_toolbar,"打印",false);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]","Query_main.aspx?action=Print"); 	 
			}


			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then a database help entry shown through Help.aspx, and finally an alert with
				// message 1400 from the database.
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Office\ExamineQuery\Query.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/help/Office/ExamineQuery/Query.htm",250);
				}
				else
					if (DBUtil.IsHelpExists("Office/ExamineQuery/Query.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/ExamineQuery/Query.aspx",250);
				}
				else
				{
					ZenberiaDataBase database = new ZenberiaDataBase();
					JSUtil.Alert(this,database.Info(1400));
				}
			}			
		}
	}
}
