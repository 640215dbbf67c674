/*
 * Edits the 基础信息_货币种类 row whose name comes from the first element of the session selection. The
 * first load reads that row into the controls. Save applies the same field checks as the add page,
 * then UpdatePosition writes the changes and logs them. The row is matched by the name currently
 * in txtMoneyName, so that text is the key for both the read and the update.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// moneyclass_edit_frame 的摘要说明。
	/// </summary>
	public class moneyclass_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtMoneyName;
		protected System.Web.UI.WebControls.TextBox txtMoneySign;
		protected System.Web.UI.WebControls.TextBox txtMoneyBit;
		protected System.Web.UI.WebControls.TextBox txtMoneyError;
		protected System.Web.UI.WebControls.DropDownList drpMoneyMethod;
		protected System.Web.UI.WebControls.RadioButtonList radUserOrNot;
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// With no logged-in uid the request is redirected to the login page and ended.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
            SqlCommand mycommand = new SqlCommand();
			
			if (!IsPostBack)
			{
				// Expects the session to hold a string array; element 0 is the name used as the
				// row key.
				txtMoneyName.Text = ((string[])Session["DataGridSelection"])[0];
				
				mycommand.Connection = sqlConnection1;
				mycommand.CommandText = "select 货币符号, 折算方式, 汇率位数, 最大误差, 是否使用 from 基础信息_货币种类 where 货币名称=@name";
				mycommand.Parameters.Add(new SqlParameter("@name", txtMoneyName.Text));
				sqlConnection1.Open();
				SqlDataReader reader;
				reader = mycommand.ExecuteReader();
				if (reader.Read())
				{
					txtMoneySign.Text = reader[0].ToString();
					txtMoneyBit.Text = reader[2].ToString();
					txtMoneyError.Text = reader[3].ToString();
					// FindByValue returns null when no item matches, and IndexOf(null) gives -1,
					// which clears the selection. Trim lets a value with trailing spaces still
					// match an item.
					drpMoneyMethod.SelectedIndex = drpMoneyMethod.Items.IndexOf(drpMoneyMethod.Items.FindByValue(reader[1].ToString().Trim()));
					radUserOrNot.SelectedIndex = radUserOrNot.Items.IndexOf(radUserOrNot.Items.FindByValue(reader[4].ToString().Trim()));
				}
				reader.Close();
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			int k;
			decimal d;

			// Exit sets Event to ShowAll and closes the window without returning SubmitForm to the
			// opener.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event", "ShowAll");
                JSUtil.CloseWindow(this);
				return;
			}

			// Only Save does any work; every other button falls through and does nothing.
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
			
				if (txtMoneyName.Text == "" || txtMoneySign.Text == "" || txtMoneyBit.Text == "" || txtMoneyError.Text == "")
				{
					JSUtil.Alert(this, db.Info(1511));
					return;
				}
			
				try
				{
					// Parses 汇率位数 as a base-10 16-bit integer, which must lie between 0 and 9. For
					// example "12" fails the range check with alert 1513.
					k = Convert.ToInt16(txtMoneyBit.Text.ToString(), 10);
				}
				catch
				{
					JSUtil.Alert(this, db.Info(1525));
					return;
				} 

				if (k < 0 || k >= 10)
				{
					JSUtil.Alert(this, db.Info(1513));
					return;
				}	
				try
				{
					d = Convert.ToDecimal(txtMoneyError.Text);
				}
				catch
				{
					JSUtil.Alert(this, db.Info(1526));
					return;
				}
				// 最大误差 must lie from 0 to 1 inclusive; "0.01" passes and "-0.1" is rejected.
				if (d < 0 || d > 1)
				{
					JSUtil.Alert(this, db.Info(1526));
					return;
				}

				if (UpdatePosition() == -1) return;

				Session.Add("Event", "ShowAll");

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private int UpdatePosition()
		{
			SqlCommand mycommand = new SqlCommand();
			sqlConnection1.Open();
			mycommand.Connection = sqlConnection1;
            SqlDataReader reader;

			mycommand.Parameters.Add(new SqlParameter("@sign", txtMoneySign.Text));
			mycommand.Parameters.Add(new SqlParameter("@method", drpMoneyMethod.SelectedItem.Value));
			mycommand.Parameters.Add(new SqlParameter("@bit", txtMoneyBit.Text));
			mycommand.Parameters.Add(new SqlParameter("@error", txtMoneyError.Text));
			mycommand.Parameters.Add(new SqlParameter("@name", txtMoneyName.Text));

			// When no radio item is chosen, 是否使用 is left unchanged by omitting it from the update.
			if (radUserOrNot.SelectedIndex == -1)
			{
				mycommand.CommandText = "update 基础信息_货币种类 set 货币符号=@sign, " + 
					"折算方式 = @method, " +
					"汇率位数 =@bit," +
					"最大误差 = @error" +
					" where 货币名称=@name";	
			}
			else
			{
				mycommand.CommandText = "update 基础信息_货币种类 set 货币符号=@sign, " + 
					"折算方式 = @method, " +
					"汇率位数 =@bit," +
					"最大误差 = @error," +
					"是否使用 = @use" +
					" where 货币名称=@name";	
				mycommand.Parameters.Add(new SqlParameter("@use", radUserOrNot.SelectedItem.Value));
			}

			try
			{
				mycommand.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, "" + db.Info(1510) + ee.Message + "");
				sqlConnection1.Close();
				return -1;
			}
			// Reuses the @name parameter already on the command to look up the row's 自动编号 for the
			// log.
			mycommand.CommandText = "select 自动编号 from 基础信息_货币种类 where 货币名称=@name";
			reader = mycommand.ExecuteReader();
			if (reader.Read()) 
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 27, reader[0].ToString(), "更改货币种类信息成功！");
			}
			
			reader.Close();
			
			sqlConnection1.Close();
			return 0;
		}
	}
}
