/*
 * Code-behind for a page with no server-side behaviour: OnInit calls InitializeComponent, which
 * wires the empty Page_Load handler, and then calls the base OnInit, so the page simply renders
 * its markup.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input03 的摘要说明。
	/// </summary>
	public class input03 : System.Web.UI.Page
	{
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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
