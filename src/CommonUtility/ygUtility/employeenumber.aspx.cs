/*
 * A dialog for choosing one or more staff accounts from a check list filled from 基础信息_员工编号. OK
 * stores the chosen accounts in Session["thingNumber"] as a string array in list order, returns
 * "SubmitForm" and closes. Choosing nobody only raises an alert.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace brametra.CommonUtility.ygUtility
{
	/// <summary>
	/// 选择人员（可多选）：确定时 Session["thingNumber"] 为选中人员的用户帐号数组，返回 "SubmitForm"。
	/// 打开它的页面（公文催办的附送、公文类别和密级的权限）以逗号连接这些帐号。
	/// </summary>
	public class employeenumber : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBoxList cblEmployee;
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
				// Employees without a user account are left out, so every item has a non-empty
				// value.
				db.ExecuteSelectCommand("select 用户帐号,员工姓名 from 基础信息_员工编号 where 用户帐号<>'' order by 员工编号", "基础信息_员工编号");
				DataTable dt = db.theDataSet.Tables["基础信息_员工编号"];
				for (int i = 0; i < dt.Rows.Count; i++)
					cblEmployee.Items.Add(new ListItem(dt.Rows[i]["员工姓名"].ToString() + "（" + dt.Rows[i]["用户帐号"].ToString() + "）", dt.Rows[i]["用户帐号"].ToString()));
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Joins the checked values with commas and then splits them again. For example,
			// checking "a" and "b" gives "a,b", which becomes {"a","b"}.
			string strAccounts = "";
			foreach (ListItem item in cblEmployee.Items)
			{
				if (item.Selected)
					strAccounts += (strAccounts == "" ? "" : ",") + item.Value;
			}
			if (strAccounts == "")
			{
				JSUtil.Alert(this, "请选择人员！");
				return;
			}
			Session["thingNumber"] = strAccounts.Split(',');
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
