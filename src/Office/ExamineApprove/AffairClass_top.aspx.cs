/*
 * Drives the toolbar frame of the affair category pages. The Delete and Edit buttons start
 * disabled and are then switched by comma-separated tokens in the action query value, and one
 * token opens help instead. After any tokens are handled, a script points the form back at the
 * bare page URL. DisplayHelpInfo first looks for a static help file, then for a help entry known
 * to DBUtil, and otherwise shows an alert.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Office.ExamineApprove
{
	/// <summary>
    /// AffairClass_top 的摘要说明。
	/// </summary>
    public class AffairClass_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

            this.f_toolbar.Attributes.Add("onbuttonclick", "toolbar_onbuttonclick()");

            if (!IsPostBack)
            {
                // Buttons are disabled only on the first request; after that they change only
                // through action tokens.
                UIUtil.EnableToolbarButton(f_toolbar, "删除", false);
                UIUtil.EnableToolbarButton(f_toolbar, "修改", false);
            }
            if (Request["action"] != null)
            {
                // Tokens apply left to right, so with "EnableDelete,DisableDelete" Delete ends
                // disabled; unknown tokens are ignored.
                string[] arrRequest = Request["action"].Split(',');
                for (int i = 0; i < arrRequest.Length; i++)
                    switch (arrRequest[i])
                    {
                        case "EnableDelete":
                            UIUtil.EnableToolbarButton(f_toolbar, "删除", true);
                            break;
                        case "DisableDelete":
                            UIUtil.EnableToolbarButton(f_toolbar, "删除", false);
                            break;
                        case "EnableEdit":
                            UIUtil.EnableToolbarButton(f_toolbar, "修改", true);
                            break;
                        case "DisableEdit":
                            UIUtil.EnableToolbarButton(f_toolbar, "修改", false);
                            break;
                        case "Toolbarbuttonclick":
                            this.DisplayHelpInfo();
                            break;
                    }

                // With the form's action set to the page without a query string, the next postback
                // does not replay the tokens just handled.
                JSUtil.ExecuteBlock(this, "document.forms[0].action='AffairClass_top.aspx'");
            }
		}

        //显示帮助信息
        private void DisplayHelpInfo()
        {
            // The existence check uses the disk path under the application root, while the window
            // below opens the matching URL.
            string sPath = this.MapPath(Request.ApplicationPath) + "\\help\\Office\\ExamineApprove\\AffairClass.htm";
            if (System.IO.File.Exists(sPath))
            {
                JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Office/ExamineApprove/AffairClass.htm", 250);
            }
            else if (DBUtil.IsHelpExists("Office/ExamineApprove/AffairClass.aspx"))
            {
                // Used when there is no static file but DBUtil reports a help entry; Help.aspx
                // serves it by the FileName key.
                JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/ExamineApprove/AffairClass.aspx", 250);
            }
            else
                JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));

        }

		#region Web Form 设计器生成的代码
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
		#endregion
	}
}
