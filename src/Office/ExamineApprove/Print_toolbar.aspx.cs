/*
 * Serves as the toolbar frame of a print dialog. On the first request it stores the link request
 * value in a hidden field named PrintClass and hooks the toolbar's client onbuttonclick to the
 * script function toolbar_onbuttonclick().
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.Office.ExamineApprove;
namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Print_toolbar 的摘要说明。
	/// </summary>
	public class Print_toolbar : System.Web.UI.Page
	{
		protected Toolbar f_toolbar;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The link name read here is the same one Print_main places in sQueryPara, e.g.
				// link=ZLWX.
				this.Page.RegisterHiddenField("PrintClass",Request["link"]);
				f_toolbar.Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");
			}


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
