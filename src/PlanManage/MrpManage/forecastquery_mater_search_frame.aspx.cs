/*
 * Search dialog for the material picker, open only to a logged-in session. Its OK button leaves a
 * search flag and the typed text in session for the material list to filter by, then closes the
 * dialog. Cancel closes the dialog without touching the session.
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
    /// forecastquery_mater_search_frame 的摘要说明。
    /// </summary>
    public class forecastquery_mater_search_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtSearch;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty "uid" session value sends the user to the application's login
            // page.
            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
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
            // Buttons are told apart by comparing the sender's string form, which includes the
            // button ID.
            if(sender.ToString()=="ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            if(sender.ToString()=="ToolbarButton - btnOK")
            {
                // The top frame reads these two keys to submit the list frame, and the list page
                // filters on the text and then removes it.
                Session.Add("forecastqueryEvent","Search");
                Session.Add("forecastqueryEventArg",this.txtSearch.Text);
                // The dialog's return value tells the window that opened it to submit its form.
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }
    }
}
