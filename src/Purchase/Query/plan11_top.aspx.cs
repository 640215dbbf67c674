/*
 * Handles the toolbar in the top frame. Exit closes the window, Query emits a call to the
 * client-side query() function, and Help opens a help page or shows a message. Buttons are told
 * apart by comparing sender.ToString() with fixed text, and any other text falls through with no
 * effect.
 */
namespace brametra.Purchase.Query
{
	// C# using block
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// plan11_top 继承于 System.Web.UI.Page
	/// </summary>
	public class plan11_top : System.Web.UI.Page
	{


		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web Form 设计器生成的代码

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			this.InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			#region 关闭(btnEXIT)
			// Each matching branch returns at once, so one click runs at most one branch.
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this);
				return;
			}
			#endregion
			#region 查询(btnQuery)
			if( sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.ExecuteStartup(this,"query();");
				return;
			}
			#endregion
			#region 在线帮助(btnOnlineHelp)
			if( sender.ToString()=="ToolbarButton - btnHelp")
			{
 
				//首先查找 ApplicationPath\help\Purchase\Query\plan.htm 文件
				if(System.IO.File.Exists(Server.MapPath(base.Request.ApplicationPath) + @"\help\Purchase\Query\plan.htm"))
				{
					// The file check uses the physical path from Server.MapPath, but the window
					// gets the virtual path. Both must point at the same plan.htm.
					JSUtil.OpenIEWindowRight(this,base.Request.ApplicationPath + @"/help/Purchase/Query/plan.htm",250);
					return;
				}
				//然后查找数据里是否存记录
				if(DBUtil.IsHelpExists("Purchase/Query/plan.aspx"))
				{
					// This is reached only when plan.htm is absent and DBUtil reports a stored
					// help entry for the plan.aspx key.
					JSUtil.OpenIEWindowRight(this,base.Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=Purchase/Query/plan.aspx",250);

					return;
				}

				// When neither help source exists, the page shows the text that db.Info returns
				// for 1400.
				ZenberiaDataBase db = new ZenberiaDataBase();
				JSUtil.Alert(this,db.Info(1400));
				return;            
			}
			#endregion
		}
		#endregion
	}
}
