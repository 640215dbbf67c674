/*
 * Sets a heading label from the action query-string value. Whenever an action is given, it also
 * emits client script that sets work_middle.action to this page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_middle 的摘要说明。
	/// </summary>
	public class work_middle : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// The label is cleared only on first load, so a postback without a matching action
				// keeps the text already held in view state.
				Label2.Text = "";
			}
			// Each known action maps to one heading. An unrecognised value leaves the label
			// unchanged but still emits the script below.
			if (Request.QueryString["action"] != null)
			{
				if (Request.QueryString["action"] == "manage")
				{
					Label2.Text = "用品管理";
				}
				else if(Request.QueryString["action"] == "budget")
				{
					Label2.Text = "预算管理";
				}
				else if(Request.QueryString["action"] == "purchase")
				{
					Label2.Text = "用品采购";
				}
				else if(Request.QueryString["action"] == "things")
				{
					Label2.Text = "用品统计";
				}
				else if(Request.QueryString["action"] == "branch")
				{
					Label2.Text = "部门统计";
				}
				else if(Request.QueryString["action"] == "store")
				{
					Label2.Text = "库存报警";
				}
				else if(Request.QueryString["action"] == "class")
				{
					Label2.Text = "用品类别";
				}
				else if(Request.QueryString["action"] == "query")
				{
					Label2.Text = "申请查询";
				}
				else if(Request.QueryString["action"] == "pmanage")
				{
					Label2.Text = "采购管理";
				}

				JSUtil.ExecuteBlock(this,"work_middle.action='work_middle.aspx'");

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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
