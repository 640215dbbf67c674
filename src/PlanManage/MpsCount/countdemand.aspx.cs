/*
 * Runs a master production schedule calculation from a web page: the first load shows today and
 * the stored end date, and the calculate button then runs three stages in a fixed order.
 * PrepareSpread clears the planning work tables, runs the supply, demand and bill-of-material
 * stored procedures inside one transaction, and loads their results into the shared DataSet. Main
 * then walks the parts in ascending 低位代码 order, hands each part's demand and supply rows to an Mps
 * object, and collects its output into DemandTable, SupplyTable and RelationTable. SaveData writes
 * those tables back and advances the 上次计划 counter. All SQL helpers share one connection and one
 * select command, so calls must run one after another, and each call replaces the previous command
 * text and parameters.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;

namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// Page behind the demand calculation screen; a new instance handles each request, so its
	/// fields hold state only for one request.
	/// </summary>
	public class countdemand01 : System.Web.UI.Page
	{
		/// <summary>
		/// The four commands and the adapter are bound to this one connection by
		/// PrepareSqlOperation; the Fill and Exec helpers all use theSqlSelectCommand, and the Save
		/// methods use theSqlInsertCommand.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds every table read during the run under its Chinese table name; later steps look
		/// tables up by those exact names, so a renamed Fill target breaks every lookup.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// DemandTable, SupplyTable and RelationTable start empty in Main, gather each part's Mps
		/// results, and are then written back by SaveDemand, SaveSupply and SaveRelation.
		/// </summary>
		protected System.Data.DataTable	 DemandTable;	//计算过程需求数据表
		protected System.Data.DataTable	 SupplyTable;	//计算过程供应数据表
		protected System.Data.DataTable	 RelationTable;	//需求供应关系表
		/// <summary>
		/// Counter read from 排程参数, passed to each Mps and read back after it runs, so its value
		/// carries from one part to the next; SaveData stores it plus one.
		/// </summary>
		protected int	    LastMps;                //上次计划号
      
		private void Page_Load(object sender, System.EventArgs e)
		{
		
			// Runs on every request, postbacks included, because the toolbar handler needs the
			// connection string and command bindings as well.
			PrepareSqlOperation();

			if (!IsPostBack)
			{
				
				// Only the first load reads the parameters; on postback the text boxes keep their
				// posted values.
				theSqlConnection.Open();
				
				//计划参数表
				string strCommandText ="SELECT 截止日期 FROM 计划管理_计划参数 WHERE (关键字 = '1')";
				
				// No parameter row with 关键字 '1' closes the connection and leaves both date boxes
				// empty.
				if (FillSetByText(strCommandText,"计划参数") == 0)
				{
					theSqlConnection.Close();
					return;
				}

				// Start date is today at midnight, e.g. today's short date followed by " 0:00:00".
				txtStart.Text = DateTime.Today.ToShortDateString() + " 0:00:00";
				// End date is shown as stored in 计划管理_计划参数; it is not used by the calculation,
				// which reads 截止日期 again in PrepareSpread.
				txtEnd.Text = theDataSet.Tables["计划参数"].Rows[0]["截止日期"].ToString();

				theSqlConnection.Close();

			}

		}

		///////////////////////////////////////////////////////自动产生的代码//////////////////////////////////////////////////////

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
     
		///////////////////////////////////////////////////////自动产生的代码//////////////////////////////////////////////////////
       
		///
		/// 为读写数据库准备一切必要的连接、命令等句柄
		///
		private void PrepareSqlOperation()
		{
			// The connection string comes from the BrametraSqlConnectionString application
			// setting.
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			// Linking the adapter to the commands lets Fill run whatever text or procedure was
			// last set on theSqlSelectCommand.
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;

			// String comparisons in Select filters on this DataSet match case, in line with the
			// case-sensitive collation used in the demand query.
			theDataSet.CaseSensitive = true;

		}

		///
		///利用sql语句来获取数据
		///
		///数据查询语句
		///表名
		///成功返回记录个数，失败返回-1
		private int FillSetByText(string strCommandText, string strTableName)
		{
			// Returns the number of rows Fill added: 0 means the query ran but found nothing, -1
			// means it threw and the exception text was sent to JSUtil.Alert. Filling a table name
			// that already exists adds rows to that table rather than replacing it.
			int RowCount = 0;
			// Old parameters are cleared so values left by ExecStoreOrd20111 or ExecStoreMps10220
			// are not sent with plain SQL text.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strCommandText;
			theSqlSelectCommand.CommandType = CommandType.Text;
			
			try
			{
				RowCount = theSqlDataAdapter.Fill(theDataSet, strTableName);
			}
			catch (Exception ex)
			{
				RowCount = -1;
				JSUtil.Alert(this, ex.ToString());
			}
			return RowCount;
		}

		///
		///利用过程来获取数据
		///
		///过程名
		///表名
		///成功返回记录个数，失败返回-1
		private int FillSetByStore(string strStoreName, string strTableName)
		{
			// Same contract as FillSetByText, but the name is run as a stored procedure with no
			// parameters.
			int RowCount = 0;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strStoreName;
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;

			try
			{
				RowCount = theSqlDataAdapter.Fill(theDataSet, strTableName);
			}
			catch (Exception ex)
			{
				RowCount = -1;
				JSUtil.Alert(this, ex.ToString());
			}
			return RowCount;
		}

		///
		///利用sql语句完成操作
		///
		///sql语句
		///成功返回true，失败返回false
		private bool ExecCommandByText(string strCommandText)
		{
			// Runs text that returns no rows; true on success, false after the exception text was
			// passed to JSUtil.Alert. The affected row count is discarded, so deleting zero rows
			// still counts as success.
			bool RtnValue = true;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strCommandText;
			theSqlSelectCommand.CommandType = CommandType.Text;

			try
			{
				theSqlSelectCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, ex.ToString());
				RtnValue = false;
			}
			return RtnValue;
		}

		///
		///利用过程完成操作
		///
		///存储过程名
		///成功返回true，失败返回false
		private bool ExecCommandByStore(string strStoreName)
		{
			// Stored procedure variant of ExecCommandByText, run without parameters.
			bool RtnValue = true;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = strStoreName;
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			
			try
			{
				theSqlSelectCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, ex.ToString());
				RtnValue = false;
			}
			return RtnValue;
		}

		///
		///调用令单沉淀过程完成操作
		///
		///截止日期
		///处理日期
		///成功返回true，失败返回false
		private bool ExecStoreOrd20111(Object enddate, Object procdate)
		{
			// Runs [pr_mps20100_ord20111] with the plan end date and the processing date as
			// DateTime parameters; PrepareSpread passes 截止日期 from 计划参数 and today.
			bool RtnValue = true;
			theSqlSelectCommand.Parameters.Clear();

			theSqlSelectCommand.CommandText = "[pr_mps20100_ord20111]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Add("@v_enddate", SqlDbType.DateTime);
			theSqlSelectCommand.Parameters.Add("@v_procdate", SqlDbType.DateTime);
			theSqlSelectCommand.Parameters["@v_enddate"].Value = enddate;
			theSqlSelectCommand.Parameters["@v_procdate"].Value = procdate;

			try
			{
				theSqlSelectCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, ex.ToString());
				RtnValue = false;
			}
			return RtnValue;
		}

		///
		///调用MPS需求处理过程
		///
		///预测版本
		///起始日期
		///截止日期
		///成功返回true，失败返回false
		private bool ExecStoreMps10220(Object version, Object startdate, Object enddate)
		{
			// Runs [pr_mps20100_mps10220] with the forecast version and a start and end date;
			// PrepareSpread passes 预测版本, today and 截止日期.
			bool RtnValue = true;
			theSqlSelectCommand.Parameters.Clear();

			theSqlSelectCommand.CommandText = "[pr_mps20100_mps10220]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Add("@v_version", SqlDbType.NVarChar);
			theSqlSelectCommand.Parameters.Add("@v_startdate", SqlDbType.DateTime);
			theSqlSelectCommand.Parameters.Add("@v_enddate", SqlDbType.DateTime);
			theSqlSelectCommand.Parameters["@v_version"].Value = version;
			theSqlSelectCommand.Parameters["@v_startdate"].Value = startdate;
			theSqlSelectCommand.Parameters["@v_enddate"].Value = enddate;

			try
			{
				theSqlSelectCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, ex.ToString());
				RtnValue = false;
			}
			return RtnValue;
		}


		///
		///计算前数据准备
		///
		private void PrepareSpread()
		{

			//开始事务处理
			theSqlConnection.Open();
			// All preparation steps share one transaction so a failure at any step undoes every
			// delete and procedure run before it.
			SqlTransaction myTrans = theSqlConnection.BeginTransaction();
			// SqlClient rejects a command on a connection with an open transaction unless the
			// command is enlisted in it, and every helper below uses theSqlSelectCommand.
			theSqlSelectCommand.Transaction = myTrans;
			
			try
			{
				//获取工厂日历表
				string strCommandText = @"SELECT 公历日期 FROM 基础信息_工厂日历 WHERE (DATEPART([year], 公历日期) >= DATEPART([year], GETDATE()) - 1) AND (DATEPART([year], 公历日期) <= DATEPART([year], GETDATE()) + 1) AND (是否休息 = 0)";
				// Working days are read for last year, this year and next year, skipping rest days
				// (是否休息 = 0); Main later gives this table to each Mps as WordTable.
				if (FillSetByText(strCommandText, "工厂日历") == 0)
				{
					throw new Exception();
				}

				//获取计划参数表
				strCommandText = "SELECT 截止天数, 编码, 冻结天数, 上次计划, 预测版本, 截止日期 FROM 计划管理_计划参数 WHERE (关键字 = '1')";
				// The calendar and the two parameter reads need at least one row; an empty result
				// throws, which rolls everything back.
				if (FillSetByText(strCommandText, "计划参数") == 0)
				{
					throw new Exception();
				}

				//获取排程参数表
				strCommandText = "SELECT 上次计划 FROM 计划管理_排程参数 WHERE (关键字 = '2')";
				if (FillSetByText(strCommandText, "排程参数") == 0)
				{
					throw new Exception();
				}

				//删除例外报告表
				strCommandText = "DELETE FROM 计划管理_例外报告";
				if (ExecCommandByText(strCommandText) == false)
				{
					throw new Exception();
				}

				//清除预测需求表
				strCommandText = "DELETE FROM 计划管理_预测需求";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}

				//清除预测供应表
				strCommandText = "DELETE FROM 计划管理_预测供应";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}

				//清除预测数量表
				strCommandText = "DELETE FROM 计划管理_预测数量";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}

				//删除供需子表
				strCommandText = "DELETE FROM 计划管理_供需子表";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}

				//删除预测展开表
				strCommandText = "DELETE 计划管理_供需展开 FROM 计划管理_供需展开 p, 计划管理_子项预测 m, 计划管理_计划参数 s "
					+"WHERE p.令单形态 = '6' AND p.预测单号 = m.号码 AND p.预测行号 = m.行号 AND p.物料编号 = m.物料编号 AND m.预测版本 <> s.预测版本";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}

				//生产订单供应展开，生成预测供应表中记录
				strCommandText = "[pr_mps20100_mom10200]";
				if (!ExecCommandByStore(strCommandText))
				{
					throw new Exception();
				}

				//采购订单供应展开，生成预测供应表中记录
				strCommandText = "[pr_mps20100_pur10110]";
				if (!ExecCommandByStore(strCommandText))
				{
					throw new Exception();
				}

				//委外订单供应展开，生成预测供应表中记录
				strCommandText = "[pr_mps20100_sub10100]";
				if (!ExecCommandByStore(strCommandText))
				{
					throw new Exception();
				}

				//执行令单沉淀后，生成预测供应表中记录
				if (!ExecStoreOrd20111(theDataSet.Tables["计划参数"].Rows[0]["截止日期"], DateTime.Today))
				{
					throw new Exception();
				}

				//必要的MPS需求生成预测供应表中记录
				strCommandText = "[pr_mps20100_mom10320]";
				if (!ExecCommandByStore(strCommandText))
				{
					throw new Exception();
				}

				//最优化计算MPS比例，生成MPS需求
				strCommandText = "[pr_mps20100_mps20100]";
				if (!ExecCommandByStore(strCommandText))
				{
					throw new Exception();
				}

				//MPS需求处理，生成预测需求及展开表
				if (!ExecStoreMps10220(theDataSet.Tables["计划参数"].Rows[0]["预测版本"], DateTime.Today, theDataSet.Tables["计划参数"].Rows[0]["截止日期"]))
				{
					throw new Exception();
				}
				
				//获取预测供应表
				strCommandText = "SELECT 物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码,审核日期, MPS件, 截止日期, 令单余量, 毛需求量, 净需求量, 重规划日, 重规划量,组装, 备注, 令单原量, 预约数量, 令单形态, '' AS pegno, 0 AS pegseq FROM 计划管理_预测供应 ORDER BY 物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号";
				// From here on an empty result is allowed; only a failed query (-1) aborts.
				if (FillSetByText(strCommandText, "预测供应") == -1)
				{
					throw new Exception();
				}

				//获取预测需求表
				strCommandText = "SELECT DISTINCT s.物料编号, s.供需日期, s.优先级别, s.令单形态, s.预测单号, s.预测行号, s.审核单号,"
				+"s.审核行号, s.低位代码, s.审核日期, s.MPS件, s.截止日期, s.令单余量, s.毛需求量, s.净需求量, s.重规划日, s.重规划量, "
				+"s.组装, s.备注, s.令单原量, s.分配数量,s.物料编号2, s.供需日期2, s.令单形态2, s.令单余量 AS wkqty, s.预测来源,"
				+"s.时栅日期, s.前缀编号, s.前缀行号, m.产品配置 AS 产品配制 FROM 计划管理_预测需求 s "
				+"LEFT OUTER JOIN 产品结构_预配置表 m ON s.物料编号 = m.物料编号 COLLATE Chinese_PRC_CS_AS "
				+"ORDER BY s.物料编号, s.供需日期, s.优先级别, s.审核行号, s.预测行号, s.预测单号,s.令单形态";
				if (FillSetByText(strCommandText, "预测需求") == -1)
				{
					throw new Exception();
				}

				//获取物料层次表
				strCommandText = "[pr_mps20100_inv10100]";
				// The part level list comes from a stored procedure; Main sorts it by 低位代码 and
				// runs one Mps per row.
				if (FillSetByStore(strCommandText, "物料层次") == -1)
				{
					throw new Exception();
				}
				
				//获取供需子表
				strCommandText = "SELECT 审核单号, 审核行号, 预测单号, 行号, 物料编号, 完工日期, 数量, 需求类型,供应类型, MPS件 FROM 计划管理_供需子表 WHERE (MPS件 = 'Y')";
				// Only relation rows for MPS parts (MPS件 = 'Y') are loaded.
				if (FillSetByText(strCommandText, "供需子表") == -1)
				{
					throw new Exception();
				}
				
				//清除未审订单表
				strCommandText = "DELETE FROM 生产控制_未审订单 FROM 生产控制_未审订单 m, 物料档案_控制档案 p WHERE m.物料编号 = p.物料编号 AND p.需求运算 <> 'F' AND p.计划方法 = 'MPS'";
				// Unapproved production orders are removed only for parts whose control record
				// uses MPS planning and whose 需求运算 is not 'F'.
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}
				//清除单据备注表
				strCommandText = @"delete 基础信息_单据备注 from 基础信息_单据备注 s where s.单据种类 in ( 'MOM' , 'SUB' )
				and not exists
				(
				select 1 from 生产控制_已审订单 h1 where rtrim ( h1.生产订单号 ) =rtrim ( substring ( s.单据号 , 1 , 9 ) ) and h1.行号 =convert ( smallint , substring ( s.单据号 , 10 , 3 ) ) 
				) 
				 and not exists 
				( select 1 from 生产控制_未审订单 h where rtrim ( h.生产订单号 ) =rtrim ( substring ( s.单据号 , 1 , 9 ) ) and h.行号 =convert ( smallint , substring ( s.单据号 , 10 , 3 ) ) 
				)
				";

				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}
				
				//清除采购订单表
				strCommandText = "delete from 采购进货_订单子表 from 采购进货_订单子表 m , 物料档案_控制档案 p where m.物料编号 =p.物料编号 and p.需求运算 <> 'F'  and m.状态 ='NA' and p.计划方法 ='MPS' ";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}
				strCommandText = @"delete from 采购进货_订单子表 from 采购进货_订单子表 h where not exists 
				( select 1 from 采购进货_订单子表 d where h.采购订单号 =d.采购订单号 ) 
				";
				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}
				// Purchase line notes are deleted when their order and line no longer exist in
				// 采购进货_订单子表.
				strCommandText = @"delete 采购进货_行备注表 from 采购进货_行备注表 h where not exists 
				( select 1 from 采购进货_订单子表 d where h.采购订单号 =d.采购订单号 and h.采购订单行号 =d.采购订单行号 )
				";

				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}
				// PUR document notes are deleted when the order number in the first nine
				// characters of 单据号 no longer exists.
				strCommandText= @"delete 基础信息_单据备注 from 基础信息_单据备注 s where s.单据种类 ='PUR' and not exists 
				( select 1 from 采购进货_订单子表 h where rtrim ( h.采购订单号 ) =rtrim ( substring ( s.单据号 , 1 , 9 ) ) )";

				if (!ExecCommandByText(strCommandText))
				{
					throw new Exception();
				}

				//BOM分解过程
				strCommandText = "[pr_mps20100_bom10101]";
				// The BOM procedure must run before the read below, which loads its result table
				// 产品结构_结构计算.
				if (!ExecCommandByStore(strCommandText))
				{
					throw new Exception();
				}
				
				//获取产品结构表
				strCommandText = "SELECT 父项编号, 子项编号, 产品配制, 使用数量, 生效日期, 失效日期, 结构批量 FROM 产品结构_结构计算";
				// Structure rows with their effective and expiry dates and lot size are given to
				// each Mps as BomTable.
				if (FillSetByText(strCommandText, "产品结构") == -1)
				{
					throw new Exception();
				}
                
				//提交事务结果
				myTrans.Commit();
			}
			catch (Exception ex)
			{
				// A failing Rollback is ignored so that the original exception is the one passed
				// on.
				try
				{
					myTrans.Rollback();
				}
				catch
				{
				}
				// The connection is closed and the failure is passed on to the caller. A failed
				// read has already shown its error.
				theSqlConnection.Close();
				// The caller catches this to show its own message and skip the calculation and
				// save.
				throw;
			}
			theSqlConnection.Close();

		}
       
		///
		///创建材料的供应表
		///
		///供应表
		private void CreateSupplyTable(DataTable sTab)
		{
			// Copies each column type from the loaded 预测供应 table, so it needs PrepareSpread to
			// have run first; the eight-column key identifies one supply line.
			sTab.Columns.Add("物料编号",theDataSet.Tables["预测供应"].Columns["物料编号"].DataType);
			sTab.Columns.Add("供需日期",theDataSet.Tables["预测供应"].Columns["供需日期"].DataType);
			sTab.Columns.Add("优先级别", theDataSet.Tables["预测供应"].Columns["优先级别"].DataType);
			sTab.Columns.Add("预测单号", theDataSet.Tables["预测供应"].Columns["预测单号"].DataType);
			sTab.Columns.Add("行号",theDataSet.Tables["预测供应"].Columns["行号"].DataType);
			sTab.Columns.Add("审核单号",theDataSet.Tables["预测供应"].Columns["审核单号"].DataType);
			sTab.Columns.Add("审核行号", theDataSet.Tables["预测供应"].Columns["审核行号"].DataType);
			sTab.Columns.Add("低位代码", theDataSet.Tables["预测供应"].Columns["低位代码"].DataType);
			sTab.Columns.Add("审核日期",theDataSet.Tables["预测供应"].Columns["审核日期"].DataType);
			sTab.Columns.Add("MPS件", theDataSet.Tables["预测供应"].Columns["MPS件"].DataType);
			sTab.Columns.Add("截止日期", theDataSet.Tables["预测供应"].Columns["截止日期"].DataType);
			sTab.Columns.Add("令单余量", theDataSet.Tables["预测供应"].Columns["令单余量"].DataType);
			sTab.Columns.Add("毛需求量", theDataSet.Tables["预测供应"].Columns["毛需求量"].DataType);
			sTab.Columns.Add("净需求量", theDataSet.Tables["预测供应"].Columns["净需求量"].DataType);
			sTab.Columns.Add("重规划日", theDataSet.Tables["预测供应"].Columns["重规划日"].DataType);
			sTab.Columns.Add("重规划量", theDataSet.Tables["预测供应"].Columns["重规划量"].DataType);
			sTab.Columns.Add("组装", theDataSet.Tables["预测供应"].Columns["组装"].DataType);
			sTab.Columns.Add("备注", theDataSet.Tables["预测供应"].Columns["备注"].DataType);
			sTab.Columns.Add("令单原量", theDataSet.Tables["预测供应"].Columns["令单原量"].DataType);
			sTab.Columns.Add("预约数量", theDataSet.Tables["预测供应"]. Columns["预约数量"].DataType);
			sTab.Columns.Add("令单形态", theDataSet.Tables["预测供应"].Columns["令单形态"].DataType);
			sTab.Columns.Add("pegno", theDataSet.Tables["预测供应"].Columns["pegno"].DataType);
			sTab.Columns.Add("pegseq", theDataSet.Tables["预测供应"].Columns["pegseq"].DataType);
			// Two rows with the same part, date, priority, order type, order number, line and
			// approval number and line cannot both be added to this table.
			sTab.PrimaryKey = new DataColumn[]{sTab.Columns["物料编号"],sTab.Columns["供需日期"]
												  ,sTab.Columns["优先级别"],sTab.Columns["令单形态"]
												  ,sTab.Columns["预测单号"],sTab.Columns["行号"]
												  ,sTab.Columns["审核单号"],sTab.Columns["审核行号"]};
		}


		///
		///建立需求表
		///
		///需求表
		private void CreateDemandTable(DataTable dTab)
		{
			// Same approach as CreateSupplyTable, but typed from 预测需求, with 预测行号 in place of 行号
			// and the demand-only columns added.
			dTab.Columns.Add("物料编号", theDataSet.Tables["预测需求"].Columns["物料编号"].DataType);
			dTab.Columns.Add("供需日期", theDataSet.Tables["预测需求"].Columns["供需日期"].DataType);
			dTab.Columns.Add("优先级别", theDataSet.Tables["预测需求"].Columns["优先级别"].DataType);
			dTab.Columns.Add("令单形态", theDataSet.Tables["预测需求"].Columns["令单形态"].DataType);
			dTab.Columns.Add("预测单号", theDataSet.Tables["预测需求"].Columns["预测单号"].DataType);
			dTab.Columns.Add("预测行号", theDataSet.Tables["预测需求"].Columns["预测行号"].DataType);
			dTab.Columns.Add("审核单号",theDataSet.Tables["预测需求"].Columns["审核单号"].DataType);
			dTab.Columns.Add("审核行号", theDataSet.Tables["预测需求"].Columns["审核行号"].DataType);
			dTab.Columns.Add("低位代码",theDataSet.Tables["预测需求"].Columns["低位代码"].DataType);
			dTab.Columns.Add("审核日期",theDataSet.Tables["预测需求"].Columns["审核日期"].DataType);
			dTab.Columns.Add("MPS件", theDataSet.Tables["预测需求"].Columns["MPS件"].DataType);
			dTab.Columns.Add("截止日期", theDataSet.Tables["预测需求"].Columns["截止日期"].DataType);
			dTab.Columns.Add("令单余量", theDataSet.Tables["预测需求"].Columns["令单余量"].DataType);
			dTab.Columns.Add("毛需求量", theDataSet.Tables["预测需求"].Columns["毛需求量"].DataType);
			dTab.Columns.Add("净需求量", theDataSet.Tables["预测需求"].Columns["净需求量"].DataType);
			dTab.Columns.Add("重规划日", theDataSet.Tables["预测需求"].Columns["重规划日"].DataType);
			dTab.Columns.Add("重规划量", theDataSet.Tables["预测需求"].Columns["重规划量"].DataType);
			dTab.Columns.Add("组装", theDataSet.Tables["预测需求"].Columns["组装"].DataType);
			dTab.Columns.Add("备注", theDataSet.Tables["预测需求"].Columns["备注"].DataType);
			dTab.Columns.Add("令单原量",theDataSet.Tables["预测需求"].Columns["令单原量"].DataType);
			dTab.Columns.Add("分配数量", theDataSet.Tables["预测需求"].Columns["分配数量"].DataType);
			dTab.Columns.Add("物料编号2", theDataSet.Tables["预测需求"].Columns["物料编号2"].DataType);
			dTab.Columns.Add("供需日期2", theDataSet.Tables["预测需求"].Columns["供需日期2"].DataType);
			dTab.Columns.Add("令单形态2", theDataSet.Tables["预测需求"].Columns["令单形态2"].DataType);
			dTab.Columns.Add("wkqty",theDataSet.Tables["预测需求"].Columns["wkqty"].DataType);
			dTab.Columns.Add("预测来源", theDataSet.Tables["预测需求"].Columns["预测来源"].DataType);
			dTab.Columns.Add("时栅日期", theDataSet.Tables["预测需求"].Columns["时栅日期"].DataType);
			dTab.Columns.Add("前缀编号", theDataSet.Tables["预测需求"].Columns["前缀编号"].DataType);
			dTab.Columns.Add("前缀行号",theDataSet.Tables["预测需求"].Columns["前缀行号"].DataType);
			dTab.Columns.Add("产品配制",theDataSet.Tables["预测需求"].Columns["产品配制"].DataType);
				
			// The first eight columns form the key in this same order, which is the order FindRow
			// relies on when it reads key values by position.
			dTab.PrimaryKey = new DataColumn[]{dTab.Columns["物料编号"],dTab.Columns["供需日期"],dTab.Columns["优先级别"],
												  dTab.Columns["令单形态"],dTab.Columns["预测单号"],dTab.Columns["预测行号"],
												  dTab.Columns["审核单号"],dTab.Columns["审核行号"]};
												  
		}

		///
		///计算前适当处理需求
		///
		///需求表
		private void FormatDemand(DataTable DemandTable)
		{
			// Sets demand rows for the calculation according to source and order type: source '1'
			// rows of type '7' and source '2' rows of type '6' get 净需求量 and wkqty of 0; rows of
			// any other source get 净需求量 copied from 令单余量 and keep wkqty; other types of source '1'
			// or '2' are left unchanged.
			string s1, f1;
			foreach (DataRow row in DemandTable.Rows)
			{
				s1 = row["预测来源"].ToString();
				f1 = row["令单形态"].ToString();     
				
				// E.g. a row with 预测来源 '2' and 令单形态 '6' ends with 净需求量 0 and wkqty 0, while one
				// with 预测来源 '3' and 令单余量 12 ends with 净需求量 12.
				switch (s1)
				{
						//滚动
					case "1":
						if (f1 == "7")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
						//剩余
					case "2":
						if (f1 == "6")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					default:
						row["净需求量"] = row["令单余量"];
						break;
				}//switch
			}//forreach
		}

		///
		///计算后还原需求
		///
		///需求表
		private void FormatDemandByTimeFence(DataTable Table)
		{
			// Applies the same source and order type rule as FormatDemand to every row of the
			// given table.
			string s, f;
			foreach (DataRow row in Table.Rows)
			{
				s = row["预测来源"].ToString();
				f = row["令单形态"].ToString();
				
				switch (s)
				{
					case "1":
						if (f == "7")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					case "2":
						if (f == "6")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					default:
						row["净需求量"] = row["令单余量"];
						break;
				}
			}
			
		}

		///
		///取指定料号的需求表
		///
		///指定料号
		///需求表
		private DataTable GetDemandTable(string part)
		{
			// The part number is placed between single quotes in the filter expression, so a part
			// number containing a quote changes the expression.
			string filter = string.Format("物料编号='{0}'", part);
			DataTable newTable = new DataTable();
			CreateDemandTable(newTable);
			// Reads the table named "demand" sorted by date; the rule below changes those source
			// rows in place before they are copied.
			DataRow[] Rows = theDataSet.Tables["demand"].Select(filter, "供需日期");
			string s, f;
			foreach (DataRow row in Rows)
			{
				s = row["预测来源"].ToString();
				f = row["令单形态"].ToString();     
				switch (s)
				{
					case "1":
						if (f == "7")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					case "2":
						if (f == "6")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					default:
						row["净需求量"] = row["令单余量"];
						break;
				}
				
				// ImportRow copies the row's values into the new table, which has the
				// CreateDemandTable layout.
				newTable.ImportRow(row);
			}
			return newTable;
		}

		///
		///主程序
		///
		private void Main()
		{
			// Runs the per-part calculation; relies on every table loaded by PrepareSpread.
			DemandTable = new DataTable();
			SupplyTable = new DataTable();
			RelationTable = new DataTable();

			// Clone copies only the structure, so the three result tables start empty with the
			// same columns as the loaded tables.
			DemandTable = theDataSet.Tables["预测需求"].Clone();
			SupplyTable = theDataSet.Tables["预测供应"].Clone();
			RelationTable = theDataSet.Tables["供需子表"].Clone();

			// Row 0 of 排程参数 exists because PrepareSpread throws when that read is empty.
			LastMps = Convert.ToInt32(theDataSet.Tables["排程参数"].Rows[0]["上次计划"]);

			// Parts are processed in ascending 低位代码 order, so a part is calculated after every
			// part with a smaller code.
			SortTable(theDataSet.Tables["物料层次"], "低位代码");
			foreach (DataRow row in theDataSet.Tables["物料层次"].Rows)
			{
				DataTable dTable = DemandTable.Clone();
				DataTable sTable = SupplyTable.Clone();
				// Keeps all demand rows for this part except type '6' rows dated before today;
				// e.g. a type '6' row dated yesterday is left out and one dated today is kept.
				DataRow[] rows = (theDataSet.Tables["预测需求"]).Select(string.Format("物料编号='{0}' and (令单形态<>'6' OR (令单形态='6' AND 供需日期>=#{1}#))", row["物料编号"].ToString(), DateTime.Today.ToString("yyyy-MM-dd")));
				foreach (DataRow newRow in rows)
				{
					dTable.Rows.Add(newRow.ItemArray);
				}
				// DemandTable starts empty and gains rows only from Mps output, so any type '9'
				// rows for this part found here were produced while an earlier part in this loop
				// was processed.
				rows = DemandTable.Select(string.Format("物料编号='{0}' and 令单形态='9' ",row["物料编号"].ToString()));
				foreach (DataRow newRow in rows)
				{
					dTable.Rows.Add(newRow.ItemArray);
					// Those rows are moved rather than copied: they go into this part's input and
					// are deleted from DemandTable, and this part's Mps output is added back
					// afterwards. Deleting a row that was only ever added removes it from the
					// table.
					newRow.Delete();
				}
				rows = theDataSet.Tables["预测供应"].Select(string.Format("物料编号='{0}'",row["物料编号"].ToString()));
				foreach (DataRow newRow in rows)
				{
					sTable.Rows.Add(newRow.ItemArray);
				}
				// Each part gets its own Mps built from its level row and copies of its demand and
				// supply rows, with the counter, the calendar and the structure table set before
				// CalSpread runs.
				Mps mps = new Mps(row, dTable,sTable);
				mps.LastMps = this.LastMps;
				mps.WordTable = theDataSet.Tables["工厂日历"];
				mps.BomTable = theDataSet.Tables["产品结构"];
				mps.CalSpread();
				// Reads the counter back so the next part continues from the value this Mps left.
				LastMps = mps.LastMps;
				// Rows are appended with Rows.Add, so a duplicate key in Mps output throws from
				// here.
				foreach (DataRow newRow in mps.DemandTable.Rows)
				{
					DemandTable.Rows.Add(newRow.ItemArray);
				}
				foreach (DataRow newRow in mps.SupplyTable.Rows)
				{
					SupplyTable.Rows.Add(newRow.ItemArray);
				}
				foreach (DataRow newRow in mps.RelationTable.Rows)
				{
					RelationTable.Rows.Add(newRow.ItemArray);
				}
			}
		}

		
		///
		///进行现有量抵减计算
		///
		///物料编号
		///需求数据表
		private void CalByOnhand(DataRow Row, DataTable Table)
		{
			// A null 现有数量 leaves the table unchanged.
			if(Row["现有数量"].GetType()==typeof(DBNull))
				return;
			// Uses stock on hand against demand rows in table order: each row it fully covers gets
			// wkqty and 净需求量 of 0, and the first row it only partly covers keeps the rest as
			// wkqty.
			double OnHand = Convert.ToDouble(Row["现有数量"]);
						
			foreach (DataRow row in Table.Rows)
			{
				if (OnHand <= 0)
					break;

				double qty = Convert.ToDouble(row["wkqty"]);
				// E.g. stock 15 against wkqty 10, 8, 5: the first row drops to 0 leaving 5, the
				// second becomes 3 and the loop stops, and the third row is untouched.
				if (OnHand >= qty)
				{
					row["wkqty"] = 0;
					row["净需求量"]=0;
					OnHand = OnHand - qty;
				}
				else
				{
					row["wkqty"] = qty - OnHand;
					OnHand = 0;
					break;
				}
			}
		}

		///
		///差时栅
		///
		///
		private void CalByTimeFence(DataTable table)
		{
			// Applies the same source and order type rule as FormatDemand.
			string s, f;
			foreach (DataRow row in table.Rows)
			{
				s = row["预测来源"].ToString();
				f = row["令单形态"].ToString();
				
				switch (s)
				{
					case "1":
						if (f == "7")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					case "2":
						if (f == "6")
						{
							row["净需求量"] = 0;
							row["wkqty"] = 0;
						}
						break;
					default:
						row["净需求量"] = row["令单余量"];
						break;
				}
			}
		}

		///
		///按主键相同的行中同一引用返回行
		///
		///所求行值
		///主表
		///主表中有相同值的行
		private DataRow FindRow(DataRow Row, DataTable Table)
		{
			//返回表的主键列
			int ColumnCount=Table.PrimaryKey.GetUpperBound(0);
				
			// GetUpperBound(0) is one less than the key column count, so -1 means the table has no
			// primary key and no row can be found.
			if (ColumnCount == -1)
				return null;
			
			// Key values are read by position from the start of Row, so Row's leading columns must
			// be the key columns in key order; with an eight-column key, items 0 to 7 are used.
			object[] objPrimaryKeyValue = Row.ItemArray;
			object[] objPrimaryKeyValue2 = new object[ColumnCount+1];
			for (int i = 0; i <= ColumnCount; i++)
				objPrimaryKeyValue2[i] = objPrimaryKeyValue[i];

			return Table.Rows.Find(objPrimaryKeyValue2);
		}
		private void CalOnhand(DataRow Row, DataTable Table)
		{
			// Like CalByOnhand, stock is used against wkqty in table order, but 净需求量 is not
			// changed and the loop only stops on the next row once stock is used up.
			if(Row["现有数量"].GetType()==typeof(DBNull))
				return;
			double Onhand;
			double onhand = Convert.ToDouble(Row["现有数量"]);
			foreach (DataRow row in Table.Rows)
			{
				if (onhand <= 0)
					break;
				Onhand = Convert.ToDouble(row["wkqty"]);

				// E.g. stock 15 against wkqty 10 and 8: the first row becomes 0 leaving 5, the
				// second becomes 3 and stock becomes 0.
				if (Onhand >= onhand)
				{
					row["wkqty"] = Onhand - onhand;
					onhand = 0; 

				}
				else
				{
					row["wkqty"] = 0;
					onhand = onhand - Onhand;
				}
			}
		}

		///
		///重置打平表
		///
		///被重置的表
		///重置源表
		private void ResetTable(DataTable objTable, DataTable srcTable)
		{
			// Each source row whose key matches a row in objTable overwrites that row column by
			// column; source rows with no match are skipped and nothing is added.
			foreach (DataRow row in srcTable.Rows)
			{
				DataRow objRow =FindRow(row,objTable);
				if (null != objRow)
					CopyRow(objRow, row);
			}
		}

		///
		///格式化订单
		///
		///物料编号的低位代码
		///表
		private void FormatOrders(DataRow Row, DataTable Table)
		{
			// An empty table returns before any date or policy is read.
			int n = Table.Rows.Count;
			if (n == 0)
				return;

			DateTime date = Convert.ToDateTime(Table.Rows[0]["供需日期"]);
			int upper;
			// A null 供应期间 leaves upper unassigned.
			if (Row["供应期间"].GetType() != typeof(DBNull))
				upper = Convert.ToInt32(Row["供应期间"]);
			bool policies;
			//需求日程
			policies = Row["供需政策"].Equals("PE");
			
			// policies is true only when the 供需政策 value equals the string "PE".
			if (policies)
			{
				for (int i = 0; i < n; i++)
				{
				}

			}
		}

		///
		///复制行
		///
		///目标表列
		///源表列
		private void CopyRow(DataRow objRow, DataRow srcRow)
		{
			// Copies by column position, so both rows need the same column order and the target at
			// least as many columns as the source.
			object[] itemArray = srcRow.ItemArray;
			for (int i = 0; i < itemArray.Length; i++)
			{
				objRow[i] = itemArray[i];
			}
		}

		///
		///表按照特定排序
		///
		///表
		///排序
		private void SortTable(DataTable table, string sort)
		{
			// Sorting goes through a copy because the original's rows are cleared before they are
			// put back.
			DataTable tableTemp = new DataTable();
			tableTemp = table.Copy();
			
			// Select with a null filter returns all rows ordered by the sort expression, e.g.
			// "低位代码" ascending.
			DataRow[] myRows = tableTemp.Select(null, sort);
			table.Rows.Clear();
			foreach (DataRow row in myRows)
			{ 
				// ImportRow keeps each row's values and row state in the cleared table, now in
				// sorted order.
				table.ImportRow(row);
			}
		}

		///
		///取供应表
		///
		///料号
		///供应表
		private DataTable GetSupplyTable(string part)
		{
			// Reads rows for one part from the table named "supply" and copies them into a table
			// built with the demand layout.
			string filter = string.Format("物料编号='{0}'", part);
			DataTable newTable = new DataTable();
			CreateDemandTable(newTable);
			DataRow[] Rows = theDataSet.Tables["supply"].Select(filter);
			foreach (DataRow row in Rows)
			{
				newTable.ImportRow(row);
			}
			
			return newTable;
		}

		///
		///保存需求
		///
		private void SaveDemand()
		{
			// Needs an open connection, which SaveData provides; all demand writes share one named
			// transaction.
			SqlTransaction myTrans=theSqlConnection.BeginTransaction("savedemand");
			theSqlInsertCommand.Transaction=myTrans;
			theSqlInsertCommand.Parameters.Clear();
			theSqlInsertCommand.CommandType=CommandType.Text;
			// Parameters are declared once and only their values change per row; the command text
			// is swapped between delete and insert.
			theSqlInsertCommand.Parameters.Add("@part",SqlDbType.NChar,20);
			theSqlInsertCommand.Parameters.Add("@date", SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@prio", SqlDbType.TinyInt,1);
			theSqlInsertCommand.Parameters.Add("@type", SqlDbType.NChar,1);
			theSqlInsertCommand.Parameters.Add("@no",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@seq",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@relno",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@relseq",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@llc",SqlDbType.TinyInt,1);
			theSqlInsertCommand.Parameters.Add("@reldate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@mpsok",SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@edate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@qty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@outqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@netqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@rscdate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@rscqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@remark",SqlDbType.VarChar,20);
			theSqlInsertCommand.Parameters.Add("@tqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@allcqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@part2",SqlDbType.Char,20);
			theSqlInsertCommand.Parameters.Add("@date2",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@type2",SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@prevno",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@prevseq",SqlDbType.SmallInt,2);

			try
			{	
				foreach(DataRow row in DemandTable.Rows)
				{
					theSqlInsertCommand.Parameters["@part"].Value = row["物料编号"];
					theSqlInsertCommand.Parameters["@date"].Value = row["供需日期"];
					theSqlInsertCommand.Parameters["@prio"].Value = row["优先级别"];
					theSqlInsertCommand.Parameters["@type"].Value = row["令单形态"];
					theSqlInsertCommand.Parameters["@no"].Value = row["预测单号"];
					theSqlInsertCommand.Parameters["@seq"].Value = row["预测行号"];
					theSqlInsertCommand.Parameters["@relno"].Value = row["审核单号"];
					theSqlInsertCommand.Parameters["@relseq"].Value = row["审核行号"];
					theSqlInsertCommand.Parameters["@llc"].Value = row["低位代码"];
					theSqlInsertCommand.Parameters["@reldate"].Value = row["审核日期"];
					theSqlInsertCommand.Parameters["@mpsok"].Value = row["MPS件"];
					theSqlInsertCommand.Parameters["@edate"].Value = row["截止日期"];
					theSqlInsertCommand.Parameters["@qty"].Value = row["令单余量"];
					theSqlInsertCommand.Parameters["@outqty"].Value = row["毛需求量"];
					theSqlInsertCommand.Parameters["@netqty"].Value = row["净需求量"];
					theSqlInsertCommand.Parameters["@rscdate"].Value = row["重规划日"];
					theSqlInsertCommand.Parameters["@rscqty"].Value = row["重规划量"];
					theSqlInsertCommand.Parameters["@remark"].Value = row["备注"];
					theSqlInsertCommand.Parameters["@tqty"].Value = row["令单原量"];
					theSqlInsertCommand.Parameters["@allcqty"].Value = row["分配数量"];
					theSqlInsertCommand.Parameters["@part2"].Value = row["物料编号2"];
					theSqlInsertCommand.Parameters["@date2"].Value = row["供需日期2"];
					theSqlInsertCommand.Parameters["@type2"].Value = row["令单形态2"];
					theSqlInsertCommand.Parameters["@prevno"].Value = row["前缀编号"];
					theSqlInsertCommand.Parameters["@prevseq"].Value = row["前缀行号"];			
					// Types '6' and '7' are rewritten: the stored row with the same eight-part key
					// is deleted and the calculated row is inserted in its place.
					if (row["令单形态"].Equals("6") || row["令单形态"].Equals("7"))
					{
						theSqlInsertCommand.CommandText="DELETE FROM 计划管理_预测需求 WHERE 物料编号=@part AND  供需日期=@date"
							+" AND  优先级别=@prio AND 令单形态=@type AND  预测单号=@no"
							+" AND  预测行号=@seq AND  审核单号=@relno AND 审核行号=@relseq";
						
						theSqlInsertCommand.ExecuteNonQuery();
						
						theSqlInsertCommand.CommandText = "INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 毛需求量, 净需求量, 重规划日, 重规划量, 备注, 令单原量, 分配数量, 物料编号2, 供需日期2, 令单形态2, 前缀编号, 前缀行号) "
							+"VALUES ( @part, @date, @prio, @type, @no, @seq, @relno, @relseq, @llc, @reldate, @mpsok, @edate, @qty, @outqty, @netqty, @rscdate, @rscqty, @remark, @tqty, @allcqty, @part2, @date2, @type2, @prevno, @prevseq )";

						theSqlInsertCommand.ExecuteNonQuery();
					}
					// Type '9' rows are only inserted, without 毛需求量; rows of any other type are
					// not written.
					if (row["令单形态"].Equals("9"))
					{
						theSqlInsertCommand.CommandText = "INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 净需求量, 重规划日, 重规划量, 备注, 令单原量, 分配数量, 物料编号2, 供需日期2, 令单形态2, 前缀编号, 前缀行号) "
							+"VALUES ( @part, @date, @prio, @type, @no, @seq, @relno, @relseq, @llc, @reldate, @mpsok, @edate, @qty, @netqty, @rscdate, @rscqty, @remark, @tqty, @allcqty, @part2, @date2, @type2, @prevno, @prevseq )";
						theSqlInsertCommand.ExecuteNonQuery();
					}
				}
				// Any failed row rolls back every demand write of this call, and the error goes to
				// JSUtil.Alert instead of to the caller.
				myTrans.Commit();
			}
			catch (Exception ex)
			{
				try
				{
					myTrans.Rollback();
				}
				catch{ 
				}
				JSUtil.Alert(this,ex.ToString());
			}
		}

		///
		///保存供应
		///
		private void SaveSupply()
		{
			// Writes every SupplyTable row inside one transaction that is rolled back as a whole
			// on the first error.
			SqlTransaction myTrans=theSqlConnection.BeginTransaction("savesupply");
			theSqlInsertCommand.Transaction=myTrans;
			theSqlInsertCommand.Parameters.Clear();
			theSqlInsertCommand.CommandType=CommandType.Text;
			theSqlInsertCommand.Parameters.Add("@part", SqlDbType.Char,20);
			theSqlInsertCommand.Parameters.Add("@date",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@prio", SqlDbType.TinyInt, 1);
			theSqlInsertCommand.Parameters.Add("@no",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@seq",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@relno",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@relseq",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@llc",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@reldate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@mpsok",SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@edate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@qty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@outqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@netqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@rscdate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@rscqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@remark", SqlDbType.VarChar,20);
			theSqlInsertCommand.Parameters.Add("@tqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@allcqty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@type",SqlDbType.Char,1);
			try
			{	
				foreach(DataRow row in SupplyTable.Rows)
				{
					theSqlInsertCommand.Parameters["@part"].Value = row["物料编号"];
					theSqlInsertCommand.Parameters["@date"].Value = row["供需日期"];
					theSqlInsertCommand.Parameters["@prio"].Value = row["优先级别"];
					theSqlInsertCommand.Parameters["@type"].Value = row["令单形态"];
					theSqlInsertCommand.Parameters["@no"].Value = row["预测单号"];
					theSqlInsertCommand.Parameters["@seq"].Value = row["行号"];
					theSqlInsertCommand.Parameters["@relno"].Value = row["审核单号"];
					theSqlInsertCommand.Parameters["@relseq"].Value = row["审核行号"];
					theSqlInsertCommand.Parameters["@llc"].Value = row["低位代码"];
					theSqlInsertCommand.Parameters["@reldate"].Value = row["审核日期"];
					theSqlInsertCommand.Parameters["@mpsok"].Value = row["MPS件"];
					theSqlInsertCommand.Parameters["@edate"].Value = row["截止日期"];
					theSqlInsertCommand.Parameters["@qty"].Value = row["令单余量"];
					theSqlInsertCommand.Parameters["@outqty"].Value = row["毛需求量"];
					theSqlInsertCommand.Parameters["@netqty"].Value = row["净需求量"];
					theSqlInsertCommand.Parameters["@rscdate"].Value = row["重规划日"];
					theSqlInsertCommand.Parameters["@rscqty"].Value = row["重规划量"];
					theSqlInsertCommand.Parameters["@remark"].Value = row["备注"];
					theSqlInsertCommand.Parameters["@tqty"].Value = row["令单原量"];
					// @allcqty carries the supply row's 预约数量.
					theSqlInsertCommand.Parameters["@allcqty"].Value = row["预约数量"];
					// Type '4' rows are new supply and are inserted into 计划管理_预测供应.
					if (row["令单形态"].Equals("4"))
					{
						theSqlInsertCommand.CommandText="INSERT INTO 计划管理_预测供应 ( 物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码,审核日期, MPS件, 截止日期, 令单余量, 毛需求量, 净需求量, 重规划日, 重规划量, 备注, 令单原量, 预约数量, 令单形态 ) VALUES ( @part, @date, @prio, @no, @seq, @relno, @relseq, @llc, @reldate, @mpsok, @edate, @qty, @outqty, @netqty, @rscdate, @rscqty, @remark, @tqty, @allcqty, @type )";
						theSqlInsertCommand.ExecuteNonQuery();
					}
					else
					{
						// Every other type updates only 低位代码, the reschedule date and quantity and
						// 预约数量 of the matching keyed row in mps20120.
						theSqlInsertCommand.CommandText = "UPDATE mps20120 SET 低位代码 = @llc , 重规划日 = @rscdate , 重规划量 = @rscqty , 预约数量=@allcqty WHERE 物料编号 = @part AND 供需日期 = @date AND 优先级别 =@prio AND 令单形态 = @type AND 预测单号 = @no AND 行号=@seq AND 审核单号=@relno AND 审核行号=@relseq ";
						
						theSqlInsertCommand.ExecuteNonQuery();
					}
				}
				myTrans.Commit();
			}
			catch (Exception ex)
			{
				try
				{
					myTrans.Rollback();
				}
				catch
				{
				}
				JSUtil.Alert(this,ex.ToString());
			}
		}

		///
		///保存供需关系
		///
		private void SaveRelation()
		{
			// Inserts every RelationTable row into 计划管理_供需子表 under one transaction, rolled back in
			// full on error.
			SqlTransaction myTrans=theSqlConnection.BeginTransaction("savesupply");
			theSqlInsertCommand.Transaction=myTrans;
			theSqlInsertCommand.Parameters.Clear();
			theSqlInsertCommand.CommandType=CommandType.Text;
			theSqlInsertCommand.Parameters.Add("@relno",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@relseq",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@no",SqlDbType.Char,9);
			theSqlInsertCommand.Parameters.Add("@seq",SqlDbType.SmallInt,2);
			theSqlInsertCommand.Parameters.Add("@part",SqlDbType.Char,20);
			theSqlInsertCommand.Parameters.Add("@sdate",SqlDbType.DateTime);
			theSqlInsertCommand.Parameters.Add("@qty",SqlDbType.Decimal,9);
			theSqlInsertCommand.Parameters.Add("@demtype",SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@suptype",SqlDbType.Char,1);
			theSqlInsertCommand.Parameters.Add("@mpsok",SqlDbType.Char,1);
			try
			{	
				foreach(DataRow row in RelationTable.Rows)
				{
					theSqlInsertCommand.Parameters["@relno"].Value = row["审核单号"];
					theSqlInsertCommand.Parameters["@relseq"].Value = row["审核行号"];
					theSqlInsertCommand.Parameters["@no"].Value = row["预测单号"];
					theSqlInsertCommand.Parameters["@seq"].Value = row["行号"];
					theSqlInsertCommand.Parameters["@part"].Value = row["物料编号"];
					theSqlInsertCommand.Parameters["@sdate"].Value = row["完工日期"];
					theSqlInsertCommand.Parameters["@qty"].Value = row["数量"];
					theSqlInsertCommand.Parameters["@demtype"].Value = row["需求类型"];
					theSqlInsertCommand.Parameters["@suptype"].Value = row["供应类型"];
					theSqlInsertCommand.Parameters["@mpsok"].Value = row["MPS件"];
					theSqlInsertCommand.CommandText = "INSERT INTO 计划管理_供需子表( 审核单号, 审核行号, 预测单号, 行号, 物料编号, 完工日期, 数量, 需求类型, 供应类型, MPS件) "
						+"VALUES ( @relno, @relseq, @no, @seq, @part, @sdate, @qty, @demtype, @suptype, @mpsok ) ";
					theSqlInsertCommand.ExecuteNonQuery();
				}
				myTrans.Commit();
			}
			catch (Exception ex)
			{
				try
				{
					myTrans.Rollback();
				}
				catch{ 
				}
				
				JSUtil.Alert(this,ex.ToString());
			}
		}


		///
		///需求及供应数据保存
		///
		private void SaveData()
		{
			// Saves in a fixed order on one open connection; each step handles its own errors, so
			// a failure is alerted and the next step still runs.
			theSqlConnection.Open();

			//保存供应
			SaveSupply();
			// Once supply is saved, supply rows of parts flagged 矩阵父项 = 1 are removed; demand rows
			// of those parts are removed after the demand save below.
			string strCommandText = "DELETE FROM 计划管理_预测供应 FROM 计划管理_预测供应, 物料档案_设计档案 WHERE (计划管理_预测供应.物料编号 = 物料档案_设计档案.物料编号) AND (物料档案_设计档案.矩阵父项 = 1)";
			ExecCommandByText(strCommandText);

			//保存需求
			SaveDemand();
			strCommandText = "DELETE FROM 计划管理_预测需求 FROM 计划管理_预测需求,物料档案_设计档案 WHERE (计划管理_预测需求.物料编号 = 物料档案_设计档案.物料编号) AND (物料档案_设计档案.矩阵父项 = 1)";
			ExecCommandByText(strCommandText);
			
			//保存供需关系
			SaveRelation();

			//令单锚点回写过程
			ExecCommandByStore("[pr_mps20100_mps20100_s]");
			ExecCommandByStore("[pr_mps20100_mps20100_d]");

			//清除供需主表
			strCommandText = "DELETE 计划管理_供需主表 FROM 计划管理_供需主表 INNER JOIN 物料档案_控制档案 ON 计划管理_供需主表.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 = 'MPS')";
			// Clears the supply and demand header rows of MPS-planned parts after the two pegging
			// write-back procedures have run.
			ExecCommandByText(strCommandText);

			//指定到位代码过程
			ExecCommandByStore("[pr_mps20100_mrp20150]");

			//更新排程参数
			strCommandText = string.Format("UPDATE 计划管理_排程参数 SET 上次计划={0} WHERE 关键字='2'",LastMps+1);
			// Both parameter tables store the counter plus one; e.g. LastMps 41 after the run
			// saves 42.
			ExecCommandByText(strCommandText);

			//更新计划参数
			strCommandText = string.Format("UPDATE 计划管理_计划参数 SET 上次计划={0} WHERE 关键字='1'",LastMps+1);
			ExecCommandByText(strCommandText);

			theSqlConnection.Close();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Matches the text the clicked toolbar button gives from ToString, so the case labels
			// must equal that text exactly.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnCalculate":
				{
					// A failed PrepareSpread stops the run before Main and SaveData.
					try
					{
						// PrepareSpread has already rolled back and closed the connection when it
						// throws.
						PrepareSpread();
					}
					catch
					{
						JSUtil.Alert(this, "展开不成功!\n");
						break;
					}
					// Main uses only the in-memory tables; SaveData then opens the connection
					// again to write the results.
					Main();
					SaveData();

					//打印出扇出成功!
					JSUtil.Alert(this, "展开完毕!\n");
					break;
				}
				case "ToolbarButton - btnExit":
				{
					JSUtil.CloseWindow(this);
					break;
				}
				case "ToolbarButton - btnHelp":
				{
					// A help page on disk under the application path is preferred; next comes the
					// database help page, and otherwise message 1400 from ZenberiaDataBase is
					// shown.
					if(File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\PlanManage\MpsCount\countdemand.htm"))
					{	JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/PlanManage/MpsCount/countdemand.htm",250);	}
					else if(DBUtil.IsHelpExists("PlanManage/MpsCount/countdemand.aspx" ))
					{	JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsCount/countdemand.aspx",250);	}
					else
					{	ZenberiaDataBase tempZenberiaDataBase = new ZenberiaDataBase();
						JSUtil.Alert(this, tempZenberiaDataBase.Info(1400));	}
				
					break;
				}
			}
		}
	}//public class
}//namespace
