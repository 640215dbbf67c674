/*
 * A page with no server-side behaviour: OnInit attaches an empty Page_Load handler before base
 * initialisation, so a request only renders the page's markup.
 */
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.InnerResource
{
	public class booksliterature_edit : System.Web.UI.Page
	{
	
		#region Page_Load - 首次载入...
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region OnInit - 重载OnInit，用来初始化各个控件的OnCommand。
		
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent - 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
