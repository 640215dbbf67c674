/*
 * Code-behind page that adds no behaviour of its own. OnInit calls InitializeComponent, which only
 * wires Load to an empty Page_Load, and then runs the base Page initialisation, so only the markup
 * is rendered.
 */
namespace brametra.SalesOrder.Statistics 
{
	using System;
	using System.Data.Sql;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	using CrystalDecisions.CrystalReports.Engine;

	
	public class increaseclass : System.Web.UI.Page
	{
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
