/*
 * Declares a page whose Page_Load is empty; only the designer wiring of Load exists, so a request
 * runs no server logic of its own.
 */
namespace brametra.inventory.Print
{
	using System;
	using System.Web;
	using System.Data.SqlClient;
	using System.Web.Services;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls; 

	using DataTransformService;

	public class purchase : System.Web.UI.Page
	{

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        #region ============Web 窗体设计器生成的代码============
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached before base.OnInit, matching the wiring order of the other
            // print pages.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += new System.EventHandler(Page_Load);
        }
        #endregion
	}
}
