/*
 * Serves the outer page of the query dialog, which has no server logic of its own: Page_Load is
 * empty and InitializeComponent only hooks it to Load, so every request, first load or postback,
 * does nothing on the server.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// 储备件订货统计--查询条件
	/// </summary>
	public class editpurchase2_query : System.Web.UI.Page
	{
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
