/*
 * Page with no logic of its own: Page_Load is wired to Load in InitializeComponent but does
 * nothing, so only the page markup is rendered.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;


namespace brametra.inventory.Adjust
{
	/// <summary>
	///removeaffirm 的摘要说明。
	/// </summary>
	public class removeaffirm : System.Web.UI.Page
	{
		#region 服务器控件声明

		#endregion

		#region 页面事件方法

		/// <summary>
		/// Empty handler that runs on every load through the wiring in InitializeComponent.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#endregion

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
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


	}
}
