/*
 * Query dialog for purchase order entry: OK stores the trimmed start and end order numbers in
 * Session["myQueryCondition1"] and ["myQueryCondition2"] and then calls JSUtil.ConfirmDialog,
 * while Cancel calls JSUtil.CloseWindow without touching the session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// createorder_query 的摘要说明：采购订单录入的查询对话框。
	/// 确定时把起止采购订单号放进 Session["myQueryCondition1"] / ["myQueryCondition2"]（createorder_left 以
	/// CG_createorder_left_query 查询），返回 "SubmitForm" 使 createorder_left 重新提交。
	/// </summary>
	public class createorder_query : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtStartNum;
		protected System.Web.UI.WebControls.TextBox txtEndNum;
		protected System.Web.UI.WebControls.Button btnOK;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in uid are redirected to the login page, and Response.End
			// stops further processing.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Blank boxes are stored as empty strings rather than left unset.
			Session["myQueryCondition1"]=txtStartNum.Text.Trim();
			Session["myQueryCondition2"]=txtEndNum.Text.Trim();
			JSUtil.ConfirmDialog(this);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseWindow(this);
		}
	}
}
