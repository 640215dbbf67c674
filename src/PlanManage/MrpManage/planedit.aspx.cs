namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlTypes;

	/// <summary>
	/// planedit 的摘要说明。
	/// </summary>
	public class planedit : System.Web.UI.Page
	{
		#region PageLoad
		/// <summary>
		/// Empty handler. The page has no logic of its own.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#region Web Form Designer generated code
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
		#endregion
	}
}
