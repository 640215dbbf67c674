/*
 * The page's code does nothing on load: InitializeComponent only attaches the empty Page_Load to
 * the Load event.
 */
#region

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

namespace brametra.SalesOrder.Invoice
{
    /// <summary>
    /// batchid_choose 的摘要说明。
    /// </summary>
    public class batchid_choose : Page
    {
        #region 数据窗体成员

        #region Page_Load

        private void Page_Load(object sender, EventArgs e)
        {
        } 

        #endregion

        #endregion

        #region ASP.NET生成代码

        #region Override

        /// <summary>
        /// Attaches the Load handler before base.OnInit, so the empty Page_Load still runs on every
        /// request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        #endregion
    }
}
