/*
 * Its code-behind has no logic: Init only runs the designer wiring, and the load handler is empty,
 * so no data is read or written here.
 */
namespace brametra.PlanManage.MrpSource
{
	#region 系统引用名称空间声明,自动增加,建议不要修改这里 Using NameSpaces

	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	#endregion

	/// <summary>
	/// revertrow 的摘要说明。
	/// 计划管理：MRP计算——>还原预测销售
	/// </summary>
	public class revertrow : System.Web.UI.Page
	{

		#region 用户代码 User Codes

		#endregion


		#region 系统生成代码 Web Form Designer Definitions 请不要手动修改此区域内的代码 do not modify codes below

		/// <summary>
		/// Left empty: the page neither reads nor binds data.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{			
		}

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
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion
	}
}
