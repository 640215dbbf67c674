namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;

	/// <summary>
	///		客户地址选择
	/// </summary>
	public class clientaddress_choose : System.Web.UI.Page
	{

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The page has no code of its own; this override only wires Page_Load through
		/// InitializeComponent before the base Init runs.
		/// </summary>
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

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
