namespace brametra.SalesOrder.Result
{
	using System;
	using System.Data.SqlClient ; 
	using System.Web.UI ; 
	using System.Web.UI.WebControls ;
	using Microsoft.Web.UI.WebControls ;

	/// <summary>
	/// personnelproductgrade 的摘要说明。
	/// </summary>
	public class personnelproductgrade : System.Web.UI.Page
	{
	
		/// <summary>
		/// Page with no logic and no login check of its own.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			///Put user code to initialize the page here
		}

		#region Web Form Designer generated code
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
