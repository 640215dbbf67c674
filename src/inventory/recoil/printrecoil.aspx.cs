namespace brametra.inventory.recoil
{
	/// <summary>
	/// printrecoil 的摘要说明。
	/// </summary>
	public class printrecoil : System.Web.UI.Page
	{
		/// <summary>
		/// Placeholder page with no load logic.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		protected override void OnInit(System.EventArgs e)
		{
			// CODEGEN: 该呼叫是 ASP.NET Web 窗体设计器所必需的。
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

	}
}
