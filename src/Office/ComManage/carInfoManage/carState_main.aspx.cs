/*
 * Dialog code for adding or editing one 协同办公_车辆状态管理 row. The presence of ViewState["OldNo"] is the
 * only marker of edit mode, and it also holds the key of the row to update. Saving validates the
 * two required fields and checks that 状态型号 is unique apart from the edited row. It then inserts or
 * updates inside one opened connection, which the finally block always closes.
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
	/// 车辆状态的增加/修改对话框（carState.htm 的框架）：top1 "修改"时把选中行"状态型号,状态名称,状态类型,"放在
	/// Session["RowInfo"]，"增加"时不放；保存后让 main_carState 刷新（Session["Event"]="ReInit"，返回 SubmitForm）。
	/// </summary>
	public class carState_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox StateNo;
		protected System.Web.UI.WebControls.TextBox StateName;
		protected System.Web.UI.WebControls.TextBox StateType;

		/// <summary>
		/// Opened only while saving and closed in the finally block.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Read on first load only, so postbacks keep what the user typed.
			if (!IsPostBack && Session["RowInfo"] != null)
			{
				string[] row = Session["RowInfo"].ToString().Split(',');
				// Removed at once, so the next opening without a selection starts in add mode
				// instead of reusing this row.
				Session.Remove("RowInfo");
				// The old number is kept apart from the text box, so the update can still find the
				// row after the user changes 状态型号.
				ViewState["OldNo"] = row[0];
				StateNo.Text = row[0];
				// The trailing comma adds an empty last element. Fields missing from the text
				// default to "".
				StateName.Text = row.Length > 1 ? row[1] : "";
				StateType.Text = row.Length > 2 ? row[2] : "";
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
			if (StateNo.Text.Trim() == "" || StateName.Text.Trim() == "")
			{
				JSUtil.Alert(this, "状态型号和状态名称不可为空！");
				return;
			}
			System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand();
			me.Connection = sqlConnection1;
			me.Parameters.AddWithValue("@stateNo", StateNo.Text.Trim());
			me.Parameters.AddWithValue("@stateName", StateName.Text.Trim());
			me.Parameters.AddWithValue("@stateType", StateType.Text.Trim());
			// In add mode @oldNo is "", so the duplicate check excludes only an empty number,
			// which validation has already rejected.
			me.Parameters.AddWithValue("@oldNo", ViewState["OldNo"] == null ? "" : ViewState["OldNo"].ToString());
			sqlConnection1.Open();
			try
			{
				// Editing a row without changing its number passes this check, because the row's
				// own old number is excluded.
				me.CommandText = " select count(*) from 协同办公_车辆状态管理 where 状态型号=@stateNo and 状态型号<>@oldNo ";
				if (Convert.ToInt32(me.ExecuteScalar()) > 0)
				{
					JSUtil.Alert(this, "状态型号已经存在，请重新输入！");
					// This return is inside try, so the connection is still closed.
					return;
				}
				if (ViewState["OldNo"] == null)
					me.CommandText = " insert into 协同办公_车辆状态管理(状态型号, 状态名称, 状态类型) values(@stateNo, @stateName, @stateType) ";
				else
					me.CommandText = " update 协同办公_车辆状态管理 set 状态型号=@stateNo, 状态名称=@stateName, 状态类型=@stateType where 状态型号=@oldNo ";
				me.ExecuteNonQuery();
			}
			finally
			{
				sqlConnection1.Close();
			}
			// Session["Event"]="ReInit" and the "SubmitForm" return value are set only after a
			// successful write.
			Session["Event"] = "ReInit";
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}
	}
}
