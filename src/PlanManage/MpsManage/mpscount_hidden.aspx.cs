/*
 * Recalculates a master production schedule for each item whose control row has 计划方法 = 'MPS', but
 * only on a postback that carries Session["Event"] equal to "Culculate". Page_Load first reads the
 * horizon length in weeks. StartCalculate then loads the control, forecast, order, shop task,
 * quantity and structure tables into theDataSet through one shared adapter. For each item it
 * builds a weekly work table, fills in gross requirement, rolls projected availability forward,
 * plans MPS quantities, computes promise amounts and writes the weeks with a nonzero plan back to
 * 计划管理_主生产计划, stopping at the first item step that fails. Every weekly bucket starts at the Sunday
 * of the current week, and each step reads columns that the step before it wrote.
 */
namespace brametra.PlanManage.MpsManage

{
	using System;
	using System.Data;
	using System.Data.SqlClient;

	/// <summary>
	/// Every method shares one connection, one adapter and one DataSet, and tables pass between
	/// methods only by their names in theDataSet, so those names are the contract between loaders
	/// and calculators.
	/// </summary>
	public class mpscount_hidden : System.Web.UI.Page {

		#region Controls

		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// PrepareSqlOperation wires the four commands to the connection and the adapter once; the
		/// loaders then only change theSqlSelectCommand.CommandText before each Fill.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds the loaded source tables and the per-item work tables 计算表, 毛需求量表 and 计划管理_主生产计划.
		/// Each work table is removed before the next item, because adding a table whose name
		/// already exists throws.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		/// <summary>
		/// A field rather than a local so that SaveContent's finally block can close a reader left
		/// open by an early exit.
		/// </summary>
		protected System.Data.SqlClient.SqlDataReader dreader=null;
		#endregion
		/// <summary>
		/// Number of weekly buckets in the horizon. VistaCyc sets it on every load, and it sizes
		/// the tables built by MainCalculateTable and GrossTable.
		/// </summary>
		protected int iCyc;

        private void Page_Load(object sender, System.EventArgs e)
        {		
			//初始化	
			PrepareSqlOperation();
			//调出算法周次
			iCyc=VistaCyc();			

			// On a first load, or without the flag, the page only prepares its SQL objects and
			// reads the horizon.
			if(IsPostBack && Session["Event"]!= null && Session["Event"].Equals("Culculate"))
			{
				// The flag is removed before calculating, so a later postback does not pass this
				// check unless Session["Event"] is set again.
				Session.Remove("Event");
				if (StartCalculate()== -1)
				{
					brametra.JSUtil.Alert(this,"重计算不成功");	
					// Session.Add replaces any earlier "Finished" value. The failing step has
					// already shown its own alert, so this one only reports the overall result.
					Session.Add("Finished","No");	
					brametra.JSUtil.SubmitForm(this,"parent.frames[\"frame_disp\"].mpscount_display");
					return;
				}
				// Success also records "Finished" and submits the mpscount_display form in the
				// parent's frame_disp frame.
				brametra.JSUtil.Alert(this,"重计算成功！");	
				Session.Add("Finished","Yes");	
				brametra.JSUtil.SubmitForm(this,"parent.frames[\"frame_disp\"].mpscount_display");
			}

			return ;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
	
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region PrepareSqlOperation
		/// <summary>
		/// Points all four commands at the same connection without opening it, so each Fill opens
		/// and closes the connection itself. SaveContent is the one place that opens it explicitly.
		/// </summary>
		private void PrepareSqlOperation()
		{
			//Set Connection
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];							
			// Makes string matching in Select filters and key lookups case-sensitive for the
			// tables in this set.
			theDataSet.CaseSensitive =true; 
			//Set SqlCommand Connection	
			theSqlSelectCommand.Connection = this.theSqlConnection;
			theSqlInsertCommand.Connection = this.theSqlConnection;
			theSqlDeleteCommand.Connection = this.theSqlConnection;
			theSqlUpdateCommand.Connection = this.theSqlConnection;
			//Set SqlAdapter Command
			theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;
		}
		#endregion

		#region VistaCyc
		private int VistaCyc()
		{
			//参数编号  233
			theSqlSelectCommand.CommandText = " select 参数编号,设置值,缺省值 from 系统数据_参数规则 where 参数编号= 233 ";								
			try
			{
				// The primary key on 参数编号 is required by Rows.Contains below, which throws on a
				// table without a key.
				theSqlDataAdapter.Fill(theDataSet,"系统数据_参数规则");
				DataColumn[] keys = new DataColumn[1] ;
				keys[0] = theDataSet.Tables["系统数据_参数规则"].Columns["参数编号"];
				theDataSet.Tables["系统数据_参数规则"].PrimaryKey = keys;
			}
			catch(Exception ex)
			{
				// This loader throws instead of alerting, so a failure here ends the request
				// before any calculation starts.
				throw new Exception("[系统数据_参数规则]取数据不成功，请和管理员联系。"+ex.ToString());
			}
			// The value falls back in stages: 设置值 is used if it parses, then 缺省值, then 52. For
			// example, an empty 设置值 with 缺省值 "26" gives 26 weeks.
			int iCyc =52;
			if (theDataSet.Tables["系统数据_参数规则"].Rows.Contains("233"))
			{
				try
				{	
					iCyc = int.Parse(theDataSet.Tables["系统数据_参数规则"].Rows[0]["设置值"].ToString());
				}
				catch
				{
					try
					{
						iCyc = int.Parse(theDataSet.Tables["系统数据_参数规则"].Rows[0]["缺省值"].ToString());
					}
					catch
					{
						iCyc = 52;
					}
				}
			}
			else
			{
				iCyc = 52;
			}
			return iCyc;
		}
		#endregion

