/*
 * Runs the new-style MPS query and shows the result in a grid. The grid's three bound columns are
 * added at Init, and the first, non-postback load binds an empty table with the same column names.
 * A later postback that finds the Hashtable from querynew02 in session clears it and reads the
 * freeze date into Sdate. It then builds a parameterised query from the type, part range and
 * optional date conditions, and removes rows that match none of the checked status rules before
 * binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// querynew03 的摘要说明。
	/// </summary>
	public class querynew03 : System.Web.UI.Page
	{
		/// <summary>
		/// Freeze date set by GetSdate and read by the 冲突 rule in ChooseByTable. It lives only for
		/// the current request, so GetSdate must run before SelectBaseData.
		/// </summary>
		private DateTime Sdate;

		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//以下一段是当查询条件中物料表中无记录时用
			if(this.IsPostBack==false)
			{
				VirtualBind();
			}

			//以下是与query02的交互
			else if(Session["contenct_MpsPrintquerynew02"]!=null)
			{	
				Hashtable Hash = (Hashtable)Session["contenct_MpsPrintquerynew02"];
				// Cleared at once, so the query runs only on the postback that follows
				// querynew02's submit.
				Session["contenct_MpsPrintquerynew02"]=null;
				
				GetSdate();
				SelectBaseData(Hash);
				//查询完毕
			}
			
		}

		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.querynew03_Init);

		}
		/// <summary>
		/// 中间变量，查询参数中需要一个冻结期
		/// </summary>
		private void GetSdate()
		{
			//获取冻结期
			SqlConnection Conn1 = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			Conn1.Open();
			// Reads 冻结日期 from the scheduling parameter row whose 关键字 is '2'. If the read throws or
			// finds no row, Sdate keeps DateTime.MinValue, and the 冲突 rule then matches no row.
			SqlCommand Cmd1 = new SqlCommand("SELECT 冻结日期 FROM 计划管理_排程参数 WHERE (关键字 = '2')",Conn1);		
			//执行读
			try
			{
				SqlDataReader dr1 = Cmd1.ExecuteReader();
				if(dr1.Read())
				{
					Sdate = System.Convert.ToDateTime(dr1["冻结日期"]);
				}
			}
			catch
			{
			}
			//关闭数据库
			Conn1.Close();			
		}

		private void SelectBaseData(Hashtable Hash)
		{	
			/*解开Hash，并得到相应的查询条件*/			
			//物料类型
			string[,] Type = {{"成品","C"},{"自制","M"},{"采购","P"},{"委外","W"}};
			//时界状态
			string[,] Status = {{"逾期","false"},{"提前","false"},{"延后","false"},{"取消","false"},{"冲突","false"},{"审核","false"}};
			//物料范围
			string[] Part = {"",""};
			//日期
			string date = "1900-1-1";

			DataTable DataTable = new DataTable();
			SqlDataAdapter DataAdapter = new SqlDataAdapter();

			/*********查询新供需事实库***********/
			SqlConnection Conn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			Conn.Open();

			/*主SQL语句*/			
			SqlCommand Cmd = new SqlCommand(null,Conn);
			DataAdapter.SelectCommand = Cmd;

			/*以取参数方式取得查询条件*/
			if(Hash["type"]!=null)
			{
				// Each condition falls back to the default declared above when its key is missing
				// from the Hashtable.
				Type = (string[,])Hash["type"];
			}
			if(Hash["status"]!=null)
			{
				Status = (string[,])Hash["status"];
			}
			if(Hash["part"]!=null)
			{
				Part = (string[])Hash["part"];
			}
			if(Hash["date"]!=null)
			{
				date = (string)Hash["date"];
			}

			/*新参数方式*/
			Cmd.Parameters.Add("@startpart",System.Data.SqlDbType.NVarChar,20);
			Cmd.Parameters.Add("@endpart",System.Data.SqlDbType.NVarChar,20);
			Cmd.Parameters.Add("@type1",System.Data.SqlDbType.NVarChar,1);
			Cmd.Parameters.Add("@type2",System.Data.SqlDbType.NVarChar,1);
			Cmd.Parameters.Add("@type3",System.Data.SqlDbType.NVarChar,1);
			Cmd.Parameters.Add("@type4",System.Data.SqlDbType.NVarChar,1);
			// Values reach the SQL only as parameters. The four type slots fill the IN list, so a
			// slot set to N by querynew02 simply drops its code.
			Cmd.Parameters["@startpart"].Value=Part[0];
			Cmd.Parameters["@endpart"].Value=Part[1];
			Cmd.Parameters["@type1"].Value=Type[0,1];
			Cmd.Parameters["@type2"].Value=Type[1,1];
			Cmd.Parameters["@type3"].Value=Type[2,1];
			Cmd.Parameters["@type4"].Value=Type[3,1];

			// The base filter keeps MPS-planned materials with 令单形态 0 to 4 and 需求运算 not N, a part
			// number inside the range, and a supply type among the four slots. The status rules
			// that need date logic are applied afterwards in ChooseByTable.
			Cmd.CommandText="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.购制, 计划管理_供需展开.供需日期,计划管理_供需展开.令单形态, 计划管理_供需展开.审核日期,计划管理_供需展开.令单余量, 计划管理_供需展开.毛需求量,计划管理_供需展开.净需求量, 计划管理_供需展开.重规划日,计划管理_供需展开.重规划量, 计划管理_供需展开.令单原量 ,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 "+ 
				" FROM 物料档案_基本档案 INNER JOIN 计划管理_供需展开 ON 物料档案_基本档案.物料编号 = 计划管理_供需展开.物料编号 "+ 
				" INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 "+
				" WHERE (物料档案_控制档案.计划方法 = 'MPS') AND (计划管理_供需展开.令单形态 IN ('0','1', '2', '3', '4')) "+
				" AND (物料档案_控制档案.需求运算 <> 'N') "+
				" AND (物料档案_基本档案.物料编号 BETWEEN @startpart AND @endpart) AND (物料档案_基本档案.购制 IN (@type1,@type2, @type3, @type4)) ";

			// The date filter hangs off Status[5], the box that unlocks the date field.
			if(Status[5,1].Equals("true"))
			{
				Cmd.Parameters.Add("@date",System.Data.SqlDbType.NVarChar,10);
				Cmd.Parameters["@date"].Value=date;
				// The date text is sent as a 10-character string and compared with 供需日期, keeping
				// rows on or after it.
				Cmd.CommandText+=" AND (计划管理_供需展开.供需日期>=@date) ";
			}

			try
			{
				// The connection is already open, so Fill leaves it open, and it must be closed on
				// both paths. On failure the grid keeps whatever it showed before.
				DataAdapter.Fill(DataTable);
			}
			catch(Exception exp)
			{
				//关闭数据库
				Conn.Close();	
				JSUtil.Alert(this,"取数据不成功!\n" + exp.ToString());
				return;
			}
			//关闭数据库
			Conn.Close();

			/*在DataSet中进一步筛选*/
			ChooseByTable(DataTable,(string[,])Hash["status"]);

			//写到前台
			this.DataGridPro1.DataSource = DataTable;
			// The grid binds through the table's default view, which leaves out the rows
			// ChooseByTable marked deleted.
			this.DataGridPro1.DataBind();
		}

		/// <summary>
		/// 将涉及时间判断的在Table中处理，以免数据库不支持
		/// </summary>
		private void ChooseByTable(DataTable Table,string[,] Status)
		{		
			// A row is kept when any checked status rule matches it and deleted otherwise, so with
			// none of the first five boxes checked, every row is removed; Status[5] plays no part
			// here. Rows filled by the adapter are unchanged, so Delete only marks them and the
			// foreach is not disturbed.
			bool match=false;
			foreach (DataRow row in Table.Rows)
			{
				match=false;

				//逾期
				if(Status[0,0].Equals("逾期")&&Status[0,1].Equals("true"))
				{
					// 逾期 matches 令单形态 0, 1, 2 or 4 with an 审核日期 before today.
					if(row["令单形态"].Equals("0")||row["令单形态"].Equals("1")||row["令单形态"].Equals("2")||row["令单形态"].Equals("4"))
					{
						if(System.Convert.ToDateTime(row["审核日期"]).CompareTo(System.DateTime.Today)<0)
						{
							match=true;
						}
					}
				}
				//提前
				if(Status[1,0].Equals("提前")&&Status[1,1].Equals("true"))
				{
					if(row["令单形态"].Equals("0")||row["令单形态"].Equals("1")||row["令单形态"].Equals("2"))
					{
						// 提前 and 延后 skip rows whose 重规划日 equals the date built on this line, then
						// compare it with 供需日期: earlier matches 提前, later matches 延后.
						if(System.Convert.ToDateTime(row["重规划日"]).CompareTo(new DateTime(1900,1,1))!=0)
						{
							if(System.Convert.ToDateTime(row["重规划日"]).CompareTo(row["供需日期"])<0)
							{
								match=true;
							}
						}
					}
				}
				//延后
				if(Status[2,0].Equals("延后")&&Status[2,1].Equals("true"))
				{
					if(row["令单形态"].Equals("0")||row["令单形态"].Equals("1")||row["令单形态"].Equals("2"))
					{
						if(System.Convert.ToDateTime(row["重规划日"]).CompareTo(new DateTime(1900,1,1))!=0)
						{
							if(System.Convert.ToDateTime(row["重规划日"]).CompareTo(row["供需日期"])>0)
							{
								match=true;
							}
						}
					}
				}
				//取消
				if(Status[3,0].Equals("取消")&&Status[3,1].Equals("true"))
				{
					if(row["令单形态"].Equals("0")||row["令单形态"].Equals("1")||row["令单形态"].Equals("2"))
					{
						// 取消 matches when the remaining quantity equals the absolute replan
						// quantity; 令单余量 50 with 重规划量 -50 gives 50 = 50, a match.
						if(System.Convert.ToDouble(row["令单余量"])==System.Math.Abs(System.Convert.ToDouble(row["重规划量"])))
						{
							match=true;
						}
					}
				}
				//冲突
				if(Status[4,0].Equals("冲突")&&Status[4,1].Equals("true"))
				{
					if(row["令单形态"].Equals("0")||row["令单形态"].Equals("2"))
					{
						// 冲突 matches 令单形态 0 or 2 with an 审核日期 after today but before the freeze
						// date in Sdate.
						if(System.Convert.ToDateTime(row["审核日期"]).CompareTo(System.DateTime.Today)>0)
						{
							if(System.Convert.ToDateTime(row["审核日期"]).CompareTo(Sdate)<0)
							{
								/*若是锁定令单*/
								match=true;
							}
						}
					}
				}
				if(match==false)
				{
					row.Delete();
				}
			}
		}
		
		/// <summary>
		/// 当查询条件中物料表中无记录时，构建虚表适应前台
		/// </summary>
		private void VirtualBind()
		{
			//以下是构建虚拟TABLE
			string[] Col = {"物料编号","物料名称","供应形态"};
			int j;
			DataTable dt = new DataTable();
			// Column names match the DataField of each bound column added in querynew03_Init, so
			// the empty table binds without missing fields.
			for(j=0;j<Col.Length;j++)
			{
				dt.Columns.Add(Col[j]);
			}
			//以防当无记录时，出错
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();

		}

		/// <summary>
		/// 大表格初始化
		/// </summary>
		private void querynew03_Init(object sender, System.EventArgs e)
		{
			/******************大表格***********************/
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.bAllowSelection=false;			
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			System.Web.UI.WebControls.BoundColumn bc;
			// Columns are added during Init, before Page_Load binds any data; only these three of
			// the query's many columns are shown.
			string[] Col = {"物料编号","物料名称","供应形态"};
			int j;
			for(j=0;j<Col.Length;j++)
			{
				bc = new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText = Col[j];
				bc.DataField = Col[j];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
