/*
 * Runs the MRP calculation when the middle frame signals it, and saves the planned orders it
 * produces to 计划管理_计划订单. Start runs the steps in order: it gathers the demands (prepared rows plus
 * approved MPS lines) and loads the bill of materials and item lead times. MrpCount then explodes
 * each demand through the structure into a temporary 计划订单 table, and SaveContent inserts that
 * table in one transaction. All steps share one DataSet, adapter and connection, so each table
 * must be loaded before the relations that use it are built.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MrpManage
{
	public class mrpcount_down : System.Web.UI.Page
	{
		#region SqlDataAdapter 对象的定义
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		#endregion

		#region SqlConnection 对象及 SqlDataAdapter 对象的定义
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		#endregion

		#region  变量声明
		protected System.Collections.ArrayList RootNode = null;
		#endregion
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.RadioButtonList rblPlant;
		protected System.Web.UI.WebControls.RadioButtonList rblAnalyze;
		protected System.Web.UI.WebControls.RadioButtonList rblZero;
		protected System.Web.UI.WebControls.RadioButtonList rblEffectDate;
		protected System.Web.UI.WebControls.RadioButtonList rblRate;
		protected System.Web.UI.WebControls.RadioButtonList rblSafe;
		protected System.Web.UI.WebControls.RadioButtonList rblAvailable;
		protected System.Web.UI.WebControls.RadioButtonList rblDate;
		protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// The flag is removed before calculating, so a reload of this frame does not start a
		/// second run. The reply flag for mrpcount_mid is set whether Start returned 0 or -1.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["mrpcount_mid_Calculate"] != null && Session["mrpcount_mid_Calculate"].Equals("StartDownCalculate"))
			{
				Session.Remove("mrpcount_mid_Calculate");
				Start();
				Session.Add("mrpcount_down_Calculate","StartMidCalculate");
				JSUtil.SubmitForm(this, "top.frames['frame_mid'].mrpcount_mid");
			}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region  自定义方法
		/// <summary>
		/// Each step shows its own alert and returns -1, and the first failure stops the chain, so
		/// nothing is saved unless every earlier step succeeded. MrpCount needs the prepare,
		/// structure and control tables already filled. SaveContent needs the table that BaseTable
		/// loads.
		/// </summary>
		private int Start()
		{
			PrepareSqlOperation();
			if(MrpPrepareTable() == -1)
			{
				return -1;
			}
			if(StructionTable() == -1)
			{
				return -1;
			}
			if(ControlTable() == -1)
			{
				return -1;
			}
			if(MrpCount() == -1)
			{
				return -1;
			}
			if(BaseTable() == -1)
			{
				return -1;
			}
			if(SaveContent() == -1)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// All four commands share the one connection and adapter, so each loader only changes the
		/// select text before Fill. CaseSensitive makes Select filters and relation matches
		/// case-sensitive, so material numbers that differ only in letter case count as different
		/// items.
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theDataSet.CaseSensitive = true;
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		/// <summary>
		/// Loads only schedule lines with 状态 = 2, ordered by demand date.
		/// </summary>
		private int MpsPlanTable()
		{
			theSqlSelectCommand.CommandText = " SELECT 物料编号, 需求日期, MPS计划,计划编号 FROM 计划管理_主生产计划 WHERE (状态 = 2) ORDER BY 需求日期";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_主生产计划");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[计划管理_主生产计划]取数据不成功,请和系统管理员联系" + ex.ToString());
				return -1;
			}
			return 0;
		}

		private int PlanOrderTable()
		{
			theSqlSelectCommand.CommandText = " SELECT 计划编号, 物料编号, 需求日期, 需求数量, 购制, 备注 FROM 计划管理_计划订单 ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_计划订单");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[计划管理_计划订单]取数据不成功,请和系统管理员联系" + ex.ToString());
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Loads the make-or-buy flag 购制 per material, which SaveContent reads through a relation.
		/// </summary>
		private int BaseTable()
		{
			theSqlSelectCommand.CommandText = " SELECT 物料编号, 购制 FROM 物料档案_基本档案";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_基本档案");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[物料档案_基本档案]取数据不成功,请和系统管理员联系" + ex.ToString());
				return -1;
			}
			return 0;
		}

		private void MrpCalculate1(string ID,DateTime tNeedDate)
		{
			DataRow[] dr = theDataSet.Tables["产品结构_结构文件"].Select("父项编号 = '" +  ID + "'");
			DataRow row;
			foreach(DataRow r in dr)
			{
				row = theDataSet.Tables["计划管理_计划订单"].NewRow();
				row["物料编号"] = r["子项编号"];
				row["需求日期"] = tNeedDate.AddDays(2);
			}
		}




		/// <summary>
		/// Builds the full demand list. Because of the inner join, only prepared demands whose 需求来源
		/// matches a forecast are loaded. One row is then added per MPS line, with quantity MPS计划
		/// and remark 'MPS'. These added rows have no 产品配制, so during explosion they pick up only
		/// BOM lines that have no configuration of their own.
		/// </summary>
		private int MrpPrepareTable()
		{
			int i = 0;
			if(MpsPlanTable() == -1)
			{
				return -1;
			}
			theSqlSelectCommand.CommandText = " SELECT 计划管理_MRP准备.准备编号, 计划管理_MRP准备.需求来源,计划管理_MRP准备.物料编号, 计划管理_MRP准备.需求数量,计划管理_MRP准备.需求日期, 计划管理_MRP准备.备注, 计划管理_MRP预测.产品配制  FROM 计划管理_MRP准备 INNER JOIN 计划管理_MRP预测 ON 计划管理_MRP准备.需求来源 = 计划管理_MRP预测.预测编号 ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MRP准备");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[计划管理_MRP准备]取数据不成功,请和系统管理员联系" + ex.ToString());
				return -1;
			}
			DataRow newRow;
			foreach(DataRow r in theDataSet.Tables["计划管理_主生产计划"].Rows)
			{
				newRow = theDataSet.Tables["计划管理_MRP准备"].NewRow();
				newRow["准备编号"] = RandomStr(i);
				newRow["需求来源"] = r["计划编号"];
				newRow["物料编号"] = r["物料编号"];
				newRow["需求数量"] = r["MPS计划"];
				newRow["需求日期"] = r["需求日期"];
				newRow["备注"] = "MPS";
				i++;
				theDataSet.Tables["计划管理_MRP准备"].Rows.Add(newRow);
			}
			theDataSet.Tables["计划管理_主生产计划"].Clear();
			return 0;
		}

		private int StructionTable()
		{
			// Loads BOM lines in status A or T together with the child's lead time. Because of the
			// inner join, a line whose child is missing from 物料档案_控制档案 is never loaded and never
			// exploded.
			theSqlSelectCommand.CommandText = " SELECT 产品结构_结构文件.父项编号, 产品结构_结构文件.子项编号, 产品结构_结构文件.构成数量, 产品结构_结构文件.产品配制, 物料档案_控制档案.MRP提前期  FROM 产品结构_结构文件 INNER JOIN  物料档案_控制档案 ON 产品结构_结构文件.子项编号 = 物料档案_控制档案.物料编号 WHERE (产品结构_结构文件.结构状态 = 'A') OR (产品结构_结构文件.结构状态 = 'T') ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[产品结构_结构文件]取数据不成功,请和系统管理员联系" + ex.ToString());
				return -1;
			}
			return 0;
		}

		private int ControlTable()
		{
			theSqlSelectCommand.CommandText = "SELECT 物料编号, 物料编号 AS 子项编号, MRP提前期 FROM 物料档案_控制档案 ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[物料档案_控制档案]取数据不成功,请和系统管理员联系" + ex.ToString());
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Each demand becomes an order that starts one lead time before its demand date, and
		/// MrpCalculate adds the components needed by that start. Returns -1 if the relations fail
		/// or a demanded item has no control row.
		/// </summary>
		private int MrpCount()
		{
			DataRelation pRls = null;
			DataRelation cRls = null;
			DataRelation Rls = null;
			try
			{
			// pRls gives the BOM lines under a parent item, cRls gives a component's control row,
			// and Rls gives a demanded item's control row. They are built without constraints, so
			// 物料编号 need not be unique.
			pRls = theDataSet.Relations.Add("pRls",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["产品结构_结构文件"].Columns["父项编号"],false);
			cRls = theDataSet.Relations.Add("cRls",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"],false);
			Rls = theDataSet.Relations.Add("Rls",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["计划管理_MRP准备"].Columns["物料编号"],false);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"建立关系无效,请和系统管理员联系\n" + ex.ToString());
				return -1;
			}
			DataTable tempTable = new DataTable("计划订单");
			tempTable.Columns.Add("物料编号",Type.GetType("System.String"));
			tempTable.Columns.Add("开工日期",Type.GetType("System.DateTime"));
			tempTable.Columns.Add("完工日期",Type.GetType("System.DateTime"));
			tempTable.Columns.Add("需求数量",Type.GetType("System.Decimal"));
			theDataSet.Tables.Add(tempTable);
			decimal dNeedCount;
			string strConfect;
			double dLT;
			DateTime tNeedDate;
			foreach(DataRow r in theDataSet.Tables["计划管理_MRP准备"].Rows)
			{
				dNeedCount = System.Convert.ToDecimal(r["需求数量"]);
				strConfect = r["产品配制"].ToString();
				dLT = 0;
				try
				{
					// If the item has no control row, GetParentRow returns null and indexing it
					// throws, which stops the run here.
					dLT = System.Convert.ToDouble(r.GetParentRow(Rls)["MRP提前期"]);
				}
				catch
				{
					JSUtil.Alert(this,r["物料编号"].ToString() + "\n不在[物料档案_控制档案]中,程序中断");
					return -1;
				}
				tNeedDate = System.Convert.ToDateTime(r["需求日期"]);
				// Example: a demand of 10 on day 20 with a 3-day lead time gives an order for 10
				// from day 17 to day 20.
				tempTable.Rows.Add(new object[] {r["物料编号"].ToString(),tNeedDate.AddDays(-dLT),tNeedDate,dNeedCount});
				if(r.GetParentRow(Rls) == null)
				{
					JSUtil.Alert(this,"数据不一致,请和系统管理员联系\n[物料档案_控制档案]不存在行\n" + r["物料编号"].ToString());
					return -1;
				}
				// Components must be ready when this order starts, so they are dated from the
				// start date.
				MrpCalculate(r.GetParentRow(Rls),strConfect,dNeedCount,tNeedDate.AddDays(-dLT),tempTable,pRls,cRls);
			}
			theDataSet.Tables["物料档案_控制档案"].Clear();
			theDataSet.Tables["产品结构_结构文件"].Clear();
			theDataSet.Tables["计划管理_MRP准备"].Clear();
			return 0;
		}

		/// <summary>
		/// For each BOM line under Row's item whose configuration passes BlurCompare, this adds an
		/// order and recurses into that component, expanding the tree depth-first. A null Row ends
		/// the recursion. Continuing the example: a component needed twice per parent, with a 5-day
		/// lead time, under the order for 10 starting day 17, gets an order for 20 from day 12 to
		/// day 17.
		/// </summary>
		private void MrpCalculate(DataRow Row,string strConfect,decimal dNeedCount,DateTime tNeedDate,DataTable Table,DataRelation pRls,DataRelation cRls)
		{
			if(Row != null)
			{
				DataRow newrow;
				foreach(DataRow r in Row.GetChildRows(pRls))
				{
					if(BlurCompare(strConfect,r["产品配制"].ToString()))
					{
						newrow = Table.NewRow();
						newrow["物料编号"] = r["子项编号"];
						newrow["开工日期"]=tNeedDate.AddDays(-System.Convert.ToDouble(r["MRP提前期"]));
						newrow["完工日期"]=tNeedDate;
						newrow["需求数量"]=dNeedCount*System.Convert.ToDecimal(r["构成数量"]);
						Table.Rows.Add(newrow);
						// A component without a control row is only reported. Its order is kept,
						// and the recursive call receives null and adds nothing below it.
						if(r.GetParentRow(cRls) == null)
						{
							JSUtil.Alert(this,"数据不一致,请和系统管理员联系\n[物料档案_控制档案]不存在行\n" + newrow["物料编号"].ToString());
						}
						// The product's configuration string is used to filter the next level
						// down.
						MrpCalculate(r.GetParentRow(cRls),strConfect,System.Convert.ToDecimal(newrow["需求数量"]),System.Convert.ToDateTime(newrow["开工日期"]),Table,pRls,cRls);
					}
				}
			}
		}

		/// <summary>
		/// Inserts every 计划订单 row in one transaction. Either all rows are committed and 0 is
		/// returned, or the first failure rolls everything back, shows the exception text and
		/// returns -1.
		/// </summary>
		private int SaveContent()
		{

			bool bSuccess = true;
			decimal CalculateCount = 0;
			int i = 0;
			string strID = "";
			string strBeginDate = "";
			string strEndDate = "";
			string strRebuild = "";
			string strException = "";
			string strFinishDate = "";
			DataRelation boRls = null;
			try
			{
				// If this relation cannot be created, the save is abandoned before the connection
				// is opened.
				boRls = theDataSet.Relations.Add("Rlsbo",theDataSet.Tables["物料档案_基本档案"].Columns["物料编号"],theDataSet.Tables["计划订单"].Columns["物料编号"],false);
			}
			catch
			{
				JSUtil.Alert(this,"数据不一致,请和系统管理员联系\n");
				return -1;
			}
			theSqlConnection.Open();
			SqlTransaction Transaction = theSqlConnection.BeginTransaction();
			theSqlInsertCommand.Transaction = Transaction;
			try
			{
				foreach(DataRow r in theDataSet.Tables["计划订单"].Rows)
				{
					strID = r["物料编号"].ToString().Trim();
					strBeginDate = r["开工日期"].ToString().Trim();
					strFinishDate = r["完工日期"].ToString().Trim();
					// An order whose item has no basic record gets null here, and the resulting
					// exception rolls back the whole save.
					strRebuild =  r.GetParentRow(boRls)["购制"].ToString();
					CalculateCount = System.Convert.ToDecimal(r["需求数量"]);
					theSqlInsertCommand.CommandText = " INSERT INTO 计划管理_计划订单(计划编号, 物料编号, 开工日期, 完工日期,需求数量, 购制, 备注) VALUES (@PlanID,@MaterialID,@BeginDate,@FinishDate,@NeedCount,@Rebuild,'MRP')";
					theSqlInsertCommand.Parameters.Clear();
					theSqlInsertCommand.Parameters.Add(new SqlParameter("@PlanID",RandomStr(i)));
					theSqlInsertCommand.Parameters.Add(new SqlParameter("@MaterialID",strID));
					// The dates are sent as the text DataRow.ToString made from the DateTime
					// values, so SQL Server must convert them back from the current culture's
					// format.
					theSqlInsertCommand.Parameters.Add(new SqlParameter("@BeginDate",strBeginDate));
					theSqlInsertCommand.Parameters.Add(new SqlParameter("@FinishDate",strFinishDate));
					theSqlInsertCommand.Parameters.Add(new SqlParameter("@NeedCount",CalculateCount));
					theSqlInsertCommand.Parameters.Add(new SqlParameter("@Rebuild",strRebuild));
					i ++;
					theSqlInsertCommand.ExecuteNonQuery();
				}
			}
			catch(Exception e)
			{
				strException = e.ToString();
				bSuccess = false;
				Transaction.Rollback();
				theSqlConnection.Close();
			}
			if(bSuccess)
			{
				Transaction.Commit();
				theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_计划订单]导入数据成功\n");
				return 0;
			}
			JSUtil.Alert(this,"[计划管理_计划订单]导入数据不成功 \n" + strException);
			return -1;
		}

		/// <summary>
		/// Builds an id from the digits of two random doubles. It inserts an upper-case letter at i
		/// % 17, appends the current millisecond plus i, pads with a lower-case letter and inserts
		/// another upper-case letter at i % 20. The result is then cut to 20 characters.
		/// </summary>
		private string RandomStr(int i)
		{
			Random r = new Random();
			string rs = r.NextDouble().ToString().Substring(2,7) + r.NextDouble().ToString().Substring(2,10);
			rs = rs.Insert(i % 17,((char)r.Next(65,90)).ToString());
			rs = rs + Convert.ToString(DateTime.Now.Millisecond + i);
			return rs.PadRight(20,(char)r.Next(97,122)).Insert(i % 20,((char)r.Next(65,90)).ToString()).Substring(0,20);
		}

		/// <summary>
		/// True when every comma-separated option of the product configuration strSource, trimmed,
		/// appears among the options of the BOM line's strObject. An empty strObject matches
		/// anything, while an empty strSource matches only that case. Example: 'red, large' against
		/// 'large,red,steel' is true; 'red,blue' against 'red' is false.
		/// </summary>
		private bool BlurCompare(string strSource,string strObject)
		{
			if(strObject.Trim() == "")
			{
				return true;
			}
			if(strSource.Trim() == "")
			{
				return false;
			}
			string[] strTemp1 = strSource.Split(',');
			string[] strTemp2 = strObject.Split(',');
			ArrayList al = new ArrayList();
			foreach(string s in strTemp2)
			{
				al.Add(s.Trim());
			}
			foreach(string s in strTemp1)
			{
				if(!al.Contains(s.Trim()))
				{
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
