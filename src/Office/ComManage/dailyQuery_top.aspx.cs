/*
 * Top toolbar frame of the schedule query screen. Filter and Search are toggle buttons: while
 * labelled 筛选 or 搜索 they open a dialog, which leaves Event and EventArg in session. On the next
 * load this page relabels the button 全部 and posts the main frame with Event=Filter or Search.
 * Clicking a button labelled 全部 restores its label and posts the main frame with Event=ShowAll.
 */
namespace brametra.Office.ComManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class dailyQuery_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{	
			
				if (!Page.IsPostBack)
				{	
					// Selection is reset only on first load so it survives postbacks; the 确定
					// button is enabled exactly when it is set.
					Session["Selection"]=null;
				}				
								
				if (Session["Selection"] == null)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定", false);
				}
				else
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定", true);
				}				
				// Event is not cleared here; the main frame clears it after running the search or
				// filter, otherwise every later load here would post the main frame again.
				if (Session["Event"] != null)
				{							
					Microsoft.Web.UI.WebControls.ToolbarButton Button;
					switch(Session["Event"].ToString())
					{							
						case "Search":
							Button = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
							((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).Text="全部";
							((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).ImageUrl="../../images/all.png";					
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].dailyQuery_main","dailyQuery_main.aspx?Event=Search");
							break;
						case "Filter":
							Button = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");						
							((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).Text="全部";
							((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).ImageUrl="../../images/all.png";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].dailyQuery_main","dailyQuery_main.aspx?Event=Filter");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{			
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			Microsoft.Web.UI.WebControls.ToolbarButton Button;
			// Items[1] is taken to be the filter button, and its label is the toggle state checked
			// below.
			Button = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];

			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).Text == "筛选")
				{
					// Hands the filter dialog its column lists and the joined table list through
					// session under strContext.
					string[] Context= new string[3];					
					Context[0]="员工姓名,开始日期,结束日期,事务类型,内容";
					Context[1]="员工姓名,开始日期,结束日期,事务类型,内容";
                    Context[2] = "协同办公_日程安排,基础信息_员工编号 ";
					Session["strContext"] = Context;
					JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"frame_top\"].dailyQuery_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).Text="筛选";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).ImageUrl="../../images/filter.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].dailyQuery_main","dailyQuery_main.aspx?Event=ShowAll");
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{				
				// Search looks its button up by ID rather than by position.
				Button = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if(((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).Text=="搜索")
				{
                    JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/search.htm", 320, 140, "parent.frames[\"frame_top\"].dailyQuery_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).Text="搜索";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)Button).ImageUrl="../../images/search.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dailyQuery_main","dailyQuery_main.aspx?Event=ShowAll");
				}
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
                // A static help page under the application root wins, then help stored in the
                // database, and otherwise an alert shows the text ZenberiaDataBase.Info returns.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\ComManage\\dailyQuery.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/Office\\ComManage\\dailyQuery.htm", 250);
                    return;
                }
                if (DBUtil.IsHelpExists("Office\\ComManage\\dailyQuery.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=Office\\ComManage\\dailyQuery.aspx", 250);
                    return;
                }
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));					
			}	
		}
	}
}
