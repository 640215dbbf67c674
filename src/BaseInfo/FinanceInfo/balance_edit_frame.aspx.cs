/*
 * Edits one existing settlement method. On the first load, Init_Txt takes the code from the first
 * element of the string array in Session["DataGridSelection"] and fills in its name and management
 * flag. On Save, the required fields and length limits are checked. UpdatePosition then writes the
 * name and flag, logs with type 25, and the dialog closes with Session["Event"] set to "ShowAll".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// balance_edit_frame 的摘要说明。
	/// </summary>
	public class balance_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.RadioButtonList radOpenOrNot;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Holds the flag read from the row just long enough to select the matching radio item.
		/// </summary>
		private bool Switch;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限管理
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Filled only on the first load, so the user's edits are not overwritten on postback.
			if (!IsPostBack )
			{
				Init_Txt();
			}

		}

		#region Web Form Designer generated code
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		//初始化右边TextBox
		protected void Init_Txt()
		{	
			SqlCommand sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlSelectCommand1.Connection = sqlConnection1;

			//修改时，txtID为非null,得到编缉单位的完整编码
			txtID.Text = ((string[])Session["DataGridSelection"])[0];

			//打开数据库
			sqlSelectCommand1.CommandText = "select 结算编号,结算名称,管理标志  from 基础信息_结算方式 where 结算编号 =@ID";
			// The code comes from txtID, which the line above filled from the first selected grid
			// item.
			sqlSelectCommand1.Parameters.Add(new SqlParameter("@ID", txtID.Text));
			sqlConnection1.Open();

			SqlDataReader myReader1;
			try
			{
				myReader1 = sqlSelectCommand1.ExecuteReader();
				if (!myReader1.Read())
				{
					myReader1.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1508));
					return;
				}
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1508));
				return;
			}

			// Column 0 is the code itself, so the name and the flag are read from columns 1 and 2.
			txtName.Text = myReader1.GetValue(1).ToString();
			Switch = (bool)myReader1.GetValue(2);
			myReader1.Close();
			sqlConnection1.Close();

			Session.Remove("Copy");
			//**!!!**/*0=Off, 1=On;
			if ( Switch == true)
			{
				// True selects item 0 and false selects item 1, the same mapping as on the add
				// page.
				radOpenOrNot.Items[0].Selected = true;
			}
			if ( Switch == false)
			{
				radOpenOrNot.Items[1].Selected = true;
			}
		}

		//修改客户端数据库
		private int UpdatePosition()
		{	
			SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand() ;
			sqlConnection1.Open();
			sqlCommand1.Connection=sqlConnection1;

			//更新
			sqlCommand1.CommandText = "update 基础信息_结算方式 set 结算编号=@ID, 结算名称 = @Name, 管理标志 = @Manage where 结算编号=@ID";
			sqlCommand1.Parameters.Add(new SqlParameter("@ID", txtID.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@Name", txtName.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@Manage", radOpenOrNot.SelectedItem.Value));

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1510)+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			//获取自动编号号，写日志
			sqlCommand1.CommandText="select 自动编号 from 基础信息_结算方式 where 结算编号=@ID";
			SqlDataReader myReader1=sqlCommand1.ExecuteReader();
			if(myReader1.Read())
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,25,myReader1[0].ToString(),"更改结算方式信息成功！");
			myReader1.Close();
			sqlConnection1.Close();

			return 0;

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return ;
			}

			if (txtID.Text =="" || txtName.Text =="" || this.radOpenOrNot.SelectedIndex == -1)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
				return ;
			}

			// The code may be at most 3 characters and the name at most 12; both limits give
			// message 1513.
			if (txtID.Text.Length > 3)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1513));
				return ;
			}
			//txtName
			if (txtName.Text.Length > 12)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1513));
				return ;
			}

			// Only Save writes; any other button that gets past the checks does nothing.
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				if (UpdatePosition()==-1)				
					return ;
				
				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);

			}
		}

	}
}
