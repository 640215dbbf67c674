/*
 * Computes cumulative standard costs for items by walking the product-structure tree down from
 * each top-level item, then saves the totals to the cost master table. A toolbar click stores a
 * session flag, and a later request's Page_Load sees it and runs the calculation. Page_Load loads
 * the cost rows and structure lines into one DataSet. Culculate builds each tree depth-first into
 * a result table through child, and RollCostByChild totals it bottom-up with ChilRowsCost.
 * UpdateTable copies the results into the in-memory cost rows, and ReplaceCostWithChild writes
 * them to the database. The 计算过否 flags on both tables mark finished work, so later trees reuse
 * subassemblies rolled up earlier.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;



namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// sumcost_new 的摘要说明。
	/// </summary>
	public class sumcost_new : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by MainTable and ConstructTable, which each set its CommandText before filling
		/// through theSqlDataAdapter, so the two must run one after the other.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		/// <summary>
		/// Second connection on the same connection string, used only by ReplaceCostWithChild to
		/// reload and save the cost rows.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection nwindConn = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds 成本主表, 结构文件 and the result table my for a single request; the page is rebuilt each
		/// request, so Culculate adds its relations and table once per instance.
		/// </summary>
		protected DataSet theDataSet = new DataSet();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.Label lblDisplay;
		protected System.Web.UI.WebControls.Label lblID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 事件

		/// <summary>
		/// Cost and structure data are reloaded on every request, but the roll-up runs only when
		/// the Click session flag is present.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
			MainTable();
			ConstructTable();			
			// The flag is set by Toolbar1_ButtonClick, which runs after Load, so the roll-up
			// happens on a later request's Load.
			if (Session["Click"] != null && Session["Click"].ToString()=="true")
			{		
				// Removed before calculating so a later postback does not run the roll-up again.
				Session.Remove("Click");
                // The two text boxes give the inclusive item-number range whose assemblies use
                // current value-added costs; see RollCostByChild.
                Culculate(txtStart.Text.ToString().Trim(),txtEnd.Text.ToString().Trim(), theDataSet.Tables["成本主表"]);
                bool saved = this.ReplaceCostWithChild();
				lblDisplay.Text = null;
                if (saved) JSUtil.Alert(this, "累计完毕！");				
			}		
		}
		#endregion

		#region Web 窗体设计器生成的代码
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
            this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.sumcost_new_PreRender);
		}
		#endregion

		#region 函数

		#region 设置连接字符
		/// <summary>
		/// Must run before MainTable and ConstructTable, which fill through this adapter and
		/// connection.
		/// </summary>
		private void PrepareSqlOperation()
		{			
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			nwindConn.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = this.theSqlConnection;
			theSqlInsertCommand.Connection = this.theSqlConnection;
			theSqlDeleteCommand.Connection = this.theSqlConnection;
			theSqlUpdateCommand.Connection = this.theSqlConnection;
			theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand; 
			theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand; 
			theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand; 
			theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand; 
		}		
		#endregion

		#region 填充[成本主表]
		protected void MainTable()
		{
			theSqlSelectCommand.CommandText = "select A.物料编号,低位代码,上次材料增值,上次人工增值,上次制造增值,当前材料增值,当前人工增值,当前制造增值,当前材料累计,当前人工累计,当前制造累计 from 计划成本_成本主表 as A,物料档案_基本档案 as B  where A.物料编号 = B.物料编号   order by A.物料编号 ";
			try 
			{
				theSqlDataAdapter.Fill(theDataSet, "成本主表");				
				// Expression column copying 物料编号, so the same key can act as parent column of the
				// cRls relation built in Culculate.
				theDataSet.Tables["成本主表"].Columns.Add("子项编号",theDataSet.Tables["成本主表"].Columns["物料编号"].DataType, "物料编号");
				theDataSet.Tables["成本主表"].Columns.Add("计算过否",typeof(bool));
				// Setting the key fails if the join returned an item twice, which lands in the
				// catch below.
				theDataSet.Tables["成本主表"].PrimaryKey = new DataColumn[] {theDataSet.Tables["成本主表"].Columns["物料编号"]};
				theDataSet.Tables["成本主表"].Columns["计算过否"].DefaultValue = false;
                theDataSet.Tables["成本主表"].Columns["物料编号"].Unique = true;                
			    // Each item starts as not rolled up; UpdateTable sets the flag once its totals are
			    // final.
			    SetCalculateFalse(theDataSet.Tables["成本主表"]);
			}
			catch (Exception Err) 
			{
                JSUtil.Alert(this, "兄弟！对不起，[计划成本_成本主表]数据源有问题，请和系统管理员联系：" + Err.Message.ToString());
			}   
		}
		#endregion

		#region 填充[结构文件]
		protected void ConstructTable()
		{
			// The parent is aliased to 物料编号 so pRls can match structure lines to their parent's
			// cost row; only lines with a parent and no 产品配制 value load.
			theSqlSelectCommand.CommandText = "select 父项编号 as 物料编号,子项编号,构成数量 from 产品结构_结构文件 where 父项编号 is not null and 产品配制 is null  order by 父项编号";
			try 
			{
				theSqlDataAdapter.Fill(theDataSet, "结构文件");
			}
			catch (Exception Err) 
			{
                JSUtil.Alert(this, "兄弟！对不起，[产品结构_结构文件]数据源有问题，请和系统管理员联系：" + Err.Message.ToString());
			}   
		}
		#endregion

		#region 成本计算
		//成本累计      从最低层向上汇报
		private void Culculate(string strStartID,string strEndID,DataTable theTable)
		{
			// pRls leads from a cost row to its own component lines, and cRls from a component
			// line to that component's cost row. Constraints are off, so lines with no matching
			// cost row still load; child reports them.
			DataRelation pRelation = theDataSet.Relations.Add("pRls" , theDataSet.Tables["成本主表"].Columns["物料编号"], theDataSet.Tables["结构文件"].Columns["物料编号"] , false);
			DataRelation cRelation = theDataSet.Relations.Add("cRls" , theDataSet.Tables["成本主表"].Columns["子项编号"], theDataSet.Tables["结构文件"].Columns["子项编号"], false);

			// One row per expanded structure line in depth-first order, holding a copy of the
			// component's costs plus depth, leaf flag and processed flag; rows accumulate across
			// all trees.
			DataTable theResultTable = new DataTable("my");
			theResultTable.Columns.Add("级次",typeof(System.Int32));
			theResultTable.Columns.Add("物料编号",theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
			theResultTable.Columns.Add("子项编号",theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
			theResultTable.Columns.Add("构成数量",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType);
			theResultTable.Columns.Add("上次材料增值",theDataSet.Tables["成本主表"].Columns["上次材料增值"].DataType);
			theResultTable.Columns.Add("上次人工增值",theDataSet.Tables["成本主表"].Columns["上次人工增值"].DataType);
			theResultTable.Columns.Add("上次制造增值",theDataSet.Tables["成本主表"].Columns["上次制造增值"].DataType);
			theResultTable.Columns.Add("当前材料增值",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType);
			theResultTable.Columns.Add("当前人工增值",theDataSet.Tables["成本主表"].Columns["当前人工增值"].DataType);
			theResultTable.Columns.Add("当前制造增值",theDataSet.Tables["成本主表"].Columns["当前制造增值"].DataType);
			theResultTable.Columns.Add("当前材料累计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType);
			theResultTable.Columns.Add("当前人工累计",theDataSet.Tables["成本主表"].Columns["当前人工累计"].DataType);
			theResultTable.Columns.Add("当前制造累计",theDataSet.Tables["成本主表"].Columns["当前制造累计"].DataType);			
			theResultTable.Columns.Add("是底层否",typeof(System.Boolean));			
			theResultTable.Columns.Add("计算过否",typeof(System.Boolean));			
			theDataSet.Tables.Add(theResultTable);			

			DataRow theNewRow;
            int  i;
			foreach(DataRow Row in theTable.Rows)
			{
                    // Only items whose low-level code is 0 become tree roots.
                    if (Row["低位代码"].Equals(0))
                    {
                        theNewRow = theResultTable.NewRow();
                        theNewRow["级次"] = 0;
                        // The root has no parent number, so no ChilRowsCost filter ever picks it
                        // up as a component.
                        theNewRow["物料编号"] = null;
                        theNewRow["子项编号"] = Row["子项编号"];
                        theNewRow["构成数量"] = 1;
                        theNewRow["上次材料增值"] = Row["上次材料增值"];
                        theNewRow["上次人工增值"] = Row["上次人工增值"];
                        theNewRow["上次制造增值"] = Row["上次制造增值"];
                        theNewRow["当前材料增值"] = Row["当前材料增值"];
                        theNewRow["当前人工增值"] = Row["当前人工增值"];
                        theNewRow["当前制造增值"] = Row["当前制造增值"];
                        theNewRow["当前材料累计"] = Row["当前材料累计"];
                        theNewRow["当前人工累计"] = Row["当前人工累计"];
                        theNewRow["当前制造累计"] = Row["当前制造累计"];
                        theNewRow["是底层否"] = false;
                        theNewRow["计算过否"] = false;

                        //到结果表
                        theResultTable.Rows.Add(theNewRow);

                        //上下款
                        child(1, Row, theResultTable, pRelation, cRelation);

                        //成本累计
                        RollCostByChild(strStartID, strEndID, theResultTable);

                        //汇报到[成本主表]
                        //从结果表后往前循环，当列值[计算过否]为[假]时，调用成本数据修改函数将底层成本数据汇报到[成本主表]
                        for (i = theResultTable.Rows.Count - 1; i >= 0; i--)
                        {
                            // Walks back from the newest row and stops at the first row left by an
                            // earlier tree, so only this tree's rows are copied; the root is
                            // copied last.
                            if (theResultTable.Rows[i]["计算过否"].Equals(true)) break;
                            UpdateTable(theResultTable.Rows[i], theDataSet.Tables["成本主表"]);
                        }
                        //设置结果表计算过否为真
                        SetCuluteTrue(theResultTable);
                    }
			}
		}
		#endregion

		#region 上下查款函数(父找子)
		/// <summary>
		/// Appends one row per component line of row, a cost row, and recurses into components that
		/// have lines of their own. lvl is the depth written to 级次: 1 under the root, 2 below that;
		/// the increment and decrement around each recursion keep siblings at the same depth.
		/// </summary>
		protected void child(int lvl, DataRow row, DataTable table, DataRelation pRLS, DataRelation cRLS )
		{
			DataRow theRow;
			foreach( DataRow Row in row.GetChildRows( pRLS ) )
			{
				theRow = table.NewRow();
				theRow["级次"] = lvl; 
				theRow["物料编号"] = Row["物料编号"]; 
				theRow["子项编号"] = Row["子项编号"];
				theRow["构成数量"] = Row["构成数量"];
				try 
				{
					// GetParentRow returns null when the component has no cost row, and indexing
					// that null throws into the catch.
					theRow["上次材料增值"] = Row.GetParentRow(cRLS)["上次材料增值"];
					theRow["上次人工增值"] = Row.GetParentRow(cRLS)["上次人工增值"];
					theRow["上次制造增值"] = Row.GetParentRow(cRLS)["上次制造增值"];
					theRow["当前材料增值"] = Row.GetParentRow(cRLS)["当前材料增值"];
					theRow["当前人工增值"] = Row.GetParentRow(cRLS)["当前人工增值"];
					theRow["当前制造增值"] = Row.GetParentRow(cRLS)["当前制造增值"];
					theRow["当前材料累计"] = Row.GetParentRow(cRLS)["当前材料累计"];
					theRow["当前人工累计"] = Row.GetParentRow(cRLS)["当前人工累计"];
					theRow["当前制造累计"] = Row.GetParentRow(cRLS)["当前制造累计"];
				}
				catch (NullReferenceException)
				{
                    // A child with no cost row is left out; its siblings are still rolled up.
                    JSUtil.Alert(this,Row["子项编号"].ToString()+"   [成本主表]中没有此行");
					continue;
				}
				theRow["计算过否"] = false;
				table.Rows.Add(theRow);
				lvl++;
				
				// A component with its own structure lines is marked non-leaf even when it is not
				// expanded again.
				if(Row.GetParentRow(cRLS).GetChildRows(pRLS).GetLength(0) != 0)
				{
					table.Rows[table.Rows.Count-1]["是底层否"] = false;
					// An assembly rolled up by an earlier tree is not expanded again;
					// RollCostByChild rebuilds its totals from the component rows that earlier
					// tree left in the table.
					if(Row.GetParentRow(cRLS)["计算过否"].Equals(false))
					{					
						child(lvl,Row.GetParentRow(cRLS), table, pRLS, cRLS); //递归调用的逻辑方法！
					}
					lvl--;
				}
				else
				{
					// For a leaf, RollCostByChild uses the value-added costs directly as
					// cumulative costs.
					table.Rows[table.Rows.Count-1]["是底层否"] = true;
					lvl--;					
				}
			}
			lvl = 0;
		}
		#endregion
		
		#region 求成本累计
		/// <summary>
		/// Runs from the last row back and returns at the first row of an earlier tree. Depth-first
		/// order puts every component after its parent, so each component's totals are final before
		/// the parent sums them.
		/// </summary>
		private void RollCostByChild(string startID,string endID, DataTable table)
		{			
			int RowCount = table.Rows.Count-1;
			for (int i = RowCount ; i >= 0;  i--)
			{
				if(table.Rows[i]["计算过否"].Equals(true))
				{
					return;
				}
				if(table.Rows[i]["是底层否"].Equals(true))
				{
                    // A leaf's cumulative cost is its own value-added cost and its previous
                    // value-added fields become 0; the start/end range does not apply to leaves.
                    table.Rows[i]["上次材料增值"] = 0;
                    table.Rows[i]["上次人工增值"] = 0;
                    table.Rows[i]["上次制造增值"] = 0;
					table.Rows[i]["当前材料累计"] = table.Rows[i]["当前材料增值"];
					table.Rows[i]["当前人工累计"] = table.Rows[i]["当前人工增值"];
					table.Rows[i]["当前制造累计"] = table.Rows[i]["当前制造增值"];
				}
                else if (Convert.ToString(table.Rows[i]["子项编号"]).Trim().CompareTo(startID.Trim()) >= 0 && Convert.ToString(table.Rows[i]["子项编号"]).Trim().CompareTo(endID.Trim()) <=0 )
                {
                    // Inside the range, compared as trimmed strings and inclusive at both ends:
                    // component totals times quantities plus current value-added cost. Example: A
                    // (qty 2, material 5) and B (qty 3, material 4) with current material
                    // value-added 1 give 2×5 + 3×4 + 1 = 23.
                    DataRow theCostRow = ChilRowsCost(table.Rows[i], table);
                    table.Rows[i]["当前材料累计"] = Convert.ToDecimal(theCostRow["当前材料累计"]) + DecimalOrZero(table.Rows[i]["当前材料增值"]);
                    table.Rows[i]["当前人工累计"] = Convert.ToDecimal(theCostRow["当前人工累计"]) + DecimalOrZero(table.Rows[i]["当前人工增值"]);
                    table.Rows[i]["当前制造累计"] = Convert.ToDecimal(theCostRow["当前制造累计"]) + DecimalOrZero(table.Rows[i]["当前制造增值"]);
                }
                else
                {
                    // Outside the range the previous value-added cost is added instead.
                    DataRow theCostRow = ChilRowsCost(table.Rows[i], table);
                    table.Rows[i]["当前材料累计"] = Convert.ToDecimal(theCostRow["当前材料累计"]) + DecimalOrZero(table.Rows[i]["上次材料增值"]);
                    table.Rows[i]["当前人工累计"] = Convert.ToDecimal(theCostRow["当前人工累计"]) + DecimalOrZero(table.Rows[i]["上次人工增值"]);
                    table.Rows[i]["当前制造累计"] = Convert.ToDecimal(theCostRow["当前制造累计"]) + DecimalOrZero(table.Rows[i]["上次制造增值"]);
                }
			}
		}
		#endregion

		#region 求[子项成本]
		//求结果表中[子项]的[成本累计]与[构成数量]乘积之和
		private DataRow ChilRowsCost(DataRow row, DataTable table)
		{
			//结果表的[物料编号]为当前行的[子项编号]才和
			string contentStr = "物料编号 = '" + row["子项编号"].ToString().Replace("'", "''") + "'";

			// Returns a detached row of table holding the three sums; an item with no matching
			// rows gets zeros.
			decimal sumMaterialTemp =  new decimal(0);
			decimal sumLabourTemp =  new decimal(0);
			decimal sumManufactureTemp =  new decimal(0);

			// Matches rows from every tree built so far, not only the current one.
			DataRow[] theRows = table.Select(contentStr);
			// An item used twice in one structure is expanded twice: only its last expansion, the
			// one rolled up first, counts.
			int firstRow = Math.Max(0, theRows.Length - theDataSet.Tables["结构文件"].Select(contentStr).Length);
			DataRow theRow = table.NewRow();
			// Example: an item with 2 structure lines and 6 matching rows sums only the rows at k
			// = 4 and 5.
			for(int k = firstRow; k < theRows.Length; k++)
			{
				DataRow Row = theRows[k];
				sumMaterialTemp = sumMaterialTemp + DecimalOrZero(Row["当前材料累计"])*Convert.ToDecimal(Row["构成数量"]);
				sumLabourTemp = sumLabourTemp + DecimalOrZero(Row["当前人工累计"])*Convert.ToDecimal(Row["构成数量"]);
				sumManufactureTemp = sumManufactureTemp + DecimalOrZero(Row["当前制造累计"])*Convert.ToDecimal(Row["构成数量"]);
			}
			theRow["物料编号"] = row["物料编号"];
			theRow["当前材料累计"] = sumMaterialTemp ;
			theRow["当前人工累计"] = sumLabourTemp ;
			theRow["当前制造累计"] = sumManufactureTemp ;
			return theRow;
		}

		//空的成本值按0计
		private decimal DecimalOrZero(object value)
		{
			// Empty cost fields count as 0 so the sums do not fail.
			return Convert.IsDBNull(value) ? 0 : Convert.ToDecimal(value);
		}
		#endregion

		#region 设置子项
		//将表末尾未计算行的[计算过否]列设为真
		protected void SetCuluteTrue(DataTable table)
		{
			// Stops at the first row already done, so the next tree's backward passes end where
			// this tree's rows begin.
			for (int i = table.Rows.Count - 1; i >=0;  i--)
			{
				if(table.Rows[i]["计算过否"].Equals(true))
				{
					return;
				}
				else
				{
					table.Rows[i]["计算过否"] = true;
				}
			}
		}

		private void SetCalculateFalse(DataTable theTable)
		{
			for (int i = 0; i <= theTable.Rows.Count - 1; i++)
			{
				theTable.Rows[i]["计算过否"] = false;
			}
		}
		#endregion

		#region 修改父项的成本值
		//将底层成本数据修改到[成本主表]
		private void UpdateTable(DataRow sourceRow, DataTable objectTable)
		{
			for (int i = 0; i <= objectTable.Rows.Count - 1; i++)
			{
				// Only the first unflagged cost row is written. Within one tree the first copy
				// reached going backward wins, and later trees cannot change an item finished
				// earlier.
				if(objectTable.Rows[i]["物料编号"].Equals(sourceRow["子项编号"]) &&  objectTable.Rows[i]["计算过否"].Equals(false))
				{
					objectTable.Rows[i]["当前材料累计"] = sourceRow["当前材料累计"];
					objectTable.Rows[i]["当前人工累计"] = sourceRow["当前人工累计"];
					objectTable.Rows[i]["当前制造累计"] = sourceRow["当前制造累计"];
					objectTable.Rows[i]["计算过否"] = true;
					return;
				}
			}
		}
		#endregion

		#region 替换成本值
		//用[成本主表]的[当前材料累计][当前人工累计][当前制造累计]值替换数据库[计划成本_成本主表]中的值
		private bool ReplaceCostWithChild()
		{
			// Structure and result rows are no longer needed once 成本主表 holds the totals.
			theDataSet.Tables["结构文件"].Clear();
			theDataSet.Tables["my"].Clear();
			string queryString = "select 物料编号,当前材料累计,当前人工累计,当前制造累计 from 计划成本_成本主表  order by 物料编号 ";
			// SqlCommandBuilder derives the UPDATE used by myCommand.Update from this single-table
			// select.
			SqlDataAdapter myCommand = new SqlDataAdapter(queryString,nwindConn);
			SqlCommandBuilder myCBuilder = new SqlCommandBuilder(myCommand);
			DataSet anotherDataSet = new DataSet();
			nwindConn.Open();
			myCommand.Fill(anotherDataSet, "计划成本_成本主表");
			DataRow theRow;
			//更新另一个数据表中的累计值
			foreach(DataRow Row in anotherDataSet.Tables["计划成本_成本主表"].Rows)
			{
				// Database rows with no match in 成本主表 stay unchanged and are not written.
				theRow = GetRowByID(Row,theDataSet.Tables["成本主表"]);
				if(theRow != null)
				{
					Row["当前材料累计"] = theRow["当前材料累计"];
					Row["当前人工累计"] = theRow["当前人工累计"];
					Row["当前制造累计"] = theRow["当前制造累计"];
				}
			}
			try 
			{
				myCommand.Update(anotherDataSet,"计划成本_成本主表");
                // The log call is inside the try, so an error here is also reported as a failed
                // save.
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 83, null, "建立累计成本成功！");
			}
			catch (Exception Err)
			{
				JSUtil.Alert(this, "兄弟！对不起，累计成本保存失败，请和系统管理员联系：" + Err.Message.ToString());
				theDataSet.Clear();
				anotherDataSet.Clear();
				nwindConn.Close();
				// false keeps Page_Load from showing the completion alert.
				return false;
			}
			theDataSet.Clear();
			anotherDataSet.Clear();
			nwindConn.Close();
			return true;
		}

		//按物料编号查找记录行
		private System.Data.DataRow GetRowByID(System.Data.DataRow Row, System.Data.DataTable Table)
		{
			// Quotes are doubled so an item number containing ' stays inside the filter literal.
			string contentStr = "物料编号 = '" + Row["物料编号"].ToString().Replace("'", "''") + "'";
			System.Data.DataRow [] myRow = Table.Select(contentStr);
			if( myRow.Length > 0 )
				return myRow[0];
			else
				return null;
		}
		#endregion
		#endregion

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the text sender.ToString() returns.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // A static help page is preferred, then a help entry found through DBUtil,
                // otherwise a stored info message.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\ProductData\StandardCost\sumcost.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/ProductData/StandardCost/sumcost.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists(@"ProductData/StandardCost/sumcost.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/Help.aspx?FileName=ProductData/StandardCost/sumcost.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                    }

                }
            }
            else
            {
                // Both range ends must be non-blank before the roll-up can be requested.
                if (txtStart.Text == null || txtStart.Text.Trim() == "")
                    JSUtil.Alert(this, "我没有物料编号");
                else if (txtEnd.Text == null || txtEnd.Text.Trim() == "")
                    JSUtil.Alert(this, "我没有物料编号");
                else
                {
                    if (sender.ToString() == "ToolbarButton - btnSum")
                    {
                        // Page_Load of a later postback sees this flag and performs the roll-up.
                        Session.Add("Click", "true");
                        lblDisplay.Text = "正在建立累计成本······";
                        JSUtil.SubmitForm(this);
                    }
                }

            }
        }

        private void sumcost_new_PreRender(object sender, EventArgs e)
        {
            // A first load drops any flag left from an earlier visit, so it cannot start a roll-up
            // on this page's first postback.
            if (!Page.IsPostBack)
                Session.Remove("Click");
        }
	}
}
