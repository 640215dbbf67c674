/*
 * Code-behind with no logic of its own. Page_Load is wired but empty, so the page renders only
 * what its markup declares, with no session, query or database work on the server.
 */
using System;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Purchase.Money
{
	/// <summary>
	/// comeinconfirm 的摘要说明。
	/// </summary>
	public class comeinconfirm : System.Web.UI.Page
	{
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持。这个方法的内容
			// 不能用代码编辑器修改。
			//
			this.InitializeComponent();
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
