/*
 * Toolbar frame for the delegate pages. Delete starts disabled on the first request and is then
 * switched by EnableDelete or DisableDelete tokens in the comma-separated action query value,
 * which the main frame sends when its selection changes. The closing script points the form back
 * at the bare page URL.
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
	/// Approve_agent_top 的摘要说明。
	/// </summary>
	public class Approve_agent_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				f_toolbar.Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");
                UIUtil.EnableToolbarButton(this.f_toolbar, "删除", false);
			}
			if(Request["action"]!=null)
			{
                // Tokens apply in order, so the last Delete token wins; other tokens are ignored.
                string[] arrRequest = Request["action"].Split(',');
				for(int i=0;i<arrRequest.Length;i++)
					switch(arrRequest[i])
					{
						case "EnableDelete":
                            UIUtil.EnableToolbarButton(this.f_toolbar, "删除", true);
							break;
						case "DisableDelete":
                            UIUtil.EnableToolbarButton(this.f_toolbar, "删除", false);
							break;
					}

				// With the form's action set without a query string, the next postback does not
				// replay the tokens just handled.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Approve_agent_top.aspx'");
			}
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
