/*
 * Runs a material-requirements explosion for selected sales and forecast lines, and writes the
 * results as rows of 计划管理_供需主表. On a postback that brings date and warehouse input through
 * Session, it fills the forecast table from two stored procedures and shows it in a grid with a
 * checkbox column. When Session carries a calculate flag, it reloads that table, keeps only the
 * checked rows, and loads the structure, control and calendar tables. It then starts MainPro on a
 * worker thread, which sets low-level codes, nets each level against stock and inserts the
 * results. Later loads poll an Application slot keyed by a GUID kept in ViewState until MainPro
 * stores its result string there.
 */
namespace brametra.PlanManage.BomPlan
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Configuration;
	using System.Threading;
	
	/// <summary>
	///		spread02 的摘要说明。
	///		制表日期 11/29/2005
	/// </summary>
	public class spread02 : System.Web.UI.Page
	{

		#region "变量声明和初始化"
		/// <summary>
		/// 定义数据操作语句对象
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		/// <summary>
		/// All four commands share theSqlConnection and are wired to theSqlDataAdapter in
		/// PrepareSqlOperation; the insert command is the one PutData executes inside its
		/// transaction.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();


		/// <summary>
		/// 定义数据库连接对象
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();

		/// <summary>
		/// 定义数据集对象
		/// </summary>
		protected SqlDataAdapter  theSqlDataAdapter = new SqlDataAdapter();
		/// <summary>
		/// Holds every table used in one request: 计划管理_预测销售, 产品结构_结构文件, 物料档案_控制档案 and 基础信息_工厂日历,
		/// plus the relations MainPro adds; MainPro reads and changes it on the worker thread.
		/// </summary>
		protected System.Data.DataSet theDataSet = new DataSet();

		/// <summary>
		/// 定义显示异常提示string
		/// </summary>
		protected string ExceptionAlertString = null;

		/// <summary>
		/// 差异订单记录条数按顺序
		/// </summary>
		protected int DifferentRowSeq = 0;

		/// <summary>
		/// The grid's first column is the checkbox template added in spread02_Init, so the bound
		/// fields occupy cells 1 to 7.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		// 返回值 同步复用
		protected System.Guid uiReturnValueKey;
		#endregion

		#region "窗体事件"		
		//窗口装载
		private void Page_Load(object sender, System.EventArgs e)
		{
			//设置与数据库的连接
			PrepareSqlOperation();

			// 同步复用
			if (ViewState["waiting"]!=null && (bool)ViewState["waiting"])
			{
				// 下面是返回值，如果返回值不为null，则表示执行完了，返回值非null
				if(Application[uiReturnValueKey.ToString()]!=null)
				{
					// Clearing both keys takes the next load out of this polling branch.
					ViewState["waiting"]=null;
					ViewState["returnValueKey"]=null;
					// Set to "True" whenever any result string has arrived; the string itself,
					// which begins with "false" on failure, is what the alert shows.
					Session.Add("spread02Result", "True");
					JSUtil.SubmitForm(this, "top.frames['frame01'].spread01");
					JSUtil.Alert(this,Application[uiReturnValueKey.ToString()].ToString());
					return;
				}
				else
				{
					// No result yet: the startup script is emitted again and "waiting" stays true,
					// so the next load returns to this check.
					JSUtil.ExecuteStartup(this,"startRefresh()");
				}
			}
			else
			{

			if(!Page.IsPostBack)
			{
				//虛擬表格			
				DataGridPro1.DataSource = VirtualTable();
				// On the first request an empty table with the seven display columns is bound, so
				// the grid renders its headers before any data exists.
				DataGridPro1.DataBind(); 

				// 使用虚表来解决下面没有滚动条的问题。
			
			}
			else
			{

				if (Session["spread01Input"]!=null)
				{						
					// The input array (start date, end date, warehouse) is copied into ViewState
					// so a later calculate postback can refetch the same data after Session is
					// cleared.
					this.ViewState.Add("Input",Session["spread01Input"]);
                
					string[]	Input = (string[])ViewState["Input"];
					// Session is cleared so the input is consumed only once.
					Session["spread01Input"] = null;

					GetSourceData(Input[0],Input[1],Input[2]);
					BindData();
				}
				else if(Session["spread01Cal"]!=null && Session["spread01Cal"].Equals("Calculate") && ViewState["Input"]!=null)
				{                       
					//2006/3/7添加, 防止用户在同一内存中重复触发
					Session["spread01Cal"] = null;
                    
					// The calculate branch needs ViewState["Input"] from an earlier display
					// postback; without it this branch is skipped.
					string[]	Input = (string[])ViewState["Input"];
					// The data set is new on each request, so the source rows are fetched again
					// before ChooseData matches them against the posted grid.
					GetSourceData(Input[0],Input[1],Input[2]);

					//******剔除主输入窗口未选择数据**************
					if(ChooseData() == -1)
					{
						// ChooseData left the forecast table empty, so nothing is calculated and
						// the other frame receives "False".
						JSUtil.Alert(this,"没有可计算的资料！");
						Session.Add("spread02Result", "False");
						JSUtil.SubmitForm(this, "top.frames['frame01'].spread01");
						return;
					}
					//***********************************************

					//******从三张表中取数据**************
					if(GetStruction() == -1)
					{
						Session.Add("spread02Result", "False");
						JSUtil.SubmitForm(this, "top.frames['frame01'].spread01");
						return;
					}
					// GetControlInfo and GetCalendar do not clear the command parameters, so they
					// must run after GetStruction, which leaves the collection empty.
					if(GetControlInfo() == -1)
					{
						Session.Add("spread02Result", "False");
						JSUtil.SubmitForm(this, "top.frames['frame01'].spread01");
						return;
					}
					if(GetCalendar() == -1)
					{
						Session.Add("spread02Result", "False");
						JSUtil.SubmitForm(this, "top.frames['frame01'].spread01");
						return;
					}
					//***********************************************
                
					//****************计算需求量**********************				

					uiReturnValueKey = System.Guid.NewGuid();
					// The GUID is kept in ViewState so the polling postbacks, through
					// LoadViewState, find the same Application slot that MainPro will write.
					ViewState["returnValueKey"]=uiReturnValueKey;
					ViewState["waiting"]=true;
					// MainPro runs on its own thread against this page's theDataSet while the
					// response finishes; its only report back is the Application entry.
					ThreadStart starter = new ThreadStart(MainPro);
					Thread t = new Thread(starter); 
					t.Start();
					JSUtil.ExecuteStartup(this,"startRefresh()");


				}

				}// if(!Page.IsPostBack)
			}

		}
		#endregion

		#region "从数据库提取所需数据"
		/// <summary>
		/// Called first on every load, so the commands and adapter point at the configured
		/// connection before any Fill or insert.
		/// </summary>
		private void PrepareSqlOperation()
		{
			//连接字符串从配置文件中读取
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			//对数据操作语句对象赋值
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			//对数据集对象赋值
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
			//2005/12/1添加,区分公司,部门,工作中心大小写不同的值
			theDataSet.CaseSensitive = true;
		}
		/// <summary>
		/// 抽取计划管理_预测销售所需数据
		/// </summary>
		/// <param name="DateStart">开始日期</param>
		/// <param name="DateEnd">结束日期</param>
		/// <param name="Prloc">仓库</param>
		/// <returns>-1:失败; 0:成功</returns>
		private int GetSourceData(string DateStart,string DateEnd,string Prloc)
		{

			// Stored procedure with a date range and warehouse; a null or blank argument is sent
			// as DBNull.
			theSqlSelectCommand.CommandText = "dbo.pr_spread0203";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Clear();
			SqlParameter paramDateStart = theSqlSelectCommand.Parameters.Add("@DateStart", SqlDbType.NChar,10);
			SqlParameter paramDateEnd = theSqlSelectCommand.Parameters.Add("@DateEnd", SqlDbType.NChar,10);
			SqlParameter paramPrloc = theSqlSelectCommand.Parameters.Add("@Prloc", SqlDbType.NChar,10);
			if (DateStart!=null && DateStart.Trim() != "")
				paramDateStart.Value = DateStart;
			else
				paramDateStart.Value = System.DBNull.Value;
			if (DateEnd!=null && DateEnd.Trim() != "")
				paramDateEnd.Value = DateEnd;
			else
				paramDateEnd.Value = System.DBNull.Value;
			if (Prloc!=null && Prloc.Trim() != "")
				paramPrloc.Value = Prloc;
			else
				paramPrloc.Value = System.DBNull.Value;
			// Timeout is in seconds.
			theSqlSelectCommand.CommandTimeout = 360;
			//将指定内容存入数据集计划管理_预测销售。
			try
			{
				// Fill opens and closes the connection itself when it is closed.
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。" + e.ToString());
				return -1;
			}

			// A second procedure takes only the date range and fills the same table name, so its
			// rows are added to the rows from the first procedure.
			theSqlSelectCommand.CommandText = "dbo.pr_spread0202";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Clear();
			SqlParameter paramDateStart1 = theSqlSelectCommand.Parameters.Add("@DateStart", SqlDbType.NChar,10);
			SqlParameter paramDateEnd1 = theSqlSelectCommand.Parameters.Add("@DateEnd", SqlDbType.NChar,10);
			if (DateStart!=null && DateStart.Trim() != "")
				paramDateStart1.Value = DateStart;
			else
				paramDateStart1.Value = System.DBNull.Value;
			if (DateEnd!=null && DateEnd.Trim() != "")
				paramDateEnd1.Value = DateEnd;
			else
				paramDateEnd1.Value = System.DBNull.Value;
			theSqlSelectCommand.CommandTimeout = 360;
			//将指定内容存入数据集计划管理_预测销售。
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。" + e.ToString());
				return -1;
			}

			// These four columns are empty after loading; GetNextLevelRequire fills them on rows
			// that need supply, and PutData reads them.
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("仓库编号", typeof(System.String));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("低位代码", typeof(System.Int32));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("类型", typeof(System.String));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("计划员", typeof(System.String));

			return 0;
		}

		/// <summary>
		/// Keeps only the forecast rows matching a checked grid line and returns -1 if none remain,
		/// else 0.
		/// </summary>
		private int ChooseData()
		{
			string Orderno,Orderline,Partno,Qty,Filter;
			System.Data.DataRow[] Rows = null;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// The checkbox is the one control TemplateCheckBox places in cell 0.
				CheckBox temp=(CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
				if(temp.Checked)
				{
					Orderno = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.Trim();
					Orderline = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text.Trim();
					Partno = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text.Trim();
					Qty = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Text.Trim();
					// A row is matched on order, line, part and exact quantity; rows with quantity
					// 0 or below never match.
					Filter = string.Format("销售订单号='{0}' AND 行号={1} AND 物料编号='{2}' AND 数量={3} AND 数量> 0 ",Orderno,Orderline,Partno,Qty);
					Rows = theDataSet.Tables["计划管理_预测销售"].Select(Filter);
					foreach(DataRow r in Rows)
						r["预出货日"]="1900-01-01";
				}
			}
			// Every row not carrying the marker is removed. For example, with three rows and one
			// checked, only the row or rows matching that line remain.
			Rows = theDataSet.Tables["计划管理_预测销售"].Select("预出货日 <> '1900-01-01'");
			foreach(DataRow r in Rows)
			{
				r.Delete();
				// AcceptChanges after Delete takes the row out of the table, so Rows.Count below
				// counts only kept rows.
				r.AcceptChanges();							
			}
			if(this.theDataSet.Tables["计划管理_预测销售"].Rows.Count == 0)
				return -1;
			return 0;
		}
		#endregion

		#region "虚拟表"
		/// <summary>
		/// 可以不使用数据绑定直接将虚表作为DataGrid的数据源
		/// 例如：
		/// DataGridPro1.DataSource = VirtualTable();
		/// DataGridPro1.DataBind();
		/// 但需要在include文件中如下设置
		/// this.theDataGrid.Width = 742;
		/// this.theDataGrid.Left = 0;
		/// </summary>
		/// <returns>一个虚拟的表格，可以作为DataGridPro的数据源，以使用DataGridPro的功能</returns>
		private System.Data.DataTable VirtualTable()
		{
			DataTable theDataTable = new DataTable();

			theDataTable.Columns.Add("销售订单号",typeof(System.String));
			theDataTable.Columns.Add("行号",typeof(System.String));
			theDataTable.Columns.Add("物料编号",typeof(System.String));
			theDataTable.Columns.Add("产品配制",typeof(System.String));
			theDataTable.Columns.Add("数量",typeof(System.String));
			theDataTable.Columns.Add("预完工日",typeof(System.String));
			theDataTable.Columns.Add("预出货日",typeof(System.String));
			return theDataTable;
		}
		#endregion

		#region "展开结果"
		/// <summary>
		/// Inserts every remaining forecast row in one transaction; returns 0 on commit, or -1
		/// after a rollback, with the message left in ExceptionAlertString for MainPro.
		/// </summary>
		private int PutData()
		{
			theSqlConnection.Open();
			SqlTransaction TheTransaction;
			TheTransaction = theSqlConnection.BeginTransaction();
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Transaction = TheTransaction;
			//****************
			string PlanRun="",strInsert="";
			//模拟拣货单编码
			int nSign=1;
			Random ra1,ra2;
			try               
			{
				//2006-3-13对表的添加与修改
				foreach (DataRow DR in this.theDataSet.Tables["计划管理_预测销售"].Rows)
				{
					//拣货单编码,模拟生成
					DateTime now = System.DateTime.Now; 
					// Two generators are seeded from the current ticks and from their bitwise
					// complement, and the loop alternates between them by the parity of nSign.
					ra1 = new Random((int)now.Ticks);
					now = System.DateTime.Now; 
					ra2 = new Random(~(int)now.Ticks);
					int s;
					if(nSign % 2==0)
					{
						// Next(1000, 9999) yields 1000 to 9998, so this part is always four
						// digits.
						s = ra1.Next(1000,9999);
						PlanRun="B"+s;
					}
					else
					{
						s = ra2.Next(1000,9999);
						PlanRun="B"+s;
					}
					nSign++;
					//每一个循环DifferentRowSeq=DifferentRowSeq%10000+1 
					DifferentRowSeq++;
					// The counter wraps within 0 to 9999 and is padded to four digits, e.g. random
					// 4821 with counter 7 gives "B48210007".
					DifferentRowSeq %=10000;
					PlanRun+=System.Convert.ToString(DifferentRowSeq).PadLeft(4,'0');
					strInsert = "INSERT INTO 计划管理_供需主表 (物料编号, 仓库编号, 供需日期, 优先级别, 预测单号, 预测行号, 审核单号, 审核行号, 预完工日, 低位代码, 预开工日, 计划单号, 计划行号, 类型, 计划员,建议计划量, 修改计划量, 编码, 状态, 修改次数)  VALUES (@p0,@p1,@p2,0,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,NULL,0,0)";
					object[] values = new object[]{DR["物料编号"].ToString(),
						DR["仓库编号"].ToString(),
						DR["预完工日"].ToString(),
						DR["销售订单号"].ToString(),
						DR["行号"].ToString(),
						PlanRun,
						1,
						DR["预完工日"].ToString(),
						DR["低位代码"].ToString(),
						DR["预出货日"].ToString(),
						PlanRun,
						1,
						DR["类型"].ToString(),
						DR["计划员"].ToString(),
						DR["数量"].ToString(),
						DR["数量"].ToString()};
					theSqlInsertCommand.CommandText = strInsert;
					theSqlInsertCommand.Parameters.Clear();
					for (int p = 0; p < values.Length; p++)
					{
						string text = values[p].ToString();
						// Each value is sent as text, and an empty string becomes DBNull.
						theSqlInsertCommand.Parameters.Add(new SqlParameter("@p" + p, text == "" ? (object)System.DBNull.Value : text));
					}
					theSqlInsertCommand.ExecuteNonQuery();
				}
				TheTransaction.Commit();
			}catch(Exception ex)
			{
				try
				{
					// A failed rollback is ignored, so the original exception is the one reported.
					TheTransaction.Rollback();
				}
				catch
				{}
				ExceptionAlertString = ex.ToString();
				JSUtil.Alert(this,"保存数据不成功！\n" + ex.ToString());
				return -1;
			}
			finally
			{
				// Runs on success and failure, closing the connection that this method opened.
				theSqlConnection.Close();
			}

			return 0;
		}
		/// <summary>
		/// Nets one part (a control row) against its demand rows, earliest due date first. For
		/// example, with stock 10, minimum order 50, lot size 20 and lead time 3: demand 4 leaves
		/// stock 6 and the row is removed; demand 12 needs 6, raised to 50, rounded up to 60,
		/// leaving stock 54. That row becomes 60, starting 3 days before its due date, moved to a
		/// working day. Each matching structure child then gets a new row of 60 × 构成数量, due on the
		/// parent's start date.
		/// </summary>
		private void GetNextLevelRequire(DataRow Row)
		{
			//*************************添加2005-12-27******************************
			//************剔除主输入窗口未选择数据、完全可用和富裕的物料******************
			string Filter = "物料编号='" + Row["物料编号"].ToString().Trim() + "'";
			string Sort = "预完工日 ASC";
			// The array is taken before child rows are added, so new rows are handled when their
			// own part's level is processed.
			DataRow[] rowsOfParts = theDataSet.Tables["计划管理_预测销售"].Select(Filter,Sort);
			double onHandNum,requireNum,actPurRece=0;         
			DateTime DT;
			//计算需求量
			foreach (DataRow CurrentRow in rowsOfParts)
			{
				//与可用量进行比较
				onHandNum =System.Convert.ToDouble(Row["现有量"]) - System.Convert.ToDouble(CurrentRow["数量"]);
				if (onHandNum>=0)
				{
					Row["现有量"]=onHandNum;
					CurrentRow.Delete();
					CurrentRow.AcceptChanges();
				}
				else
				{
					requireNum = System.Convert.ToDouble(CurrentRow["数量"]) - System.Convert.ToDouble(Row["现有量"]);							
					actPurRece = requireNum;
					//考虑最小订货量和订货基数
					if (requireNum < System.Convert.ToDouble(Row["最小订货量"]))
						actPurRece = System.Convert.ToDouble(Row["最小订货量"]);
					actPurRece =Math.Ceiling(actPurRece/System.Convert.ToDouble(Row["订货基数"])) *System.Convert.ToDouble(Row["订货基数"]);
					Row["现有量"]=actPurRece-requireNum;
					//***需求更改
					CurrentRow["数量"] = actPurRece;
					// The start date is the due date less the MRP lead time, then moved back by
					// DateWork to a day present in the calendar.
					DT = System.Convert.ToDateTime(CurrentRow["预完工日"]).AddDays(-System.Convert.ToDouble(Row["MRP提前期"]));
					//预出货日更改
					CurrentRow["预出货日"] = DateWork(DT).ToShortDateString();
					CurrentRow["仓库编号"] = Row["缺省仓库"];
					CurrentRow["低位代码"] = Row["低位代码"];
					CurrentRow["计划员"] = Row["计划员"];
					CurrentRow["类型"]=Row["购制"].ToString();

					//计算子项需求量
					Filter = "父项编号='" + CurrentRow["物料编号"].ToString().Trim() + "'";
					DataRow[] rowsOfPart =  theDataSet.Tables["产品结构_结构文件"].Select(Filter);
					foreach (DataRow Subrow in rowsOfPart)
					{
						if (BlurCompare(CurrentRow["产品配制"].ToString(),Subrow["产品配制"].ToString()))
						{
							DataRow DR = theDataSet.Tables["计划管理_预测销售"].NewRow();
							DR["销售订单号"] = CurrentRow["销售订单号"];
							DR["行号"] = CurrentRow["行号"];
							DR["物料编号"] = Subrow["子项编号"];
							DR["数量"]= System.Convert.ToDouble(CurrentRow["数量"]) * System.Convert.ToDouble(Subrow["构成数量"]);
							DR["预完工日"] = CurrentRow["预出货日"];
							DR["产品配制"] =CurrentRow["产品配制"];
							//************添加预出货日、仓库编号、低位代码、计划员、类型等等*****************
							DataRow[] nRow = theDataSet.Tables["物料档案_控制档案"].Select("物料编号='" + DR["物料编号"].ToString().Trim() + "'");
							// A child part with no row in the control table leaves nRow empty, and
							// that child line is skipped.
							if (nRow.Length == 0)
								continue;
							string TQ = nRow[0]["MRP提前期"].ToString();
							DR["预出货日"] =DateWork(System.Convert.ToDateTime(DR["预完工日"]).AddDays(-double.Parse(TQ)));
							DR["仓库编号"] = nRow[0]["缺省仓库"];
							DR["低位代码"] = nRow[0]["低位代码"];
							DR["计划员"] = nRow[0]["计划员"];
							// Child rows get 购制 with the letters C, M, P and W replaced by 0, 2, 4
							// and 6, while the netted row above keeps the raw value.
							DR["类型"]=nRow[0]["购制"].ToString().Replace("C","0").Replace("M","2").Replace("P","4").Replace("W","6");
							theDataSet.Tables["计划管理_预测销售"].Rows.Add(DR);
						}
					}
					//************************************************************
				}

			}
		}	
		//计算ALL层码
		private void RecursionLLC(int LLC,string strConfect,DataRow Row,DataRelation pR,DataRelation cR)
		{
			//左外联
			foreach (DataRow cRow in Row.GetChildRows(pR))
			{
				// Lifts a structure line under this part to the current depth when its
				// configuration fits the demand's; the part's own control row gets the same depth.
				if(System.Convert.ToInt32(cRow["低层码"])<LLC && BlurCompare(strConfect,cRow["产品配制"].ToString()))
				{
					cRow["低层码"] = LLC;
					//父物料低层码修改，难点如上
					Row["低层码"] = LLC;	
				}
			}
			// For each structure line, R2 finds a control row for the child; if that row has
			// structure lines of its own, it is walked one level deeper. For example, A→B at depth
			// 0, then B→C at depth 1.
			foreach (DataRow cRow in Row.GetChildRows(pR))//左外联
			{
				//递归
				//cRow.GetParentRow(cR),右内联
				if((cRow.GetParentRow(cR)!=null)&&(cRow.GetParentRow(cR).GetChildRows(pR).Length>0))
				{
					LLC++;
					RecursionLLC(LLC,strConfect,cRow.GetParentRow(cR),pR,cR);
					LLC--;
				}
			}
			LLC++;
		}
		/// <summary>
		/// Gives each structure line under ID the depth it is reached at, keeping the larger value
		/// if already deeper, and recurses into its child with the depth one higher.
		/// </summary>
		private void LLCbyId(int LLC,string ID,DataTable Table)
		{
			DataRow[] Rows = Table.Select("父项编号='"+ID.Trim()+"'");
			foreach(DataRow r in Rows)
			{
				if(System.Convert.ToInt32(r["低层码"])<LLC)
					r["低层码"]= LLC;
				LLC++;
				LLCbyId(LLC,r["子项编号"].ToString(),Table);
				LLC--;
			}
			LLC=0;
		}
		#endregion

		#region "平衡分析步骤"
		/// <summary>
		/// [结构文件]
		/// 经控制数据剔除有不同构成数据行[产品结构_结构文件]并计算不同构成数据行的低层码成为低层码表
		/// </summary>
		private void MainPro()
		{
			//**** ALL层码计算

			//================2005/12/26============================
			//=====确定需求量和需求时间以及低位代码（层码11个约束），初步计算完毕============
			//******计算富裕量，先建立一个富裕量字段**********
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("现有量", System.Type.GetType("System.Decimal"));
			// New forecast rows get 0 in this column unless it is set.
			theDataSet.Tables["计划管理_预测销售"].Columns["现有量"].DefaultValue =0;
			//************************************		

			DataRelation DR_Parent = this.theDataSet.Relations.Add("R1",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["产品结构_结构文件"].Columns["父项编号"],false);			
			// The three relations are built without constraints, so keys with no matching row on
			// the other side are allowed; GetParentRow then returns null.
			DataRelation DR_Child = this.theDataSet.Relations.Add("R2",theDataSet.Tables["物料档案_控制档案"].Columns["子项编号"],theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"],false);		
			DataRelation DR_Source_Parent = this.theDataSet.Relations.Add("R3",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["计划管理_预测销售"].Columns["物料编号"],false);							
			foreach (DataRow Row in this.theDataSet.Tables["计划管理_预测销售"].Rows)
			{
				// Demand for a part with no control row gets no low-level pass.
				DataRow pRow = Row.GetParentRow(DR_Source_Parent);
				if (pRow != null)
					RecursionLLC(0,Row["产品配制"].ToString(),pRow,DR_Parent,DR_Child);
			}
			//需求时间概念（主生产计划时间就定义为需求时间）
			//剔除不同构成置层码为-1 物料数据行（剔除多余物料）
			foreach (DataRow Row in this.theDataSet.Tables["产品结构_结构文件"].Rows)
			{
				// Structure lines still at -1 were not reached by any configuration walk and are
				// dropped before netting.
				if (Row["低层码"].Equals(-1))
					Row.Delete();
			}
			//对该表的数据操作已经结束，保存
			theDataSet.Tables["产品结构_结构文件"].AcceptChanges();
			// Sorted ascending, so the last row holds the deepest code used as MaxLevel.
			DataRow[] dRows = theDataSet.Tables["物料档案_控制档案"].Select("低层码<>-1","低层码 ASC");
			// If no part has a low-level code, the method writes a failure result to the
			// Application slot and returns here.
			if (dRows==null||dRows.Length<=0)
			{
				Application[uiReturnValueKey.ToString()]="false\n没有可计算的资料！";
				return;
			}
			int MaxLevel = System.Convert.ToInt32(dRows[dRows.Length-1]["低层码"]);
			// Levels run from 0 upward, so a parent's netting adds its child demand before the
			// child's level is netted; for example, MaxLevel 2 runs levels 0, 1 and 2.
			for (int Level=0;Level<=MaxLevel;Level++)
			{
				dRows = theDataSet.Tables["物料档案_控制档案"].Select("低层码="+Level.ToString());
				foreach (DataRow Row in dRows)
				{
					//计算需求量（MRP展开）
					GetNextLevelRequire(Row);							
				}
			}
			//展开结果输出
			if (PutData()==-1)
			{
				// The polling page shows this string as is; a leading "false" marks failure.
				Application[uiReturnValueKey.ToString()]="false\n"+ExceptionAlertString;
			}
			else
			{
				Application[uiReturnValueKey.ToString()]="success";
			}
		}
		/// <summary>
		/// 取当前结构
		/// </summary>
		/// <returns></returns>
		private int GetStruction()
		{			
				
			// Takes no parameters; clearing them here also leaves the collection empty for the two
			// loads that follow.
			theSqlSelectCommand.CommandText = "dbo.pr_spread0201";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandTimeout = 360;
			//将指定内容存入数据集产品结构_结构文件。
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。" + e.ToString());
				return -1;
			}
			
			return 0;
		}
		/// <summary>
		/// 取物料信息
		/// </summary>
		/// <returns></returns>
		private int GetControlInfo()
		{			
				
			theSqlSelectCommand.CommandText = "dbo.pr_spread0204";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 360;
			//将指定内容自物料档案_控制档案存入数据集。
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[物料档案_控制档案]取数据不成功，重新再来。" + e.ToString());
				return -1;
			}
			
			return 0;
		}
		/// <summary>
		/// Loads the factory calendar that DateWork searches; its timeout is ten times that of the
		/// other loads.
		/// </summary>
		private int GetCalendar()
		{
			theSqlSelectCommand.CommandText = "[WorkCalendar]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			//将指定内容存入数据集基础信息_工厂日历。
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基础信息_工厂日历");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[基础信息_工厂日历]取数据不成功，重新再来。" + e.ToString());
				return -1;
			}
			return 0;
		}
		
		//===========2005/12/28需要日期逆向查找=================

		private DateTime DateWork(DateTime NeedDate)
		{
			//缺省情况日历里面没有的物料提前期也为1天
			//所以当前日都是工作日，日历里面没有的必须不能对换
			if (NeedDate.Date <= DateTime.Today)
				return NeedDate;                             
			// DateWork returns early for today or earlier, so it only searches future dates; each
			// date with no calendar row moves the search back one day. For example, a need date
			// two days ahead that is missing goes to tomorrow, and at worst stops at today.
			string Filter = "公历日期 = #" + NeedDate.ToShortDateString() + "#";
			//先用逆向查找，向前延伸
			DataRow[] FindRows = theDataSet.Tables["基础信息_工厂日历"].Select(Filter);
			if(FindRows.Length == 0)
			{
				//方便进行日历一天天后移
				NeedDate = NeedDate.AddDays(-1);
				return DateWork(NeedDate);
				
			}
			else
				return NeedDate; 
			
		}
		//============================================================================
		#endregion
		//================2005/12/25配置项排序==============
		#region 排序
		private void SortConfectField(DataTable Table)
		{
			// Rewrites each non-blank 产品配制 as its items trimmed and sorted, e.g. "b, a," becomes
			// "a,b".
			string strSort;
			string[]	strS;
			ArrayList	arrS;			
			foreach(DataRow DR in Table.Rows)
			{
				if(DR["产品配制"]!=null && DR["产品配制"].ToString().Trim()!="")
				{
					strSort = "";
					strS  = DR["产品配制"].ToString().TrimEnd(',').Split(',');
					arrS = new ArrayList();
					foreach(string S in strS)
					{
						arrS.Add(S.Trim());
					}
					arrS.Sort();
					for(int j=0; j<arrS.Count; j++)
					{
						strSort += arrS[j].ToString() + ",";
					}
					DR["产品配制"] = strSort.TrimEnd(',');
				}
			}
		}
		#endregion 排序
		#region 模糊匹配
		//模糊匹配
		//1.传入的被比较字符串为空，则说明该字符串为通用，它满足所有比较对象，返回真
		//2.传入的比较字符串为空，返回假
		//3.判定条件：比较字符串的每一项都在被比较字符串中则返回真
		/// <summary>
		/// 模糊匹配
		/// </summary>
		/// <param name="strSource">比较字符串数组</param>
		/// <param name="strContainer">被比较字符串数组</param>
		/// <returns></returns>
		private bool BlurCompare(string strSource,string strContainer)
		{			
			// Examples: source "A,B" against container "B,C,A" gives true, and "A,D" gives false;
			// in both callers the demand's configuration is the source and the structure line's is
			// the container.
			if (strContainer.Trim() == "")
				return true;
			else if (strSource.Trim() == "")
				return false;
			//设置成员数组
			string[] sSource = strSource.Split(',');
			string[] sConta = strContainer.Split(',');
			//将外来数组装入自定义数组
			ArrayList aSource = new ArrayList();				
			foreach (string T in sConta)
				aSource.Add(T.Trim());
			//文字比较
			foreach(string U in sSource)
			{
				if (!aSource.Contains(U.Trim()))
					return false;
			}
			return true;
		}
		#endregion 模糊匹配

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The handlers are attached before base.OnInit raises Init, so spread02_Init runs on
			// every request and builds the grid columns before view state is loaded.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.spread02_Init);

		}
		#endregion

		#region 其他
		/// <summary>
		/// 绘制DataGridPro
		/// </summary>
		private void BindData()
		{	
			// Shows the loaded forecast table in the grid, and these items are the ones ChooseData
			// reads on the calculate postback.
			DataGridPro1.DataSource = theDataSet.Tables["计划管理_预测销售"];
			DataGridPro1.DataBind();
		}
		class TemplateCheckBox:ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				// Each grid item gets a new checkbox with the same ID.
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				container.Controls.Add(ckSet);			
			}
		}
		/// <summary>
		/// 窗体初始化时，初始化DataGridPro控件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void spread02_Init(object sender, System.EventArgs e)
		{
			string[] field={"销售订单号","行号","物料编号","产品配制","数量","预完工日","预出货日"};
			DataGridPro1.Left=8;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			//添加DataGridPro数据绑定列
			for (int i=0;i<=field.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn column=new BoundColumn();
				column.HeaderText=field[i];
				column.DataField=field[i];
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
			TemplateColumn theColumn = new TemplateColumn();
			theColumn.HeaderText = "选择";
			theColumn.ItemTemplate = new TemplateCheckBox();
			// The checkbox column goes in at index 0, ahead of the seven bound columns.
			this.DataGridPro1.theDataGrid.Columns.AddAt(0,theColumn);
		}
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState (savedState);

			// 在LoadViewState里读出
			if (ViewState["returnValueKey"]!=null)
			{
				// The key is restored before Page_Load, so the polling branch reads the slot that
				// MainPro writes; without saved state it stays Guid.Empty.
				uiReturnValueKey=(System.Guid)ViewState["returnValueKey"];
			}
		}
		#endregion

	}	
}
