/*
 * Handles the toolbar of the test page set by matching sender.ToString() against "ToolbarButton -
 * " plus the button ID. Exit closes the window. Help opens the static file under the application's
 * help folder when it exists, otherwise the CommonPage help page when DBUtil.IsHelpExists returns
 * true, otherwise an alert whose text is looked up by message number.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.IO;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// 采购计划执行情况(明细)
	/// </summary>
	public class test_top : System.Web.UI.Page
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//关闭窗口
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			//帮助
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Query\\test.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Query/test.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Query/test.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Query/test.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}
	}
}
