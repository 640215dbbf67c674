/*
 * Marks one date as a rest day and renumbers the working days after it. The date is read from the
 * session key "datetime", and the number to restart from is read from "plantdate". The first
 * button sets that date's row to rest with number 0, then walks every date up to the last stored
 * date, giving consecutive numbers to rows whose rest flag is false. Reads run on sqlConnection1
 * while updates run on sqlConnection2, because an ADO.NET connection with an open data reader
 * cannot run another command by default.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;

	public class plantdate_click_frame : System.Web.UI.Page
	{
		//设置BaseInfo数据库的连接池
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //创建一个sqlConnection对象实例
		protected System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Both session values are required; without either one the click does nothing and the
			// dialog stays open.
			if (Session["plantdate"] != null && Session["datetime"] != null)
			{
				System.DateTime dateFrom;
				dateFrom = Convert.ToDateTime(Session["datetime"].ToString()); //新增起始日期
				System.DateTime dateEnd;    //新增结束日期
				// This is only a default, replaced below by the last stored date when the table
				// has rows.
				dateEnd = Convert.ToDateTime(System.DateTime.Today);
				
				System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand ();
				sqlCommand1.Connection = sqlConnection1;
				sqlConnection1.Open ();
				System.Data.SqlClient.SqlDataReader sqlReader1;
				// This is the number given to the first working day found from dateFrom onward.
				int lPlantdateNum = Int32.Parse(Session["plantdate"].ToString());

				// The literals 1 and 0 are formatted into the SQL: the rest flag is set and the
				// factory number is cleared for the chosen date.
				sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}   where  公历日期=@date",1,0);
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateFrom;
				try
				{
					sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert (this, "更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection1.Close();
					return ;
				}
				sqlCommand1.CommandText = "select   Max(公历日期)  from  基础信息_工厂日历  ";
				sqlCommand1.Parameters.Clear();
				sqlReader1 = sqlCommand1.ExecuteReader();
				if (sqlReader1.Read())
				{
					if (sqlReader1[0].ToString() != "")
					{
						dateEnd = Convert.ToDateTime(sqlReader1[0].ToString());
					}
				}
				sqlReader1.Close();
				
				DateTime dateUpdate;  //添加时间天为单位
				dateUpdate = Convert.ToDateTime(System.DateTime.Today);				
				System.Data.SqlClient.SqlCommand sqlCommand2 = new System.Data.SqlClient.SqlCommand ();
				sqlCommand2.Connection = sqlConnection2;
				sqlConnection2.Open ();
				// Each date from the chosen one to the last stored date is visited. Rest days are
				// skipped without using up a number. For example, with a start number of 50 and
				// the chosen Monday now a rest day, Tuesday gets 50 and Wednesday 51.
				while(dateFrom <= dateEnd)	//从开始日期起逐日更新日期记录
				{
					sqlCommand1.CommandText = "select   是否休息  from  基础信息_工厂日历  where  公历日期=@date";
					sqlCommand1.Parameters.Clear();
					sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateFrom;
					sqlReader1 = sqlCommand1.ExecuteReader();
					if (sqlReader1.Read ())
					{
						// The rest column is read as a bit, so a NULL value there would throw
						// here.
						if(sqlReader1.GetBoolean(0)==false)
						{
							sqlCommand2.CommandText="  update  基础信息_工厂日历  set  工厂日历=@num  where 公历日期=@date";
							sqlCommand2.Parameters.Clear();
							sqlCommand2.Parameters.Add("@num", SqlDbType.Int).Value = lPlantdateNum;
							sqlCommand2.Parameters.Add("@date", SqlDbType.DateTime).Value = dateFrom;
							try
							{
								sqlCommand2.ExecuteNonQuery();
							}
							catch(Exception ex)
							{
								JSUtil.Alert (this, "更新数据库出错，请重新再试！"+ex.Message);
								sqlConnection2.Close();
								return ;
							}
							lPlantdateNum ++;
						}
					}
					sqlReader1.Close();
					dateUpdate=dateFrom.AddDays(1);	
					dateFrom=dateUpdate;
				}
				sqlConnection1.Close();	
				sqlConnection2.Close();
				// The keys are cleared so that a later click does nothing until a new date is
				// chosen.
				Session.Remove("plantdate");
				Session.Remove("datetime");
				Session.Add("Event","ShowAll");
				string msg="";
				// The dialog's return value tells the opener that it should refresh, and then the
				// dialog closes.
				msg+="window.returnValue='SubmitForm';\n";
				msg+="window.close()";
				JSUtil.ExecuteStartup (this,msg );
			}
		}
		/// <summary>
		/// Closes the dialog with the same return value and refresh flag, without changing any
		/// rows.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			string msg="";
			msg+="window.returnValue='SubmitForm';\n";
			msg+="window.close()";
			JSUtil.ExecuteStartup (this,msg );
			Session.Add("Event","ShowAll");
		}
	}
}
