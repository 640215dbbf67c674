/*
 * Code-behind for a page holding the designer-declared tree view f_tvMenu. Page_Load is empty, so
 * nothing in this class fills or changes the tree.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting 
{
	/// <summary>
	/// Meeting_left 的摘要说明。
	/// </summary>
	public class Meeting_left : System.Web.UI.Page
	{
		//---------------------------------------------
		// 使用设计器生成的ASP.NET服务器控件
		protected Microsoft.Web.UI.WebControls.TreeView f_tvMenu;
		//---------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
		/// page raises Load.
		/// </summary>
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
