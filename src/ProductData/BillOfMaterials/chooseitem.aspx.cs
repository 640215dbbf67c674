using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Feature selection form host page: contains feature selection form
	/// and <see cref="chooseitem_left"/> form and <see cref="chooseitem_main"/> form
	/// (a cFeature tree view form and oid setting form seperately).
	/// </summary>
	public class chooseitem : System.Web.UI.Page
	{
		

		#region  Page 窗体设计器生成的代码

		/// <summary>
		/// Pure frameset host; the page itself does no work.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Nothing to initialise beyond the designer wiring; the frames do their own login checks.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		#endregion
         
	}
}
