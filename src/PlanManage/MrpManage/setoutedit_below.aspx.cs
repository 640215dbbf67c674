/*
 * Runs the lower frame of an MRP preparation editor. It takes a command word and a filter set that
 * the upper frame leaves in Session, and acts on them against the preparation table. Page_Load
 * wires the grid's selection event, moves the filter Hashtable into ViewState and consumes the
 * command word. It then dispatches to show, clear, delete-selected or import. Import copies
 * status-2 forecast rows into the preparation table in one transaction. Grid selections go back
 * the other way: the selected keys go to ViewState for deletion and to Session for the upper
 * frame's delete button.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Configuration;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DataTransformService;

namespace brametra.PlanManage.MrpManage
{
	public class setoutedit_below : System.Web.UI.Page
	{
		/// <summary>
		/// These are shared by every query method. PrepareSqlOperation points all four commands at
		/// theSqlConnection and hooks them to theSqlDataAdapter, so each method only sets
		/// CommandText and parameters on the command it needs.
		/// </summary>
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();   
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter(); 
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
			
			// The handler is attached on every request, before the command dispatch, because event
			// wiring is not kept between requests; grid postbacks then reach
			// DataGridPro1_OnSelectionChanged.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
       
			// The filter moves from Session to ViewState so it survives later postbacks of this
			// frame. Carry and ShowForecastAll read it only from ViewState.
			if(Session["setoutedit_01_Condition"] != null)
			{
				this.ViewState.Add("setoutedit_01_Condition",Session["setoutedit_01_Condition"]);
				Session.Remove("setoutedit_01_Condition");
			}
			
			if(Session["setoutedit_01_EventArgs"] != null)
			{
				// Each branch removes the command word before acting, so a later postback of this
				// frame, such as a grid click, does not replay it. An unrecognized word stays in
				// Session and nothing runs.
				switch(Session["setoutedit_01_EventArgs"].ToString().Trim())
				{
					case "mrpForecastShowAll":	Session.Remove("setoutedit_01_EventArgs");
						this.ShowForecastAll();
						break;
					case "mrpForecastClear":	Session.Remove("setoutedit_01_EventArgs");
						this.ClearAll();
						// After clearing, ShowAll reloads the whole table so the grid shows what
						// remains.
						this.ShowAll();
						break;
					case "mrpForecastDeleteSelect":   Session.Remove("setoutedit_01_EventArgs");
						this.DeleteSelete();
						// The grid is then rebuilt with the stored filter.
						this.ShowForecastAll();
						break;
					case "mrpForecastCarry":   Session.Remove("setoutedit_01_EventArgs");
						// Import only alerts a row count; the grid is not rebound in this branch.
						this.Carry();
						break;
				}
			}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.setoutedit_below_Init);

		}
		#endregion

		/// <summary>
		/// Must run before any query method. It reads the BrametraSqlConnectionString app setting
		/// and ties all four commands to one connection and one adapter. CaseSensitive makes string
		/// comparisons inside theDataSet case-sensitive.
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theDataSet.CaseSensitive = true; 
			theSqlSelectCommand.Connection = theSqlConnection;          
			theSqlInsertCommand.Connection = theSqlConnection;          
			theSqlDeleteCommand.Connection = theSqlConnection;          
			theSqlUpdateCommand.Connection = theSqlConnection;          
			this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;                    
			this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;                    
			this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;                    
			this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;
		}

		//空值按NULL处理
		private void AddNullableParameter(SqlCommand command, string name, object value)
		{
			// Maps null, DBNull and any value whose ToString is empty to DBNull, so blank cells
			// are stored as SQL NULL. For example, an empty string becomes NULL, while 0 is sent
			// as 0.
			if (value == null || value == DBNull.Value || value.ToString() == "")
				command.Parameters.Add(new SqlParameter(name, DBNull.Value));
			else
				command.Parameters.Add(new SqlParameter(name, value));
		}

		//导入数据
		private void Carry()
		{
			// Holds the eight filter values in a fixed order: material ID range, material class
			// range, demand date range, then forecast number range.
			string[] Condition = new string[8];
			
			int TotalRow = 0;
			int RowIndex = 0;
			bool succeeded = true;
			string error = "";
				
			SqlConnection conn =new SqlConnection();
			conn.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
				
			//进行条件转换
			try
			{
				// A missing filter Hashtable or key throws here through a null indexer or a null
				// ToString. The catch turns that into an alert and returns before any database
				// work.
				Condition[0] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartID"].ToString().Trim(); 
				Condition[1] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndID"].ToString().Trim();
				Condition[2] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartType"].ToString().Trim();
				Condition[3] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndType"].ToString().Trim();
				Condition[4] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartDate"].ToString().Trim();
				Condition[5] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndDate"].ToString().Trim();
				Condition[6] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartFore"].ToString().Trim();
				Condition[7] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndFore"].ToString().Trim();
			}
			catch
			{
				JSUtil.Alert(this,"转换无效,请重新输入");
				return;
			}

			System.Data.SqlClient.SqlTransaction myTrans;

			// Only forecast rows with status 2 are candidates, and the inner join drops forecasts
			// whose material has no master record.
			string SqlString = " SELECT 计划管理_MRP预测.预测编号, 计划管理_MRP预测.行号, "
							 +  " 计划管理_MRP预测.物料编号,计划管理_MRP预测.产品配制, "
							 +	" 计划管理_MRP预测.需求数量, 计划管理_MRP预测.需求日期 " 
							 +	" FROM 计划管理_MRP预测 INNER JOIN 物料档案_基本档案 ON " 
							 +	" 计划管理_MRP预测.物料编号 = 物料档案_基本档案.物料编号 " 
                             + " WHERE (计划管理_MRP预测.状态 = 2) ";

			// The shared select command may still hold parameters from an earlier build; clearing
			// first leaves only those appended below.
			theSqlSelectCommand.Parameters.Clear();

			// A blank filter is skipped, and each filled one appends an inclusive bound with its
			// own parameter. For example, StartID "A100" with EndID blank adds only the >=
			// @StartID clause, so every material from A100 upward qualifies.
			if (Condition[0] !="")
			{
                SqlString = SqlString + " AND 计划管理_MRP预测.物料编号 >= @StartID";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartID", Condition[0]));
            }
			
			if (Condition[1] !="")
			{
                SqlString = SqlString + " AND 计划管理_MRP预测.物料编号 <= @EndID";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndID", Condition[1]));
            }
			
			if (Condition[2] !="")
			{
				SqlString = SqlString + " AND  物料档案_基本档案.物料分类 >= @StartType";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartType", Condition[2]));
			}
			
			if (Condition[3] !="")
			{
				SqlString = SqlString + " AND  物料档案_基本档案.物料分类 <= @EndType";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndType", Condition[3]));
			}
			
			if (Condition[4] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP预测.需求日期 >= @StartDate";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartDate", Condition[4]));
			}
			
			if (Condition[5] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP预测.需求日期 <= @EndDate";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndDate", Condition[5]));
			}

			if (Condition[6] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP预测.预测编号 >= @StartFore";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartFore", Condition[6]));
			}

			if (Condition[7] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP预测.预测编号 <= @EndFore";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndFore", Condition[7]));
			}

			theSqlSelectCommand.CommandText = SqlString;
			theSqlConnection.Open();
			
			try
			{
                // Forecast rows are loaded into a DataTable named after the preparation table, the
                // same name that ShowForecastAll and ShowAll bind from.
                theSqlDataAdapter.Fill(theDataSet, "计划管理_MRP准备");
			}
			catch
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP预测]取数据不成功,请和系统管理员联系");
				return;
			}
			theSqlConnection.Close();

			// Inserts use a separate connection with its own transaction. The insert command is
			// pointed at conn because a command's Transaction must belong to the connection it
			// runs on.
			conn.Open();
			myTrans = conn.BeginTransaction();
			theSqlInsertCommand.Connection = conn;
			theSqlInsertCommand.Transaction = myTrans;
			
			try
			{
				foreach(DataRow theForecast in theDataSet.Tables["计划管理_MRP准备"].Rows)
				{
					TotalRow ++;
                    // Each forecast row becomes one preparation row. The forecast number fills
                    // both the preparation number and the demand source, and the remark is the
                    // fixed text "预测".
                    theSqlInsertCommand.CommandText = "INSERT INTO 计划管理_MRP准备(准备编号, 行号, 需求来源, 物料编号, 需求数量, 需求日期, 备注,产品配制) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)";
					theSqlInsertCommand.Parameters.Clear();
					AddNullableParameter(theSqlInsertCommand, "@p0", theForecast["预测编号"]);	//准备编号
					AddNullableParameter(theSqlInsertCommand, "@p1", theForecast["行号"]);		//行号
					AddNullableParameter(theSqlInsertCommand, "@p2", theForecast["预测编号"]);	//需求来源
					AddNullableParameter(theSqlInsertCommand, "@p3", theForecast["物料编号"]);	//物料编号
					AddNullableParameter(theSqlInsertCommand, "@p4", theForecast["需求数量"]);	//需求数量
					AddNullableParameter(theSqlInsertCommand, "@p5", theForecast["需求日期"]);	//需求日期
					AddNullableParameter(theSqlInsertCommand, "@p6", "预测");
					AddNullableParameter(theSqlInsertCommand, "@p7", theForecast["产品配制"]);
							                              
					RowIndex ++;
					theSqlInsertCommand.ExecuteNonQuery();
				}
			}
			catch (System.Exception ex)
			{
				// Any failing insert rolls back every row inserted so far, which leaves the table
				// unchanged and resets TotalRow to zero.
				error = ex.ToString();
				TotalRow = 0;
				succeeded = false;
				myTrans.Rollback();
				conn.Close();
				this.theSqlConnection.Close();
			}	
			
			// Commit happens only after every row was inserted. The alert then reports how many
			// rows were copied, which is 0 when no forecast matched.
			if (succeeded)
			{
				myTrans.Commit();
				conn.Close();
				this.theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP预测]导入[计划管理_MRP准备]行数是 " + TotalRow.ToString());
			}
			else
				JSUtil.Alert(this,"[计划管理_MRP预测]导入[计划管理_MRP准备]数据不成功 \n" + error);
		}

		//产生随机数
		private string RandomStr(int i)
		{
			Random ro = new Random();
			string str = ro.NextDouble().ToString().Substring(2,7);
			str = str.Insert((i%7),((char)ro.Next(65,90)).ToString());
			//加上一个时间
			str += Convert.ToString((DateTime.Now.Millisecond+i));
			//截取十位数
			string strRandom = str.PadRight(10,(char)ro.Next(97,122)).Insert(i%10,((char)ro.Next(65,90)).ToString()).Substring(0,10);
			return strRandom;
		}


		//显示供需显示所有数据
		private void ShowForecastAll()
		{
			// Reads the same eight filter keys as Carry, from the filter that Page_Load stored in
			// ViewState.
			string[] Condition = new string[8];
			// SqlString becomes a DISTINCT select of preparation rows that came from a forecast. A
			// row matches when its material and demand source equal a forecast's material and
			// forecast number. The material master is joined with a case-sensitive collation on
			// material number.
			string SqlString;

			//进行条件转换
			try
			{
				Condition[0] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartID"].ToString().Trim(); 
				Condition[1] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndID"].ToString().Trim();
				Condition[2] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartType"].ToString().Trim();
				Condition[3] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndType"].ToString().Trim();
				Condition[4] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartDate"].ToString().Trim();
				Condition[5] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndDate"].ToString().Trim();
				Condition[6] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["StartFore"].ToString().Trim();
				Condition[7] = ((Hashtable)this.ViewState["setoutedit_01_Condition"])["EndFore"].ToString().Trim();
			}
			catch
			{
				JSUtil.Alert(this,"转换无效,请重新输入");
				return;
			}
			
			//建立STRING类将生成的结果放进去
			SqlString =" SELECT DISTINCT 计划管理_MRP准备.准备编号, 计划管理_MRP准备.行号,计划管理_MRP准备.需求来源," +
					   "计划管理_MRP准备.物料编号, 计划管理_MRP准备.需求数量," +
				"计划管理_MRP准备.需求日期 "  + 
				" FROM 计划管理_MRP准备 " + 
                " INNER JOIN " + 
                " 计划管理_MRP预测 ON 计划管理_MRP准备.物料编号 = 计划管理_MRP预测.物料编号 " +
                " AND 计划管理_MRP准备.需求来源 = 计划管理_MRP预测.预测编号 " +
                " INNER JOIN " +
                " 物料档案_基本档案 ON 计划管理_MRP预测.物料编号 COLLATE Chinese_PRC_CS_AS = 物料档案_基本档案.物料编号 " +
				" WHERE (计划管理_MRP准备.物料编号 IS NOT NULL) ";

			theSqlSelectCommand.Parameters.Clear();

			// Uses the same inclusive-range pattern as Carry, but the ID and date bounds apply to
			// the preparation columns; the forecast number bounds still apply to the forecast
			// table.
			if (Condition[0] !="")
			{
				SqlString = SqlString + " AND 计划管理_MRP准备.物料编号 >= @StartID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartID", Condition[0]));
			}
			
			if (Condition[1] !="")
			{
				SqlString = SqlString + " AND 计划管理_MRP准备.物料编号 <= @EndID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndID", Condition[1]));
			}
			
			if (Condition[2] !="")
			{
				SqlString = SqlString + " AND  物料档案_基本档案.物料分类 >= @StartType";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartType", Condition[2]));
			}
			
			if (Condition[3] !="")
			{
				SqlString = SqlString + " AND  物料档案_基本档案.物料分类 <= @EndType";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndType", Condition[3]));
			}
			
			if (Condition[4] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP准备.需求日期 >= @StartDate";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartDate", Condition[4]));
			}
			
			if (Condition[5] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP准备.需求日期 <= @EndDate";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndDate", Condition[5]));
			}

			if (Condition[6] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP预测.预测编号 >= @StartFore";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartFore", Condition[6]));
			}

			if (Condition[7] !="")
			{
				SqlString = SqlString + " AND  计划管理_MRP预测.预测编号 <= @EndFore";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndFore", Condition[7]));
			}

			theSqlSelectCommand.CommandText = SqlString;

			try
			{
                // The select connection was never opened here; SqlDataAdapter.Fill opens and
                // closes a closed connection by itself.
                theSqlDataAdapter.Fill(theDataSet, "计划管理_MRP准备");
			}
			catch (System.Exception ex)
			{
				JSUtil.Alert(this,"[计划管理_MRP准备]取数据不成功，重新再来。" + ex.ToString());
				return; 
			}
         
            // Binding relies on the columns built in setoutedit_below_Init, whose DataField names
            // must match the selected column names.
            DataGridPro1.DataSource        = theDataSet.Tables["计划管理_MRP准备"];
            DataGridPro1.DataBind();
		}
		
		//显示所有的数据
		private void ShowAll()
		{
			// Unfiltered: returns every preparation row and ignores the stored filter.
			string SqlString = " SELECT 准备编号, 行号, 需求来源, 物料编号, 需求数量, 需求日期, 备注 "
                + " FROM 计划管理_MRP准备 "; 

			theSqlSelectCommand.CommandText = SqlString;

			try
			{
                theSqlDataAdapter.Fill(theDataSet, "计划管理_MRP准备");
			}
			catch (System.Exception)
			{
				JSUtil.Alert(this,"[计划管理_MRP准备]取数据不成功，重新再来。");
				return; 
			}
         
            DataGridPro1.DataSource        = theDataSet.Tables["计划管理_MRP准备"];
            DataGridPro1.DataBind();
		}

		//清除所有的数据
		private void ClearAll()
		{
			int TheTotalNumber =0 ;
			// Deletes every preparation row without a WHERE clause, then alerts the affected-row
			// count. On failure the connection is closed before the alert.
			theSqlConnection.Open();
            theSqlDeleteCommand.CommandText = "DELETE FROM 计划管理_MRP准备 ";
			try
			{
				TheTotalNumber = theSqlDeleteCommand.ExecuteNonQuery();
			}
			catch (System.Exception ex)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP准备]清空数据不成功，重新再来。\n" + ex.ToString());
				return; 
			}
			theSqlConnection.Close();	
			JSUtil.Alert(this,"[计划管理_MRP准备]清空数据行数  " + TheTotalNumber);
		}

		//当在表中选择行后
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With nothing selected, the Session key is dropped and the upper frame is
			// resubmitted. Its Page_Load then finds no selection entry and leaves the delete
			// button as it was.
			if(this.DataGridPro1.SelectedItemCount == 0) 
			{
				Session.Remove("mrpsetouteditSelection");
				JSUtil.SubmitForm(this,"top.frames[\"frame_top\"].setoutedit_top"); 
			}
			else
			{
				// value and value1 hold, for each selected row, the text of cells 0 and 1. By the
				// Init column order these are the preparation number and the line number, and
				// together they identify one row for DeleteSelete.
				string[]  value   = new string[this.DataGridPro1.SelectedItemCount];
                string[] value1 = new string[this.DataGridPro1.SelectedItemCount];

                int i, j;
                int k = 0;
                // The first index comes from GetFirstSelectedItemIndex and each later one from
                // GetNextSelectedItemIndex, so slots 1 to count-1 are filled in the grid's
                // selection order.
                i = this.DataGridPro1.GetFirstSelectedItemIndex();
                ViewState.Add("forecastFirstIndex", i);
				value[0] = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[i].Cells[k]);
                value1[0] = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[i].Cells[k+1]);
				
				for(i=1;i<=value.GetUpperBound(0);i++)
				{
					j = this.DataGridPro1.GetNextSelectedItemIndex();
					value[i] = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[j].Cells[k]);
                    value1[i] = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[j].Cells[k+1]);
                }
				
				// The number array goes to Session for the upper frame's delete button. Both
				// arrays go to ViewState, where DeleteSelete reads them on a later postback of
				// this frame.
				Session.Add("mrpsetouteditSelection", value);
				this.ViewState.Add("mrpsetouteditSelection", value);
                this.ViewState.Add("mrpsetouteditSelection1",value1);
                JSUtil.SubmitForm(this,"top.frames[\"frame_top\"].setoutedit_top"); 
            }

        }
		
		//按条件删除选定的数据
		private int DeleteSelete()
		{
			// Returns -1 when no selection is stored, when the selection is empty, or when the
			// delete fails, and 0 on success.
			if(this.ViewState["mrpsetouteditSelection"] == null)
			{
				JSUtil.Alert(this,"请选择若干条记录");
				return -1;
			}

			if(((string[])this.ViewState["mrpsetouteditSelection"]).Length<=0)
			{
				JSUtil.Alert(this,"请选择若干条记录");
				return -1;
			}
            theSqlConnection.Open();
            theSqlDeleteCommand.Parameters.Clear();
            // The WHERE clause reads IS NOT NULL AND (pair OR pair OR ... 准备编号 IS NULL). The
            // closing IS NULL term only gives the last OR something to join, and the outer IS NOT
            // NULL keeps it from ever matching. With two rows the clause is ((准备编号=@ID0 AND
            // 行号=@Row0) OR (准备编号=@ID1 AND 行号=@Row1) OR 准备编号 IS NULL).
            theSqlDeleteCommand.CommandText = "DELETE FROM 计划管理_MRP准备 WHERE  " +
                " 准备编号 IS NOT NULL "+
                " AND (   ";

            for (int i = 0; i < ((string[])this.ViewState["mrpsetouteditSelection"]).Length; i++)
            {
                theSqlDeleteCommand.CommandText +=
                    "( 准备编号 = @ID" + i.ToString() +
                    " AND 行号 = @Row" + i.ToString() + ")  OR";
                theSqlDeleteCommand.Parameters.Add(new SqlParameter("@ID" + i.ToString(), ((string[])this.ViewState["mrpsetouteditSelection"])[i]));
                // The value1 entry at the same index supplies the line number, so both ViewState
                // arrays must come from the same selection event.
                theSqlDeleteCommand.Parameters.Add(new SqlParameter("@Row" + i.ToString(), ((string[])this.ViewState["mrpsetouteditSelection1"])[i]));
            }

            theSqlDeleteCommand.CommandText += " 准备编号 IS NULL";
			
			//执行查询的动作
			int TheTotalNumber = 0;
            theSqlDeleteCommand.CommandText += ")";

            try
			{
				TheTotalNumber = theSqlDeleteCommand.ExecuteNonQuery(); 
                // A log entry is written only after ExecuteNonQuery returns, and it needs
                // Session["uid"].
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 154, null, "删除[计划管理_MRP准备]全部数据成功！");
			}
			catch 
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP准备]删除数据不成功");
				return -1;
			}
			theSqlConnection.Close();
			
			JSUtil.Alert(this,"[计划管理_MRP准备]删除数据成功行数" + TheTotalNumber.ToString());
			return 0;
		}

		//初始化，添加列名
		private void setoutedit_below_Init(object sender, System.EventArgs e)
		{
			//DATAGRIDPRO控件添加列名
			string[] HeaderColumnName = {"准备编号","行号","物料编号","需求来源","需求数量","需求日期"};
			
			DataGridPro1.Left = 8;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				
			// Columns are rebuilt on every Init, before ViewState and data binding. Header text
			// and DataField use the same column name, so each column binds to the field of that
			// name.
			for(int i =0 ; i<= HeaderColumnName.GetUpperBound(0);i++)
			{
				BoundColumn theBoundColumn = new BoundColumn();
				theBoundColumn.HeaderText = HeaderColumnName[i];
				theBoundColumn.DataField = HeaderColumnName[i];
				DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
			}
		}
	}
}
