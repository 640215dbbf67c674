/*
 * Toolbar frame of the material picker. Its Search button opens the search page as a dialog, and
 * Exit closes the window with the return value "SubmitForm". While the session search flag is
 * "Search", each load of this page submits the form of the "mater_right" frame so the list there
 * rebinds with the search text.
 */
namespace brametra.PlanManage.MrpManage
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;
    using brametra;

    /// <summary>
    /// forecastquery_mater_top 的摘要说明。
    /// </summary>
    public class forecastquery_mater_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The flag is not removed here, so every load of this page repeats the submit while it
            // stays set.
            if(Session["forecastqueryEvent"]!=null && Session["forecastqueryEvent"].Equals("Search"))
            {
                JSUtil.SubmitForm(this, "top.frames[\"mater_right\"].forecastquery_mater_right");
            }
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                // Setting the return value before closing lets the window that opened this one
                // submit its form.
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                return;
            }

            if(sender.ToString()=="ToolbarButton - btnSearch")
            {
                // Opens the search page as a 240 by 180 dialog.
                JSUtil.OpenDialog(this,"forecastquery_mater_search.aspx",240,180,"forecastquery_mater_top");
                return;
            }
        }
    }
}
