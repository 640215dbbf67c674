/*
 * Declares a page class that only wires an empty Page_Load to the Load event, so requests do
 * nothing beyond rendering the page's markup.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// groupitem_choose 的摘要说明。
	/// </summary>
    #region groupitem_choose
    public class groupitem_choose : System.Web.UI.Page
	{
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so the Load subscription exists before base.OnInit
			// continues the page lifecycle.
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
	}
    #endregion
}
