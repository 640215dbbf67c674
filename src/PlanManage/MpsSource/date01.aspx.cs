/*
 * Toolbar frame of the date calculation screen. Exit closes the window, Help opens a static help
 * page or falls back to one held in the database, and Calculate hands the work to the date02 page
 * in frame 'frame02'. The hand-off sets Session["date02Calculate"] and then submits that frame's
 * form, so date02's Page_Load finds the flag on its postback.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class date01 : System.Web.UI.Page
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
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				string FilePath=Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsSource\\date.htm";
				if (System.IO.File.Exists(FilePath))
				{	
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsSource/date.htm",250);
				}
				else
				{
					// Reached only when the static help file is missing. If the database has no
					// help either, a stored message text fetched by number is shown instead.
					if (DBUtil.IsHelpExists("PlanManage/MpsSource/date.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/date.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnCalculate")
			{
				Session.Add("date02Calculate","calculate");
				JSUtil.SubmitForm(this,"top.frames['frame02'].date02");
			}
		}

	}
}
