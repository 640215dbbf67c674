/*
 * Search dialog page that collects a search term and hands it back to the window that opened it.
 * On OK it rejects an empty term, stores Event "Search" and the term in session, sets
 * window.returnValue to "SubmitForm" and closes. Cancel just closes the window.
 */
using System;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 查询页面
	/// </summary>
	public class wang_search_frame : System.Web.UI.Page
	{
		#region "成员变量,属性,私有函数定义"
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtSearch;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;       
		#endregion

        #region "Windows 窗体设计"
        /// <summary>
        /// 处理页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Response.End stops the request here, so no return is needed after it.
				Response.End();
			}                     
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
            }

            if (sender.ToString() == "ToolbarButton - btnOk")
            {
                // Only an exactly empty string is rejected; a term of spaces passes.
                if (txtSearch.Text == "")
                {
                    JSUtil.Alert(this, "搜索内容不能为空!");
                    return;
                }
                // The search is passed through session rather than the return value, which only
                // signals that a submit should follow.
                Session.Add("Event", "Search");
                Session.Add("EventArg", txtSearch.Text);
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }         
        }
		#endregion

		#region "Web 窗体设计器生成的代码"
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