		#region MainCalculateTable
		/// <summary>
		/// Builds the per-item 计算表. Row 0 is an opening row that carries on-hand stock in 预计可用量.
		/// Rows 1..iCyc are weekly buckets with forecast, orders and scheduled receipts filled in
		/// and the derived columns zeroed for later steps.
		/// </summary>
		private int MainCalculateTable(DataRow RowID)
		{
			decimal dLib= new decimal(0);			
			string mudFilter= "物料编号 = "+ "'"+RowID["物料编号"].ToString().Trim()+"'";
			try
			{
				// A DBNull on-hand value makes Convert throw InvalidCastException. If the item has
				// no quantity row, indexing [0] throws IndexOutOfRangeException, which is reported too.
				dLib = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Select(mudFilter)[0]["现有数量"]);
			}
			catch(System.InvalidCastException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[现有数量]为空,是例外.请和系统.管理员联系.");
				return -1;
			}
			catch(System.IndexOutOfRangeException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[物料档案_数量档案]无记录,是例外.请和系统管理员联系.");
				return -1;
			}
			//DataTable
			DataTable myTa = new DataTable("计算表");
			myTa.Columns.Add("时格",System.Type.GetType("System.Int32"));
			myTa.Columns.Add("星期天时间",System.Type.GetType("System.DateTime"));
			myTa.Columns.Add("预测量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("订单量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("毛需求量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("计划接收量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("预计可用量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("MPS计划",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("可承若量",System.Type.GetType("System.Decimal"));
			// Added to theDataSet by name so that dGross, dAvailable, dMps, dPromise and
			// SaveContent can reach it. StartCalculate removes it after each item.
			theDataSet.Tables.Add(myTa);
			// Only 预计可用量 in row 0 is read later, as the balance that week 1 starts from; its null
			// date and zeros are never used.
			myTa.Rows.Add(new object[]{0,System.DBNull.Value,0,0,0,0,dLib,0,0});
			// With iCyc 52 the table ends with 53 rows. Row i+1 covers SundayOfWeek()+7i through
			// the Saturday after it, the same week that the dForecast, dOrder and dAccept helpers
			// use for index i.
			for(int i=0;i< iCyc;i++)
			{
				DataRow newRow = myTa.NewRow();
				newRow["时格"] = i+1;
				newRow["星期天时间"] = SundayOfWeek().AddDays(i*7)  ;
				newRow["预测量"] = dForecast(RowID,i) ;
				newRow["订单量"] = dOrder(RowID,i);
				newRow["毛需求量"] = 0 ;
				newRow["计划接收量"] = dAccept(RowID,i);
				newRow["预计可用量"] = 0 ;
				newRow["MPS计划"] = 0 ;
				newRow["可承若量"] = 0 ;
				myTa.Rows.Add(newRow);
			}
			return 0;
		}
		#endregion
		
		#region dMps
		/// <summary>
		/// For each week whose projected availability is negative, plans a quantity equal to gross
		/// requirement minus the previous week's availability minus scheduled receipts, plus safety
		/// stock when it is enabled. The quantity is then adjusted by the lot rules, and the
		/// balances are recomputed.
		/// </summary>
		private int dMps(DataRow RowID)
		{
			int ropCyc =theDataSet.Tables["计算表"].Rows.Count;
			string mudFilter= "物料编号 = "+ "'"+RowID["物料编号"].ToString().Trim()+"'";
			decimal dAvai = new decimal(0);
			decimal dgre = new decimal(0);
			decimal dsrc =  new decimal(0);
			decimal dact =  new decimal(0);
			decimal dmps = new decimal(0);

			double dmaxp = 0;
			double dminp =0;
			double dbasep =0;

			try
			{
				// The results are discarded, so this only checks for null. Convert.ToInt32 on
				// DBNull throws InvalidCastException, which is the case reported.
				System.Convert.ToInt32(RowID["需求时界"]);
				System.Convert.ToInt32(RowID["计划时界"]);
			}
			catch(System.InvalidCastException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString().Trim()+"[需求时界],[计划时界]为空,是例外.请和系统管理员联系.");
				return -1;
			}
			
			
			// Safety stock counts only when the flag's text is "true" in any letter case;
			// otherwise dsrc stays 0.
			bool bIncPs=RowID["考虑安全库存"].ToString().ToLower().Equals("true");	
			if (bIncPs)
			{
				try
				{
					// The quantity row is known to exist, because MainCalculateTable already
					// returned -1 for an item without one.
					dsrc = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Select(mudFilter)[0]["安全库存"]);
				}
				catch(System.InvalidCastException)
				{
					brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[安全库存]为空,是例外.请和系统管理员联系.");
					return -1;
				}
			}
		
			

			dmaxp = 10000;
			dminp =1 ;
			dbasep =1 ;
			
			try
			{
				dmaxp = System.Convert.ToDouble(RowID["最大订货量"]);
				dminp =System.Convert.ToDouble(RowID["最小订货量"]);
				dbasep =System.Convert.ToDouble(RowID["订货基数"]);
			}
			catch(System.InvalidCastException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[最大订货量],[最小订货量], [订货基数] 有空值,是例外.请和系统管理员联系.");
				return -1;
			}

			// Weeks are visited in order, and each new plan is pushed into every later balance, so
			// a week that an earlier plan has lifted to zero or above is skipped.
			for(int i=1;i<ropCyc;i++)
			{
				dAvai = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["预计可用量"]);
				//负可用量
				if(dAvai < 0) 
				{
					dgre = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["毛需求量"]);
					dact= System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i-1]["预计可用量"]);
					dmps = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["计划接收量"]);
					// Example: gross 120, previous availability 30, receipts 0 and safety stock 10
					// give 100. With a minimum of 50 and a base of 40, this rounds up to
					// Ceiling(2.5)*40 = 120, which is then capped by the maximum.
					double dPlan=System.Convert.ToDouble(dgre-dact-dmps+ dsrc);
					//最小订货量
					if( dPlan< dminp)
					{
						dPlan=dminp;
					}
					//订货基数
					if( dbasep != 0)
					{
						// A base of 0 skips rounding and so avoids a division by zero.
						dPlan=Math.Ceiling(dPlan/dbasep)*dbasep;
					}
					//最大订货量
					if( dPlan> dmaxp)
					{
						// The cap is applied after rounding, so a maximum that is not a multiple
						// of the base leaves an unrounded quantity.
						dPlan=dmaxp;
					}
					theDataSet.Tables["计算表"].Rows[i]["MPS计划"] = dPlan;				
					// Recomputing right after each plan carries the new supply into later weeks
					// before the loop reads their balances.
					dAvailable();	
				}
				
			}
			return 0;
		}
		#endregion
		
		#region StartCalculate
		/// <summary>
		/// Loads the shared tables in a fixed order and then processes items one by one. The first
		/// step to return -1 aborts the run, but items already saved by SaveContent stay committed.
		/// </summary>
		private int StartCalculate()
		{
			if(ControlTable()==-1)
				return -1;

			if(MpsForeTable()==-1)
				return -1;

			if(OrderTable()==-1)
				return -1;

			if(PlantTable()==-1)
				return -1;

			if(NumberTable()==-1)
				return -1;

			if(StructTable()==-1)
				return -1;

			// Must run after both PlantTable and StructTable, because it relates their rows; its
			// output feeds dOrder. It adds its table before building the relation, so dOrder still
			// finds the table, possibly empty, even if the relation fails.
			PlantStructTable();

			// Items follow ControlTable's ORDER BY 物料编号.
			foreach(DataRow ddrow in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				if(MainCalculateTable(ddrow)==-1)
					return -1;
				// The order here is required. dGross copies GrossTable's result, dAvailable needs
				// gross values, dMps needs balances, and dPromise reads the final balances and
				// plans.
				if(GrossTable(ddrow)==-1)
					return -1;
				dGross();

				dAvailable();						
				if(dMps(ddrow)==-1)	
					return -1;		
				dPromise();	

				// The label and grid are rebound for each item, so after the loop they show the
				// last item that was processed.
				Label1.Text =ddrow["物料编号"].ToString();

				DataGrid1.DataSource = theDataSet.Tables["计算表"];
				DataGrid1.DataBind();
				if(SaveContent(ddrow) ==-1)
					return -1;
				// Frees the 计算表 name so MainCalculateTable can add a fresh table for the next
				// item.
				theDataSet.Tables.Remove("计算表");
			}
			return 0;
		}
		#endregion	

		#region dPromise
		/// <summary>
		/// Sets each week's 可承若量 to projected availability plus MPS plan minus orders. For example,
		/// availability 40, plan 120 and orders 70 give 90. Row 0 keeps 0.
		/// </summary>
		private void dPromise()
		{
			int ropCyc = theDataSet.Tables["计算表"].Rows.Count;
			decimal dPlan = new decimal(0);
			decimal dOrder = new decimal(0);
			decimal dRese= new decimal(0);

			for(int i=1;i< ropCyc;i++)
			{
				dRese = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["预计可用量"]);		
				dPlan = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["MPS计划"]);
				dOrder = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["订单量"]);
				theDataSet.Tables["计算表"].Rows[i]["可承若量"] = dRese +dPlan -dOrder;
			}
		}
		#endregion

		#region dAvailable
		/// <summary>
		/// Rolls the balance forward from row 0: week i gets the previous week's 预计可用量 plus MPS
		/// plan plus receipts minus gross. For example, on-hand 50, gross 80, no receipts and no
		/// plan give -30, which dMps treats as a shortage. Each call recomputes every week from row
		/// 0, so repeated calls stay consistent.
		/// </summary>
		private void dAvailable()
		{
			int ropCyc = theDataSet.Tables["计算表"].Rows.Count;
			decimal dPre = new decimal(0);
			decimal dMps = new decimal(0);
			decimal dRec= new decimal(0);
			decimal dGross = new decimal(0);
			
			for(int i=1;i< ropCyc;i++)
			{
				dPre = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i-1]["预计可用量"]);
				dMps = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["MPS计划"]);
				dRec = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["计划接收量"]);
				dGross = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["毛需求量"]);
				theDataSet.Tables["计算表"].Rows[i]["预计可用量"] = dPre + dMps - dGross + dRec;
			}			
		}
		#endregion

		#region ControlTable
		/// <summary>
		/// Loads the control rows of MPS items. The columns selected here are the ones the other
		/// methods read through RowID.
		/// </summary>
		private int ControlTable()
		{
			//物料档案_控制档案
			theSqlSelectCommand.CommandText = "SELECT 物料编号, 计划方法, 批量原则, 最小订货量, 最大订货量, 订货基数, 需求时界, 计划时界, 消耗算法, 超过时界算法, 考虑安全库存, 固定周期, MRP提前期 ,车间订单消耗   FROM 物料档案_控制档案 WHERE (计划方法 = 'MPS') ORDER BY 物料编号";							
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch
			{
				brametra.JSUtil.Alert(this,"[物料档案_控制档案]取数据不成功，请和管理员联系。");
				return -1;
			}
			return 0;
		}
		#endregion

		#region GrossTable
		/// <summary>
		/// Builds 毛需求量表 with one row per week, split into orders covered by forecast (包含订单), orders
		/// beyond forecast (未含订单) and forecast left unconsumed (未消耗量). Inside the demand fence,
		/// gross is orders only; after that it starts as the larger of the two and is then adjusted
		/// by the consumption method. dGross's row-by-row copy relies on dislyc &lt;= dplyc &lt;=
		/// iCyc, which makes the table iCyc+1 rows long.
		/// </summary>
		private int GrossTable(DataRow RowID)
		{			
			int dislyc=0;
			int dplyc =0;
			try
			{								
				dislyc = System.Convert.ToInt32(RowID["需求时界"]);
				dplyc =System.Convert.ToInt32(RowID["计划时界"]);
			}
			catch(System.InvalidCastException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString().Trim()+"[需求时界],[计划时界]为空,是例外.请和系统管理员联系.");
				return -1;
			}
			
			//毛需求量表
			DataTable myT = new DataTable("毛需求量表");
			myT.Columns.Add("周次",System.Type.GetType("System.Int32"));
			myT.Columns.Add("包含订单",System.Type.GetType("System.Decimal"));
			myT.Columns.Add("未含订单",System.Type.GetType("System.Decimal"));
			myT.Columns.Add("未消耗量",System.Type.GetType("System.Decimal"));
			myT.Columns.Add("毛需求量",System.Type.GetType("System.Decimal"));
			theDataSet.Tables.Add(myT);
			// A placeholder row, so that row index equals week number for DoMax, DoReverse,
			// DoResearch and dGross. The helpers take i-1 because they count weeks from 0.
			myT.Rows.Add(new object[]{0,0,0,0,0});
			decimal dQurey;
			decimal dOrd;
			//需求时界
			for(int i=1;i<=dislyc;i++)
			{	
				// Weeks inside the demand fence leave the split columns at 0, so the consumption
				// passes never touch them.
				DataRow newRow = myT.NewRow();
				newRow["周次"] = i;
				newRow["包含订单"] = 0;
				newRow["未含订单"] = 0;
				newRow["未消耗量"] = 0;
				newRow["毛需求量"] = dOrder(RowID,i-1);	
				myT.Rows.Add(newRow);
			}
			dQurey = new decimal(0);
			dOrd = new decimal(0);
			//需求时界 与计划时界间
			for(int i=dislyc+1;i<=dplyc ;i++)
			{
				// Example: forecast 100 and orders 130 give 包含订单 100, 未含订单 30, 未消耗量 0 and gross
				// 130. Forecast 100 and orders 60 give 包含订单 60, 未消耗量 40 and gross 100.
				DataRow tmpRow = myT.NewRow();
				dQurey = dForecast(RowID,i-1);
				dOrd = dOrder(RowID,i-1);
				if(dOrd>=dQurey)
				{
					tmpRow["周次"] = i;
					tmpRow["包含订单"] = dQurey ;
					tmpRow["未含订单"] = dOrd-dQurey ;
					tmpRow["未消耗量"] = 0 ;
					tmpRow["毛需求量"] = dOrd ;
					myT.Rows.Add(tmpRow);
				}
				else
				{
					tmpRow["周次"] = i;
					tmpRow["包含订单"] = dOrd;
					tmpRow["未含订单"] = 0 ;
					tmpRow["未消耗量"] = dQurey - dOrd;
					tmpRow["毛需求量"] = dQurey ;
					myT.Rows.Add(tmpRow);
				}				
			}
			//毛需求量 消耗算法
			string oro=RowID["消耗算法"].ToString().Trim();
			// Any value other than the three listed strings, including an empty one, fails the
			// item.
			switch(oro)
			{
				case "取最大值":
					DoMax(myT,RowID,dislyc,dplyc);
					break;
				case "反推法":
					DoReverse(myT,dislyc,dplyc);
					break;
				case "反推前查":
					DoReverse(myT,dislyc,dplyc);
					DoResearch(myT,dislyc,dplyc);
					break;
				default:
					brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[消耗算法]不属于[取最大值],[反推法]和[反推前查],有例外.请和系统管理员联系.");
					return -1;
			}	
			//超过计划时界
			for(int i=dplyc+1;i<=iCyc;i++)
			{
				// Weeks past the planning fence are added after the first consumption pass, so
				// that pass sees only weeks up to dplyc.
				DataRow tmpRow = myT.NewRow();
				dQurey = dForecast(RowID,i-1);
				dOrd = dOrder(RowID,i-1);
				if(dOrd>=dQurey)
				{
					tmpRow["周次"] = i;
					tmpRow["包含订单"] = dQurey ;
					tmpRow["未含订单"] = dOrd-dQurey ;
					tmpRow["未消耗量"] = 0 ;
					tmpRow["毛需求量"] = dOrd ;
					myT.Rows.Add(tmpRow);
				}
				else
				{
					tmpRow["周次"] = i;
					tmpRow["包含订单"] = dOrd;
					tmpRow["未含订单"] = 0 ;
					tmpRow["未消耗量"] = dQurey - dOrd;
					tmpRow["毛需求量"] = dQurey ;
					myT.Rows.Add(tmpRow);
				}
			}
			//毛需求量 超过时界
			string spcri = RowID["超过时界算法"].ToString().Trim();
			// 取预测值 replaces gross past the planning fence with forecast alone. 与消耗算法相同 reruns the
			// same consumption method over weeks dplyc+1..iCyc.
			switch(spcri)
			{
				case "取预测值":
					for(int i=dplyc+1;i<=iCyc;i++)
					{
						myT.Rows[i]["毛需求量"] = dForecast(RowID,i-1);			
					}
					break;
				case "与消耗算法相同":
					switch(oro)
					{
						case "取最大值":
							DoMax(myT,RowID,dplyc,iCyc);
							break;
						case "反推法":
							DoReverse(myT,dplyc,iCyc);
							break;
						case "反推前查":
							DoReverse(myT,dplyc,iCyc);
							DoResearch(myT,dplyc,iCyc);
							break;
						default:
							brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[消耗算法]不属于[取最大值],[反推法]和[反推前查],有例外.请和系统管理员联系.");
							return -1;
					}	
					break;
				default:
					brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[超过时界算法]不属于[取预测值],[与消耗算法相同]有例外.请和系统管理员联系.");
					return -1;
			}
			return 0;
		}
		#endregion
		
		#region dGross
		/// <summary>
		/// Copies gross by row index, relying on both tables having a placeholder row 0 and one row
		/// per week. It then drops 毛需求量表 so GrossTable can add it again for the next item.
		/// </summary>
		private void dGross()
		{			
			int ropCyc = theDataSet.Tables["计算表"].Rows.Count;
			for(int i=1 ;i< ropCyc ;i++ )
			{
				theDataSet.Tables["计算表"].Rows[i]["毛需求量"] = theDataSet.Tables["毛需求量表"].Rows[i]["毛需求量"];
			}
			theDataSet.Tables.Remove("毛需求量表");
		}
		#endregion	

		#region dAccept
		/// <summary>
		/// Sums 计划生产数量 of the item's loaded shop tasks whose 计划完工日期 falls in week Num, from Sunday
		/// through Saturday inclusive; the sum is 0 when none match.
		/// </summary>
		private decimal dAccept(DataRow RowID, int Num)	
		{
			decimal dAc = new decimal(0);			

			string tmpls="计划完工日期 >= #"+SundayOfWeek().AddDays(Num*7).ToShortDateString()+"# and 计划完工日期 <= #"+ SaturdayOfWeek().AddDays(Num*7).ToShortDateString()+ "# and 物料编号 = '"+  RowID["物料编号"].ToString().Trim()+"'";
			DataRow[] dmx= theDataSet.Tables["生产控制_车间任务"].Select(tmpls);
			foreach(DataRow ds in dmx)
			{
				dAc = dAc + System.Convert.ToDecimal(ds["计划生产数量"]);			
			}
			return dAc;
		}
		#endregion

		#region DoMax
		/// <summary>
		/// For weeks iDTF+1..iPTF, sets gross to the larger of orders and forecast, re-reading both
		/// from the loaded tables rather than from the row's split columns.
		/// </summary>
		private void DoMax(DataTable myTa,DataRow RowID,int iDTF,int iPTF)
		{
			decimal dFore = new decimal(0);
			decimal dOrd = new decimal(0);
			for(int i=iDTF+1;i<=iPTF;i++)
			{
				dFore= dForecast(RowID,i-1);
				dOrd= dOrder(RowID,i-1);
				if(dOrd>=dFore)
				{
					myTa.Rows[i]["毛需求量"] = dOrd ;
				}
				else
				{
					myTa.Rows[i]["毛需求量"] = dFore;
				}
			}					
		}
		#endregion

		#region DoReverse
		/// <summary>
		/// Backward consumption: a week's orders beyond forecast consume unconsumed forecast of
		/// earlier weeks in the window. The consumed amount moves into those weeks' 包含订单 and is
		/// taken off this week's gross and 未含订单. The loop's row index is i-1, so the rows covered
		/// are iDTF..iPTF.
		/// </summary>
		private void DoReverse(DataTable myTa, int iDTF,int iPTF)
		{
			decimal dRun = new decimal(0);
			decimal dRest = new decimal(0);
			for(int i=iDTF+1;i<=iPTF+1;i++)
			{
				dRun = System.Convert.ToDecimal(myTa.Rows[i-1]["未含订单"]);
				//是否有剩余订单
				if(dRun != 0)
				{
					DataRow[] dRo = myTa.Select("未消耗量 <> 0 and 周次 >= "+System.Convert.ToString(iDTF+1)+" and 周次 < "+i.ToString());
					foreach(DataRow ddrow in dRo)
					{
						dRest = System.Convert.ToDecimal(ddrow["未消耗量"]);
						// Example: week 5 has 未消耗量 40 and week 6 has 未含订单 30. Week 5 ends with
						// 未消耗量 10 and 包含订单 raised by 30, and week 6's gross drops by 30.
						if(dRun >= dRest)	
						{
							ddrow["包含订单"] = System.Convert.ToDecimal(ddrow["包含订单"])+ dRest;
							ddrow["未消耗量"] = 0;
							myTa.Rows[i-1]["未含订单"] = System.Convert.ToDecimal(myTa.Rows[i-1]["未含订单"])- dRest;
							myTa.Rows[i-1]["毛需求量"] = System.Convert.ToDecimal(myTa.Rows[i-1]["毛需求量"])- dRest;	
							dRun = dRun - dRest;							
						}
						else
						{
							ddrow["未消耗量"] = System.Convert.ToDecimal(ddrow["未消耗量"])-dRun;
							ddrow["包含订单"] = System.Convert.ToDecimal(ddrow["包含订单"])+ dRun;
							myTa.Rows[i-1]["毛需求量"] = System.Convert.ToDecimal(myTa.Rows[i-1]["毛需求量"])- dRun;
							myTa.Rows[i-1]["未含订单"] = 0 ;
							break;
						}
					}
				}
			}
		}
		#endregion

		#region DoResearch
		/// <summary>
		/// Forward pass after DoReverse: order excess still left in a week consumes unconsumed
		/// forecast of later weeks up to iPTF, lowering those later weeks' gross.
		/// </summary>
		private void DoResearch(DataTable myTa,int iDTF,int iPTF)
		{
			decimal dRun = new decimal(0);
			decimal dRest = new decimal(0);
			for(int i=iDTF+1;i<=iPTF;i++)
			{
				dRun = System.Convert.ToDecimal(myTa.Rows[i]["未含订单"]);
				//是否有剩余订单
				if(dRun != 0)
				{
					DataRow[] dRo = myTa.Select("未消耗量 <> 0 and 周次 > "+i.ToString()+" and 周次 <= "+iPTF.ToString());
					foreach(DataRow ddrow in dRo)
					{
						dRest = System.Convert.ToDecimal(ddrow["未消耗量"]);
						// Example: 20 left in week 6 and 15 unconsumed in week 8 cut week 8's
						// gross by 15, and the remaining 5 moves on to the next matching week.
						if(dRun >= dRest)	
						{
							ddrow["毛需求量"] = System.Convert.ToDecimal(ddrow["毛需求量"])- dRest;
							ddrow["未消耗量"] = 0;							
							dRun = dRun - dRest;							
						}
						else
						{
							ddrow["未消耗量"] = dRest-dRun;
							ddrow["毛需求量"] =System.Convert.ToDecimal(ddrow["毛需求量"])- dRun;
							break;
						}
					}					
				}
			}
		}
		#endregion

		#region NumberTable
		/// <summary>
		/// Loads on-hand and safety stock for MPS items only; the other methods read the first row
		/// that matches the item.
		/// </summary>
		private int NumberTable()
		{
			theSqlSelectCommand.CommandText ="select 物料档案_数量档案.物料编号,物料档案_数量档案.现有数量,物料档案_数量档案.安全库存 "
				+ "FROM 物料档案_数量档案 INNER JOIN   物料档案_控制档案 "
				+ "ON  物料档案_数量档案.物料编号 = 物料档案_控制档案.物料编号 AND   物料档案_控制档案.计划方法 = 'MPS' ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_数量档案");
			}
			catch
			{
				brametra.JSUtil.Alert(this,"[物料档案_数量档案]取数据不成功，请和管理员联系。");
				return -1;
			}
			return 0;
		}
		#endregion
		
		#region MpsForeTable
		/// <summary>
		/// Matches 需求日期 as text: the LIKE pattern is a space followed by the current year or the
		/// next year, with wildcards on both sides.
		/// </summary>
		private int MpsForeTable()
		{
			//计划管理_MPS预测
			theSqlSelectCommand.CommandText ="select 物料编号,需求数量,需求日期 FROM 计划管理_MPS预测 "
				+ "WHERE (需求日期 LIKE "+ "'% "+ DateTime.Today.Year +"%' OR 需求日期 LIKE '% "+ (DateTime.Today.Year+1) +"%') ORDER BY 物料编号" ;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MPS预测");
			}	
			catch
			{
				brametra.JSUtil.Alert(this,"[计划管理_MPS预测]取数据不成功，请和管理员联系。");
				return -1;
			}
			return 0;
		}
		#endregion
		
		#region dForecast
		/// <summary>
		/// Sums 需求数量 of the item's forecast rows dated within week Num. Num 0 is the current Sunday
		/// to Saturday, and Num 3 starts 21 days later. The sum is 0 when nothing matches.
		/// </summary>
		private decimal  dForecast(DataRow RowID, int Num)
		{			
			string MatlID =System.Convert.ToString(RowID["物料编号"]).Trim();
			decimal dfrec = new decimal(0);
			DateTime lowRange = SundayOfWeek().AddDays(Num*7);
			DateTime upRange =  SaturdayOfWeek().AddDays(Num*7);			
			string ForeFilter= "物料编号 = '"+MatlID.Trim() + "' and 需求日期  >= #" + lowRange.ToShortDateString()+"# and 需求日期 <= #"+upRange.ToShortDateString() + "#" ;
			DataRow[] forefilRoSet= theDataSet.Tables["计划管理_MPS预测"].Select(ForeFilter);
			foreach(DataRow dfrow in forefilRoSet)
			{
				dfrec += System.Convert.ToDecimal(dfrow["需求数量"]);
			}
			return dfrec;
		}
		#endregion

		#region StructTable
		/// <summary>
		/// Keeps structure rows whose child is an MPS item with 车间订单消耗 '1'. The parent is renamed
		/// 物料编号 so it can be related to shop tasks by item code.
		/// </summary>
		private int StructTable()
		{
			theSqlSelectCommand.CommandText  = "SELECT DISTINCT 产品结构_结构文件.父项编号 as 物料编号 , 产品结构_结构文件.子项编号, 产品结构_结构文件.构成数量 " 
	 			+ " FROM 产品结构_结构文件 INNER JOIN  物料档案_控制档案 ON  产品结构_结构文件.子项编号 = 物料档案_控制档案.物料编号 " 
				+ " WHERE (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_控制档案.车间订单消耗 = '1') ORDER BY 产品结构_结构文件.子项编号 ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch
			{
				brametra.JSUtil.Alert(this,"[产品结构_结构文件]取数据不成功，请和管理员联系。");
				return -1;
			}
			return 0;
		}
		#endregion
		
		#region PlantTable
		/// <summary>
		/// The shop tasks loaded here serve both as scheduled receipts, in dAccept, and as parents
		/// for dependent demand, in PlantStructTable.
		/// </summary>
		private int PlantTable()
		{
			// 计划开工日期
			theSqlSelectCommand.CommandText = " SELECT 物料编号, 计划生产数量, 计划开工日期 ,计划完工日期 " 
				+ "FROM 生产控制_车间任务 WHERE (计划开工日期 >= '" +DateTime.Today.Year+ "') AND (状态 = '3')  order by 物料编号";			
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"生产控制_车间任务");
			}
			catch
			{
				brametra.JSUtil.Alert(this,"[生产控制_车间任务]取数据不成功，请和管理员联系。");
				return -1;
			}
			return 0;
		}
		#endregion
		
		#region PlantStructTable
		/// <summary>
		/// Expands each shop task into its children: every structure row whose parent matches the
		/// task's item yields a row with component quantity times task quantity, dated at the
		/// task's start. For example, a task of 20 with 3 of a child per parent gives 60 for that
		/// child.
		/// </summary>
		private void  PlantStructTable()
		{
			DataTable myTa = new DataTable("考虑车间订单表");
			myTa.Columns.Add("物料编号",System.Type.GetType("System.String"));
			myTa.Columns.Add("子项编号",System.Type.GetType("System.String"));
			myTa.Columns.Add("计划生产数量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("计划开工日期",System.Type.GetType("System.DateTime"));
			theDataSet.Tables.Add(myTa);			
			try
			{
				// createConstraints false means the task side needs no unique key, so several
				// tasks for one item all relate to the same structure rows.
				theDataSet.Relations.Add("Rls", 
					theDataSet.Tables["生产控制_车间任务"].Columns["物料编号"], 
					theDataSet.Tables["产品结构_结构文件"].Columns["物料编号"],false);
			}
			catch(NullReferenceException mex)
			{
				// Returning here leaves 考虑车间订单表 present but empty, so dOrder adds no dependent
				// demand.
				brametra.JSUtil.Alert(this,mex.ToString());
				return;
			}
			foreach (DataRow row in theDataSet.Tables["生产控制_车间任务"].Rows)
			{	
				foreach(DataRow childRow in row.GetChildRows("Rls"))
				{
					DataRow newRow = myTa.NewRow();
					newRow["物料编号"] = row["物料编号"];
					newRow["子项编号"] = childRow["子项编号"];
					newRow["计划生产数量"]=System.Convert.ToDecimal(childRow["构成数量"])* System.Convert.ToDecimal(row["计划生产数量"]);
					newRow["计划开工日期"]=row["计划开工日期"];
					myTa.Rows.Add(newRow);
				}				
			}
		}
		#endregion
		#region OrderTable
		/// <summary>
		/// The filter keeps lines whose open quantity is 0, and those add nothing to the sums in
		/// dOrder.
		/// </summary>
		private int OrderTable()
		{
			theSqlSelectCommand.CommandText = "SELECT 物料编号, 数量 - 累计发货数量 AS 数量, 预发日期 FROM 销售订单_订单子表 " 
				+ " WHERE (预发日期 >= '" + DateTime.Today.Year + "') AND (数量 - 累计发货数量 >= 0) ORDER BY 预发日期" ;				
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"销售订单_订单子表");
			}
			catch
			{
				brametra.JSUtil.Alert(this,"[销售订单_订单子表]取数据不成功，请和管理员联系。");
				return -1;
			}
			return 0;
		}
		#endregion
		
		#region dOrder
		/// <summary>
		/// Week Num's demand: open sales quantity for the item with 预发日期 in that week. When 车间订单消耗
		/// reads "true", dependent quantities from 考虑车间订单表 whose start falls in that week are
		/// added.
		/// </summary>
		private decimal dOrder(DataRow RowID, int Num)
		{							
			bool flag= false;
			string MatlID =System.Convert.ToString(RowID["物料编号"]).Trim();
			DateTime DTLowRange = SundayOfWeek().AddDays(Num*7);
			DateTime DTUpRange =  SaturdayOfWeek().AddDays(Num*7);
			decimal dforder = new decimal(0);
			string OrderFilter= "物料编号 = '"+ MatlID+ "' and 预发日期 >= #"+ DTLowRange.ToShortDateString().Trim()+ "# and 预发日期 <= #" + DTUpRange.ToShortDateString().Trim()+  "#";
			string ChildFilter="子项编号 = '"+ MatlID+ "' and 计划开工日期 >= #"+ DTLowRange.ToShortDateString().Trim() + "# and 计划开工日期 <= #"+ DTUpRange.ToShortDateString().Trim()+ "#";
			DataRow[] ForRoSet=theDataSet.Tables["销售订单_订单子表"].Select(OrderFilter);
			foreach(DataRow forowset in ForRoSet)
			{
				dforder = dforder + System.Convert.ToDecimal(forowset["数量"]) ;
			}	
			flag = RowID["车间订单消耗"].ToString().ToLower().Equals("true");					
			
			if(flag)
			{
				ForRoSet =theDataSet.Tables["考虑车间订单表"].Select(ChildFilter);
				foreach(DataRow forowset in ForRoSet)
				{
					dforder = dforder + System.Convert.ToDecimal(forowset["计划生产数量"]) ;
				}		
			}
			return dforder;
		}
		#endregion
		
		#region SaveContent
		/// <summary>
		/// Replaces the item's stored plan rows dated from SundayOfWeek minus MRP提前期 days onward
		/// with one row for each week that has a nonzero MPS plan. It then stamps the control row
		/// and writes a log entry.
		/// </summary>
		private int SaveContent(DataRow RowID)
		{
			decimal dMPSplan = new decimal(0);
			decimal dSrc = new decimal(0);
			int iActivLT=0;
			int dislyc =0;
			int dplyc = 0;			

			int rolCyc = theDataSet.Tables["计算表"].Rows.Count;
			
			string mudFilter= "物料编号 = "+ "'"+RowID["物料编号"].ToString().Trim()+"'";
			DateTime DTActive_1;

			
			try
			{
				// Safety stock is read here whatever 考虑安全库存 says, and it is added into every saved
				// 净需求量.
				dSrc = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Select(mudFilter)[0]["安全库存"]);
			}
			catch(System.InvalidCastException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[安全库存]为空,是例外.请和系统管理员联系.");
				return -1;
			}
			try
			{				
				iActivLT =System.Convert.ToInt32(RowID["MRP提前期"]);
			}
			catch(System.InvalidCastException)
			{				
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[MRP提前期]为空,是例外.请和系统管理员联系.");
				return -1;
			}
			try
			{								
				dislyc = System.Convert.ToInt32(RowID["需求时界"]);
				dplyc =System.Convert.ToInt32(RowID["计划时界"]);
			}
			catch(System.InvalidCastException)
			{
				brametra.JSUtil.Alert(this,RowID["物料编号"].ToString()+"[需求时界],[计划时界]为空,是例外.请和系统管理员联系.");
				return -1;
			}
			
			DTActive_1 = SundayOfWeek().AddDays(-iActivLT);
			
			theSqlSelectCommand.CommandText = "select 物料编号,需求日期,生产预测,客户订单,毛需求量,预计可用量,净需求量,MPS计划,可承诺量,状态 "
				+ " from 计划管理_主生产计划  where  物料编号 = '" + RowID["物料编号"].ToString().Trim().Replace("'", "''") + "' and 需求日期 >= '" + DTActive_1.ToShortDateString() 
				+ "' order by 需求日期";
			
			// The builder derives the insert, update and delete commands from the select text just
			// set, replacing the ones PrepareSqlOperation assigned.
			SqlCommandBuilder thesq= new SqlCommandBuilder(theSqlDataAdapter);
			theSqlDataAdapter.DeleteCommand =thesq.GetDeleteCommand();
			theSqlDataAdapter.InsertCommand =thesq.GetInsertCommand();
			theSqlDataAdapter.UpdateCommand =thesq.GetUpdateCommand();
			
			// The connection stays open across the Fill, the Update and both follow-up commands;
			// the finally block closes it on every exit, including the early returns.
			theSqlConnection.Open();
			try
			{
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_主生产计划");
				theDataSet.Tables["计划管理_主生产计划"].PrimaryKey = new DataColumn[2] {theDataSet.Tables["计划管理_主生产计划"].Columns["物料编号"],theDataSet.Tables["计划管理_主生产计划"].Columns["需求日期"]};
			}
			catch
			{
				brametra.JSUtil.Alert(this,"从[计划管理_主生产计划]取数据不成功，请和管理员联系。");
				return -1;
			}
			// Every loaded row is marked deleted rather than matched, so one Update sends deletes
			// for the old rows and inserts for the new ones.
			foreach(DataRow dr in theDataSet.Tables["计划管理_主生产计划"].Rows)
			{
				
				dr.Delete();
			}			
			// Starts at 1 to skip the opening row; weeks with a zero plan are not saved.
			for(int i=1;i<rolCyc;i++)
			{
				dMPSplan = System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["MPS计划"]);		
				if (dMPSplan !=0)
				{	
					DataRow dewrop = theDataSet.Tables["计划管理_主生产计划"].NewRow();
					dewrop["物料编号"] = RowID["物料编号"];
					// Week i's date is SundayOfWeek + 7(i-1) - MRP提前期 + 1 days; for example, week
					// 3 with lead time 5 gives SundayOfWeek + 10.
					dewrop ["需求日期"] = SundayOfWeek().AddDays((i-1)*7-iActivLT+1) ;
					dewrop["生产预测"] = System.DBNull.Value;
					dewrop["客户订单"] = theDataSet.Tables["计算表"].Rows[i]["订单量"] ;
					dewrop["毛需求量"] = theDataSet.Tables["计算表"].Rows[i]["毛需求量"];
					dewrop["预计可用量"] =  theDataSet.Tables["计算表"].Rows[i]["预计可用量"];
					// The same shortage formula dMps uses before lot rules, for example 120 - 30 -
					// 0 + 10 = 100.
					dewrop["净需求量"] = System.Convert.ToDecimal(dewrop["毛需求量"])-System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i-1]["预计可用量"])- System.Convert.ToDecimal(theDataSet.Tables["计算表"].Rows[i]["计划接收量"]) +dSrc;
					dewrop["MPS计划"] = theDataSet.Tables["计算表"].Rows[i]["MPS计划"] ;
					dewrop["可承诺量"] = theDataSet.Tables["计算表"].Rows[i]["可承若量"] ;
					if(i>=dislyc && i <= dplyc)
					{						
						// Weeks from the demand fence through the planning fence, inclusive, get 2
						// and all others get 1; with fences 4 and 8, weeks 4 to 8 get 2.
						dewrop ["状态"] = 2 ;
					}
					else
					{						
						dewrop ["状态"] = 1 ;
					}
					theDataSet.Tables["计划管理_主生产计划"].Rows.Add(dewrop);
				}			
			}
			// The table is removed on both paths, so the next item's Fill starts from an empty
			// table instead of merging into this one.
			try 
			{
				theSqlDataAdapter.Update(theDataSet,"计划管理_主生产计划");
			}
			catch(Exception mex)
			{
				theDataSet.Tables.Remove("计划管理_主生产计划");
				brametra.JSUtil.Alert(this,"[计划管理_主生产计划]保存不成功,请和系统管理员联系."+ mex.ToString());
				return -1;
			}
			theDataSet.Tables.Remove("计划管理_主生产计划");

            
            // Reuses theSqlSelectCommand on the open connection. This changes the adapter's select
            // text, which the next SaveContent call sets again before it builds new commands.
            theSqlSelectCommand.CommandText = " UPDATE 物料档案_控制档案 SET 上次MPS计算时间 = '" + DateTime.Today.ToShortDateString() + "'WHERE (物料编号 = '" + RowID["物料编号"].ToString().Trim().Replace("'", "''")  + "') ";
			theSqlSelectCommand.ExecuteNonQuery();
			
			
			
			theSqlSelectCommand.CommandText = "select 自动编号 from 计划管理_主生产计划 where 物料编号='" + RowID["物料编号"].ToString().Trim().Replace("'", "''") + "'";
			// Only the first row read is logged. Session["uid"] must be set, or the ToString call
			// throws.
			dreader = theSqlSelectCommand.ExecuteReader();
			if(dreader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,162,dreader[0].ToString(),"更改[物料档案_控制档案],[物料档案_数量档案]条信息成功！");				
			}
			dreader.Close();
			
			
			// Closing here and again in finally is harmless, because Close on a closed
			// SqlConnection does nothing.
			theSqlConnection.Close();
			return 0;
			}
			finally
			{
				if(dreader!=null && !dreader.IsClosed)
					dreader.Close();
				theSqlConnection.Close();
			}

		}
		#endregion

		#region SaturdayOfWeek
		/// <summary>
		/// Returns the Saturday that ends the current Sunday-to-Saturday week, counting today; for
		/// example, a Wednesday gives today plus 3. The final return is reached only if DayOfWeek
		/// matches none of the seven values.
		/// </summary>
		private DateTime SaturdayOfWeek()
		{
			if ( DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday) )   // 当天为星期日 
			 {
				 return DateTime.Today.AddDays(6);  
			 }
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday)) // 当天星期一               
			 {
				 return DateTime.Today.AddDays(5);  
			 }
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))// 当天星期二                    
			 {
				 return DateTime.Today.AddDays(4);  
			 }
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday)) 
			 {
				 return DateTime.Today.AddDays(3);  
			 }
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))  
			 {
				 return DateTime.Today.AddDays(2);  
			 }
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday)  )  
			 {
				 return DateTime.Today.AddDays(1);  
			 }
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday)  )
			 {
				 return DateTime.Today;  
			 }
			return DateTime.Today;
		}
		#endregion

		#region SundayOfWeek
		/// <summary>
		/// Returns the Sunday that starts the current week; for example, a Thursday gives today
		/// minus 4. Every weekly bucket on this page is a multiple of 7 days from this date.
		/// </summary>
		private DateTime SundayOfWeek()
		{
			if ( DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday) )   // 当天为星期日 
			{
				return DateTime.Today;  
			}
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday)) // 当天星期一               
			{
				return DateTime.Today.AddDays(-1);  
			}
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))// 当天星期二                    
			{
				return DateTime.Today.AddDays(-2);  
			}
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday)) 
			{
				return DateTime.Today.AddDays(-3);  
			}
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))  
			{
				return DateTime.Today.AddDays(-4);  
			}
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday)  )  
			{
				return DateTime.Today.AddDays(-5);  
			}
			else if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday)  )
			{
				return DateTime.Today.AddDays(-6);  
			}
			return DateTime.Today;
		}
		#endregion

		}

}
