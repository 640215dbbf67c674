/*
 * OnInit only wires an empty Page_Load. The page does no login check and keeps no state, so its
 * markup alone defines it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
 
using DataTransformService;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// check 的摘要说明。
	/// </summary>
	public class circle_filter_dialog : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}
