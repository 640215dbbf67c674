/*
 * Edits one bank row of 基础信息_开户银行, chosen by the first key in Session["DataGridSelection"]. The
 * first load fills the name, account number and switch from that row. Save runs UpdatePosition,
 * which writes the form back and logs under code 25, then sets return value "SubmitForm" and
 * closes the window. Exit closes without saving.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// bank_edit_frame 的摘要说明。
	/// </summary>
	public class bank_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtBankNO;
		protected System.Web.UI.WebControls.TextBox txtBankName;
		protected System.Web.UI.WebControls.TextBox txtBankID;
		protected System.Web.UI.WebControls.RadioButtonList radSwitch;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = 
			new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Switch value read by Init_Txt: true selects the first radio item and false selects the
		/// second.
		/// </summary>
		private bool Switchbool;
		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The row is loaded only on the first request, so the user's edits are not overwritten
			// on postback.
			if(!IsPostBack)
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
		/// <summary>
		/// Expects Session["DataGridSelection"] to hold a string array with at least one key, and
		/// only the first key is used. If no row is found or the query fails, message 1508 is shown
		/// and the name and account boxes stay empty.
		/// </summary>
		protected void Init_Txt()
		{
			System.Data.SqlClient.SqlCommand objcmd = new System.Data.SqlClient.SqlCommand();
			objcmd.Connection = sqlConnection1;
			txtBankID.Text=((string[])Session["DataGridSelection"])[0];
			objcmd.CommandText="select 开户银行,银行帐号,开关  from 基础信息_开户银行 where 银行编号 =@BankID";
			objcmd.Parameters.Add(new SqlParameter("@BankID",txtBankID.Text));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myread;
			
			try
			{
				myread = objcmd.ExecuteReader();
				if(!myread.Read())
				{
					myread.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1508));
					return;
				}
			}
			catch
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1508));
				return;
			}
			txtBankName.Text = myread.GetValue(0).ToString();
			txtBankNO.Text = myread.GetValue(1).ToString();
			// The 开关 column must come back as a bit value; a DBNull would make this cast throw.
			Switchbool = (bool)myread.GetValue(2);
			myread.Close();
			sqlConnection1.Close();
			Session["Copy"] = "";
			if(Switchbool){radSwitch.Items[0].Selected=true;}
			if(!Switchbool){radSwitch.Items[1].Selected=true;}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			
			// Every button except Exit needs all three text boxes filled and a switch chosen, and
			// otherwise shows message 1511.
			if(txtBankID.Text==""||txtBankName.Text==""||txtBankNO.Text==""||radSwitch.SelectedIndex==-1)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
				return;
			}

			if(radSwitch.SelectedIndex==-1)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1522));
				return;
			}
			else
			{
				if(sender.ToString()=="ToolbarButton - btnSave")
				{
					// A failed update returns early and leaves the dialog open with the user's
					// input.
					if(UpdatePosition()==-1){return;}
					Session.Add("Event","ShowAll");
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}

			}
		}
		private int UpdatePosition()
		{
			SqlCommand objcmd = new SqlCommand();
			sqlConnection1.Open();
			objcmd.Connection = sqlConnection1;
			objcmd.CommandText="update 基础信息_开户银行 set 银行编号=@BankID, 开户银行 = @BankName, 银行帐号 =@BankNO,开关 = @Switch where 银行编号=@BankID";
			objcmd.Parameters.Add(new SqlParameter("@BankID",txtBankID.Text));
			objcmd.Parameters.Add(new SqlParameter("@BankName",txtBankName.Text));
			objcmd.Parameters.Add(new SqlParameter("@BankNO",txtBankNO.Text));
			objcmd.Parameters.Add(new SqlParameter("@Switch",radSwitch.SelectedItem.Value));
			try
			{
				objcmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1510) + ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			// Reads the row's 自动编号 so the log entry can record which row changed.
			objcmd.CommandText="select 自动编号 from 基础信息_开户银行 where 银行编号=@BankID";
			SqlDataReader objread=objcmd.ExecuteReader();
			if(objread.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,25,objread[0].ToString(),"更改货币种类信息成功！");
			}
			objread.Close();
			
			sqlConnection1.Close();
			return 0;
		}
	}
}
