/*
 * Turns chosen weekdays into rest days from a start date onward and renumbers the working days
 * that follow. On save it finds the last stored date and takes the start date from the session key
 * "DataGridSelection", rejecting dates before today, or else uses today. It looks up the
 * factory-day number at the start date, or at the first numbered day after it. Each checked
 * weekday is flagged as a rest day with number 0 for all dates from the start on. A final
 * day-by-day pass then gives consecutive numbers to every remaining working day, reading on one
 * connection while updating on the other.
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

	public class plantdate_edit : System.Web.UI.Page
	{
		//设置BaseInfo数据库的连接池
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //创建一个sqlConnection对象实例
		protected System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        		
		/// <summary>
		/// The initial 1 is overwritten with iPlantdate before the renumbering pass uses it.
		/// </summary>
		protected long lNum = 1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.CheckBox CheckBox2;
		protected System.Web.UI.WebControls.CheckBox CheckBox3;
		protected System.Web.UI.WebControls.CheckBox CheckBox4;
		protected System.Web.UI.WebControls.CheckBox CheckBox5;
		protected System.Web.UI.WebControls.CheckBox CheckBox6;
		protected System.Web.UI.WebControls.CheckBox CheckBox7;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Starting number for the renumbering. It stays 0 if no numbered day is found between the
        /// start date and the last stored date, in which case numbering starts at 0.
        /// </summary>
        protected int iPlantdate;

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "plantdate_edit";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 点击修改，返回按扭执行事件
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            if (sender.ToString() == "ToolbarButton - btnExit")   //点击工具条返回键
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow (this);
			}				
			else if(sender.ToString() == "ToolbarButton - btnSave")  //点击工具条保存键
			{
				Session.Add("Event","ShowAll");
				System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlConnection1.Open ();
				System.Data.SqlClient.SqlDataReader sqlReader1;
				System.DateTime dateFrom=System.DateTime.Today; 
				System.DateTime dateUpdate=System.DateTime.Today;
				System.DateTime dateEnd=System.DateTime.Today;
				string datetime=null;
	
				sqlCommand1.CommandText = "select   Max(公历日期)  from  基础信息_工厂日历  ";
				sqlReader1 = sqlCommand1.ExecuteReader();
				if (sqlReader1.Read ())
				{
					if (sqlReader1[0].ToString() != "")
					{
						// The last stored date bounds both the forward search and the renumbering
						// pass.
						dateEnd =System.Convert.ToDateTime(sqlReader1[0].ToString());
					}
					else
					{
						// On an empty table, dateEnd stays today.
						JSUtil.Alert (this,new ZenberiaDataBase().Info(1800));
						JSUtil.CloseWindow ( this );
					}
				}
				sqlReader1.Close();
			
				System.DateTime dateStart;
				System.DateTime dateEndTemp;
				// Without a grid selection, the start date (dateUpdate) remains today.
				if(Session["DataGridSelection"]==null)
				{
					sqlCommand1.CommandText="select  工厂日历   from  基础信息_工厂日历  where  公历日期=@date";
					sqlCommand1.Parameters.Clear();
					sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
					sqlReader1 = sqlCommand1.ExecuteReader ();
					if (sqlReader1.Read ())
					{
						if(sqlReader1[0].ToString()!="")
						{
							iPlantdate =Int32.Parse(sqlReader1[0].ToString());
						}
					}
					sqlReader1.Close();

					// A 0, or a missing row for today, means today is not a numbered working day.
					// The search moves forward one day at a time until it finds a non-zero number
					// or reaches the last stored date.
					if(iPlantdate==0)
					{
						dateStart=dateUpdate;
						dateEndTemp=dateEnd;
						while(iPlantdate==0 && dateStart<dateEndTemp)
						{
							dateFrom=dateStart.AddDays(1); 
							sqlCommand1.CommandText="select  工厂日历   from  基础信息_工厂日历  where  公历日期=@date";
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateFrom;
							sqlReader1 = sqlCommand1.ExecuteReader ();
							if (sqlReader1.Read ())
							{
								if(sqlReader1[0].ToString()!="")
								{
									iPlantdate =Int32.Parse(sqlReader1[0].ToString());
								}
							}
							sqlReader1.Close();
							
							dateStart=dateFrom;
						}
					}
				}
				else if(Session["DataGridSelection"]!=null)
				{
					datetime = Session["DataGridSelection"].ToString();
					// Start dates in the past are refused, so this page never renumbers days
					// before today.
					if (System.Convert.ToDateTime(datetime.ToString()) < System.DateTime.Today)
					{
						JSUtil.Alert(this,"所选修改工厂日历的起始日期小于当前日期，请重新选择！");
						JSUtil.CloseWindow (this);
						return;
					}
					sqlCommand1.CommandText = " select  工厂日历   from   基础信息_工厂日历   where 公历日期=@date"; 
					sqlCommand1.Parameters.Clear();
					sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = System.Convert.ToDateTime(datetime);
					sqlReader1	= sqlCommand1.ExecuteReader();
					if (sqlReader1.Read ())
					{
						// The selected date's own number is read; if that date is a rest day this
						// is 0 and the next numbered day is looked up below.
						iPlantdate= Int32.Parse(sqlReader1[0].ToString()); 
	        		}
	        		dateFrom = System.Convert.ToDateTime(datetime); 
					sqlReader1.Close();
				
	        		dateUpdate=dateFrom;
					dateStart=dateFrom;
					// Same forward search as above, starting from the selected date. Read and
					// empty value are checked together.
					while(iPlantdate==0 && dateStart<dateEnd)
					{
						dateStart=dateStart.AddDays(1);
						sqlCommand1.CommandText="select  工厂日历   from  基础信息_工厂日历  where  公历日期=@date";
						sqlCommand1.Parameters.Clear();
						sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateStart;
						sqlReader1 = sqlCommand1.ExecuteReader ();
						if (sqlReader1.Read () && sqlReader1[0].ToString()!="")
						{
							iPlantdate =Int32.Parse(sqlReader1[0].ToString());
						}
						sqlReader1.Close();
					}
				}
				
				// The start number was read before these updates, so a start day that becomes a
				// rest day here still hands its old number to the first remaining working day.
				if (CheckBox1.Checked) //星期一
				{
					// DATENAME returns weekday names in the SQL Server session language, so these
					// Chinese names match only under a Chinese session language. Unchecked
					// weekdays are left as they are; nothing on this page clears an existing rest
					// flag.
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}   where  (DATENAME(dw, 公历日期) = '星期一') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				if (CheckBox2.Checked) //星期二
				{
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}  where   (DATENAME(dw, 公历日期) = '星期二') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				if (CheckBox3.Checked) //星期三
				{
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}  where   (DATENAME(dw, 公历日期) = '星期三') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				if (CheckBox4.Checked) //星期四
				{
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}   where   (DATENAME(dw, 公历日期) = '星期四') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				if (CheckBox5.Checked) //星期五
				{	
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}   where   (DATENAME(dw, 公历日期) = '星期五') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				if (CheckBox6.Checked) //星期六
				{
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1}  where   (DATENAME(dw, 公历日期) = '星期六') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				if (CheckBox7.Checked) //星期日
				{	
					sqlCommand1.CommandText = string.Format(" update  基础信息_工厂日历  set  是否休息={0}, 工厂日历={1} where   (DATENAME(dw, 公历日期) = '星期日') and  公历日期>=@date",1,0);
					sqlCommand1.Parameters.Clear();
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
				}
				DateTime dateUpdateCount;  //添加时间天为单位
				dateUpdateCount = Convert.ToDateTime(System.DateTime.Today);
				System.Data.SqlClient.SqlCommand sqlCommand2 = new System.Data.SqlClient.SqlCommand ();
				sqlCommand2.Connection = sqlConnection2;
				sqlConnection2.Open ();
				lNum=iPlantdate;
				// Renumbering pass from the start date through the last stored date, inclusive.
				// For example, with iPlantdate 30, a Monday start and Tuesday now a rest day,
				// Monday gets 30, Tuesday is skipped and Wednesday gets 31.
				while(dateUpdate<=dateEnd)	//逐日更新日期记录
				{
					sqlCommand1.CommandText = "select   是否休息  from  基础信息_工厂日历  where  公历日期=@date";
					sqlCommand1.Parameters.Clear();
					sqlCommand1.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
					sqlReader1 = sqlCommand1.ExecuteReader();	
					if(sqlReader1.Read ())
					{
						// Only rows whose rest flag is false take a number and advance lNum; rest
						// rows keep the 0 set above.
						if(sqlReader1.GetBoolean(0)==false)
						{
							sqlCommand2.CommandText = "  update  基础信息_工厂日历  set  工厂日历=@num  where 公历日期=@date";
							sqlCommand2.Parameters.Clear();
							sqlCommand2.Parameters.Add("@num", SqlDbType.BigInt).Value = lNum;
							sqlCommand2.Parameters.Add("@date", SqlDbType.DateTime).Value = dateUpdate;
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
							lNum ++;
						}
					}
					sqlReader1.Close();	
					dateUpdateCount=dateUpdate.AddDays(1);	
					dateUpdate=dateUpdateCount;
				}
				sqlConnection1.Close();
				sqlConnection2.Close();
				// The window closes after every date up to the last stored one has been visited.
				JSUtil.CloseWindow ( this );
			}
		}
	}
}
