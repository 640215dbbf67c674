/*
 * Code-behind for the createformal page that only wires an empty Page_Load to the Load event, so
 * the page renders its markup with no server-side logic.
 */
namespace brametra.inventory.Production
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	
	#region public class createformal : Page
	//------------------------------------------------
	//		 class createformal:Page
	//  用于处理入库单查询界面产生各种Event的代码文件
	//------------------------------------------------
	public class createformal : Page
	{
		#region private void Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		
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
	#endregion
}
