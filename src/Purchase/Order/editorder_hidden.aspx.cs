/*
 * Clears the pending toolbar action whenever the page loads, postback or not, by setting
 * Session["Event"] to null, so later frame posts in the same session find no action stored.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb ;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// editorder_hidden 的摘要说明。
	/// </summary>
	public class editorder_hidden : System.Web.UI.Page
	{	
		private void Page_Load(object sender, System.EventArgs e)
		{   
            Session["Event"]=null;
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
