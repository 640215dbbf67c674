/*
 * Top-frame toolbar of the related-files window. Save sets Session["Event"] to "FileSave" and
 * resubmits the main frame's item_Correlation form, whose Page_Load then stores the uploads and
 * closes the window. Exit closes the top window directly.
 */
namespace brametra.ProductData.Item
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;
    
    /// <summary>
    /// item_correlation_top 的摘要说明。
    /// </summary>
    public class item_correlation_top : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {	
			if ( this.Session["uid"] == null || this.Session["uid"].ToString() == "")
			{ 
				// 当客户端导航到一个非授权的网页，重定向到等待授权窗口
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}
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
            this.Toolbar1.ButtonClick += new EventHandler(Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Both checks run independently; only one can match, because the sender text carries a
            // single button ID.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.ExecuteBlock(this, "top.close()");
            }	
            if (sender.ToString() == "ToolbarButton - btnSave")
            {
                // Read and cleared by item_Correlation.Page_Load on the resubmitted main frame.
                this.Session["Event"]="FileSave";
                JSUtil.ExecuteBlock(this, "scroll();");
                //刷新
                JSUtil.SubmitForm (this, "parent.frames[\"frame_main\"].item_Correlation");

            }	

        }
    }
}
