/*
 * Does no server-side work: the Load handler wired by InitializeComponent has an empty body, so
 * the page renders only what its markup declares.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using brametra;
	
namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// Item_dialog 的摘要说明。
	/// </summary>
	public class Item_dialog : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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

	}
}
