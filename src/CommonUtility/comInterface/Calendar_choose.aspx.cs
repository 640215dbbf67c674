/*
 * Defines a page whose only server-side work is wiring a Load handler that does nothing, so it
 * adds no behaviour of its own.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.CommonUtility.comInterface
{
	public class Calendar_choose : System.Web.UI.Page
	{
		#region Control Declarations
		#endregion

		#region Private Member Variables
		#endregion
		#region Web Form Designer generated code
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
			this.Load += new EventHandler(this.Page_Load);		
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Does nothing on either a first load or a postback.
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{
		}
		#endregion
	}
}
