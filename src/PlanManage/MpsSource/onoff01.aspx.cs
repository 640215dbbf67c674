/*
 * Toolbar frame for closing and reverting orders. Close and Revert redirect this frame to
 * closeorder.aspx or revertorder.aspx under the application root, Exit closes the window, and Help
 * opens help. Help first looks for onoff.htm on disk, then for database help registered under
 * onoff.aspx, and otherwise alerts a stored message.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class onoff01 : System.Web.UI.Page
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
			case "ToolbarButton - btnClose":
				// Response.Redirect ends the response here, so nothing after it in this request
				// runs, including the break.
				Response.Redirect(Request.ApplicationPath+"/PlanManage/MpsSource/closeorder.aspx");		
				break;
			case "ToolbarButton - btnRevert":
				Response.Redirect(Request.ApplicationPath+"/PlanManage/MpsSource/revertorder.aspx");		
				break;
			case "ToolbarButton - btnHelp":
				string FilePath=Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsSource\\onoff.htm";
				if (System.IO.File.Exists(FilePath))
				{	
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsSource/onoff.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("PlanManage/MpsSource/onoff.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/onoff.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				break;
			default:
				break;
			}
		}
	}
}
