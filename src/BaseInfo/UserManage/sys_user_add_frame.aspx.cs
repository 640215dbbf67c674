/*
 * Form for adding a row to 基础信息_用户口令. Page_Load checks the login and binds cmdAddUser to the
 * page's connection on every request. On first load it fills the position list, and when exactly
 * one user is selected it copies that user's position, description and switch into the form. A
 * Save or Next click validates the inputs and then calls AddUser, which rejects a duplicate
 * account, inserts the row and logs the new row's 自动编号.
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

	public class sys_user_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.DropDownList ddlPosition;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtDescription;

		/// <summary>
		/// Shared by Page_Load's queries and AddUser. Each of them opens it and closes it within
		/// the call.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Created with its INSERT text and typed parameters in InitializeComponent, and given its
		/// connection in Page_Load.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand cmdAddUser;
		protected System.Web.UI.WebControls.RegularExpressionValidator vldUserName;
		protected System.Web.UI.WebControls.RegularExpressionValidator vldPassword;
		protected System.Web.UI.WebControls.RadioButtonList rbSwitch;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 检查SESSION（开始）
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// 检查SESSION（结束）
			
			cmdAddUser.Connection = sqlConnection1;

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

				// Runs only when exactly one key is selected. The account name and password are
				// not copied, so the form acts as a copy of that user.
				if(Session["DataGridSelection"] != null && Session["DataGridSelection"].ToString() != "" && ((string[])Session["DataGridSelection"]).GetUpperBound(0) == 0)
				{
					sqlCommand1.CommandText = "select 岗位编号,备注,开关 from 基础信息_用户口令 where 用户帐号=@UserName";
					// sqlCommand1 has no parameters yet, so adding @UserName once here is enough.
					sqlCommand1.Parameters.Add(new SqlParameter("@UserName", ((string[])Session["DataGridSelection"])[0]));
					sqlConnection1.Open();
					myReader1 = sqlCommand1.ExecuteReader();
					if(myReader1.Read())
					{
						ddlPosition.SelectedIndex = UIUtil.GetIndexByValue(ddlPosition.Items,myReader1[0].ToString().Trim());
						txtDescription.Text = myReader1[1].ToString();
						// 开关 is read as a bool: true selects the first radio item and false the
						// second.
						if((bool)myReader1[2])
							rbSwitch.SelectedIndex = 0;
						else
							rbSwitch.SelectedIndex = 1;

					}
					myReader1.Close();
					sqlConnection1.Close();
				}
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
			this.cmdAddUser = new System.Data.SqlClient.SqlCommand();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			// 
			// cmdAddUser
			// 
			this.cmdAddUser.CommandText = "INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关, 备注) VALUES (@UserNa" +
				"me, @Password, @Position, @Switch, @Description)";
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.NVarChar, 18, "用户帐号"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", System.Data.SqlDbType.NVarChar, 18, "用户口令"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Position", System.Data.SqlDbType.NVarChar, 18, "岗位编号"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Switch", System.Data.SqlDbType.Bit, 1, "开关"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Description", System.Data.SqlDbType.VarChar, 2147483647, "备注"));
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Returns -1 after an alert when the account already exists or the insert fails, and 0 on
		/// success. The connection stays open across the duplicate check, the insert and the lookup
		/// of the new row's number.
		/// </summary>
		private int AddUser()
		{
			// 增加用户前,先检查帐号是否存在
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select 用户帐号 from 基础信息_用户口令 where 用户帐号=@UserName";
			sqlCommand1.Parameters.Add(new SqlParameter("@UserName", txtUserName.Text));

			sqlConnection1.Open();
			SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
			// Any matching row means the account exists, so nothing is inserted.
			if(myReader1.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1007));
				myReader1.Close();
				sqlConnection1.Close();
				return -1;
			}
			myReader1.Close();

			// 分别设置参数数值
			cmdAddUser.Parameters["@UserName"].Value = txtUserName.Text;
			cmdAddUser.Parameters["@Password"].Value = txtPassword.Text;
			cmdAddUser.Parameters["@Position"].Value = ddlPosition.SelectedItem.Value;
			// The radio item's value goes into the Bit parameter @Switch.
			cmdAddUser.Parameters["@Switch"].Value = rbSwitch.SelectedItem.Value;
			cmdAddUser.Parameters["@Description"].Value = txtDescription.Text;

			// 更新数据库
			try
			{
				cmdAddUser.ExecuteNonQuery();
			}
			catch(Exception myerror)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + myerror.Message);
				myReader1.Close();
				sqlConnection1.Close();
				return -1;
			}

			// Reuses the command and its @UserName parameter to fetch the new row's 自动编号 for the
			// log entry.
			sqlCommand1.CommandText = "select 自动编号 from 基础信息_用户口令 where 用户帐号=@UserName";
			myReader1 = sqlCommand1.ExecuteReader();
			if(myReader1.Read())
			{
				// 记录运行日志
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,4,myReader1[0].ToString(),"增加用户成功！");
			}
			myReader1.Close();

			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Exit returns "SubmitForm" to the opener without saving. Every other button must first
		/// pass these checks in order: non-empty name, non-empty password, vldUserName, then
		/// vldPassword.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")			// 退出
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			// 先进行数据校验
			if(txtUserName.Text == "")
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1420));
				return;
			}
			if(txtPassword.Text == "")
			{
				JSUtil.Alert(this, "密码不能为空！");
				return;
			}

			vldUserName.Validate();
			if(! vldUserName.IsValid)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1005));
				return;
			}
			vldPassword.Validate();
			if(! vldPassword.IsValid)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1006));
				return;
			}

			// 以下为有效数据的操作
			if(sender.ToString() == "ToolbarButton - btnSave")			// 保存
			{
				// On failure the dialog stays open with the inputs kept.
				if(AddUser() == -1) return;					// 失败,不退出
				Session.Add("Event","ShowAll");				// 刷新数据表格
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnNext")		// 下一条
			{
				if(AddUser() == -1) return;			// 失败,不退出
				// Only the name and password are cleared, so the position, switch and description
				// carry over to the next user. The dialog stays open.
				txtUserName.Text = "";
				txtPassword.Text = "";
				Session.Add("Event","ShowAll");		// 刷新数据表格
			}
		}
	}
}
