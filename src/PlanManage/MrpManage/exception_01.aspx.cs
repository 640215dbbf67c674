/*
 * Toolbar page that closes its window, opens help, or sends a report to a shared print page,
 * depending on which toolbar button was clicked. Each branch ends with return, so one click runs
 * exactly one action.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using System.Web.Security;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;

namespace brametra.PlanManage.MrpManage
{
	public class exception01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}

		protected override void OnInit(EventArgs e)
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing the clicked button's ToString text with a fixed
			// string, so renaming a button ID silently disables its branch.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}			
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help lookup falls back in order: a static page under the application's help
				// folder, then help held in the database shown through Help.aspx, then an alert
				// with message 1400.
				if (File.Exists(Server.MapPath(Request.ApplicationPath) +
					@"\help\PlanManage\MrpManage\exception.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +
						"/help/PlanManage/MrpManage/exception.htm",250);
				}
				else 
				{
					if (DBUtil.IsHelpExists("PlanManage/MrpManage/exception.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +
							"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/exception.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}						
			if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				ReportDocument cryRpt = new ReportDocument();
				cryRpt.Load(Server.MapPath(Request.ApplicationPath+@"/PlanManage/MrpManage/CrystalReport2.rpt"));
				// The loaded report object is handed to the print page through the reportSource
				// session entry, since a redirect cannot carry an object.
				Session["reportSource"]=cryRpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				return;
			}		
		}

		
	}
}
