/*
 * Collects search text in a dialog and passes it to the grid through session. OK stores
 * Event=Search with the text as EventArg, returns "SubmitForm" as the dialog result and closes the
 * window; Cancel only closes it. A request without a logged-in uid is redirected to the login
 * notice.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage {
        /// <summary>
        /// mpsedit_search_frame 摘要。
        /// </summary>
        public class mpsedit_search_frame : System.Web.UI.Page {

        #region 控件声明
        protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        #endregion

        private void Page_Load(object sender, System.EventArgs e) {
            //检查用户是否登录
            if (Session["uid"] == null || Session["uid"].ToString() == "") {
                //转向警告界面
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
            }

        }
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// 确定、取消按钮相应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
            //如按“取消”按钮
            if (sender.ToString() == "ToolbarButton - btnCancel") {
                //关闭对话框
                JSUtil.CloseWindow(this);
            }
            else{
                //如按"确定"按钮
                if (sender.ToString() == "ToolbarButton - btnOK"){
                    // The top frame sees Event=Search, relabels its search button and submits the
                    // right frame. There ShowSearchResult escapes this text and matches it against
                    // five columns.
                    Session.Add("Event","Search");
                    Session.Add("EventArg",this.txtSearch.Text);
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                    JSUtil.CloseWindow(this);
                }
            }
        }
    }
}
