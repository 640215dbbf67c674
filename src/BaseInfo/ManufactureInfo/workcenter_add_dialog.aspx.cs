using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// workcenter_add_dialog 的摘要说明。
	/// </summary>
	public class workcenter_add_dialog : System.Web.UI.Page
	{

#region 代码编辑器自动生成代码

		/// <summary>
		/// Page lifecycle hookup only; this dialog has no server logic and only wires up Page_Load.
		/// </summary>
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
 
		//--------------------------------------------------------
		//	Features for Events Handling
		//--------------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)

		{
		}  // end of " Page_Load() " function
	
	}   // END	public class workcenter_add_dialog : System.Web.UI.Page
}
