/*
 * Clears the Session values Event and shownoneinmain2 on every request, first load and postback
 * alike, so an action recorded earlier in Event is dropped whenever this page is loaded.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockonorder_hidden 的摘要描述。
	/// </summary>
	public class lockonorder_hidden : System.Web.UI.Page
	{
	
	#region Web Form 設計器產生的程式碼

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計器為必要的呼叫
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///設計器支援所需的方法 - 請勿使用程式碼編輯器修改
		///這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
		    Session["Event"]=null;
			Session["shownoneinmain2"]=null;
		}

	}
}
