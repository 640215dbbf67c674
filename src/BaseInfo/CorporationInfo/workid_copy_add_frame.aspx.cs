/*
 * Adds an employee by copying an existing one. The first load reads the employee number in
 * Session["DataGridSelection"] and fills name and phone from that record. It also preselects that
 * record's department and user account in lists loaded from the database. Saving then follows the
 * same path as the plain add page: required fields and phone check, duplicate-number check, insert
 * through cmdAddUser, log entry, and closing with window.returnValue set to SubmitForm.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// workid_copy_add_frame 的摘要说明。
	/// </summary>
	public class workid_copy_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlbranch;
		protected System.Web.UI.WebControls.TextBox txtname;
		protected System.Web.UI.WebControls.TextBox txt_number;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox Txtphone;
		protected System.Web.UI.WebControls.DropDownList ddluseraccunts;
		protected System.Web.UI.WebControls.RegularExpressionValidator revnumber;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		/// <summary>
		/// Insert command wired in InitializeComponent; AddUser supplies its values.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand cmdAddUser;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;

		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString =System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			#region 判断用户是否合法
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion

			
			if(IsPostBack == false)
			{
				// Requires the grid selection in session; the copied number only seeds the box as
				// a starting value.
				txt_number.Text = Session["DataGridSelection"].ToString();

				SqlCommand cmd = new SqlCommand();
				SqlDataReader dr;
				cmd.Connection = sqlConnection1;
				sqlConnection1.Open();
				cmd.CommandText = "select 员工姓名,电话,部门编号,用户帐号 from 基础信息_员工编号  where  员工编号=@ygbh";
				cmd.Parameters.Add(new SqlParameter("@ygbh", txt_number.Text));
				dr = cmd.ExecuteReader();

				// Holds the source record's department number and user account. Both stay null
				// when no row matches, and then no list item is preselected.
				string [] strs = new string [2];

				if(dr.Read())
				{
					txtname.Text = dr[0].ToString();
					Txtphone.Text = dr[1].ToString();
					strs[0] = dr[2].ToString();
					strs[1] = dr[3].ToString();
				}
				dr.Close();

				cmd.CommandText = "Select 部门编号,部门名称 From [基础信息_部门编号]";
				dr = cmd.ExecuteReader();


				int i=0;
				System.Web.UI.WebControls.ListItem item1;
				while(dr.Read())
				{
					item1 = new 	ListItem(dr[1].ToString(),dr[0].ToString());
					this.ddlbranch.Items.Add(item1);
					// The item whose value equals the copied department becomes selected; i tracks
					// the index of the item just added.
					if(dr[0].ToString() == strs[0])
					{
						ddlbranch.SelectedIndex = i;
					}
					i++;
				}

				i=ddlbranch.SelectedIndex ;
				dr.Close();

				cmd.CommandText = "select 用户帐号 from 基础信息_用户口令 ";
				dr = cmd.ExecuteReader();
				// The index restarts for the account list, whose items use the account name as
				// both text and value.
				i=0;	
				while(dr.Read())
				{
					item1 = new ListItem(dr[0].ToString());
					ddluseraccunts.Items.Add(item1);
					if(dr[0].ToString() == strs[1])
					{
						ddluseraccunts.SelectedIndex = i;
					}
					i++;
				}

				dr.Close();

				

				sqlConnection1.Close();

			}

		}

		#region Web 窗体设计器生成的代码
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.cmdAddUser = new System.Data.SqlClient.SqlCommand();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			// 
			// cmdAddUser
			// 
			this.cmdAddUser.CommandText = "INSERT INTO 基础信息_员工编号(员工编号,员工姓名,部门编号,电话,用户帐号) VALUES (@ygbh,@ygxm,@bmbh,@dh,@yhzh)";
			this.cmdAddUser.Connection = this.sqlConnection1;
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ygbh", System.Data.SqlDbType.NVarChar, 8, "员工编号"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ygxm", System.Data.SqlDbType.NVarChar, 10, "员工姓名"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@bmbh", System.Data.SqlDbType.NVarChar, 12, "部门编号"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@dh", System.Data.SqlDbType.NVarChar, 20, "电话"));
			this.cmdAddUser.Parameters.Add(new System.Data.SqlClient.SqlParameter("@yhzh", System.Data.SqlDbType.NVarChar, 18, "用户帐号"));
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Because the number starts as the copied record's own number, saving it unchanged is
		/// rejected here. For example, copying E001 and clicking Save finds E001, shows message
		/// 1042 and returns -1.
		/// </summary>
		private int AddUser()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "select 员工编号 from 基础信息_员工编号 where 员工编号=@ygbh";
			cmd.Parameters.Add(new SqlParameter("@ygbh", txt_number.Text));
			sqlConnection1.Open();
			SqlDataReader dr = cmd.ExecuteReader();
			if(dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1042));
				dr.Close();
				sqlConnection1.Close();
				return -1;
			}
			dr.Close();
			cmdAddUser.Parameters["@ygbh"].Value = txt_number.Text;
			cmdAddUser.Parameters["@ygxm"].Value = txtname.Text;
			cmdAddUser.Parameters["@bmbh"].Value = this.ddlbranch.SelectedItem.Value;
			cmdAddUser.Parameters["@dh"].Value = Txtphone.Text;
			cmdAddUser.Parameters["@yhzh"].Value = this.ddluseraccunts.SelectedItem.Value;
			try
			{
				cmdAddUser.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				dr.Close();
				sqlConnection1.Close();
				return -1;
			}
			
			//记录日志
			cmd.CommandText = "select 自动编号 from 基础信息_员工编号 where 员工编号=@ygbh";
			// Reuses the lookup command with its @ygbh parameter to read the new row's auto number
			// for the log.
			dr = cmd.ExecuteReader();

			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 14, dr[0].ToString(), "增加员工编号成功！");
			}
			dr.Close();
			sqlConnection1.Close();
			return 0;
			
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else
			{
				// A failed check alerts and returns, leaving the dialog open for correction.
				if ((txt_number.Text =="")||(txtname.Text==""))
				{
					JSUtil.Alert(this,"员工姓名或员工编号不能为空！");
					return;
				}
				this.revphone.Validate();
				if (!this.revphone.IsValid)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1043));
					return;
				}
				if(sender.ToString()=="ToolbarButton - btnSave")
				{
				    if(AddUser()==-1) return;
					// ShowAll is left in session as the next event for whichever page reads it.
					Session.Add("Event","ShowAll");
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
			}
		}
	}



}
