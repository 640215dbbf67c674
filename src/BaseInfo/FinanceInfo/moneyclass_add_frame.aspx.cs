/*
 * Adds a row to 基础信息_货币种类 from a dialog. On first load, if the session selection holds exactly one
 * row, Init_Txt prefills the form as a copy of that row. Toolbar1_ButtonClick validates every
 * field before AddPosition runs. AddPosition rejects a duplicate name, inserts the row, then logs
 * it by its 自动编号. Every method shares sqlConnection1 and opens and closes it within one call.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// moneyclass_add_frame 的摘要说明。
	/// </summary>
	public class moneyclass_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.RadioButtonList radUserOrNot;
		protected System.Web.UI.WebControls.TextBox txtMoneyName;
		protected System.Web.UI.WebControls.TextBox txtMoneySign;
		protected System.Web.UI.WebControls.TextBox txtMoneyBit;
		protected System.Web.UI.WebControls.TextBox txtMoneyError;
		protected System.Web.UI.WebControls.DropDownList drpMoneyMethod;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Supplies the message texts that the JSUtil.Alert calls show, looked up by number through
		/// Info.
		/// </summary>
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		/// <summary>
		/// One connection serves the whole page instance. Each method opens and closes it in turn,
		/// because opening a connection that is already open throws.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

			
		private void Page_Load(object sender, System.EventArgs e)
		{
			// With no logged-in uid the request is redirected to the login page and ended, so
			// nothing below runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				if (Session["DataGridSelection"] != null && Session["DataGridSelection"].ToString() != "")
				{
					// GetUpperBound(0) == 0 means the array has exactly one element. If two rows
					// are selected, the upper bound is 1 and the form stays blank.
					if (((string[])Session["DataGridSelection"]).GetUpperBound(0) == 0)
					{
						Init_Txt();
					}
				}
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
		private int AddPosition()
		{
			SqlCommand mycommand = new SqlCommand();

			mycommand.Connection = sqlConnection1;
			mycommand.CommandText = "select 货币名称 from 基础信息_货币种类 where 货币名称=@name";
			mycommand.Parameters.Add(new SqlParameter("@name", txtMoneyName.Text));
			sqlConnection1.Open();
			SqlDataReader reader;
			
			reader = mycommand.ExecuteReader();
			
			if (reader.Read())
			{
				JSUtil.Alert(this, db.Info(1524));
				reader.Close();
				sqlConnection1.Close();
				return -1;
			}
			reader.Close();

			// These parameters accumulate on the same command after the duplicate check, ready for
			// the insert text set below.
			mycommand.Parameters.Add(new SqlParameter("@sign", txtMoneySign.Text));
			mycommand.Parameters.Add(new SqlParameter("@method", drpMoneyMethod.SelectedItem.Value));
			mycommand.Parameters.Add(new SqlParameter("@bit", txtMoneyBit.Text));
			mycommand.Parameters.Add(new SqlParameter("@error", txtMoneyError.Text));

			// When no radio item is chosen, 是否使用 is left out of the insert and no @use parameter
			// is added.
			if (radUserOrNot.SelectedIndex == -1)
			{
				mycommand.CommandText = "insert into 基础信息_货币种类(货币名称,货币符号,折算方式,汇率位数,最大误差) values (@name,@sign,@method,@bit,@error)";
			}
			else
			{
				mycommand.CommandText = "insert into 基础信息_货币种类(货币名称,货币符号,折算方式,汇率位数,最大误差,是否使用) values (@name,@sign,@method,@bit,@error,@use)";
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

			// Reads back the new row's 自动编号 by name for the log entry. This relies on the name
			// being unique, which the check above enforces.
			mycommand.CommandText = "select 自动编号 from 基础信息_货币种类 where 货币名称 = @name";
			reader = mycommand.ExecuteReader();
			if (reader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 27, reader[0].ToString(), "增加货币种类成功！");
			}
			reader.Close();
			sqlConnection1.Close();
			return 0;
		}
		
		/// <summary>
		/// Loads the selected row's 货币符号, 汇率位数 and 最大误差 by name and fills the text boxes, so the
		/// user starts from a copy. If the row is missing or the query fails, it shows an alert and
		/// returns.
		/// </summary>
		protected void Init_Txt()
		{
			SqlCommand mycommand =  new SqlCommand();

			string[] s = (string[])Session["DataGridSelection"];
			txtMoneyName.Text = s[0];
			mycommand.Connection = sqlConnection1;
            			
			mycommand.CommandText = "select 货币符号,汇率位数,最大误差  from 基础信息_货币种类 where 货币名称 =@name";
			mycommand.Parameters.Add(new SqlParameter("@name", txtMoneyName.Text));

			sqlConnection1.Open();

			SqlDataReader reader;
			try
			{
			   reader = mycommand.ExecuteReader();
			   if(!reader.Read())
			   {
			      reader.Close();
			      sqlConnection1.Close();
			      JSUtil.Alert(this, db.Info(1508));
			      return;
			   }
			}
			catch
			{
				JSUtil.Alert(this, db.Info(1508));
				return;
			}

		    // Adds the suffix 复制 to the name so that saving the copy unchanged does not hit the
		    // duplicate-name check against its source row.
		    txtMoneyName.Text += "复制";
			txtMoneySign.Text = reader.GetValue(0).ToString();
			txtMoneyBit.Text = reader.GetValue(1).ToString();
			txtMoneyError.Text = reader.GetValue(2).ToString();

            reader.Close();
            sqlConnection1.Close();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			int k;
			decimal d;

			// Buttons are told apart by the sender's text form, "ToolbarButton - " followed by the
			// button id.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			// Cancel empties the four text boxes and then falls through to the checks below, which
			// alert because the fields are now empty.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{	
				txtMoneyBit.Text = "";
				txtMoneyError.Text = "";
				txtMoneySign.Text = "";
				txtMoneyName.Text = "";

			}

			if (txtMoneyName.Text == "" || txtMoneySign.Text == "" 
				|| txtMoneyBit.Text == "" || txtMoneyError.Text == "")
			{
				JSUtil.Alert(this, db.Info(1511));
				return;
			}
			
			try
			{
				// Parses 汇率位数 as a base-10 16-bit integer. For example "4" gives 4, while "4.5" or
				// "abc" throws and shows alert 1525; the value must then lie between 0 and 9.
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
				// 最大误差 must parse as a decimal from 0 to 1 inclusive. For example "0.05" passes,
				// while "1.5" or text that does not parse shows alert 1526.
				d = Convert.ToDecimal(txtMoneyError.Text);
			}
			catch
			{
				JSUtil.Alert(this, db.Info(1526));
				return;
			}
			if (d < 0 || d > 1)
			{
				JSUtil.Alert(this, db.Info(1526));
				return;
			}
			
			// Save inserts the row, sets Event to ShowAll for the caller, returns SubmitForm to
			// the opener and closes the dialog.
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if (AddPosition() == -1) return;

				Session.Add("Event", "ShowAll");
				
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			// Next inserts the row but keeps the dialog open for the next entry.
			if (sender.ToString() == "ToolbarButton - btnNext")
			{
				if (txtMoneyName.Text.ToString() == "")
				{   JSUtil.Alert(this, db.Info(1511));
				    return;
				}
				if (AddPosition() == -1) return; 
                
				// Adds 复制 only once. A name that already contains it stays as it is, so it must be
				// edited before another Next can pass the duplicate check.
				if (txtMoneyName.Text.ToString().IndexOf("复制") == -1)
				{
					txtMoneyName.Text += "复制";
				}

				Session.Add("Event", "ShowAll");
			}
		}

	}
}
