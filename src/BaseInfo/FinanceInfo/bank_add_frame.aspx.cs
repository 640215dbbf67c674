/*
 * Adds a bank account row to 基础信息_开户银行 from a form holding a number, a bank name, an account
 * number and a two-choice switch. When exactly one key is selected, the first load fills the form
 * from that row and appends "复制" to the number, so the add becomes a copy. Save inserts the row
 * and closes with return value "SubmitForm"; Next inserts and keeps the form open; Cancel clears
 * it. AddPosition refuses a number that already exists and logs each insert under code 31.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// bank_add_frame 的摘要说明。
	/// </summary>
	public class bank_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RadioButtonList radSwitch;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtBankNO;
		protected System.Web.UI.WebControls.TextBox txtBankName;
		protected System.Web.UI.WebControls.TextBox txtBankID;

		private System.Data.SqlClient.SqlConnection sqlConnection1 = 
			new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		/// <summary>
		/// Switch value read by Init_Txt: true selects the first radio item and false selects the
		/// second.
		/// </summary>
		private bool SwitchNm;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// InitializeComponent replaces sqlConnection1 with a connection that has no connection
			// string, so the string is set again here before any query runs.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
		
			if(!IsPostBack)
			{
				// Only a single selection (upper bound 0) fills the form; no selection or several
				// leave it blank for a plain add. This runs on first load only, so typed values
				// survive postbacks.
				if (Session["DataGridSelection"]!=null && Session["DataGridSelection"].ToString()!="" && ((string[])Session["DataGridSelection"]).GetUpperBound(0)==0)  //编辑或复制
				{
					Init_Txt();
				}
			}

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtBankID.TextChanged += new System.EventHandler(this.txtBankID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private int AddPosition()
		{
			System.Data.SqlClient.SqlCommand objcmd = new System.Data.SqlClient.SqlCommand();
			objcmd.Connection = sqlConnection1;
			objcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BankID",txtBankID.Text));
			objcmd.CommandText = "select 银行编号 from 基础信息_开户银行 where 银行编号=@BankID";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objread = objcmd.ExecuteReader();
			// Any existing row with this number stops the add with message 1520.
			if(objread.Read())
			{
				JSUtil.Alert(this,db.Info(1520));
				objread.Close();
				sqlConnection1.Close();
				return -1;
			}
			objread.Close();

			objcmd.CommandText = "insert into 基础信息_开户银行(银行编号,开户银行,银行帐号,开关) values (@BankID,@BankName,@BankNO,@Switch)";
			objcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BankName",txtBankName.Text));
			objcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BankNO",txtBankNO.Text));
			objcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Switch",radSwitch.SelectedItem.Value));

			try
			{
				objcmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,db.Info(1510) + ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			// Reads back the new row's 自动编号 for the log entry; if no row comes back, nothing is
			// logged and the add still returns 0.
			objcmd.CommandText = "select 自动编号 from 基础信息_开户银行 where 银行编号 = @BankID";
			objread = objcmd.ExecuteReader();
			if(objread.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,31,objread[0].ToString(),"增加银行编号成功！");
			}
			objread.Close();
		
			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Fills the form from the row whose 银行编号 equals the selected key. If the query fails or
		/// finds no row, message 1508 is shown, and only the number box is filled.
		/// </summary>
		protected void Init_Txt()
		{
			System.Data.SqlClient.SqlCommand objcmd = new System.Data.SqlClient.SqlCommand();
			objcmd.Connection = sqlConnection1;
			txtBankID.Text=((string[])Session["DataGridSelection"])[0];
			objcmd.CommandText="select 开户银行,银行帐号,开关  from 基础信息_开户银行 where 银行编号 =@BankID";
			objcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BankID",txtBankID.Text));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myread;
			
			try
			{
				myread = objcmd.ExecuteReader();
				if(!myread.Read())
				{
					myread.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this,db.Info(1508));
					return;
				}
			}
			catch
			{
				JSUtil.Alert(this,db.Info(1508));
				return;
			}

			// Appending "复制" makes the number differ from its source; for example, key B01 becomes
			// B01复制, so the duplicate check passes unless that copy already exists.
			txtBankID.Text +="复制";
			txtBankName.Text = myread.GetValue(0).ToString();
			txtBankNO.Text = myread.GetValue(1).ToString();
			// The 开关 column must come back as a bit value; a DBNull here makes the cast throw
			// InvalidCastException.
			SwitchNm = (bool)myread.GetValue(2);
			myread.Close();
			sqlConnection1.Close();
			Session["Copy"] = "";
			if(SwitchNm){radSwitch.Items[0].Selected=true;}
			if(!SwitchNm){radSwitch.Items[1].Selected=true;}
		}

		/// <summary>
		/// Exit skips validation. Every other button first needs all three text boxes filled and a
		/// switch chosen, and otherwise shows message 1511.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit" )
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			
			if(txtBankID.Text==""||txtBankName.Text==""||txtBankNO.Text==""||radSwitch.SelectedIndex==-1)
			{
				JSUtil.Alert(this,db.Info(1511));
				return;
			}
			else
			{
				if(sender.ToString()=="ToolbarButton - btnSave")
				{
					// A failed insert returns early, so the dialog stays open with the user's
					// input.
					if(AddPosition()==-1){return;}
							
					Session.Add("Event","ShowAll");
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				else if(sender.ToString()=="ToolbarButton - btnNext")
				{
					if(txtBankID.Text.ToString()=="")
					{
						JSUtil.Alert(this,db.Info(1521));
						return;
					}

					if(AddPosition()==-1){return;}

					// After a successful insert the number gets "复制" appended, so pressing Next
					// again without editing tries a new number instead of the one just saved.
					txtBankID.Text +="复制";
					Session.Add("Event","ShowAll");
				}
				else if(sender.ToString()=="ToolbarButton - btnCancel")
				{
					// Cancel empties the text boxes and selects the second switch item.
					txtBankID.Text="";
					txtBankName.Text="";
					txtBankNO.Text="";
					radSwitch.Items[0].Selected = false;
					radSwitch.Items[1].Selected = true;
				}
			}
		}

		/// <summary>
		/// Raised on a postback when the number text has changed; it enables the toolbar's second
		/// item.
		/// </summary>
		private void txtBankID_TextChanged(object sender, System.EventArgs e)
		{
			Toolbar1.Items[1].Enabled=true ;
		}
		
	}
}
