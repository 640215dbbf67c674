/*
 * Minimal page code-behind whose only behaviour is attaching an empty Page_Load handler during
 * Init, so the server runs no logic of its own here.
 */
#region using...
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using Microsoft.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.Drawing.Imaging; 
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
//////////////////////////////////////////////////////////////////
#endregion

namespace brametra.SalesOrder.Order
{
    /// <summary>
    /// printno 的摘要说明。
    /// </summary>
    public class printno1 : System.Web.UI.Page
    {
        #region Web 窗体
        /// <summary>
        /// Empty. It runs only because InitializeComponent attaches it, and any per-request work
        /// would go here.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Called after the handler is attached, so the Load subscription is in place before
            // the page goes on.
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
