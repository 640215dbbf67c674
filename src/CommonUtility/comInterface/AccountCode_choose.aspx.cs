/*
 * A Web Forms page with no logic of its own: OnInit attaches the empty Page_Load to Load through
 * InitializeComponent, then base.OnInit raises Init.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using brametra.CustomControl;
using brametra.CommonUtility;


/***************************************************************************************
 * 程序说明:选择框的选择总帐分类主界面
 * 编写时间:2005 年 11 月 06 日
 * 修改时间:
 *          
 * 相关网页:
 *           
 * 
 ***************************************************************************************/
namespace brametra.CommonUtility.comInterface
{
	public class AccountCode_choose : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
		}

		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Calling the base last ensures that handlers attached in InitializeComponent are in
			// place before Init is raised.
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
