/*
 * Renders its markup without server logic. OnInit wires the empty Page_Load to the Load event
 * through InitializeComponent and then calls the base OnInit, so no session, query string or
 * database is touched.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_d_selectWPName_dialog.
	/// </summary>
	public class techedit_d_selectWPName_dialog : System.Web.UI.Page
	{

		#region 事件处理

		private void Page_Load (object sender, EventArgs e)
		{
			
		}

		#endregion

		#region Web 窗体设计器生成的代码

		override protected void OnInit (EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent ();
			base.OnInit (e);
		}

		private void InitializeComponent ()
		{
			this.Load += new EventHandler (this.Page_Load);
		}

		#endregion
	}
}
