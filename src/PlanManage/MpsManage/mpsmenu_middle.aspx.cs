/*
 * Builds a 52-week master production schedule grid for one material. Each week from 26 weeks back
 * through 25 weeks ahead shows demand from unshipped sales orders plus parent work orders exploded
 * through the product structure, a past figure from the stock ledger, and an editable forecast
 * quantity and number. Page_Load drives everything: it copies the material ID and parameter table
 * from Session into ViewState and snapshots the posted boxes into Session. It then validates, and
 * on postback writes the forecasts to 计划管理_MPS预测, before reloading the source tables into the
 * shared theDataSet, rebinding both DataLists and refilling the boxes from stored forecasts. All
 * queries go through one adapter and one select command whose text and parameters are replaced per
 * call, so the loaders must run in the order shown: TaskNeedTable needs the structure and work
 * order tables, and ForecastTable needs every derived table.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Collections;
	using Microsoft.Web.UI.WebControls;
	

	/// <summary>
	///		mpsmenu_middle 的摘要说明。
	/// </summary>
	public class mpsmenu_middle : System.Web.UI.Page
	{
		/// <summary>
		/// One item per week, each holding text boxes dl_txtDate (a "Sunday~Saturday" label),
		/// dl_txtMpsF (forecast quantity) and dl_txtForeNo (forecast number); most methods find
		/// them by ID in Controls[i].
		/// </summary>
		protected System.Web.UI.WebControls.DataList model_dltNumber;
		/// <summary>
		/// Repeats the header labels, one row per line of the week list, bound from TitleTable.
		/// </summary>
		protected System.Web.UI.WebControls.DataList model_dltTitle;

		/// <summary>
		/// PrepareSqlOperation puts all four commands on theSqlConnection; every loader reuses the
		/// select command, overwriting its CommandText and clearing its Parameters first.
		/// </summary>
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();

		/// <summary>
		/// Fill opens and closes a closed connection by itself, but SaveInMps and IsPlantOrder call
		/// Open explicitly, so it must be closed before either runs or Open throws.
		/// </summary>
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();

		/// <summary>
		/// A new page object, and so a new DataSet, serves each request; tables are keyed by source
		/// table name and later steps look them up by those names.
		/// </summary>
		protected DataSet theDataSet = new DataSet();
		/// <summary>
		/// Second connection with the same connection string, used only by ReplaceCostWithChild.
		/// </summary>
		protected SqlConnection nwindConn = new SqlConnection();


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();

			#region 当传递查询条件的Session失效时
			// Only the first material ID reaching this page is kept; later postbacks use the
			// ViewState copy even if the Session value changes.
			if(Session["mpsMaterID"] != null && this.ViewState["mpsMaterID"] == null)
			{
				this.ViewState.Add("mpsMaterID", Session["mpsMaterID"].ToString());
			}
			// Recopied on every request; dMpsNeed casts it to Hashtable, so the Session value must
			// be one.
			if(Session["mps_IDParameter"] != null)
			{
				this.ViewState.Add("mps_IDParameter", Session["mps_IDParameter"]);
			}
			#endregion			
			// Taken before validation and saving, so Session holds the typed values keyed by week
			// end date; on a first request the list has no items yet and null is stored.
			Session.Add("Hash_ForeData", SaveDataInHashtable());
			// Validate the input data before the save reads each box as a number
			if(Session["ReCulculate"] != null && this.ValidateDataList() == -1)
			{
				// Reached only when ReCulculate is set in Session; without it no check runs before
				// SaveInMps converts each box to a number.
				JSUtil.Alert(this, "输入数值为空或不是数值型");
				return;
			}
			// On postback the DataList items are rebuilt from view state before Load, so SaveInMps
			// reads the posted boxes; it must run before DataBind below replaces them with fresh
			// rows.
			if(this.IsPostBack)
			{
				SaveInMps();
			}
			
			// SaveInMps has its own ViewState check and throws before this point if the ID is
			// missing there.
			if(Session["mpsMaterID"] == null)
			{
				JSUtil.Alert(this, "没有得到物料编号，请从头再来。mpsmenu_middle.aspx");
				return;
			}

			// TaskNeedTable needs the tables loaded by PlantOrderTable and StructionTable, and
			// ForecastTable below reads every table loaded here.
			try	{
				// 取出此物料编号的销售订单(预发货),不计算这个
				this.SalesOrderTable();
				
				// 取出所有的已经生成的车间计划单_子件
				this.PlantOrderTable();

				// 取出此物料编号的所有父件,从产品结构表中
				this.StructionTable();
				
				// 把每一个父件的要求上溯到此物料编号，计算车间需求
				this.TaskNeedTable();

				// 计算物料编号的月平均需求=发放数除以4
				this.StorageTable();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, ex.Message);
				return;
			}

	
			// Set data source
			this.model_dltTitle.DataSource = TitleTable();
			model_dltTitle.DataBind();

			// Rebinding resets each forecast box to the 0 and empty number from ForecastTable;
			// MpsTable and SetNoAndPre then put back stored values.
			model_dltNumber.DataSource = this.ForecastTable();
			model_dltNumber.DataBind();

			// Show shouted message
			if(Session["ReCulculate"] != null
				&& Session["ReCulculate"].ToString().Trim() == "Yes_middle")
			{
				
				JSUtil.Alert(this, "I have got a message." + Session["mps_IDParameter"].GetType().ToString());
			}

			// The forecast table is absent here, either never filled or removed by SaveInMps, so
			// this fill builds a fresh one holding the rows just saved.
			this.MpsTable();
			SetNoAndPre();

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
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 为相关类准备字符串属性
		/// </summary>
		private void PrepareSqlOperation()
		{
			this.theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			this.nwindConn.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			this.theSqlSelectCommand.Connection = this.theSqlConnection;
			this.theSqlInsertCommand.Connection = this.theSqlConnection;
			this.theSqlDeleteCommand.Connection = this.theSqlConnection;
			this.theSqlUpdateCommand.Connection = this.theSqlConnection;
	
			// SaveInMps later swaps the insert, update and delete commands for ones built by
			// SqlCommandBuilder.
			this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
			this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
			this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
			this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;

			
		}

		/// <summary>
		///  取销售订单(预发货)信息,DataSet中相应的表为[销售订单_订单子表]
		/// </summary>
		private void SalesOrderTable()
		{
			if(this.ViewState["mpsMaterID"] == null)
			{
				throw new Exception("没有得到物料编号，请从头再来。");
			}

			// Ordered by planned ship date; dMpsNeed uses 数量 minus 累计发货数量 as the outstanding
			// demand.
			this.theSqlSelectCommand.CommandText = "select 数量,累计发货数量,预发日期 from 销售订单_订单子表 where 物料编号 = @materID";
			this.theSqlSelectCommand.CommandText += " order by 预发日期";
			this.theSqlSelectCommand.Parameters.Clear();
			this.theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));

			try	{
				theSqlDataAdapter.Fill(theDataSet, "销售订单_订单子表");
			}
			catch(Exception)
			{
				// The underlying error is replaced by a fixed message, which Page_Load shows as an
				// alert.
				throw new Exception("从[销售订单_订单子表]取数据未果，请和管理员联系。");		
			}

		}

		// MPS预计需求
		private void SaveInMps()
		{
			// Prepare date to save
			// 按时间顺序得到所有Dl的预计需求，预测编号
			if(this.ViewState["mpsMaterID"] == null)
			{
				throw new Exception("没有得到物料编号，请从头再来。");
			}

			// The first item's label starts with the window's first Sunday; only stored forecasts
			// from that day on are loaded, so older rows are not touched by the update.
			string[] tempDate0 = ((TextBox)model_dltNumber.Controls[0].FindControl("dl_txtDate")).Text.Trim().Split(new char[]{'~'});
	
			// 取出所有的此物料编号的预测数据
			theSqlSelectCommand.CommandText = "select 预测编号, 物料编号, 需求数量 ,需求日期 from 计划管理_MPS预测 where 物料编号 = @materID"
				+ " and 需求日期 >= @startDate";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@startDate", tempDate0[0]));

			// 建立命令的对象控制
			SqlCommandBuilder daCmdBd = new SqlCommandBuilder(theSqlDataAdapter);
			// The builder derives these commands from the select text above, which requires the
			// select to return the table's key columns.
			this.theSqlDataAdapter.DeleteCommand = daCmdBd.GetDeleteCommand();
			this.theSqlDataAdapter.InsertCommand = daCmdBd.GetInsertCommand();
			this.theSqlDataAdapter.UpdateCommand = daCmdBd.GetUpdateCommand();
			// 为追加记录而打开数据连接
			this.theSqlConnection.Open();
			
			// 按时间得到所有的预计需求，预测编号
			try	{
				// The key on 物料编号 and 需求日期 set just after the fill makes Rows.Add below throw
				// ConstraintException when that week's date is already stored.
				this.theSqlDataAdapter.Fill(this.theDataSet, "计划管理_MPS预测");
				// 创建物料编号和需求日期
				theDataSet.Tables["计划管理_MPS预测"].PrimaryKey = new DataColumn[2]{
																						theDataSet.Tables["计划管理_MPS预测"].Columns["物料编号"],
																						theDataSet.Tables["计划管理_MPS预测"].Columns["需求日期"],
																					};
			}
			catch(Exception ex)
			{
				ex.GetBaseException().ToString();
				throw new Exception("从[计划管理_MPS预测]取数据源有问题，请和管理员联系。");
			}

			// 得到并设置预测数据表结构
			for(int i = 0; i < this.model_dltNumber.Controls.Count; i++)
			{
				DataRow theRow = this.theDataSet.Tables["计划管理_MPS预测"].NewRow();
				theRow["物料编号"] =  this.ViewState["mpsMaterID"].ToString().Trim();
				theRow["预测编号"] = ((TextBox)this.model_dltNumber.Controls[i].FindControl("dl_txtForeNo")).Text.Trim();
				theRow["需求数量"] = Convert.ToDecimal(((TextBox)this.model_dltNumber.Controls[i].FindControl("dl_txtMpsF")).Text.Trim());
				string[] tempDate1 = ((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtDate")).Text.Split(new char[]{'~'});
				// The stored date is the label's Sunday plus one day, its Monday, which
				// SetNoAndPre later finds inside the same Sunday~Saturday range.
				DateTime tempTime = DateTime.Parse(tempDate1[0]).AddDays(1);
				theRow["需求日期"] = tempTime.ToShortDateString();
				try{
					this.theDataSet.Tables["计划管理_MPS预测"].Rows.Add(theRow);
				}catch(ConstraintException)
				{
					// On a duplicate key the forecast number and quantity are copied into the row
					// at index i of the loaded table, which the adapter then sends as an update.
					theDataSet.Tables["计划管理_MPS预测"].Rows[i]["预测编号"] = theRow["预测编号"];
					theDataSet.Tables["计划管理_MPS预测"].Rows[i]["需求数量"] = theRow["需求数量"];
				}
			}// 数据表设置完毕
			try
			{
				// Sends inserts for added rows and updates for changed ones in one pass over the
				// table.
				this.theSqlDataAdapter.Update(this.theDataSet, "计划管理_MPS预测");
			}
			catch(Exception ex)
			{
				// On failure the message is shown and the method returns here, skipping the Close
				// and the table removal below.
				JSUtil.Alert(this, ex.Message);
				return;
			}

			this.theSqlConnection.Close();
			// Removing the table lets MpsTable fill a fresh one without the key set here.
			this.theDataSet.Tables.Remove("计划管理_MPS预测");
			
		}

		/// <summary>
		/// 测试设置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		protected void OnRowUpdating(object sender, SqlRowUpdatingEventArgs args)
		{
			// Insert, update and select row events all show the same alert; delete events show
			// nothing.
			if(args.StatementType == StatementType.Insert)
			{
				JSUtil.Alert(this, "插入一条");
			}

			if(args.StatementType == StatementType.Update)
			{
				JSUtil.Alert(this, "插入一条");
			}
			if(args.StatementType == StatementType.Select)
			{
				JSUtil.Alert(this, "插入一条");
			}
		}

		/// <summary>
		/// Works on its own adapter, connection and DataSet, leaving theDataSet and the shared
		/// adapter untouched; rows come from the boxes as in SaveInMps.
		/// </summary>
		private void ReplaceCostWithChild()
		{
			// 生成一个适配器
			string SqlS = "select 物料编号 ,预测编号, 需求数量 ,需求日期 from 计划管理_MPS预测 where 物料编号 = @materID";
			SqlDataAdapter pubDa = new SqlDataAdapter(SqlS, nwindConn);
			pubDa.SelectCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));
			SqlCommandBuilder pubBd = new SqlCommandBuilder(pubDa);
			DataSet tempDs = new DataSet();

			nwindConn.Open();
			
			pubDa.Fill(tempDs, "计划管理_MPS预测");
			// 得到并设置预测数据表结构
			for(int i = 0; i < this.model_dltNumber.Controls.Count; i++)
			{
				// Values must follow the select's column order: 物料编号, 预测编号, 需求数量, 需求日期.
				object[] tempData = new object[]{
													this.ViewState["mpsMaterID"].ToString().Trim(),
													((TextBox)this.model_dltNumber.Controls[i].FindControl("dl_txtForeNo")).Text.Trim(),
													((TextBox)this.model_dltNumber.Controls[i].FindControl("dl_txtMpsF")).Text.Trim(),
													null
												};
				string[] tempDate1 = ((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtDate")).Text.Split(new char[]{'~'});
				// Index 1 is the label's Saturday, so the date written is the following Sunday.
				DateTime tempTime = DateTime.Parse(tempDate1[1]).AddDays(1);
				tempData[3] = tempTime.ToShortDateString();
	
				tempDs.Tables["计划管理_MPS预测"].BeginLoadData();
				// LoadDataRow updates the row with the same primary key when the table has one and
				// appends otherwise; true accepts the change on the row.
				tempDs.Tables["计划管理_MPS预测"].LoadDataRow(tempData, true);
				tempDs.Tables["计划管理_MPS预测"].EndLoadData();
			}
			try
			{
				int count = pubDa.Update(tempDs, "计划管理_MPS预测");
				count++;
			}
			catch
			{
				// Any update error is swallowed: the rows are cleared and the method returns.
				tempDs.Clear();
				return;
			}
			tempDs.Clear();
			nwindConn.Close();						
		}

		private void PlantOrderTable()
		{
			if(this.ViewState["mpsMaterID"] == null)
			{
				throw new Exception("没有得到物料编号，请从头再来。");
			}

			// Loads status 3 orders for all materials, not just this one; TaskNeedTable keeps
			// those whose material is a parent of this one through the rlsID relation.
			theSqlSelectCommand.CommandText = "select 物料编号,需求数量,计划开工日期 from 生产控制_车间任务单 where 状态 = 3 ";
			// Same window as ForecastTable, from the Sunday 26 weeks back to the Saturday 25 weeks
			// ahead; dates go in as quoted short date text that the server must parse.
			theSqlSelectCommand.CommandText += " and 计划开工日期 >= " + "'" + SundayOfWeek().AddDays(-26*7).ToShortDateString() + "'"
				 + " and 计划开工日期 <= " + "'" +  SaturdayOfWeek().AddDays(25*7).ToShortDateString() + "'";

			theSqlSelectCommand.CommandText += " order by 物料编号";
			// Clears the parameter left by the previous loader; this query takes none.
			theSqlSelectCommand.Parameters.Clear();
			try	{
				theSqlDataAdapter.Fill(theDataSet, "生产控制_车间任务单");
			}
			catch
			{
				throw new Exception("从[生产控制_车间任务单]取数据有问题，请和管理员联系。");
			}

		}
		/// <summary>
		/// 取此物料编号为子项编号的产品结构,DataSet中相应的表为[产品结构_结构文件]
		/// </summary>
		private void StructionTable()
		{
			if(this.ViewState["mpsMaterID"] == null)
			{
				throw new Exception("没有得到物料编号，请从头再来。");
			}

			// Aliasing 父项编号 as 物料编号 gives parent rows the column name the work order table uses,
			// which TaskNeedTable joins on.
			this.theSqlSelectCommand.CommandText = "select 父项编号 as 物料编号,构成数量 from 产品结构_结构文件 where 子项编号 = @materID";
			
			this.theSqlSelectCommand.CommandText += " order by 父项编号";
			this.theSqlSelectCommand.Parameters.Clear();
			this.theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));
			try{
				this.theSqlDataAdapter.Fill(theDataSet, "产品结构_结构文件");
			}
			catch
			{
				throw new Exception("[产品结构_结构文件]取数据源有问题，请和管理员联系。");
			}
			
		}

		//在车间任务单算出带着构成数量的
		private void TaskNeedTable()
		{
			// The result table is always added with the same two columns, even when empty, because
			// dMpsNeed reads its Rows.Count.
			DataTable theDataTable = new DataTable("车间任务单");
			// 如果物料编号为子项编号的产品结构为空
			if(this.theDataSet.Tables["产品结构_结构文件"].Rows.Count <= 0)
			{
				// 创建任意列
				theDataTable.Columns.Add("需求数量", System.Type.GetType("System.Decimal"));
				theDataTable.Columns.Add("计划开工日期", System.Type.GetType("System.DateTime"));
				this.theDataSet.Tables.Add(theDataTable);
				return;
			}
			
			theDataTable.Columns.Add("需求数量", System.Type.GetType("System.Decimal"));
			theDataTable.Columns.Add("计划开工日期", System.Type.GetType("System.DateTime"));
			

			// With createConstraints false the parent column needs no unique key, so a parent
			// listed twice is allowed and each listing adds its own rows.
			theDataSet.Relations.Add("rlsID", theDataSet.Tables["产品结构_结构文件"].Columns["物料编号"]
				, this.theDataSet.Tables["生产控制_车间任务单"].Columns["物料编号"], false);
			foreach (System.Data.DataRow Prows in theDataSet.Tables["产品结构_结构文件"].Rows )    {
            	foreach(System.Data.DataRow Crow in Prows.GetChildRows("rlsID"))
				{
					DataRow theRow = theDataTable.NewRow();
					// Example: a work order for 10 of a parent whose 构成数量 is 3 adds a need of 30
					// of this material on that start date.
					theRow["需求数量"] = Convert.ToDecimal(Crow["需求数量"]) *Convert.ToDecimal(Prows["构成数量"]);
					theRow["计划开工日期"] = Crow["计划开工日期"];
					theDataTable.Rows.Add(theRow);
				}   
			}
			// Clear empties the rows only; the relation stays in the DataSet.
			this.theDataSet.Tables["产品结构_结构文件"].Clear();
			theDataSet.Tables["生产控制_车间任务单"].Clear();
			this.theDataSet.Tables.Add(theDataTable);
		}
		/// <summary>
		///  取库存总帐信息,DataSet中相应的表为[仓储库存_库存总帐]
		/// </summary>
		private void StorageTable()
		{
			if(this.ViewState["mpsMaterID"] == null)
			{
				throw new Exception("没有得到物料编号，请从头再来。");
			}

			// dMpsPast reads 年月 as "year-month" text.
			this.theSqlSelectCommand.CommandText = "select 发出数量,年月 from 仓储库存_库存总帐 where 物料编号 = @materID ";
			this.theSqlSelectCommand.CommandText += "order by 年月";
			this.theSqlSelectCommand.Parameters.Clear();
			this.theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));
			try	
			{
				theSqlDataAdapter.Fill(theDataSet, "仓储库存_库存总帐");
			}
			catch
			{
				throw new Exception("[仓储库存_库存总帐]取数据源有问题，请和管理员联系。");
			}
		}

		// 从数据库中MPS表中取数
		private void MpsTable()
		{
			if(this.ViewState["mpsMaterID"] == null)
			{
				throw new Exception("没有得到物料编号，请从头再来。");
			}

			// 取出此物料编号的预测,且数据要在数据源的时间里。
			
			theSqlSelectCommand.CommandText = "select 需求数量,需求日期,预测编号 from 计划管理_MPS预测 where 物料编号 = @materID ";

			theSqlSelectCommand.CommandText += "order by 需求日期";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));

			try
			{
				// Fill appends into the named table, which is new at this point.
				theSqlDataAdapter.Fill(theDataSet, "计划管理_MPS预测");
			}
			catch(Exception e)
			{
				throw new Exception("[计划管理_MPS预测]取数据源有问题，请和管理员联系。" + e.GetBaseException().ToString());
			}

		}
		// 设置文本框的值，预测编号和预计需求
		private void SetNoAndPre()
		{
			// 如果当前时间段存在与数据表中，显示其对应的预计需求，预测编号
		
			for(int i = 0; i < this.model_dltNumber.Controls.Count; i++)
			{
				string tempStr = ((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtDate")).Text;
				string[] time = tempStr.Split(new char[]{'~'});
				// Date literals in a DataTable filter go between '#'; the range covers the label's
				// Sunday through Saturday, including the Monday dates SaveInMps writes.
				string filterString = "需求日期 >= #" + time[0] + "# and 需求日期 <= #" + time[1] + "#";
				DataRow[] theRows =  theDataSet.Tables["计划管理_MPS预测"].Select(filterString);
				// When several stored rows fall in one week, only the first returned is shown;
				// weeks with none keep the 0 from ForecastTable.
				if(theRows.Length >= 1)
				{
					((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtMpsF")).Text = theRows[0]["需求数量"].ToString();
					((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtForeNo")).Text = theRows[0]["预测编号"].ToString();
				}
									
			}
		}

		/// <summary>
		/// Make the TitleTable
		/// </summary>
		/// <returns></returns>
		private DataTable TitleTable()
		{

			DataTable tempDataTable = new DataTable();
			tempDataTable.Columns.Add("Date",System.Type.GetType("System.String"));
			tempDataTable.Columns.Add("Need",System.Type.GetType("System.String"));
			tempDataTable.Columns.Add("Past",System.Type.GetType("System.String"));
			tempDataTable.Columns.Add("Fore",System.Type.GetType("System.String"));
			tempDataTable.Columns.Add("Number",System.Type.GetType("System.String"));
			// Integer division already floors the result: RepeatColumns 13 gives 4 header rows,
			// one per line of 13 weeks. RepeatColumns must be above 0, since 0 throws
			// DivideByZeroException.
			for(int i = 0; i < System.Math.Floor((double)(52/this.model_dltNumber.RepeatColumns)); i ++)
			{
				System.Data.DataRow tempRow = tempDataTable.NewRow();
				tempRow["Date"] = "日期";
				tempRow["Need"] = "需求数量";
				tempRow["Past"] = "历史数据";
				tempRow["Fore"] = "预测数据";
				tempRow["Number"] = "预测编号";
				tempDataTable.Rows.Add(tempRow);
			}
			return tempDataTable;
		}

		// 为MPS需求预测制造一个表
		private DataTable ForecastTable()
		{
			DataTable tempDataTable = new DataTable("MPS预测表");
			
			tempDataTable.Columns.Add("mpsDate",System.Type.GetType("System.String"));
			tempDataTable.Columns.Add("mpsNeed",System.Type.GetType("System.Decimal"));
			tempDataTable.Columns.Add("mpsPast",System.Type.GetType("System.Decimal"));
			tempDataTable.Columns.Add("mpsFore",System.Type.GetType("System.Decimal"));
			tempDataTable.Columns.Add("Number",System.Type.GetType("System.String"));


			// 26 past weeks followed by the current week and 25 more, 52 rows in all. Each is
			// labeled "Sunday~Saturday" in short date form, and that label is what the '~' splits
			// elsewhere rely on. A week's forecast starts at 0 (SetNoAndPre shows a stored one):
			// SaveInMps and ValidateDataList read every box as a number.
			for(int i = -26; i <= -1; i++)
			{
				// 取出历史数据
				DataRow tempRow = tempDataTable.NewRow();
				// Both ends use the same offset i*7, so each label spans one Sunday to Saturday; i
				// = -26 starts 182 days before this week's Sunday.
				tempRow["mpsDate"] = SundayOfWeek().AddDays(i * 7).ToShortDateString() + "~" + SaturdayOfWeek().AddDays(i * 7).ToShortDateString();
				// Sums outstanding sales and, when the flag allows, exploded work order needs
				// within the label's range.
				tempRow["mpsNeed"] = this.dMpsNeed(SundayOfWeek().AddDays(i * 7), SaturdayOfWeek().AddDays(i * 7));
				// Past figure from the same month one year earlier than the week's Sunday.
				tempRow["mpsPast"] = this.dMpsPast(SundayOfWeek().AddDays(i * 7));
				tempRow["mpsFore"] = 0;
				tempRow["Number"] = null;
				tempDataTable.Rows.Add(tempRow);
			}

			for(int wk = 0; wk <= 25; wk ++)
			{
				// 根据销售订单、车间任务单、产品结构、历史数据、相应的日期范围计算出MPS预计需求
				// 并把预计需求值放入DataTable
				DataRow theRow =tempDataTable.NewRow();
				theRow["mpsDate"] = SundayOfWeek().AddDays(wk * 7).ToShortDateString() + "~" + SaturdayOfWeek().AddDays(wk * 7).ToShortDateString();
				theRow["mpsNeed"] = this.dMpsNeed(SundayOfWeek().AddDays(wk * 7), SaturdayOfWeek().AddDays(wk * 7));
				theRow["mpsPast"] = this.dMpsPast(SundayOfWeek().AddDays(wk * 7));
				theRow["mpsFore"] = 0;
				theRow["Number"] = null;
				tempDataTable.Rows.Add(theRow);
			}

			// Tables.Add throws on a duplicate name, so this method can run only once per request.
			theDataSet.Tables.Add(tempDataTable);

			this.model_dltNumber.ToolTip = "今天的日期是：" + System.DateTime.Today.ToLongDateString();
			
			return tempDataTable;
		}

		/// <summary>
		/// 计算预计需求
		/// </summary>
		/// <returns></returns>
		private decimal dMpsNeed(DateTime timeStart, DateTime timeEnd)
		{
			decimal decimalMpsNeed = 0;

			// 计算订单所产生的需求
			if(theDataSet.Tables["销售订单_订单子表"].Rows.Count > 0)
			{
				// 预发日期 is turned into text and compared as a string with short date text, so the
				// range follows date order only when that text sorts like the dates.
				string filterStr = "Convert(预发日期,'System.String') >= " + "'" + timeStart.ToShortDateString() + "'";
				filterStr += "  and Convert(预发日期,'System.String') <= " + "'" + timeEnd.ToShortDateString() + "'";

				DataRow[] theRows = theDataSet.Tables["销售订单_订单子表"].Select(filterStr);
				foreach(DataRow eachRow in theRows)
				{
					// Each order adds its unshipped remainder: 数量 100 with 累计发货数量 40 adds 60.
					decimalMpsNeed += Convert.ToDecimal(eachRow["数量"]) - Convert.ToDecimal(eachRow["累计发货数量"]);
				}
			}
			// 计算车间任务单所产生的需求
			bool param;
			if(this.ViewState["mps_IDParameter"] != null)
			{
				// The table must hold "车间订单消耗" as text bool.Parse accepts, "True" or "False" in
				// any case; anything else throws.
				param = bool.Parse(((Hashtable)this.ViewState["mps_IDParameter"])["车间订单消耗"].ToString());
			}
			else
			{
				// Without a parameter table the flag comes from the database, one query per week
				// row.
				param = IsPlantOrder();
			}
			// Work orders count only when the flag is true and TaskNeedTable produced rows.
			if(param == true && theDataSet.Tables["车间任务单"].Rows.Count > 0)
			{
				string filterStr = "Convert(计划开工日期,'System.String') >= " + "'" + timeStart.ToShortDateString() + "'";
				filterStr += "  and Convert(计划开工日期,'System.String') <= " + "'" + timeEnd.ToShortDateString() + "'";

				DataRow[] theRows = theDataSet.Tables["车间任务单"].Select(filterStr);


				foreach(DataRow eachRow in theRows)
				{
					decimalMpsNeed += Convert.ToDecimal(eachRow["需求数量"]);
				}
			}
			return decimalMpsNeed;
		}

		private bool IsPlantOrder()
		{
			bool result = false;
			string cmdText = "select 车间订单消耗  from 物料档案_控制档案 where 物料编号 = @materID";
			SqlCommand tempCommand = new SqlCommand();
			tempCommand.Connection = theSqlConnection;
			tempCommand.CommandText = cmdText;
			tempCommand.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));
			// Runs during ForecastTable, after SaveInMps has closed the shared connection; Open
			// throws if it is still open.
			theSqlConnection.Open();
			System.Data.SqlClient.SqlDataReader theReader = tempCommand.ExecuteReader();
			if(theReader.Read())
			{
				// No matching row, or any text other than "true" after trimming and ignoring case,
				// gives false.
				result = theReader["车间订单消耗"].ToString().Trim().ToLower().Equals("true");
			}
			theReader.Close();
			theSqlConnection.Close();
			return result;
		}
		// 计算历史数据
		private decimal dMpsPast(DateTime timeStart)
		{
			decimal decimalMpsPast = 0;

			// 计算库存总帐
			string filterStr = "Convert(年月,'System.String') >= ";

			foreach(DataRow eachRow in theDataSet.Tables["仓储库存_库存总帐"].Rows)
			{
				string stgTime = Convert.ToString(eachRow["年月"]).Trim();
				// 年月 must contain '-', otherwise theDate[1] throws IndexOutOfRangeException.
				string[] theDate = stgTime.Split(new char[]{'-'});
				string compYear = theDate[0].ToString();
				// Trimming leading zeros lets "03" match Month 3.
				string compMonth = theDate[1].ToString().TrimStart('0');
				string theYear = Convert.ToString(timeStart.Year - 1);
				string theMonth = timeStart.Month.ToString();
				if(compYear == theYear && compMonth == theMonth)
				{
					decimalMpsPast += Convert.ToDecimal(eachRow["发出数量"]);
				}
			}

			// Example: that month's ledger rows issuing 300 and 100 sum to 400, returned as 100
			// per week.
			return decimalMpsPast/4;
			
		}

		/// <summary>
		/// 验证输入的DataList
		/// </summary>
		private void ValidateInput()
		{
		}
		/// <summary>
		/// 保存输入的Data
		/// </summary>
		private void SaveInputData()
		{
		}

		/// <summary>
		/// 返回星期六
		/// </summary>
		/// <returns></returns>
		private DateTime SaturdayOfWeek()
		{
			// Weeks run Sunday to Saturday: on Wednesday this adds 3 days and on Saturday returns
			// today. Each call reads DateTime.Today again.
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
			{
				return DateTime.Today.AddDays(6);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
			{
				return DateTime.Today.AddDays(5);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
			{
				return DateTime.Today.AddDays(4);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
			{
				return DateTime.Today.AddDays(3);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
			{
				return DateTime.Today.AddDays(2);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
			{
				return DateTime.Today.AddDays(1);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
			{
				return DateTime.Today;
			}
			return DateTime.Today;
		}
		/// <summary>
		/// 返回星期天
		/// </summary>
		/// <returns></returns>
		private DateTime SundayOfWeek()
		{
			// On Wednesday this subtracts 3 days; on Sunday it returns today.
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
			{
				return DateTime.Today;
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
			{
				return DateTime.Today.AddDays(-1);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
			{
				return DateTime.Today.AddDays(-2);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
			{
				return DateTime.Today.AddDays(-3);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
			{
				return DateTime.Today.AddDays(-4);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
			{
				return DateTime.Today.AddDays(-5);
			}
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
			{
				return DateTime.Today.AddDays(-6);
			}
			return DateTime.Today;
		}

		/// <summary>
		/// 验证输入是否正确
		/// </summary>
		/// <returns></returns>
		private int ValidateDataList()
		{
			// Returns -1 at the first box whose text fails decimal.Parse, empty text included, or
			// is negative; returns 0 otherwise, also when the list has no items.
			for(int i =0; i < this.model_dltNumber.Controls.Count ; i++)
			{
				try{
					if(decimal.Parse(((TextBox)this.model_dltNumber.Controls[i].FindControl("dl_txtMpsF")).Text) < 0)
					{
						return -1;
					}
				}catch
				{
					return -1;
				}
			}
			return 0;
		}
		/// <summary>
		/// 将输入的数据保存在哈希表中
		/// </summary>
		private Hashtable SaveDataInHashtable()
		{
			// Null when the list has no items, as on a first request before any binding.
			int count = this.model_dltNumber.Controls.Count;
			if(count <= 0)
			{
				return null;
			}
			Hashtable table = new Hashtable(count);
			for(int i = 0; i < count; i++)
			{
				string tempStr = ((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtDate")).Text;
				string[] time = tempStr.Split(new char[]{'~'});
				// Keyed by the week's end date text with the raw box text as value; items sharing
				// an end date keep the later value.
				string filterString = time[1];
				string valueString = ((TextBox)model_dltNumber.Controls[i].FindControl("dl_txtMpsF")).Text; 
				table[filterString] = valueString;
			}
			return table;
		}
	}
}
