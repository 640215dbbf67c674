/*
 * Serves the toolbar shown in frame_top above the approval list and relays its commands to
 * Approve_main in the sibling frame_main. The action query value may list several commands
 * separated by commas. EnableApprove and DisableApprove come from Approve_main's selection
 * handler, and ToolbarButtonclick carries the pressed button in Args. The Search and Filter
 * buttons double as toggles: their text tells whether a narrowed list is showing. Session["Event"]
 * triggers a resubmit of the main frame with the matching action.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using Microsoft.Web.UI.WebControls;

	public class Approve_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected Microsoft.Web.UI.WebControls.ToolbarButton theButton;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Only on first load: wires the client click handler and starts with 审批 disabled,
				// since no row is selected yet.
				f_toolbar.Attributes.Add("onbuttonclick", "toolbar_onbuttonclick()");
				UIUtil.EnableToolbarButton(f_toolbar,"审批",false);
			}

			if(Request["action"]!=null)
			{
				// Commands run in list order, e.g. action=DisableApprove,ToolbarButtonclick
				// disables 审批 and then handles the button named in Args.
				string[] action=Request["action"].Split(new char[]{','});
				for(int i=0; i<action.Length; i++)
				{	
					switch(action[i])
					{						
						case "EnableApprove":	//打开审批按钮
							UIUtil.EnableToolbarButton(f_toolbar,"审批",true);
							break;
						case "DisableApprove": //关闭审批按钮
							UIUtil.EnableToolbarButton(f_toolbar,"审批",false);
							break;
						case "ToolbarButtonclick":
							ToolbarButtonclick(Request["Args"]);
							break;
					}
				}
				// Drops the query part of the form's target so the next postback does not replay
				// these commands.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Approve_top.aspx'");
			} 

			if(Session["Event"]!=null)
			{
				// A pending Search or Filter switches that button to 全部 and makes the main frame
				// load the matching result; Session["Event"] is cleared afterwards so this happens
				// only once.
				switch(Session["Event"].ToString())
				{
					case "Search":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
						if (theButton != null)
						{
							theButton.Text="全部";
							theButton.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].document.forms[0]", "Approve_main.aspx?action=Search");
						}
						break;
					case "Filter":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar, "btnFilter");
						if (theButton != null)
						{
							theButton.Text = "全部";
							theButton.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].document.forms[0]", "Approve_main.aspx?action=Filter" );
						}
						break;
				}
				Session["Event"] = null;
			}
		}

		private void ToolbarButtonclick(string Args)
		{
			switch (Args)
			{
				case "Search":
					theButton = UIUtil.GetToolbarButtonByID(f_toolbar, "btnSearch");
					// The button text is the state: 搜索 opens the search dialog, while anything
					// else (全部 after a search) restores 搜索 and reloads the full list.
					if (theButton.Text == "搜索")
					{
						JSUtil.OpenDialog(this, "../../BaseInfo/UserManage/sys_user_search_dialog.aspx", 
							250, 140, "document.forms[0]");	
					}
					else
					{
						theButton.Text = "搜索";
						theButton.ImageUrl = "../../images/search.png";
						JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].document.forms[0]", "Approve_main.aspx?action=ShowAll");
					}
					break;
				case "Filter":
					theButton = UIUtil.GetToolbarButtonByID(f_toolbar, "btnFilter");
					if (theButton != null)
					{
						if(theButton.Text=="筛选")
						{
							// Context for the filter dialog, in order: display names, the matching
							// SQL columns, the tables, the join plus the current-user condition
							// used by Approve_main's queries, and value–label pairs for 审批 that
							// agree with ItemDataBound's mapping.
							string[] context = new string[]{"类别,申请人,申请时间,申请部门,审批",
															"协同办公_事务类别.类别名称 ,协同办公_事务申请.申请人,协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,协同办公_审批建立.审批标志",  
															"协同办公_审批建立,协同办公_事务申请,协同办公_事务类别",
															"协同办公_审批建立.申请序号=协同办公_事务申请.申请序号 AND 协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND "
																+ "  ( 协同办公_审批建立.审批代理人='" + Session["uid"].ToString() +
															"' OR (协同办公_审批建立.审批代理人 is null AND 协同办公_审批建立.审批人='"+Session["uid"].ToString()+"'))  ",
															"审批,Y,同意,N,不同意,0,未审批"};		
							Session["strContext"] = context;
							JSUtil.OpenDialog( this, "../../CommonUtility/xuUtility/filter.htm", 380, 310, "document.forms[0]");
						}
						else
						{
							theButton.Text = "筛选";
							theButton.ImageUrl = "../../images/filter.png";
							JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].document.forms[0]", "Approve_main.aspx?action=ShowAll");
						}
					}
					break;
				case "Help":
					// Help is looked up first as a static file under the application's help
					// folder, then through DBUtil.IsHelpExists; otherwise the text from Info(1400)
					// is shown as an alert.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Office\ExamineApprove\Approve.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/help/Office/ExamineApprove/Approve.htm",250);
					}
					else if(DBUtil.IsHelpExists("Office/ExamineApprove/Approve.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName="+"Office/ExamineApprove/Approve.aspx",250);
					}
					else
					{
						ZenberiaDataBase dbUtilHelp = new ZenberiaDataBase();
						JSUtil.Alert(this,dbUtilHelp.Info(1400));
					}
					break;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
