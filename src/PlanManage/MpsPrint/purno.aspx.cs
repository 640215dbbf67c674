namespace brametra.PlanManage.MpsPrint 
{
	using System;
	using System.Web.UI ;

	/// <summary>
	/// Summary description for purno.
	/// </summary>
	public class purno : System.Web.UI.Page
	{
	
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Nothing is done on load; the page sets no state in code.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before Load fires.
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
