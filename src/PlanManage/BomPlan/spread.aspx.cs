/*
 * Code-behind with no server logic: the empty Page_Load is attached to Load by
 * InitializeComponent, which OnInit calls before base.OnInit.
 */
using System;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Timers;
using System.Web.Security;
using System.Security.Cryptography;
using System.Web;

namespace brametra.PlanManage.BomPlan
{
	/// <summary>
	/// BomPlanSpread 的摘要说明。
	/// </summary>
	public class spread : System.Web.UI.Page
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
