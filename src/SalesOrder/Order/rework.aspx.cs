/*
 * Defines a page whose load handler is empty; OnInit only attaches that handler through
 * InitializeComponent before base initialization, so the page runs no logic of its own.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Security.Cryptography;

//CrystalReport
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using DataTransformService;

namespace brametra.SalesOrder.Order
{
	public class rework : System.Web.UI.Page
	{


		private void Page_Load(object sender, System.EventArgs e)
		{
	
		}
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
	}
}
