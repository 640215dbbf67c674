/*
 * Loads lines of 计划管理_预测销售 into a checkbox grid and, on a later postback, explodes the checked
 * lines through the product structure into dated, lot-sized demand rows that are written to
 * 计划管理_供需主表 in one transaction. Two Session keys drive it: spread01Input carries a date range and
 * Prloc for OrderTable, and spread01Cal set to Calculate starts MainPro. MainPro reads the
 * structure and control tables and assigns 低位码 with LLCById. It then reloads the structure and
 * factory calendar and nets and explodes demand level by level with CalculateRequireByRow, before
 * FormatRequire and PutData. All reads go through one SqlDataAdapter whose select command is
 * reused with new text each time, and theStructHashtable changes meaning partway through, from
 * child ids to structure row indexes.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using brametra.CustomControl;
namespace brametra.PlanManage.BomPlan
{
	/// <summary>
	/// 需求_预测销售 的摘要说明。
	/// </summary>
	public class spread05 : System.Web.UI.Page
	{
        

        /// <summary>
        /// Item template for the first grid column; the grid calls InstantiateIn once per item,
        /// placing one CheckBox as the cell's first control, which ChooseDataIntoTable reads back
        /// by position as Cells[0].Controls[0].
        /// </summary>
        private class TemplateCheckBox : ITemplate
        {
            /// <summary>
            /// Overwritten on every InstantiateIn, and spread05_Init shares one template instance
            /// across all rows, so this refers only to the most recently created box; row state is
            /// read from the grid cells instead.
            /// </summary>
            public CheckBox ckSet;
          
            public void InstantiateIn(Control container)
            {
                ckSet = new CheckBox();
                ckSet.ID = "ckSet";


                container.Controls.Add(ckSet);
            }
        }

		protected DataGridPro DataGridPro1;
		//声明Command对象
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		//声明Connection对象
		protected SqlConnection theSqlConnection = new SqlConnection();
		//声明Adapter对象
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		//声明DataSet对象
		protected DataSet theDataSet = new DataSet();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Filled by SeqByMater from the row order of 物料档案_控制档案, so a position stays valid only
		/// while that table is not refilled or reordered.
		/// </summary>
		protected System.Collections.Hashtable thePositionHashtable=new Hashtable();//(物料编号,物料编号在物料档案_控制档案中的位置)
		/// <summary>
		/// Holds two shapes at different stages: after SeqByMater each value is an ArrayList of
		/// child 物料编号 strings used by LLCById; RowByMater clears it and stores ArrayLists of row
		/// indexes into 产品结构_结构文件 for CalculateRequireByRow, so the two steps must run in MainPro's
		/// order.
		/// </summary>
		protected System.Collections.Hashtable theStructHashtable=new Hashtable();//(物料编号,子项集合)
		/// <summary>
		/// Set by LLCById when the structure loops back; checked there to stop the walk and in MainPro to stop the plan.
		/// </summary>
		protected bool bCyc =false;//有无成环指标
		/// <summary>
		/// Only meaningful once bCyc is true; holds the id whose 重复位 was already Y, that is, the
		/// material reached again on the current path.
		/// </summary>
		protected string strCycId=null;//出现成环 的物料编号
		/// <summary>
		/// Raised by LLCById to the deepest level it assigns; MainPro plans levels 0 through this
		/// value inclusive.
		/// </summary>
		protected int iLevel=0;//最大低位码

		/// <summary>
		/// Four-digit counter suffix for PutData codes, wrapped with modulo 10000; as a page field
		/// it starts from 0 on each request.
		/// </summary>
		protected int DifferentRowSeq = 0;//产生供需唯一性编码的种子

		/// <summary>
		/// Three paths: a first load binds an empty schema so the grid shows only headers; a
		/// postback carrying spread01Input loads and shows order lines; a postback with spread01Cal
		/// equal to Calculate runs the plan. Each Session value is cleared once consumed so a later
		/// postback does not repeat the action.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
			if(!IsPostBack)
			{
				DataGridPro1.DataSource = VirtualTable();
				DataGridPro1.DataBind();
			}
			else
			{
				// Input is expected to hold start date, end date and Prloc in that order, matching
				// OrderTable's parameters; it is also kept in ViewState.
				if(Session["spread01Input"] != null)//物料选择
				{
					//取出传递过来的物料编号段
					ViewState.Add("Input",Session["spread01Input"]);
					string[] Input = (string[])ViewState["Input"];
					//清空传值空间
					Session["spread01Input"] = null;
					OrderTable(Input[0],Input[1],Input[2]);
					BindData() ;
				}
				else//取得主体结构
				{
					// Label1 and Label2 record the times before and after MainPro. The Over flag
					// and the form submit to frame01's spread01 are sent whatever MainPro returns,
					// including -1.
					if(Session["spread01Cal"]!= null && Session["spread01Cal"].Equals("Calculate"))
					{
						Session["spread01Cal"] = null;
						Label1.Text = DateTime.Now.ToLongTimeString();
						MainPro();
						Label2.Text = DateTime.Now.ToLongTimeString();
						Session.Add("spread06Result","Over");
						JSUtil.SubmitForm(this,"top.frames['frame01'].spread01");
					}
				}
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
			this.Init += new System.EventHandler(this.spread05_Init);

		}

		/// <summary>
		/// Called on every request before any database work; wires all four commands to the single
		/// connection and to the adapter, so every Fill on this page runs whatever text was last
		/// set on theSqlSelectCommand.
		/// </summary>
		private void PrepareSqlOperation()
		{
			
			theSqlConnection.ConnectionString  = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;

			

			// Makes DataTable.Select string comparisons case-sensitive, so 物料编号 and 父项编号 filters
			// match ids exactly as stored.
			theDataSet.CaseSensitive=true;
		}//PrepareSqlOperation

		
		/// <summary>
		/// 读取父项_子项表
		/// </summary>
		private int Parent2Child()
		{
			//设置调用的存储过程（过滤出有效状态的子项）
			theSqlSelectCommand.CommandText = "[pr_spread0601]";
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			//调用数据库，填充“父项_子项”表
			try
			{
				// Fill opens the connection itself when it is closed. This table feeds
				// SeqByMater's child lists and so LLCById, and is later cleared and refilled by
				// StructionTable.
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception eData)
			{
                theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。\n"+eData.ToString());
				// A -1 result makes MainPro stop before any planning; the alert is the only
				// report.
				return -1;
			}
            theSqlConnection.Close();
			return 0;
		}//Parent2Child


		/// <summary>
		/// 读取目标控制表
		/// </summary>
		private int Control2Parent()
		{
			//设置调用的存储过程（过滤出有效物料）
			theSqlSelectCommand.CommandText = "[pr_spread0602]";
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			//调用数据库，填充“目标控制表”
			try
			{
				// Positions recorded by SeqByMater index into this table's rows. Its 低位码, 重复位 and
				// 现有量 columns are changed in memory during planning only, and nothing on this page
				// writes them back.
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch(Exception eData)
			{
                theSqlConnection.Close();
				JSUtil.Alert(this,"从[物料档案_控制档案]取数据不成功，重新再来。\n"+eData.ToString());
				return -1;
			}
            theSqlConnection.Close();
			return 0;
		}//Control2Parent

		/// <summary>
		/// 读取离散物料需求表
		/// </summary>
		private int StructionTable()
		{
			//清空离散物料需求表
			if(theDataSet.Tables.Contains("产品结构_结构文件"))
			{theDataSet.Tables["产品结构_结构文件"].Clear();}
			//设置调用的存储过程（过滤出有效状态的子项）
			theSqlSelectCommand.CommandText = "[pr_spread0603]";
			// Clearing first keeps the schema but drops the pr_spread0601 rows, so the row indexes
			// RowByMater records refer only to this pr_spread0603 result.
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			//调用数据库，填充“父项_子项”表
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception eData)
			{
                theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。\n"+eData.ToString());
				return -1;
			}
            theSqlConnection.Close();
			return 0;
		}//StructionTable

		/// <summary>
		/// 取得循环日历
		/// </summary>
		private int GetCalendar()
		{
			// Fills the calendar that DateWork searches by 公历日期; a date missing from it counts as
			// a non-working day. The 3600-second timeout stays set on the shared select command
			// for later calls in the same request.
			theSqlSelectCommand.CommandText = "[WorkCalendar]";
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			//调用数据库，填充工厂日历表
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基础信息_工厂日历");
			}
			catch(Exception eData)
			{
                theSqlConnection.Close();
				 JSUtil.Alert(this,"从[基础信息_工厂日历]取数据不成功，重新再来。"+eData.ToString());
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// 选取预测销售
		/// </summary>
		private int OrderTable(string DateStart, string DateEnd, string Prloc)
		{
			// Runs on the input postback, not during planning. First pr_spread0604 loads the lines
			// shown in the grid, then pr_spread0605 runs with the date range, its results filled
			// into the same table name. Each VarChar(10) argument that is null or blank after
			// trimming is sent as DBNull.
			theSqlSelectCommand.CommandText = "pr_spread0604";
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			//为查询添加参数
			theSqlSelectCommand.Parameters.Clear();
			SqlParameter ParameterDateStart; 
			SqlParameter ParameterDateEnd;
			SqlParameter ParameterPrloc;
			ParameterDateStart = theSqlSelectCommand.Parameters.Add("@DateStart",System.Data.SqlDbType.VarChar,10);
			ParameterDateEnd = theSqlSelectCommand.Parameters.Add("@DateEnd",System.Data.SqlDbType.VarChar,10);
			ParameterPrloc = theSqlSelectCommand.Parameters.Add("@Prloc",System.Data.SqlDbType.VarChar,10);
			if ((DateStart != null)&&(DateStart.Trim() != ""))
			{
				ParameterDateStart.Value = DateStart;
			}
			else {ParameterDateStart.Value = System.DBNull.Value;}

			if ((DateEnd != null)&&(DateEnd.Trim() != ""))
			{
				ParameterDateEnd.Value = DateEnd;
			}
			else {ParameterDateEnd .Value = System.DBNull.Value;}

			if ((Prloc != null)&&(Prloc.Trim() != ""))
			{
				ParameterPrloc.Value = Prloc;
			}
			else {ParameterPrloc.Value = System.DBNull.Value;}
			theSqlSelectCommand.CommandTimeout = 360;
			//调用数据库，填充预测销售表
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception eData)
			{
                theSqlConnection.Close();
				 JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。\n"+eData.ToString());
				return -1;
			}
			//删除现有供需数据
			theSqlSelectCommand.CommandText = "pr_spread0605";
			// Parameters are cleared and rebuilt because the select command object is shared with
			// the previous call; only @DateStart and @DateEnd are sent this time.
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			//为查询添加参数
			theSqlSelectCommand.Parameters.Clear();
			SqlParameter ParameterDateStartDel; 
			SqlParameter ParameterDateEndDel;
			ParameterDateStartDel = theSqlSelectCommand.Parameters.Add("@DateStart",System.Data.SqlDbType.VarChar,10);
			ParameterDateEndDel = theSqlSelectCommand.Parameters.Add("@DateEnd",System.Data.SqlDbType.VarChar,10);
			if ((DateStart != null)&&(DateStart.Trim() != ""))
			{
				ParameterDateStartDel.Value = DateStart;
			}
			else {ParameterDateStartDel.Value = System.DBNull.Value;}

			if ((DateEnd != null)&&(DateEnd.Trim() != ""))
			{
				ParameterDateEndDel.Value = DateEnd;
			}
			else {ParameterDateEndDel.Value = System.DBNull.Value;}
			theSqlSelectCommand.CommandTimeout = 360;
			//调用数据库，填充预测销售表
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception eData)
			{
                theSqlConnection.Close();
				 JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。"+eData.ToString());
				return -1;
			}
			return 0;
		}//OrderTable

		/// <summary>
		/// 按物料编号进行排位
		/// </summary>
		private void SeqByMater()
		{
            // Positions count control rows in table order, so the first row gets 0, the second 1,
            // and so on.
            int iPos = 0;
            string Condition;
			//pr_spread0602保证了物料编号的唯一性
			foreach(DataRow Row in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				//设置物料编号为键的HashTable，设置必要的序列信息
				thePositionHashtable[Row["物料编号"].ToString().Trim()]=iPos;
				iPos++;
				//设置结构表为键的HashTable，购物料编号直接构成子项集合
				Condition = "父项编号='" + Row["物料编号"].ToString().Trim() + "'";
				// Every material gets a child list, even an empty one, so LLCById can take Count
				// for any id in the control table. Example: structure rows A→B and A→C give A the
				// list [B, C], and B, with no rows of its own, an empty list.
				DataRow[] ChildItem = theDataSet.Tables["产品结构_结构文件"].Select( Condition );
				//根据物料编号选取子项
				System.Collections.ArrayList ChildArray = new ArrayList();
				foreach(DataRow Drow in ChildItem)
				{
					ChildArray.Add( Drow["子项编号"].ToString().Trim() );
				}
				//添加当前物料的子项集合
				theStructHashtable[Row["物料编号"].ToString().Trim()]=ChildArray;
			}
		}//SeqByMater

		/// <summary>
		/// 按行进行排位
		/// </summary>
		private void RowByMater()
		{
			//清空父项编号对应的子项集合
			theStructHashtable.Clear();
			// Groups structure rows by parent: rows 0 (A→B), 1 (A→C) and 2 (B→D) give A→[0,1] and
			// B→[2]. Parents with no rows get no key at all, which is why CalculateRequireByRow
			// checks for null.
			for(int i=0;i<theDataSet.Tables["产品结构_结构文件"].Rows.Count;i++)
			{
				//取得Hash键
				ID = theDataSet.Tables["产品结构_结构文件"].Rows[i]["父项编号"].ToString().Trim();
				if(theStructHashtable.ContainsKey(ID))
					//该父项编号以存在,添加一新的子项编号
				{
					System.Collections.ArrayList chirenlist = new ArrayList();
					chirenlist = (System.Collections.ArrayList)theStructHashtable[ID];
					chirenlist.Add(i);
					//将更新后的新数组列表写回到该键值
					theStructHashtable[ID] = chirenlist;
				}
				else
				{
					System.Collections.ArrayList chirenlist = new ArrayList(1);
					chirenlist.Add(i);
					theStructHashtable[ID] = chirenlist;
				}
			}
		}//RowByMater

		private void ChooseDataIntoTable()
		{
			string SO;
			string SOLine;
			string MAID;
			string PrCode;
			string Quantity;
			string EndDate;
			string OutDate;
			//准备展开的销售预测数据，预留出仓库编号，低位代码

			//预测销售表
			this.theDataSet.Tables.Add( new DataTable("计划管理_预测销售") );
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("销售订单号", typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("行号", typeof(int));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("物料编号", typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("产品配制", typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("数量",  typeof(decimal));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("预完工日", typeof(DateTime));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("预出货日", typeof(DateTime));	
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("仓库编号", typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("低位代码", typeof(int));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("类型", typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("计划员", typeof(string));
			//获取已选行单据号、行号、物料编号、数量，计算并填充“计划管理_预测销售”
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Cell 0 is the template column inserted at index 0 in spread05_Init, so the data
				// columns sit in cells 1 to 7.
				CheckBox box=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
                if (box.Checked)
                {
                    SO = DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
                    SOLine = DataGridPro1.theDataGrid.Items[i].Cells[2].Text;
                    MAID = DataGridPro1.theDataGrid.Items[i].Cells[3].Text;
                    PrCode = DataGridPro1.theDataGrid.Items[i].Cells[4].Text;
                    Quantity = DataGridPro1.theDataGrid.Items[i].Cells[5].Text;
                    EndDate = DataGridPro1.theDataGrid.Items[i].Cells[6].Text;
                    OutDate = DataGridPro1.theDataGrid.Items[i].Cells[7].Text;
                    //数量为负数忽略
                    if (decimal.Parse(Quantity) > 0M)
                    {
                        // Zero quantities are dropped as well as negative ones. Cell text that
                        // decimal.Parse cannot read throws, as does text the typed columns cannot
                        // convert.
                        theDataSet.Tables["计划管理_预测销售"].Rows.Add(new object[] {
                                                                                                 SO,
                                                                                                 SOLine,
                                                                                                 MAID,
                                                                                                 PrCode,
                                                                                                 Quantity,
                                                                                                 EndDate,
                                                                                                 OutDate
                                                                                             });
                    }

                }
			}
		}//ChooseDataIntoTable



		/// <summary>
		/// 递归计算
		/// </summary>
		private void CalculateRequireByRow(DataRow Row)
		{
			
 
			// Nets and explodes all demand for one material, given its control row. Demand lines
			// are taken with the earliest 预完工日 first. Each line is either covered by 现有量, which
			// drops it, or turned into a lot-sized order whose start date is moved back by MRP提前期
			// to a working day and whose components become new demand lines. Because MainPro calls
			// this level by level, all of a material's exploded demand from its parents is already
			// in the table when the material itself is netted.
			int k;
			double NumRequire;
			double NumSum;
			double NumOrder;
			double NumSafety;
			string ID = Row["物料编号"].ToString().Trim();
			string CheckID = "物料编号='" + ID + "'";				
			string CheckOrder="预完工日 ASC";
			// Select returns a fixed array, so child lines added during the loop are not visited
			// here; they are handled when their own material's level is reached.
			DataRow[] RowSelected = theDataSet.Tables["计划管理_预测销售"].Select(CheckID,CheckOrder);
			foreach(DataRow row in RowSelected)
			{
				NumRequire =Convert.ToDouble(Row["现有量"])-Convert.ToDouble(row["数量"]);
				// Fully covered: stock is reduced and the line deleted; AcceptChanges at the end
				// removes deleted lines from the table.
				if(NumRequire>=0)
				{
					Row["现有量"] = System.Math.Round(NumRequire,4);
					row.Delete();
				}
				else
				{
					// Example: 现有量 30, 数量 100, 最小订货量 50 and 订货基数 25 give a net of 70, kept because
					// it exceeds 50, then rounded up to 3×25=75. 现有量 becomes 5 and the line's 数量
					// becomes 75, so the surplus carries over to the next line.
					NumSum =Convert.ToDouble(row["数量"])-Convert.ToDouble(Row["现有量"]);
					NumOrder = NumSum;		
					NumSafety = Convert.ToDouble(Row["订货基数"]);
					if(NumSum<Convert.ToDouble(Row["最小订货量"]))
						NumOrder = Convert.ToDouble(Row["最小订货量"]);
					NumOrder = System.Math.Ceiling(NumOrder/ NumSafety)*NumSafety;
					Row["现有量"] = NumOrder-NumSum;
					row["数量"] =NumOrder;
					// The line's 预出货日 becomes its start date: the due date minus the material's
					// lead time, moved back to a working day by DateWork.
					DateTime Dt = Convert.ToDateTime(row["预完工日"]).AddDays(-Convert.ToDouble(Row["MRP提前期"]));
					row["预出货日"] = DateWork(Dt).ToShortDateString();
					System.Collections.ArrayList chirenList= (System.Collections.ArrayList)theStructHashtable[ID];
					// No key means the material has no structure rows, so nothing is exploded for
					// this line.
					if(chirenList == null)continue;
					for(k=0;k<chirenList.Count;k++)
					{
						int ChilrenRowNum = int.Parse(chirenList[k].ToString());
						DataRow childRow = (DataRow)theDataSet.Tables["产品结构_结构文件"].Rows[ChilrenRowNum];
						// Structure rows with an empty 产品配制 apply to every line; otherwise each of
						// the line's configuration options must be listed on the structure row.
						if(BlurCompare(row["产品配制"].ToString(),childRow["产品配制"].ToString()))
						{
							DataRow ChildRow = theDataSet.Tables["计划管理_预测销售"].NewRow();
							ChildRow["销售订单号"] = row["销售订单号"];
							ChildRow["行号"] = row["行号"];
							ChildRow["物料编号"] = childRow["子项编号"];
							// Child demand keeps the parent's order number, line and
							// configuration. Its quantity is the lot-sized parent quantity times
							// 构成数量, it is due on the parent's start date, and its own start date
							// is offset by the child's lead time from its control row.
							ChildRow["数量"] = Convert.ToDouble(row["数量"]) * Convert.ToDouble(childRow["构成数量"]);
							ChildRow["预完工日"] = row["预出货日"];
							ChildRow["产品配制"] = row["产品配制"];
							//用控制表的信息格式化子项数据
							DataRow DatarowControl = theDataSet.Tables["物料档案_控制档案"].Rows[int.Parse(thePositionHashtable[(ChildRow["物料编号"].ToString().Trim())].ToString())];
							string MRPOffset = DatarowControl["MRP提前期"].ToString();
							ChildRow["预出货日"] = DateWork(Convert.ToDateTime(ChildRow["预完工日"]).AddDays(-double.Parse(MRPOffset)));
							theDataSet.Tables["计划管理_预测销售"].Rows.Add(ChildRow);
						}
					}
				}
			}
			theDataSet.Tables["计划管理_预测销售"].AcceptChanges();
		}//CalculateRequireByRow

		/// <summary>
        /// 需求数量的调整
		/// </summary>
		private void FormatRequire()
		{
			// Runs once after all levels. Every remaining line is rounded up to a multiple of its
			// 订货基数, for example 7.5 with base 2 becomes 8. Each line also gets the default
			// warehouse, 低位代码, planner and 购制 (as 类型) from its control row.
			double DoubleSum;
			double DoubleSafety;
			DataRow DatarowControl;
			foreach(DataRow Row in theDataSet.Tables["计划管理_预测销售"].Rows)
			{
				DatarowControl = theDataSet.Tables["物料档案_控制档案"].Rows[int.Parse(thePositionHashtable[(Row["物料编号"].ToString().Trim())].ToString())];
				DoubleSafety=double.Parse(DatarowControl["订货基数"].ToString());
				DoubleSum=double.Parse(Row["数量"].ToString());
				DoubleSum=System.Math.Ceiling(DoubleSum/DoubleSafety)*DoubleSafety;
				Row["数量"] = DoubleSum;
				Row["仓库编号"]=DatarowControl["缺省仓库"];
				Row["低位代码"]=DatarowControl["低位代码"];
				Row["计划员"]=DatarowControl["计划员"];
				Row["类型"]=DatarowControl["购制"];
			}
		}//FormatRequire

		/// <summary>
		/// Runs the whole plan in a fixed order and returns -1 at the first failure, when no
		/// checked line has a positive quantity, or when a cycle is found; nothing is written
		/// unless every step before PutData succeeds.
		/// </summary>
		private  int MainPro()
		{
			if(Parent2Child()==-1)return -1;//读取父项_子项表
			if(Control2Parent()==-1)return -1;//读取目标控制表
			SeqByMater();//按物料编号进行排位
			ChooseDataIntoTable();//按选定的数据进入展开Table
			//如果所选择的选项已经为空了，则进行下一个。
			if(theDataSet.Tables["计划管理_预测销售"].Rows.Count == 0 )return -1;
			// Only directly demanded materials start the level walk, and only if their 低位码 is
			// still -1; a material never reached keeps -1 and is skipped by the 0-to-iLevel
			// planning loop.
			foreach(DataRow row in theDataSet.Tables["计划管理_预测销售"].Rows)
			{
				string OrderMaID=row["物料编号"].ToString().Trim();//选出物料
				//pr_spread0602确保了物料编号的唯一性
				int iOrderPos = int.Parse(thePositionHashtable[OrderMaID].ToString());
				int iOrderLLC = int.Parse(theDataSet.Tables["物料档案_控制档案"].Rows[iOrderPos]["低位码"].ToString());
				if(iOrderLLC==-1)
				{
                    LLCById(OrderMaID, 0);
				}
			}
			// LLCById stops at the first cycle, so only one looping id is reported.
			if(bCyc)
			{
				JSUtil.Alert(this,"产品结构出现成环：" + strCycId);
				return -1;
			}
            if (StructionTable() == -1) { return -1; }//离散物料需求表
            if (GetCalendar() == -1) { return -1; }//取得日历信息列表
            // Switches theStructHashtable from child-id lists to row-index lists over the reloaded
            // structure; LLCById must not run after this.
            RowByMater();//按行进行排位

            //形成计划
            int iLoop;
            DataRow[] foundrows;
            // Levels run from 0 upward so that parents, which have a lower 低位码 than their
            // components, are netted and exploded before the components themselves.
            for (iLoop = 0; iLoop <= iLevel; iLoop++)
            {
                foundrows = theDataSet.Tables["物料档案_控制档案"].Select("低位码 = " + iLoop);
                foreach (DataRow drow in foundrows)
                {
                    CalculateRequireByRow(drow);
                }
            }

                     
            FormatRequire();//需求数量的调整
                
            if(PutData()==-1)return -1;
			return 0;
		}//MainPro

		/// <summary>
		/// Depth-first walk that gives each material the deepest level at which it appears. 重复位
		/// marks ids on the current path, so a material met while marked Y is a cycle. A material
		/// is revisited only when found deeper than recorded, and then its children are pushed to
		/// level+1. Example: A→B, A→C, C→B gives A 0, B 1, C 1, then B is raised to 2 through C and
		/// iLevel becomes 2; A→B→A stops at A with bCyc set.
		/// </summary>
		private void LLCById(string Id,int LLC)
		{
			//由物料编号求得正确地目标表位置
            int thePosition = (int)thePositionHashtable[Id];
			if(theDataSet.Tables["物料档案_控制档案"].Rows[thePosition]["重复位"].Equals("Y"))
			{
				strCycId = Id;
				bCyc=true;
				return;
			}
			// Equal or deeper recorded levels return here, because that subtree already has levels
			// at least as deep as this path would give.
			if(Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[thePosition]["低位码"])< LLC)
			{
				theDataSet.Tables["物料档案_控制档案"].Rows[thePosition]["低位码"] = LLC;
				theDataSet.Tables["物料档案_控制档案"].Rows[thePosition]["重复位"] = 'Y';
				if(LLC > iLevel) iLevel = LLC;
			}
			else
				//原先的低位码高于当前的值，无须查询子项
			{return;}
			//获取子项Hash数组
            ArrayList arraylist = (ArrayList)theStructHashtable[Id];
			LLC++;
			for(int iLoop = 0,SonSum = arraylist.Count;(iLoop<SonSum)&&(!bCyc);iLoop++)
			{
				LLCById(arraylist[iLoop].ToString().Trim(),LLC);
			}
			// On a cycle the path keeps its Y marks and the walk unwinds without clearing them.
			if(bCyc)return;
			theDataSet.Tables["物料档案_控制档案"].Rows[thePosition]["重复位"] = 'N';
			LLC--;
		}//LLCById

		/// <summary>
		/// Inserts every remaining demand line into 计划管理_供需主表 inside one transaction. Any failure
		/// rolls all rows back (errors from the rollback itself are ignored), shows an alert and
		/// returns -1. The connection is closed in every case.
		/// </summary>
		private int PutData()
		{
			theSqlConnection.Open();
			SqlTransaction trans = theSqlConnection.BeginTransaction();
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Transaction = trans;

			string DifferentRow="";

            int iSeq = 1;
            Random randomA, randomB;

			try
			{
				foreach(DataRow Row in theDataSet.Tables["计划管理_预测销售"].Rows)
				{
					//产生唯一性供需编码
					randomA = new System.Random((int)DateTime.Now.Ticks);
					randomB = new System.Random(~((int)DateTime.Now.Ticks));
					if(iSeq %2==0)
					{DifferentRow = "B"+randomA.Next(1000,9999).ToString();}
					else
					{DifferentRow = "B"+randomB.Next(1000,9999).ToString();}
					iSeq++;
					DifferentRowSeq++;
					DifferentRowSeq %= 10000;
					DifferentRow +=  (Convert.ToString(DifferentRowSeq)).PadLeft(4,'0');
					// Fixed values are 优先级别 0, 审核行号 and 计划行号 1, 编码 NULL, and 状态 and 修改次数 0. The
					// generated code serves as both 审核单号 and 计划单号, 预完工日 as both 供需日期 and 预完工日, and
					// 数量 as both the suggested and the edited quantity.
					string Cmd="INSERT INTO 计划管理_供需主表 (物料编号, 仓库编号, 供需日期, 优先级别, 预测单号, 预测行号, 审核单号, 审核行号, 预完工日, 低位代码, 预开工日, 计划单号, 计划行号, 类型, 计划员,建议计划量, 修改计划量, 编码, 状态, 修改次数) " +
									" VALUES (@MaID,@WhID,@NeedDate,0,@SO,@SOLine,@CheckNo,1,@EndDate,@LLC,@StartDate,@PlanNo,1,@Type,@Planner,@Quantity,@QuantityEdit,NULL,0,0)";
					theSqlInsertCommand.CommandText = Cmd;
					theSqlInsertCommand.Parameters.Clear();
					//空值写入NULL
					AddInsertParameter("@MaID",Row["物料编号"].ToString());
					AddInsertParameter("@WhID",Row["仓库编号"].ToString());
					AddInsertParameter("@NeedDate",Row["预完工日"].ToString());
					AddInsertParameter("@SO",Row["销售订单号"].ToString());
					AddInsertParameter("@SOLine",Row["行号"].ToString());
					AddInsertParameter("@CheckNo",DifferentRow);
					AddInsertParameter("@EndDate",Row["预完工日"].ToString());
					AddInsertParameter("@LLC",Row["低位代码"].ToString());
					AddInsertParameter("@StartDate",Row["预出货日"].ToString());
					AddInsertParameter("@PlanNo",DifferentRow);
					AddInsertParameter("@Type",Row["类型"].ToString());
					AddInsertParameter("@Planner",Row["计划员"].ToString());
					AddInsertParameter("@Quantity",Row["数量"].ToString());
					AddInsertParameter("@QuantityEdit",Row["数量"].ToString());
					theSqlInsertCommand.ExecuteNonQuery();
				}
				trans.Commit();
			}
			catch(Exception g)
			{
				try
				{
					trans.Rollback();
				}
				catch
				{

				}
				JSUtil.Alert(this,"保存数据不成功！\n"+g.ToString());
				return -1;
			}
			finally
			{theSqlConnection.Close();
			}
			return 0;
		}//PutData

		/// <summary>
		/// Column values reach here through ToString, and DBNull.ToString() returns an empty
		/// string, so unset DataRow fields are inserted as NULL rather than as empty text.
		/// </summary>
		private void AddInsertParameter(string Name,string Value)
		{
			if(Value == null || Value == "")
			{theSqlInsertCommand.Parameters.AddWithValue(Name,System.DBNull.Value);}
			else
			{theSqlInsertCommand.Parameters.AddWithValue(Name,Value);}
		}//AddInsertParameter

		/// <summary>
		/// Shows the table OrderTable filled; the grid's bound columns read it by the same column
		/// names.
		/// </summary>
		private void BindData() 
		{
		DataGridPro1.DataSource = theDataSet.Tables["计划管理_预测销售"];
        DataGridPro1.DataBind();
		}

		/// <summary>
		/// 结合工厂日历传出日期
		/// </summary>
		private DateTime DateWork(DateTime NeedDate)
		{
			// Dates on or before today are returned unchanged, which also ends the backward
			// search. A later date absent from 基础信息_工厂日历 steps back one day at a time, so it falls
			// to the nearest earlier listed date, or to today at the latest.
			if(NeedDate.Date.CompareTo(DateTime.Today)<=0)
			{
				return NeedDate;
			}
			string RowDate = "公历日期 = #"+ NeedDate.ToShortDateString()+"#";
			DataRow[] theRow = theDataSet.Tables["基础信息_工厂日历"].Select(RowDate);
			if(theRow.Length == 0)
			{
				NeedDate = NeedDate.AddDays(-1);
				NeedDate = DateWork(NeedDate);
			}
			return NeedDate;
		}//DateWork

		/// <summary>
		/// Checks that every comma-separated, trimmed option of strSource appears among the options
		/// of strContainer. An empty container matches anything; otherwise an empty source fails.
		/// Example: "A,B" against "B, A ,C" is true; "A,D" is false.
		/// </summary>
		private bool BlurCompare(string strSource,string strContainer)
		{
			if(strContainer.Trim() == "" )return true;
			if(strSource.Trim() == "" )return false;
			string[] strSplitSource = strSource.Split(',');//分解原因，丢弃空格
			string[] strSplitContainer = strContainer.Split(',');//分解原因，丢弃空格
			ArrayList arrContainer = new ArrayList();
			foreach(string str in strSplitContainer)
			{
				arrContainer.Add(str.Trim());
			}
			foreach(string str in strSplitSource)
			{
				if((!arrContainer.Contains(str.Trim())))
				{
					return false;
				}
			}
			return true;
		}//BlurCompare

		/// <summary>
		/// 创建一个虚列表
		/// </summary>
		private DataTable VirtualTable()
		{
			// All-string columns named like the bound columns, with no rows, so the first load
			// renders headers only.
			DataTable Virtual = new DataTable();
			Virtual.Columns.Add("销售订单号", System.Type.GetType("System.String"));
			Virtual.Columns.Add("行号",  System.Type.GetType("System.String"));
			Virtual.Columns.Add("物料编号",  System.Type.GetType("System.String"));
			Virtual.Columns.Add("产品配制",  System.Type.GetType("System.String"));
			Virtual.Columns.Add("数量", System.Type.GetType("System.String"));
			Virtual.Columns.Add("预完工日",System.Type.GetType("System.String"));
			Virtual.Columns.Add("预出货日", System.Type.GetType("System.String"));
			return Virtual;
		}

		
		
		/// <summary>
		/// Runs on Init so the columns exist again on every postback before the grid restores its
		/// items. Bound columns are added in DG_Columns order, and the checkbox column is then
		/// inserted at index 0, giving the cell layout that ChooseDataIntoTable reads.
		/// </summary>
		private void spread05_Init(object sender, System.EventArgs e)
		{
			string[] DG_Columns={"销售订单号","行号","物料编号","产品配制","数量","预完工日","预出货日"};
			BoundColumn bcolRow;
			DataGridPro1.Left=8;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0;i<=DG_Columns.GetUpperBound(0);i++)
			{
				bcolRow = new BoundColumn();
				bcolRow.HeaderText = DG_Columns[i];
				bcolRow.DataField =DG_Columns[i];
				DataGridPro1.theDataGrid.Columns.Add(bcolRow);
			}
			TemplateCheckBox CMdTemp = new TemplateCheckBox();
			TemplateColumn TCol = new TemplateColumn();
			TCol.HeaderText = "选择";
			TCol.ItemTemplate = CMdTemp;
			DataGridPro1.theDataGrid.Columns.AddAt(0,TCol);
		}
	}
}
