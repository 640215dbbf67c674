using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;//文件状态相关
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// batch_matertype_dialog 的摘要说明。
	/// </summary>
	public class batch_matertype_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// This dialog page has no server-side logic.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The designer needs InitializeComponent to run before the base Init, which wires up Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
