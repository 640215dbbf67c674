/*
 * Only checks that a user is logged in. When Session["uid"] is missing or empty, the request is
 * redirected to the login page under the application path and ended; otherwise the page renders
 * with no server-side logic.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipclassify 的摘要说明。
	/// </summary>
	public class equipclassify : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				this.Response.End();
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
