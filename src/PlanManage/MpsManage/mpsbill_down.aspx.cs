/*
 * Builds and saves a weekly master production schedule for one material on an ASP.NET page. Each
 * request loads the material's control, stock, forecast, sales-order, work-order and
 * product-structure rows into one shared DataSet. It then builds a week-by-week table that is
 * bound to the dltData list on the first request or copied into it on a postback. Gross
 * requirements, projected available, suggested MPS quantities and promise values are then worked
 * out directly in the list's text boxes. The material number comes from Session on the first
 * request and is kept in ViewState for postbacks. The demand and planning time fences split the
 * weeks into locked, editable and outer zones, and when a save flag is in Session the weeks are
 * written back to the master schedule table.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;


	public class mpsbill_down : System.Web.UI.Page
	{
		#region 项目生成的成员变量
		/// <summary>
		/// The one select command is reused by every loader. Each loader sets its own CommandText,
		/// clears and refills Parameters, then calls Fill on the shared adapter, so the loaders
		/// have to run one after another.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// Only the connection string is set here. The adapter's Fill opens and closes a closed
		/// connection by itself, so the loaders need no explicit Open.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Every loaded and derived table lives in this DataSet under its table name, and later
		/// steps look the tables up by those names. A step that throws therefore leaves the steps
		/// after it without the table they expect.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		/// <summary>
		/// Item 0 of this list is the opening-balance row and items 1 to iCyc are the planning
		/// weeks. The calculation methods read and write the text boxes of these items (txtPre,
		/// txtOrder, txtGross, txtPlan, txtAvailue, txtMps, txtPromise) and the chkOk box as the
		/// working copy of the schedule.
		/// </summary>
		protected System.Web.UI.WebControls.DataList dltData;
		protected System.Web.UI.WebControls.DataList dltTitle;
	
		/// <summary>
		/// Number of planning weeks, set by VistaCyc at the start of each request and used as the
		/// last week index in DataTable and GrossTable.
		/// </summary>
		protected int iCyc;
		#endregion


		/// <summary>
		/// Runs the whole request in a fixed order: load the source tables, build or refresh the
		/// week rows, then derive gross, available, MPS and promise in that sequence. Each step
		/// reads text boxes written by the step before it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
			// Read before the material check, because the week count does not depend on the
			// material.
			iCyc = VistaCyc();

			// On a first request without a material there is nothing to load. On a postback the
			// ViewState copy below is used instead, so Session may be empty then.
			if (!IsPostBack && Session["mpsMaterID"] == null)
			{
				JSUtil.Alert(this,"本网页没有得到物料编号，可能是没有点击记录行。请重新开始");
				return;
			}
			// The value is copied only once, so a later change in Session does not switch a
			// running page to another material. All loaders read ViewState, not Session.
			if (Session["mpsMaterID"] != null && ViewState["mpsMaterID"] == null) 
			{
				ViewState.Add("mpsMaterID",Session["mpsMaterID"].ToString());
			}

			try 
			{
				// ControlTable has to run first, because CheckContent, DataTable and the
				// calculation steps read the fences and order rules from its row. StructTable and
				// PlantTable have to run before TaskTable, which joins them.
				ControlTable();
				// On a postback this validates the MPS values typed into the editable weeks before
				// anything is recalculated from them.
				CheckContent();
				MpsTable();
				SalesTable();
				PlantTable();
				NumberTable();
				StructTable();
				TaskTable();
			}
			catch (Exception ex) 
			{
				JSUtil.Alert(this,ex.Message.ToString());
				return;
			}
			


			// On the first request the list has no items yet, so the new table becomes the data
			// source and the items are created from its rows.
			if (!IsPostBack) 
			{
				dltData.DataSource = DataTable();
				dltData.DataBind();
			}

			// On a postback the items already exist from ViewState. DataTable rebuilds the rows,
			// keeping the typed MPS values of the editable weeks, and DoDataBind writes them into
			// the existing text boxes instead of rebinding.
			if (IsPostBack) 
			{
				DataTable();
				DoDataBind();
			}



			try 
			{
				// These calls have to stay in this order. GrossTable reads txtPre and txtOrder,
				// and dGross writes txtGross. dAvailue needs txtGross, dMps needs txtAvailue and
				// recalculates it, dPromise needs the final txtAvailue and txtMps, and Aspect
				// styles the result.
				GrossTable();
				dGross();
				dAvailue();
				dMps();
				dPromise();
				Aspect();
			}
			catch(Exception ex) 
			{
				JSUtil.Alert(this,"程序将中止,请和系统管理员联系.原因是:" + ex.ToString());
				return;	
			}

            //检查是否有保存标志，有则存盘
            if ( IsPostBack && Session["SaveVar"]!=null && Session["SaveVar"].Equals("SaveVar")) 
			{
				try
				{
					// Saving comes after all calculations, so the rows written reflect the freshly
					// recalculated text boxes. If saving throws, the method returns before the
					// flag is removed, so the flag stays in Session.
					SaveContent();
				}
				catch (Exception ex) 
				{
					JSUtil.Alert(this,ex.ToString());
					return;
				}//end of try..catch
				// 完成后从 Session 中清除标志变量
				Session.Remove("SaveVar");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises the Init event, so the handlers added in InitializeComponent just
			// above, including mpsbill_down_Init, are attached in time to run for this request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

			this.Init += new System.EventHandler(mpsbill_down_Init);
			
		}
		#endregion

		/// <summary>
		/// Points all four commands at one connection and hands them to the adapter. SaveContent
		/// later replaces the adapter's insert, update and delete commands with builder-generated
		/// ones.
		/// </summary>
		private void PrepareSqlOperation() 
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// CaseSensitive makes string comparisons in DataTable.Select filters exact, so the
			// material number in dPlan's filter must match the case stored in the work-order rows.
			theDataSet.CaseSensitive = true;

			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			// theSqlDataAdapter
			//
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;

			theDataSet.CaseSensitive = true;
		
		}

		

		private DataTable TitleTable ()
		{
			DataTable myTa = new System.Data.DataTable();
			myTa.Columns.Add("Title1",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title2",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title3",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title4",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title5",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title6",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title7",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title8",System.Type.GetType("System.String"));
			myTa.Columns.Add("Title9",System.Type.GetType("System.String"));
			myTa.Rows.Add(new Object[] {"确定MPS计划","日期","预测量","订单量","毛需求量","计划接收量","预计可用量","MPS计划","可承若量"});
			return myTa;
		}

		/// <summary>
		/// Builds the display table 数据显示表. Row 0 spans from the first day of the year to the
		/// Saturday before the current week and carries the on-hand quantity as its available
		/// value. Each further row covers one Sunday-to-Saturday week with its forecast, open order
		/// and planned receipt totals. Gross, available, MPS and promise start at 0 because later
		/// steps derive them from the text boxes.
		/// </summary>
		private System.Data.DataTable DataTable() 
		{
			int DTF=0,PTF=0;

			decimal decAvailue = new decimal(0);

			DateTime timeCurrent = System.DateTime.Today;

			// The first day of the current year, parsed from a year-month-day string.
			DateTime timeStart = System.DateTime.Parse(System.DateTime.Today.Year.ToString()+ "-1-1");

			decAvailue = new decimal(0);
			
			try 
			{
				// Any failed conversion of the two fences or the on-hand quantity, such as a
				// database null, becomes one message naming the material.
				DTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"]);
				PTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"]);
				decAvailue = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Rows[0]["现有数量"]);	
			}
			catch 
			{
				throw new Exception(theDataSet.Tables["物料档案_数量档案"].Rows[0]["物料编号"].ToString() + "[需求时界],[计划时界],[现有数量]是例外，请和系统管理员联系。");
			}


			DataTable myTa = new System.Data.DataTable("数据显示表");
			myTa.Columns.Add("Date",System.Type.GetType("System.String"));
			myTa.Columns.Add("Pre",System.Type.GetType("System.String"));
			myTa.Columns.Add("Order",System.Type.GetType("System.String"));
			myTa.Columns.Add("Gross",System.Type.GetType("System.String"));
			myTa.Columns.Add("Plan",System.Type.GetType("System.String"));
			myTa.Columns.Add("Availue",System.Type.GetType("System.String"));
			myTa.Columns.Add("Mps",System.Type.GetType("System.String"));
			myTa.Columns.Add("Promise",System.Type.GetType("System.String"));

			myTa.Rows.Add(new object[] {timeStart.ToShortDateString() + "~" + SundayOfWeek().AddDays(-1).ToShortDateString(),dForecast(timeStart,SundayOfWeek().AddDays(-1)),dOrder(timeStart,SundayOfWeek().AddDays(-1)),0,dPlan(timeStart,SundayOfWeek().AddDays(-1)),decAvailue,0,0} );
		
			// Loop index i is row i+1. For example, if today is a Wednesday, SundayOfWeek is three
			// days back, so row 1 covers that Sunday to the coming Saturday and row 2 the seven
			// days after it.
			for (int i = 0; i < iCyc ; i++) 
			{
				// 首行是期初库存

				DateTime timeCycleStart = SundayOfWeek().AddDays(i * 7) ;
				DateTime timeCycleEnd = SaturdayOfWeek().AddDays(i * 7);

				DataRow myRow = myTa.NewRow();
				myRow["Date"] = timeCycleStart.ToShortDateString() + "~" + timeCycleEnd.ToShortDateString();
				myRow["Pre"] = dForecast(timeCycleStart,timeCycleEnd);
				myRow["Order"] = dOrder(timeCycleStart,timeCycleEnd);
				myRow["Gross"] = 0;											// 已有公式推导，不考虑初值
				myRow["Plan"] = dPlan(timeCycleStart,timeCycleEnd);
				myRow["Availue"] = 0;												// 已有公式推导，不考虑初值
				myRow["Mps"] = 0;
				myRow["Promise"] = 0;
				myTa.Rows.Add(myRow);
			}

			// 从控件得到已有计划重新整理计划
			int iCount=dltData.Controls.Count;
			// On a postback the MPS values typed into weeks DTF+1 to PTF are carried into the
			// rebuilt rows. These are the weeks Aspect makes editable, and CheckContent has
			// already checked that they hold non-negative numbers.
			if (IsPostBack) 
			{
				for (int i=DTF + 1;i<=PTF;i++) 
				{
					//直接利用名称取值
					myTa.Rows[i]["Mps"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).Text);
				}
			
			}//end of postback



			// Adding the table under its name makes it reachable for DoDataBind. On the first
			// request the same table is also returned for binding.
			theDataSet.Tables.Add(myTa);
			return myTa;
		}



		/// <summary>
		/// Copies every row of 数据显示表 into the matching list item on a postback. The MPS and
		/// available boxes take the order box's colours, MPS bold is cleared and the check box text
		/// is emptied. This removes the previous request's highlighting and fence labels before
		/// Aspect applies them again for the current fences.
		/// </summary>
		private void DoDataBind() 
		{
			int iDataRows = theDataSet.Tables["数据显示表"].Rows.Count;
			for (int iLoop=0;iLoop<iDataRows;iLoop++) 
			{
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtDate")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Date"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPre")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Pre"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtOrder")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Order"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtGross")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Gross"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPlan")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Plan"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtAvailue")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Availue"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Mps"]);
				
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).BackColor = ((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtOrder")).BackColor ;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).ForeColor = ((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtOrder")).ForeColor ;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Font.Bold = false;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtAvailue")).BackColor = ((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtOrder")).BackColor ;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPromise")).Text = System.Convert.ToString(theDataSet.Tables["数据显示表"].Rows[iLoop]["Promise"]);
				
				((System.Web.UI.WebControls.CheckBox)dltData.Controls[iLoop].FindControl("chkOk")).Text = "";
			}
		}
		
		/// <summary>
		/// Reads the week count from the parameter row numbered 233. It uses the set value if that
		/// parses as an integer, otherwise the default value, otherwise 52. A missing row also
		/// gives 52.
		/// </summary>
		private int VistaCyc() 
		{
			// 显示的周数由参数233控制，取不到时为52周

			theSqlSelectCommand.CommandText = " select 参数编号,设置值,缺省值 from 系统数据_参数规则 where 参数编号= 233 ";
			
			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"系统数据_参数规则");
				// Setting this key throws on duplicate parameter numbers, so once it succeeds
				// Rows[0] is the only row the query could return.
				theDataSet.Tables["系统数据_参数规则"].PrimaryKey = new DataColumn[1] {theDataSet.Tables["系统数据_参数规则"].Columns["参数编号"]};
			}
			catch(Exception ex) 
			{
				throw new Exception("[系统数据_参数规则]取数据不成功，请和管理员联系。"+ex.ToString());
			}

			int iReturn = 52;
			if (theDataSet.Tables["系统数据_参数规则"].Rows.Contains(new object[] {"233"}))
			{
				try 
				{
					iReturn = int.Parse(theDataSet.Tables["系统数据_参数规则"].Rows[0]["设置值"].ToString());
				}
				catch 
				{
					try 
					{
						iReturn = int.Parse(theDataSet.Tables["系统数据_参数规则"].Rows[0]["缺省值"].ToString());
					}
					catch 
					{
						iReturn = 52;
					}
			
				}
			}
			else 
			{
				iReturn = 52;
			}
			
			return iReturn;
			
		}

		/// <summary>
		/// Loads the material's sales order lines in planned ship date order. dOrder later sums
		/// their unshipped quantity for each week.
		/// </summary>
		private void SalesTable() 
		{
			// 不能锁定！

			theSqlSelectCommand.CommandText = "select 数量,累计发货数量,预发日期 from 销售订单_订单子表 where 物料编号 = @MaterID order by 预发日期 ";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());

			
			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"销售订单_订单子表");
			}
			catch (Exception) 
			{
				throw new Exception("从[销售订单_订单子表]取数据不成功，请和管理员联系。");
			}

		}
		

		
		/// <summary>
		/// Writes each week with a nonzero MPS back to 计划管理_主生产计划. It loads the material's stored
		/// schedule rows keyed by material and requirement date, and lets SqlCommandBuilder derive
		/// the write commands from the select. A week whose key is found updates that row,
		/// otherwise a new row is added, and one adapter Update sends all changes. A stored row for
		/// a week whose MPS is now zero is left as it is.
		/// </summary>
		private void SaveContent() 
		{
			decimal decPlan = new decimal(0),decSafeNum = new decimal(0);
			int iTimeFence = 0,iDTF=0,iPTF=0;
			
			DataRow myRow = null;
			object[] objKey = new object[2];

			try 
			{
				// Safety stock is always added to the net requirement below, unlike dMps, which
				// adds it only when 考虑安全库存 is true.
				decSafeNum = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Rows[0]["安全库存"]);
				iTimeFence = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["MRP提前期"]);
			}
			catch(System.InvalidCastException) 
			{
				throw new Exception(theDataSet.Tables["物料档案_数量档案"].Rows[0]["物料编号"].ToString() + "[安全库存],[MRP提前期]为空，是例外。请和系统管理员联系。");
			}

			try 
			{
				iDTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"]);
				iPTF  = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"]);
			}
			catch 
			{
				throw new Exception(theDataSet.Tables["物料档案_数量档案"].Rows[0]["物料编号"].ToString() + "[需求时界],[计划时界],[现有数量]是例外，请和系统管理员联系。");
			}



			theSqlSelectCommand.CommandText = "select 物料编号,需求日期,客户订单,毛需求量,预计可用量,净需求量,MPS计划,可承诺量,状态 from 计划管理_主生产计划 " +
											" where 需求日期 >= '" + System.DateTime.Today.Year.GetHashCode().ToString() + "'" + 
											" and 物料编号 = @MaterID" +
											"" + " order by 需求日期 ";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());
			// The builder works from the select command just set above, so the command text and
			// parameter must be in place before the Get...Command calls.
			var sqlBuilder = new SqlCommandBuilder (theSqlDataAdapter);
			theSqlDataAdapter.DeleteCommand = sqlBuilder.GetDeleteCommand();
			theSqlDataAdapter.InsertCommand = sqlBuilder.GetInsertCommand();
			theSqlDataAdapter.UpdateCommand = sqlBuilder.GetUpdateCommand();

			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_主生产计划");
				// The two-column key is what Rows.Find uses below to tell an already stored week
				// from a new one.
				theDataSet.Tables["计划管理_主生产计划"].PrimaryKey = new DataColumn[] {theDataSet.Tables["计划管理_主生产计划"].Columns["物料编号"],theDataSet.Tables["计划管理_主生产计划"].Columns["需求日期"]};
			}
			catch (Exception ex) 
			{
				throw new Exception("从[计划管理_主生产计划]取数据不成功，请和管理员联系。"+ex.ToString());
			}


			// Item 0 is the opening row and is never saved. For week i, item i-1 supplies the
			// previous available used in the net requirement.
			int iCount=dltData.Controls.Count;
			//从现有表中找出需要的增减数值
			for (int i = 1;i<iCount;i++) 
			{
				// 还是不保存0行
				decPlan = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).Text);

				if (decPlan != 0) //遇到需求行为0情况不存盘
				{
					myRow = null;	// 将有效行清空
					myRow = theDataSet.Tables["计划管理_主生产计划"].NewRow(); // 用代码产生新行，不允许用户增加行

					myRow["物料编号"] = ViewState["mpsMaterID"].ToString().Trim();
					// The requirement date is the Monday of week i moved back by the lead time in
					// days. With lead time 3, week 2 gives SundayOfWeek + 7 + 1 - 3, five days
					// after the current week's Sunday.
					myRow["需求日期"] = SundayOfWeek().AddDays((i - 1) * 7 + 1 - iTimeFence).ToShortDateString();   	//为避免意外，采用天天更新的机制
					myRow["客户订单"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtOrder")).Text);
					myRow["毛需求量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtGross")).Text);
					myRow["预计可用量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtAvailue")).Text);
					// Net requirement is gross minus last week's available minus planned receipts
					// plus safety stock. For example, gross 80, previous 70, plan 0 and safety 20
					// give 30.
					myRow["净需求量"] = System.Convert.ToDecimal(myRow["毛需求量"]) - System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i-1].FindControl("txtAvailue")).Text) - System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPlan")).Text) + decSafeNum;
					myRow["MPS计划"] = decPlan ;
					myRow["可承诺量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPromise")).Text);
				
					// An editable week between the fences whose projected available is not
					// negative gets status 2. Any other week gets 2 when its check box is ticked
					// and 1 when it is not, because bool.GetHashCode gives 1 for true and 0 for
					// false.
					if (iDTF < i &&  i <= iPTF  &&  System.Convert.ToDecimal (myRow["预计可用量"]) >= 0)
					{
						myRow["状态"] = 2;
					}
					else 
					{
						myRow["状态"] = ((System.Web.UI.WebControls.CheckBox)dltData.Controls[i].FindControl("chkOk")).Checked.GetHashCode() +1;
					}

					objKey[0] = myRow["物料编号"];
					objKey[1] = myRow["需求日期"];
					// When a row with this material and date exists, only its value columns are
					// overwritten, and the adapter sends that as an update. Otherwise the new row
					// is sent as an insert.
					DataRow myRowLookfor=theDataSet.Tables["计划管理_主生产计划"].Rows.Find(objKey);//显示原有计划
					if (myRowLookfor!=null) 
					{
						//主键不变，用find区分update和insert
						myRowLookfor["客户订单"] = myRow["客户订单"];
						myRowLookfor["毛需求量"] = myRow["毛需求量"];
						myRowLookfor["预计可用量"] = myRow["预计可用量"];
						myRowLookfor["净需求量"] = myRow["净需求量"];
						myRowLookfor["MPS计划"] = myRow["MPS计划"];
						myRowLookfor["可承诺量"] = myRow["可承诺量"];
						myRowLookfor["状态"] = myRow["状态"];
					}
					else 
					{
						theDataSet.Tables["计划管理_主生产计划"].Rows.Add(myRow);					
					}
				}
			}//end of for
			
			int iMsgNum=0;
			try 
			{
				// Update returns the number of rows it changed, and the alert below reports that
				// number.
				iMsgNum = theSqlDataAdapter.Update(theDataSet,"计划管理_主生产计划");
			}
			catch (Exception ex) 
			{
				throw new Exception(ex.Message);
			}

			theSqlConnection.Close();	
			
			theDataSet.Tables.Remove("计划管理_主生产计划");
			
			JSUtil.Alert(this,"[计划管理_主生产计划]更新行数: " + iMsgNum.ToString());
		
		}

		

		private void SaveContentOld()
		{
			decimal decPlan = new decimal(0),decSafeNum = new decimal(0);
			int iTimeFence = 0;

			DataRow myRow = null;

			try 
			{
				decSafeNum = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Rows[0]["安全库存"]);
				iTimeFence = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["MRP提前期"]);
			}
			catch(System.InvalidCastException) 
			{
				throw new Exception(theDataSet.Tables["物料档案_数量档案"].Rows[0]["物料编号"].ToString() + "[安全库存],[MRP提前期]为空，是例外。请和系统管理员联系。");
			}

			theSqlSelectCommand.CommandText = "select 物料编号,需求日期,客户订单,毛需求量,预计可用量,净需求量,MPS计划,可承诺量,状态 from 计划管理_主生产计划 " +
											" where 需求日期 >= '" + System.DateTime.Today.Year.GetHashCode().ToString() + "'" + 
											" and 物料编号 = @MaterID" +
											" order by 需求日期 ";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());
			var sqlBuilder = new SqlCommandBuilder (theSqlDataAdapter);
			theSqlDataAdapter.DeleteCommand = sqlBuilder.GetDeleteCommand();
			theSqlDataAdapter.InsertCommand = sqlBuilder.GetInsertCommand();
			theSqlDataAdapter.UpdateCommand = sqlBuilder.GetUpdateCommand();

			theSqlConnection.Open();

			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_主生产计划");
				theDataSet.Tables["计划管理_主生产计划"].PrimaryKey = new DataColumn[] {theDataSet.Tables["计划管理_主生产计划"].Columns["物料编号"],theDataSet.Tables["计划管理_主生产计划"].Columns["需求日期"]};
			}
			catch (Exception ex) 
			{
				throw new Exception("从[计划管理_主生产计划]取数据不成功，请和管理员联系。"+ex.ToString());
			}

			int iCount=dltData.Controls.Count;
			for (int i = 1;i<iCount;i++) 
			{
				decPlan = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).Text);

				if (decPlan != 0)
				{
					myRow = theDataSet.Tables["计划管理_主生产计划"].NewRow();

					myRow["物料编号"] = ViewState["mpsMaterID"].ToString().Trim();
					myRow["需求日期"] = SundayOfWeek().AddDays((i - 1) * 7 + 1 - iTimeFence).ToShortDateString();
					myRow["客户订单"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtOrder")).Text);
					myRow["毛需求量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtGross")).Text);
					myRow["预计可用量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtAvailue")).Text);
					myRow["净需求量"] = System.Convert.ToDecimal(myRow["毛需求量"]) - System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i-1].FindControl("txtAvailue")).Text) - System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPlan")).Text) + decSafeNum;
					myRow["MPS计划"] = decPlan ;
					myRow["可承诺量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPromise")).Text);
					myRow["状态"] = ((System.Web.UI.WebControls.CheckBox)dltData.Controls[i].FindControl("chkOk")).Checked.GetHashCode() +1;

					try 
					{
						theDataSet.Tables["计划管理_主生产计划"].Rows.Add(myRow);
					}
					catch (System.Data.ConstraintException) 
					{
						// 主键重复时改写原有行
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["客户订单"] = myRow["客户订单"];
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["毛需求量"] = myRow["毛需求量"];
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["预计可用量"] = myRow["预计可用量"];
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["净需求量"] = myRow["净需求量"];
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["MPS计划"] = myRow["MPS计划"];
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["可承诺量"] = myRow["可承诺量"];
						theDataSet.Tables["计划管理_主生产计划"].Rows[i-1]["状态"] = myRow["状态"];
					}
				}
			}//end of for

			int iMsgNum=0;
			try 
			{
				iMsgNum = theSqlDataAdapter.Update(theDataSet,"计划管理_主生产计划");
			}
			catch (Exception ex) 
			{
				throw new Exception(ex.Message);
			}

			theSqlConnection.Close();	
			
			theDataSet.Tables.Remove("计划管理_主生产计划");
			
			JSUtil.Alert(this,"Update rows number is : " + iMsgNum.ToString());
		}

		/// <summary>
		/// Loads the material's forecast quantities in date order; dForecast sums them for each
		/// week.
		/// </summary>
		private void MpsTable ()
		{
			theSqlSelectCommand.CommandText = "select 需求数量,需求日期 from 计划管理_MPS预测 " +
												"where 物料编号 = @MaterID" +
												" and 需求日期 >= '"+System.DateTime.Today.Year.ToString() + 
												"' order by 需求日期";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());
			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MPS预测");
			}
			catch
			{
				throw new Exception("[计划管理_MPS预测]取数据不成功，请和管理员联系。");
			}
		}

		/// <summary>
		/// Loads on-hand quantity and safety stock. DataTable uses row 0's on-hand as the opening
		/// available, and dMps and SaveContent use its safety stock.
		/// </summary>
		private void NumberTable ()
		{
			theSqlSelectCommand.CommandText = "select 物料编号,现有数量,安全库存 from 物料档案_数量档案 where 物料编号 = @MaterID";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());
			
			
			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_数量档案");
			}
			catch
			{
				throw new Exception("[物料档案_数量档案]取数据不成功，请和管理员联系。");
			}
		}

		/// <summary>
		/// Loads the material's control record, whose first row supplies the fences, lot rules,
		/// lead time and algorithm choices read by every later step. A fill error, a missing row or
		/// a null lead time all end in the same generic message, because the tool-tip code sits
		/// inside the same try.
		/// </summary>
		private void ControlTable()
		{
			theSqlSelectCommand.CommandText = "select 物料编号,车间订单消耗,需求时界,计划时界,批量原则,MRP提前期 ,最小订货量,最大订货量\t,订货基数 ,消耗算法,超过时界算法,考虑安全库存,固定周期  from 物料档案_控制档案 where 物料编号 = @MaterID";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());

			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
				
				int iLeadTime = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["MRP提前期"]);
				dltData.ToolTip = " MRP提前期" + iLeadTime.ToString() + "天";

				// Equals on the column value compares it with the string, so the fixed-period
				// length is shown only when the lot rule is exactly 固定周期.
				if (theDataSet.Tables["物料档案_控制档案"].Rows[0]["批量原则"].Equals("固定周期")) 
				{
					int iFixPeriod = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["固定周期"]);
					dltData.ToolTip += "  固定周期" + iFixPeriod.ToString() +"周";
				}

			}
			catch
			{
				throw new Exception("从[物料档案_控制档案]取数据不成功，请和管理员联系。");
			}
		}

		/// <summary>
		/// Loads the parent items that use this material, with the quantity each parent needs. The
		/// parent number is aliased to 物料编号 so TaskTable can relate it to the work orders' 物料编号.
		/// </summary>
		private void StructTable ()
		{
			theSqlSelectCommand.CommandText = "select 父项编号 as 物料编号,构成数量 from 产品结构_结构文件 where 子项编号 = @MaterID order by 父项编号";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.AddWithValue("@MaterID", ViewState["mpsMaterID"].ToString().Trim());
			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception ex)
			{
				throw new Exception("从[产品结构_结构文件]取数据不成功，请和管理员联系。"+ex.ToString());
			}
		}

		/// <summary>
		/// Loads status-3 work orders for all materials, not just this one. TaskTable needs the
		/// parents' work orders, and dPlan picks out this material's own rows afterwards.
		/// </summary>
		private void PlantTable()
		{

			// 因业务逻辑开工时间大于当年
			theSqlSelectCommand.CommandText = "select 物料编号,计划生产数量,计划开工日期,计划完工日期 from 生产控制_车间任务 where 状态 = 3 " +
											" and 计划开工日期 >= '"+System.DateTime.Today.Year.ToString() + "'" + 
											" order by 物料编号";

			try 
			{
				theSqlDataAdapter.Fill(theDataSet,"生产控制_车间任务");
			}
			catch
			{
				throw new Exception("从[生产控制_车间任务]取数据不成功，请和管理员联系。");
			}
		}

		/// <summary>
		/// Sums the planned production quantity of this material's work orders that finish between
		/// the two dates, inclusive; these are the week's planned receipts. Quotes in the material
		/// number are doubled so it stays one string literal in the filter expression.
		/// </summary>
		private decimal dPlan(DateTime timeStart,DateTime timeEnd)
		{
			decimal decReturn=0;
			string strFilter;
			DataRow[] drArray;

			strFilter="计划完工日期 >= #" +  timeStart.ToShortDateString() + "# and 计划完工日期 <= #" + timeEnd.ToShortDateString()  + "# and 物料编号 =" + "'" + ViewState["mpsMaterID"].ToString().Trim().Replace("'", "''") + "'";
			drArray=theDataSet.Tables["生产控制_车间任务"].Select(strFilter,"计划完工日期");
			foreach (DataRow dr in drArray)
			{	
				decReturn += System.Convert.ToDecimal( dr["计划生产数量"]);
			}

			return decReturn;
		}

		/// <summary>
		/// Marks and locks the list for the current fences. Item 0 is labelled PRIOR and items DTF
		/// and PTF get their labels. The check boxes of items 0 to DTF are ticked and disabled.
		/// Items DTF+1 to PTF get a highlighted, editable MPS box, and their available box turns
		/// red when it is negative. Because this runs after dMps, red marks only shortages that
		/// remain after the suggested quantities.
		/// </summary>
		private void Aspect()
		{

			int iSalesStop=0,iDTF = 0,iPTF = 0;
			
			// 赋初值为0
			try 
			{
				iDTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"]);
				iPTF  = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"]);
			}
			catch (System.InvalidCastException)
			{
				throw new Exception(theDataSet.Tables["物料档案_控制档案"].Rows[0]["物料编号"].ToString() + "[需求时界],[计划时界]为空，是例外。请和系统管理员联系。");
			}

			decimal decMasterTime = 0;
			
			int iCount=dltData.Controls.Count;
			((System.Web.UI.WebControls.CheckBox)dltData.Controls[0].FindControl("chkOk")).Text = " *PRIOR*";
			((System.Web.UI.WebControls.CheckBox)dltData.Controls[iDTF].FindControl("chkOk")).Text = " *DTF*";
			((System.Web.UI.WebControls.CheckBox)dltData.Controls[iPTF].FindControl("chkOk")).Text = " *PTF*";
			
			// 期初值不能修改，因为需要独自运算
			((System.Web.UI.WebControls.CheckBox)dltData.Controls[0].FindControl("chkOk")).Checked = true;
			((System.Web.UI.WebControls.CheckBox)dltData.Controls[0].FindControl("chkOk")).Enabled = false;


			// The j < iCount test keeps the loop inside the list when DTF is larger than the
			// number of weeks shown.
			for (int j = 1; j <= iDTF  && j<iCount; j++)
			{
				((System.Web.UI.WebControls.CheckBox)dltData.Controls[j].FindControl("chkOk")).Checked = true;
				((System.Web.UI.WebControls.CheckBox)dltData.Controls[j].FindControl("chkOk")).Enabled = false;
			}
			
			// 需求时界和计划时界之间允许修改MPS

			for (int i = (iDTF + 1); i <= iPTF && i<iCount; i++) 
			{
				((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).BackColor = System.Drawing.Color.YellowGreen  ;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).ForeColor = System.Drawing.Color.Black;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).Font.Bold = true;
			
				decMasterTime = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtAvailue")).Text);
				if ( decMasterTime < 0
				)
				{
					((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtAvailue")).BackColor = System.Drawing.Color.Red ;
				}
				((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).ReadOnly = false;
			}
		}

		/// <summary>
		/// Recomputes projected available for every week, moving forward from the opening row:
		/// available = previous available + MPS + planned receipts - gross. For example, opening
		/// 100, gross 30 and nothing received gives 70; a next week with gross 80 then gives -10.
		/// Each week reads the value just written for the week before, so the pass has to run in
		/// order.
		/// </summary>
		private void dAvailue()
		{
			int iCount=dltData.Controls.Count;
			decimal decPrevious=new decimal(0),decCurrent=new decimal(0),decGross=new decimal(0),decPlan=new decimal(0);
		
			for (int iLoop=1 ; iLoop < iCount ; iLoop++) 
			{	
				decPrevious = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop-1].FindControl("txtAvailue")).Text);
				decCurrent = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text);
				decGross = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtGross")).Text);
				decPlan = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPlan")).Text);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtAvailue")).Text =System.Convert.ToString( decPrevious + decCurrent + decPlan - decGross);
			}
		}

		/// <summary>
		/// Sets each week's promise to available + MPS - open orders, using the values left after
		/// dMps. For example, available 70, MPS 80 and orders 60 show 90. Item 0 keeps the 0 from
		/// the display table.
		/// </summary>
		private void dPromise()
		{
			int iCount=dltData.Controls.Count;
			decimal decCurrent=new decimal(0),decOrderCurrent=new decimal(0),decAvailue=new decimal(0);
		
			for (int iLoop=1 ; iLoop < iCount ; iLoop++) 
			{	
				decAvailue = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtAvailue")).Text);
				decCurrent = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text);
				decOrderCurrent = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtOrder")).Text);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPromise")).Text =System.Convert.ToString( decAvailue + decCurrent - decOrderCurrent);
			}
		}

		private void FormatPeriod()
		{
			int iCyc = 0;
			decimal decMps=new decimal(0),decPromise=new decimal(0);
			
			int iCount=dltData.Controls.Count;

			if (theDataSet.Tables["物料档案_控制档案"].Rows[0]["批量原则"].Equals("固定周期")) 
			{
				iCyc = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["固定周期"]);
			}
			else 
			{
				return;
			}

			for (int iLoop=1 ; iLoop < iCount ; iLoop++) 
			{
				decMps = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text);

				decPromise = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPromise")).Text);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPromise")).Text =System.Convert.ToString(  decPromise - dNextOrder(iLoop,iLoop+iCyc-1));
				
				for (int i = 1; i < iCyc && iLoop+i<iCount ; i++) 
				// 已经有从满足物资供应的本行开始，故加1的变化，需要设置供应物资的周次变化
				{
					decMps += System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtMps")).Text);
					((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtMps")).Text = "0"; 

					
					//需要考虑可承若量只需要在最新的 供应周次加上后续时间节点的可承若量，余者不变
					decPromise = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtPromise")).Text);
					((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtMps")).Text =System.Convert.ToString(  decPromise - dNextOrder(iLoop+i,iLoop+iCyc-1));

					((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtMps")).ToolTip = "由于是固定周期" + iCyc.ToString() + "周，此处清零；原值是 " + System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtMps")).Text).ToString();
					((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop+i].FindControl("txtMps")).Text = "0"; 
				}
				((System.Web.UI.WebControls.CheckBox)dltData.Controls[iLoop].FindControl("chkOk")).Text +="*采购周*";
				((System.Web.UI.WebControls.CheckBox)dltData.Controls[iLoop].FindControl("chkOk")).BackColor =Color.LightYellow;
				((System.Web.UI.WebControls.CheckBox)dltData.Controls[iLoop].FindControl("chkOk")).ForeColor =Color.Black;
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).ToolTip = "由于是固定周期" + iCyc.ToString() + "周，此处包含未来" + System.Convert.ToInt32(iCyc-1).ToString() + "周值；原值是 " + System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text).ToString();
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text = decMps.ToString();

				iLoop += iCyc - 1;
			}
		}


		private decimal dNextOrder(int iStart,int iEnd)
		{
			decimal decReturn = new decimal(0);
			int iCount=dltData.Controls.Count;
			for (int iLoop=iStart + 1; iLoop <= iEnd && iLoop<iCount; iLoop++)
			{
				decReturn += System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtOrder")).Text);
			}
			
			return decReturn;
		}

		/// <summary>
		/// Puts an MPS quantity into each week whose projected available is negative, then reruns
		/// dAvailue so the following weeks start from the corrected balance. A week that is not
		/// negative keeps whatever MPS it already has.
		/// </summary>
		private void dMps()
		{
			// 要解决的问题：缺货后，所需量等于max{0,max{最小订货量,缺货后余存}}

			int iCount=dltData.Controls.Count;
			decimal decPrevious=new decimal(0),decCurrent=new decimal(0),decGross=new decimal(0),decPlan=new decimal(0),decSafeNum=new decimal(0);
			
			double dNeedOrder=0.0,dMaxOrder=0.0,dMinOrder=0.0,dBaseOrder=0.0;
	
			int iDTF,iPTF;
			try 
			{
				iDTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"]);
				iPTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"]);
			}
			catch (System.InvalidCastException) 
			{
				throw new Exception(theDataSet.Tables["物料档案_控制档案"].Rows[0]["物料编号"].ToString() + "[需求时界],[计划时界]为空，是例外。请和系统管理员联系。");
			}
	
			// Safety stock counts only when this flag's text is true in any letter case; otherwise
			// decSafeNum stays 0.
			bool bSafeNumLooked = theDataSet.Tables["物料档案_控制档案"].Rows[0]["考虑安全库存"].ToString().ToLower().Equals("true");
			if (bSafeNumLooked)
			{
				decSafeNum  = System.Convert.ToDecimal(theDataSet.Tables["物料档案_数量档案"].Rows[0]["安全库存"]);   // 已经判定不为空
			}

			dMaxOrder = System.Convert.ToDouble(theDataSet.Tables["物料档案_控制档案"].Rows[0]["最大订货量"]);   
			dMinOrder = System.Convert.ToDouble(theDataSet.Tables["物料档案_控制档案"].Rows[0]["最小订货量"]);   
			dBaseOrder = System.Convert.ToDouble(theDataSet.Tables["物料档案_控制档案"].Rows[0]["订货基数"]);   

			for (int iLoop=1 ; iLoop < iCount ; iLoop++) 
			{
				decCurrent = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtAvailue")).Text);

				// 只有小于0的时候更改。可累积计算。设置默认值为0
				if (decCurrent < 0)
				{
				
					decGross = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtGross")).Text);
					decPrevious = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop-1].FindControl("txtAvailue")).Text);
					decPlan = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtPlan")).Text);

					// Worked example: gross 80, previous available 70, plan 0 and safety 20 give
					// 30. A minimum of 50 lifts this to 50, a base of 40 rounds it up to 80, and a
					// maximum of 100 leaves it at 80.
					dNeedOrder = System.Convert.ToDouble( decGross - decPrevious - decPlan + decSafeNum);
					
					// 第一步保证大于最小订货量

					if (dNeedOrder <	dMinOrder) 
					{
						dNeedOrder = dMinOrder;
					}

					// 第二步保证整数倍于拆零基数

					if (dBaseOrder != 0)
					{
						// This step is skipped when the base is 0, so there is no division by
						// zero.
						dNeedOrder = Math.Ceiling(dNeedOrder / dBaseOrder) * dBaseOrder;
					}

					// 第三步保证不超过最大订货量

					if (dNeedOrder > dMaxOrder)
					{
						// The maximum is applied last, so it can replace a rounded quantity with
						// one that is not a multiple of the base.
						dNeedOrder = dMaxOrder;
					}

					((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtMps")).Text = dNeedOrder.ToString();

					// Recomputing all weeks here lets later iterations see the updated available
					// values, so a shortage covered now is not ordered again further on.
					dAvailue();
				}
			
			
			}
		}

		/// <summary>
		/// Turns the status-3 work orders of this material's parents into demand for this material.
		/// A relation joins each parent in the structure table to that parent's work orders. Each
		/// joined work order becomes a 车间任务单 row with quantity × 构成数量 and the work order's start
		/// date; for example, 10 parents using 3 each give 30. dOrder adds these rows when 车间订单消耗
		/// is true.
		/// </summary>
		private void TaskTable()
		{

			// 生成新表产品结构_结构文件根据系数更改需求量

			DataTable myTa=new System.Data.DataTable("车间任务单");
			myTa.Columns.Add("计划生产数量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("计划开工日期",System.Type.GetType("System.DateTime"));

			theDataSet.Tables.Add(myTa);

			try 
			{
				// The last argument, false, creates the relation without constraints, so parents
				// without work orders and work orders of unrelated materials are both allowed. A
				// NullReferenceException, as when one of the tables is absent, is shown as an
				// alert and the demand table stays empty.
				theDataSet.Relations.Add("rlsID",theDataSet.Tables["产品结构_结构文件"].Columns["物料编号"],theDataSet.Tables["生产控制_车间任务"].Columns["物料编号"],false);
			}
			catch(NullReferenceException ex) 
			{
				JSUtil.Alert(this,ex.ToString());
				return;
			}

			foreach (DataRow drP in theDataSet.Tables["产品结构_结构文件"].Rows) 
			{
				foreach(DataRow drC in drP.GetChildRows("rlsID"))
				{
					DataRow myRow=theDataSet.Tables["车间任务单"].NewRow();
					myRow["计划生产数量"]=System.Convert.ToDecimal(drC["计划生产数量"])*System.Convert.ToDecimal(drP["构成数量"]);
					myRow["计划开工日期"]=drC["计划开工日期"];
					theDataSet.Tables["车间任务单"].Rows.Add(myRow);
				}
			}

			// The copied parent work orders and the structure rows are removed once copied, so
			// later lookups do not mix parent work orders with this material's own.
			foreach (DataRow drP in theDataSet.Tables["产品结构_结构文件"].Rows) 
			{
				foreach(DataRow drC in drP.GetChildRows("rlsID"))
				{
					theDataSet.Tables["生产控制_车间任务"].Rows.Remove(drC);
				}
			}
			theDataSet.Tables["产品结构_结构文件"].Clear();
		}

		/// <summary>
		/// Sums the open sales quantity (ordered minus shipped) for lines due between the two
		/// dates, inclusive; for example, 100 ordered and 40 shipped adds 60. When 车间订单消耗 is true,
		/// it also adds the parent work-order demand that starts in the same range.
		/// </summary>
		private decimal dOrder(DateTime timeStart,DateTime timeEnd)
		{
			decimal decReturn=0;

			bool bOrderLooked=false;

			string strFilter;
			DataRow[] drArray;

			strFilter="预发日期 >= #" +  timeStart.ToShortDateString() + "# and 预发日期 <= #" + timeEnd.ToShortDateString()  + "#" + "";
			drArray=theDataSet.Tables["销售订单_订单子表"].Select(strFilter);
			foreach(DataRow dr in drArray)
			{	
				decReturn += System.Convert.ToDecimal( dr["数量"]) - System.Convert.ToDecimal( dr["累计发货数量"]);
			}

			bOrderLooked=theDataSet.Tables["物料档案_控制档案"].Rows[0]["车间订单消耗"].ToString().ToLower().Trim().Equals("true");
			if (bOrderLooked)
			{
				strFilter="计划开工日期 >= #" +  timeStart.ToShortDateString() + "# and 计划开工日期 <= #" + timeEnd.ToShortDateString()  + "#";
				drArray=theDataSet.Tables["车间任务单"].Select(strFilter);
				foreach(DataRow dr in drArray)
				{	
					decReturn += System.Convert.ToDecimal( dr["计划生产数量"]) ;
				}
			}
		
			return decReturn;
		}

		/// <summary>
		/// Sums forecast quantities dated between the two dates, inclusive. The forecast table
		/// holds only this material's rows, so no material filter is needed.
		/// </summary>
		private decimal dForecast(DateTime timeStart,DateTime timeEnd)
		{
			decimal decReturn=0;

			string strFilter;
			DataRow[] drArray;

			strFilter=" 需求日期 >= #" +  timeStart.ToShortDateString() + "# and 需求日期 <= #" + timeEnd.ToShortDateString()  + "#"; 
			drArray=theDataSet.Tables["计划管理_MPS预测"].Select(strFilter);
			foreach(DataRow dr in drArray)
			{	
				decReturn += System.Convert.ToDecimal( dr["需求数量"]);
			}
		
			return decReturn;
		}

		/// <summary>
		/// Returns the Saturday that ends the Sunday-to-Saturday week containing today. On a
		/// Thursday that is two days ahead; on a Saturday it is today itself.
		/// </summary>
		private System.DateTime SaturdayOfWeek() 
		{

			//https://msdn.microsoft.com/en-us/library/system.dayofweek.aspx
			
			if (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Sunday)
			{
				return System.DateTime.Today.AddDays(6);
			}
			else if  (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Monday)
			{
				return System.DateTime.Today.AddDays(5);
			}
			else if  (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Tuesday)
			{
				return System.DateTime.Today.AddDays(4);
			}
			else if  (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Wednesday)
			{
				return System.DateTime.Today.AddDays(3);
			}
			else if(System.DateTime.Today.DayOfWeek==System.DayOfWeek.Thursday)
			{
				return System.DateTime.Today.AddDays(2);
			}
			else if (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Friday)
			{
				return System.DateTime.Today.AddDays(1);
			}
			else if (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Saturday)
			{
				return System.DateTime.Today;
			}

			return
				System.DateTime.Today;
		
		}

		/// <summary>
		/// Checks the MPS boxes of the editable weeks DTF+1 to PTF before any calculation uses
		/// them. It throws on text that is not a decimal or on a negative value. While the list has
		/// no items, as on a first request, iCount is 0 and nothing is checked.
		/// </summary>
		private void CheckContent() 
		{
			int iDTF=0,iPTF=0;
			int iCount=dltData.Controls.Count;
			decimal decMps = new decimal(0);
			
			try 
			{
				iDTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"]);
				iPTF  = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"]);
			}
			catch (System.InvalidCastException)
			{
				throw new Exception(theDataSet.Tables["物料档案_控制档案"].Rows[0]["物料编号"].ToString() + "[需求时界],[计划时界]是例外，请和系统管理员联系。");
			}


			for (int i = (iDTF + 1); i <= iPTF && i<iCount; i++) 
			{
				try 
				{
					decMps = decimal.Parse(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtMps")).Text);
				}
				catch 
				{
					throw new Exception("MPS输入的不是数值，再回首，马上更改。");
				}

				if (decMps < 0) 
				{
					throw new Exception("MPS输入的数值不可小于零。");
				}
			}
		}

		/// <summary>
		/// Builds 毛需求量表 with one row for each week from 1 to iCyc, in week order, so Rows[i-1] is
		/// week i. Weeks up to DTF take their orders as gross. Later weeks split demand into
		/// forecast covered by orders (包含订单), orders above forecast (未含订单) and forecast left over
		/// (未消耗量). Their gross starts as the larger of orders and forecast and is then adjusted by
		/// the material's consumption algorithm.
		/// </summary>
		private void GrossTable()
		{
			// 控件0即第0周，就是期初

			string strMaterNo = "";

			int iDTF=0,iPTF=0;

			DataTable myTa=new System.Data.DataTable("毛需求量表");
		
			myTa.Columns.Add("周次",System.Type.GetType("System.Int32"));
			myTa.Columns.Add("包含订单",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("未含订单",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("未消耗量",System.Type.GetType("System.Decimal"));
			myTa.Columns.Add("毛需求量",System.Type.GetType("System.Decimal"));

			// 计算包含订单的周次,集中需求订单
			
			try 
			{
				strMaterNo = theDataSet.Tables["物料档案_控制档案"].Rows[0]["物料编号"].ToString();
				iDTF = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["需求时界"]);
				iPTF  = System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[0]["计划时界"]);
			}
			catch (System.InvalidCastException)
			{
				throw new Exception(theDataSet.Tables["物料档案_控制档案"].Rows[0]["物料编号"].ToString() + "[需求时界],[计划时界]是例外，请和系统管理员联系。");
			}
	

			for (int i = 1;i<=iDTF;i++) 
			{
				DataRow myRow = myTa.NewRow();
				myRow["周次"] = i;
				myRow["包含订单"] = System.DBNull.Value; 
				myRow["未含订单"] = System.DBNull.Value; 
				myRow["未消耗量"] = System.DBNull.Value; 
				myRow["毛需求量"] = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtOrder")).Text);
				myTa.Rows.Add(myRow);
			}

			// iCyc 为固定周数保持不变
			
			decimal decForecast=new decimal(0),decOrder=new decimal(0);
			for (int i = iDTF+1;i<=iPTF;i++) 
			{
				DataRow myRow = myTa.NewRow();
				decForecast = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPre")).Text);
				decOrder = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtOrder")).Text);

				// For forecast 50 and orders 70 the row gets covered 50, excess 20, leftover 0 and
				// gross 70. For forecast 50 and orders 30 it gets covered 30, excess 0, leftover
				// 20 and gross 50.
				if (  decOrder >= decForecast  )
				{
					myRow["周次"] = i;
					myRow["包含订单"] = decForecast; 
					myRow["未含订单"] = (decOrder - decForecast); 
					myRow["未消耗量"] = 0; 
					myRow["毛需求量"] = decOrder;
					myTa.Rows.Add(myRow);
				}
				else 
				{
					myRow["周次"] = i;
					myRow["包含订单"] = decOrder;
					myRow["未含订单"] = 0;
					myRow["未消耗量"] = (decForecast - decOrder );
					myRow["毛需求量"] = decForecast;
					myTa.Rows.Add(myRow);
				}		
			
			}

			string strAlgorithm = theDataSet.Tables["物料档案_控制档案"].Rows[0]["消耗算法"].ToString().Trim();

			// An algorithm name outside the three cases stops the calculation with a message
			// naming the material.
			switch (strAlgorithm) {
				case "取最大值": 
					DoMax(myTa,iDTF,iPTF);
					break;
				case  "反推法":
					DoReverse(myTa,iDTF,iPTF);
					break;
				case  "反推前查":
					DoReverse(myTa,iDTF,iPTF);
					DoResearch(myTa,iDTF,iPTF);
					break;
				default:
					throw new Exception(strMaterNo + "[消耗算法]" + strAlgorithm + "不属于[取最大值],[反推法]和[反推前查],有例外.请和系统管理员联系.");
			}

			for (int i = iPTF+1;i<=iCyc;i++) 
			{
				DataRow myRow = myTa.NewRow();
				decForecast = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPre")).Text);
				decOrder = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtOrder")).Text);

				if (  decOrder >= decForecast  )
				{
					myRow["周次"] = i;
					myRow["包含订单"] = decForecast; 
					myRow["未含订单"] = (decOrder - decForecast); 
					myRow["未消耗量"] = 0; 
					myRow["毛需求量"] = decOrder;
					myTa.Rows.Add(myRow);
				}
				else 
				{
					myRow["周次"] = i;
					myRow["包含订单"] = decOrder;
					myRow["未含订单"] = 0;
					myRow["未消耗量"] = (decForecast - decOrder );
					myRow["毛需求量"] = decForecast;
					myTa.Rows.Add(myRow);
				}
			}

			// Beyond PTF, 取预测值 replaces gross with the forecast, and 与消耗算法相同 reruns the chosen
			// algorithm on weeks PTF+1 to iCyc. Any other setting keeps the larger of orders and
			// forecast.
			string strTimeOut = theDataSet.Tables["物料档案_控制档案"].Rows[0]["超过时界算法"].ToString().Trim();
			if (strTimeOut.Equals("取预测值"))
			{
				for (int i = iPTF+1;i<=iCyc;i++) 
				{
					myTa.Rows[i-1]["毛需求量"]=System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPre")).Text);
				}
			}

			if (strTimeOut.Equals("与消耗算法相同"))
			{
				if (strAlgorithm.Equals("取最大值")) 
				{
					DoMax(myTa,iPTF,iCyc);
				}

				if (strAlgorithm.Equals("反推法")) 
				{
					DoReverse(myTa,iPTF,iCyc);
				}

				if (strAlgorithm.Equals("反推前查")) 
				{
					DoReverse(myTa,iPTF,iCyc);
					DoResearch(myTa,iPTF,iCyc);
				}
			}

			// The table is added only after all adjustments, under the name dGross reads.
			theDataSet.Tables.Add(myTa);
		}

		/// <summary>
		/// Sets the gross of each week after the first bound, up to the second, to the larger of
		/// orders and forecast, read again from the text boxes.
		/// </summary>
		private void DoMax(System.Data.DataTable myTa,int iDTF,int iPTF) 
		{
			decimal decForecast=new decimal(0),decOrder=new decimal(0);
			for (int i = iDTF + 1; i <= iPTF; i++)
			{
				decForecast=System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtPre")).Text);
				decOrder = System.Convert.ToDecimal(((System.Web.UI.WebControls.TextBox)dltData.Controls[i].FindControl("txtOrder")).Text);
				if (decOrder >=decForecast) 
				{
					myTa.Rows[i-1]["毛需求量"]=decOrder;
				}
				else 
				{
					myTa.Rows[i-1]["毛需求量"]=decForecast;
				}
			}
		}

		/// <summary>
		/// Pushes each week's remaining order excess forward onto later weeks, up to the second
		/// bound, that still have leftover forecast. Each such week's gross and leftover drop by
		/// what it absorbs, until the excess runs out. For example, excess 15 against a later week
		/// with 10 left clears that week (gross 40 to 30) and carries 5 on. The excess week's own
		/// gross is not changed here.
		/// </summary>
		private void DoResearch(System.Data.DataTable myTa,int iDTF,int iPTF) 
		{
			decimal decUnComlished=0,decWaitForW=0; 
			for (int i = iDTF + 1; i <= iPTF; i++)
			{
				decUnComlished=System.Convert.ToDecimal(myTa.Rows[i-1]["未含订单"]);
				if ( decUnComlished != 0 ) 
				{
					DataRow[] drSelect=myTa.Select("未消耗量 <> 0 and 周次 > " + System.Convert.ToString(i) + " and 周次 <= " + System.Convert.ToString(iPTF));
					foreach (DataRow dr in drSelect )
					{
						decWaitForW = System.Convert.ToDecimal(dr["未消耗量"]);
						if (decUnComlished >= decWaitForW)
						{
							dr["毛需求量"] = System.Convert.ToDecimal(dr["毛需求量"]) - decWaitForW;
							dr["未消耗量"] = 0;
							decUnComlished = decUnComlished - decWaitForW ;
						}
						else 
						{
							dr["未消耗量"] = decWaitForW - decUnComlished;
							dr["毛需求量"] = System.Convert.ToDecimal(dr["毛需求量"]) - decUnComlished;
							break;
						}
					}// end of foreach
				}//end of if
			}//end of for
		}

		/// <summary>
		/// Uses each week's order excess to consume leftover forecast in earlier weeks of the same
		/// range. Every unit absorbed comes off the excess week's gross and its 未含订单, and off the
		/// earlier week's 未消耗量. For example, excess 15 in week 4 and 20 left in week 3 take week
		/// 4's gross from 55 to 40 and leave 5 in week 3. It runs before DoResearch, so only what
		/// stays unabsorbed is pushed forward.
		/// </summary>
		private void DoReverse(System.Data.DataTable myTa,int iDTF,int iPTF)
		{
			decimal decUnComlished=0,decWaitForW=0;
			for (int i = iDTF + 1; i <= iPTF; i++)
			{
				decUnComlished=System.Convert.ToDecimal(myTa.Rows[i-1]["未含订单"]);
				if ( decUnComlished != 0 ) 
				{
					DataRow[] drSelect=myTa.Select("未消耗量 <> 0 and 周次 >= " + System.Convert.ToString(iDTF + 1) + " and 周次 < " + System.Convert.ToString(i));
					foreach (DataRow dr in drSelect )
					{
						decWaitForW = System.Convert.ToDecimal(dr["未消耗量"]);
						if (decUnComlished >= decWaitForW)
						{
							dr["包含订单"] = System.Convert.ToDecimal(dr["包含订单"]) + decWaitForW;
							dr["未消耗量"] = 0;
							myTa.Rows[i-1]["未含订单"] = System.Convert.ToDecimal(myTa.Rows[i-1]["未含订单"]) - decWaitForW;
							myTa.Rows[i-1]["毛需求量"] = System.Convert.ToDecimal(myTa.Rows[i-1]["毛需求量"]) - decWaitForW;
							decUnComlished = decUnComlished - decWaitForW ;
						}
						else 
						{
							dr["未消耗量"] = System.Convert.ToDecimal(dr["未消耗量"]) - decUnComlished;
							dr["包含订单"] = decUnComlished;
							myTa.Rows[i-1]["毛需求量"] = System.Convert.ToDecimal(myTa.Rows[i-1]["毛需求量"]) - decUnComlished;
							myTa.Rows[i-1]["未含订单"] = 0;
							break;
						}
					}// end of foreach
				}//end of if
			}//end of for
		}

		/// <summary>
		/// Copies gross from row iLoop-1 of 毛需求量表 into week iLoop's box; the opening row keeps its
		/// own value.
		/// </summary>
		private void dGross()
		{
			int iCount=dltData.Controls.Count;
			decimal decReturn=new decimal(0);
			for (int iLoop=1;iLoop<iCount;iLoop++)
			{
				
				decReturn=System.Convert.ToDecimal( theDataSet.Tables["毛需求量表"].Rows[iLoop-1]["毛需求量"]);
				((System.Web.UI.WebControls.TextBox)dltData.Controls[iLoop].FindControl("txtGross")).Text=decReturn.ToString();

			}
		}

		/// <summary>
		/// Returns the Sunday that starts the week containing today: today itself on a Sunday, six
		/// days back on a Saturday. The week rows and the requirement dates written by SaveContent
		/// are counted from this day.
		/// </summary>
		private System.DateTime SundayOfWeek() 
		{

			//https://msdn.microsoft.com/en-us/library/system.dayofweek.aspx
			
			if (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Sunday)
			{
				return System.DateTime.Today;
			}
			else if  (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Monday)
			{
				return System.DateTime.Today.AddDays(-1);
			}
			else if  (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Tuesday)
			{
				return System.DateTime.Today.AddDays(-2);
			}
			else if  (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Wednesday)
			{
				return System.DateTime.Today.AddDays(-3);
			}
			else if(System.DateTime.Today.DayOfWeek==System.DayOfWeek.Thursday)
			{
				return System.DateTime.Today.AddDays(-4);
			}
			else if (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Friday)
			{
				return System.DateTime.Today.AddDays(-5);
			}
			else if (System.DateTime.Today.DayOfWeek==System.DayOfWeek.Saturday)
			{
				return System.DateTime.Today.AddDays(-6);
			}

			return
				System.DateTime.Today;
		}

		/// <summary>
		/// Runs during Init, before Page_Load, so on a first request the save flag is already gone
		/// when Page_Load checks for it.
		/// </summary>
		private void mpsbill_down_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// 采用Remove作初始化机制，使三个情形_load,post_back,save相互独立和更加好理解
				Session.Remove("SaveVar");
			}
			
		}
	}
}
