/*
 * Toolbar frame of the query screen. Query opens the query04.aspx dialog at 500 by 330, Help opens
 * help, and Exit closes the window. The dialog call passes parent.frames['frame02'].query02, the
 * page in the sibling frame, as its last argument.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class query01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
				
		}

		#region Web ???????????????????????????.
		
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: ???????? ASP.NET Web ???????????????????????.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		???????? - ???????? IDE ???? - ??????????????? ??????????
		///		???????
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString())
			{
			case "ToolbarButton - btnQuery":
				JSUtil.OpenDialog(this,"query04.aspx",500,330,"parent.frames['frame02'].query02");
				break;
			case "ToolbarButton - btnHelp":
				// Help is looked up in order: query.htm on disk, then database help registered
				// under query.aspx, then an alert with a stored message.
				string FilePath=Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsSource\\query.htm";
				if (System.IO.File.Exists(FilePath))
				{	
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsSource/query.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("PlanManage/MpsSource/query.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/query.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				break;
			case "ToolbarButton - btnExit":
				JSUtil.CloseWindow(this);		
				break;		
			default:
				break;
			}
		}
	}
}
