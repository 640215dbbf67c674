/*
 * Handles the toolbar of the forecast-number query frame; the page has no load logic, so all
 * behaviour lives in the click handler. Query passes query04.aspx to JSUtil.OpenDialog, naming the
 * query02 page in frame02 as the last argument. Exit closes the window, and Help chooses among
 * three help sources.
 */
namespace brametra.PlanManage.MrpSource
{
	#region 系统引用名称空间声明,自动增加,建议不要修改这里 Using NameSpaces

	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO;
	using CrystalDecisions.Web;
	using CrystalDecisions.CrystalReports.Engine;
	using brametra.CustomControl;

	#endregion

	/// <summary>
	/// Query01 的摘要说明。
	/// 计划管理：MRP计算——>取参数——>选择预测销售单号
	/// </summary>
	public class query01 : System.Web.UI.Page
	{

		#region 用户代码 User Codes

		#endregion


		#region 系统生成代码 Web Form Designer Definitions 请不要手动修改此区域内的代码 do not modify codes below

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

		#endregion

		/// <summary>
		/// Buttons are told apart only by the string their ToString returns, so renaming a button
		/// id in the markup stops its branch from matching. A sender that matches no branch falls
		/// through with no action.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//选择按钮
			if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"query04.aspx",500,330,"top.frames['frame02'].query02");
				return;
			}
				//退出按钮
			else if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
				//帮助按钮
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Prefers a static help page under the application's help folder, then a help
				// entry known to DBUtil. Message 1400 from ZenberiaDataBase is shown only when
				// neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\PlanManage\MrpSource\query.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpSource/query.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpSource/query.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/query.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400)); 
				}
				return;
			}			
		}
	}
}
