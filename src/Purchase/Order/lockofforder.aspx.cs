using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockofforder 的摘要描述。
	/// </summary>
	public class lockofforder : System.Web.UI.Page
	{
	
	#region Web Form 設計器產生的程式碼

		/// <summary>
		/// Wires Page_Load before base.OnInit raises Init; this frameset page has no logic of its
		/// own.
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
		/// Empty on purpose; lock and unlock work is done in lockofforder_frame.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		  
	    }
	}
}
