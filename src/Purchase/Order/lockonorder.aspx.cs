using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockonorder 的摘要描述。
	/// </summary>
	public class lockonorder : System.Web.UI.Page
	{
	
	#region Web Form 設計器產生的程式碼

		/// <summary>
		/// Wires Page_Load before base.OnInit raises Init; the page has no code-behind logic.
		/// </summary>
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


		/// <summary>
		/// Empty on purpose: this page only hosts the frames.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		
		
		}

	}
}
