/*
 * Runs a material-planning pass over a SQL Server database from a web page. On the first request
 * Page_Load fills txtStart and txtEnd. The Calculate toolbar button then calls PrepareSpread, Main
 * and SaveData in that order. PrepareSpread loads lookup tables into the shared theDataSet, clears
 * working tables and runs a chain of stored procedures. Main hands each row of 结构计算 to an Mrp
 * object and gathers the rows it returns into DemandTable, SupplyTable and RelationTable. SaveData
 * writes those rows back and runs follow-up procedures, all through one connection and the
 * commands wired by PrepareSqlOperation.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		count08 的摘要说明。
	/// </summary>
	public class count08 : System.Web.UI.Page
	{
		/// <summary>
		/// Built by Main from clones of the loaded tables and read by SaveDemand, SaveSupply and
		/// SaveRelation, so these three are null on any request where Main has not run.
		/// </summary>
		protected System.Data.DataTable DemandTable;
		protected System.Data.DataTable SupplyTable;
		protected System.Data.DataTable RelationTable;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		/// <summary>
		/// One connection serves every helper; the entry points (Page_Load, PrepareSpread,
		/// SaveData) open and close it, and the helpers assume it is already open.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		/// <summary>
		/// Reused by every read and execute helper, each of which clears its parameters and
		/// replaces its text first, so calls must run one after another and any reader must be
		/// closed before the next call.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// After PrepareSqlOperation its SelectCommand is theSqlSelectCommand, so a Fill runs
		/// whatever text was last placed on that command.
		/// </summary>
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		
		//定义数据集
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		/// <summary>
		/// Read from 排程参数.上次计划 in Main, passed into each Mrp instance and read back after it, so
		/// the value carries from one part to the next. SaveData stores LastMps+1; e.g. 5 left
		/// unchanged by every Mrp run is saved as 6.
		/// </summary>
		protected int LastMps;

		/// <summary>
		/// Wires the connection and commands on every request, because fields set on an earlier
		/// request do not survive to the next one. Only the first GET reads the end date into
		/// txtEnd; postbacks keep what the boxes already hold.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
			if(!this.IsPostBack)
			{
				//填充计划参数表
				theSqlConnection.Open();
				string strSql = "SELECT 截止日期 FROM 计划管理_排程参数 WHERE (关键字 = '2')";
				// FillSetByText returns 0 when no row has 关键字 '2', and in that case both boxes
				// stay empty and the connection is closed before returning.
				if(this.FillSetByText(strSql, "计划参数")==0)
				{
					theSqlConnection.Close();
					return;
				}
				// The start box is today's date in the server's short date format, followed by a
				// literal midnight time.
				txtStart.Text = DateTime.Today.ToShortDateString()+" 0:00:00";
				txtEnd.Text = theDataSet.Tables["计划参数"].Rows[0]["截止日期"].ToString();
				theSqlConnection.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches the toolbar and Load handlers before the base Init processing runs, so
		/// Page_Load is registered before the Load event is raised.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//执行操作语句
		//1:执行SQL语句 bool ExecCommandByText(string strSqlText)
		private bool ExecCommandByText(string strSqlText)
		{
			// Runs one statement in its own transaction on the shared select command. It returns
			// true on commit, or false after rollback and an alert. Callers in this page ignore
			// the result, so a failed statement does not stop the run.
			bool flag=true;
			// BeginTransaction needs the connection to be open already.
			System.Data.SqlClient.SqlTransaction myTran= theSqlConnection.BeginTransaction();
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strSqlText;
			theSqlSelectCommand.CommandType = CommandType.Text;
			// While a transaction is pending on the connection, SqlClient only executes commands
			// that are enlisted in it.
			theSqlSelectCommand.Transaction=myTran;
			try
			{
				//执行查询
				theSqlSelectCommand.ExecuteNonQuery();
				myTran.Commit();
			}
				//定制异常处理
			catch
				(System.Exception SysExec)
			{
				// The rollback has its own guard so that a failure there does not hide the first
				// exception, which is the one shown.
				try
				{
					myTran.Rollback();
				}
				catch {}
				JSUtil.Alert(this, SysExec.ToString());
				flag=false;
			}
			return flag;
		}
		//2:执行存储过程  ExecCommandByStore(string strStoreName){}
		private string ExecCommandByStore(string strStoreName)
		{
			// Runs a parameterless stored procedure and returns the first column of its first row
			// as a string, or null when it returns no row. There is no catch here, so any
			// exception passes to the caller.
			string strReturn=null;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strStoreName;
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			System.Data.SqlClient.SqlDataReader myReader = theSqlSelectCommand.ExecuteReader();
			if(myReader.Read())
			{
				strReturn=myReader[0].ToString();
			}
			myReader.Close();
			return strReturn;				
		}
		//(和VB类似的)执行固定存储过程1
		private string ExecOrd20111()
		{
			// Needs the 排程参数 table that PrepareSpread loads, and takes 截止日期 and 需求来源 from its
			// first row as the two procedure parameters.
			string strReturn=null;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = "[pr_mrp20100_ord20111]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Add("@v_enddate",SqlDbType.DateTime);
			theSqlSelectCommand.Parameters.Add("@v_code",SqlDbType.Char,1);
			theSqlSelectCommand.Parameters["@v_enddate"].Value=theDataSet.Tables["排程参数"].Rows[0]["截止日期"];
			theSqlSelectCommand.Parameters["@v_code"].Value=theDataSet.Tables["排程参数"].Rows[0]["需求来源"];
			System.Data.SqlClient.SqlDataReader myReader = theSqlSelectCommand.ExecuteReader();
			if(myReader.Read())
			{
				strReturn=myReader[0].ToString();
			}
			myReader.Close();
			return strReturn;		
		}
		//(和VB类似的)执行固定存储过程2
		private string ExecMps20100()
		{
			// Same pattern as ExecOrd20111, with only the end date from the first 排程参数 row passed.
			string strReturn=null;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = "[pr_mrp20100_mps20100]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Add("@v_enddate",SqlDbType.DateTime);
			theSqlSelectCommand.Parameters["@v_enddate"].Value=theDataSet.Tables["排程参数"].Rows[0]["截止日期"];
			System.Data.SqlClient.SqlDataReader myReader = theSqlSelectCommand.ExecuteReader();
			if(myReader.Read())
			{
				strReturn=myReader[0].ToString();
			}
			myReader.Close();
			return strReturn;		
		}
		//(和VB类似的)执行固定存储过程3
		private string ExecMps10110()
		{
			// Passes today's date at midnight as the start and 排程参数.截止日期 as the end.
			string strReturn=null;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = "[pr_mrp20100_mps10110]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Add("@v_startdate",SqlDbType.DateTime);
			theSqlSelectCommand.Parameters.Add("@v_enddate",SqlDbType.DateTime);
			theSqlSelectCommand.Parameters["@v_startdate"].Value=DateTime.Today;
			theSqlSelectCommand.Parameters["@v_enddate"].Value=theDataSet.Tables["排程参数"].Rows[0]["截止日期"];
			System.Data.SqlClient.SqlDataReader myReader = theSqlSelectCommand.ExecuteReader();
			if(myReader.Read())
			{
				strReturn=myReader[0].ToString();
			}
			myReader.Close();
			return strReturn;		
		}



		//读数据1:返回读行数,根据T_SQL语句返回数据集   int FillSetByText(string strSqlText,string strTableName)
		private int FillSetByText(string strSqlText, string strTableName)
		{
			// Adds the rows returned by the given SQL to the named table in theDataSet, creating
			// that table on first use. It returns the row count, 0 if there are none, or -1 after
			// showing the exception.
			int rowsCounter=0;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strSqlText;
			theSqlSelectCommand.CommandType = CommandType.Text;
			try
			{
				rowsCounter=theSqlDataAdapter.Fill(theDataSet,strTableName);
			}
				//定制异常处理
			catch(System.Exception SysExec)
			{
					//出现异常，返回-1
				rowsCounter=-1;
				JSUtil.Alert(this,SysExec.ToString());
			}
			return rowsCounter;
		}
		//读数据2:返回读行数,根据存储过程返回数据集   int FillSetByStore(string strStoreName, string strTableName)
		private int FillSetByStore(string strStoreName, string strTableName)
		{
			// Works like FillSetByText but treats the text as a stored procedure name called
			// without parameters.
			int rowsCounter=0;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strStoreName;
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			try
			{
				rowsCounter=theSqlDataAdapter.Fill(theDataSet,strTableName);
			}
				//定制异常处理
			catch
				(System.Exception SysExec)
			{
					//出现异常，返回-1
				rowsCounter=-1;
				JSUtil.Alert(this,SysExec.ToString());
			}
			return rowsCounter;
		}

		//准备数据操作
		private void PrepareSqlOperation()
		{
			// The connection string comes from the BrametraSqlConnectionString key in the
			// application settings.
			theSqlConnection.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
			// The adapter's four commands share the one connection, so every Fill uses the same
			// open connection.
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
			// Case-sensitive comparison also applies to the string filters used in Main's Select
			// calls.
			theDataSet.CaseSensitive=true;
		}

		/// <summary>
		/// Returns false, with the connection already closed and a message shown, as soon as a
		/// procedure gives a stop code. It returns true after every table has been loaded. The
		/// order matters because the Exec* helpers read 排程参数, loaded near the top.
		/// </summary>
		private bool PrepareSpread()
		{
			//建立SQL数据联接
			theSqlConnection.Open();

			string strSql;
			// Keeps only dates with 是否休息 = 0 whose year lies within one year of the current year;
			// a run in year Y loads working days from Y-1, Y and Y+1.
			strSql = "SELECT 公历日期 FROM 基础信息_工厂日历 WHERE (DATEPART([year], 公历日期) >= DATEPART([year], GETDATE()) - 1) AND (DATEPART([year], 公历日期) <= DATEPART([year], GETDATE()) + 1) AND (是否休息 = 0)";
			FillSetByText(strSql, "工厂日历");

			strSql = "SELECT 截止天数, 需求来源, 冻结天数, 上次计划, 截止日期 FROM 计划管理_排程参数 WHERE (关键字 = '2')";
			FillSetByText(strSql, "排程参数");

			strSql = "SELECT 上次计划 FROM 计划管理_计划参数 WHERE (关键字 = '1')";
			FillSetByText(strSql, "计划参数");

			// Clears the result tables of the previous run before the procedures below refill
			// them. Failures only raise an alert because the return value is ignored.
			strSql = "DELETE FROM 计划管理_例外报告";
			ExecCommandByText(strSql);

			strSql = "DELETE FROM 计划管理_预测需求";
			ExecCommandByText(strSql);

			strSql = "DELETE FROM 计划管理_预测供应";
			ExecCommandByText(strSql);

			// Only relation rows with MPS件 = 'N' are removed; other rows stay.
			strSql = "DELETE FROM 计划管理_供需子表 WHERE (MPS件 = 'N')";
			ExecCommandByText(strSql);

			strSql = null;

			// This first procedure stops the run on "0001"; the later checks stop on "0002". Any
			// other reply, including null when no row comes back, lets the run continue.
			if("0001".Equals(this.ExecCommandByStore("[pr_mrp20100_inv10100]")))
			{
				JSUtil.Alert(this, "无规划资料!");
				theSqlConnection.Close();
				return false;
			}
			
			if("0002".Equals(this.ExecCommandByStore("[pr_mrp20100_mom10200]")))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}			
			if("0002".Equals(this.ExecCommandByStore("[pr_mrp20100_pur10110]")))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}			
			if("0002".Equals(this.ExecCommandByStore("[pr_mrp20100_sub10100]")))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}
			// ExecOrd20111 reads the 排程参数 row loaded above, so that load must stay ahead of this
			// call.
			if("0002".Equals(this.ExecOrd20111()))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}
			if("0002".Equals(this.ExecCommandByStore("[pr_mrp20100_mom10320]")))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}			
			if("0002".Equals(this.ExecMps20100()))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}			
			if("0002".Equals(this.ExecMps10110()))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}			

			// Reads the supply rows the procedures left and adds two computed columns, pegno as an
			// empty string and pegseq as 0, so the cloned tables in Main carry them too.
			strSql = "SELECT 物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 毛需求量, 净需求量, 重规划日, 重规划量,组装, 备注, ";
			strSql += "令单原量, 预约数量, 令单形态, '' AS pegno, 0 AS pegseq FROM 计划管理_预测供应 ORDER BY 物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号";
			FillSetByText(strSql, "预测供应");

			// The left join leaves 产品配制 null where no 预配置号 matches. wkqty is a second copy of
			// 令单余量, and COLLATE makes the join compare under Chinese_PRC_CI_AS.
			strSql = "SELECT DISTINCT A.物料编号, A.供需日期, A.优先级别, A.令单形态, A.预测单号, A.预测行号, A.审核单号, A.审核行号, A.低位代码, A.审核日期, A.MPS件, A.截止日期, A.令单余量, A.毛需求量, A.净需求量, A.重规划日,";
			strSql += " A.重规划量, A.组装, A.备注, A.令单原量, A.分配数量, A.物料编号2, A.供需日期2, A.令单形态2, A.令单余量 AS wkqty, A.前缀编号, A.前缀行号, B.产品配置 AS 产品配制 FROM 计划管理_预测需求 A LEFT OUTER JOIN 产品结构_预配置表 B ON";
			strSql += " A.物料编号 COLLATE Chinese_PRC_CI_AS = B.预配置号 ORDER BY A.物料编号, A.供需日期, A.优先级别, A.审核行号, A.预测行号, A.预测单号,A.令单形态";
			FillSetByText(strSql, "预测需求");

			// Rows with 传递 = 'F' are left out. Sorting by 低位代码 sets the order in which Main
			// handles parts. Several columns are renamed here, e.g. 固定提前期 becomes MRP提前期, and Mrp
			// reads them under the new names.
			strSql=" SELECT 物料编号, 低位代码, 结构批量, 现有量 AS 现有数量, 安全库存, 供需政策, 是否合并, MPS件,切除尾数, 最小订货量, 供应倍数 AS 订货基数, 变动基数, 变动提前期, 固定提前期 AS MRP提前期, 类型, 供应期间,";
			strSql += "最大订货量, 采购库存比, 传递 FROM 计划管理_结构计算 WHERE (传递 <> 'F') ORDER BY 低位代码 ";
			FillSetByText(strSql, "结构计算");

			// Only relation rows with MPS件 = 'N' are loaded; Main uses this table for its column
			// layout.
			strSql = "SELECT 审核单号, 审核行号, 预测单号, 行号, 物料编号, 完工日期, 数量, 需求类型, 供应类型, MPS件 FROM 计划管理_供需子表 WHERE (MPS件 = 'N')";
			FillSetByText(strSql, "供需子表");

			// Removes unreviewed orders for items whose 需求运算 is not 'F' and whose 计划方法 is not MPS.
			strSql = "DELETE FROM 生产控制_未审订单 FROM 生产控制_未审订单 m, 物料档案_控制档案 p WHERE m.物料编号 = p.物料编号 AND p.需求运算<>'F' AND p.计划方法 <> 'MPS' ";
			ExecCommandByText(strSql);

			strSql = "DELETE 基础信息_单据备注 FROM 基础信息_单据备注 s WHERE s.单据种类 IN ('MOM', 'SUB') AND NOT EXISTS (SELECT 1 FROM 生产控制_已审订单 h1 WHERE rtrim(h1.生产订单号) = rtrim(substring(s.单据号, 1, 9)) AND h1.行号 = CONVERT(smallint, substring(s.单据号, 10, 3))) AND NOT EXISTS (SELECT 1 FROM 生产控制_未审订单 h WHERE rtrim(h.生产订单号) = rtrim(substring(s.单据号, 1, 9)) AND h.行号 = CONVERT(smallint, substring(s.单据号, 10, 3)))";
			ExecCommandByText(strSql);

			// Removes 'NA' purchase lines for the same class of items, after which the next three
			// deletes clear headers with no lines, then line remarks and document remarks of kind
			// PUR that no longer match.
			strSql = "DELETE FROM 采购进货_订单子表 FROM 采购进货_订单子表 m, 物料档案_控制档案 p WHERE m.物料编号 = p.物料编号 AND m.状态 = 'NA' AND p.需求运算<>'F' AND p.计划方法 <> 'MPS' ";
			ExecCommandByText(strSql);

			strSql = "DELETE FROM 采购进货_订单主表 FROM 采购进货_订单主表 h WHERE NOT EXISTS (SELECT 1 FROM 采购进货_订单子表 d WHERE h.采购订单号 = d .采购订单号)";
			ExecCommandByText(strSql);

			strSql = "DELETE 采购进货_行备注表 FROM 采购进货_行备注表 h WHERE NOT EXISTS (SELECT 1 FROM 采购进货_订单子表 d WHERE h.采购订单号 = d .采购订单号 AND h.采购订单行号 = d .采购订单行号)";
			ExecCommandByText(strSql);

			strSql = "DELETE 基础信息_单据备注 FROM 基础信息_单据备注 s WHERE s.单据种类 = 'PUR' AND NOT EXISTS (SELECT 1 FROM 采购进货_订单主表 h WHERE rtrim(h.采购订单号) = rtrim(substring(s.单据号, 1, 9)))";
			ExecCommandByText(strSql);

			strSql=null;

			// This check runs before 产品结构 is read, so that read sees whatever the procedure left
			// in the table.
			if("0002".Equals(this.ExecCommandByStore("[pr_mrp20100_bom10101]")))
			{
				JSUtil.Alert(this, "供需资料错误!");
				theSqlConnection.Close();
				return false;
			}
			strSql = "SELECT 父项编号, 子项编号, 产品配制, 使用数量, 生效日期, 失效日期, 结构批量 FROM 产品结构_结构计算 ";
			FillSetByText(strSql, "产品结构");


			// The connection is closed here because Main works only on the tables in memory;
			// SaveData opens it again.
			theSqlConnection.Close();

			return true;
		}


		//主算法类
		private void Main()
		{
			// Clone copies columns but no rows, so each table starts empty with the layout of its
			// source, and the ItemArray copies below line up column by column.
			DemandTable=new DataTable();
			SupplyTable=new DataTable();
			DemandTable=theDataSet.Tables["预测需求"].Clone();
			SupplyTable=theDataSet.Tables["预测供应"].Clone();
			RelationTable=theDataSet.Tables["供需子表"].Clone();
			// Needs 上次计划 in the first 排程参数 row to convert to an integer.
			LastMps=Convert.ToInt32(theDataSet.Tables["排程参数"].Rows[0]["上次计划"]);
			// Parts are handled one at a time in ascending 低位代码 order, as loaded.
			foreach(DataRow dStrPart in theDataSet.Tables["结构计算"].Rows)
			{
				DataTable tbdemand=DemandTable.Clone();
				DataTable tbsupply=SupplyTable.Clone();

				DataRow[] rows;
				//预测需求复制
				rows=theDataSet.Tables["预测需求"].Select(String.Format("物料编号='{0}' and (令单形态<>'6' OR (令单形态='6' AND 供需日期>=#{1}#))",dStrPart["物料编号"].ToString(),DateTime.Today.ToShortDateString()));
				foreach(DataRow dtempDem in rows)
				{
					tbdemand.Rows.Add(dtempDem.ItemArray);
				}

				//MRP中的数据集要减去此MPS料Bom循环中的MPS类型
				rows=DemandTable.Select(String.Format("物料编号='{0}' and 令单形态='9' ",dStrPart["物料编号"].ToString()));
				foreach(DataRow dtempDem in rows)
				{
					tbdemand.Rows.Add(dtempDem.ItemArray);
					dtempDem.Delete();
				}

				//供应复制
				rows=theDataSet.Tables["预测供应"].Select(String.Format("物料编号='{0}'",dStrPart["物料编号"].ToString()));
				// Supply is copied for this part only, with no date filter.
				foreach(DataRow dtempDem in rows)
				{
					tbsupply.Rows.Add(dtempDem.ItemArray);
				}


				
				// Each part gets a fresh Mrp built from its 结构计算 row and its own demand and supply
				// copies. The calendar and structure tables are passed as the shared instances.
				// LastMps goes in before CalSpread and is read back after it.
				Mrp ptoMrp=new Mrp(dStrPart,tbdemand,tbsupply);
				ptoMrp.LastMps=this.LastMps;
				ptoMrp.WordTable=theDataSet.Tables["工厂日历"];
				ptoMrp.BomTable=theDataSet.Tables["产品结构"];
				ptoMrp.CalSpread();
				LastMps=ptoMrp.LastMps;
				// Adding by ItemArray relies on Mrp's tables having the same column order as the
				// clones built at the top of Main.
				foreach(DataRow tempitem in ptoMrp.DemandTable.Rows)
				{
					DemandTable.Rows.Add(tempitem.ItemArray);
				}
				foreach(DataRow tempitem in ptoMrp.SupplyTable.Rows)
				{
					SupplyTable.Rows.Add(tempitem.ItemArray);
				}
				foreach(DataRow tempitem in ptoMrp.RelationTable.Rows)
				{
					RelationTable.Rows.Add(tempitem.ItemArray);
				}
			}
		}

		//保存
		//保存需求
		private void SaveDemand()
		{
			// Writes all demand rows in one transaction. Any failure rolls back every demand write
			// and shows the exception, but nothing is rethrown, so SaveData goes on to the next
			// step.
			System.Data.SqlClient.SqlTransaction myTran= theSqlConnection.BeginTransaction("savedemand");
			theSqlInsertCommand.Transaction=myTran;
			theSqlInsertCommand.Parameters.Clear();
			theSqlInsertCommand.CommandType = CommandType.Text;
			// Parameters are declared once and only their values change per row, so the same
			// command serves both the DELETE and INSERT texts below.
			theSqlInsertCommand.Parameters.Add("@part",System.Data.SqlDbType.NChar,20);
			theSqlInsertCommand.Parameters.Add("@date",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@prio",System.Data.SqlDbType.TinyInt,1);
			theSqlInsertCommand.Parameters.Add("@type",System.Data.SqlDbType.NChar,1);
			theSqlInsertCommand.Parameters.Add("@no",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@seq",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@relno",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@relseq",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@llc",System.Data.SqlDbType.TinyInt,1);
			theSqlInsertCommand.Parameters.Add("@reldate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@mpsok",System.Data.SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@edate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@qty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@outqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@netqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@rscdate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@rscqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@remark",System.Data.SqlDbType.VarChar,20);
			theSqlInsertCommand.Parameters.Add("@tqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@allcqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@part2",System.Data.SqlDbType.Char,20);
			theSqlInsertCommand.Parameters.Add("@date2",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@type2",System.Data.SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@prevno",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@prevseq",System.Data.SqlDbType.SmallInt,2);

			try
			{
				foreach(DataRow dtemp in DemandTable.Rows)
				{
					theSqlInsertCommand.Parameters["@part"].Value=dtemp["物料编号"];
					theSqlInsertCommand.Parameters["@date"].Value=dtemp["供需日期"];
					theSqlInsertCommand.Parameters["@prio"].Value=dtemp["优先级别"];
					theSqlInsertCommand.Parameters["@type"].Value=dtemp["令单形态"];
					theSqlInsertCommand.Parameters["@no"].Value=dtemp["预测单号"];
					theSqlInsertCommand.Parameters["@seq"].Value=dtemp["预测行号"];
					theSqlInsertCommand.Parameters["@relno"].Value=dtemp["审核单号"];
					theSqlInsertCommand.Parameters["@relseq"].Value=dtemp["审核行号"];
					theSqlInsertCommand.Parameters["@llc"].Value=dtemp["低位代码"];
					theSqlInsertCommand.Parameters["@reldate"].Value=dtemp["审核日期"];
					theSqlInsertCommand.Parameters["@mpsok"].Value=dtemp["MPS件"];
					theSqlInsertCommand.Parameters["@edate"].Value=dtemp["截止日期"];
					theSqlInsertCommand.Parameters["@qty"].Value=dtemp["令单余量"];
					theSqlInsertCommand.Parameters["@outqty"].Value=dtemp["毛需求量"];
					theSqlInsertCommand.Parameters["@netqty"].Value=dtemp["净需求量"];
					theSqlInsertCommand.Parameters["@rscdate"].Value=dtemp["重规划日"];
					theSqlInsertCommand.Parameters["@rscqty"].Value=dtemp["重规划量"];
					theSqlInsertCommand.Parameters["@remark"].Value=dtemp["备注"];
					theSqlInsertCommand.Parameters["@tqty"].Value=dtemp["令单原量"];
					theSqlInsertCommand.Parameters["@allcqty"].Value=dtemp["分配数量"];
					theSqlInsertCommand.Parameters["@part2"].Value=dtemp["物料编号2"];
					theSqlInsertCommand.Parameters["@date2"].Value=dtemp["供需日期2"];
					theSqlInsertCommand.Parameters["@type2"].Value=dtemp["令单形态2"];
					theSqlInsertCommand.Parameters["@prevno"].Value=dtemp["前缀编号"];
					theSqlInsertCommand.Parameters["@prevseq"].Value=dtemp["前缀行号"];

					// The comparison is on the boxed column value, so only a value equal to the
					// string "6" or "7" matches; DBNull matches neither. These rows are replaced
					// by a delete on the eight key columns followed by an insert.
					if((dtemp["令单形态"].Equals("6"))||(dtemp["令单形态"].Equals("7")))
					{
						theSqlInsertCommand.CommandText=@"DELETE FROM 计划管理_预测需求 WHERE 物料编号=@part AND  供需日期=@date AND  优先级别=@prio AND 令单形态=@type AND  预测单号=@no AND  预测行号=@seq AND  审核单号=@relno AND 审核行号=@relseq";
						theSqlInsertCommand.ExecuteNonQuery();
						theSqlInsertCommand.CommandText=@"INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 毛需求量, 净需求量, 重规划日, 重规划量, 备注, 令单原量, 分配数量, 物料编号2, 供需日期2, 令单形态2, 前缀编号, 前缀行号) 
				VALUES (
 @part, @date, @prio, @type, @no, @seq, @relno, @relseq, @llc, @reldate, @mpsok, @edate, @qty, @outqty, @qty, @rscdate, @rscqty, @remark, @tqty, @allcqty, @part2, @date2, @type2, @prevno, @prevseq )";
						theSqlInsertCommand.ExecuteNonQuery();
					}
					// Type '9' rows are inserted without a delete first and without the 毛需求量
					// column. Rows of any type other than 6, 7 or 9 are not written.
					if(dtemp["令单形态"].Equals("9"))
					{
						theSqlInsertCommand.CommandText=@"INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 净需求量, 重规划日, 重规划量, 备注, 令单原量, 分配数量, 物料编号2, 供需日期2, 令单形态2, 前缀编号, 前缀行号) 
				VALUES (
 @part, @date, @prio, @type, @no, @seq, @relno, @relseq, @llc, @reldate, @mpsok, @edate, @qty, @netqty, @rscdate, @rscqty, @remark, @tqty, @allcqty, @part2, @date2, @type2, @prevno, @prevseq )";
						theSqlInsertCommand.ExecuteNonQuery();
					}

				}
				myTran.Commit();
			}
				//定制异常处理
			catch(System.Exception SysExec)
			{
					//回滚过程
				try
				{
					myTran.Rollback();
				}
				catch{}
				//显示异常信息

				JSUtil.Alert(this, SysExec.ToString());
			}
		}

		//保存供应
		private void SaveSupply()
		{
			// Runs in one transaction like SaveDemand. Type '4' rows are inserted into 计划管理_预测供应,
			// while every other row updates mps20120 and changes only 低位代码, 重规划日, 重规划量 and 预约数量.
			System.Data.SqlClient.SqlTransaction myTran= theSqlConnection.BeginTransaction("savesupply");
			theSqlInsertCommand.Transaction=myTran;
			theSqlInsertCommand.Parameters.Clear();
			theSqlInsertCommand.CommandType = CommandType.Text;
			theSqlInsertCommand.Parameters.Add("@part",System.Data.SqlDbType.Char,20);
			theSqlInsertCommand.Parameters.Add("@date",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@prio",System.Data.SqlDbType.TinyInt,1);
			theSqlInsertCommand.Parameters.Add("@no",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@seq",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@relno",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@relseq",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@llc",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@reldate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@mpsok",System.Data.SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@edate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@qty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@outqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@netqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@rscdate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@rscqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@remark",System.Data.SqlDbType.VarChar,20);
			theSqlInsertCommand.Parameters.Add("@tqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@allcqty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@type",System.Data.SqlDbType.Char,1);
			try
			{
				foreach(DataRow dtemp in SupplyTable.Rows)
				{
					theSqlInsertCommand.Parameters["@part"].Value=dtemp["物料编号"];
					theSqlInsertCommand.Parameters["@date"].Value=dtemp["供需日期"];
					theSqlInsertCommand.Parameters["@prio"].Value=dtemp["优先级别"];
					theSqlInsertCommand.Parameters["@type"].Value=dtemp["令单形态"];
					theSqlInsertCommand.Parameters["@no"].Value=dtemp["预测单号"];
					theSqlInsertCommand.Parameters["@seq"].Value=dtemp["行号"];
					theSqlInsertCommand.Parameters["@relno"].Value=dtemp["审核单号"];
					theSqlInsertCommand.Parameters["@relseq"].Value=dtemp["审核行号"];
					theSqlInsertCommand.Parameters["@llc"].Value=dtemp["低位代码"];
					theSqlInsertCommand.Parameters["@reldate"].Value=dtemp["审核日期"];
					theSqlInsertCommand.Parameters["@mpsok"].Value=dtemp["MPS件"];
					theSqlInsertCommand.Parameters["@edate"].Value=dtemp["截止日期"];
					theSqlInsertCommand.Parameters["@qty"].Value=dtemp["令单余量"];
					theSqlInsertCommand.Parameters["@outqty"].Value=dtemp["毛需求量"];
					theSqlInsertCommand.Parameters["@netqty"].Value=dtemp["净需求量"];
					theSqlInsertCommand.Parameters["@rscdate"].Value=dtemp["重规划日"];
					theSqlInsertCommand.Parameters["@rscqty"].Value=dtemp["重规划量"];
					theSqlInsertCommand.Parameters["@remark"].Value=dtemp["备注"];
					theSqlInsertCommand.Parameters["@tqty"].Value=dtemp["令单原量"];
					theSqlInsertCommand.Parameters["@allcqty"].Value=dtemp["预约数量"];
					if(dtemp["令单形态"].Equals("4"))
					{
						theSqlInsertCommand.CommandText=@"INSERT INTO 计划管理_预测供应 ( 物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码,审核日期, MPS件, 截止日期, 令单余量, 毛需求量, 净需求量, 重规划日, 重规划量, 备注, 令单原量, 预约数量, 令单形态 ) 
				VALUES (
@part, @date, @prio, @no, @seq, @relno, @relseq, @llc, @reldate, @mpsok, @edate, @qty, @outqty, @netqty, @rscdate, @rscqty, @remark, @tqty, @allcqty, @type
)";
						theSqlInsertCommand.ExecuteNonQuery();
					}
					else
					{
						// An update that matches no row on the eight key columns changes nothing
						// and raises no error.
						theSqlInsertCommand.CommandText=@"UPDATE mps20120 SET 低位代码 = @llc , 重规划日 = @rscdate , 重规划量 = @rscqty , 预约数量=@allcqty 
							WHERE 物料编号 = @part AND 供需日期 = @date AND 优先级别 =@prio AND 令单形态 = @type AND 预测单号 = @no AND 行号=@seq AND 审核单号=@relno AND 审核行号=@relseq ";
						theSqlInsertCommand.ExecuteNonQuery();
					}
				}
				myTran.Commit();
			}
				//定制异常处理
			catch(System.Exception SysExec)
			{
					//回滚过程
				try
				{
					myTran.Rollback();
				}
				catch{}
				//显示异常信息
				JSUtil.Alert(this, SysExec.ToString());
			}
		}

		//保存供需关系
		private void SaveRelation()
		{
			// Inserts every relation row in one transaction. A failure rolls back all of them and
			// is shown, not rethrown.
			System.Data.SqlClient.SqlTransaction myTran= theSqlConnection.BeginTransaction("savesupply");
			theSqlInsertCommand.Transaction=myTran;
			theSqlInsertCommand.Parameters.Clear();
			theSqlInsertCommand.CommandType = CommandType.Text;
			theSqlInsertCommand.Parameters.Add("@relno",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@relseq",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@no",System.Data.SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@seq",System.Data.SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@part",System.Data.SqlDbType.Char,20);
			theSqlInsertCommand.Parameters.Add("@sdate",System.Data.SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@qty",System.Data.SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@demtype",System.Data.SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@suptype",System.Data.SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@mpsok",System.Data.SqlDbType.Char,1);
			try
			{
				foreach(DataRow dtemp in RelationTable.Rows)
				{
					theSqlInsertCommand.Parameters["@relno"].Value=dtemp["审核单号"];
					theSqlInsertCommand.Parameters["@relseq"].Value=dtemp["审核行号"];
					theSqlInsertCommand.Parameters["@no"].Value=dtemp["预测单号"];
					theSqlInsertCommand.Parameters["@seq"].Value=dtemp["行号"];
					theSqlInsertCommand.Parameters["@part"].Value=dtemp["物料编号"];
					theSqlInsertCommand.Parameters["@sdate"].Value=dtemp["完工日期"];
					theSqlInsertCommand.Parameters["@qty"].Value=dtemp["数量"];
					theSqlInsertCommand.Parameters["@demtype"].Value=dtemp["需求类型"];
					theSqlInsertCommand.Parameters["@suptype"].Value=dtemp["供应类型"];
					theSqlInsertCommand.Parameters["@mpsok"].Value=dtemp["MPS件"];
					theSqlInsertCommand.CommandText=@"INSERT INTO 计划管理_供需子表( 审核单号, 审核行号, 预测单号, 行号, 物料编号, 完工日期, 数量, 需求类型, 供应类型, MPS件) VALUES ( @relno, @relseq, @no, @seq, @part, @sdate, @qty, @demtype, @suptype, @mpsok ) ";
					theSqlInsertCommand.ExecuteNonQuery();
				}
				myTran.Commit();
			}
				//定制异常处理
			catch(System.Exception SysExec)
			{
					//回滚过程
				try
				{
					myTran.Rollback();
				}
				catch{}
				//显示异常信息

				JSUtil.Alert(this, SysExec.ToString());
			}
		}

		//保存全部数据
		private void SaveData()
		{
			// Each Save step commits on its own, so a failure in a later step leaves the earlier
			// commits in place. Supply and demand are each followed by a delete of rows whose item
			// has 矩阵父项 = 1. Relations and the follow-up procedures come after.
			theSqlConnection.Open();
			this.SaveSupply();
			string strSql = "DELETE FROM 计划管理_预测供应 FROM 计划管理_预测供应, 物料档案_设计档案 WHERE (计划管理_预测供应.物料编号 = 物料档案_设计档案.物料编号) AND (物料档案_设计档案.矩阵父项 = 1)";
			this.ExecCommandByText(strSql);
			this.SaveDemand();
			strSql  = "DELETE FROM 计划管理_预测需求 FROM 计划管理_预测需求,物料档案_设计档案 WHERE (计划管理_预测需求.物料编号 = 物料档案_设计档案.物料编号) AND (物料档案_设计档案.矩阵父项 = 1)";
			this.ExecCommandByText(strSql);
			this.SaveRelation();
			//保存供应到MPS表中
			this.ExecCommandByStore("[pr_mrp20100_mps20100_s]");
			//删除中转表中的数据
			this.ExecCommandByStore("[pr_mrp20100_mps20100_d]");
			// Header rows are removed only for items whose 计划方法 is not MPS; MPS headers stay.
			strSql = "DELETE 计划管理_供需主表 FROM 计划管理_供需主表 INNER JOIN 物料档案_控制档案 ON 计划管理_供需主表.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 <> 'MPS')";
			ExecCommandByText(strSql);
			//保存供应到MRP表中
			this.ExecCommandByStore("[pr_mrp20100_mrp20150]");
			// Both parameter tables get the same next value; with LastMps at 12 after Main, both
			// 上次计划 columns become 13.
			strSql=String.Format("UPDATE 计划管理_排程参数 SET 上次计划={0} WHERE 关键字='2'",(LastMps+1));
			ExecCommandByText(strSql);
			strSql=String.Format("UPDATE 计划管理_计划参数 SET 上次计划={0} WHERE 关键字='1'",(LastMps+1));
			ExecCommandByText(strSql);
			theSqlConnection.Close();
		}

		/// <summary>
		/// Runs only the connection setup and the preparation step, without Main or SaveData.
		/// Repeating PrepareSqlOperation just assigns the same values again.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			this.PrepareSqlOperation();
			this.PrepareSpread();
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
        
			// The case is chosen from the sender's ToString text; text that matches none of the
			// cases does nothing.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnCalculate":
					// When PrepareSpread returns false it has already closed the connection and
					// shown a message, so Main and SaveData are skipped.
					if(!this.PrepareSpread())
						return;
					this.Main();
					this.SaveData();
					JSUtil.Alert(this,"展开完毕!\n");
					break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;

				case "ToolbarButton - btnHelp":
					// Help is looked up first as a local htm file under the application path, then
					// through DBUtil.IsHelpExists; if neither is found, text from
					// ZenberiaDataBase().Info is shown.
					if(System.IO.File.Exists(this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\count.htm"))
					{
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/help/PlanManage/MrpManage/count.htm",250);
					}
					else if(DBUtil.IsHelpExists("PlanManage/MrpManage/count.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/count.aspx",250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
					break;
			}
		}
	}
}
