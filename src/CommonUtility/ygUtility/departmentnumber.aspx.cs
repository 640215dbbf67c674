/*
 * A dialog for choosing one department from a radio list filled from 基础信息_部门编号. OK stores {部门编号,
 * 部门名称} in Session["thingNumber"], returns "SubmitForm" to the opener and closes. Cancel closes
 * without a return value.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace brametra.CommonUtility.ygUtility
{
	/// <summary>
	/// 选择部门：确定时 Session["thingNumber"] 为 {部门编号, 部门名称}，返回 "SubmitForm"。
	/// 打开它的页面（公文办理的拟制部门）取部门名称。
	/// </summary>
	public class departmentnumber : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList rblDepartment;
		protected System.Web.UI.WebControls.Button btnOK;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				DBZenberia db = new DBZenberia();
				db.ExecuteSelectCommand("select 部门编号,部门名称 from 基础信息_部门编号 order by 部门编号", "基础信息_部门编号");
				DataTable dt = db.theDataSet.Tables["基础信息_部门编号"];
				// Item text is "number name" and the value is the number; btnOK_Click depends on
				// that single space.
				for (int i = 0; i < dt.Rows.Count; i++)
					rblDepartment.Items.Add(new ListItem(dt.Rows[i]["部门编号"].ToString() + " " + dt.Rows[i]["部门名称"].ToString(), dt.Rows[i]["部门编号"].ToString()));
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (rblDepartment.SelectedItem == null)
			{
				JSUtil.Alert(this, "请选择部门！");
				return;
			}
			// Skips the number plus the space to recover the name. For example, text "03 财务部" with
			// value "03" gives Substring(3), which is "财务部".
			string strName = rblDepartment.SelectedItem.Text.Substring(rblDepartment.SelectedValue.Length + 1);
			Session["thingNumber"] = new string[] {rblDepartment.SelectedValue, strName};
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseWindow(this);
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
	}
}
