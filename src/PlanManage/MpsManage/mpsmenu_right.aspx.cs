/*
 * Builds a weekly master production schedule grid for the one material whose ID arrives in
 * Session, and computes the grid's values in place on the page's text boxes. Page_Load loads the
 * material's quantity and control settings, the horizon length, forecasts, sales orders, parent
 * structures and status 3 task orders into the shared theDataSet, where each table is later looked
 * up by its name. DispMPSTable turns those tables into an opening period plus one row per week,
 * which model_dltMenu binds, and every later step reads and writes the TextBoxes of
 * model_dltMenu.Controls[i] as period i. The steps then run in a fixed chain: starting stock,
 * gross requirement, projected stock, MPS quantities with order-size limits, available to promise
 * and fixed-period batching, each relying on values the step before it wrote.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	///mpsmenu_right 的摘要说明。
	/// </summary>
	public class mpsmenu_right : System.Web.UI.Page
	{
		/// <summary>
		/// All four commands share theSqlConnection once PrepareSqlOperation has run;
		/// theSqlSelectCommand is reused by every loader, which resets its CommandText before each
		/// Fill.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		/// <summary>
		/// Shared store for loaded and computed tables; methods find each other's results only by
		/// table name, so the names used in Fill calls and in lookups must match exactly.
		/// </summary>
		protected System.Data.DataSet theDataSet= new DataSet();
		protected System.Web.UI.WebControls.DataList model_dtlTitle;
		/// <summary>
		/// Each item of this list is one period row from DispMPSTable; the calculation methods
		/// reach its text boxes by ID through Controls[i].
		/// </summary>
		protected System.Web.UI.WebControls.DataList model_dltMenu;

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Must come first, because every loader below depends on the commands being wired to
			// the connection.
			this.PrepareSqlOperation();//初试化sql操作

			// The material ID is copied only when ViewState has none yet, so on a postback the ID
			// captured on the first load stays in force.
			if(Session["mpsMaterID"]!=null && this.ViewState["mpsMaterID"]==null)
			{
				this.ViewState.Add("mpsMaterID",Session["mpsMaterID"].ToString());
			}

			// A parameter table passed through Session is taken over here, but ControlTable stores
			// the database values under the same key when its load succeeds, and StateBag.Add
			// replaces an existing entry.
			if(Session["mps_IDParameter"]!=null)
			{
				this.ViewState.Add("mps_IDParameter",Session["mps_IDParameter"]);
			}

			// NumberTable must run before ControlTable, because ControlTable copies the safety
			// stock from the quantity table's first row into the parameter table.
			NumberTable();
			ControlTable();//控制表
 

			// The loaders above already skip their work when the ID is missing; this check stops
			// the page before the weekly grid is built.
			if(Session["mpsMaterID"]==null)
			{
				JSUtil.Alert(this,"本网页没有得到物料编号，可能是没有点击记录行。如是其它情况，请重新开始:mpsmenu_right.aspx");
				return; 
			}


			// VistaCyc sets ForecastNumber, which the four loaders below use to size their date
			// window and DispMPSTable uses to size the grid.
			VistaCyc();

			MPSForecastTable();//预测
			SalesOrderTable();//订单
			StructionTable();//产品结构
			PlantOrderTable();//车间任务单

			// Must follow StructionTable and PlantOrderTable and come before DispMPSTable, because
			// dOrderNumber reads the table built here.
			TaskNeedTable();//计算需求量，更改theDataset子表【产品结构】中的表 【生产控制_车间任务单】

			model_dtlTitle.DataSource=TitleTable();
			model_dtlTitle.DataBind();

			// Binding here creates the list items whose text boxes all the following steps read
			// and write.
			model_dltMenu.DataSource=DispMPSTable();
			model_dltMenu.DataBind();

			// Order matters: starting stock and gross requirement must exist before projected
			// stock, projected stock before MPS, and MPS before promise and batching.
			SetPRIOR();

			CulculateGross();

			CulculatePlanAvail();

			// The flag is a database value parsed from its string form; when set, the safety stock
			// is added to each short week's net need in CulculateMpsGoods.
			if(bool.Parse(((Hashtable)ViewState["mps_IDParameter"])["考虑安全库存"].ToString()))
			{
				decimal safekeeping = decimal.Parse(((Hashtable)ViewState["mps_IDParameter"])["安全库存"].ToString());
				CulculateMpsGoods(1,safekeeping);			
			}
			else
			{
				CulculateMpsGoods(1,0);
			}
			
			CulculatePromise();
			CulculateBatchRules();


		}

		#region Web Form Designer generated code
		/// <summary>
		/// Hooks Page_Load to the Load event before the base initialisation runs.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Reads the connection string from the BrametraSqlConnectionString app setting, attaches
		/// the one shared connection to all four commands, then hands the commands to the adapter
		/// so each Fill runs theSqlSelectCommand.
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]; 
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		/// <summary>
		/// Reads the horizon length in weeks from the parameter row numbered 233 and stores it as
		/// ForecastNumber in both Session and ViewState. The setting value is tried first, then the
		/// default value, then 52; no row, or an error while reading the row, also gives 52.
		/// Example: a blank setting with a default of 26 gives 26.
		/// </summary>
		private void VistaCyc()
		{
			string strSqlText= " select 设置值,缺省值 from 系统数据_参数规则 where 参数编号= 233 ";
			int tempInt=0;//  条件在查询条件中，因此此处不用赋此值
            int tempInt2=0;

			SqlCommand theCmd=new SqlCommand();
			theCmd.Connection=this.theSqlConnection;
			theCmd.CommandText=strSqlText;
			// The connection is opened by hand for the reader and closed at the end, leaving it
			// closed so the later adapter Fill calls open and close it themselves.
			theSqlConnection.Open();
			SqlDataReader aReader =theCmd.ExecuteReader();
			
			try
			{
				if(aReader.Read())
				{
					try
					{		
						tempInt=int.Parse(aReader[0].ToString().Trim());
						Session.Add("ForecastNumber",tempInt);	
						this.ViewState.Add("ForecastNumber",tempInt);				
					}
					catch
					{
						try
						{
							tempInt2=int.Parse(aReader[1].ToString().Trim());
							Session.Add("ForecastNumber",tempInt2);	
							this.ViewState.Add("ForecastNumber",tempInt2);				
						}
						catch
						{							
							Session.Add("ForecastNumber",52);	
							this.ViewState.Add("ForecastNumber",52);								
						}
					}
				}
				else
				{					
					Session.Add("ForecastNumber",52);	
					this.ViewState.Add("ForecastNumber",52);								
				}

			}
			catch 
			{
				Session.Add("ForecastNumber",52);	
				this.ViewState.Add("ForecastNumber",52);								
			}
			aReader.Close();			
			theSqlConnection.Close();
			return;
		}

		/// <summary>
		/// Puts the on-hand quantity from the first row of the quantity table into the projected
		/// stock box of item 0, the opening period. Both loops stop after their first pass, so only
		/// the first quantity row and only item 0 are used.
		/// </summary>
		private void SetPRIOR()
		{
			decimal	AvailueNumber=0;
			if(theDataSet.Tables["物料档案_数量档案"]==null || theDataSet.Tables["物料档案_数量档案"].Rows.Count<=0)
			{ 
				AvailueNumber=0;
			}

			foreach(DataRow thisRow in theDataSet.Tables["物料档案_数量档案"].Rows)
			{
				AvailueNumber=System.Convert.ToDecimal(thisRow["现有数量"]);
				break;
			}

			for(int i=0;i<model_dltMenu.Controls.Count;i++)
			{
				((TextBox)model_dltMenu.Controls[i].FindControl("m_txtAvailue")).Text= AvailueNumber.ToString();
				break;
			}
		}

		/// <summary>
		/// Each week builds on the value just written for the week before, so this pass has to run
		/// front to back and only after gross requirements are filled.
		/// </summary>
		private void CulculatePlanAvail()
		{
			for(int i=1;i<model_dltMenu.Controls.Count;i++)
			{
				// Projected stock for week i is previous stock plus this week's receipt plus this
				// week's MPS minus this week's gross. Example: 50 + 20 + 0 - 80 = -10. Row 0 is
				// the starting stock set by SetPRIOR, so the loop starts at 1.
				decimal availNumber=decimal.Parse(((TextBox)model_dltMenu.Controls[i-1].FindControl("m_txtAvailue")).Text) + 
					decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtReceipt")).Text) +
					decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtMPS")).Text)-
					decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text);

				((TextBox)model_dltMenu.Controls[i].FindControl("m_txtAvailue")).Text= availNumber.ToString();
			}
		}

		/// <summary>
		/// Walks the weeks from iStart and plans an MPS quantity for each week whose projected
		/// stock is negative. The net need is gross minus the previous week's stock minus this
		/// week's receipt plus iSafe. Example: gross 80, previous stock 50, receipt 20, safety 10
		/// gives 80 - 50 - 20 + 10 = 20, which a minimum of 50 raises to 50. The result replaces
		/// the week's MPS box rather than adding to it.
		/// </summary>
		private void CulculateMpsGoods(int iStart, decimal iSafe)
		{
			for(int i=iStart;i<model_dltMenu.Controls.Count;i++)
			{
				decimal mpsNo=0;
				decimal availNumber=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtAvailue")).Text);
				// Only weeks short of stock get an MPS here; a week at zero or above keeps its
				// current MPS.
				if(availNumber<0)
				{
					mpsNo=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text)
						- decimal.Parse(((TextBox)model_dltMenu.Controls[i-1].FindControl("m_txtAvailue")).Text) 
						- decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtReceipt")).Text)+ iSafe;

					// The order limits come from the control settings in the ViewState parameter
					// table; a minimum of 0 leaves the need unchanged.
					decimal minOrder=decimal.Parse(((Hashtable)ViewState["mps_IDParameter"])["最小订货量"].ToString());
					decimal maxOrder=decimal.Parse(((Hashtable)ViewState["mps_IDParameter"])["最大订货量"].ToString());
					decimal orderBase=decimal.Parse(((Hashtable)ViewState["mps_IDParameter"])["订货基数"].ToString());

					if(mpsNo<minOrder)
					{
						mpsNo=minOrder;
					}

					if(orderBase!=0)
					{
						// The order of the limits matters. The minimum is applied first, the
						// result is then rounded up to a whole multiple of the order base, and
						// the maximum is applied last. Example: need 130, minimum 50, base 40
						// gives Ceiling(130/40)*40 = 160, then a maximum of 100 cuts it to 100.
						mpsNo = decimal.Ceiling(mpsNo/orderBase) * orderBase;
					}

					if(mpsNo>maxOrder)
					{
						mpsNo=maxOrder;
					}

					((TextBox)model_dltMenu.Controls[i].FindControl("m_txtMPS")).Text= mpsNo.ToString();

					// Projected stock is recomputed for every week from 1 onward, so the outer
					// loop sees later weeks already lifted by this MPS. Continuing the example,
					// the week becomes 50 + 20 + 50 - 80 = 40, and a later week that was short by
					// no more than that surplus is no longer negative.
					for(int j=1;j<model_dltMenu.Controls.Count;j++)
					{
						decimal availNumber1=decimal.Parse(((TextBox)model_dltMenu.Controls[j-1].FindControl("m_txtAvailue")).Text) + 
							decimal.Parse(((TextBox)model_dltMenu.Controls[j].FindControl("m_txtReceipt")).Text) +
							decimal.Parse(((TextBox)model_dltMenu.Controls[j].FindControl("m_txtMPS")).Text)-
							decimal.Parse(((TextBox)model_dltMenu.Controls[j].FindControl("m_txtGross")).Text);

						((TextBox)model_dltMenu.Controls[j].FindControl("m_txtAvailue")).Text= availNumber1.ToString();
					}
				}
			}
		}



		/// <summary>
		/// Fills the gross requirement box of each week according to the consumption rule in the
		/// parameter table. The take-the-larger rule is worked out inline and returns early; any
		/// other rule is handed to MethodTable, whose computed demand column is then copied into
		/// every item, the opening period included.
		/// </summary>
		private void CulculateGross()
		{
			if(ViewState["mps_IDParameter"] ==null)
				throw(new Exception("没有得到消耗算法设置，让我们重新开始，抱歉。"));

			// Weeks 1 to demandTime lie inside the demand fence, weeks up to planTime inside the
			// planning fence, and later weeks beyond both.
			int demandTime=int.Parse(((Hashtable)ViewState["mps_IDParameter"])["需求时界"].ToString());
			int planTime=int.Parse(((Hashtable)ViewState["mps_IDParameter"])["计划时界"].ToString());
			string overBound=((Hashtable)ViewState["mps_IDParameter"])["超过时界算法"].ToString().Trim();


			//需求算法
			switch(((Hashtable)ViewState["mps_IDParameter"])["消耗算法"].ToString().Trim())
			{
				case "取最大值":
					// Item 0 is skipped in this branch, so the opening period keeps whatever its
					// gross box already holds.
					for(int i=1;i<model_dltMenu.Controls.Count;i++)
					{
						// Inside the demand fence only firm orders count as gross requirement.
						if(i<=demandTime)
						{						
							((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text;
						}

						// Between the fences the larger of forecast and order is used; example:
						// forecast 100 and order 60 give 100.
						if(demandTime < i && i <= planTime)
						{
							decimal thisPrenumber=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text);
							decimal thisOrdernumber=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text);
							if(thisPrenumber <= thisOrdernumber)
							{
								((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text;
							}
							else
							{
								((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text;
							}
						}

						// Beyond the planning fence the rule text decides: a value starting with
						// 取预测值 takes the forecast alone, anything else again takes the larger of
						// the two.
						if (i>planTime)
						{
							switch (overBound.StartsWith("取预测值"))
							{
								case true:
									((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text;
									break;
								case false:
									decimal pretemp=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text);
									decimal ordertemp=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text);
									if(pretemp <= ordertemp)
									{
										((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text;
									}
									else
									{
										((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text;
									}
									break;
							}
						}
					}
					return;
			}

			// MethodTable adds 消耗算法表 to theDataSet with one row per list item in the same order,
			// which is what lets row i feed item i.
			this.MethodTable();
			for(int i=0;i<model_dltMenu.Controls.Count;i++)
			{
				((TextBox)model_dltMenu.Controls[i].FindControl("m_txtGross")).Text=theDataSet.Tables["消耗算法表"].Rows[i]["计算的需求"].ToString();
			}

		}

		//正推标准法
		private void MethodTable()
		{	
			// Builds 消耗算法表 with one row per list item, splitting each week's demand into orders
			// covered by forecast, orders not covered and forecast not yet consumed. Computed
			// demand is kept equal to covered plus uncovered orders plus unconsumed forecast, and
			// every transfer below rewrites that sum for both rows it touches.
			int demandTime=int.Parse(((Hashtable)ViewState["mps_IDParameter"])["需求时界"].ToString());
			int planTime=int.Parse(((Hashtable)ViewState["mps_IDParameter"])["计划时界"].ToString());

			DataTable resultTable = new DataTable("消耗算法表");
			resultTable.Columns.Add("日期",Type.GetType("System.String"));
			resultTable.Columns.Add("周次",Type.GetType("System.Int32"));
			resultTable.Columns.Add("包含的订单",Type.GetType("System.Decimal"));
			resultTable.Columns.Add("未包含的订单",Type.GetType("System.Decimal"));
			resultTable.Columns.Add("未消耗的预测",Type.GetType("System.Decimal"));
			resultTable.Columns.Add("计算的需求",Type.GetType("System.Decimal"));
			DataRowCollection resultRows=resultTable.Rows;

			//初始化节点
			resultRows.Add(new object[]{((TextBox)model_dltMenu.Controls[0].FindControl("m_txtDate")).Text.Trim(),0,0,0,0,0});
			for (int i=1;i<model_dltMenu.Controls.Count;i++)
			{
				// Inside the demand fence the row's demand is the order alone and nothing is left
				// over for netting.
				if(i<=demandTime)
				{
					resultRows.Add(new object[]{((TextBox)model_dltMenu.Controls[i].FindControl("m_txtDate")).Text.Trim(),i,0,0,0,decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text)});		
				}
				else
				{
					decimal pretemp=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text);
					decimal ordertemp=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text);
					// Example: forecast 100 and order 60 give covered 60, uncovered 0, unconsumed
					// 40, demand 100; forecast 50 and order 80 give covered 50, uncovered 30,
					// unconsumed 0, demand 80.
					if(pretemp>=ordertemp)
					{
						resultRows.Add(new object[]{((TextBox)model_dltMenu.Controls[i].FindControl("m_txtDate")).Text.Trim(),i,ordertemp,0,pretemp-ordertemp,pretemp});	
					}
					else
					{
						resultRows.Add(new object[]{((TextBox)model_dltMenu.Controls[i].FindControl("m_txtDate")).Text.Trim(),i,pretemp,ordertemp-pretemp,0,ordertemp});	
					}	
				}
			}

			//应用前查
			//(1)
			for(int i=demandTime+1;i<=planTime && i <resultTable.Rows.Count;i++)
			{
				// Forward pass over the planning window: a week's spare forecast absorbs uncovered
				// orders of any window week, earlier or later, until the forecast or the orders
				// run out. With the two weeks of the example, 40 spare against 30 uncovered moves
				// all 30: the first week becomes covered 90, unconsumed 10, demand 100, and the
				// second uncovered 0, demand 50.
				decimal predictNumber=Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
                if(predictNumber!=0)
				{
					DataRow[] thisrows;
					// The filter is rebuilt for each week because earlier transfers change which
					// rows still have uncovered orders.
					thisrows=resultTable.Select("未包含的订单 <> 0 and 周次 >= "+(demandTime+1)+" and 周次 <= "+planTime);
					foreach(DataRow j in thisrows)
					{
						// When this row's uncovered orders can take the whole spare forecast, the
						// forecast week counts it all as covered and the scan for this week ends.
						if(Convert.ToDecimal(j["未包含的订单"])>=predictNumber)
						{
							j["未包含的订单"] =Convert.ToDecimal(j["未包含的订单"])- predictNumber;
							j["计算的需求"] =Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
							resultTable.Rows[i]["包含的订单"] =Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							resultTable.Rows[i]["未消耗的预测"]= 0;
							resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							break;
						}
						else
						{
							//如果PRIOR待消耗的预测量耗尽则停下来
							if(predictNumber<=0) break;

							//把j中包含的订单转移到resultTable中去							
							resultTable.Rows[i]["包含的订单"] =Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(j["未包含的订单"]);	
							resultTable.Rows[i]["未消耗的预测"] = Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"])-Convert.ToDecimal(j["未包含的订单"]);
							resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							predictNumber=predictNumber-Convert.ToDecimal(j["未包含的订单"]);
							j["未包含的订单"]=0;
							j["计算的需求"]=Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
						}
					}
				}
			}



			int allNumber=resultTable.Rows.Count;
			//应用后查 
			//(1)
			
			if(((Hashtable)ViewState["mps_IDParameter"])["消耗算法"].ToString().Trim().StartsWith("反推前查"))
			{
				// With a rule starting with 反推前查, a backward pass follows: each week's remaining
				// uncovered orders are netted against spare forecast of window weeks. Example: 20
				// uncovered against 30 spare sets the uncovered amount to 0 and leaves 10 spare,
				// dropping the spare week's demand by 20.
				for(int i=demandTime+1;i<=planTime && i <resultTable.Rows.Count;i++)
				{
					decimal noUse=Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"]);
					if(noUse!=0)
					{
						DataRow[] thisrows;
						thisrows=resultTable.Select("未消耗的预测 >0 and 周次 >= "+(demandTime+1)+" and 周次 <= "+planTime);
						foreach(DataRow j in thisrows)
						{
							if(Convert.ToDecimal(j["未消耗的预测"])>=noUse)
							{
								resultTable.Rows[i]["未包含的订单"] = 0;
								resultTable.Rows[i]["计算的需求"]   = Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								j["未消耗的预测"]                  = Convert.ToDecimal(j["未消耗的预测"])- noUse;
								j["计算的需求"]                    = Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
								break;
							}
							else
							{
								//如果PRIOR待消耗的预测量耗尽则停下来
								if(noUse<=0) break;

								//把j中包含的订单转移到resultTable中去							
								resultTable.Rows[i]["未包含的订单"] =Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])-Convert.ToDecimal(j["未消耗的预测"]);
								resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								noUse=noUse-Convert.ToDecimal(j["未消耗的预测"]);
								j["未消耗的预测"]=0;
								j["计算的需求"]=Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
							}
						}
					}
				}			
			}





			//处理超过计划期的数据

			allNumber=resultTable.Rows.Count;
			// Beyond the planning fence with a rule starting with 取预测值, the computed demand is
			// simply the forecast, and the table is stored and the method returns without the
			// netting below.
			switch(((Hashtable)ViewState["mps_IDParameter"])["超过时界算法"].ToString().Trim().StartsWith("取预测值"))
			{
				case true:
					for(int i=planTime+1;i<allNumber;i++)
					{
						resultTable.Rows[i]["计算的需求"]=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text);
					}
					theDataSet.Tables.Add(resultTable);
					return;					

			}



			//处理超过计划期的数据
			//(1 参考需求时界段处理方式

			for(int i=planTime+1;i<allNumber;i++)
			{
				// Otherwise the same forward netting runs over the weeks after planTime, with the
				// Select filter bounded by the row count.
				decimal predictNumber=Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
				if(predictNumber!=0)
				{
					DataRow[] thisrows;
					thisrows=resultTable.Select("未包含的订单 <> 0 and 周次 >= "+(planTime+1)+" and 周次 <= "+allNumber);
					foreach(DataRow j in thisrows)
					{
						if(Convert.ToDecimal(j["未包含的订单"])>=predictNumber)
						{
							j["未包含的订单"] =Convert.ToDecimal(j["未包含的订单"])- predictNumber;
							j["计算的需求"] =Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
							resultTable.Rows[i]["包含的订单"] =Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							resultTable.Rows[i]["未消耗的预测"]= 0;
							resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							break;
						}
						else
						{
							//如果PRIOR待消耗的预测量耗尽则停下来
							if(predictNumber<=0) break;

							//把j中包含的订单转移到resultTable中去							
							resultTable.Rows[i]["包含的订单"] =Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(j["未包含的订单"]);	
							resultTable.Rows[i]["未消耗的预测"] = Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"])-Convert.ToDecimal(j["未包含的订单"]);
							resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							predictNumber=predictNumber-Convert.ToDecimal(j["未包含的订单"]);
							j["未包含的订单"]=0;
							j["计算的需求"]=Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
						}
					}
				}
			}

			//应用后查  参考需求时界段的处理方法
			//(2)
			if(((Hashtable)ViewState["mps_IDParameter"])["消耗算法"].ToString().Trim().StartsWith("反推前查"))
			{
				// The same backward pass as inside the planning window, applied to the weeks after
				// planTime.
				for(int i=planTime+1;i<resultTable.Rows.Count;i++)
				{
					decimal noUse=Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"]);
					if(noUse!=0)
					{
						DataRow[] thisrows;
						thisrows=resultTable.Select("未消耗的预测 >0 and 周次 >= "+(planTime+1)+" and 周次 <= "+allNumber);
						foreach(DataRow j in thisrows)
						{
							if(Convert.ToDecimal(j["未消耗的预测"])>=noUse)
							{
								resultTable.Rows[i]["未包含的订单"] = 0;
								resultTable.Rows[i]["计算的需求"]   = Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								j["未消耗的预测"]                  = Convert.ToDecimal(j["未消耗的预测"])- noUse;
								j["计算的需求"]                    = Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
								break;
							}
							else
							{
								//如果PRIOR待消耗的预测量耗尽则停下来
								if(noUse<=0) break;

								//把j中包含的订单转移到resultTable中去							
								resultTable.Rows[i]["未包含的订单"] =Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])-Convert.ToDecimal(j["未消耗的预测"]);
								resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								noUse=noUse-Convert.ToDecimal(j["未消耗的预测"]);
								j["未消耗的预测"]=0;
								j["计算的需求"]=Convert.ToDecimal(j["包含的订单"])+Convert.ToDecimal(j["未包含的订单"])+ Convert.ToDecimal(j["未消耗的预测"]);
							}
						}
					}
				}			
			}

			// The table may be added only once per request, because theDataSet rejects a second
			// table with the same name.
			theDataSet.Tables.Add(resultTable);
		}











		//反推方法1
		private void ReverseMethod()
		{
			// Builds a 消耗算法表 of week rows starting at demandTime+1, classifying forecast against
			// order as MethodTable does. Each branch ends with break, so only the first such week
			// is added.
			int demandTime=int.Parse(((Hashtable)ViewState["mps_IDParameter"])["需求时界"].ToString());
			int planTime=int.Parse(((Hashtable)ViewState["mps_IDParameter"])["计划时界"].ToString());

			DataTable resultTable = new DataTable("消耗算法表");
			resultTable.Columns.Add("日期",Type.GetType("System.String"));
			resultTable.Columns.Add("包含的订单",Type.GetType("System.Decimal"));
			resultTable.Columns.Add("未包含的订单",Type.GetType("System.Decimal"));
			resultTable.Columns.Add("未消耗的预测",Type.GetType("System.Decimal"));
			resultTable.Columns.Add("计算的需求",Type.GetType("System.Decimal"));


			for (int i=demandTime+1;i<model_dltMenu.Controls.Count;i++)
			{
				DataRow thisrow=resultTable.NewRow();
				thisrow["日期"]=((TextBox)model_dltMenu.Controls[i].FindControl("m_txtDate")).Text;
				decimal preNumber=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPre")).Text);
				decimal orderNumber=decimal.Parse(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text);
				if(preNumber>orderNumber)
				{
					thisrow["包含的订单"]=orderNumber;
					thisrow["未包含的订单"]=0;
					thisrow["未消耗的预测"]=preNumber-orderNumber;
					thisrow["计算的需求"]=preNumber;
					resultTable.Rows.Add(thisrow);
					break;
				}
				else if(preNumber<orderNumber)
				{
					thisrow["包含的订单"]=preNumber;
					thisrow["未包含的订单"]=orderNumber-preNumber;
					thisrow["未消耗的预测"]=0;
					thisrow["计算的需求"]=orderNumber;
					resultTable.Rows.Add(thisrow);
					break;
				}
				else
				{
					thisrow["包含的订单"]=preNumber;
					thisrow["未包含的订单"]=0;
					thisrow["未消耗的预测"]=0;
					thisrow["计算的需求"]=preNumber;
					resultTable.Rows.Add(thisrow);
					break;
				}

			}

			// For each row with no uncovered orders, its spare forecast is moved onto uncovered
			// orders of later rows up to planTime, each transfer keeping demand equal to covered
			// plus uncovered plus spare.
			for(int i=0;i<planTime-1;i++)
			{
				if(Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])==0)
				{
					for(int j=i+1;j<planTime;j++)
					{
						if(Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"])>0)
						{
							if(Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"])>=Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]))
							{
								resultTable.Rows[j]["未包含的订单"]=Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"])-Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								resultTable.Rows[j]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[j]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[j]["未消耗的预测"]);
								resultTable.Rows[i]["包含的订单"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								resultTable.Rows[i]["未消耗的预测"]=0;
								resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
							}
							else
							{
								resultTable.Rows[i]["包含的订单"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"]);
								resultTable.Rows[i]["未消耗的预测"]=Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"])-Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"]);
								resultTable.Rows[i]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[i]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[i]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[i]["未消耗的预测"]);
								resultTable.Rows[j]["未包含的订单"]=0;
								resultTable.Rows[j]["计算的需求"]=Convert.ToDecimal(resultTable.Rows[j]["包含的订单"])+Convert.ToDecimal(resultTable.Rows[j]["未包含的订单"])+ Convert.ToDecimal(resultTable.Rows[j]["未消耗的预测"]);
							}
						}
					}
				}
			}

			int allNumber=resultTable.Rows.Count;
			string overBound=((Hashtable)ViewState["mps_IDParameter"])["超过时界算法"].ToString().Trim();
			if(overBound.StartsWith("取预值"))
			{
				for (int i=planTime+1;i<allNumber;i++)
				{						
					DataRow thisrow=resultTable.NewRow();
					thisrow["计算的需求"]=model_dltMenu.Controls[i];

				}
			}
		}




		/// <summary>
		/// Builds the rows model_dltMenu binds: an opening period from 1 January of this year to
		/// the Saturday before this week, then one Sunday-to-Saturday row per week of the horizon,
		/// starting with this week. Each row gets forecast, open orders and receipts summed over
		/// its dates; gross, stock, MPS and promise stay empty in the table and are written onto
		/// the list items by the later steps.
		/// </summary>
		private DataTable DispMPSTable()
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("Date",Type.GetType("System.String"));			//日期
			dt.Columns.Add("PreNumber",Type.GetType("System.Decimal"));		//预测量
			dt.Columns.Add("OrderNumber",Type.GetType("System.Decimal"));	//订单量
			dt.Columns.Add("GrossNumber",Type.GetType("System.Decimal"));	//毛量
			dt.Columns.Add("ReceiptNumber",Type.GetType("System.Decimal"));	//进量
			dt.Columns.Add("AvailueNumber",Type.GetType("System.Decimal"));	//可用量
			dt.Columns.Add("MPSNo",Type.GetType("System.Decimal"));			//MPS
			dt.Columns.Add("PromiseNumber",Type.GetType("System.Decimal"));	//预量
			// Date is the key, so two rows with the same period text would be rejected.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["Date"]};				//主键


			//预测长度
			int ForecastNumber;
			try
			{
				// The +1 counts the opening row: with 52 stored, the table gets 1 + 52 = 53 rows.
				// Without a usable ViewState value, 52 is used without the +1, giving 52 rows.
				ForecastNumber=int.Parse(ViewState["ForecastNumber"].ToString()) + 1;
			}
			catch
			{
				ForecastNumber=52;
			}

            // 加入初始时段
			string thisTimeSpan=System.DateTime.Today.Year.ToString() + "-1-1" + "~" + this.SundayOfWeek().AddDays(-1).ToShortDateString();
			DataRow resultRow=dt.NewRow();
			resultRow["Date"]=thisTimeSpan;	
			string[] aTime =thisTimeSpan.Split('~');
			resultRow["PreNumber"]=this.dPreNumber(System.Convert.ToDateTime(aTime[0]),this.SundayOfWeek().AddDays(-1));			//预测量：从最初日期开始
			resultRow["OrderNumber"]=this.dOrderNumber(System.Convert.ToDateTime(aTime[0]),this.SundayOfWeek().AddDays(-1));		//订单量：从最初日期开始
			resultRow["ReceiptNumber"]=this.dReceiptNumber(System.Convert.ToDateTime(aTime[0]),this.SundayOfWeek().AddDays(-1));	//车间任务单量：从最初日期开始	
			dt.Rows.Add(resultRow);

			for(int i=0;i<ForecastNumber-1;i++)
			{
				// Loop pass i covers the Sunday of this week plus 7·i days through the matching
				// Saturday; example: i = 2 is the week two weeks ahead.
				thisTimeSpan=this.SundayOfWeek().AddDays(i*7).ToShortDateString() + "~" + this.SaturdayOfWeek().AddDays(i*7).ToShortDateString();
				resultRow=dt.NewRow();
				resultRow["Date"]=thisTimeSpan;
				resultRow["PreNumber"]=this.dPreNumber(this.SundayOfWeek().AddDays(i*7),this.SaturdayOfWeek().AddDays(i*7));
				resultRow["OrderNumber"]=this.dOrderNumber(this.SundayOfWeek().AddDays(i*7),this.SaturdayOfWeek().AddDays(i*7));
				resultRow["ReceiptNumber"]=this.dReceiptNumber(this.SundayOfWeek().AddDays(i*7),this.SaturdayOfWeek().AddDays(i*7)); 	
				dt.Rows.Add(resultRow);
			}
			return dt;

		}

		//预测表
		private void MPSForecastTable()
		{
			// Loads this material's forecast lines from 1 January of this year to the Saturday
			// ending the horizon, ForecastNumber weeks after this week's Saturday, into
			// 计划管理_MPS预测; with no material ID it loads nothing.
			int ForecastNumber=52;//预测期间
			string strForecast;
			if(ViewState["mpsMaterID"]!=null)
			{
				strForecast=ViewState["mpsMaterID"].ToString().Trim();
			}
			else
			{
				return;
			}
			if(ViewState["ForecastNumber"]!=null)
			{
				ForecastNumber=int.Parse(ViewState["ForecastNumber"].ToString().Trim());
			}
			theSqlSelectCommand.CommandText= "Select 需求数量,需求日期 From 计划管理_MPS预测 where 物料编号 = @MaterID" 
				+ " and 需求日期 >= '" 
				+ System.DateTime.Today.Year.ToString() + "-1-1" 
				+"' and 需求日期 <= '"
				+ SaturdayOfWeek().AddDays(ForecastNumber*7).ToShortDateString() +"'";
			// Clearing first matters because the same command object carries its parameters from
			// one loader to the next.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@MaterID",SqlDbType.NVarChar).Value=strForecast;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MPS预测");
			}
			catch(Exception ee)
			{
				// A failed load only alerts with the exception text; dPreNumber returns 0 whenever
				// the forecast table is missing or empty.
				JSUtil.Alert(this,"[计划管理_MPS预测]数据源有问题，请和管理员联系。"+ee.ToString());
			}
		}

		//销售订单
		private void SalesOrderTable()
		{
			// Loads quantity, shipped quantity and planned ship date of this material's sales
			// order lines over the same window as the forecast, sorted by ship date.
			int ForecastNumber=52;//预测期间
			if(ViewState["mpsMaterID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号，请从头再来。");
				return;  
			}
			if(ViewState["ForecastNumber"]!=null)
			{
				ForecastNumber=int.Parse(ViewState["ForecastNumber"].ToString().Trim());
			}

			string thisDate=SaturdayOfWeek().AddDays(ForecastNumber*7).ToShortDateString();
			string thisBeginDate=System.DateTime.Today.Year + "-1-1" ;

			theSqlSelectCommand.CommandText= "select 数量,累计发货数量,预发日期 from 销售订单_订单子表 where 物料编号 = @MaterID" 
				+ " and 预发日期 >= '" + thisBeginDate.Trim()  
				+ "' and 预发日期 <= '" +thisDate.Trim() +"'";
			theSqlSelectCommand.CommandText+=" order by 预发日期";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@MaterID",SqlDbType.NVarChar).Value=ViewState["mpsMaterID"].ToString().Trim();
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"销售订单_订单子表");
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this,"[销售订单_订单子表]数据源有问题，请和管理员联系。"+ee.ToString());
			}
		}

		//产品结构
		private void StructionTable()
		{
			if(ViewState["mpsMaterID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号，请从头再来。");
				return; 
			}
			// Finds every structure line in which this material is the component; the parent ID is
			// renamed 物料编号 so TaskNeedTable can relate it to task orders by that column name.
			theSqlSelectCommand.CommandText= "select 父项编号 as 物料编号,构成数量 from 产品结构_结构文件 where 子项编号 =  @MaterID";

			theSqlSelectCommand.CommandText+=" order by 父项编号";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@MaterID",SqlDbType.NVarChar).Value=ViewState["mpsMaterID"].ToString().Trim();

			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch
			{
				JSUtil.Alert(this,"[产品结构_结构文件]数据源有问题，请和管理员联系。");
			}
		}

		//生产任务单
		private void PlantOrderTable()
		{
			if(ViewState["mpsMaterID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号，请从头再来。");
				return; 
			}


			int ForecastNumber=52;//预测期间
			if(ViewState["ForecastNumber"]!=null)
			{
				ForecastNumber=int.Parse(ViewState["ForecastNumber"].ToString().Trim());
			}
			string thisDate=SaturdayOfWeek().AddDays(ForecastNumber*7).ToShortDateString();
			string thisBeginDate=System.DateTime.Today.Year + "-1-1";

			// Loads status 3 task orders of every material in the window, not just this one:
			// dReceiptNumber filters them down to this material, while TaskNeedTable matches them
			// against the parents found by StructionTable.
			theSqlSelectCommand.CommandText="select 物料编号,需求数量,计划开工日期 from 生产控制_车间任务单 where 状态 = 3 ";
			theSqlSelectCommand.CommandText+=" and 计划开工日期 >= '" + thisBeginDate.Trim()
				+"' and 计划开工日期 <= '"+thisDate.Trim()+"'";

			theSqlSelectCommand.CommandText+=" order by 物料编号";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"生产控制_车间任务单");
			}
			catch
			{
				JSUtil.Alert(this,"[生产控制_车间任务单]数据源有问题，请和管理员联系。");
			}
		}

		//承诺量
		private void CulculatePromise()
		{
			// Available to promise for each week after the opening period is that week's MPS minus
			// its order quantity; example: MPS 50 and order 30 give 20. Item 0 is left unchanged.
			for(int i=1;i<model_dltMenu.Controls.Count;i++)
			{
				((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPromise")).Text= System.Convert.ToString(System.Convert.ToDecimal(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtMPS")).Text)- System.Convert.ToDecimal(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtOrder")).Text));
			}
		}

		//批量规则
		private void CulculateBatchRules()
		{
			// Reads the lot rule and the fixed period straight from the control table rather than
			// from the ViewState parameters; a blank or zero period leaves the schedule unchanged.
			string strBatchRule=theDataSet.Tables["物料档案_控制档案"].Rows[0]["批量原则"].ToString().Trim();
			int lotFixTime=0;
			if(theDataSet.Tables["物料档案_控制档案"].Rows[0]["固定周期"].ToString().Trim()!="")
			{
				lotFixTime=System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["固定周期"]);
			}
			if(lotFixTime==0)
			{
				return;
			}
			// Under the fixed-period rule, weeks from 1 on are grouped in blocks of lotFixTime and
			// each block's MPS is moved onto its first week. Example with a period of 3: weeks 1,
			// 2, 3 with MPS 0, 40, 20 become 60, 0, 0, and the next block starts at week 4.
			if(strBatchRule.StartsWith("固定周期"))
			{

				for(int i=1;i<model_dltMenu.Controls.Count;i++)
				{
					decimal tempdata=0;
					for(int j=i+1;j<i+lotFixTime && j<model_dltMenu.Controls.Count;j++)
					{
						tempdata=tempdata+System.Convert.ToDecimal(((TextBox)model_dltMenu.Controls[j].FindControl("m_txtMPS")).Text);
						((TextBox)model_dltMenu.Controls[j].FindControl("m_txtMPS")).Text="0";
					}
					((TextBox)model_dltMenu.Controls[i].FindControl("m_txtMPS")).Text=System.Convert.ToString(System.Convert.ToDecimal(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtMPS")).Text)+tempdata);
					// Adding lotFixTime - 1 here, plus the loop's own increment, moves i to the
					// first week of the next block.
					i=i+lotFixTime-1;
				}
				// Promise at the first week of each block is then reduced by the orders of the
				// block's other weeks; example: orders 10 and 5 in weeks 2 and 3 take 15 off week
				// 1's promise.
				for(int i=1;i<model_dltMenu.Controls.Count;i++)
				{
					decimal tempdata=0;
					for(int j=i+1;j<i+lotFixTime && j<model_dltMenu.Controls.Count;j++)
					{
						tempdata=tempdata+System.Convert.ToDecimal(((TextBox)model_dltMenu.Controls[j].FindControl("m_txtOrder")).Text);
					}
					((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPromise")).Text=System.Convert.ToString(System.Convert.ToDecimal(((TextBox)model_dltMenu.Controls[i].FindControl("m_txtPromise")).Text)-tempdata);
					i=i+lotFixTime-1;
				}
			}
		}

		private void ControlTable()//控制
		{
			if(ViewState["mpsMaterID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号，请从头再来。");
				return; 
			}
			// Loads the material's control settings and copies those the calculations need into a
			// Hashtable kept in ViewState as mps_IDParameter; a failed load alerts and returns
			// before that table is built.
			theSqlSelectCommand.CommandText= "select 批量原则,固定周期,最大订货量,最小订货量,超过时界算法,车间订单消耗,考虑安全库存,消耗算法,MRP提前期,计划时界,需求时界,订货基数 from " 
				+ " 物料档案_控制档案 where 物料编号 = @MaterID";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@MaterID",SqlDbType.NVarChar).Value=ViewState["mpsMaterID"].ToString().Trim();

			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch
			{
				JSUtil.Alert(this,"[物料档案_控制档案]数据源有问题，请和管理员联系。");
				return;
			}
			//将必要参数装入哈希表
			Hashtable mps_IDParameter=new Hashtable(10);
			mps_IDParameter["最大订货量"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["最大订货量"];
			mps_IDParameter["最小订货量"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["最小订货量"];
			mps_IDParameter["超过时界算法"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["超过时界算法"];
			mps_IDParameter["车间订单消耗"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["车间订单消耗"];
			mps_IDParameter["考虑安全库存"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["考虑安全库存"];
			mps_IDParameter["消耗算法"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["消耗算法"];
			mps_IDParameter["MRP提前期"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["MRP提前期"];
			mps_IDParameter["计划时界"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"];
			mps_IDParameter["需求时界"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"];
			mps_IDParameter["订货基数"]=theDataSet.Tables["物料档案_控制档案"].Rows[0]["订货基数"];
			// Safety stock comes from the quantity table, so NumberTable must have filled it
			// before this line runs.
			mps_IDParameter["安全库存"]=theDataSet.Tables["物料档案_数量档案"].Rows[0]["安全库存"];
			// Being in ViewState, the table travels with the page and is read by CulculateGross,
			// CulculateMpsGoods, dOrderNumber and Page_Load.
			ViewState.Add("mps_IDParameter",mps_IDParameter);
		} 

		private void NumberTable()//数量
		{
			if(ViewState["mpsMaterID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号，请从头再来。");
				return; 
			}
			// Loads on-hand quantity and safety stock into 物料档案_数量档案; SetPRIOR and ControlTable
			// each read its first row.
			theSqlSelectCommand.CommandText= "select 现有数量,安全库存 from 物料档案_数量档案 where 物料编号 = @MaterID";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@MaterID",SqlDbType.NVarChar).Value=ViewState["mpsMaterID"].ToString().Trim();
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_数量档案");
			}
			catch
			{
				JSUtil.Alert(this,"[物料档案_数量档案]数据源有问题，请和管理员联系。");
			}
		}

		private void TaskNeedTable()
		{
			// Turns the parents' task orders into demand on this material: each task order of a
			// parent becomes a row of its quantity times the parent's build quantity, dated by its
			// planned start. Example: a parent order of 10 with 3 per parent gives 30.
			DataTable dt=new DataTable("车间任务单");
			dt.Columns.Add("需求数量",Type.GetType("System.Decimal"));
			dt.Columns.Add("计划开工日期",Type.GetType("System.DateTime"));	

			// The final false creates the relation without constraints, so duplicate parent IDs in
			// the structure table are accepted.
			theDataSet.Relations.Add("rlsID",
				theDataSet.Tables["产品结构_结构文件"].Columns["物料编号"],
				theDataSet.Tables["生产控制_车间任务单"].Columns["物料编号"],
				false);
			foreach(DataRow c0Row in theDataSet.Tables["产品结构_结构文件"].Rows)
			{
				foreach (DataRow c2Row in c0Row.GetChildRows("rlsID"))
				{
					DataRow thisRow=dt.NewRow();
					thisRow["需求数量"] = System.Convert.ToDecimal(c2Row["需求数量"]) * System.Convert.ToDecimal(c0Row["构成数量"]);
					thisRow["计划开工日期"] = c2Row["计划开工日期"];
					dt.Rows.Add(thisRow);
				}
			}
			// The structure rows are cleared once converted, and the new table is stored as 车间任务单,
			// the name dOrderNumber looks up.
			theDataSet.Tables["产品结构_结构文件"].Clear();	
			theDataSet.Tables.Add(dt);
		}

		private decimal dPreNumber(DateTime timeStart,DateTime timeEnd)
		{
			// Sums forecast quantities whose demand date lies from timeStart through timeEnd, both
			// ends included, with the dates written as short-date text in the filter.
			if(theDataSet.Tables["计划管理_MPS预测"]!=null && theDataSet.Tables["计划管理_MPS预测"].Rows.Count>0)
			{
				decimal preNumber=0;
				string thisfilter;
				thisfilter="需求日期 >= '"+ timeStart.ToShortDateString().Trim()+"' and 需求日期 <= '"+timeEnd.ToShortDateString().Trim()+"'";

				DataRow[] dr;
				dr=theDataSet.Tables["计划管理_MPS预测"].Select(thisfilter,"需求日期");
				foreach(DataRow c in dr)
				{
					preNumber=preNumber+System.Convert.ToDecimal(c["需求数量"]);
				}
				return preNumber;
			}
			else
			{
				return 0;
			}
		}

		private decimal  dOrderNumber(DateTime timeStart,DateTime timeEnd)
		{
			// Sums open sales order quantity, ordered minus shipped, for the period, and adds
			// dependent demand from 车间任务单 when the 车间订单消耗 setting is true. Example: a line of 100
			// with 40 shipped adds 60.
			decimal preNumber=0;

			//考虑订单量问题 
			if(theDataSet.Tables["销售订单_订单子表"]!=null && theDataSet.Tables["销售订单_订单子表"].Rows.Count>0)
			{ 
				string thisfilter;

				// Dates are written as #MM/dd/yyyy# in the invariant culture, and the end bound is
				// the day after timeEnd compared with <, so any time of day on timeEnd still
				// counts.
				thisfilter="预发日期 >= #"+ timeStart.ToString("MM/dd/yyyy",CultureInfo.InvariantCulture)+"#";
				thisfilter=thisfilter+ "  and 预发日期 < #" +timeEnd.AddDays(1).ToString("MM/dd/yyyy",CultureInfo.InvariantCulture)+"#";

				DataRow[] dr;

				dr=theDataSet.Tables["销售订单_订单子表"].Select(thisfilter);
				foreach(DataRow c in dr)
				{	  
					preNumber=preNumber+System.Convert.ToDecimal(c["数量"]) - System.Convert.ToDecimal(c["累计发货数量"]);
				}
			}


			//考虑车间任务单消耗
			bool thisDo;
			// Without the parameter table in ViewState the dependent demand is left out.
			if(ViewState["mps_IDParameter"]!=null)
			{
				thisDo=bool.Parse(((Hashtable)ViewState["mps_IDParameter"])["车间订单消耗"].ToString());
			}
			else
			{
				thisDo=false;
			}

			if(theDataSet.Tables["车间任务单"]!=null)
			{
				if(thisDo && theDataSet.Tables["车间任务单"].Rows.Count>0)
				{ 
					string thisfilter;

					thisfilter="计划开工日期 >= #"+ timeStart.ToString("MM/dd/yyyy",CultureInfo.InvariantCulture)+"#";
					thisfilter=thisfilter+ "  and 计划开工日期 < #" +timeEnd.AddDays(1).ToString("MM/dd/yyyy",CultureInfo.InvariantCulture)+"#";

					DataRow[] dr;

					dr=theDataSet.Tables["车间任务单"].Select(thisfilter);
					foreach(DataRow c in dr)
					{	  
						preNumber=preNumber+System.Convert.ToDecimal(c["需求数量"]);
					}
				}
			} 
			return preNumber;
		}

		private decimal dReceiptNumber(DateTime timeStart,DateTime timeEnd)
		{

			// Receipts are summed from the status 3 task orders of this item whose planned start
			// falls in the week.
			if(theDataSet.Tables["生产控制_车间任务单"]!=null && theDataSet.Tables["生产控制_车间任务单"].Rows.Count>0)
			{
				string thisfilter;
				decimal preNumber=0;
				// The period ends are compared as short-date text, both included; the material ID
				// has its single quotes doubled so it stays one literal inside the filter.
				thisfilter="计划开工日期 >= '"+ timeStart.ToShortDateString()+"' and 计划开工日期 <= '"+timeEnd.ToShortDateString()+"'";
				thisfilter=thisfilter+" and 物料编号 = '"+ViewState["mpsMaterID"].ToString().Trim().Replace("'","''")+"'";

				DataRow[] dr;
				dr=theDataSet.Tables["生产控制_车间任务单"].Select(thisfilter,"计划开工日期");
				foreach(DataRow c in dr)
				{	  
					preNumber=preNumber+System.Convert.ToDecimal(c["需求数量"]);
				}
				return preNumber;
			}

			return 0;
		}


		/*
		 * 标题表
		 */
		private DataTable TitleTable()
		{
			// A single row of nine header texts for model_dtlTitle.
			DataTable dtNew = new DataTable();
			dtNew.Columns.Add("Title1",Type.GetType("System.String"));
			dtNew.Columns.Add("Title2",Type.GetType("System.String"));
			dtNew.Columns.Add("Title3",Type.GetType("System.String"));
			dtNew.Columns.Add("Title4",Type.GetType("System.String"));
			dtNew.Columns.Add("Title5",Type.GetType("System.String"));
			dtNew.Columns.Add("Title6",Type.GetType("System.String"));
			dtNew.Columns.Add("Title7",Type.GetType("System.String"));
			dtNew.Columns.Add("Title8",Type.GetType("System.String"));
			dtNew.Columns.Add("Title9",Type.GetType("System.String"));
			dtNew.Rows.Add(new object[]{"确定MPS订货","日期","预测量","订单量","毛需求量","计划接收量","预计可用量","MPS订货","可承若量"});
			return dtNew;
		}




		//测试表
		private  DataTable CreatTable()
		{
			// Builds a two-column table with six fixed date and text rows.
			DataTable dt = new DataTable();
			dt.Columns.Add("Date",Type.GetType("System.String"));
			dt.Columns.Add("Last",Type.GetType("System.String"));
			dt.Rows.Add(new object[]{"2002-9-4","Tom"}); 
			dt.Rows.Add(new object[]{"2002-9-10","Mary"}); 
			dt.Rows.Add(new object[]{"2002-8-16","Jones"}); 
			dt.Rows.Add(new object[]{"2002-9-16","Angle"}); 
			dt.Rows.Add(new object[]{"2002-8-22","Smith"}); 
			dt.Rows.Add(new object[]{"2002-8-28","Clark"}); 
			return dt;
		}

		private DateTime SaturdayOfWeek()
		{
			// Weeks run Sunday to Saturday; this returns the Saturday on or after today, for
			// example today itself on a Saturday and today plus 3 on a Wednesday.
			if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
				return DateTime.Today.AddDays(6);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
				return DateTime.Today.AddDays(5);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
				return DateTime.Today.AddDays(4);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
				return DateTime.Today.AddDays(3);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
				return DateTime.Today.AddDays(2);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
				return DateTime.Today.AddDays(1);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
				return DateTime.Today;
			return DateTime.Today;
					
		}

		private DateTime SundayOfWeek()
		{

			// Returns the Sunday on or before today, so SundayOfWeek through SaturdayOfWeek spans
			// the current seven-day week; a Wednesday gives today minus 3.
			if (DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
				return DateTime.Today;
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
				return DateTime.Today.AddDays(-1);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
				return DateTime.Today.AddDays(-2);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
				return DateTime.Today.AddDays(-3);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
				return DateTime.Today.AddDays(-4);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
				return DateTime.Today.AddDays(-5);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
				return DateTime.Today.AddDays(-6);
			return DateTime.Today;
		}

	}
}
