/*
 * A page whose code only attaches an empty Load handler, through InitializeComponent, before the
 * base Init runs.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// class_choose 的摘要说明。
	/// </summary>
	public class class_choose : System.Web.UI.Page
	{
		#region Web 窗体设计器生成的代码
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

		/// <summary>
		/// Does nothing on any request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
