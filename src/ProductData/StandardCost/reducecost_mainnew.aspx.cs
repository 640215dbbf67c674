/*
 * Builds a cost breakdown page over SQL Server data. Each request loads cost rows, routing times
 * and structure lines into one shared DataSet. Then, driven by session values, it expands each
 * material in a session-given code range, binds the result to the grid and removes the temporary
 * table. Page_Load must run PrepareSqlOperation, CostMain and Struction in that order before any
 * view method, because the views read the 成本主表 and 结构文件 tables. The multi-level path walks
 * structure lines depth first, weights each component by the product of quantities along its path
 * and appends a total row per top material. The single-level path multiplies only direct
 * components by their quantity and totals them.
 */
namespace brametra.ProductData.StandardCost
{	
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
    using System.Collections;
	using brametra.CustomControl;
	using CrystalDecisions.CrystalReports.Engine;
	using System.Configuration;
	using System.Data.OleDb;
    	
	/// <summary>
	/// A page whose requests carry range, sort, search, filter and mode choices in Session entries;
	/// each request builds its tables afresh in theDataSet.
	/// </summary>
	public class reducecost_mainnew : System.Web.UI.Page
	{	
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		/// <summary>
		/// The grid that every view binds to; its inner theDataGrid receives the bound columns
		/// built in reducecost_mainnew_Init.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region 精简成本数据读取

		//成本主表数据提取
		protected void CostMain()
		{	
			             
			// Rows are ordered by 物料编号 because ApartCost and SignCost stop scanning at the first
			// code that sorts after the range end.
			string theSql = "Select distinct A.物料编号 ,B.物料名称,B.物料规格,B.物料序号,A.当前材料增值,A.当前人工增值,A.当前制造增值,A.计划材料增值,A.计划人工增值,A.计划制造增值,A.当前材料累计,A.当前人工累计,A.当前制造累计,A.计划材料累计,A.计划人工累计,A.计划制造累计 "; 
			       theSql = theSql + " From  计划成本_成本主表 as A,物料档案_基本档案 as B ";
				   theSql = theSql + " WHERE A.物料编号=B.物料编号  order by A.物料编号 ";
			theSqlSelectCommand.CommandText = theSql;
            
			try
			{
				// Fill opens and closes theSqlConnection itself, so no explicit Open is needed
				// here.
				theSqlDataAdapter.Fill(theDataSet, "成本主表");
				// 子项编号 is an expression copy of 物料编号, so the same cost table can be the parent
				// side of one relation on parent codes and another on child codes.
				theDataSet.Tables["成本主表"].Columns.Add("子项编号",theDataSet.Tables["成本主表"].Columns["物料编号"].DataType,"物料编号");
				theDataSet.Tables["成本主表"].Columns.Add("单件工时",typeof(System.Decimal));
				// WorkTime must run before the relation below, because it creates the 单件工时 table
				// that the relation points to.
				WorkTime();
				// The relation is created without constraints, so neither table needs unique keys
				// or full matches on 物料编号.
				theDataSet.Relations.Add("timeRls", theDataSet.Tables["成本主表"].Columns["物料编号"],theDataSet.Tables["单件工时"].Columns["物料编号"],false);
				string strExpression = "SUM(Child(timeRls).物料工时)";				
				// Each material's 单件工时 becomes the sum of 物料工时 over its routing rows, recomputed
				// by the DataSet whenever those rows change.
				theDataSet.Tables["成本主表"].Columns["单件工时"].Expression = strExpression;
			}
			catch(System.Exception e)
			{
                // Any failure in this block, including one thrown inside WorkTime, only raises an
                // alert, and Page_Load still goes on to Struction and the views.
                JSUtil.Alert(this, "兄弟！对不起，[计划成本_成本主表]数据源有问题，请和系统管理员联系：" + e.Message.ToString());
			}
		}

