/*
 * Runs the month-end average-cost procedure over the whole item-number range. On first load, it
 * fills year and month with the current values, the date boxes with the first and last day of this
 * month, and the last closed year and month from the control row with 业务编号 'MCL'. When
 * Session["Event"] is "Execute", Execute checks year and month, calls pr_Xaveragecost, and reports
 * its return value by alert.
 */
namespace brametra.inventory.other
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;  

	public class averagecost_mainA : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting for each page instance; Execute
		/// opens it and closes it on every exit path it handles.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtDateStart;
		protected System.Web.UI.WebControls.TextBox txtDateEnd;
		protected System.Web.UI.WebControls.TextBox txtLaseMonth;
		protected System.Web.UI.WebControls.TextBox txtLaseYear;
		protected System.Web.UI.WebControls.TextBox txtClock;
		protected System.Web.UI.WebControls.Label Label3;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{       
				txtYear.Text=DateTime.Now.Year.ToString();
				txtMonth.Text=DateTime.Now.Month.ToString();
				txtDateStart.Text=DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() +"-1" ;
				// The last day of the month is found as the first day of next month minus one day;
				// in December, AddMonths(1) also moves the year on, so the result is still the
				// last day of December.
				txtDateEnd.Text=DateTime.Parse(DateTime.Now.AddMonths(1).Year.ToString() + "-" + DateTime.Now.AddMonths(1).Month.ToString() +"-1").AddDays(-1).ToShortDateString();

				string strSql ;
				strSql = "select 上次月结期间年度 , 上次月结期间月份 from 系统数据_业务控制 where ( 业务编号 ='MCL' )" ; 

				DBZenberia  objDBZenberia =new DBZenberia();

				if (  objDBZenberia.ExecuteSelectCommand(strSql, "系统数据_业务控制")>0  )
				{
					// Only the first row of the result is used.
					txtLaseYear.Text= objDBZenberia.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString()  ;
					txtLaseMonth.Text= objDBZenberia.theDataSet.Tables["系统数据_业务控制"].Rows[0][1].ToString() ;
				}
				txtClock.Text="0000-00-00 00:00:00";
			}
			
			//接收是否有其他页面导航
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{	
					case "Execute":
					{
						// The event is cleared after the run so a later load does not call Execute
						// again.
						Execute();
						Session["Event"] = null; 
						break;
					}
				}
			}
		}

		/// <summary>
		/// Empty boxes fall back to the current year or month; text that does not parse, or a month
		/// outside 1 to 12, stops with an alert before the database is touched. For example, "13"
		/// parses but fails the range check.
		/// </summary>
		private void Execute()
		{
			int myyear = 0;
			short mymonth = 0;

			if (txtYear.Text.Trim()!="")
			{
				try
				{
					myyear = int.Parse(txtYear.Text);
				}
				catch
				{
					JSUtil.Alert(this,"年份类型出错！");
					return;
				}
			}
			else
			{
				myyear = DateTime.Now.Year ;
			}

			if (txtMonth.Text.Trim()!="")
			{
				try
				{
					mymonth = short.Parse(txtMonth.Text);
				}
				catch
				{
					JSUtil.Alert(this,"月份类型出错！");
					return;
				}
				if ( (mymonth<1) || (mymonth>12) )
				{
					JSUtil.Alert(this,"月份不正确！");
					return;
				}
			}
			else
			{
				mymonth = (short) DateTime.Now.Month ;
			}

			SqlCommand mySqlCommandSave =new SqlCommand("pr_Xaveragecost" , sqlConnection1);
			mySqlCommandSave.CommandType=CommandType.StoredProcedure;
			mySqlCommandSave.Parameters.Add("@v_year", SqlDbType.SmallInt);
			mySqlCommandSave.Parameters.Add("@v_month", SqlDbType.TinyInt);
			mySqlCommandSave.Parameters.Add("@v_startpart", SqlDbType.Char, 16);
			mySqlCommandSave.Parameters.Add("@v_endpart", SqlDbType.Char, 16);

			mySqlCommandSave.Parameters.Add( new  SqlParameter("@ReturnValue", SqlDbType.Int,4));
			mySqlCommandSave.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;//返回用户存储流程的返回值。

			mySqlCommandSave.Parameters["@v_year"].Value=myyear;
			mySqlCommandSave.Parameters["@v_month"].Value=mymonth;
			// An empty start and sixteen z characters as the end, in Char(16) parameters, span the
			// whole item range.
			mySqlCommandSave.Parameters["@v_startpart"].Value="";
			mySqlCommandSave.Parameters["@v_endpart"].Value="zzzzzzzzzzzzzzzz";

			sqlConnection1.Open() ;
			try
			{
				mySqlCommandSave.ExecuteNonQuery();
			}
			catch (Exception err)
			{
				JSUtil.Alert(this,"操作失败！ " + err.Message.ToString() );
				sqlConnection1.Close() ;
				return ;
			}
			// A return value of 0 means success; 99998 (nothing to process) and 99997 (not enough
			// stock on hand for some item) get their own alerts, and any other non-zero value gets
			// a generic failure alert.
			if( (int) (mySqlCommandSave.Parameters["@ReturnValue"].Value) != 0 )
			{
				if((int) (mySqlCommandSave.Parameters["@ReturnValue"].Value) == 99998)
				{
					JSUtil.Alert(this,"没有数据处理！");
				}
				else if((int) (mySqlCommandSave.Parameters["@ReturnValue"].Value) == 99997)
				{
					JSUtil.Alert(this,"存在物料的现存量不足问题！");
				}
				else
				{
					JSUtil.Alert(this,"操作失败！");
				}
				sqlConnection1.Close() ;
				return;
			}
			else  //等于0说明操作成功
			{
				JSUtil.Alert(this,"操作成功！");
			}
			sqlConnection1.Close() ;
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
