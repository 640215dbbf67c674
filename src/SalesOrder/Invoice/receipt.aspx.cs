namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	
	/// <summary>
	///		receipt 的摘要说明。
	/// </summary>
	public class receipt : System.Web.UI.Page
	{
		#region Page load 事件
		/// <summary>
		/// Host page only; it has no logic of its own.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}
		#endregion Page load 定义结束

		#region Web 窗体设计器生成的代码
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
			//register event
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
