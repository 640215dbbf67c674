/*
 * Form for editing a user in 基础信息_用户口令. On first load Page_Load fills the position list and fills
 * every field from the first key in Session["DataGridSelection"], including the stored password.
 * On Save the password is checked with its validator, and UpdateUser then runs cmdUpdateUser keyed
 * on txtUserName and logs the row's 自动编号. A null selection shows an alert and closes the window
 * instead.
 */
namespace brametra.BaseInfo.UserManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	public class sys_user_edit_frame : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.RegularExpressionValidator vldPassword;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.DropDownList ddlPosition;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlCommand cmdUpdateUser;
		protected System.Web.UI.WebControls.RadioButtonList rbSwitch;
		protected System.Web.UI.WebControls.Label Label1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 检查SESSION（开始）
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// 检查SESSION（结束）
			
			cmdUpdateUser.Connection = sqlConnection1;

			if(!IsPostBack)
			{
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText = "select distinct 岗位名称,岗位编号 from 基础信息_岗位编号";
				sqlConnection1.Open();
				SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
				while(myReader1.Read())
				{
					// 增加一行新的列表项
					ListItem newItem = new ListItem(myReader1[1].ToString().Trim() + "," + myReader1[0].ToString().Trim(),myReader1[1].ToString().Trim());
					ddlPosition.Items.Add(newItem);
				}
				myReader1.Close();
				sqlConnection1.Close();

				if(Session["DataGridSelection"] == null)
				{
					JSUtil.Alert(this,"没有选定要修改的用户！");
					JSUtil.CloseWindow(this);
					return;
				}
				
				// Only the first key is used even when several rows are selected. This text later
				// becomes the WHERE key in UpdateUser.
				txtUserName.Text = ((string[])Session["DataGridSelection"])[0];
				sqlCommand1.CommandText = "select 用户口令,岗位编号,开关,备注 from 基础信息_用户口令 where 用户帐号=@UserName";
				sqlCommand1.Parameters.Add(new SqlParameter("@UserName", txtUserName.Text));
				sqlConnection1.Open();
				myReader1 = sqlCommand1.ExecuteReader();
				if(myReader1.Read())
				{
					txtPassword.Text = myReader1[0].ToString();
					int i = UIUtil.GetIndexByValue(ddlPosition.Items,myReader1[1].ToString().Trim());
					ddlPosition.SelectedIndex = i;

					// 开关 true selects the first radio item and false the second.
					if((bool)myReader1[2])
						rbSwitch.SelectedIndex = 0;
					else
						rbSwitch.SelectedIndex = 1;

					txtDescription.Text = myReader1[3].ToString();
				}
				myReader1.Close();
				sqlConnection1.Close();
			}
		}

		#region Web Form Designer generated code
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
			this.cmdUpdateUser = new System.Data.SqlClient.SqlCommand();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			// 
			// cmdUpdateUser
			// 
			this.cmdUpdateUser.CommandText = "UPDATE 基础信息_用户口令 SET 用户口令 = @Password, 岗位编号 = @Position, " +
				"开关 = @Switch, 备注 = @Description WHERE (用户帐号 = @UserName)";
			this.cmdUpdateUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", System.Data.SqlDbType.NVarChar, 18, "用户口令"));
			this.cmdUpdateUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Position", System.Data.SqlDbType.NVarChar, 18, "岗位编号"));
			this.cmdUpdateUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Switch", System.Data.SqlDbType.Bit, 1, "开关"));
			this.cmdUpdateUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Description", System.Data.SqlDbType.VarChar, 2147483647, "备注"));
			this.cmdUpdateUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.NVarChar, 18, System.Data.ParameterDirection.Input, false, 0, 0, "用户帐号", System.Data.DataRowVersion.Original, null));
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Sets every parameter from the form and runs the UPDATE. An exception shows an alert,
		/// closes the connection and returns -1. An update that matches no row raises no error: the
		/// lookup then finds nothing, no log entry is written and 0 is returned.
		/// </summary>
		private int UpdateUser()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlConnection1.Open();

			cmdUpdateUser.Parameters["@UserName"].Value = txtUserName.Text;
			cmdUpdateUser.Parameters["@Password"].Value = txtPassword.Text;
			cmdUpdateUser.Parameters["@Position"].Value = ddlPosition.SelectedItem.Value;
			cmdUpdateUser.Parameters["@Switch"].Value = rbSwitch.SelectedItem.Value;
			cmdUpdateUser.Parameters["@Description"].Value = txtDescription.Text;

			// 更新数据库
			try
			{
				cmdUpdateUser.ExecuteNonQuery();
			}
			catch(Exception myerror)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + myerror.Message);
				sqlConnection1.Close();
				return -1;
			}

			// Looks up the row's 自动编号 for the log entry on the connection that is still open.
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select 自动编号 from 基础信息_用户口令 where 用户帐号=@UserName";
			sqlCommand1.Parameters.Add(new SqlParameter("@UserName", txtUserName.Text));
			SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
			if(myReader1.Read())
			{
				// 记录运行日志
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,4,myReader1[0].ToString(),"修改用户信息成功！");
			}
			myReader1.Close();

			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Exit closes without setting returnValue, unlike Save. Only vldPassword is checked, and
		/// the user name is not validated.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")			// 退出
			{
				JSUtil.CloseWindow(this);
				return;
			}
			// 先进行数据校验
			vldPassword.Validate();
			if(! vldPassword.IsValid)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1006));
				return;
			}

			// 以下为有效数据的操作
			if(sender.ToString() == "ToolbarButton - btnSave")			// 保存
			{
				// On failure the dialog stays open so the user can retry.
				if(UpdateUser() == -1) return;
				Session.Add("Event","ShowAll");				// 刷新数据表格
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
