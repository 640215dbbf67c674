namespace brametra.Production.Complete
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	using Microsoft.Web.UI.WebControls;
 

	/// <summary>
	/// ordermateriel 的摘要说明。
	/// </summary>
	public class ordermateriel : System.Web.UI.Page
	{
	 
		#region Web 窗体设计器生成的代码
		#endregion

		/// <summary>
		/// The page has no logic of its own; it only serves as the frame host for the
		/// ordermateriel_* frames.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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

	}
}
