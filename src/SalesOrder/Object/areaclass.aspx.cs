namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DataTransformService;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;

	/// <summary>
	/// Summary description for areaclass.
	/// </summary>
	public class areaclass : System.Web.UI.Page
	{
		
		#region [ Page_Load ]

		/// <summary>
		/// This page does no work on load and has no sign-in check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		#endregion
		#region [ Web Form Designer generated code ]

		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is attached before
		/// the Init phase finishes.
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
