/*
 * Runs the same average-cost procedure as the all-items page, but limited to an item-number range
 * taken from two boxes. Double-clicking a box calls a client script with that box's label. A
 * posted HiddenCommon field naming a box opens the goods chooser and records the box in
 * ViewState["KindCommon"]. A later load with Session["thingNumber"] set copies the chosen number
 * into that box. Execute then passes the range to pr_Xaveragecost.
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

	public class averagecost_mainB : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtClock;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtLaseYear;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// Opened in Execute and closed on each exit path that Execute handles.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtDateEnd;
		protected System.Web.UI.WebControls.TextBox txtDateStart;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtLaseMonth;
		protected System.Web.UI.WebControls.TextBox txtEndGoods;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStartGoods;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label3;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{
				// These two labels are exactly the values that the HiddenCommon and KindCommon
				// switches below compare against.
				txtStartGoods.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始物料编号')"); 
				txtEndGoods.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束物料编号')"); 

				txtYear.Text=DateTime.Now.Year.ToString();
				txtMonth.Text=DateTime.Now.Month.ToString();
				txtDateStart.Text=DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() +"-1" ;
				// The first day of next month minus one day gives the last day of the current
				// month, across a year change as well.
				txtDateEnd.Text=DateTime.Parse(DateTime.Now.AddMonths(1).Year.ToString() + "-" + DateTime.Now.AddMonths(1).Month.ToString() +"-1").AddDays(-1).ToShortDateString();

				string strSql ;
				strSql = "select 上次月结期间年度 , 上次月结期间月份 from 系统数据_业务控制 where ( 业务编号 ='MCL' )" ; 

				DBZenberia  objDBZenberia =new DBZenberia();

				if (  objDBZenberia.ExecuteSelectCommand(strSql, "系统数据_业务控制")>0  )
				{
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

			// Second leg of the picker round trip: once a number is chosen and the page knows
			// which box asked, the number goes into that box, and both markers are cleared so it
			// is applied only once.
			if(Session["thingNumber"]!=null && ViewState["KindCommon"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "开始物料编号":
					{
						txtStartGoods.Text= Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					}
					case "结束物料编号":
					{
						txtEndGoods.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					}
				}
			}
			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"] !="")
			{
				// First leg, reached only when no pending choice was handled above: HiddenCommon
				// names the box, a filter fragment is left in Session["strWhere"] before the
				// chooser opens, and the box is remembered in ViewState.
				switch(Request["HiddenCommon"]) 
				{
					case "结束物料编号":
					case "开始物料编号":
						Session["strWhere"] = "  物料档案_基本档案.库存='S' and " +
							"物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) " ;
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"averagecost_mainB");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
			}
		}

		/// <summary>
		/// Checks and defaults year and month as on the all-items page: empty means current, and an
		/// unparsable or out-of-range month gives an alert and returns. For example, month "0"
		/// parses to 0 and fails the 1 to 12 check.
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
			// The goods boxes give the range. An empty box leaves that end of the range open.
			mySqlCommandSave.Parameters["@v_startpart"].Value=txtStartGoods.Text.Trim();
			// Both parameters are Char(16), the same width as the sixteen-z upper bound.
			mySqlCommandSave.Parameters["@v_endpart"].Value=(txtEndGoods.Text.Trim()!="") ? txtEndGoods.Text.Trim() : "zzzzzzzzzzzzzzzz";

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
			// Return codes are read as on the all-items page: 0 for success, 99998 for nothing to
			// process, 99997 for insufficient stock of some item, and anything else for a generic
			// failure.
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
