/*
 * Edits one record whose key arrives in Session["DataGridSelection"]. On first load Page_Load
 * reads that row into the name and phone boxes, then fills the branch and account drop-downs from
 * their own tables and preselects the values the row already holds. The toolbar's save button
 * checks the input and runs the prepared update through cmdAddUser via UpdateUser. It then logs
 * the change, sets Session["Event"] to "ShowAll" and closes the dialog with a return value so the
 * opener refreshes. The exit button only closes the dialog with that same return value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// 员工编号修改窗口
	/// </summary>
	/// 
	public class Workid_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlbranch;
		protected System.Web.UI.WebControls.TextBox txtname;
		protected System.Web.UI.WebControls.TextBox txt_number;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Data.SqlClient.SqlCommand cmdAddUser;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox Txtphone;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.DropDownList ddluseraccunts;
		protected System.Web.UI.WebControls.RegularExpressionValidator revnumber;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The connection string is set on every request before any Open call, because
			// InitializeComponent creates the connection without one.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];	
			//判断用户是否已经登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Without a logged-in uid the request is redirected to the login page and ended,
				// so nothing below runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!this.IsPostBack)
			{
				//从Session变量中取得已有的数据，作为缺省值				
				txt_number.Text=Session["DataGridSelection"].ToString();
				// The key is shown but cannot be changed, because UpdateUser both sets and matches
				// on this value, so the update always targets the row that was loaded.
				txt_number.Enabled=false;
				
				System.Data.SqlClient.SqlCommand cmdExist=new System.Data.SqlClient.SqlCommand();
				cmdExist.Connection=this.sqlConnection1;
				System.Data.SqlClient.SqlDataReader dreader; 
				this.sqlConnection1.Open();
				cmdExist.CommandText="select 员工姓名,电话,部门编号,用户帐号 from 基础信息_员工编号  where  员工编号=@ygbh";
				cmdExist.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ygbh",txt_number.Text));
				dreader=cmdExist.ExecuteReader();	
				// oldValue[0] holds the row's branch key and oldValue[1] its user account. Both
				// stay empty when no row matches, so no drop-down item gets preselected.
				string[] oldValue=new string[]{"",""};
				if (dreader.Read())
				{					
					txtname.Text=dreader[0].ToString();
					Txtphone.Text=dreader[1].ToString();
					oldValue[0]=dreader[2].ToString();
					oldValue[1]=dreader[3].ToString();
				}	
				dreader.Close() ;	 
	
				cmdExist.CommandText="Select 部门编号,部门名称 From [基础信息_部门编号]";
				dreader=cmdExist.ExecuteReader();	
				ListItem newItem;
				// index counts the items added so far, so it equals the position of the current
				// item. For example, if the matching branch is the third row read, SelectedIndex
				// becomes 2.
				int index=0;
				while (dreader.Read())
				{										
					newItem=new ListItem(dreader[1].ToString(),dreader[0].ToString());
					this.ddlbranch.Items.Add(newItem);
					if (dreader[0].ToString()==oldValue[0].ToString())
					{
						this.ddlbranch.SelectedIndex=index;
					}
					index++;
				}
				index=this.ddlbranch.SelectedIndex;
				dreader.Close() ;

				cmdExist.CommandText="select 用户帐号 from 基础信息_用户口令 ";
				dreader=cmdExist.ExecuteReader();	
				
				index=0;
				while (dreader.Read())
				{										
					// Account items are created from text only, so each Value equals its text, and
					// that text is what UpdateUser writes back as @yhzh.
					newItem=new ListItem(dreader[0].ToString());
					this.ddluseraccunts.Items.Add(newItem);
					if (dreader[0].ToString()==oldValue[1].ToString())
					{
						this.ddluseraccunts.SelectedIndex=index;
					}
					index++;
				}
				
				dreader.Close() ;
				this.sqlConnection1.Close();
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
		/// Returns -1 after showing the database error when the update throws, and 0 otherwise. The
		/// log entry is written only when a row with the key is found after the update.
		/// </summary>
		private int UpdateUser()
		{
			// This second command only reads back the row's auto number for the log entry.
			System.Data.SqlClient.SqlCommand cmdDelete=new System.Data.SqlClient.SqlCommand();
			cmdDelete.Connection=this.sqlConnection1;
			cmdAddUser.CommandText="update 基础信息_员工编号 set 员工编号=@ygbh,员工姓名=@ygxm,部门编号=@bmbh,"+
				"电话=@dh,用户帐号=@yhzh   where  员工编号 =@ygbh";
			sqlConnection1.Open();
            
			// Values come straight from the controls, and the sizes declared in
			// InitializeComponent (8, 10, 12, 20 and 18) bound each parameter.
			this.cmdAddUser.Parameters["@ygbh"].Value=this.txt_number.Text;
			this.cmdAddUser.Parameters["@ygxm"].Value=this.txtname.Text;
			this.cmdAddUser.Parameters["@bmbh"].Value=this.ddlbranch.SelectedItem.Value;
			this.cmdAddUser.Parameters["@dh"].Value=this.Txtphone.Text;	
			this.cmdAddUser.Parameters["@yhzh"].Value=this.ddluseraccunts.SelectedItem.Value;
			System.Data.SqlClient.SqlDataReader dreader;
			try
			{
				cmdAddUser.ExecuteNonQuery();
			}
			catch (Exception ee)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
				// The connection is closed before returning -1 so the caller can simply stop.
				sqlConnection1.Close();
				return -1;
			}
			
			cmdDelete.CommandText="select 自动编号 from 基础信息_员工编号 where 员工编号=@ygbh";
			cmdDelete.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ygbh",txt_number.Text));
			dreader=cmdDelete.ExecuteReader();
			if (dreader.Read())
			{
				// The log records the user, the client address and the auto number read just
				// above.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,14,dreader[0].ToString(),"更新员工编号成功！");
			}
			dreader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which includes the button id.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				// Setting window.returnValue tells the opener the dialog was submitted, so it can
				// resubmit its form.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

				if (txt_number.Text=="" || txtname.Text=="")
				{
					JSUtil.Alert(this,"员工姓名或员工编号不能为空！");
					return;
				}	
			// The phone validator is run on the server here, and on failure the alert text is
			// fetched from ZenberiaDataBase().Info.
			this.revphone.Validate();
			if (!this.revphone.IsValid)
			{								
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1044));		
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				if (UpdateUser()==-1)
				{
					return;
				}
				// "ShowAll" makes workid_main reload every row on its next postback.
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}			
	}
}
