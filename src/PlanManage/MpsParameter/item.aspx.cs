/*
 * Attaches an empty Load handler and nothing else, so the page runs no server-side logic of its
 * own.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsParameter
{
	//主机：销售件结构数据表（计划管理_销售件结构）
	//明细：子件数据项表（计划管理_子件数据项）
	public class item : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Raising Init only after InitializeComponent keeps the Load wiring in place before
			// the page lifecycle continues.
			base.OnInit(e);
		}
		#endregion

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
