/*
 * Runs the inventory month-end close. On the first request it reads the last closed year and month
 * from 系统数据_业务控制, proposes the next month, and fills in that month's first and last day. When
 * Session["Event"] holds "Execute", Execute reads the year and month boxes, calls the stored
 * procedure pr_XmonthEnd over the full part range, and turns its return code into an alert.
 */
using System;

namespace brametra.inventory.other
{
	public class monthend_mainA : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtLaseMonth;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtDateStart;
		protected System.Web.UI.WebControls.TextBox txtDateEnd;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtLaseYear;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtClock;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				DateTime dt = DateTime.Now;
				string strSql = "select 上次月结期间年度 , 上次月结期间月份 from 系统数据_业务控制 where ( 业务编号 ='MCL' )";
				DBZenberia db = new DBZenberia();
				// The boxes are filled only when the 'MCL' query returns a positive row count.
				if(db.ExecuteSelectCommand(strSql,"系统数据_业务控制") > 0)
				{
					txtLaseYear.Text = db.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString();
					txtLaseMonth.Text = db.theDataSet.Tables["系统数据_业务控制"].Rows[0][1].ToString();

					try
					{
						// The text is built as year-month-1, so a last closed month 12 of year Y
						// gives month 1 of Y+1. If the text does not parse, dt keeps the current
						// date.
						DateTime laseDt = DateTime.Parse(txtLaseYear.Text + "-" + txtLaseMonth.Text + "-1");
						dt = laseDt.AddMonths(1);
					}
					catch{}
					
					txtYear.Text = dt.Year.ToString();
					txtMonth.Text = dt.Month.ToString();
					
					txtDateStart.Text = dt.ToShortDateString();
					// Adding one month and subtracting one day gives the last day of dt's month,
					// for example the 31st for January.
					txtDateEnd.Text = dt.AddMonths(1).AddDays(-1).ToShortDateString();

				}
				txtClock.Text = "0000-00-00 00:00:00";

			}

			if(Session["Event"] != null)
			{

				switch(Session["Event"].ToString())
				{	
					case "Execute":
						Execute();
						// The event is cleared after one run so that a later postback does not
						// close the month again.
						Session["Event"]=null;
						break;

					default:
						break;
				}
			}		
		}

		private void Execute()
		{
			int year = 0;
			short month = 0;

			// A blank year or month falls back to the current one. Text that does not parse shows
			// an alert and stops before any database work.
			if(txtYear.Text.Trim() != "")
			{
				try
				{
					year = Int32.Parse(txtYear.Text);
				}
				catch
				{
					JSUtil.Alert(this,"年份类型出错！");
					return;
				}
			}
			else
				year = System.DateTime.Now.Year;

			if(txtMonth.Text.Trim() != "")
			{
				try
				{
					month = Int16.Parse(txtMonth.Text);
				}
				catch
				{
					JSUtil.Alert(this,"月份类型出错！");
					return;
				}
			}
			else
				month = (Int16)(System.DateTime.Now.Month);

			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = "pr_XmonthEnd";
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_year", System.Data.SqlDbType.SmallInt, 2));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_month", System.Data.SqlDbType.TinyInt, 1));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_startpart", System.Data.SqlDbType.Char, 16));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_endpart", System.Data.SqlDbType.Char, 16));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ReturnValue", System.Data.SqlDbType.Int, 4));
			// The procedure's return value is read through a ReturnValue-direction parameter, and
			// only after ExecuteNonQuery.
			cmd.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.ReturnValue;
			cmd.Parameters["@v_year"].Value = year;
			cmd.Parameters["@v_month"].Value = month;
			cmd.Parameters["@v_startpart"].Value = "";
			// The start bound is empty and the end bound is sixteen 'z' characters, which fills
			// the Char(16) width.
			cmd.Parameters["@v_endpart"].Value = "zzzzzzzzzzzzzzzz"; 

			this.sqlConnection1.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				// The connection is closed here because the return skips the close at the end.
				JSUtil.Alert(this,"操作失败！ " + exp.Message.ToString());
				this.sqlConnection1.Close();	
				return;	
			}
			
			// Return code 0 gives the success alert, 99998 and 99997 each give their own alert,
			// and any other code gives a general failure alert.
			if((int)cmd.Parameters["@ReturnValue"].Value == 0)
			{
				JSUtil.Alert(this,"操作成功！");

			}
			else if((int)cmd.Parameters["@ReturnValue"].Value == 99998)
				JSUtil.Alert(this,"没有数据处理！");
			else if((int)cmd.Parameters["@ReturnValue"].Value == 99997)
				JSUtil.Alert(this,"存在物料的现存量不足问题！");
			else
				JSUtil.Alert(this,"操作失败！");

			this.sqlConnection1.Close();		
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


	}
}
