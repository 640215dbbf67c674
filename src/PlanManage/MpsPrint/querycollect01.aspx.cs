namespace brametra.PlanManage.MpsPrint
{
    using System;
	using System.Web ; 
	using System.Web.UI ;
	using System.Web.UI.WebControls; 
	using Microsoft.Web.UI.WebControls; 

	/// <summary>
	/// Summary description for querycollect01.
	/// </summary>
	public class querycollect01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString ())
			{
				case "ToolbarButton - btnQuery":
					
					
					// The flag makes querycollect02 forward its part and time fence to frame03 on
					// the postback triggered next.
					Session.Add("query_mpsprintquerycollect","query");
					JSUtil.SubmitForm(this,"parent.frames['frame02'].querycollect02");


					break;
				case "ToolbarButton - btnHelp":

					// A static help file wins over database help. If neither exists, the user gets
					// message 1400 from ZenberiaDataBase.
					if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsPrint\\querycollect.htm"))
					{
						JSUtil.OpenIEWindowRight(this ,Request.ApplicationPath + "/help/PlanManage/MpsPrint/querycollect.htm", 250);	
					}
					else if (DBUtil.IsHelpExists("PlanManage/MpsPrint/querycollect.aspx"))
					{
						JSUtil.OpenIEWindowRight(this ,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/querycollect.aspx" , 250);	
					}
					else
					{
						ZenberiaDataBase TheDataBase = new ZenberiaDataBase() ; 
						JSUtil.Alert(this ,  TheDataBase.Info(1400));
					}

					break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
