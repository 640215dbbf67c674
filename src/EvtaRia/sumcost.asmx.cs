/*
 * Rolls planned cost up the product structure and writes each item's material, labour and
 * manufacturing totals back to the cost table. The web method runs fixed stages in order on one
 * shared DataSet. It loads the cost rows, then the parent-child structure rows, then expands each
 * top-level item into the working table my and totals it from the bottom up. It copies those
 * totals into the cost rows and saves them through a second connection. Each stage returns -1 on
 * failure, and the method turns that, or any exception, into the failure message. The 计算过否 flags
 * on the cost rows and on my carry state from one top-level item to the next, so work already done
 * is neither expanded nor copied again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
    
namespace EvtaRia
{
	/// <summary>
	/// 计划成本累计服务。
	/// </summary>
	public class SumCost : System.Web.Services.WebService
	{
        /// <summary>
        /// All four commands share theSqlConnection and are attached to theSqlDataAdapter. Only the
        /// select command is ever given text, and each Fill reuses it with a new query.
        /// </summary>
        protected SqlCommand theSqlSelectCommand = new SqlCommand();
        protected SqlCommand theSqlInsertCommand = new SqlCommand();
        protected SqlCommand theSqlDeleteCommand = new SqlCommand();
        protected SqlCommand theSqlUpdateCommand = new SqlCommand();
        protected SqlConnection theSqlConnection = new SqlConnection();
        /// <summary>
        /// Has the same connection string as theSqlConnection but is used only by
        /// ReplaceCostWithChild, which opens and closes it around the write-back.
        /// </summary>
        protected SqlConnection nwindConn = new SqlConnection();

        protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
        /// <summary>
        /// Holds 成本主表, 结构文件, my and the two relations for one call; each stage reads the tables the
        /// previous stage left here.
        /// </summary>
        protected DataSet theDataSet = new DataSet();


		/// <summary>
		/// InitializeComponent is empty, so construction only creates the field objects; nothing is
		/// connected until PrepareSqlOperation runs.
		/// </summary>
		public SumCost()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		#region Component Designer generated code
		
		//Required by the Web Services Designer 
		private IContainer components = null;

		/// <summary>
		/// 设计器支持所需的方法。
		/// </summary>
		private void InitializeComponent()
		{
		}
				
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never assigned here, so it stays null and only base.Dispose does any
			// work.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		#endregion




		#region Web 服务示例
		/// <summary>
		/// strStart and strEnd bound the range of 子项编号 values whose current value-added figures are
		/// used; RollCostByChild applies that range.
		/// </summary>
		[WebMethod]
		public string SumCostServices(string strStart, string strEnd)
		{
			return StartServices(strStart, strEnd);
		}

	    /// <summary>
	    /// Stops at the first stage that returns -1. The stages must run in this order because each
	    /// needs the tables and relations built before it. A null strStart or strEnd throws at Trim
	    /// and lands in the catch, which gives the same failure text.
	    /// </summary>
	    protected string StartServices(string strStart, string strEnd)
		{
			 try
			 {
                 PrepareSqlOperation();
			     //初始化主表

                 if (MainTable() == -1)
                 {
                     return ("抱歉,成本累计不成功.");
                 }
                
                 if (ConstructTable() == -1 )
                 {
                     return ("抱歉,成本累计不成功.");
                 }
                 //开始计算，　
                 if ( Culculate(strStart.Trim(), strEnd.Trim(), this.theDataSet.Tables["成本主表"] ) == -1 )
    				{
                        return("抱歉,成本累计不成功.");
    				}

			     // Reached only after every top-level item has been totalled, so the write-back
			     // happens once, at the end.
			     if( ReplaceCostWithChild() == -1 )
    				 {
                    return("抱歉,成本累计不成功.");
    				 }

			 }
			 catch
			 {
                 return ("抱歉,成本累计不成功.");
			 }
			return("恭喜,成本累计成功.");

		}
	 
        private void PrepareSqlOperation()
        {
            // Makes string matching in Select filters and relations case-sensitive, so IDs that
            // differ only by case stay distinct.
            this.theDataSet.CaseSensitive = true;
            this.theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            this.nwindConn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            this.theSqlSelectCommand.Connection = this.theSqlConnection;
            this.theSqlInsertCommand.Connection = this.theSqlConnection;
            this.theSqlDeleteCommand.Connection = this.theSqlConnection;
            this.theSqlUpdateCommand.Connection = this.theSqlConnection;

            // Fill uses only SelectCommand; Update is never called on this adapter, so the other
            // three commands have no text and do not run.
            this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
            this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
            this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
            this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;

        }
       
        protected int MainTable()
        {
            // The inner join keeps only cost rows whose material exists in 物料档案_基本档案. It also
            // supplies 低位代码, which Culculate uses to pick the top-level items.
            this.theSqlSelectCommand.CommandText = "select A.物料编号,低位代码,上次材料增值,上次人工增值,上次制造增值,当前材料增值,当前人工增值,当前制造增值,当前材料累计,当前人工累计,当前制造累计 from 计划成本_成本主表 as A,物料档案_基本档案 as B  where A.物料编号 = B.物料编号   order by A.物料编号 ";
            try
            {
                this.theSqlDataAdapter.Fill(this.theDataSet, "成本主表");

                // This expression column mirrors 物料编号. The cRls relation needs it as a second
                // parent column so that a structure row can reach the cost row of its component.
                this.theDataSet.Tables["成本主表"].Columns.Add("子项编号", this.theDataSet.Tables["成本主表"].Columns["物料编号"].DataType, "物料编号");
                this.theDataSet.Tables["成本主表"].Columns.Add("计算过否", typeof(bool));

                this.theDataSet.Tables["成本主表"].PrimaryKey = new DataColumn[] { this.theDataSet.Tables["成本主表"].Columns["物料编号"] };
                // DefaultValue applies only to rows added later, so SetCalculateFalse below sets
                // false on the rows already filled.
                this.theDataSet.Tables["成本主表"].Columns["计算过否"].DefaultValue = false;
                this.theDataSet.Tables["成本主表"].Columns["物料编号"].Unique = true;

                this.SetCalculateFalse(this.theDataSet.Tables["成本主表"]);
            }
            catch
            {
                return -1;
            }

            return 0;
        }

        protected int ConstructTable()
        {
            // 父项编号 is aliased to 物料编号 so that pRls can match it against the cost table. Rows with
            // a 产品配制 value or with no parent are left out.
            this.theSqlSelectCommand.CommandText = "select 父项编号 as 物料编号,子项编号,构成数量 from 产品结构_结构文件 where 父项编号 is not null and 产品配制 is null  order by 父项编号";
            try
            {
                this.theSqlDataAdapter.Fill(this.theDataSet, "结构文件");
            }
            catch
            {
                return -1;
            }
            return 0;
        }


        private int Culculate(string strStartID, string strEndID, DataTable theTable)
        {
            DataRelation pRLS = null;
            DataRelation cRLS = null;
            try
            {
                // pRls leads from a cost row to the structure rows that list its components. cRls
                // leads from a structure row back to the cost row of the component.
                // createConstraints is false, so no key rules are added, and a component with no
                // cost row simply has no parent through cRls.
                pRLS = this.theDataSet.Relations.Add("pRls", this.theDataSet.Tables["成本主表"].Columns["物料编号"], this.theDataSet.Tables["结构文件"].Columns["物料编号"], false);
                cRLS = this.theDataSet.Relations.Add("cRls", this.theDataSet.Tables["成本主表"].Columns["子项编号"], this.theDataSet.Tables["结构文件"].Columns["子项编号"], false);
            }
            catch
            {
                return -1;
            }
            //创建一个动态表

            //*******************   动态表开始创建 ***********************************  // 

            DataTable mytable = new DataTable("my");
            // Each row of my is one occurrence of a component in the expanded structure. 级次 is its
            // depth, 物料编号 its parent and 构成数量 the quantity per parent; the row also carries a copy
            // of the component's cost figures.
            mytable.Columns.Add("级次", typeof(int));
            mytable.Columns.Add("物料编号", this.theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
            mytable.Columns.Add("子项编号", this.theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
            mytable.Columns.Add("构成数量", this.theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType);
            mytable.Columns.Add("上次材料增值", this.theDataSet.Tables["成本主表"].Columns["上次材料增值"].DataType);
            mytable.Columns.Add("上次人工增值", this.theDataSet.Tables["成本主表"].Columns["上次人工增值"].DataType);
            mytable.Columns.Add("上次制造增值", this.theDataSet.Tables["成本主表"].Columns["上次制造增值"].DataType);
            mytable.Columns.Add("当前材料增值", this.theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType);
            mytable.Columns.Add("当前人工增值", this.theDataSet.Tables["成本主表"].Columns["当前人工增值"].DataType);
            mytable.Columns.Add("当前制造增值", this.theDataSet.Tables["成本主表"].Columns["当前制造增值"].DataType);
            mytable.Columns.Add("当前材料累计", this.theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType);
            mytable.Columns.Add("当前人工累计", this.theDataSet.Tables["成本主表"].Columns["当前人工累计"].DataType);
            mytable.Columns.Add("当前制造累计", this.theDataSet.Tables["成本主表"].Columns["当前制造累计"].DataType);
            mytable.Columns.Add("是底层否", typeof(bool));
            mytable.Columns.Add("计算过否", typeof(bool));

            this.theDataSet.Tables.Add(mytable);
            // 将子件本身也放进去，以便后面用作参照行。

            DataRow theRow;
            foreach (DataRow theOneRow in theTable.Rows)
            {
                // Only items with low-level code 0 start an expansion; their subassemblies are
                // reached through child.
                if (theOneRow["低位代码"].Equals(0))
                {
                    theRow = mytable.NewRow();
                    // A root row has no parent and quantity 1, so ChilRowsCost never counts it
                    // toward another item.
                    theRow["级次"] = 0;
                    theRow["物料编号"] = null;
                    theRow["子项编号"] = theOneRow["子项编号"];
                    theRow["构成数量"] = 1;
                    //*************** 材料增值累计 ***************************
                    theRow["上次材料增值"] = theOneRow["上次材料增值"];
                    theRow["上次人工增值"] = theOneRow["上次人工增值"];
                    theRow["上次制造增值"] = theOneRow["上次制造增值"];
                    theRow["当前材料增值"] = theOneRow["当前材料增值"];
                    theRow["当前人工增值"] = theOneRow["当前人工增值"];
                    theRow["当前制造增值"] = theOneRow["当前制造增值"];
                    theRow["当前材料累计"] = theOneRow["当前材料累计"];
                    theRow["当前人工累计"] = theOneRow["当前人工累计"];
                    theRow["当前制造累计"] = theOneRow["当前制造累计"];

                    //****************************************************
                    theRow["是底层否"] = false;
                    theRow["计算过否"] = false;
                    mytable.Rows.Add(theRow);
                    try
                    {
                        // child throws NullReferenceException when a component has no cost row,
                        // and the whole calculation then fails with -1. RollCostByChild runs next
                        // on the rows just added.
                        child(1, theOneRow, mytable, pRLS, cRLS);
                    }
                    catch (NullReferenceException)
                    {
                        return -1;
                    }
                    // 产品开始进行计算。
                    this.RollCostByChild(strStartID,strEndID,mytable);
                    //将充分作为检查标志，如果充分行里没有更新过，则跳出。
                    for (int z = mytable.Rows.Count - 1; z >= 0; z--)
                    {
                        // SetCuluteTrue has flagged the rows of earlier top-level items, so this
                        // backward scan stops at the first of them and copies only the current
                        // item's rows into 成本主表.
                        if (mytable.Rows[z]["计算过否"].Equals(true))
                        {
                            break;
                        }
                        UpdateTable(mytable.Rows[z], this.theDataSet.Tables["成本主表"]);
                    }

                    // Flags the rows just added so that later passes stop before them, while
                    // ChilRowsCost can still find and sum them.
                    this.SetCuluteTrue(mytable);
                }

            }
            //****************计算********************//
            return 0;
        }

        /// <summary>
        /// Appends to table, depth first, one row per structure line under row, each followed at
        /// once by its own subtree, so a parent always comes before its components. Example: P with
        /// A×2 (where A has C×4) and B×3 gives rows P, then A at 级次 1, C at 级次 2 and B at 级次 1.
        /// </summary>
        protected void child(int lvl, DataRow row, DataTable table, DataRelation pRLS, DataRelation cRLS)
        {
            DataRow childRow;
            foreach (DataRow structRow in row.GetChildRows(pRLS))
            {
                childRow = table.NewRow();
                childRow["级次"] = lvl;
                childRow["物料编号"] = structRow["物料编号"];
                childRow["子项编号"] = structRow["子项编号"];
                childRow["构成数量"] = structRow["构成数量"];

                //*************** 材料增值累计 ***************************
                try
                {
                    // GetParentRow through cRls gives the component's own cost row. If there is
                    // none it returns null, the indexer throws, and the exception is rethrown to
                    // Culculate.
                    childRow["上次材料增值"] = structRow.GetParentRow(cRLS)["上次材料增值"];
                    childRow["上次人工增值"] = structRow.GetParentRow(cRLS)["上次人工增值"];
                    childRow["上次制造增值"] = structRow.GetParentRow(cRLS)["上次制造增值"];
                    childRow["当前材料增值"] = structRow.GetParentRow(cRLS)["当前材料增值"];
                    childRow["当前人工增值"] = structRow.GetParentRow(cRLS)["当前人工增值"];
                    childRow["当前制造增值"] = structRow.GetParentRow(cRLS)["当前制造增值"];
                    childRow["当前材料累计"] = structRow.GetParentRow(cRLS)["当前材料累计"];
                    childRow["当前人工累计"] = structRow.GetParentRow(cRLS)["当前人工累计"];
                    childRow["当前制造累计"] = structRow.GetParentRow(cRLS)["当前制造累计"];
                }
                catch (NullReferenceException)
                {
                    throw new NullReferenceException();
                }

                //****************************************************
                childRow["计算过否"] = false;
                table.Rows.Add(childRow);
                // lvl is raised for the recursive call and lowered again afterwards, so siblings
                // keep the same depth.
                lvl++;

                // A component that has structure lines of its own is not bottom level. It is
                // expanded only if its cost row has not been totalled for an earlier item;
                // otherwise ChilRowsCost reuses its earlier rows in table.
                if (structRow.GetParentRow(cRLS).GetChildRows(pRLS).GetLength(0) != 0)
                {
                    table.Rows[table.Rows.Count - 1]["是底层否"] = false;
                    if (structRow.GetParentRow(cRLS)["计算过否"].Equals(false))
                    {
                        child(lvl, structRow.GetParentRow(cRLS), table, pRLS, cRLS);
                    }

                    lvl--; //往回走一级
                }
                else
                {
                    // A component with no structure lines is a bottom-level part, and
                    // RollCostByChild takes its totals straight from its own value added.
                    table.Rows[table.Rows.Count - 1]["是底层否"] = true;
                    lvl--; //往回走一级
                }
            }
            lvl = 0;
        }

        /// <summary>
        /// Walks table backward from the end, so every component is totalled before the parent row
        /// above it. It stops at the first row already flagged for an earlier item.
        /// </summary>
        private void RollCostByChild(string startID , string endID ,DataTable table)
        {
            int lastlei = table.Rows.Count - 1;
            for (int i = lastlei ; i >=0; i--)
            {
                if (table.Rows[i]["计算过否"].Equals(true))
                {
                    break;
                }
                if (table.Rows[i]["是底层否"].Equals(true))
                {
                    // For bottom parts, the previous value-added fields are zeroed and each total
                    // equals the current value added.
                    table.Rows[i]["上次材料增值"] = 0;
                    table.Rows[i]["上次人工增值"] = 0;
                    table.Rows[i]["上次制造增值"] = 0;
                    table.Rows[i]["当前材料累计"] = table.Rows[i]["当前材料增值"];
                    table.Rows[i]["当前人工累计"] = table.Rows[i]["当前人工增值"];
                    table.Rows[i]["当前制造累计"] = table.Rows[i]["当前制造增值"];
                }
                else if (Convert.ToString(table.Rows[i]["子项编号"]).Trim().CompareTo(startID.Trim()) >= 0 && Convert.ToString(table.Rows[i]["子项编号"]).Trim().CompareTo(endID.Trim()) <= 0)
                {
                    // Example: A with child rows C×4 (total 10) and D×1 (total 5) gets 10×4 + 5×1
                    // = 45, plus its own value added.
                    DataRow childRow = ChilRowsCost(table.Rows[i] , table);
                    table.Rows[i]["当前材料累计"] = Convert.ToDecimal(childRow["当前材料累计"]) + Convert.ToDecimal(table.Rows[i]["当前材料增值"]);
                    table.Rows[i]["当前人工累计"] = Convert.ToDecimal(childRow["当前人工累计"]) + Convert.ToDecimal(table.Rows[i]["当前人工增值"]);
                    table.Rows[i]["当前制造累计"] = Convert.ToDecimal(childRow["当前制造累计"]) + Convert.ToDecimal(table.Rows[i]["当前制造增值"]);
                }
                else
                {
                    DataRow childRow = ChilRowsCost(table.Rows[i] , table);
                    table.Rows[i]["当前材料累计"] = Convert.ToDecimal(childRow["当前材料累计"]) + Convert.ToDecimal(table.Rows[i]["上次材料增值"]);
                    table.Rows[i]["当前人工累计"] = Convert.ToDecimal(childRow["当前人工累计"]) + Convert.ToDecimal(table.Rows[i]["上次人工增值"]);
                    table.Rows[i]["当前制造累计"] = Convert.ToDecimal(childRow["当前制造累计"]) + Convert.ToDecimal(table.Rows[i]["上次制造增值"]);
                  
                }
            }
        }
        //注意这里获得的子件成本是 底层以上全部 子件 对现行 物料 造成的总成本，不是子件的成本。
        private DataRow ChilRowsCost(DataRow row, DataTable table)
        {
            // The rows in table whose parent is this component are its child occurrences; the
            // filter quotes the ID as a string literal.
            string strCondition = "物料编号 = '" + row["子项编号"].ToString () + "'";
            decimal sumCostMate = 0;
            decimal sumCostEmp = 0;
            decimal sumCostMake = 0;
            DataRow[] matchingRow = table.Select(strCondition);
            // Skips the leading matches so that only as many rows are summed as the structure file
            // lists for this parent. Example: A has 2 structure lines and was expanded twice,
            // giving 4 matches, so only matches 2 and 3 are used.
            int firstRow = Math.Max(0, matchingRow.Length - this.theDataSet.Tables["结构文件"].Select(strCondition).Length);
            // This row of table is never added to it; it only carries the three totals back to the
            // caller.
            DataRow TempCost = table.NewRow();  // 声明一个存放值的行。
            for (int k = firstRow; k < matchingRow.Length; k++)
			{
                DataRow theRow = matchingRow[k];
                // Adds each child's cumulative cost multiplied by its quantity per parent.
                sumCostMate = sumCostMate + Convert.ToDecimal(theRow["当前材料累计"])* Convert.ToDecimal(theRow["构成数量"]);
                sumCostEmp = sumCostEmp + Convert.ToDecimal(theRow["当前人工累计"]) * Convert.ToDecimal(theRow["构成数量"]);
                sumCostMake = sumCostMake + Convert.ToDecimal(theRow["当前制造累计"]) * Convert.ToDecimal(theRow["构成数量"]);
			}
            TempCost["物料编号"] = row["物料编号"];
            TempCost["当前材料累计"] = sumCostMate;
            TempCost["当前人工累计"] = sumCostEmp;
            TempCost["当前制造累计"] = sumCostMake;

            return TempCost;
        }
    
		// 将身份标识为计算完成的行都置真．
        protected void SetCuluteTrue(DataTable table)
        {
            // Scans backward from the end and stops at the first row already flagged, which is
            // where the previous item's rows begin.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (table.Rows[i]["计算过否"].Equals(true))
                    return;
                table.Rows[i]["计算过否"] = true;
            }
        }

        private void SetCalculateFalse(DataTable theTable)
        {
            for (int i = 0; i <= theTable.Rows.Count - 1; i++)
            {
                theTable.Rows[i]["计算过否"] = false;
            }
        }

      
        // 将计算过的每一行的值带入成本主表
        private void UpdateTable(DataRow sourceRow, DataTable objectTable)
        {
            // Scans linearly for the first cost row of this component that has not yet been
            // updated. That row takes the totals and is flagged, so later occurrences leave it
            // unchanged and child will not expand it again.
            for (int i = 0; i <= (objectTable.Rows.Count - 1); i++)
            {
                if (objectTable.Rows[i]["物料编号"].Equals(sourceRow["子项编号"]) && objectTable.Rows[i]["计算过否"].Equals(false))
                {
                    objectTable.Rows[i]["当前材料累计"] = sourceRow["当前材料累计"];
                    objectTable.Rows[i]["当前人工累计"] = sourceRow["当前人工累计"];
                    objectTable.Rows[i]["当前制造累计"] = sourceRow["当前制造累计"];
                    objectTable.Rows[i]["计算过否"] = true;
                    return;
                }
            }
        }

     
        /// <summary>
        /// 将计算出的累计成本写回成本主表.
        /// </summary>
		private int ReplaceCostWithChild()
        {
            // Empties the working tables before the write-back; 成本主表 still holds the totals.
            this.theDataSet.Tables["结构文件"].Clear();
            this.theDataSet.Tables["my"].Clear();

            string SQLINVCOST = "select 物料编号,当前材料累计,当前人工累计,当前制造累计 from 计划成本_成本主表  order by 物料编号 ";
            // SqlCommandBuilder builds the UPDATE statement from this select when Update is
            // called.
            SqlDataAdapter myAdapter = new SqlDataAdapter(SQLINVCOST, this.nwindConn);
            SqlCommandBuilder myCommandBuilder = new SqlCommandBuilder(myAdapter);

            DataSet myDataSet = new DataSet();

            // Opened explicitly so the connection stays open across Fill and Update instead of
            // being opened and closed by each call.
            this.nwindConn.Open();
            myAdapter.Fill(myDataSet, "计划成本_成本主表");
            DataRow TempCost;
            foreach (DataRow theRow in myDataSet.Tables["计划成本_成本主表"].Rows)
            {
                TempCost = GetRowByID(theRow, this.theDataSet.Tables["成本主表"]);
                // Database rows with no match in 成本主表 keep the values they were loaded with.
                if (TempCost != null)
                {
                    theRow["当前材料累计"] = TempCost["当前材料累计"];
                    theRow["当前人工累计"] = TempCost["当前人工累计"];
                    theRow["当前制造累计"] = TempCost["当前制造累计"];
                }
            }
            
 
            try
            {
                // Sends the edited rows through the update command the builder generated.
                myAdapter.Update(myDataSet, "计划成本_成本主表");
            }
            catch
            {
                // Both datasets are cleared and the connection is closed whether the update
                // succeeds or fails.
                this.theDataSet.Clear();
                myDataSet.Clear();
                this.nwindConn.Close();
                return -1;
            }
            this.theDataSet.Clear();
            myDataSet.Clear();
            this.nwindConn.Close();
            return 0;

        }

        //通过行内的物料编号号取出那行.
        private DataRow GetRowByID(DataRow Row, DataTable Table)
        {
            // Returns the first matching row or null. 物料编号 is the primary key of 成本主表, so at most
            // one row matches.
            string strCondition = "物料编号 = '" + Row["物料编号"].ToString() + "'";
            DataRow[] matchingRow = Table.Select(strCondition);
            if (matchingRow.Length > 0)
                return matchingRow[0];

            return null;
        }
        #endregion
 
	}
}
