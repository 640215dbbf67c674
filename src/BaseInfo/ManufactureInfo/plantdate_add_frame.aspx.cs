/*
 * Extends the factory calendar table by one row per day, from just after the last stored date (or
 * from today when the table is empty) up to an end date the user picks. Page_Load reads the
 * highest stored date and the highest factory-day number, fills the start box, and sets lNum and
 * bFlag. It also copies in any end date that the calendar picker page left in the session. The
 * save click checks the end date, then walks the range day by day. Rest days (Saturday and/or
 * Sunday, per the two check boxes) are inserted with number 0 and the rest flag set; working days
 * get lNum, which grows by one after each working day.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Configuration;

	public class plantdate_add_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by Page_Load and the save handler; each of them opens it and closes it again
		/// before finishing normally.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //创建一个sqlConnection对象实例
		//设置BaseInfo数据库的连接池
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.CheckBox CheckBox7;
		protected System.Web.UI.WebControls.CheckBox CheckBox6;
		protected System.Web.UI.WebControls.TextBox txtDateBegin;
		protected System.Web.UI.WebControls.TextBox txtDateEnd;
		/// <summary>
		/// Number for the next working day: one more than the highest stored factory-day number, or
		/// 1 when the table has no rows. Page_Load runs before the toolbar click handler on every
		/// postback, so this is always recomputed from the table before a save uses it.
		/// </summary>
		protected long lNum;
		/// <summary>
		/// Set when the highest stored number is 0, so every stored row is a rest day. lNum is then
		/// 1, but the last stored date already has a row, so the save loop must still begin on the
		/// following day.
		/// </summary>
		protected bool bFlag = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id the request is sent to the login page and ended, so
			// nothing below runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// The last stored calendar date becomes the start of the new range. On an empty table
			// the aggregate is NULL, which reads as an empty string, so today is used instead.
			sqlCommand1.CommandText = " select   Max( 公历日期)   from  基础信息_工厂日历   ";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlReader1 = sqlCommand1.ExecuteReader();
			if (sqlReader1.Read())
			{
				if (sqlReader1[0].ToString() != "")
				{
					txtDateBegin.Text = System.Convert.ToDateTime(sqlReader1[0].ToString()).ToShortDateString();
				}//进UPDATE的时间
				else
				{
					txtDateBegin.Text = System.DateTime.Today.ToShortDateString();
				}//初次添加
			}
			sqlReader1.Close();
			
			// Rest days are stored with number 0, so the maximum is the number of the latest
			// working day.
			sqlCommand1.CommandText  = "select   Max( 工厂日历)    from  基础信息_工厂日历 ";
			sqlReader1 = sqlCommand1.ExecuteReader();
			if (sqlReader1.Read())
			{
				if (sqlReader1[0].ToString() != "")
				{
					if(sqlReader1[0].ToString()=="0"){bFlag = true;}
					// For example, a maximum of 120 gives 121 for the first new working day.
					lNum = Int64.Parse(sqlReader1[0].ToString()) + 1;
				}
				else
				{
					lNum = 1;
				}
			}
			sqlReader1.Close();
			sqlConnection1.Close();
			
			//注册控件的双击事件
			txtDateEnd.Attributes.Add("OnDblClick","tb2_dblclick();");
			// The calendar picker page stores its chosen date under this key. It is removed after
			// being copied, so it fills the end box only once.
			if(Session["Calendar1"]!=null)
			{
				txtDateEnd.Text = Session["Calendar1"].ToString();
				Session.Remove("Calendar1");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "plantdate_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		///点击 保存/返回 按扭执行事件
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// The toolbar reports which button was pressed through the sender's text, such as
			// "ToolbarButton - btnSave".
			if (sender.ToString() == "ToolbarButton - btnExit")//点击返回按扭执行
			{
				JSUtil.CloseWindow(this);
			}			
			else if(sender.ToString() == "ToolbarButton - btnSave")//点击保存按扭
			{
				// The session key is set on every save click, including ones that fail the checks
				// below.
				Session.Add("Event","ShowAll");
				if ( txtDateEnd.Text.Trim()=="")//日历结束时间不能为空 
				{
					JSUtil.Alert(this," 日历结束日期不能为空 ！");
					return;
				}
				
                DateTime checkTime;			//检查日历结束日期格式是否正确
				try
				{
					checkTime=Convert.ToDateTime(txtDateEnd.Text.Trim());
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"您输入的日历结束日期格式有误！"+ex.Message);
					return;
				}

				// Equal dates are rejected as well, so at least one day lies after the start.
				if (Convert.ToDateTime(txtDateEnd.Text.ToString()) <= Convert.ToDateTime(txtDateBegin.Text.ToString()))//新增时：日历结束时间小于日历开始时间
				{
					JSUtil.Alert(this," 日历结束日期不能小于或等于日历开始日期 ！");
					return;
				}

				bool bSaturday = false;    //判断单位每周休息哪几天
				bool bSunday = false;
				if (CheckBox6.Checked)
				{
					bSaturday = true;//周六休息
				}
				if(CheckBox7.Checked)
				{
					bSunday = true;//周日休息
				}
                DateTime dateFrom;//新增起始日期
				DateTime dateEnd; //新增结束日期
				dateFrom = Convert.ToDateTime(txtDateBegin.Text.ToString()); 
				dateEnd  = Convert.ToDateTime(txtDateEnd.Text.ToString());	
				sqlConnection1.Open();
				DateTime dateUpdate;  			//添加时间天为单位
				// With lNum 1 and an empty table, the start date (today) has no row yet and is
				// inserted itself. Otherwise the start date is the last stored date, so inserting
				// begins the next day.
				if (lNum == 1)
				{
					dateUpdate = dateFrom;
				}
				else
				{
					dateUpdate = dateFrom.AddDays(1);
				}
                //当进来UPDATE时从开始日期的下一天进来
				if(bFlag)
					dateUpdate = dateFrom.AddDays(1);
				// The end date is inclusive.
				while(dateUpdate <= dateEnd)
				{
					// Four cases: only Saturday off, only Sunday off, both off, or no rest day.
					// DayOfWeek.ToString gives the English enum name regardless of culture.
					if ( bSaturday && !bSunday)//一周休息一天的情况
					{
						if (dateUpdate.DayOfWeek.ToString()== "Saturday")
						{
							// A rest day takes number 0 and the rest flag 1, and lNum is not
							// advanced.
							sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期,是否休息) values( 0,@date,1)";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
							try
							{
								sqlCommand1.ExecuteNonQuery(); //注：保存周休信息工厂日期为0,是否休息字段置为TRUE 
							}
							catch(Exception ex)
							{
								// Rows inserted earlier in the loop stay in the table, since each
								// insert runs on its own.
								JSUtil.Alert (this, "更新数据库出错，请重新再试！"+ex.Message);
								sqlConnection1.Close();
								return ;
							}
						}
						else
						{
							// A working day takes lNum and then advances it. For example, with
							// lNum 121 and only Sunday off, Saturday gets 121, Sunday gets 0 and
							// Monday gets 122.
							sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期) values(@num,@date)";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@num", SqlDbType.BigInt).Value = lNum;
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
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
							lNum++;
						}
					}
					else if(bSunday && !bSaturday)  //一周休息一天的情况
					{
						if (dateUpdate.DayOfWeek.ToString()== "Sunday")
						{
							sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期,是否休息) values( 0,@date,1)";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
							try
							{
								sqlCommand1.ExecuteNonQuery(); //注：保存周休信息工厂日期为0,是否休息字段置为TRUE 
							}
							catch(Exception ex)
							{
								JSUtil.Alert (this, "更新数据库出错，请重新再试！"+ex.Message);
								sqlConnection1.Close();
								return ;
							}
						}
						else
						{
							sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期) values(@num,@date)";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@num", SqlDbType.BigInt).Value = lNum;
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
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
							lNum++;
						}
					}
					else if(bSaturday && bSunday != false)      //周休二天的情况
					{
						if (dateUpdate.DayOfWeek.ToString() == "Sunday" || dateUpdate.DayOfWeek.ToString() == "Saturday")
						{
							sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期,是否休息) values( 0,@date,1)";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
							try
							{
								sqlCommand1.ExecuteNonQuery(); //注：保存周休信息工厂日期为0,是否休息字段置为TRUE 
							}
							catch(Exception ex)
							{
								JSUtil.Alert (this, "更新数据库出错，请重新再试！"+ex.Message);
								sqlConnection1.Close();
								return ;
							}
						}
						else
						{
							sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期) values(@num,@date)";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@num", SqlDbType.BigInt).Value = lNum;
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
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
							lNum++;
						}
					}
						//没有休息日
					else 
					{
						// No rest day is chosen, so every date is numbered in sequence.
						sqlCommand1.CommandText = "  insert into   基础信息_工厂日历 ( 工厂日历,公历日期) values(@num,@date)";
						sqlCommand1.Parameters.Clear();
						sqlCommand1.Parameters.Add("@num", SqlDbType.BigInt).Value = lNum;
						sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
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
						lNum++;
					}
					// Advancing after each branch ensures every date up to dateEnd gets exactly
					// one row.
					dateUpdate = dateUpdate.AddDays(1);
				}
				sqlConnection1.Close();
				// The window closes only after every day has been inserted.
				JSUtil.CloseWindow(this);
			}
		}
	}
}
