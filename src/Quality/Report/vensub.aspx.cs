/*
 * Points the client form vensub01 at vensub01.aspx and passes ven=V when this page's own ven query
 * value is exactly "V" (case-sensitive, so "v" gives ven=S). Any other ven value gives ven=S, and
 * without a ven parameter no script is sent, so the form keeps the action from its markup.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.Quality.Report
{
	/// <summary>
	/// vensub 的摘要说明。
	/// </summary>
	public class vensub : System.Web.UI.Page
	{

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		//页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString["ven"]!=null)
				if(Request.QueryString["ven"].Equals("V"))
				{
					JSUtil.ExecuteBlock(this, "window.document.vensub01.action='vensub01.aspx?ven=V';");

				}
				else
					JSUtil.ExecuteBlock(this, "window.document.vensub01.action='vensub01.aspx?ven=S';");
		}
	}
}