		//产品结构数据提取
		protected void Struction()
		{ 
			// The parent code is renamed 物料编号 so the structure column that links to the cost table
			// carries the same name as the cost key.
			string theSql = "Select 父项编号 as 物料编号, 子项编号,构成数量,产品配制 From 产品结构_结构文件 order by 父项编号";     

			theSqlSelectCommand.CommandText = theSql;
            
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "结构文件");
   			}
			catch(System.Exception e)
			{
				JSUtil.Alert(this, "兄弟！对不起，[计划成本_成本主表]数据源有问题，请和系统管理员联系：" + e.Message.ToString());
			}
		}

		private void WorkTime()
		{
			string strSql  = " SELECT A.物料编号, A.工序类型,B.经济批量,A.配备人数,A.单件工时 ";
			       strSql = strSql + " FROM 工艺路线_工艺文件 as A ,物料档案_控制档案 as B ";
				   // Only joined routing rows whose operation type is not 'P' are kept, so those
				   // operations add nothing to 单件工时.
				   strSql = strSql + " where A.物料编号 = B.物料编号 AND A.工序类型<>'P' ORDER BY A.物料编号";
			theSqlSelectCommand.CommandText = strSql;
		    theSqlDataAdapter.Fill(theDataSet, "单件工时");
			// Per-operation hours with nulls replaced: for example 2 people at 0.5 each over a
			// batch of 10 give 2 × 0.5 / 10 = 0.1; a null batch counts as 1.
			theDataSet.Tables["单件工时"].Columns.Add("物料工时",typeof(System.Decimal), "(IsNull(配备人数,0) * IsNull(单件工时,0)) / IsNull(经济批量,1)");
		}
		#endregion

			/// <summary>
			/// 分解生成物料成本查询表临时表
			/// </summary>	
		private void ApartCost(string strStart, string strEnd)
		{			
			// pRls links a material to the structure lines where it is the parent; cRls links a
			// structure line back to the cost row of its component.
			System.Data.DataRelation  pRlsCost = theDataSet.Relations.Add("pRls", theDataSet.Tables["成本主表"].Columns["物料编号"], theDataSet.Tables["结构文件"].Columns["物料编号"],false);
			System.Data.DataRelation  cRlsCost = theDataSet.Relations.Add("cRls", theDataSet.Tables["成本主表"].Columns["子项编号"], theDataSet.Tables["结构文件"].Columns["子项编号"],false);

			DataTable tblMy = new DataTable("分解结构");
			tblMy.Columns.Add("级次",typeof(System.Int32));
			tblMy.Columns.Add("权数",typeof(System.Decimal));
			// 权数 defaults to 1, so root rows and total rows start with a weight of one until Child
			// or RollCost changes them.
			tblMy.Columns["权数"].DefaultValue = 1;
			tblMy.Columns.Add("物料编号",theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
			tblMy.Columns.Add("层次",typeof(System.String));
			tblMy.Columns.Add("子项编号", theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
			tblMy.Columns.Add("构成数量",theDataSet.Tables["结构文件"].Columns["构成数量"].DataType);
			tblMy.Columns.Add("产品配制",theDataSet.Tables["结构文件"].Columns["产品配制"].DataType);
			tblMy.Columns.Add("物料名称",theDataSet.Tables["成本主表"].Columns["物料名称"].DataType);
			tblMy.Columns.Add("单件工时",typeof(System.Decimal));
			tblMy.Columns.Add("物料序号",theDataSet.Tables["成本主表"].Columns["物料序号"].DataType);
			tblMy.Columns.Add("物料规格",theDataSet.Tables["成本主表"].Columns["物料规格"].DataType);
			tblMy.Columns.Add("当前材料增值",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType);
			tblMy.Columns.Add("当前人工增值",theDataSet.Tables["成本主表"].Columns["当前人工增值"].DataType);
			tblMy.Columns.Add("当前制造增值",theDataSet.Tables["成本主表"].Columns["当前制造增值"].DataType);
            // The four 合计 columns are expressions over their three parts, so they follow the
            // values RollCost overwrites without being set directly.
            tblMy.Columns.Add("当前增值合计",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType,"IsNull(当前材料增值,0) + IsNull(当前人工增值,0) + IsNull(当前制造增值,0)");
			tblMy.Columns.Add("计划材料增值",theDataSet.Tables["成本主表"].Columns["计划材料增值"].DataType);
			tblMy.Columns.Add("计划人工增值",theDataSet.Tables["成本主表"].Columns["计划人工增值"].DataType);
			tblMy.Columns.Add("计划制造增值",theDataSet.Tables["成本主表"].Columns["计划制造增值"].DataType);
			tblMy.Columns.Add("计划增值合计",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType,"IsNull(计划材料增值,0) + IsNull(计划人工增值,0) + IsNull(计划制造增值,0)");
			tblMy.Columns.Add("当前材料累计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType);
			tblMy.Columns.Add("当前人工累计",theDataSet.Tables["成本主表"].Columns["当前人工累计"].DataType);
			tblMy.Columns.Add("当前制造累计",theDataSet.Tables["成本主表"].Columns["当前制造累计"].DataType);
			tblMy.Columns.Add("当前累计合计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType,"IsNull(当前材料累计,0) + IsNull(当前人工累计,0) + IsNull(当前制造累计,0)");
			tblMy.Columns.Add("计划材料累计",theDataSet.Tables["成本主表"].Columns["计划材料累计"].DataType);
			tblMy.Columns.Add("计划人工累计",theDataSet.Tables["成本主表"].Columns["计划人工累计"].DataType);
			tblMy.Columns.Add("计划制造累计",theDataSet.Tables["成本主表"].Columns["计划制造累计"].DataType);
			tblMy.Columns.Add("计划累计合计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType,"IsNull(计划材料累计,0) + IsNull(计划人工累计,0) + IsNull(计划制造累计,0)");
			tblMy.Columns.Add("是底层否",typeof(bool));
			
			foreach(DataRow drCost in theDataSet.Tables["成本主表"].Rows)
			{
				// Codes are compared as trimmed strings, so "A150" falls inside a range of "A100"
				// to "A200". Both bounds must be non-null, or Trim throws NullReferenceException.
				if ( Convert.ToString(drCost["物料编号"]).Trim().CompareTo(strStart.Trim()) >= 0 && Convert.ToString(drCost["物料编号"]).Trim().CompareTo(strEnd.Trim()) <=0 )
				{
					DataRow drNew = tblMy.NewRow();

					// The root row has level 0, no parent code, layer text "0" and quantity 1;
					// RollCost relies on level 0 to find where this material's rows begin.
					drNew["级次"] = 0;
					drNew["物料编号"] = null;
					drNew["层次"] = "0"; 
					drNew["子项编号"] = drCost["物料编号"];
					drNew["构成数量"] = 1;

					string strEx = null;
					// When a SeriesTable is in Session, the material's configuration list is
					// looked up there; otherwise strEx stays null, and Child then keeps only
					// structure lines that have an empty configuration.
					if (Session["SeriesTable"]!=null)
					{
						strEx = GetMyConfect(drCost,(DataTable)Session["SeriesTable"]);
					}

					drNew["产品配制"] = strEx;
					drNew["物料名称"] = drCost["物料名称"];
					drNew["单件工时"] = drCost["单件工时"];
					drNew["物料序号"] = drCost["物料序号"];
					drNew["物料规格"] = drCost["物料规格"];
					drNew["当前材料增值"] = drCost["当前材料增值"];
					drNew["当前人工增值"] = drCost["当前人工增值"];
					drNew["当前制造增值"] = drCost["当前制造增值"];
					drNew["计划材料增值"] = drCost["计划材料增值"];
					drNew["计划人工增值"] = drCost["计划人工增值"];
					drNew["计划制造增值"] = drCost["计划制造增值"];
					drNew["当前材料累计"] = drCost["当前材料累计"];
					drNew["当前人工累计"] = drCost["当前人工累计"];
					drNew["当前制造累计"] = drCost["当前制造累计"];
					drNew["计划材料累计"] = drCost["计划材料累计"];
					drNew["计划人工累计"] = drCost["计划人工累计"];
					drNew["计划制造累计"] = drCost["计划制造累计"];
					
					drNew["是底层否"] = false;
					tblMy.Rows.Add(drNew);
					try
					{
						// A component missing from the cost table surfaces here as a
						// NullReferenceException whose message names the component code.
						Child(1,strEx,drCost,tblMy,pRlsCost,cRlsCost);
					}
					catch(NullReferenceException exp)
					{
						throw new NullReferenceException(exp.Message); 
					}
					// RollCost is called right after each root's expansion, so its backward walk
					// covers only this root's rows and ends at this root.
					RollCost(tblMy);
				}
				else if (Convert.ToString(drCost["物料编号"]).Trim().CompareTo(strEnd) == 1 )                                                        
				{
					break;
				}
			}
			// After this the source tables are empty, so no second breakdown can be built from
			// this DataSet in the same request.
			theDataSet.Tables["成本主表"].Clear();
			theDataSet.Tables["结构文件"].Clear();
			theDataSet.Tables.Add(tblMy);
		}

                
		/// <summary>
		/// Depth-first expansion: for each structure line under row that passes the configuration
		/// test, it appends a row at level lvl. It copies the component's cost data, sets its
		/// weight and marks it as a leaf or recurses into the component at lvl+1. The table order
		/// is therefore parent, then its whole subtree, which GetMyProduct and RollCost depend on.
		/// </summary>
		protected void Child(int lvl, string  strDesign, DataRow row,DataTable table, DataRelation pRLS, DataRelation cRLS)
		{	
			foreach(DataRow dr  in row.GetChildRows(pRLS))
			{
				// strDesign is the root's configuration list; a line with no configuration always
				// passes (see IsInArray).
				if (this.IsInArray(strDesign,Convert.ToString(dr["产品配制"])))
				{
					DataRow newdr = table.NewRow();
					newdr["级次"] = lvl;
					newdr["物料编号"] = dr["物料编号"];
					newdr["层次"] = SapceString(lvl);
					newdr["子项编号"] = dr["子项编号"];
					newdr["构成数量"] = dr["构成数量"];
					newdr["产品配制"] = dr["产品配制"];

					try
					{
						
						// GetParentRow returns null when the component has no cost row, and
						// indexing it throws; the catch replaces the message with the component
						// code.
						newdr["物料名称"] = dr.GetParentRow(cRLS)["物料名称"];
						newdr["单件工时"] = dr.GetParentRow(cRLS)["单件工时"];
						newdr["物料序号"] = dr.GetParentRow(cRLS)["物料序号"];
						newdr["物料规格"] = dr.GetParentRow(cRLS)["物料规格"];
						newdr["当前材料增值"] = dr.GetParentRow(cRLS)["当前材料增值"];
						newdr["当前人工增值"] = dr.GetParentRow(cRLS)["当前人工增值"];
						newdr["当前制造增值"] = dr.GetParentRow(cRLS)["当前制造增值"];
						newdr["计划材料增值"] = dr.GetParentRow(cRLS)["计划材料增值"];
						newdr["计划人工增值"] = dr.GetParentRow(cRLS)["计划人工增值"];
						newdr["计划制造增值"] = dr.GetParentRow(cRLS)["计划制造增值"];
						newdr["当前材料累计"] = dr.GetParentRow(cRLS)["当前材料累计"];
						newdr["当前人工累计"] = dr.GetParentRow(cRLS)["当前人工累计"];
						newdr["当前制造累计"] = dr.GetParentRow(cRLS)["当前制造累计"];
						newdr["计划材料累计"] = dr.GetParentRow(cRLS)["计划材料累计"];
						newdr["计划人工累计"] = dr.GetParentRow(cRLS)["计划人工累计"];
						newdr["计划制造累计"] = dr.GetParentRow(cRLS)["计划制造累计"];

				
					}
					catch(NullReferenceException)
					{
						throw new NullReferenceException(dr["子项编号"].ToString() + "不在[计划成本_成本主表]"); 
					}

					// The row is added before its weight is computed, so GetMyProduct's backward
					// scan starts at this row, skips it (level difference 0) and reaches the
					// nearest earlier row one level up, which is its parent.
					table.Rows.Add(newdr);
					newdr["权数"] = GetMyProduct(newdr,table);	
					// lvl is raised for the recursive call and lowered after it, so sibling lines
					// keep the same level.
					lvl++;
					// A component with structure lines of its own is expanded further; one without
					// any is marked as the bottom layer, which decides which cost columns RollCost
					// keeps.
					if(dr.GetParentRow(cRLS).GetChildRows(pRLS).GetLength(0)!=0)
					{
						table.Rows[table.Rows.Count-1]["是底层否"] =false;
						Child(lvl,strDesign,dr.GetParentRow(cRLS),table,pRLS,cRLS);
						lvl--;
					}
					else 
					{
						table.Rows[table.Rows.Count-1]["是底层否"] =true;
						lvl--;	
					}
				}
			}
			lvl = 0;
		}

		/// <summary>
		/// Produces n+1 "&amp;nbsp" pieces followed by the level, so level 2 gives
		/// "&amp;nbsp&amp;nbsp&amp;nbsp2", indenting deeper rows further in the grid.
		/// </summary>
		private string SapceString(int n)
		{
			string returnValue = "";
			for(int i=0;i<=n;i++)
			{
				returnValue = returnValue + "&nbsp";
		}
			return returnValue + n.ToString();
				}


			/// <summary>
			/// Weight is the quantity multiplied by the parent's weight. For example, with A→B
			/// quantity 2 and B→C quantity 3, B at level 1 gets 2 and C at level 2 finds B and gets
			/// 3 × 2 = 6.
			/// </summary>
			private decimal GetMyProduct(DataRow Row,DataTable Table)
			{	
				decimal decValue = 0;
				int lvl = Convert.ToInt32(Row["级次"]);

				if (lvl == 0)
				{
					return 1;
				}
				else if (lvl == 1)
				{
					return Convert.ToDecimal(Row["构成数量"]);
				}

				for (int i=Table.Rows.Count-1;i>= 0;i--)
				{
					if ((lvl - Convert.ToInt32(Table.Rows[i]["级次"]))==1)
					{
						decValue = Convert.ToDecimal(Row["构成数量"]) * Convert.ToDecimal(Table.Rows[i]["权数"]);
						return decValue;
					}
				}
				
				// No row one level up was found, so the weight falls back to 1.
				return 1; //循环结束仍未找到符合条件的记录
			}

			/// <summary>
			/// Walks backward from the last row to the current root (level 0). It scales each row's
			/// value-added costs by its weight and appends one total row whose value-added sums
			/// come from those scaled rows. The accumulated columns are copied from the root.
			/// </summary>
			private void RollCost(DataTable Table)
					{
						decimal decCurrentMaterial = 0;
						decimal decCurrentLabor		= 0;
						decimal decCurrentManufacture	= 0;
                        decimal decPlanMaterial = 0;
						decimal decPlanLabor		= 0;
						decimal decPlanManufacture	= 0;
						

				for(int i=Table.Rows.Count-1;i>=0;i--)
						{
							// Earlier total rows have a null level and would count as non-root
							// here, but the walk returns at the current root before reaching them.
							if (!Table.Rows[i]["级次"].Equals(0))
							{
								//如果是底层否为是说明是底层数据
					if (Table.Rows[i]["是底层否"].Equals(true))
									{	
										// Bottom rows keep only material cost times weight, with
										// labor and manufacturing cleared, so material is counted
										// only at the leaves. For example, weight 6 and material
										// 2.5 give 15.
										Table.Rows[i]["当前材料增值"] = Convert.ToDecimal(Table.Rows[i]["权数"]) * DecimalOrZero(Table.Rows[i]["当前材料增值"]);
										Table.Rows[i]["当前人工增值"]		= System.DBNull.Value;
										Table.Rows[i]["当前制造增值"]		= System.DBNull.Value;
										Table.Rows[i]["计划材料增值"] = Convert.ToDecimal(Table.Rows[i]["权数"]) * DecimalOrZero(Table.Rows[i]["计划材料增值"]);
										Table.Rows[i]["计划人工增值"]		= System.DBNull.Value;
										Table.Rows[i]["计划制造增值"]		= System.DBNull.Value;
							decCurrentMaterial += Convert.ToDecimal(Table.Rows[i]["当前材料增值"]);
							decPlanMaterial += Convert.ToDecimal(Table.Rows[i]["计划材料增值"]);

									}
									else
									{
										// Intermediate rows keep labor and manufacturing times
										// weight and clear material, so their own processing is
										// counted once at each level.
										Table.Rows[i]["当前材料增值"]		= System.DBNull.Value;
										Table.Rows[i]["当前人工增值"] = Convert.ToDecimal(Table.Rows[i]["权数"]) * DecimalOrZero(Table.Rows[i]["当前人工增值"]);
										Table.Rows[i]["当前制造增值"] = Convert.ToDecimal(Table.Rows[i]["权数"]) * DecimalOrZero(Table.Rows[i]["当前制造增值"]);
										Table.Rows[i]["计划材料增值"]		= System.DBNull.Value;
										Table.Rows[i]["计划人工增值"] = Convert.ToDecimal(Table.Rows[i]["权数"]) * DecimalOrZero(Table.Rows[i]["计划人工增值"]);
										Table.Rows[i]["计划制造增值"] = Convert.ToDecimal(Table.Rows[i]["权数"]) * DecimalOrZero(Table.Rows[i]["计划制造增值"]);
							decCurrentLabor += Convert.ToDecimal(Table.Rows[i]["当前人工增值"]);
							decPlanLabor += Convert.ToDecimal(Table.Rows[i]["计划人工增值"]);
							decCurrentManufacture += Convert.ToDecimal(Table.Rows[i]["当前制造增值"]);
							decPlanManufacture += Convert.ToDecimal(Table.Rows[i]["计划制造增值"]);
									}
								}
					//Table.Rows[i]["级次"]等于0
							else
							{					
								// The total row is labeled "合计：" plus the root code and has null
								// level and weight, which keeps it apart from real tree rows.
								DataRow dr = Table.NewRow(); 
								dr["级次"]		= System.DBNull.Value;
								dr["权数"]		= System.DBNull.Value;
								dr["物料编号"]	= null;
								dr["层次"]		= null;
								dr["子项编号"]  =  "合计：" + Convert.ToString(Table.Rows[i]["子项编号"]).Trim();
								dr["构成数量"]    = System.DBNull.Value;
								dr["物料名称"]    = System.DBNull.Value;
								dr["物料序号"]    = System.DBNull.Value;
								dr["物料规格"]    = System.DBNull.Value;
					dr["当前材料增值"] = decCurrentMaterial;
					dr["当前人工增值"] = decCurrentLabor;
					dr["当前制造增值"] = decCurrentManufacture;
					dr["计划材料增值"] = decPlanMaterial;
					dr["计划人工增值"] = decPlanLabor;
					dr["计划制造增值"] = decPlanManufacture;
					// Accumulated columns are not recomputed from the tree; they repeat the root
					// material's stored values.
					dr["当前材料累计"] = Table.Rows[i]["当前材料累计"];
					dr["当前人工累计"] = Table.Rows[i]["当前人工累计"];
					dr["当前制造累计"] = Table.Rows[i]["当前制造累计"];
					dr["计划材料累计"] = Table.Rows[i]["计划材料累计"];
					dr["计划人工累计"] = Table.Rows[i]["计划人工累计"];
					dr["计划制造累计"] = Table.Rows[i]["计划制造累计"];

					
								dr["是底层否"]	= System.DBNull.Value;
								Table.Rows.Add(dr);
								// Returning at the first level-0 row met going backward confines
								// the totals to the root just expanded.
								return;
									}
								}
							}



			/// <summary>
			/// True when every comma-separated item of strSource, trimmed, appears among the items
			/// of strObject. For example, "X,Y," against "Y,X,Z" is true, and "X,W" against the
			/// same is false.
			/// </summary>
			private bool IsInArray(string strSource,string strObject)
				{

					bool boolValue = false;
					// A structure line with no configuration belongs to every product, so it
					// passes whatever strSource is.
					if (strObject == null || strObject == "" )
					{
						return true;
					}
					// With no configuration list at all, only lines with an empty configuration
					// pass.
					if (strSource == null )
					{
						return false;
					}
					// Only trailing commas are stripped from the list, while both ends are
					// stripped from the line's value, before splitting.
					string[] strArray = strSource.TrimEnd(new char[]{','}).Split(new char[]{','});
					string[] splits = strObject.Trim(new char[]{','}).Split(new char[]{','});
					if (splits.Length <= 0 )
				{ 
						return true;
				}
					//混合产品
					ArrayList lstSplits = new ArrayList();
					for(int i=0; i < splits .Length; i++)
					{
						lstSplits.Add(splits[i].Trim());
					}

					for(int i=0; i < strArray .Length; i++)
					{
						// The first list item missing from the line's configuration rejects the
						// line.
						boolValue = lstSplits.Contains(strArray[i].Trim());
						if (boolValue == false)
						{
							return false;
						}
					}
					return boolValue;
				}


			/// <summary>
			/// Finds the configuration list for a material in the SeriesTable held in Session; a
			/// missing or empty table gives null.
			/// </summary>
			private string GetMyConfect(DataRow Row,DataTable Table)
				{	
					if (Table == null)
				{
						return null;
				}

					if (Table.Rows.Count <= 0)
				{
						return null;
				}

					// The trailing * makes this a prefix match on the material code, and the first
					// matching row's 产品配制 is used.
					string strFilter = "Convert(物料编号,'System.String') like '" + Convert.ToString(Row["物料编号"])+ "*'";					
					DataRow[] drs = Table.Select(strFilter);
					if (drs.Length >=1 )
				{
						return  Convert.ToString(drs[0]["产品配制"]);
				}
					return null;
				}

		/// <summary>
		/// Shows the full multi-level breakdown for the session range, sorted by the session
		/// OrderField; a null sort keeps table order.
		/// </summary>
		private void ShowAllMultiLevel()
		{
			string strStart = null;
			string strEnd	= null;
			string strSort	= null;

			if (Session["StartMaterID"]!=null)
			{
				strStart = Session["StartMaterID"].ToString();
			}
			if (Session["EndMaterID"]!=null)
			{
				strEnd = Session["EndMaterID"].ToString();
			}
			try
			{
			ApartCost(strStart,strEnd);
			}
			catch(NullReferenceException e )
			{
				// The exception is rethrown so Page_Load can show its message as an alert.
				throw new NullReferenceException(e.Message);
			}

			if (Session["OrderField"]!=null)
			{
				strSort = Session["OrderField"].ToString();
			}
            
			
			// A null row filter shows every current row.
			DataView dvGridMy = new DataView(theDataSet.Tables["分解结构"],null,strSort,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvGridMy;
			DataGridPro1.DataBind();
			// The temporary table is removed from the DataSet after binding.
			theDataSet.Tables.Remove("分解结构");
			
            
		}

		/// <summary>
		/// Same as the multi-level view but built by SignCost, so only direct components appear.
		/// </summary>
		private void ShowAllSignLevel()
		{
			string strStart = null;
			string strEnd	= null;
			string strSort	= null;

			if (Session["StartMaterID"]!=null)
			{
				strStart = Session["StartMaterID"].ToString();
			}
			if (Session["EndMaterID"]!=null)
			{
				strEnd = Session["EndMaterID"].ToString();
			}
			SignCost(strStart,strEnd);

			if (Session["OrderField"]!=null)
			{
				strSort = Session["OrderField"].ToString();
			}

			
			DataView dvGridMy = new DataView(theDataSet.Tables["单级成本"],null,strSort,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvGridMy;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("单级成本");

            
		}


		
		/// <summary>
		/// Builds the breakdown, then keeps rows where any listed column, read as text, contains
		/// the escaped search text from Session["EventArg"].
		/// </summary>
		private void SearchMultiLevel()
		{
			string strStart		= null;
			string strEnd		= null;
			string strSearch	= null;
			string strSort		= null;

			if (Session["StartMaterID"]!=null)
			{
				strStart = Session["StartMaterID"].ToString();
			}
			if (Session["EndMaterID"]!=null)
			{
				strEnd = Session["EndMaterID"].ToString();
			}

			ApartCost(strStart,strEnd);
			
			if (Session["EventArg"]!=null)
			{
				// Each value is converted to a string so numeric columns can be matched with LIKE;
				// the * wildcards on both sides make it a contains test.
				strSearch = "Convert(子项编号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(物料名称,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(物料规格,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(物料序号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(层次,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(产品配制,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(构成数量,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(当前材料增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(计划材料增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(当前人工增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(计划人工增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(当前制造增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(计划制造增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
			}
			else
			{
				strSearch = null;

			}


			if (Session["OrderField"]!=null)
			{
				strSort = Session["OrderField"].ToString();
			}

			
			DataView dvGridMy = new DataView(theDataSet.Tables["分解结构"],strSearch,strSort,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvGridMy;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("分解结构");

            
		}


		/// <summary>
		/// Single-level counterpart of SearchMultiLevel, with the same column list and escaping.
		/// </summary>
		private void SearchSignLevel()
		{
			string strStart		= null;
			string strEnd		= null;
			string strSearch	= null;
			string strSort		= null;

			if (Session["StartMaterID"]!=null)
			{
				strStart = Session["StartMaterID"].ToString();
			}
			if (Session["EndMaterID"]!=null)
			{
				strEnd = Session["EndMaterID"].ToString();
			}
			SignCost(strStart,strEnd);

			if (Session["EventArg"]!=null)
			{
				strSearch = "Convert(子项编号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(物料名称,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(物料规格,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(物料序号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(层次,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(产品配制,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(构成数量,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(当前材料增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(计划材料增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(当前人工增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(计划人工增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(当前制造增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strSearch +=  " or Convert(计划制造增值,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
			}
			else
			{
				strSearch = null;

			}


			if (Session["OrderField"]!=null)
			{
				strSort = Session["OrderField"].ToString();
			}

			
			DataView dvGridMy = new DataView(theDataSet.Tables["单级成本"],strSearch,strSort,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvGridMy;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("单级成本");
            
		}


		/// <summary>
		/// Builds the breakdown and applies Session["EventArg"] as a DataView row filter expression
		/// exactly as given, without escaping.
		/// </summary>
		private void FilterMultiLevel()
		{
			string strFilter;
			string strSort;
			string strStart = null;
			string strEnd		= null;
			if (Session["StartMaterID"]!=null)
			{
				strStart = Session["StartMaterID"].ToString();
			}
			if (Session["EndMaterID"]!=null)
			{
				strEnd = Session["EndMaterID"].ToString();
			}
			ApartCost(strStart,strEnd);
			if (Session["OrderField"]!=null)
			{
				strSort = Session["OrderField"].ToString();
			}
			else
			{
				strSort = null;
			}


			if (Session["EventArg"]!=null)
			{
				strFilter = Session["EventArg"].ToString();
			}
			else
			{
				strFilter = null;
			}



			DataView dvGridMy = new DataView(theDataSet.Tables["分解结构"],strFilter,strSort,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvGridMy;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("分解结构");

		}

		/// <summary>
		/// Single-level counterpart of FilterMultiLevel.
		/// </summary>
		private void FilterSignLevel()
		{
			string strFilter;
			string strSort;
			string strStart = null;
			string strEnd		= null;
			if (Session["StartMaterID"]!=null)
			{
				strStart = Session["StartMaterID"].ToString();
			}
			if (Session["EndMaterID"]!=null)
			{
				strEnd = Session["EndMaterID"].ToString();
			}
			SignCost(strStart,strEnd);
			if (Session["OrderField"]!=null)
			{
				strSort = Session["OrderField"].ToString();
			}
			else
			{
				strSort = null;
			}


			if (Session["EventArg"]!=null)
			{
				strFilter = Session["EventArg"].ToString();
			}
			else
			{
				strFilter = null;
			}



			DataView dvGridMy = new DataView(theDataSet.Tables["单级成本"],strFilter,strSort,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvGridMy;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("单级成本");

		}


		private void Output()
		{
			//得到当前显示的表
			System.Data.DataTable tbTemp = DataGridPro1.GenSourceTable();
			// The table name is set on the copy of the grid's data before it is stored for the
			// output page.
			tbTemp.TableName = "成本分解报告";
            
			//把表保存在session中，便于输出程序调用
			Session["dtOutputSrc"]=tbTemp;
            
            
			string scripts="<script language=javascript>";
			scripts += "window.showModalDialog(\""+"../../CommonPage/Frame.aspx?sTitle=" +Server.UrlEncode("数据输出")+ "&sSrc=Output.aspx\", "+
				"\"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			scripts+="</script>";
            
			// The script is written straight into the response, which opens a modal dialog that
			// loads Output.aspx inside Frame.aspx.
			Response.Write(scripts);

		}



		/// <summary>
		/// Registers a startup script that passes the visible columns and a title to a client-side
		/// Print function.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string scripts="<script language=javascript>";

			DataGridColumn dgCol;
			string[] strFields=new string[theDataGrid.Columns.Count];
			
			int index=0;

			for (int i=0;i<theDataGrid.Columns.Count;i++ )
			{
				dgCol=theDataGrid.Columns[i];

				if (dgCol.Visible)
				{
					// Only visible columns get an entry, and index counts them, so the join below
					// uses just the filled slots.
					strFields[index++]=  "\"<col colKey='" + dgCol.HeaderText + "' colWidth='100' colSelect='block'/>\""  ;
				}
			}

			// The entries are joined with + so the client script receives them as one concatenated
			// string expression.
			string ColWidth = string.Join("+",strFields,0,index);

			scripts +="SetColWidth=" + ColWidth + ";\n";
			
			scripts +="title1=\"成本分解报告\";\n";

			scripts +="Print(\""+"成本分解报告"+"\");";
			scripts+="</script>";

			RegisterStartupScript("_print",scripts);
		}

			/// <summary>
			/// 分解单级成本查询表临时表
			/// </summary>
		private void SignCost(string strStart,string strEnd)
		{
			System.Data.DataRelation  theRlsCost = theDataSet.Relations.Add("theRls", theDataSet.Tables["成本主表"].Columns["物料编号"],theDataSet.Tables["结构文件"].Columns["物料编号"],false);
			System.Data.DataRelation  thecRlsCost = theDataSet.Relations.Add("thecRls", theDataSet.Tables["成本主表"].Columns["子项编号"],theDataSet.Tables["结构文件"].Columns["子项编号"],false);

			DataTable tblMy = new DataTable("单级成本");

			tblMy.Columns.Add("层次",typeof(System.String));
			tblMy.Columns.Add("子项编号", theDataSet.Tables["成本主表"].Columns["物料编号"].DataType);
			tblMy.Columns.Add("构成数量",theDataSet.Tables["结构文件"].Columns["构成数量"].DataType);
			tblMy.Columns.Add("产品配制",theDataSet.Tables["结构文件"].Columns["产品配制"].DataType);
			tblMy.Columns.Add("物料名称",theDataSet.Tables["成本主表"].Columns["物料名称"].DataType);
			tblMy.Columns.Add("单件工时",typeof(System.Decimal));
			tblMy.Columns.Add("物料序号",theDataSet.Tables["成本主表"].Columns["物料序号"].DataType);
			tblMy.Columns.Add("物料规格",theDataSet.Tables["成本主表"].Columns["物料规格"].DataType);
			tblMy.Columns.Add("当前材料增值",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType);
			tblMy.Columns.Add("当前人工增值",theDataSet.Tables["成本主表"].Columns["当前人工增值"].DataType);
			tblMy.Columns.Add("当前制造增值",theDataSet.Tables["成本主表"].Columns["当前制造增值"].DataType);
			tblMy.Columns.Add("当前增值合计",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType,"IsNull(当前材料增值,0) + IsNull(当前人工增值,0) + IsNull(当前制造增值,0)");
			tblMy.Columns.Add("计划材料增值",theDataSet.Tables["成本主表"].Columns["计划材料增值"].DataType);
			tblMy.Columns.Add("计划人工增值",theDataSet.Tables["成本主表"].Columns["计划人工增值"].DataType);
			tblMy.Columns.Add("计划制造增值",theDataSet.Tables["成本主表"].Columns["计划制造增值"].DataType);
			tblMy.Columns.Add("计划增值合计",theDataSet.Tables["成本主表"].Columns["当前材料增值"].DataType,"IsNull(计划材料增值,0) + IsNull(计划人工增值,0) + IsNull(计划制造增值,0)");
			tblMy.Columns.Add("当前材料累计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType);
			tblMy.Columns.Add("当前人工累计",theDataSet.Tables["成本主表"].Columns["当前人工累计"].DataType);
			tblMy.Columns.Add("当前制造累计",theDataSet.Tables["成本主表"].Columns["当前制造累计"].DataType);
			tblMy.Columns.Add("当前累计合计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType,"IsNull(当前材料累计,0) + IsNull(当前人工累计,0) + IsNull(当前制造累计,0)");
			tblMy.Columns.Add("计划材料累计",theDataSet.Tables["成本主表"].Columns["计划材料累计"].DataType);
			tblMy.Columns.Add("计划人工累计",theDataSet.Tables["成本主表"].Columns["计划人工累计"].DataType);
			tblMy.Columns.Add("计划制造累计",theDataSet.Tables["成本主表"].Columns["计划制造累计"].DataType);
			tblMy.Columns.Add("计划累计合计",theDataSet.Tables["成本主表"].Columns["当前材料累计"].DataType,"IsNull(计划材料累计,0) + IsNull(计划人工累计,0) + IsNull(计划制造累计,0)");
			
			foreach(DataRow drCost in theDataSet.Tables["成本主表"].Rows)
			{
				// The same inclusive string range test as ApartCost; a null bound throws here too.
				if ( Convert.ToString(drCost["物料编号"]).Trim().CompareTo(strStart.Trim()) >= 0 && Convert.ToString(drCost["物料编号"]).Trim().CompareTo(strEnd.Trim()) <=0 )
				{
					decimal decCurrentMater		= 0;
					decimal decCurrentLabor		= 0;
					decimal decCurrentManu		= 0;
					decimal decPlanMater		= 0;
					decimal decPlanLabor		= 0;
					decimal decPlanManu			= 0;
					decimal decCurrentMat		= 0;
					decimal decCurrentLab		= 0;
					decimal decCurrentManr		= 0;
					decimal decPlanMat			= 0;
					decimal decPlanLab			= 0;
					decimal decPlanManr			= 0;
					DataRow drNew2 = tblMy.NewRow();
					
					drNew2["层次"] = "0"; 
					// 子项编号 of a cost row equals its 物料编号 through the expression column added in
					// CostMain.
					drNew2["子项编号"] = drCost["子项编号"];
					drNew2["物料名称"] = drCost["物料名称"];
					drNew2["单件工时"] = drCost["单件工时"];
					drNew2["物料序号"] = drCost["物料序号"];
					drNew2["物料规格"] = drCost["物料规格"];
					drNew2["当前材料增值"] = drCost["当前材料增值"];
					drNew2["当前人工增值"] = drCost["当前人工增值"];
					drNew2["当前制造增值"] = drCost["当前制造增值"];
					drNew2["计划材料增值"] = drCost["计划材料增值"];
					drNew2["计划人工增值"] = drCost["计划人工增值"];
					drNew2["计划制造增值"] = drCost["计划制造增值"];
					drNew2["当前材料累计"] = drCost["当前材料累计"];
					drNew2["当前人工累计"] = drCost["当前人工累计"];
					drNew2["当前制造累计"] = drCost["当前制造累计"];
					drNew2["计划材料累计"] = drCost["计划材料累计"];
					drNew2["计划人工累计"] = drCost["计划人工累计"];
					drNew2["计划制造累计"] = drCost["计划制造累计"];

					tblMy.Rows.Add(drNew2);
					foreach(DataRow dr2 in drCost.GetChildRows(theRlsCost))
					{
						// strCondition is always null here, so IsInArray keeps only structure
						// lines whose configuration is empty.
						string strCondition=null;
						if (this.IsInArray(strCondition,Convert.ToString(dr2["产品配制"])))
						{
							DataRow newdr2 = tblMy.NewRow();
							newdr2["层次"] = "&nbsp;1";
							newdr2["子项编号"] = dr2["子项编号"];
							newdr2["构成数量"] = dr2["构成数量"];
							newdr2["产品配制"] = dr2["产品配制"];
							newdr2["物料名称"] = dr2.GetParentRow(thecRlsCost)["物料名称"];
							newdr2["单件工时"] = dr2.GetParentRow(thecRlsCost)["单件工时"];
							newdr2["物料序号"] = dr2.GetParentRow(thecRlsCost)["物料序号"];
							newdr2["物料规格"] = dr2.GetParentRow(thecRlsCost)["物料规格"];
							// Each cost field is the component's value with null as 0, times the
							// quantity; for example, material 5 with quantity 3 gives 15.
							newdr2["当前材料增值"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["当前材料增值"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["当前人工增值"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["当前人工增值"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["当前制造增值"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["当前制造增值"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["计划材料增值"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["计划材料增值"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["计划人工增值"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["计划人工增值"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["计划制造增值"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["计划制造增值"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["当前材料累计"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["当前材料累计"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["当前人工累计"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["当前人工累计"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["当前制造累计"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["当前制造累计"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["计划材料累计"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["计划材料累计"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["计划人工累计"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["计划人工累计"]) * Convert.ToDecimal(dr2["构成数量"]);
							newdr2["计划制造累计"] = DecimalOrZero(dr2.GetParentRow(thecRlsCost)["计划制造累计"]) * Convert.ToDecimal(dr2["构成数量"]);

							// Twelve running sums collect the scaled component values for the
							// total row; they are reset for each material in range.
							decCurrentMater = decCurrentMater + Convert.ToDecimal(newdr2["当前材料增值"]);
							decCurrentLabor = decCurrentLabor + Convert.ToDecimal(newdr2["当前人工增值"]);
							decCurrentManu 		= decCurrentManu + Convert.ToDecimal(newdr2["当前制造增值"]);
							decPlanMater 	= decPlanMater + Convert.ToDecimal(newdr2["计划材料增值"]);
							decPlanLabor 	= decPlanLabor + Convert.ToDecimal(newdr2["计划人工增值"]);
							decPlanManu  	= decPlanManu + Convert.ToDecimal(newdr2["计划制造增值"]);
							decCurrentMat 	= decCurrentMat + Convert.ToDecimal(newdr2["当前材料累计"]);
							decCurrentLab	= decCurrentLab + Convert.ToDecimal(newdr2["当前人工累计"]);
							decCurrentManr= decCurrentManr + Convert.ToDecimal(newdr2["当前制造累计"]);
							decPlanMat		= decPlanMat + Convert.ToDecimal(newdr2["计划材料累计"]);
							decPlanLab		= decPlanLab + Convert.ToDecimal(newdr2["计划人工累计"]);
							decPlanManr		= decPlanManr + Convert.ToDecimal(newdr2["计划制造累计"]);
							
							tblMy.Rows.Add(newdr2);
						}
					}

					DataRow dr1 = tblMy.NewRow();
					dr1["层次"] = null;
					// The total row reuses the material's name and details but replaces every cost
					// field with the component sums, so a material with no qualifying components
					// gets zeros.
					dr1["子项编号"] =  "合计：" + Convert.ToString(drCost["子项编号"]).Trim();
					dr1["构成数量"] = System.DBNull.Value;
					dr1["物料名称"] = drCost["物料名称"];
					dr1["单件工时"] = drCost["单件工时"];
					dr1["物料序号"] = drCost["物料序号"];
					dr1["物料规格"] = drCost["物料规格"];
					dr1["当前材料增值"] = decCurrentMater;
					dr1["当前人工增值"] = decCurrentLabor;
					dr1["当前制造增值"] = decCurrentManu;
					dr1["计划材料增值"] = decPlanMater;
					dr1["计划人工增值"] = decPlanLabor;
					dr1["计划制造增值"] = decPlanManu;
					dr1["当前材料累计"] = decCurrentMat;
					dr1["当前人工累计"] = decCurrentLab;
					dr1["当前制造累计"] = decCurrentManr;
					dr1["计划材料累计"] = decPlanMat;
					dr1["计划人工累计"] = decPlanLab;
					dr1["计划制造累计"] = decPlanManr;
						
					tblMy.Rows.Add(dr1);

				}
				else if (Convert.ToString(drCost["物料编号"]).Trim().CompareTo(strEnd) == 1 )
				{
					break;
				}
			}
			theDataSet.Tables.Add(tblMy);
		}



		/// <summary>
		/// A null cost value counts as 0.
		/// </summary>
		private decimal DecimalOrZero(object value)
		{
			return Convert.IsDBNull(value) ? 0 : Convert.ToDecimal(value);
		}

		/// <summary>
		/// Escapes user text for a DataView LIKE pattern by wrapping special characters in
		/// brackets and doubling single quotes.
		/// </summary>
		protected string FormatSpecialString(string SpecialString)
		{
			// The characters are replaced in this order: "[" is wrapped before the others, because
			// every later replacement inserts brackets of its own that must not be wrapped again.
			System.Text.StringBuilder strb=new System.Text.StringBuilder();
			//1、输入值中的通配符 * 必须改为 [*] 
			//2、输入值中的通配符 % 必须改为 [%] 
			//3、输入值中的通配符 ? 必须改为 [?]
			strb.Append(SpecialString);

			strb.Replace("]","?"); //首先，将数据中出现的替换符转义

			strb.Replace("[","[[]");
			strb.Replace("~","[~]");
			strb.Replace("(","[(]");
			strb.Replace(")","[)]");
			strb.Replace("#","[#]");
			strb.Replace("\\","[\\]");
			strb.Replace("/","[/]");
			strb.Replace("=","[=]");
			strb.Replace(">","[>]");
			strb.Replace("<","[<]");
			strb.Replace("+","[+]");
			strb.Replace("-","[-]");
			strb.Replace("*","[*]");
			strb.Replace("%","[%]");
			strb.Replace("&","[&]");
			strb.Replace("|","[|]");
			strb.Replace("^","[^]");

			// Single quotes are doubled so the text stays inside the quoted LIKE literal built by
			// the search methods.
			strb.Replace("'","''");
			strb.Replace("\"","[\"]");

			strb.Replace("\\n","[\\n]");
			strb.Replace("\\t","[\\t]");
			strb.Replace("\\r","[\\r]");
			
			
			return strb.ToString();
		}
		/// <summary>
		/// Runs on every request: it loads the base tables, then dispatches on Session["Event"] and
		/// Session["SetDesign"], where "单级" means the single-level view and "多级" the multi-level
		/// one.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // The selection handler is attached on each request, since handlers do not survive
            // between requests.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
						
			// The connection must be set up before CostMain and Struction fill their tables.
			PrepareSqlOperation();
			CostMain();
			Struction();
						
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						if (Session["SetDesign"]!=null)
						{
							switch(Session["SetDesign"].ToString())
							{
								case "单级":
									ShowAllSignLevel();
									break;
								case "多级":
                                    // Only this path catches the missing-component
                                    // NullReferenceException and turns it into an alert; the other
                                    // view paths let it propagate.
                                    try
                                    {
									ShowAllMultiLevel();
                                    }
                                    catch(NullReferenceException exp)
                                    {
                                        JSUtil.Alert(this, exp.Message);
                                    }
									break;
							}
						}

						// The event is cleared after ShowAll, Search and Filter, so a later
						// request without a new event shows only the grid.
						Session["Event"]=null;
						break;
					case "Search":	
						if (Session["SetDesign"]!=null)
						{
							switch(Session["SetDesign"].ToString())
							{
								case "单级":
									SearchSignLevel();
									break;
								case "多级":
									SearchMultiLevel();
									break;
							}
						}
						Session["Event"]=null;
						break;
					case "Filter":
						if (Session["SetDesign"]!=null)
						{
							switch(Session["SetDesign"].ToString())
							{
								case "单级":
									FilterSignLevel();
									break;
								case "多级":
									FilterMultiLevel();
									break;
							}
						}
						Session["Event"]=null;
						break;
					// Output and Print leave Session["Event"] as it is.
					case "Output":
						this.Output();
						break;
					case "Print":
						this.Print(DataGridPro1.theDataGrid);
						break;
				}
				
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Load and Init handlers before base.OnInit raises Init,
		/// so reducecost_mainnew_Init runs in this same request.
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
			this.Init +=new EventHandler(reducecost_mainnew_Init);
		}
		#endregion 

		/// <summary>
		/// The command, connection, adapter and DataSet are created for each page instance, so the
		/// tables and relations built here last for one request only.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand	= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand	= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand	= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand	= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection	= new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter= new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// The shared DataSet holds 成本主表, 单件工时, 结构文件, their relations and the temporary view table.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		/// <summary>
		/// Points every command at one connection built from the BrametraSqlConnectionString app
		/// setting and attaches the commands to the adapter.
		/// </summary>
		private void PrepareSqlOperation()
				{
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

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
        /// When the first selected row is row 0, this opens the BOM dialog if Session holds a
        /// SeriesTable with rows, and otherwise shows an alert.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            int iFirstSelectedIndex = -1;

            // Nothing happens when no row is selected.
            if (DataGridPro1.SelectedItemCount == 0) return;

            if ((iFirstSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex()) == 0)
            {
               
                if (Session["SeriesTable"]!=null)
                {
                    if (((DataTable)Session["SeriesTable"]).Rows.Count >= 1 )
                    {

                        JSUtil.OpenDialog(this, "reducecost_BOM_dialog.aspx", 560,480);
                        
                    }
                    else
                    {
                        JSUtil.Alert(this, "没有BOM产品！先生");
                    }
                }
                else
                {
                    JSUtil.Alert(this,"没有BOM产品！先生");
                }
            }
        }

        /// <summary>
        /// On the first load it resets the range and grid-setting Session keys and stores the
        /// default column list. On every request it adds bound columns for the cost views chosen in
        /// Session.
        /// </summary>
        private void reducecost_mainnew_Init(object sender, EventArgs e)
        {
           
            if (!IsPostBack)
            {
                Session.Remove("StartMaterID");
                Session.Remove("EndMaterID");
                Session.Remove("ReduceLevel"); 
                
            }
           
         
            if (!IsPostBack)
            {
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("RecordStart");
                Session.Remove("RecordEnd");
                Session.Remove("NoOrderFields");
                // Every name here must match a column of both 分解结构 and 单级成本, since the bound
                // columns read these fields from either table.
                string[] arr ={"层次","子项编号","构成数量","产品配制","物料名称","单件工时","物料规格",
								 "物料序号","当前材料增值","当前人工增值","当前制造增值","当前增值合计",
								 "计划材料增值","计划人工增值","计划制造增值","计划增值合计",
								 "当前材料累计","当前人工累计","当前制造累计","当前累计合计",
								 "计划材料累计","计划人工累计","计划制造累计","计划累计合计"};
                Session.Add("AllFields", arr);
                Session.Add("ShowFields", arr);
                // The key field is 子项编号, the second entry of the list.
                Session.Add("KeyField", arr[1]);
                Session.Add("NoOrderFields", "");

                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;//使用全部页面布局
            }

            // Single selection keeps DataGridPro1_OnSelectionChanged working with one row at a
            // time.
            this.DataGridPro1.bAllowMultiSelection = false;

            string[] fields = (string[])Session["ShowFields"];
            BoundColumn objBoundColumn;

            for (int i = 0; i <= fields.GetUpperBound(0); i++)
            {
                objBoundColumn = new BoundColumn();
                
                // With only the current cost chosen, columns starting with "计划" are left out.
                if ((Session["NowCost"] != null) && (Session["PlanCost"] == null) && Session["NowCost"].ToString().Trim() == "当前成本")
                {
                    if (!fields[i].StartsWith("计划"))    //不带有该前缀
                    {
                        objBoundColumn.HeaderText = fields[i];
                        objBoundColumn.DataField = fields[i];
                        
                        this.DataGridPro1.theDataGrid.Columns.Add(objBoundColumn);
                    }
                }
               
                // With only the planned cost chosen, columns starting with "当前" are left out.
                if ((Session["NowCost"] == null) && (Session["PlanCost"] != null) && Session["PlanCost"].ToString().Trim() == "计划成本")
                {
                    if (!fields[i].StartsWith("当前"))
                    {
                        objBoundColumn.HeaderText = fields[i];
                        objBoundColumn.DataField = fields[i];
                        
                        this.DataGridPro1.theDataGrid.Columns.Add(objBoundColumn);
                    }
                }
                // With both chosen, every field is shown; if neither is set, the loop adds no
                // columns at all.
                if ((Session["NowCost"] != null) && (Session["PlanCost"] != null) && Session["PlanCost"].ToString().Trim() == "计划成本" && Session["NowCost"].ToString().Trim() == "当前成本")
                {
                    
                    objBoundColumn.HeaderText = fields[i];
                    objBoundColumn.DataField = fields[i];
                    this.DataGridPro1.theDataGrid.Columns.Add(objBoundColumn);
                }
                
            }

        }
	}
}
