using System;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_filter_dialog 的摘要说明。
	/// </summary>
	public class equipments_filter_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// The filter dialog has no server-side logic.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        
	}
}
