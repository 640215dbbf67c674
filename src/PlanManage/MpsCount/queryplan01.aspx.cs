/*
 * Toolbar page for the plan query. Query opens queryplan04.aspx as a 500×330 dialog aimed at the
 * queryplan02 frame, Help opens a help page, and Exit closes the window.
 */
using System;

namespace brametra.PlanManage.MpsCount
{
	public class queryplan01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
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
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the text of sender.ToString(), which includes the button
			// ID.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnQuery":
					JSUtil.OpenDialog(this,"queryplan04.aspx",500,330,"parent.frames['frame02'].queryplan02");
					break;
				case "ToolbarButton - btnHelp":
					// Help falls back in order. First it tries a static queryplan.htm under the
					// application's help folder. Next comes Help.aspx, if DBUtil reports an entry
					// for this page. Otherwise it shows an alert with the text returned by
					// Info(1400).
					if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsCount\\queryplan.htm")  )
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsCount/queryplan.htm",250);
					}
					else //显示无帮助
					{
						if ( DBUtil.IsHelpExists("PlanManage/MpsCount/queryplan.aspx") )
						{
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsCount/queryplan.aspx",250);
						}
						else
						{
							ZenberiaDataBase hde = new ZenberiaDataBase();
							JSUtil.Alert(this,hde.Info(1400));
						}
					}
					break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;				
			}
		}
	}
}
