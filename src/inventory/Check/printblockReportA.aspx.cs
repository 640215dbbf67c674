/*
 * Handles a page that, on its first load, takes a count stored in Session["count"] and has JSUtil
 * run btn_onclick with that count on the client once the window loads.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using brametra;

namespace brametra.inventory.Check
{
	public class printblockReportA : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack && Session["count"]!=null)
			{
				JSUtil.ExecuteClientScriptOnWindowLoad(this,"btn_onclick("+Session["count"].ToString()+")");				
				// The count is cleared after use, so a refresh does not repeat the client call
				// until Session["count"] is set again.
				Session["count"]=null;
			}
		}

		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "printblockReportA";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
