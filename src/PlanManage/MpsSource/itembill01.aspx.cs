/*
 * Toolbar frame of the item bill screen. Exit closes the window, Help opens a static help page or
 * one held in the database, and Query asks another frame to display data. Query sets
 * Session["nobill01disp"] to "disp" and then submits the nobill02 form in frame 'frame02', passing
 * the request through that flag.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class itembill01 : System.Web.UI.Page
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
			case "ToolbarButton - btnExit":
				JSUtil.CloseWindow(this);		
				break;
			case "ToolbarButton - btnHelp":
				string FilePath=Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsSource\\itembill.htm";
				if (System.IO.File.Exists(FilePath))
				{	
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsSource/itembill.htm",250);
				}
				else
				{
					// Checked only when itembill.htm is not on disk. The last fallback alerts a
					// stored message text looked up by number.
					if (DBUtil.IsHelpExists("PlanManage/MpsSource/itembill.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/itembill.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				break;
			case "ToolbarButton - btnQuery":
				Session.Add("nobill01disp","disp");
				JSUtil.SubmitForm(this,"top.frames['frame02'].nobill02");
				break;
			default:
				break;
			}
		}
	}
}
