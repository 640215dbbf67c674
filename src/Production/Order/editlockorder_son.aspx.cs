/*
 * Lets a user view and edit the child-material rows of one production-order line whose parent part
 * is held in 生产控制_锁定母件. Page_Load dispatches on what each request carries: order keys handed over
 * in Session, query-string round trips from grid inputs (DB=yes on double-click, BU=yes on blur),
 * values returned by picker dialogs through Session, or a toolbar action in Session["Event"].
 * ShowData reads the header fields and the child rows from the database, and the grid's contents
 * are then kept in ViewState["DT"] as the working copy; every cell edit updates both the grid HTML
 * and that table. In edit mode, cells are replaced by raw INPUT tags whose names carry a column
 * prefix and a row index, and those names are how later requests find the cell to change.
 * Save_Orderplan validates ViewState["DT"], writes each row to 生产控制_锁定子件 and 计划管理_供需展开, and then
 * reloads everything from the database.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
//***********************添加新的引用*******************
using System.Configuration;
using System.Data.SqlClient;
namespace brametra.Production.Order
{
	/// <summary>
	///		editlockorder_son 的摘要说明。
	/// </summary>
	public class editlockorder_son : System.Web.UI.Page
	{
		/// <summary>
		/// Static labels of the header area; the code never reads or writes them.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// The header text boxes are filled only by ShowData. txtno and txtseq later act as the
		/// order keys for every save and delete, and txtqty is the multiplier in the quantity
		/// arithmetic of ONBlur.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtcus;
		protected System.Web.UI.WebControls.TextBox txtmotherseq;
		protected System.Web.UI.WebControls.TextBox txtseq;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.TextBox txtmotherno;
		protected System.Web.UI.WebControls.TextBox txtno;
		protected System.Web.UI.WebControls.Label Label6;
		//把data base的connection改成从“站点下的web.config”文件的结点“<appSettings>”读取
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Custom grid whose theDataGrid columns are built in editlockorder_son_Init. Its item
		/// index i always lines up with row i of ViewState["DT"], and the cell-editing code depends
		/// on that alignment.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Binds an open reader to the grid, formats the two date columns as short dates, and then
		/// saves a DataTable built from the grid into ViewState["DT"]. The caller owns the reader
		/// and closes it after this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			this.DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();
			int a,b;

			//Render日期
			for(a = 0; a<this.DataGridPro1.theDataGrid.Items.Count;a++)
			{
				// Indexes 8 and 9 are 需求日期 and 审核日期 in the column order set up in
				// editlockorder_son_Init.
				for(b=0;b<this.DataGridPro1.theDataGrid.Columns.Count;b++)
				{
					// Only the date columns are reformatted; all other cells keep the text the
					// binding produced.
					if(b==8||b==9)//日期
					{
						// An empty database value renders as "&nbsp;", so both blank forms are
						// skipped. Any other text goes to DateTime.Parse, which throws if the text
						// is not a date.
						if((this.DataGridPro1.theDataGrid.Items[a]).Cells[b].Text.Trim() != "" && (this.DataGridPro1.theDataGrid.Items[a]).Cells[b].Text.Trim() != "&nbsp;")
							(this.DataGridPro1.theDataGrid.Items[a]).Cells[b].Text = DateTime.Parse((this.DataGridPro1.theDataGrid.Items[a]).Cells[b].Text.Trim()).ToShortDateString();
					}
				}
			}
			// GenSourceTable turns the grid into the DataTable that every later edit, validation
			// and save works on.
			DataTable dt = this.DataGridPro1.GenSourceTable();
			// StateBag.Add overwrites an existing key, so reloading replaces the previous working
			// table.
			this.ViewState.Add("DT",dt);
		}


		/// <summary>
		/// strData holds the order number, the order line and the parent material number, as stored
		/// in ViewState["KeyWord"]. Both queries run on one open connection, one after the other.
		/// </summary>
		private void ShowData(string[] strData)
		{
			// Receives the sales order number and sales order line of the parent row; the insert
			// branch of Save_Orderplan needs both.
			string[] arr_temp = new string[2];

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();

			//for掉单
			cmd.CommandText = "select SD.生产订单号,SD.行号,SD.物料编号,SD.生产数量,DA.物料名称,JG.父项系数,SD.销售订单号,SD.销售订单行号 from 生产控制_锁定母件 SD,物料档案_基本档案 DA,产品结构_结构文件 JG "+
				"where ((SD.生产订单号=@no and SD.行号=@seq and SD.物料编号=@stuffno) and (DA.物料编号=SD.物料编号 and JG.父项编号=SD.物料编号))" ;
			// The three keys fill the @no, @seq and @stuffno placeholders; the second query on
			// this command reuses @no and @seq.
			cmd.Parameters.Add(new SqlParameter("@no",strData[0]));
			cmd.Parameters.Add(new SqlParameter("@seq",strData[1]));
			cmd.Parameters.Add(new SqlParameter("@stuffno",strData[2]));
			SqlDataReader dreader;
			dreader = cmd.ExecuteReader();
			// Only the first matching row is read; any further rows from the three-table join are
			// ignored.
			if(dreader.Read())
			{
				// Field mapping: column 0 goes to txtno, 1 to txtseq, 2 to txtmotherno, 4 (物料名称)
				// to txtmotherseq, 3 (生产数量) to txtqty and 5 (父项系数) to txtcus.
				this.txtno.Text = dreader[0].ToString();
				this.txtseq.Text = dreader[1].ToString();
				this.txtmotherno.Text = dreader[2].ToString();
				this.txtmotherseq.Text = dreader[4].ToString();
				this.txtqty.Text = dreader[3].ToString();
				this.txtcus.Text = dreader[5].ToString();

				// Stored only when the parent row is found. If it is missing, ViewState["ArrSale"]
				// stays unset and the text boxes keep whatever they held before.
				arr_temp[0] = dreader[6].ToString().Trim();
				arr_temp[1] = dreader[7].ToString().Trim();
				this.ViewState.Add("ArrSale",arr_temp);
			}
			// The reader must be closed before the connection can run the next command, because a
			// SqlConnection allows only one open reader by default.
			dreader.Close();

			// cmd_Out ends up as the same object as cmd, so the @no and @seq parameters added
			// above carry over to the grid query, and @stuffno stays bound but is not referenced.
			SqlCommand cmd_Out = new SqlCommand();
			cmd_Out = cmd;

			//Select for 数据网格
			cmd_Out.CommandText = "select zj.物料编号,jb.物料名称,sl.物料单位,zj.基本用量,zj.子件损耗率,zj.使用数量,zj.预入仓库,zj.应领数量,zj.需求日期,zj.审核日期 from 生产控制_锁定子件 zj,物料档案_基本档案 jb,物料档案_数量档案 sl "+
				"where ((zj.物料编号=jb.物料编号 and sl.物料编号=zj.物料编号) and (zj.生产订单号=@no and zj.生产订单行号=@seq))";
			// The select list gives exactly ten columns, in the same order as the grid columns
			// defined in editlockorder_son_Init. Every numeric cell index in this class assumes
			// that order.
			SqlDataReader dreader_out;
			dreader_out = cmd_Out.ExecuteReader();
			// Overwrites ViewState["DT"] with fresh database values, which drops any unsaved
			// edits.
			this.ShowDataGrid(dreader_out);
			dreader_out.Close();

			// Closed only on the success path; an exception in either query leaves the connection
			// open until the page is disposed.
			sqlConnection1.Close();
		}


		/// <summary>
		/// Runs in two passes. The first pass checks ViewState["DT"] and stops at the first problem
		/// with an alert. The second pass writes each non-blank row as an update or an insert into
		/// two tables. Nothing is written unless the whole table passes validation.
		/// </summary>
		private void Save_Orderplan()
		{
			// The loops are bounded by the grid's item count but index rows of ViewState["DT"], so
			// the two counts are assumed to be equal.
			int i,j;
			//Check 时数据表是否不为空
			for(i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// A row with both material number (column 0) and warehouse (column 6) empty is
				// treated as blank, for example a row added by AddRow and never filled, and both
				// passes skip it.
				if( ((string)((DataTable)this.ViewState["DT"]).Rows[i][0].ToString().Trim() != "") ||
					((string)((DataTable)this.ViewState["DT"]).Rows[i][6].ToString().Trim() != "")  )
				{
					// A row with only one of the two keys filled stops the save; the message uses
					// i+1, so the third row is reported as 第 3 行.
					if( ((string)((DataTable)this.ViewState["DT"]).Rows[i][0].ToString().Trim() == "") ||
						((string)((DataTable)this.ViewState["DT"]).Rows[i][6].ToString().Trim() == "")  )
					{
						// Alerts and returns before any database work, so no rows are written.
						JSUtil.Alert(this,string.Format("在第 {0} 行，物料编号或领料仓库不可为空！",i+1));
						return;
					}
					//Check 时有无物料编号和仓库重复的情况
					for(j=i+1;j<this.DataGridPro1.theDataGrid.Items.Count;j++)
					{
						// Duplicates are judged on the trimmed pair of material number and
						// warehouse; the same material with different warehouses is allowed.
						if( ((string)((DataTable)this.ViewState["DT"]).Rows[i][0].ToString().Trim()) == ((string)((DataTable)this.ViewState["DT"]).Rows[j][0].ToString().Trim()) &&
							((string)((DataTable)this.ViewState["DT"]).Rows[i][6].ToString().Trim()) == ((string)((DataTable)this.ViewState["DT"]).Rows[j][6].ToString().Trim())  )
						{
							JSUtil.Alert(this,string.Format("在第 {0} 行和第 {1} 行，物料编号及其领料仓库重复！\n请删除或修改其一。",i+1,j+1));
							return;
						}
					}
				}
			}//Check 时数据表是否不为空 over


			// One command object and one connection serve every row. Each statement commits on its
			// own, so an error partway through leaves the earlier rows already written.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();

			SqlDataReader dreader;

			for(i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{						
				// Applies the same blank-row test as the validation pass, so skipped rows are
				// exactly the fully blank ones.
				if( ((string)((DataTable)this.ViewState["DT"]).Rows[i][0].ToString().Trim() != "") ||
					((string)((DataTable)this.ViewState["DT"]).Rows[i][6].ToString().Trim() != "")  )
				{
				
					//检查此子件是否已存在数据表
					bool bfind_data = false;
					// Clearing parameters on each row means the optional parameters (@basecount,
					// @alcount and so on) are added at most once per row and never carry over from
					// the previous row.
					cmd.Parameters.Clear();
					// The four key parameters match the composite key of 生产控制_锁定子件: material,
					// warehouse, order number and order line.
					cmd.Parameters.Add(new SqlParameter("@stuffno",((string)((DataTable)this.ViewState["DT"]).Rows[i][0].ToString().Trim())));
					cmd.Parameters.Add(new SqlParameter("@store",((string)((DataTable)this.ViewState["DT"]).Rows[i][6].ToString().Trim())));
					cmd.Parameters.Add(new SqlParameter("@no",this.txtno.Text.Trim()));
					cmd.Parameters.Add(new SqlParameter("@seq",this.txtseq.Text.Trim()));
					// An existence check on the full key decides between update and insert.
					cmd.CommandText = "select 物料编号,预入仓库 from 生产控制_锁定子件 where (物料编号=@stuffno and "+
						"预入仓库=@store and 生产订单号=@no and 生产订单行号=@seq)";
					dreader = cmd.ExecuteReader();
					if(dreader.Read())
					{
						bfind_data = true;
					}
					else
					{
						bfind_data = false;
					}
					dreader.Close();

					// An update rewrites every editable column of the existing row; the key
					// columns are set to their own values.
					if(bfind_data)	//解锁表已存在此记录
					{
						// Each optional column is written either as a parameter or as DEFAULT. For
						// example, a row with only 基本用量 filled as 2 produces
						// 基本用量=@basecount,子件损耗率=DEFAULT,... with @basecount set to "2".
						cmd.CommandText = "update 生产控制_锁定子件 set 物料编号=@stuffno,预入仓库=@store,";


						// Values are passed as trimmed strings, and SQL Server converts them to
						// the column types; a value it cannot convert makes ExecuteNonQuery throw
						// into the catch below.
						if(((DataTable)this.ViewState["DT"]).Rows[i][3].ToString().Trim() != "")
						{
							cmd.CommandText += "基本用量=@basecount,";
							cmd.Parameters.Add(new SqlParameter("@basecount",((DataTable)this.ViewState["DT"]).Rows[i][3].ToString().Trim()));
						}
						else
							cmd.CommandText += "基本用量=DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][4].ToString().Trim() != "")
						{
							cmd.CommandText += "子件损耗率=@cuscount,";
							cmd.Parameters.Add(new SqlParameter("@cuscount",((DataTable)this.ViewState["DT"]).Rows[i][4].ToString().Trim()));
						}
						else
							cmd.CommandText += "子件损耗率=DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][5].ToString().Trim() != "")
						{
							cmd.CommandText += "使用数量=@usecount,";
							cmd.Parameters.Add(new SqlParameter("@usecount",((DataTable)this.ViewState["DT"]).Rows[i][5].ToString().Trim()));
						}
						else
							cmd.CommandText += "使用数量=DEFAULT,";
						// The emptiness tests for columns 7, 8 and 9 here must stay in step with
						// the tests in the 计划管理_供需展开 update below, because that statement reuses
						// @alcount, @xqdate and @shdate only when they were added here.
						if(((DataTable)this.ViewState["DT"]).Rows[i][7].ToString().Trim() != "")
						{
							cmd.CommandText += "应领数量=@alcount,";
							cmd.Parameters.Add(new SqlParameter("@alcount",((DataTable)this.ViewState["DT"]).Rows[i][7].ToString().Trim()));
						}
						else
							cmd.CommandText += "应领数量=DEFAULT,";
							
						if(((DataTable)this.ViewState["DT"]).Rows[i][8].ToString().Trim() != "")
						{
							cmd.CommandText += "需求日期=@xqdate,";
							cmd.Parameters.Add(new SqlParameter("@xqdate",((DataTable)this.ViewState["DT"]).Rows[i][8].ToString().Trim()));
						}
						else
							cmd.CommandText += "需求日期=DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][9].ToString().Trim() != "")
						{
							cmd.CommandText += "审核日期=@shdate,";
							cmd.Parameters.Add(new SqlParameter("@shdate",((DataTable)this.ViewState["DT"]).Rows[i][9].ToString().Trim()));
						}
						else
							cmd.CommandText += "审核日期=DEFAULT,";

						// This clause has no trailing comma because it is the last one in the SET
						// list.
						cmd.CommandText += "反冲件='N'";
					
					
						// Appended after the SET list; the WHERE clause uses the same four keys as
						// the existence check.
						cmd.CommandText = cmd.CommandText + " where (物料编号=@stuffno and "+
							"预入仓库=@store and 生产订单号=@no and 生产订单行号=@seq)";
                        
						//执行update
						try
						{
							// On failure the page shows an alert, closes the connection and
							// returns without reloading, so earlier rows in this save stay written
							// while the grid still shows the edited state.
							cmd.ExecuteNonQuery();
						}
						catch(Exception ee)
						{
							JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
							sqlConnection1.Close();
							return;
						}


						//Update 计划处供需展开
						//拼接字符串
						cmd.CommandText = "UPDATE 计划管理_供需展开 SET  ";
						if(((DataTable)this.ViewState["DT"]).Rows[i][7].ToString().Trim() != "")//应领数量
						{
							// Both 令单余量 and 令单原量 take the same 应领数量 value, so the balance is reset
							// to the full quantity.
							cmd.CommandText = cmd.CommandText + "令单余量=@alcount,";
							cmd.CommandText = cmd.CommandText + "令单原量=@alcount,";
						}
						else
						{
							cmd.CommandText += "令单余量=DEFAULT,";
							cmd.CommandText += "令单原量=DEFAULT,";
						}
						if(((DataTable)this.ViewState["DT"]).Rows[i][8].ToString().Trim() != "")//需求日期
						{
							cmd.CommandText = cmd.CommandText + "供需日期=@xqdate,";
						}
						else
						{
							cmd.CommandText += "供需日期=DEFAULT,";
						}
						if(((DataTable)this.ViewState["DT"]).Rows[i][9].ToString().Trim() != "")//审核日期
						{
							// The last SET item has no trailing comma, so the WHERE clause can
							// follow directly.
							cmd.CommandText = cmd.CommandText + "审核日期=@shdate";
						}
						else
						{
							cmd.CommandText += "审核日期=DEFAULT";
						}

						// An update that matches no row is not an error, so a missing 计划管理_供需展开
						// row passes silently.
						cmd.CommandText = cmd.CommandText+" WHERE 预测单号=@no AND 预测行号=@seq AND 物料编号=@stuffno";
						//执行UpDate
						try
						{
							// An error here happens after the 生产控制_锁定子件 update has already
							// committed.
							cmd.ExecuteNonQuery();
						}
						catch(Exception ee)
						{
							JSUtil.Alert(this,"更新（计划管理_供需展开）数据库出错，请重新再试！"+ee.Message);
							sqlConnection1.Close();
							return;
						}
					}
					else	//解锁表无此记录，insert
					{
						// s1 lists the 14 target columns, and s2 must supply exactly one value per
						// column in the same order. Adding or removing a column means editing both
						// strings.
						String s1 = "物料编号,预入仓库,生产订单号,生产订单行号,批次编号,销售订单号,销售订单行号,基本用量,子件损耗率,使用数量,应领数量,需求日期,审核日期,反冲件";
						// The value list starts with the key parameters, and 批次编号 receives the
						// fixed literal.
						String s2 = "@stuffno,@store,";
						s2 = s2 + "@no,@seq,'**********',";
						s2 = s2 + "@saleno,@saleseq,";
						// Reads the sales order data stored by ShowData; if the parent row was
						// never found, ViewState["ArrSale"] is null and indexing it throws.
						cmd.Parameters.Add(new SqlParameter("@saleno",((string[])this.ViewState["ArrSale"])[0]));
						cmd.Parameters.Add(new SqlParameter("@saleseq",((string[])this.ViewState["ArrSale"])[1]));
						// For each optional value, an empty cell inserts DEFAULT and a filled cell
						// adds a parameter, using the same names the update branch uses.
						if(((DataTable)this.ViewState["DT"]).Rows[i][3].ToString().Trim() != "")
						{
							s2 = s2 + "@basecount,";
							cmd.Parameters.Add(new SqlParameter("@basecount",((DataTable)this.ViewState["DT"]).Rows[i][3].ToString().Trim()));
						}
						else
							s2 += "DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][4].ToString().Trim() != "")
						{
							s2 = s2 + "@cuscount,";
							cmd.Parameters.Add(new SqlParameter("@cuscount",((DataTable)this.ViewState["DT"]).Rows[i][4].ToString().Trim()));
						}
						else
							s2 += "DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][5].ToString().Trim() != "")
						{
							s2 = s2 + "@usecount,";
							cmd.Parameters.Add(new SqlParameter("@usecount",((DataTable)this.ViewState["DT"]).Rows[i][5].ToString().Trim()));
						}
						else
							s2 += "DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][7].ToString().Trim() != "")
						{
							s2 = s2 + "@alcount,";
							cmd.Parameters.Add(new SqlParameter("@alcount",((DataTable)this.ViewState["DT"]).Rows[i][7].ToString().Trim()));
						}
						else
							s2 += "DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][8].ToString().Trim() != "")
						{
							s2 = s2 + "@xqdate,";
							cmd.Parameters.Add(new SqlParameter("@xqdate",((DataTable)this.ViewState["DT"]).Rows[i][8].ToString().Trim()));
						}
						else
							s2 += "DEFAULT,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][9].ToString().Trim() != "")
						{
							s2 = s2 + "@shdate,";
							cmd.Parameters.Add(new SqlParameter("@shdate",((DataTable)this.ViewState["DT"]).Rows[i][9].ToString().Trim()));
						}
						else
							s2 += "DEFAULT,";
						// 反冲件 is always inserted as 'N', matching the update branch.
						s2 += "'N'";
						// The parameter names in s2 must exactly match the parameters added above,
						// or SQL Server rejects the statement for an undeclared variable.
						cmd.CommandText = "insert into 生产控制_锁定子件 ("+s1+") values(" + s2+")";
						try
						{
							// A failure returns before the 计划管理_供需展开 insert, so neither table
							// gains a partial pair for this row.
							cmd.ExecuteNonQuery();
						}
						catch(Exception ee)
						{
							JSUtil.Alert(this,"增加数据库出错，请重新再试！"+ee.Message);
							sqlConnection1.Close();
							return;
						}
							

						//开始、执行供需展开的insert
						s1 = "物料编号,供需日期,令单形态,审核单号,审核行号,预测单号,预测行号,MPS件,审核日期,令单原量";
						// Only @stuffno is needed as a new value; every other parameter used below
						// was already added for this row.
						s2 = "@stuffno,";
						if(((DataTable)this.ViewState["DT"]).Rows[i][8].ToString().Trim() != "")//需求日期
						{
							s2 = s2 + "@xqdate,";
						}
						else
						{
							s2 += "DEFAULT,";
						}
						// 令单形态 gets a fixed literal.
						s2 = s2 + "'8',";
						// The sales order pair fills 审核单号 and 审核行号, and the production order keys
						// fill 预测单号 and 预测行号; the update branch locates the row by those same two
						// columns.
						s2 = s2 + "@saleno,@saleseq,";
				
						s2 = s2 + "@no,@seq,";
						// MPS件 is always 'N'.
						s2 +="'N',";
						if(((DataTable)this.ViewState["DT"]).Rows[i][9].ToString().Trim() != "")//审核日期（空可）
						{
							s2 = s2 + "@shdate,";
						}
						else
						{
							s2 += "DEFAULT,";
						}
						if(((DataTable)this.ViewState["DT"]).Rows[i][7].ToString().Trim() != "")//应领数量（不可空）
						{
							// This is the last value, so it has no trailing comma.
							s2 = s2 + "@alcount";
						}
						else
						{
							s2 += "DEFAULT";
						}
						cmd.CommandText = "insert into 计划管理_供需展开 ("+s1+") values ("+s2+")";
						try
						{
							// An error here leaves the 生产控制_锁定子件 row from the insert above already
							// committed.
							cmd.ExecuteNonQuery();
						}
						catch(Exception ee)
						{
							JSUtil.Alert(this,"数据库出错"+ee.Message);	
							sqlConnection1.Close();	
							return;
						}
						//执行供需展开的insert over
					}
				}
			}
			// Reached only when every row was written.
			sqlConnection1.Close();
			
			// Reloads the header and grid from the database using the keys saved on first load, so
			// the grid leaves edit mode and shows stored values.
			ShowData((string[])this.ViewState["KeyWord"]);
		}


		/// <summary>
		/// Registered in Page_Load on every request. It records the first selected row index, which
		/// CutRow later uses as the row to delete.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			// Multiple selection is turned off in Page_Load, so the first selected index is the
			// only one.
			int index = DataGridPro1.GetFirstSelectedItemIndex();

			// Remove before Add keeps a single entry, and CutRow removes it again after use.
			this.ViewState.Remove("SelectedRowIndex");
			this.ViewState.Add("SelectedRowIndex",index);
		}
		//单元格文字放入输入框的value前编码；空单元格的&nbsp;原样保留
		private static string EncodeCellText(string strText)
		{
			// HtmlEncode would turn this into "&amp;nbsp;", which the input would then show as
			// literal text.
			if(strText=="&nbsp;")
			{
				return strText;
			}
			// Encoding keeps quotes and angle brackets in the cell text from ending the value
			// attribute early.
			return HttpUtility.HtmlEncode(strText);
		}

		/// <summary>
		/// The branches are checked in a fixed order and most of them return. Session-provided keys
		/// come first, then the DB and BU query-string round trips, then the three dialog results,
		/// and finally the toolbar action in Session["Event"].
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{			
			//自定义控件中为是否允许多选行？
			this.DataGridPro1.bAllowMultiSelection = false;
			// 为是否选择新行注册事件
			//委托到dataGrid的delegate
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// 如果没有登录,注销!
			string[] arr_temp = new string[2];
			// Any request without a logged-in uid is sent to the login page; Response.End stops
			// the page from running further.
			if(this.Session["uid"] == null || this.Session["uid"].ToString() == "")
			{
				// The path is built from ApplicationPath, so the login page resolves under the
				// site root.
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}
			//From Order Plan Summary Form
			if(Session["DataGridSelection"] != null)
			{
				// The order keys are copied from Session into ViewState so later postbacks still
				// have them. Removing the Session entry means only this request loads from it.
				this.ViewState.Add("KeyWord",Session["DataGridSelection"]);
				// The array layout follows ShowData: order number, order line and parent material
				// number.
				arr_temp = (string[])this.ViewState["KeyWord"];
				Session.Remove("DataGridSelection");
				this.ShowData(arr_temp);
				// Returns with the grid in read-only display; edit mode starts only with the Edit2
				// event.
				return;
			}

			// Request from a client-side double-click. CL is the input name, such as stuffno3, and
			// RW is its row. Both are kept in ViewState so the dialog result on a later request
			// can find the target cell.
			if(Request.QueryString["DB"]=="yes")
			{
				this.ViewState.Add("object_column",Request.QueryString["CL"]);
				// Convert.ToInt32 returns 0 for a missing RW, so the first row becomes the target.
				this.ViewState.Add("row",Convert.ToInt32(Request.QueryString["RW"]));

				// Opens the picker dialog that suits the column; its result comes back later
				// through one of the Session keys checked below.
				DBClick(Request.QueryString["CL"],Request.QueryString["RW"]);

				// The two scripts run in this order, so the form's action ends as ?DB=no and the
				// next postback does not repeat the DB branch.
				JSUtil.ExecuteBlock(this,"window.document.editlockorder_son.action=\"editlockorder_son.aspx?BU=no\";");
				JSUtil.ExecuteBlock(this,"window.document.editlockorder_son.action=\"editlockorder_son.aspx?DB=no\";");
				return;
			}
			// Request from a client-side blur; ONBlur checks or recalculates the edited cell and
			// updates ViewState["DT"].
			if(Request.QueryString["BU"]=="yes")
			{
				this.ViewState.Add("object_column",Request.QueryString["CL"]);
				this.ViewState.Add("row",Convert.ToInt32(Request.QueryString["RW"]));

				ONBlur(Request.QueryString["CL"],Request.QueryString["RW"]);
				// Resets the form action so the next postback does not repeat the blur handling.
				JSUtil.ExecuteBlock(this,"window.document.editlockorder_son.action=\"editlockorder_son.aspx?BU=no\";");
				return;
			}
			//进入
			if(Session["ArrStoreHouse"] != null)
			{
				System.Web.UI.WebControls.TableCell myTableCell ;
				// The target row comes from ViewState["row"], saved by the earlier DB=yes request;
				// the grid items exist because the grid restores them from view state on postback.
				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[6];
				// Element 0 of the warehouse dialog result becomes the input's value and also the
				// DT value. The input keeps the alcloc{row} name so later blur and double-click
				// events find this cell.
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(((string[])Session["ArrStoreHouse"])[0]),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][6] = ((string[])Session["ArrStoreHouse"])[0];
				// Removed so the same dialog result is not applied again on the next postback.
				Session.Remove("ArrStoreHouse");
				return;
			}
			else if(Session["mySelectedData"] != null)
			{
				// object_column is the name of the input that opened the date dialog, so its
				// prefix decides whether 需求日期 (column 8) or 审核日期 (column 9) receives the date.
				if((this.ViewState["object_column"].ToString()).IndexOf("xqdate",0)>=0)
				{
					System.Web.UI.WebControls.TableCell myTableCell ;
					myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[8];
					// The chosen date is written into the value attribute as the dialog supplied
					// it, without HtmlEncode or re-parsing.
					myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"xqdate{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",Session["mySelectedData"].ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][8] = Session["mySelectedData"].ToString();
				}
				if((this.ViewState["object_column"].ToString()).IndexOf("shdate",0)>=0)
				{
					System.Web.UI.WebControls.TableCell myTableCell ;
					myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[9];
					myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"shdate{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",Session["mySelectedData"].ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][9] = Session["mySelectedData"].ToString();
				}
				
				// Dialog results are single-use; removing the key keeps a later request from
				// applying the value again.
				Session.Remove("mySelectedData");
				return;
			}
			else if(Session["stuffclassify"] != null)
			{
				// Result of the material dialog, read as [0] material number, [1] name, [2] unit
				// and [3] the warehouse placed in column 6.
				int i;
				// The duplicate check scans every row of ViewState["DT"] and compares untrimmed
				// strings; on a match nothing is changed.
				for(i=0;i<((DataTable)this.ViewState["DT"]).Rows.Count;i++)
				{
					if(((DataTable)this.ViewState["DT"]).Rows[i][0].ToString()==((string[])Session["stuffclassify"])[0])
					{
						JSUtil.Alert(this,"此单中物料重复！");
						Session.Remove("stuffclassify");
						return;
					}
				}

				System.Web.UI.WebControls.TableCell myTableCell ;
				// Fills columns 0, 1, 2 and 6 of the target row in both the grid and
				// ViewState["DT"]; the name and unit cells are plain text, not inputs.
				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[0];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"stuffno{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(((string[])Session["stuffclassify"])[0]),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[1].Text = ((string[])Session["stuffclassify"])[1];
				((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[2].Text = ((string[])Session["stuffclassify"])[2];

				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][0] = ((string[])Session["stuffclassify"])[0];
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][1] = ((string[])Session["stuffclassify"])[1];
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][2] = ((string[])Session["stuffclassify"])[2];

				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[6];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(((string[])Session["stuffclassify"])[3]),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][6] = ((string[])Session["stuffclassify"])[3];

				// This branch does not return, so a pending Session["Event"] is still handled in
				// the same request.
				Session.Remove("stuffclassify");
			}

			//取event值以判断采取哪种动作
			if(Session["Event"] != null)
			{
				// Session["Event"] holds the toolbar action. Each case removes it so it runs once,
				// and ViewState["Event"] marks whether edit mode has been entered.
				switch(Session["Event"].ToString())
				{
					// Edit2 wraps cells in inputs only when order keys exist, then sets
					// ViewState["Event"], which Addrow2 and Cutrow2 require.
					case "Edit2":
						if( this.ViewState["KeyWord"] != null )
						{
							this.Bound_theTextbox();
							this.ViewState.Add("Event","Edit");
						}
						Session.Remove("Event");
						break;
					case "Save2":
					{
						// With no rows nothing is saved. Otherwise the first material cell must
						// already contain an INPUT tag, which means the grid is in edit mode.
						if(DataGridPro1.theDataGrid.Items.Count > 0)
						{
							if( (DataGridPro1.theDataGrid.Items[0]).Cells[0].Text.Trim().IndexOf("<INPUT",0) >=0 )
							{
								this.Save_Orderplan();
							}
						}

						// Leaving edit mode; Save_Orderplan's reload has already turned the grid
						// back into plain text.
						this.ViewState.Remove("Event");
						Session.Remove("Event");
						break;
					}
					// Quit2 throws away unsaved edits by reloading from the database and leaves
					// edit mode.
					case "Quit2":
						if(this.ViewState["KeyWord"] != null)
						{
							ShowData((string[])this.ViewState["KeyWord"]);
						}
						this.ViewState.Remove("Event");
						Session.Remove("Event");
						break;
					// Adding a row rebinds the grid from DT, which turns every cell back into
					// plain text, so Bound_theTextbox must run again afterwards.
					case "Addrow2":
						if(this.ViewState["Event"] != null)
						{
							this.AddRow();
							this.Bound_theTextbox();
						}
						Session.Remove("Event");
						break;
					// Deleting needs both edit mode and a selected row; without either, the event
					// is simply dropped.
					case "Cutrow2":
						if(this.ViewState["Event"] != null )
						{
							if(this.ViewState["SelectedRowIndex"] != null)
							{
								this.CutRow();
								this.Bound_theTextbox();
							}
						}
						Session.Remove("Event");
						break;
				}
			}
		}

		/// <summary>
		/// InitializeComponent attaches the Load and Init handlers before base.OnInit raises Init,
		/// so editlockorder_son_Init runs inside this same call.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{

			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Raises the Init event, which runs editlockorder_son_Init to build the grid columns.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法，不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editlockorder_son_Init);

		}
		//添加和删除行
		private void AddRow()
		{
			// Appends a row whose fields are all DBNull to the working table; the validation in
			// Save_Orderplan treats such a row as blank and skips it.
			DataTable dt;
			dt = (DataTable)this.ViewState["DT"];
			DataRow ra = dt.NewRow();
			dt.Rows.Add(ra);
			// Rebinds the grid so it gains one item and stays index-aligned with the table.
			this.ShowDataGridPro(dt);

		}
		/// <summary>
		/// Deletes the selected row's record from 生产控制_锁定子件 right away, without waiting for Save,
		/// and then removes the row from ViewState["DT"]. Only this table is touched; the matching
		/// 计划管理_供需展开 row is left as it is.
		/// </summary>
		private void CutRow()
		{
			SqlCommand cmd = new SqlCommand();

			//Delete 解锁子件（物料编号,预入仓库,生产订单号,生产订单行号,基本用量,子件损耗率,使用数量,应领数量,需求日期,审核日期,反冲件）
			cmd.CommandText = "DELETE  FROM 生产控制_锁定子件 WHERE  物料编号=@stuffno AND 预入仓库=@store AND 生产订单号=@no"+
				" AND 生产订单行号=@seq";
			// The key comes from the working table, so a row that was added and never saved
			// matches no record, and the delete affects zero rows.
			cmd.Parameters.Add(new SqlParameter("@stuffno",((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["SelectedRowIndex"]][0].ToString().Trim()));
			cmd.Parameters.Add(new SqlParameter("@store",((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["SelectedRowIndex"]][6].ToString().Trim()));
			// The order keys come from the header text boxes that ShowData filled.
			cmd.Parameters.Add(new SqlParameter("@no",this.txtno.Text.Trim()));
			cmd.Parameters.Add(new SqlParameter("@seq",this.txtseq.Text.Trim()));
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				// On failure both the grid and ViewState["DT"] stay unchanged.
				JSUtil.Alert(this,"删除(生产控制_锁定子件)数据库出错，请重新再试！"+ee.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();


			((DataTable)this.ViewState["DT"]).Rows.RemoveAt((int)this.ViewState["SelectedRowIndex"]);
			this.ShowDataGridPro(((DataTable)this.ViewState["DT"]));
			// Cleared so a second delete needs a new selection.
			this.ViewState.Remove("SelectedRowIndex");
		}

		//重新显示自定义控件:DataGridPro
		private void ShowDataGridPro(DataTable dt)
		{
			this.DataGridPro1.DataSource = dt;
			this.DataGridPro1.DataBind();

			//for掉单(Render)
			for(int a = 0; a<this.DataGridPro1.theDataGrid.Items.Count;a++)
			{
				// Assumes the table has the same ten columns as the grid, since column index b is
				// used on the DataRow.
				for(int b=0;b<this.DataGridPro1.theDataGrid.Columns.Count;b++)
				{
					if(b==8||b==9)//日期
					{
						// Reads ViewState["DT"] rather than dt; both callers pass that same table.
						if(((DataTable)this.ViewState["DT"]).Rows[a][b].ToString().Trim() != "")
							(this.DataGridPro1.theDataGrid.Items[a]).Cells[b].Text = DateTime.Parse(((DataTable)this.ViewState["DT"]).Rows[a][b].ToString().Trim()).ToShortDateString();
					}
				}
			}
		}

		/// <summary>
		/// Chooses a picker dialog by substring of the input name; the dialog returns its value
		/// through Session for a later Page_Load.
		/// </summary>
		private void DBClick(string txtobject,string txtrow)
		{
			// The prefixes stuffno, xqdate, shdate and alcloc do not contain one another, so the
			// order of these checks does not change the result.
			if(txtobject.IndexOf("stuffno") >= 0)
			{
				JSUtil.OpenDialog(this,"selectstuff_dialog.aspx",600,500,"editlockorder_son");
				return;
			}
			if((txtobject.IndexOf("xqdate")>=0) || (txtobject.IndexOf("shdate")>=0))
			{
				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx",300,220,"editlockorder_son");
				return;
			}
			if(txtobject.IndexOf("alcloc") >= 0)
			{
				JSUtil.OpenDialog(this,"choose_storehouse_dialog.aspx",450,350,"editlockorder_son");
				return;
			}
		}
		/// <summary>
		/// Reads the posted value of the input named in ViewState["object_column"] and updates that
		/// cell. For numeric columns it also recalculates the dependent quantities, always in both
		/// the grid HTML and ViewState["DT"].
		/// </summary>
		private void ONBlur(string txtobject,string txtrow)
		{
			if(txtobject.IndexOf("stuffno") >= 0)
			{
				// Material number: checked against the database and the other rows, then the name,
				// unit and default warehouse are filled in.
				Judge_Stuffno(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim());
				return;
			}
			if(txtobject.IndexOf("alcloc") >= 0)
			{
				Judge_StorehouseID(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim());
				return;
			}
			if((txtobject.IndexOf("xqdate")>=0) || (txtobject.IndexOf("shdate")>=0))
			{
				Judge_Date(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim(),txtobject);
				return;
			}
			// 应领数量 has no dependents. A filled value is stored as a float and an empty value as
			// DBNull; text that is not a number makes float.Parse throw.
			if(txtobject.IndexOf("alcount") >= 0)
			{
				if(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim() != "")
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"alcount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,HttpUtility.HtmlEncode(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim())
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = (float.Parse(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim())); 
				}
				else
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"alcount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = System.DBNull.Value;
				}
				return;
			}
			// 使用数量 drives 应领数量 as usecount × txtqty. For example, 2.5 with a quantity of 40 gives
			// 100 in column 7.
			if(txtobject.IndexOf("usecount") >= 0)
			{
				if(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim() != "")
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"usecount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,HttpUtility.HtmlEncode(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim())
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);
					// txtqty comes from ShowData's 生产数量; an empty or non-numeric header makes
					// float.Parse throw here.
					float b = (float.Parse(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim()) * float.Parse(txtqty.Text.Trim()));
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"alcount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,b.ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = (b.ToString()); 
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = (float.Parse(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim()));
				}
				else
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"usecount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"alcount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = System.DBNull.Value;
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = System.DBNull.Value;
				}
				return;
			}
			// Changing 基本用量 recalculates both 使用数量 and 应领数量 when a loss rate exists. 使用数量 = base ×
			// (1 + rate/100) and 应领数量 = that × txtqty. For example, base 2, rate 5 and qty 100
			// give 2.1 and 210.
			if(txtobject.IndexOf("basecount") >= 0)
			{
				if(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim() != "")
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[3].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"basecount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,HttpUtility.HtmlEncode(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim())
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);
					// Without a loss rate, 使用数量 and 应领数量 are cleared rather than computed from the
					// base alone.
					if(((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][4].ToString().Trim() != "")
					{
						// The rate is a percentage, so it is divided by 100 before being added to
						// 1.
						float b = (float.Parse(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim()) * (1 + float.Parse(((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][4].ToString().Trim())/100));
						float c = b * float.Parse(txtqty.Text.Trim());
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"usecount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
							,b.ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"]);
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"alcount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
							,c.ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"]);
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = (b.ToString()); 
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = (c.ToString());
					}
					else
					{
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"usecount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
							,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"alcount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
							,(int)this.ViewState["row"],(int)this.ViewState["row"]);	
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = System.DBNull.Value;
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = System.DBNull.Value;
					}
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][3] = (float.Parse(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim()));
				}
				else
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[3].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"basecount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"usecount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"alcount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);		
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][3] = System.DBNull.Value;
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = System.DBNull.Value;
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = System.DBNull.Value;
				}
				return;
			}
			// Changing 子件损耗率 uses the same formulas, with the base read from the table. For
			// example, rate 10, base 3 and qty 20 give 3.3 and 66.
			if(txtobject.IndexOf("cuscount") >= 0)
			{
				if(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim() != "")
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[4].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"cuscount{1}\" onkeyup=\"KeyUp_Money(this)\" onblur=\"isBlur({2});\">"
						,HttpUtility.HtmlEncode(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim())
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);	
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][4] = (Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim());
					// Without a base value, the two dependent quantities are cleared.
					if(((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][3].ToString().Trim() != "")
					{
						float b = (float.Parse(((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][3].ToString().Trim()) * (1 + float.Parse(Request.Form[this.ViewState["object_column"].ToString()].ToString().Trim())/100));
						float c = b * float.Parse(txtqty.Text.Trim());
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"usecount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
							,b.ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"]);
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"alcount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
							,c.ToString(),(int)this.ViewState["row"],(int)this.ViewState["row"]);	
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = (b.ToString()); 
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = (c.ToString());
					}
					else
					{
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"usecount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
							,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"alcount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
							,(int)this.ViewState["row"],(int)this.ViewState["row"]);	
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = System.DBNull.Value;
						((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = System.DBNull.Value;
					}
				}
				else
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[4].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"cuscount{0}\" onkeyup=\"KeyUp_Money(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"usecount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"alcount{0}\" onkeyup=\"count(this)\" onblur=\"isBlur({1});\">"
						,(int)this.ViewState["row"],(int)this.ViewState["row"]);					
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][4] = System.DBNull.Value;
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][7] = System.DBNull.Value;
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][5] = System.DBNull.Value;
				}
				// Clearing the rate also clears 使用数量 and 应领数量, while 基本用量 is kept.
				return;
			}
		}
		/// <summary>
		/// Checks a typed warehouse code against 仓储库存_仓库编号. Only the text before the first '.' is
		/// looked up, so "A1.xyz" looks up "A1".
		/// </summary>
		private void Judge_StorehouseID(string strhouseID)
		{
			string[] temp_arr_store = strhouseID.Split('.');
			SqlCommand	cmd = new SqlCommand();
			cmd.CommandText = "SELECT 仓库编号,仓库名称  FROM 仓储库存_仓库编号 WHERE\t仓库编号=@houseid" ;
			cmd.Parameters.Add(new SqlParameter("@houseid",temp_arr_store[0].Trim()));
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			// On a match, the stored code replaces what the user typed. If there is no match, the
			// cell and column 6 are cleared and an alert asks the user to pick from the dialog.
			if(dreader.Read())
			{
				System.Web.UI.WebControls.TableCell myTableCell ;
				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[6];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(dreader[0].ToString().Trim()),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][6] = dreader[0].ToString();
			}
			else
			{
				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[6].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"alcloc{0}\" onblur=\"isBlur({1});\" ondblclick=\"dbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][6] = System.DBNull.Value;

				JSUtil.Alert(this,"您输入的仓库编号不存在！请双击选择。");
			}
			// The reader is closed before the connection, the same order used in the other
			// lookups.
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Validates a typed date with DateTime.Parse. An empty string also fails to parse, so
		/// clearing a date goes through the error alert and leaves the column DBNull.
		/// </summary>
		private void Judge_Date(string strDate,string strObject)
		{
			try
			{
				DateTime.Parse(strDate);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				// The failing input's name prefix chooses which column to clear.
				if(strObject.IndexOf("xqdate") >= 0)
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[8].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"xqdate{0}\" onblur=\"isBlur({1});\" ondblclick=\"dbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][8] = System.DBNull.Value;
				}
				if(strObject.IndexOf("shdate") >= 0)
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[9].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"\" name=\"shdate{0}\" onblur=\"isBlur({1});\" ondblclick=\"dbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
					((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][9] = System.DBNull.Value;
				}
				// Returns so the success branches below do not parse the text again.
				return;
			}
			// A valid date is normalised to the short-date form in both the cell and DT, which
			// keeps what is saved in the same form the grid shows.
			if(strObject.IndexOf("xqdate") >= 0)
			{
				System.Web.UI.WebControls.TableCell myTableCell ;
				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[8];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"xqdate{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",DateTime.Parse(strDate).ToShortDateString(),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][8] = DateTime.Parse(strDate).ToShortDateString();
			}
			if(strObject.IndexOf("shdate") >= 0)
			{
				System.Web.UI.WebControls.TableCell myTableCell ;
				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[9];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"shdate{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",DateTime.Parse(strDate).ToShortDateString(),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][9] = DateTime.Parse(strDate).ToShortDateString();
			}
			return;
		}
		/// <summary>
		/// Checks a typed material number. First it rejects a number already present in any row of
		/// the working table, then it looks the number up in the material master with the filters
		/// below.
		/// </summary>
		private void Judge_Stuffno(string strno)
		{
			int j;
			// The comparison uses the stored strings without trimming, against an argument that
			// was already trimmed.
			for(j=0;j<((DataTable)this.ViewState["DT"]).Rows.Count;j++)
			{
				if(((DataTable)this.ViewState["DT"]).Rows[j][0].ToString()==strno)
				{
					JSUtil.Alert(this,"此单中物料重复！");
					return;
				}
			}


			SqlCommand	cmd = new SqlCommand();
			// The material must exist in all three tables joined here and must pass the 库存, 购制 and
			// 使用状态 filters; otherwise it counts as not found.
			cmd.CommandText = "SELECT 物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_数量档案.库存单位,物料档案_基本档案.缺省仓库  FROM 物料档案_基本档案,物料档案_控制档案,物料档案_数量档案 WHERE "+
				" 物料档案_基本档案.物料编号=@stuffno and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号 and 物料档案_数量档案.物料编号=物料档案_基本档案.物料编号) and "+
				" 物料档案_基本档案.库存='S' and "+
				" 物料档案_基本档案.购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4" ;//脱机
			cmd.Parameters.Add(new SqlParameter("@stuffno",strno));
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			// On a match, the name, unit and default warehouse (reader column 3) fill columns 1, 2
			// and 6, which overwrites any warehouse already chosen for this row.
			if(dreader.Read())
			{
				System.Web.UI.WebControls.TableCell myTableCell ;
				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[0];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"stuffno{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(dreader[0].ToString().Trim()),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[1].Text = dreader[1].ToString().Trim();
				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[2].Text = dreader[2].ToString().Trim();

				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][0] = dreader[0].ToString().Trim();
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][1] = dreader[1].ToString().Trim();
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][2] = dreader[2].ToString().Trim();

				myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[6];
				myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(dreader[3].ToString().Trim()),(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][6] = dreader[3].ToString().Trim();
			}
			else
			{
				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[0].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"stuffno{0}\" onblur=\"isBlur({1});\" ondblclick=\"dbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[1].Text = "";
				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[2].Text = "";

				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][0] = System.DBNull.Value;
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][1] = System.DBNull.Value;
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][2] = System.DBNull.Value;

				((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[(int)this.ViewState["row"]]).Cells[6].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"alcloc{0}\" onblur=\"isBlur({1});\" ondblclick=\"dbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["row"],(int)this.ViewState["row"],(int)this.ViewState["row"]);
				((DataTable)this.ViewState["DT"]).Rows[(int)this.ViewState["row"]][6] = System.DBNull.Value;

				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
			}
			// Closed before the method returns; the early return above happens before the
			// connection is opened.
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Puts the grid into edit mode by wrapping the editable columns of every row in INPUT
		/// tags. Each input is named with a column prefix and the row index, and those names come
		/// back as CL for DBClick and ONBlur to match. Columns 1 and 2 stay plain text.
		/// </summary>
		private void Bound_theTextbox()
		{
			int i;

			// A cell that already contains "<INPUT" is left alone, so calling this again after a
			// dialog or blur update does not nest tags.
			for(i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//bound Stuffno
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					TableCell myTableCell;
					myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0];
					// The material and warehouse values go through EncodeCellText; the numeric and
					// date columns put the cell text into the value attribute as it is.
					myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"stuffno{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",EncodeCellText(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim()),i,i,i);
				}
				//bound 标准单耗
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"basecount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text.Trim()
						,i,i);
				}
				//bound 标准损耗
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"cuscount{1}\" onkeyup=\"KeyUp_Money(this)\" onblur=\"isBlur({2});\">"
						,((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text.Trim()
						,i,i);
					
				}
				//bound 生产用量
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"usecount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Text.Trim()
						,i,i);					
				}
				//bound Storehouseno
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					TableCell myTableCell;
					myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6];
					// The warehouse input uses the alcloc prefix, which DBClick and ONBlur map to
					// column 6.
					myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",EncodeCellText(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Text.Trim()),i,i,i);
				}
				//bound App count
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[7].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[7].Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"alcount{1}\" onkeyup=\"count(this)\" onblur=\"isBlur({2});\">"
						,((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[7].Text.Trim()
						,i,i);					
				}
				//bound Demand date
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					TableCell myTableCell;
					myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8];
					// Date inputs have both blur and double-click handlers, so a date can be typed
					// and checked by Judge_Date, or picked from the date dialog.
					myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"xqdate{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Text.Trim(),i,i,i);
				}
				//bound Check date
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[9].Text.Trim().IndexOf("<INPUT",0) < 0)
				{
					TableCell myTableCell;
					myTableCell = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[9];
					myTableCell.Text = String.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"shdate{1}\" onblur=\"isBlur({2});\" ondblclick=\"dbClick({3});\" title=\"双击选择。\">",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[9].Text.Trim(),i,i,i);
				}
			}
		}

		/// <summary>
		/// Runs on every request. It rebuilds the ten bound columns because columns added in code
		/// are not kept across postbacks, and the grid needs them before its items can be restored.
		/// Layout settings and Session clean-up happen only on the first request.
		/// </summary>
		private void editlockorder_son_Init(object sender, System.EventArgs e)
		{
			// Header texts double as DataField names, so they must match the column names selected
			// in ShowData.
			string[] ColHeader = new string[10];
			if(!IsPostBack)
			{
				// The layout values are set only on the first request; afterwards the control is
				// assumed to carry them across postbacks itself.
				DataGridPro1.Top = 90;
				DataGridPro1.Height = 0;
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				// Ten comma-separated widths, one per column in index order.
				DataGridPro1.szColumnsWidth = "80,200,60,60,65,60,60,60,80,80";
				// Clears Session keys that other pages may have left behind.
				Session.Remove("location");
				Session.Remove("DataGridSelection");
				//为下一个控件配置数据			
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
			}
			System.Web.UI.WebControls.BoundColumn myDataColumn;

			// Creates one BoundColumn per index; the column index here is the cell index that
			// every other method uses.
			for (int i=0; i<10; i++) 
			{
				// Array include Column header
				ColHeader[0] = "物料编号";
				ColHeader[1] = "物料名称";
				ColHeader[2] = "物料单位";
				ColHeader[3] = "基本用量";
				ColHeader[4] = "子件损耗率";
				ColHeader[5] = "使用数量";
				ColHeader[6] = "预入仓库";
				ColHeader[7] = "应领数量";
				ColHeader[8] = "需求日期";
				ColHeader[9] = "审核日期";


				myDataColumn = new BoundColumn();
				// The material column is marked as required.
				if(i == 0)
					myDataColumn.HeaderStyle.CssClass = "MustFillItem";
				if(i == 6)
				{
					// Column 6 shows a different header text, but its DataField stays 预入仓库 so
					// binding still finds the column.
					myDataColumn.HeaderText = "领料仓库";
					myDataColumn.HeaderStyle.CssClass = "MustFillItem";
				}
				else
					myDataColumn.HeaderText = ColHeader[i];
				// Binding matches by this name, so a header that does not match a column in the
				// data source makes DataBind fail.
				myDataColumn.DataField = ColHeader[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myDataColumn);
				// Sets the same value on every pass, so after the loop KeyField holds 物料编号.
				Session.Add("KeyField",ColHeader[0]);
			}

			// Enables the control's DisplayArrowMark option after the columns are built.
			this.DataGridPro1.DisplayArrowMark = true;			
		
		}	
	}
}
