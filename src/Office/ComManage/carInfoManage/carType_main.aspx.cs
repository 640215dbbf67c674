/*
 * Dialog code for adding or editing one 协同办公_车辆类型表 row. Edit mode exists only when
 * ViewState["OldNo"] holds the original 类型型号. On save, both fields must be non-blank and the new
 * number must not belong to another row; then the row is inserted or updated over one connection
 * that the finally block closes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// 车辆类型的增加/修改对话框（carType.htm 的框架）：top1 "修改"时把选中行"类型型号,类型名称,"放在
	/// Session["RowInfo"]，"增加"时不放；保存后让 main_carType 刷新（Session["Event"]="ReInit"，返回 SubmitForm）。
	/// </summary>
	public class carType_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TypeNo;
		protected System.Web.UI.WebControls.TextBox TypeName;

		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack && Session["RowInfo"] != null)
			{
				// Consumed on first load only, and removed right away, so a later add-mode opening
				// starts empty.
				string[] row = Session["RowInfo"].ToString().Split(',');
				Session.Remove("RowInfo");
				// Keeps the original key so an update can rename 类型型号 and still target the right
				// row.
				ViewState["OldNo"] = row[0];
				TypeNo.Text = row[0];
				// A missing name field becomes "".
				TypeName.Text = row.Length > 1 ? row[1] : "";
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() != "ToolbarButton - btnSave")
				return;
			if (TypeNo.Text.Trim() == "" || TypeName.Text.Trim() == "")
			{
				JSUtil.Alert(this, "类型型号和类型名称不可为空！");
				return;
			}
			System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand();
			me.Connection = sqlConnection1;
			me.Parameters.AddWithValue("@typeNo", TypeNo.Text.Trim());
			me.Parameters.AddWithValue("@typeName", TypeName.Text.Trim());
			// With no old number the parameter is "", and the duplicate check then excludes only a
			// blank number, which is already refused above.
			me.Parameters.AddWithValue("@oldNo", ViewState["OldNo"] == null ? "" : ViewState["OldNo"].ToString());
			sqlConnection1.Open();
			try
			{
				me.CommandText = " select count(*) from 协同办公_车辆类型表 where 类型型号=@typeNo and 类型型号<>@oldNo ";
				// Any other row already using the number stops the save before any write.
				if (Convert.ToInt32(me.ExecuteScalar()) > 0)
				{
					JSUtil.Alert(this, "类型型号已经存在，请重新输入！");
					return;
				}
				if (ViewState["OldNo"] == null)
					me.CommandText = " insert into 协同办公_车辆类型表(类型型号, 类型名称) values(@typeNo, @typeName) ";
				else
					me.CommandText = " update 协同办公_车辆类型表 set 类型型号=@typeNo, 类型名称=@typeName where 类型型号=@oldNo ";
				// Runs the insert or the update, whichever was chosen above.
				me.ExecuteNonQuery();
			}
			finally
			{
				// Closes the connection on the duplicate-number return as well.
				sqlConnection1.Close();
			}
			Session["Event"] = "ReInit";
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}
	}
}
