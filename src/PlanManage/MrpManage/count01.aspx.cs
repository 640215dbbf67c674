/*
 * Toolbar page that starts a calculation and shows help. Calculate writes "Calculate" to
 * Session["count01_EventArgs"], submits the count06 form in another frame and shows a progress
 * label. On a later load, the label is cleared once Session["count02_EventArgs"] equals "OK". Help
 * looks for a static help file, then for help stored in the database, and otherwise shows an
 * alert.
 */
using System;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlTypes;
using System.IO;
using DataTransformService;
namespace brametra.PlanManage.MrpManage{
	/// <summary>
	/// count01 的摘要说明。
	/// </summary>
	public class count01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Checking for null first stops Equals from being called on a missing session entry.
			if (Session["count02_EventArgs"]!=null && Session["count02_EventArgs"].Equals("OK"))
			{
				Label1.Text=null;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// 关闭当前窗口
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnCalculate")
			{				
				Session.Add("count01_EventArgs",  "Calculate"); 
				// The script names the form count06 inside frame06 of the top window.
				JSUtil.SubmitForm(this,"top.frames['frame06'].count06");
				Label1.Text="正在计算中";
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The file is checked on disk under the application root, but it is opened by its
				// URL path.
				string HelpPath=Server.MapPath(Request .ApplicationPath )+"\\help\\PlanManage\\MrpManage\\count.htm";//检查是否有htm的帮助文件
					if (File.Exists(HelpPath))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/PlanManage/MrpManage/count.htm",250);
					}
					else
						if(DBUtil.IsHelpExists("PlanManage/MrpManage/count.aspx"))//检查数据库中是否有相应的帮助文件
				{		
				JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/count.aspx",250);
				}
					else
					{
						// Reached only when neither a static file nor database help exists;
						// message 1400 is shown as an alert.
						ZenberiaDataBase objdata = new ZenberiaDataBase();
						JSUtil.Alert(this,objdata.Info(1400));
					}
			}
		}
	}
}
