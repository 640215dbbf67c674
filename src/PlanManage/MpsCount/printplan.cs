namespace  brametra.PlanManage.MpsCount
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CrystalDecisions.CrystalReports;

	/// <summary>
	/// printplan 的摘要说明。
	/// </summary>
	public class printplan : System.Web.UI.Page
	{ 
		/// <summary>
		/// Nothing runs on load; this page only wires up its Load event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is attached before
		/// the Load event fires.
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
