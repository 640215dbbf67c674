using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls; 

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_f_selectMeasureID_dialog.
	/// </summary>
	public class techedit_f_selectMeasureID_dialog : System.Web.UI.Page
	{
        //页面加载函数
		private void Page_Load(object sender, System.EventArgs e)
		{

		}
         
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The dialog's markup does the selecting; the code-behind only wires the empty load
		/// handler.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is attached before
			// the Init phase finishes.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
	}
}
