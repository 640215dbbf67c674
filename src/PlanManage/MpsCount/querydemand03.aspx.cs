/*
 * Shows MPS supply and demand rows either for one forecast order or for one part, choosing the
 * mode from a two-element string array that Page_Load takes out of session on postback. Element 0
 * picks the mode and element 1 holds the order number or part number. Each mode fills its own
 * grid, shows its own header boxes and hides the other grid. The Bind methods read the rows, then
 * load a freeze date into HorizonDate, then call a FormatTable method that uses HorizonDate to set
 * each row's status and replace stored codes with display text. On the first request, an empty
 * order-mode grid is shown.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// querydemand03 的摘要说明。
	/// </summary>
	public class querydemand03 : System.Web.UI.Page
	{

		protected DataGridPro DataGridPro1;
		protected DataGridPro DataGridPro2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.Label Label7;

		/// <summary>
		/// Freeze date read by sdate or mpsdate just before a FormatTable call; the 冲突 test
		/// compares supply dates against it, so it must be set first.
		/// </summary>
		protected System.DateTime HorizonDate;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first request there is no session request to serve yet, so only the empty
			// order-mode grid is shown.
			if(!IsPostBack)
			{
				VirtualBind1();				
				return;
			}

		
			// On a postback without this session entry, nothing is rebound and the page keeps
			// whatever its controls restored.
			if(null != Session["OrderNo-MpsCountquerydemand02"])
			{			
				string[] _sessionvalue = (string[])Session["OrderNo-MpsCountquerydemand02"];
				// The entry is cleared as soon as it is read, so each stored request is served by
				// one postback only.
				Session["OrderNo-MpsCountquerydemand02"] = null;			

				// A value of element 0 other than the two cases below matches nothing, so the
				// postback changes nothing.
				switch(_sessionvalue[0])
				{
					case "销售订单号码":
						// A null or empty order number gives an empty grid instead of a query.
						if(_sessionvalue[1]==null || _sessionvalue[1].Equals(""))
						{
							VirtualBind1();				
							return;
						}						 
						DisplayTxt1(_sessionvalue[1]);
						BindDataGridPro1(_sessionvalue[1]);
						DataGridPro1.Visible=true;
						DataGridPro2.Visible=false;
					break;
					case "物料编号":
						// A null or empty part number gives the empty part-mode layout instead of
						// a query.
						if(_sessionvalue[1]==null || _sessionvalue[1].Equals(""))
						{
							VirtualBind2();				
							return;
						}
						DisplayTxt2(_sessionvalue[1]);
						BindDataGridPro2(_sessionvalue[1]);
						DataGridPro1.Visible=false;
						DataGridPro2.Visible=true;
					break;
	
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
			// InitializeComponent runs before base.OnInit because base.OnInit raises Init, and
			// querydemand03_Init must already be attached to build the grid columns.
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querydemand03_Init);
		}
		#endregion


		private void VirtualBind1()//初始化数据表格
		{
			// These names must match the DataField values set for DataGridPro1 in
			// querydemand03_Init, so the bound columns find their fields in the empty table.
			string[] _fld={"预测行号","物料编号","物料单位","购制","审核单号","审核行号",
							  "令单形态","供/需","供需日期","审核日期","令单原量","令单余量", "重规划日", "重规划量", "状态"};
			
			DataTable _Table = new DataTable();
			for(int i=0;i<_fld.Length;i++)
			{				
				_Table.Columns.Add(_fld[i]);
			}
			//设置数据表格为一个无数据的空表
			DataGridPro1.DataSource = _Table;
			DataGridPro1.DataBind();

			// Passing null clears the order number box while keeping the order-mode layout.
			DisplayTxt1(null);
			DataGridPro1.Visible=true;
			DataGridPro2.Visible=false;
		}

		private void VirtualBind2()
		{
			// Same column set as the DataGridPro2 fields built in querydemand03_Init.
			string [] _fld={ "供需日期", "审核日期", "预测单号", "预测行号", "审核单号", "审核行号", "令单形态", 
							"状态", "供/需", "令单原量","令单余量","重规划日","重规划量"};
			
			DataTable _Table = new DataTable();
			for(int i=0;i<_fld.Length;i++)
			{
				_Table.Columns.Add(_fld[i]);
			}
			//设置数据表格为一个无数据的空表
			DataGridPro2.DataSource = _Table;
			DataGridPro2.DataBind();

			// The overload without a part clears the six header boxes; the overload with a part
			// fills them from the database.
			DisplayTxt2();
			DataGridPro1.Visible=false;
			DataGridPro2.Visible=true;
		}		
		
		/// <summary>
		/// Order mode shows only Label7 and TextBox7, which hold the order number, and hides the
		/// six part-detail boxes and their labels.
		/// </summary>
		private void DisplayTxt1(string data)
		{
			Label7.Visible = true; 
			TextBox7.Visible = true; 
			TextBox7.Text=data; 
			Label1.Visible = false; 
			Label2.Visible = false; 
			Label3.Visible = false; 
			Label4.Visible = false; 
			Label5.Visible = false; 
			Label6.Visible = false; 
			TextBox1.Visible = false; 
			TextBox2.Visible = false; 
			TextBox3.Visible = false; 
			TextBox4.Visible = false; 
			TextBox5.Visible = false; 
			TextBox6.Visible = false; 
		}
		/// <summary>
		/// Part mode without a part: shows the six detail boxes with their labels, blanks them, and
		/// hides the order number box.
		/// </summary>
		private void DisplayTxt2()
		{
			Label7.Visible = false; 
			TextBox7.Visible = false; 
			Label1.Visible = true; 
			Label2.Visible = true; 
			Label3.Visible = true; 
			Label4.Visible = true; 
			Label5.Visible = true; 
			Label6.Visible = true; 
			TextBox1.Visible = true; 
			TextBox2.Visible = true; 
			TextBox3.Visible = true; 
			TextBox4.Visible = true; 
			TextBox5.Visible = true; 
			TextBox6.Visible = true; 
			TextBox1.Text=null;
			TextBox2.Text=null;
			TextBox3.Text=null;
			TextBox4.Text=null;
			TextBox5.Text=null;
			TextBox6.Text=null;
		}

		

	
		/// <summary>
		/// Loads the rows of one forecast order into DataGridPro1, then reads the freeze date and
		/// formats the rows.
		/// </summary>
		private void BindDataGridPro1(string docno)
		{
			SqlDataAdapter _datacommand=new SqlDataAdapter();
			DataTable _datatable=new DataTable();
			SqlConnection _sqlconnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			_sqlconnection.Open();
			
			SqlCommand _sqlcommand=new SqlCommand();
			_sqlcommand.Connection = _sqlconnection;
			_sqlcommand.Parameters.Add("@docno",SqlDbType.NVarChar,9);
			_sqlcommand.Parameters["@docno"].Value=docno;
			// Keeps rows whose material is planned by MPS and whose 需求运算 flag is neither null nor
			// 'N'. A row of 令单形态 '6' is dropped when its 备注 is 'MRP' and its 净需求量 is 0. It is also
			// dropped when its 供需日期 falls before today, because convert with style 101 through
			// char(12) strips the time and gives today at midnight.
			_sqlcommand.CommandText="SELECT 计划管理_供需展开.预测行号, 计划管理_供需展开.物料编号,物料档案_数量档案.物料单位, "
				+ "物料档案_基本档案.购制,计划管理_供需展开.审核单号, 计划管理_供需展开.审核行号,"
				+ "计划管理_供需展开.令单形态, 计划管理_供需展开.供需"
				+ "日期,计划管理_供需展开.审核日期, 计划管理_供需展开.令单余量,"
				+ "计划管理_供需展开.重规划日, 计划管理_供需展开.重规划量,"
				+ "计划管理_供需展开.净需求量, 计划管理_供需展开.上次数量,计划管理_供需"
				+ "展开.令单原量, 计划管理_供需展开.备注,计划管理_供需展开.预测单号, "
				+ "计划管理_供需展开.低位代码 "
				+ "FROM 计划管理_供需展开 INNER JOIN "
				+ "物料档案_控制档案 ON 计划管理_供需展开.物料编号 = "
				+ "物料档案_控制档案.物料编号 INNER JOIN "
				+ "物料档案_数量档案 ON 计划管理_供需展开.物料编号 = "
				+ "物料档案_数量档案.物料编号 INNER JOIN "
				+ "物料档案_基本档案 ON 物料档案_控制档案.物料编号 = "
				+ "物料档案_基本档案.物料编号 AND 物料档案_数量档案.物料编号 = "
				+ "物料档案_基本档案.物料编号 WHERE (物料档案_控制档案.计划方法='MPS') " 
				+ "AND (计划管理_供需展开.令单形态 <> '6' OR "
				+ "计划管理_供需展开.备注 IS NULL OR "
				+ "计划管理_供需展开.备注 <> 'MRP' OR "
				+ "计划管理_供需展开.净需求量 <> 0 ) AND "
				+ "(物料档案_控制档案.需求运算 is not null AND "
				+ "物料档案_控制档案.需求运算 <> 'N' ) "
				+ "AND (计划管理_供需展开.令单形态 <> '6' OR "
				+ "(计划管理_供需展开.令单形态 = '6' "
				+ "and 计划管理_供需展开.供需日期 >= convert(datetime,convert(char(12),getdate(),101)))) AND (计划管理_供需展开.预测单号 =@docno)";

			_datacommand.SelectCommand=_sqlcommand;
			_datacommand.Fill(_datatable);
			
			_sqlconnection.Close();
			
			//* 读出冻结日期 HorizonDate;

			HorizonDate = sdate();
			
			//数据表格显示特殊数据
			FormatTable1(_datatable);
			
			DataGridPro1.DataSource=_datatable;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Loads the rows of one part into DataGridPro2 with the same MPS and form-6 filters as
		/// BindDataGridPro1; no 购制 column is selected.
		/// </summary>
		private void BindDataGridPro2(string part)
		{
			SqlDataAdapter _datacommand=new SqlDataAdapter();
			DataTable _datatable=new DataTable();
			SqlConnection _sqlconnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			_sqlconnection.Open();
			
			SqlCommand _sqlcommand=new SqlCommand();
			_sqlcommand.Connection = _sqlconnection;
			_sqlcommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			_sqlcommand.Parameters["@part"].Value=part;
			_sqlcommand.CommandText="SELECT 计划管理_供需展开.供需日期, 计划管理_供需展开.审核日期, 计划管理_供需展开.预测单号, 计划管理_供需"
				+ "展开.预测行号, 计划管理_供需展开.审核单号, 计划管理_供需展开.审核行号,"
				+ "计划管理_供需展开.令单形态, 计划管理_供需展开.令单余量,"
				+ "计划管理_供需展开.重规划日, 计划管理_供需展开.重规划量,"
				+ "计划管理_供需展开.净需求量, 计划管理_供需展开.上次数量,计划管理_供需"
				+ "展开.令单原量, 计划管理_供需展开.备注,计划管理_供需展开.物料编号, "
				+ "计划管理_供需展开.优先级别 "
				+ "FROM 计划管理_供需展开 INNER JOIN "
				+ "物料档案_控制档案 ON 计划管理_供需展开.物料编号 = "
				+ "物料档案_控制档案.物料编号 "
				+ "where (计划管理_供需展开.令单形态 <> '6' OR "
				+ "计划管理_供需展开.备注 is null OR "
				+ "计划管理_供需展开.备注 <> 'MRP' OR "
				+ "  计划管理_供需展开.净需求量 <> 0 ) and "
				+ "(计划管理_供需展开.令单形态 <> '6' OR "
				+ " (计划管理_供需展开.令单形态 = '6' "
				+ "and 计划管理_供需展开.供需日期 >= convert(datetime,convert(char(12),getdate(),101)))) and "
				+ " 物料档案_控制档案.需求运算 is not null AND "
				+ " 物料档案_控制档案.需求运算 <> 'N' "
				+ " and 物料档案_控制档案.计划方法='MPS' and 计划管理_供需展开.物料编号=@part";

			_datacommand.SelectCommand=_sqlcommand;
			_datacommand.Fill(_datatable);		
			_sqlconnection.Close();			
			
			//* 读出冻结日期 HorizonDate;

			HorizonDate = mpsdate();
			
			//数据表格显示特殊数据
			FormatTable2(_datatable);

			DataGridPro2.DataSource=_datatable;
			DataGridPro2.DataBind();
		}
		/// <summary>
		/// Fills the six header boxes for one part and switches the page to the part-mode layout.
		/// </summary>
		private void DisplayTxt2(string part)
		{
			SqlConnection _sqlconnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			_sqlconnection.Open();

			SqlCommand _sqlcommand = new SqlCommand(null, _sqlconnection);
			
			_sqlcommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			_sqlcommand.Parameters["@part"].Value=part;
			// DISTINCT collapses the part's many supply and demand rows into one detail row. 现存量
			// sums 现有量 only over warehouses whose 需求计算 is 'Y'; with no such stock rows, SUM yields
			// NULL and the box shows empty text.
			_sqlcommand.CommandText="SELECT DISTINCT 计划管理_供需展开.物料编号, 物料档案_基本档案.物料名称,"
					+ "物料档案_控制档案.供需政策, 物料档案_控制档案.MRP提前期,"
					+ "物料档案_基本档案.购制, 物料档案_数量档案.物料单位,"
					+ "(SELECT SUM(仓储库存_平均成本.现有量) FROM 仓储库存_平均成本, "
					+ "仓储库存_仓库编号 WHERE 仓储库存_平均成本.物料编号 = "
					+ "计划管理_供需展开.物料编号 AND 仓储库存_平均成本.仓库编号 = "
					+ "仓储库存_仓库编号.仓库编号 AND 仓储库存_仓库编号.需求计算 = 'Y') "
					+ "AS 现存量 FROM 计划管理_供需展开 INNER JOIN "
					+ "物料档案_控制档案 ON 计划管理_供需展开.物料编号 = "
					+ "物料档案_控制档案.物料编号 INNER JOIN "
					+ "物料档案_基本档案 ON 物料档案_控制档案.物料编号 = "
					+ "物料档案_基本档案.物料编号 INNER JOIN "
					+ "物料档案_数量档案 ON 物料档案_基本档案.物料编号 = "
					+ "物料档案_数量档案.物料编号 where (计划管理_供需展开.令单形态 <> '6' "
					+ "OR 计划管理_供需展开.备注 is null OR "
					+ "计划管理_供需展开.备注 <> 'MRP' OR "
					+ "  计划管理_供需展开.净需求量 <> 0 ) and "
					+ "(计划管理_供需展开.令单形态 <> '6' OR "
					+ " (计划管理_供需展开.令单形态 = '6' and "
					+ "计划管理_供需展开.供需日期 >= convert(datetime,convert(char(12),getdate(),101)))) "
					+ "and  物料档案_控制档案.需求运算 is not null AND "
					+ " 物料档案_控制档案.需求运算 <> 'N' and "
					+ "物料档案_控制档案.计划方法='MPS' AND (计划管理_供需展开.物料编号 = @part)";
			SqlDataReader _sqldatareader;
			try
			{
				// On a query failure the connection is closed and an alert is shown, and the
				// return skips the layout change below.
				_sqldatareader = _sqlcommand.ExecuteReader();
			}
			catch(Exception e)
			{
				_sqlconnection.Close();
				JSUtil.Alert(this,"取数据不成功!" + e.ToString());
				return;
			}

			// Only the first row is read. If nothing matches, the boxes keep the text they already
			// held.
			if(_sqldatareader.Read())
			{
				this.TextBox6.Text = _sqldatareader["物料编号"].ToString();
				this.TextBox1.Text = _sqldatareader["物料单位"].ToString();
				this.TextBox2.Text = _sqldatareader["MRP提前期"].ToString();
				this.TextBox3.Text = _sqldatareader["现存量"].ToString();
				this.TextBox4.Text = _sqldatareader["供需政策"].ToString();
				// The codes are replaced in sequence. The Chinese replacements contain none of the
				// letters P, C, M, S or W, so later replaces do not alter earlier output.
				this.TextBox5.Text = _sqldatareader["购制"].ToString().Replace("P","采购").Replace("C","成品").Replace("M","自制").Replace("S","委外").Replace("W","委外");
			}
			
			_sqlconnection.Close();
			Label7.Visible = false; 
			TextBox7.Visible = false; 
			Label1.Visible = true; 
			Label2.Visible = true; 
			Label3.Visible = true; 
			Label4.Visible = true; 
			Label5.Visible = true; 
			Label6.Visible = true; 
			TextBox1.Visible = true; 
			TextBox2.Visible = true; 
			TextBox3.Visible = true; 
			TextBox4.Visible = true; 
			TextBox5.Visible = true; 
			TextBox6.Visible = true; 

		
		}

		//将日期转换为数据类型
		private System.DateTime sdate()//读出需求冻结日期
		{
			// This default is returned when no row exists, the date is null, or reading or
			// converting throws, because the empty catch swallows the error.
			System.DateTime _date = new DateTime(1900,1,1);
			SqlDataReader _sqldatareader;
			SqlConnection _sqlconnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			_sqlconnection.Open();
			// Reads the freeze date from the scheduling-parameter row with key '2'; 需求来源 is
			// selected but not used.
			SqlCommand _sqlcommand = new SqlCommand("SELECT 需求来源, 冻结日期 " + 
												"FROM 计划管理_排程参数 " + 
												"WHERE (关键字 = '2')", _sqlconnection);
			_sqldatareader = _sqlcommand.ExecuteReader();
			
			try
			{
				if(_sqldatareader.Read())
				{
					//判断是否为空值
					if(_sqldatareader["冻结日期"].GetType()!=typeof(System.DBNull))
					{
						_date = System.Convert.ToDateTime(_sqldatareader["冻结日期"]);
					}
				}
			}
			catch
			{
				//do nothing
			}

			_sqlconnection.Close();
			return _date;
		}
	
		private System.DateTime mpsdate()//mps 的日期
		{
			// Same fallback as sdate: no row, a null date or any read error leaves this default.
			System.DateTime _date = new DateTime(1900,1,1);
			SqlDataReader _sqldatareader;
			SqlConnection _sqlconnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			_sqlconnection.Open();
			SqlCommand _sqlcommand = new SqlCommand("SELECT 冻结日期 FROM 计划管理_计划参数 WHERE (关键字 = '1')", _sqlconnection);
			_sqldatareader = _sqlcommand.ExecuteReader();
			
			try
			{
				if(_sqldatareader.Read())
				{
					//判断是否为空值
					if(_sqldatareader["冻结日期"].GetType()!=typeof(System.DBNull))
					{
						_date = System.Convert.ToDateTime(_sqldatareader["冻结日期"]);
					}
				}
			}
			catch
			{
				//do nothing
			}

			_sqlconnection.Close();
			return _date;
		}
		/// <summary>
		/// 在数据表格显示前对数据进行必要的格式化
		/// </summary>
		/// <param name="srcTable"></param>
		private void FormatTable1(DataTable srcTable)
		{
			// The query returns neither column, so they are added here before the per-row values
			// are set.
			srcTable.Columns.Add("供/需",typeof(System.String));
			srcTable.Columns.Add("状态",typeof(System.String));
			// For each row, the status checks below run in order, and each match overwrites 状态, so
			// a later match wins. For example, a form "1" row whose 重规划日 is set and earlier than
			// 供需日期 first gets 提前, then 取消 if 重规划量 equals 令单余量.
			foreach(DataRow row in srcTable.Rows)
			{
		
				// An exception in a check, such as converting a null date or quantity, ends that
				// row's checks but keeps any status already set; the code translation after the
				// catch still runs.
				try
				{
			
					// Ordinal string comparison against "5": single-digit forms "0" to "4", the
					// supply forms, pass. For example, "3" passes and "7" does not.
					if(row["令单形态"].ToString().CompareTo("5") < 0)
					{
						DateTime tempDate = System.Convert.ToDateTime(row["审核日期"]);
				
						if(tempDate.CompareTo(DateTime.Today) == 0)
						{
							row["状态"] = "审核日";
						}
					}
					// These Equals checks compare the stored object with a string, so they match
					// only when the column holds exactly that untrimmed text.
					if(row["令单形态"].Equals("7"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["供需日期"]);
				
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							row["状态"] = "逾期";
						}
					}
					if(row["令单形态"].Equals("4"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["审核日期"]);
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							row["状态"] = "逾期";
						}
					}
					// A released order whose supply date is before today but after the freeze date
					// is marked 冲突. With HorizonDate at the default, any past date after that
					// default qualifies.
					if(row["令单形态"].Equals("0"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["供需日期"]);
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							tempDate = System.Convert.ToDateTime(row["供需日期"]);
							if(tempDate.CompareTo(HorizonDate) > 0)
							{
								row["状态"] = "冲突";
							}
					
						}
					}
					if(row["令单形态"].Equals("2"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["供需日期"]);
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							tempDate = System.Convert.ToDateTime(row["供需日期"]);
							if(tempDate.CompareTo(HorizonDate) > 0)
							{
								row["状态"] = "冲突";
							}
						}
					}
				
					// For forms 0, 1, 2 and 5, an earlier reschedule date marks 提前. A 重规划日 equal
					// to the default date means no reschedule, so it is skipped.
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["重规划日"]);
						// DateTime.CompareTo(object) throws if 供需日期 is not a DateTime, for example
						// DBNull, and the catch then ends this row's checks.
						if(tempDate.CompareTo(row["供需日期"]) < 0)
						{
							tempDate = System.Convert.ToDateTime(row["重规划日"]);
							if(tempDate.CompareTo(new DateTime(1900,1,1)) != 0)
							{
								row["状态"] = "提前";
							}
						}
				
					}
		
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						// A rescheduled quantity equal to the open quantity marks 取消. For example,
						// 重规划量 50 with 令单余量 50 gives 50 - 50 = 0.
						if(System.Convert.ToDouble(row["重规划量"]) - System.Convert.ToDouble(row["令单余量"]) == 0)
						{
							row["状态"] = "取消";
						}
					}
			
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["重规划日"]);
					
						if(tempDate.CompareTo(row["供需日期"]) > 0)
						{
							tempDate = System.Convert.ToDateTime(row["重规划日"]);						
							if(tempDate.CompareTo(new DateTime(1900,1,1)) != 0)
							{
								row["状态"] = "延后";
							}
						}
					
					}
		
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						// A nonzero rescheduled quantity below the open quantity marks 减少. For
						// example, 30 against 50 gives 减少 and overwrites any earlier status.
						if(!row["重规划量"].Equals(0))
						{
							if(System.Convert.ToDouble(row["重规划量"]) < System.Convert.ToDouble(row["令单余量"]))
							{
								row["状态"] = "减少";
							}
						}
					}
				
				}
				catch(Exception ee)//数值型为空值的情况 
				{
					ee.ToString();
				}
			
		
				// Trims the code, then replaces it with its label and sets 供/需: codes 0 to 4 are
				// supply and 5 to 9 are demand. Any other code leaves the form as stored and 供/需
				// empty.
				switch(row["令单形态"].ToString().Trim())
				{
					case "0":
						row["令单形态"] = "核发制令";
						row["供/需"] = "供给";		       
						break;
					case "1":
						row["令单形态"] = "核发采购";
						row["供/需"] = "供给";		      
						break;
					case "2":
						row["令单形态"] = "核发委外"; 
						row["供/需"] = "供给";          
						break;
					case "3":
						row["令单形态"] = "锁定供应";
						row["供/需"] = "供给";	     
						break;
					case "4":
						row["令单形态"] = "规划供给";
						row["供/需"] = "供给";       
						break;
					case "5":
						row["令单形态"] = "核发需求";
						row["供/需"] = "需求"; 
						break;
					case "6":
						row["令单形态"] = "预测订单";
						row["供/需"] = "需求"; 
						break;
					case "7":
						row["令单形态"] = "客户订单";
						row["供/需"] = "需求"; 
						break;
					case "8":
						row["令单形态"] = "锁定需求";
						row["供/需"] = "需求"; 
						break;
					case "9":
						row["令单形态"] = "规划需求";
						row["供/需"] = "需求"; 
						break;
				}
				
				
				// Codes other than P, S, W, M and C are shown as stored.
				switch(row["购制"].ToString().Trim())
				{
					case "P":
						row["购制"] = "采购";
						break;
					case "S":
					case "W":
						row["购制"] = "委外";
						break;
					case "M":
						row["购制"] = "自制";
						break;
					case "C":
						row["购制"] = "成品";
						break;
					default:
						break;
				}

			}
		}
		/// <summary>
		/// 在数据表格显示前对数据进行必要的格式化
		/// </summary>
		/// <param name="srcTable"></param>
		private void FormatTable2(DataTable srcTable)
		{
			// Same status rules and code translation as FormatTable1, but without the 购制 step,
			// since the part query returns no 购制 column.
			srcTable.Columns.Add("供/需",typeof(System.String));
			srcTable.Columns.Add("状态",typeof(System.String));
			foreach(DataRow row in srcTable.Rows)
			{
		
				try
				{
			
					if(row["令单形态"].ToString().CompareTo("5") < 0)
					{
						DateTime tempDate = System.Convert.ToDateTime(row["审核日期"]);
				
						if(tempDate.CompareTo(DateTime.Today) == 0)
						{
							row["状态"] = "审核日";
						}
					}
					if(row["令单形态"].Equals("7"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["供需日期"]);
				
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							row["状态"] = "逾期";
						}
					}
					if(row["令单形态"].Equals("4"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["审核日期"]);
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							row["状态"] = "逾期";
						}
					}
					if(row["令单形态"].Equals("0"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["供需日期"]);
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							tempDate = System.Convert.ToDateTime(row["供需日期"]);
							if(tempDate.CompareTo(HorizonDate) > 0)
							{
								row["状态"] = "冲突";
							}
						}
					}
					if(row["令单形态"].Equals("2"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["供需日期"]);
						if(tempDate.CompareTo(DateTime.Today) < 0)
						{
							tempDate = System.Convert.ToDateTime(row["供需日期"]);
							if(tempDate.CompareTo(HorizonDate) > 0)
							{
								row["状态"] = "冲突";
							}
						}
					}
				
					// Reschedule checks for forms 0, 1, 2 and 5 follow the same order as in
					// FormatTable1, so 减少 overrides 延后, which overrides 取消 and 提前.
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["重规划日"]);
						if(tempDate.CompareTo(row["供需日期"]) < 0)
						{
							tempDate = System.Convert.ToDateTime(row["重规划日"]);
							if(tempDate.CompareTo(new DateTime(1900,1,1)) != 0)
							{
								row["状态"] = "提前";
							}
						}
				
					}
		
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						if(System.Convert.ToDouble(row["重规划量"]) - System.Convert.ToDouble(row["令单余量"]) == 0)
						{
							row["状态"] = "取消";
						}
					}
			
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						DateTime tempDate = System.Convert.ToDateTime(row["重规划日"]);
					
						if(tempDate.CompareTo(row["供需日期"]) > 0)
						{
							tempDate = System.Convert.ToDateTime(row["重规划日"]);						
							if(tempDate.CompareTo(new DateTime(1900,1,1)) != 0)
							{
								row["状态"] = "延后";
							}
						}
					
					}
		
					if(row["令单形态"].Equals("0") || row["令单形态"].Equals("1") || row["令单形态"].Equals("2") || row["令单形态"].Equals("5"))
					{
						if(!row["重规划量"].Equals(0))
						{
							if(System.Convert.ToDouble(row["重规划量"]) < System.Convert.ToDouble(row["令单余量"]))
							{
								row["状态"] = "减少";
							}
						}
					}
				
				}
				catch(Exception ee)//数值型为空值的情况 
				{
					ee.ToString();
				}
			
		
				// Translates the form code after the status checks, because the checks above
				// compare against the raw codes.
				switch(row["令单形态"].ToString().Trim())
				{
					case "0":
						row["令单形态"] = "核发制令";
						row["供/需"] = "供给";		       
						break;
					case "1":
						row["令单形态"] = "核发采购";
						row["供/需"] = "供给";		      
						break;
					case "2":
						row["令单形态"] = "核发委外"; 
						row["供/需"] = "供给";          
						break;
					case "3":
						row["令单形态"] = "锁定供应";
						row["供/需"] = "供给";	     
						break;
					case "4":
						row["令单形态"] = "规划供给";
						row["供/需"] = "供给";       
						break;
					case "5":
						row["令单形态"] = "核发需求";
						row["供/需"] = "需求"; 
						break;
					case "6":
						row["令单形态"] = "预测订单";
						row["供/需"] = "需求"; 
						break;
					case "7":
						row["令单形态"] = "客户订单";
						row["供/需"] = "需求"; 
						break;
					case "8":
						row["令单形态"] = "锁定需求";
						row["供/需"] = "需求"; 
						break;
					case "9":
						row["令单形态"] = "规划需求";
						row["供/需"] = "需求"; 
						break;
				}
			}
		}


		
		/// <summary>
		/// Builds each grid's bound columns from fixed name lists during Init, before any data
		/// binding. The two lists match the VirtualBind arrays and the columns produced by the
		/// queries and FormatTable methods.
		/// </summary>
		private void querydemand03_Init(object sender, EventArgs e)
		{
			DataGridPro1.Top = 80;
			DataGridPro1.Height = 0;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
   
			DataGridPro2.Top = 80;
			DataGridPro2.Height = 0;
			DataGridPro2.bAllowMultiSelection = false;
			DataGridPro2.bAllowSelection = false;
			DataGridPro2.Align = DataGridPro.GridAlign.Bottom;

			string[] _sfld ={"预测行号","物料编号","物料单位","购制","审核单号","审核行号",
								"令单形态", "供/需","供需日期","审核日期","令单原量","令单余量", "重规划日", "重规划量", "状态"};
			string[] _fld1={ "供需日期", "审核日期", "预测单号", "预测行号", "审核单号", "审核行号", "令单形态", 
								"状态", "供/需", "令单原量","令单余量","重规划日","重规划量"};
			for(int i = 0 ;i < _sfld.Length; i++)
			{
				System.Web.UI.WebControls.BoundColumn _BoundColumn = new System.Web.UI.WebControls.BoundColumn();
				// The 购制 field keeps its data name but is headed 型态 in the grid.
				_BoundColumn.HeaderText = _sfld[i].Replace("购制","型态");
				_BoundColumn.DataField=_sfld[i];
				DataGridPro1.theDataGrid.Columns.Add(_BoundColumn);
			}
			// The part grid uses its field names unchanged as headers.
			for(int i = 0 ;i < _fld1.Length; i++)
			{
				System.Web.UI.WebControls.BoundColumn _BoundColumn = new System.Web.UI.WebControls.BoundColumn();
				_BoundColumn.HeaderText=_fld1[i];
				_BoundColumn.DataField=_fld1[i];
				DataGridPro2.theDataGrid.Columns.Add(_BoundColumn);
			}

		}
	}
}
