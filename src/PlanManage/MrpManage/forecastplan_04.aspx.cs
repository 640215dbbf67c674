/*
 * Shows MRP forecast rows for a material, loaded through the MrpMater stored procedure into a
 * DataGridPro grid, and adds, edits and deletes rows of 计划管理_MRP预测. Page_Load acts on event
 * strings that other frames leave in Session (forecastplan_01_Event, forecastplan_02_Event) and
 * removes each one after acting on it. The current query triple is kept in ViewState["Data"], so
 * later edit, confirm and delete postbacks can re-query the same rows. Add and edit modes attach
 * extra ItemDataBound handlers that render HTML inputs named ADDDATAn or INPUTDATAn, and the save
 * methods read them back from Request.Form by column index. The selection handler stores forecast
 * numbers and row numbers for DeleteSelect, and the first selected index for edit mode.
 */
using System.Configuration;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.PlanManage.MrpManage
{
	public class forecastplan_04 : System.Web.UI.Page
	{
		/// <summary>
		/// The four commands share the one connection below, and PrepareSqlOperation wires them to
		/// the adapter on every load because a new page object is built for each request.
		/// </summary>
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		/// <summary>
		/// ShowData fills this under the table name "MRP月用量", and the grid binds to that table.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Holds the query triple. In the add path index 2 is the 产品配制 value, and in the
			// display path it is the month.
			string[] strArr = null;

			// Put user code to initialize the page here
			PrepareSqlOperation();
			// Handlers are attached on every load because the page object is new per request. This
			// status formatter is attached before any add or edit handler, so it runs first on
			// each item.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			// Added
			if (Session["forecastplan_02_Event"] != null && Session["forecastplan_02_Event"].Equals("ADD_frame_04"))
			{
				// A missing Session array, or one with fewer than three entries, throws here. The
				// load then ends with no grid bound and the add event still in Session.
				try 
				{
					// save it into ViewState
					int iLen =((string[])Session["forecastplan_02_AddData"]).Length;
					strArr = new string[iLen];

					strArr[0] = ((string[])Session["forecastplan_02_AddData"])[0].Trim(); //物料编号
					// An empty forecast number becomes "MRPYC", and an empty 产品配制 becomes
					// "&nbsp;", so the add row always shows something.
					strArr[1] = (((string[])Session["forecastplan_02_AddData"])[1].Trim() == "") ? "MRPYC" : ((string[])Session["forecastplan_02_AddData"])[1].Trim();//预测编号
					strArr[2] = (((string[])Session["forecastplan_02_AddData"])[2].Trim() == "") ? "&nbsp;" : ((string[])Session["forecastplan_02_AddData"])[2].Trim();//产品配制
					// Removed so a later load cannot re-add it. The event key itself stays until
					// ShowData removes it after inserting the blank row.
					Session.Remove("forecastplan_02_AddData");
					ViewState.Add("Data", strArr);
				}
				catch
				{
					return;
				}
				
				// RowNu stores the next 行号 for this forecast number in ViewState["RowNo"], and the
				// add handler renders it in column 1. A non-numeric or negative stored maximum
				// throws, and the load stops.
				try
				{
					// add row index
					RowNu(strArr[1]);
				}
				catch
				{
					return;
				}

				// Attached only on the load that handles ADD_frame_04, so the input row is
				// rendered only in that response.
				DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(this.DataGridPro1_Add_ItemDataBound);
				// The month is passed empty here.
				ShowData(strArr[0],strArr[1],"");
			}

			// DataSave
			if (Session["forecastplan_01_Event"] != null && Session["forecastplan_01_Event"].Equals("SAVE_frame_02"))
			{
				// clear event information
				Session.Remove("forecastplan_01_Event");
				// No grid is bound in this response. SaveAddData reads only the posted ADDDATAn
				// fields and ViewState["Data"].
				SaveAddData();
				return;
			}
			// show data
			if (Session["forecastplan_02_Event"] != null && Session["forecastplan_02_Event"].Equals("Disp_frame_04"))
			{
				// clear event information
				Session.Remove("forecastplan_02_Event");

				// Expects Session["InputData"] to hold material number, forecast number and month,
				// in that order.
				strArr = new string[3];
				try 
				{
					// save it into ViewState
					strArr[0] = ((string[])Session["InputData"])[0].Trim(); //物料编号
					strArr[1] = ((string[])Session["InputData"])[1].Trim();	//预测编号
					strArr[2] = ((string[])Session["InputData"])[2].Trim(); //月份
				}
				catch
				{
					// Removed on failure as well, so a bad array is not picked up again on the
					// next load.
					Session.Remove("InputData");
					// clear InputArr
					return;
				}
				// clear InputArr
				Session.Remove("InputData");
				ViewState.Add("Data", strArr);
				ShowData(strArr[0],strArr[1],strArr[2]);
				return;
			}
			//Edit
			else if (Session["forecastplan_01_Event"] != null && Session["forecastplan_01_Event"].Equals("EDIT_frame_04"))
			{
				// Selection is switched off while a row is being edited. The ConfirmEdit and
				// CancelEdit branches switch it back on.
				DataGridPro1.bAllowMultiSelection = false;
				DataGridPro1.bAllowSelection = false;
				// clear event information
				Session.Remove("forecastplan_01_Event");
				// The edit handler turns only the first selected row into inputs. Its rows need
				// ViewState["forecastFirstIndex"], which the selection handler sets.
				DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(this.DataGridPro1_Edit_ItemDataBound);
				// show old
				if (ViewState["Data"] != null)
				{
					ShowData(((string[])ViewState["Data"])[0].Trim(),((string[])ViewState["Data"])[1].Trim(),((string[])ViewState["Data"])[2].Trim());
				}
			}
			// Starts a new if chain. The edit branch above does not return, but it has already
			// removed forecastplan_01_Event, so none of the event branches below match after it.
			if (Session["forecastplan_01_Event"] != null && Session["forecastplan_01_Event"].Equals("ConfirmEdit_frame_04"))
			{
				DataGridPro1.bAllowMultiSelection = true;
				DataGridPro1.bAllowSelection = true;
				// clear event information
				Session.Remove("forecastplan_01_Event");
				if (SaveEditData() != -1)
				{
					// Safe to read ViewState["Data"] here, because SaveEditData returns -1 when it
					// is null.
					ShowData(((string[])ViewState["Data"])[0].Trim(),((string[])ViewState["Data"])[1].Trim(),((string[])ViewState["Data"])[2].Trim()); 
				}
				return;
			}
			else if (Session["forecastplan_01_Event"] != null && Session["forecastplan_01_Event"].Equals("CancelEdit_frame_04"))
			{
				// clear event information
				Session.Remove("forecastplan_01_Event");
				DataGridPro1.bAllowMultiSelection = true;
				DataGridPro1.bAllowSelection = true;
				return;
			}
			else if (Session["forecastplan_01_Event"] != null && Session["forecastplan_01_Event"].Equals("DeleteSelect"))
			{
				// clear event information
				Session.Remove("forecastplan_01_Event");
				if (DeleteSelect() != -1)
				{
					ShowData(((string[])ViewState["Data"])[0].Trim(),((string[])ViewState["Data"])[1].Trim(),((string[])ViewState["Data"])[2].Trim());
				}
				return;
			}
			else if (Session["forecastplan_01_Event"] != null && Session["forecastplan_01_Event"].Equals("DeleteAll"))
			{
				// clear event information
				Session.Remove("forecastplan_01_Event");
				// Deletes every row of the table with no filter, and binds no grid afterwards.
				DeleteAllData();
				return;
			}
			
			// 首次登陆
			else if (!IsPostBack)
			{
				// Runs only on the first GET. It puts UserId and UserName into ViewState, where
				// they persist for the add handler's column 5 on later postbacks.
				UserName();
				ShowData("","","");
			}

		}
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so forecastplan_04_Init is attached
			// before Init is raised and the grid columns exist before Load.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.forecastplan_04_Init);
		}

		private void PrepareSqlOperation()
		{
			// All four commands use this one connection. ShowData never opens it, because
			// SqlDataAdapter.Fill opens and closes a closed connection itself.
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

		private static void AddParam(SqlCommand cmd, string name, string value, bool bEmptyAsNull)
		{
			SqlParameter param = cmd.Parameters.Add(name, System.Data.SqlDbType.NVarChar);
			if (value == null || value == "")
			{
				param.Value = bEmptyAsNull ? (object)DBNull.Value : "";
			}
			else
			{
				param.Value = value;
			}
		}

		/// <summary>
		/// A Session["uid"] that is missing throws a NullReferenceException here. With no matching
		/// employee, both ViewState entries get the 非法用户 placeholder.
		/// </summary>
		private void UserName()
		{
			SqlDataReader theSqlDataReader;
			theSqlConnection.Open();
			theSqlSelectCommand.CommandText = "SELECT 员工编号, 员工姓名 FROM 基础信息_员工编号  WHERE (用户帐号 = @uid)";
			theSqlSelectCommand.Parameters.Clear();
			AddParam(theSqlSelectCommand, "@uid", Session["uid"].ToString(), false);
			// CloseConnection makes the reader's Close at the end also close the connection.
			theSqlDataReader = theSqlSelectCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			if (theSqlDataReader.Read())
			{
				ViewState.Add("UserId",theSqlDataReader["员工编号"].ToString());
				ViewState.Add("UserName",theSqlDataReader["员工姓名"].ToString());
			}
			else
			{
				theSqlConnection.Close();
				ViewState.Add("UserId","非法用户");
				ViewState.Add("UserName","非法用户");
			}
			theSqlDataReader.Close();
			theSqlSelectCommand.Parameters.Clear();
		}

		/// <summary>
		/// Inserts one row from the posted add inputs and returns 0, or -1 on an empty grid or a
		/// failed insert.
		/// </summary>
		private int SaveAddData()
		{
			if (DataGridPro1.theDataGrid.Items.Count <= 0)
			{
				JSUtil.Alert(this,"没有保存任何数据");
				return -1;
			}

			// The first row's cell count decides how many ADDDATAn fields are read. The loop below
			// needs at least ten, and the Init handler adds exactly ten bound columns.
			int iColCnt =DataGridPro1.theDataGrid.Items[0].Cells.Count;
			string[] sqlArr = new string[iColCnt];
			for (int i=0;i<iColCnt;i++)
			{
				if (Request.Form[string.Format("ADDDATA{0}",i.ToString())] != null)
				{
					sqlArr[i] = Request.Form[string.Format("ADDDATA{0}",i.ToString())].ToString().Trim();
				}
				else
				{
					// A field that was not posted stays null, and AddParam sends it as NULL.
					sqlArr[i] = null;
				}
			}

			theSqlConnection.Open();
			
			// @p0 to @p9 follow the ADDDATA0 to ADDDATA9 order the add handler renders: 预测编号, 行号,
			// 产品配制 and so on up to 备注. @p10 is the material number from ViewState["Data"].
			string strSql = "INSERT INTO 计划管理_MRP预测 (预测编号,行号,产品配制,需求数量,需求日期,制单人,制单日期,状态,订单价值,备注,物料编号) " + 
				"VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10)";

			theSqlUpdateCommand.Parameters.Clear();
			for (int i=0;i<10;i++)
			{
				AddParam(theSqlUpdateCommand, "@p" + i.ToString(), sqlArr[i], true);
			}
			AddParam(theSqlUpdateCommand, "@p10", ((string[])ViewState["Data"])[0].Trim(), true);

			theSqlUpdateCommand.CommandText = strSql ;
			try
			{
				theSqlUpdateCommand.ExecuteNonQuery();
			}
			catch (System.Exception theEx)
			{
				theSqlConnection.Close();
				// This Session flag is set only when the insert fails.
				Session.Add("mrp_forecast_Action","Over");
				JSUtil.Alert(this,"保存数据不成功,可能是输入的值不符,或者输入的编号已经存在,请重新输入\n" + theEx.ToString());
				return -1;
			}
			theSqlConnection.Close();
			return 0;
		}

		//预测单行号
		private void RowNu(string strFore)
		{
			SqlDataReader theSqlDataReader;
			theSqlConnection.Open();
			theSqlSelectCommand.CommandText = "SELECT MAX(行号) AS 行号 FROM 计划管理_MRP预测 WHERE (预测编号 = @fore)";
			theSqlSelectCommand.Parameters.Clear();
			AddParam(theSqlSelectCommand, "@fore", strFore, false);
			theSqlDataReader = theSqlSelectCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			if (theSqlDataReader.Read())
			{
				//转换之前必须确定非空
				if (theSqlDataReader["行号"].ToString().Trim() != "")
				{
					ViewState.Add("RowNo",Convert.ToString(Convert.ToUInt32(theSqlDataReader["行号"].ToString())+1));
				} 
				else
				{
					ViewState.Add("RowNo","1");
				}
			}
			else
			{
				theSqlConnection.Close();
				ViewState.Add("RowNo","1");
			}
			theSqlDataReader.Close();
			theSqlSelectCommand.Parameters.Clear();
		}

		// Delete all data from the 计划管理_MRP预测 table
		private int DeleteAllData()
		{
			theSqlConnection.Open();
			int iRow=0;
			string delSql = "DELETE 计划管理_MRP预测";
			SqlCommand delCmd = new SqlCommand(delSql, theSqlConnection);
			try
			{
				iRow = delCmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,153,null,"删除[计划管理_MRP预测]全部数据成功！");
			}
			catch
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP预测]删除数据不成功");
				return -1;
			}
			theSqlConnection.Close();
			JSUtil.Alert(this,"[计划管理_MRP预测]删除数据成功行数" + iRow.ToString());
			return 0;

		}
		
		// UpdateDataGrid
		private int SaveEditData()
		{
			if (DataGridPro1.theDataGrid.Items.Count <= 0 || ViewState["Data"] == null)
			{
				JSUtil.Alert(this,"没有保存任何数据");
				return -1;
			}

			int iColCnt =DataGridPro1.theDataGrid.Items[0].Cells.Count;
			string[] sqlArr = new string[iColCnt];
			for (int i=0;i<iColCnt;i++)
			{
				// The field names match those the edit handler renders, so index n here is grid
				// column n.
				if (Request.Form[string.Format("INPUTDATA{0}",i.ToString())] != null)
				{
					sqlArr[i] = Request.Form[string.Format("INPUTDATA{0}",i.ToString())].ToString().Trim();
				}
				else
				{
					sqlArr[i] = null;
				}
			}

			theSqlConnection.Open();
			
			string strSql = " UPDATE 计划管理_MRP预测 SET 需求数量=@p0, 需求日期=@p1, 制单人=@p2, 制单日期=@p3, 状态=@p4, 订单价值=@p5, 备注=@p6 WHERE 预测编号 = @p7 AND 行号 = @p8";

			theSqlUpdateCommand.Parameters.Clear();
			// Cells 3, 4, 5, 7, 8 and 9 feed 需求数量, 需求日期, 制单人, 状态, 订单价值 and 备注. The posted 制单日期
			// (cell 6) is ignored and replaced by today's date. Cell 2 is not written.
			AddParam(theSqlUpdateCommand, "@p0", sqlArr[3], true);
			AddParam(theSqlUpdateCommand, "@p1", sqlArr[4], true);
			AddParam(theSqlUpdateCommand, "@p2", sqlArr[5], true);
			AddParam(theSqlUpdateCommand, "@p3", DateTime.Today.ToShortDateString(), true);
			AddParam(theSqlUpdateCommand, "@p4", sqlArr[7], true);
			AddParam(theSqlUpdateCommand, "@p5", sqlArr[8], true);
			AddParam(theSqlUpdateCommand, "@p6", sqlArr[9], true);
			// Key values are sent as "" rather than NULL when empty.
			AddParam(theSqlUpdateCommand, "@p7", sqlArr[0], false);
			AddParam(theSqlUpdateCommand, "@p8", sqlArr[1], false);

			theSqlUpdateCommand.CommandText = strSql ;
			try
			{
				theSqlUpdateCommand.ExecuteNonQuery();
			}
			catch (System.Exception theEx)
			{
				theSqlConnection.Close();
				Session.Add("mrp_forecast_Action","Over");
				JSUtil.Alert(this,"保存数据不成功,可能是输入的值不符\n" + theEx.ToString());
				return -1;
			}
			theSqlConnection.Close();
			return 0;
		}

		//删除选中行记录
		private int DeleteSelect()
		{
			if (this.ViewState["mrpForecastSelection1"] == null || this.ViewState["mrpForecastSelection1"] == null)
			{
				JSUtil.Alert(this,"请选择若干条记录");
				return -1;
			}
			if (((string[])ViewState["mrpForecastSelection1"]).Length <= 0 || ((string[])ViewState["mrpForecastSelection2"]).Length <= 0)
			{
				JSUtil.Alert(this,"请选择若干条记录");
				return -1;
			}

			theSqlConnection.Open();
			
			int iRow = 0;
			// Rows with 状态 3, shown as 下达, are never deleted by this statement.
			string strSql = "DELETE FROM 计划管理_MRP预测 WHERE " +
				"  状态 <> 3 " +
				" AND (   ";
			theSqlDeleteCommand.Parameters.Clear();
			for (int i=0;i<((string[])ViewState["mrpForecastSelection1"]).Length;i++)
			{
				// Each selected pair adds one OR term. For two selections the text becomes "状态 <>
				// 3 AND ( (预测编号 = @id0 AND 行号 = @row0) OR (预测编号 = @id1 AND 行号 = @row1) OR 预测编号 IS
				// NULL)".
				strSql = strSql + " (预测编号 = @id" + i.ToString() + " AND 行号 = @row" + i.ToString() + ")  OR";
				AddParam(theSqlDeleteCommand, "@id" + i.ToString(), ((string[])ViewState["mrpForecastSelection1"])[i], false);
				AddParam(theSqlDeleteCommand, "@row" + i.ToString(), ((string[])ViewState["mrpForecastSelection2"])[i], false);
			}
			// This closes the trailing OR so the statement stays well formed.
			strSql = strSql + " 预测编号 IS NULL";

			theSqlDeleteCommand.CommandText = strSql + ")";
			try
			{
				iRow = theSqlDeleteCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,153,null,"删除[计划管理_MRP预测]数据成功！");
			}
			catch
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP预测]删除数据不成功");
				return -1;
			}
			theSqlConnection.Close();
			JSUtil.Alert(this,"[计划管理_MRP预测]删除数据成功行数" + iRow.ToString());
			return 0;
		}


		//调用存储过程显示物料不同月的MRP用量
		private int ShowData(string strID,string strFore,string strMonth)
		{
			theSqlSelectCommand.CommandText = "[MrpMater]" ;
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure ;		
			System.Data.SqlClient.SqlParameter param1 = theSqlSelectCommand.Parameters.Add("@MaterId",System.Data.SqlDbType.NVarChar,20);
			System.Data.SqlClient.SqlParameter param2 = theSqlSelectCommand.Parameters.Add("@Forecast",System.Data.SqlDbType.NVarChar,6);
			System.Data.SqlClient.SqlParameter param3 = theSqlSelectCommand.Parameters.Add("@Month",System.Data.SqlDbType.NVarChar,2);
			param1.Value = strID ;
			param2.Value = strFore ;
			param3.Value = strMonth ;

			
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"MRP月用量");
			}
			catch(System.Exception theEx)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_MRP预测]取数据不成功，重新再来。"+theEx.ToString());
				return -1;
			}
			// In add mode a blank row is inserted at position 0, so the add handler has a fresh
			// row to turn into inputs. The add event is removed here.
			if (Session["forecastplan_02_Event"] != null && Session["forecastplan_02_Event"].Equals("ADD_frame_04"))
			{
				// clear event information
				Session.Remove("forecastplan_02_Event");
				//原表新增行
				System.Data.DataRow myRow;
				myRow = theDataSet.Tables["MRP月用量"].NewRow();
				theDataSet.Tables["MRP月用量"].Rows.InsertAt(myRow,0);
			}
			DataGridPro1.DataSource = theDataSet.Tables["MRP月用量"];
			DataGridPro1.DataBind();

			return 0;
		}

		/// <summary>
		/// Records the selected rows for the frame_01 form and then submits that form. With nothing
		/// selected, only Session["DataGridSelection"] is removed before submitting.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"top.frames['frame_01'].forecastplan_01");
				return;
			}

			string[] strForeArr = new string[DataGridPro1.SelectedItemCount];
			string[] strNo = new string[DataGridPro1.SelectedItemCount];
			string[] strRoNo = new string[DataGridPro1.SelectedItemCount];
			
			int i,j;
			int strType = 0;//取单元格
			i = DataGridPro1.GetFirstSelectedItemIndex();
			// The edit handler compares each item's index with this value to find the single row
			// it turns into inputs.
			this.ViewState.Add("forecastFirstIndex",i);
			// Column 7 (状态) goes to Session, and columns 0 (预测编号) and 1 (行号) become the delete
			// keys.
			strForeArr[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[7]);
			strNo[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[strType]);
			strRoNo[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[strType+1]);
			// Slots 1 to n-1 take successive GetNextSelectedItemIndex results after the first
			// selected index.
			for (i=1;i<=strForeArr.GetUpperBound(0);i++)
			{
				j = DataGridPro1.GetNextSelectedItemIndex();
				strForeArr[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[j].Cells[7]);
				strNo[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[j].Cells[strType]);
				strRoNo[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[j].Cells[strType+1]);
			}
			Session.Add("mrpForecastSelection",strForeArr);
			ViewState.Add("mrpForecastSelection1",strNo);
			ViewState.Add("mrpForecastSelection2",strRoNo);
			JSUtil.SubmitForm(this,"top.frames['frame_01'].forecastplan_01");
		}

		//新增格式化（insert数据库）
		private void DataGridPro1_Add_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			//有数据即非title和老表数据时(这边一定要转义，外围引用双引号时要'',如果'单引号要''''）
			if (e.Item.ItemType != ListItemType.Header && !e.Item.Cells[0].Text.StartsWith("<INPUT"))
			{

				// Column 0 shows the forecast number from ViewState["Data"], column 1 the RowNo
				// from RowNu, and column 2 the 产品配制. Read-only boxes still post, so SaveAddData
				// receives them.
				e.Item.Cells[0].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}' readonly>",((string[])ViewState["Data"])[1].Trim(),"0")));
				e.Item.Cells[1].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}' readonly>",ViewState["RowNo"].ToString().Trim(),"1")));
				e.Item.Cells[2].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}' readonly>",((string[])ViewState["Data"])[2].Trim(),"2")));
				e.Item.Cells[3].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}'>",e.Item.Cells[4].Text,"3")));
				e.Item.Cells[4].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}' >",DateTime.Today.ToShortDateString(),"4")));
				// The column 5 box posts the employee id, and the employee name appears only as
				// the title.
				e.Item.Cells[5].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}' title= '{2}' readonly>",ViewState["UserId"].ToString(),"5",ViewState["UserName"].ToString())));
				e.Item.Cells[6].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}' readonly>",DateTime.Today.ToShortDateString(),"6")));
				// The add row offers only status 1 or 2, with 1 preselected.
				e.Item.Cells[7].Controls.Add(new LiteralControl(string.Format("<SELECT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' NAME='ADDDATA{0}'><br /><OPTION selected value='1' id='Choose0'><br />未确定<br /></OPTION><br /><OPTION value='2' id='Choose1'><br />确定<br /></OPTION><br /></SELECT>","7")));
				e.Item.Cells[8].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}'>",e.Item.Cells[8].Text,"8")));
				e.Item.Cells[9].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='ADDDATA{1}'>",e.Item.Cells[9].Text,"9")));
			}


		}

		//状态的格式化
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Maps status codes 1 to 4 to their display text. Any other value, including the
			// header text, is left as it is.
			switch (e.Item.Cells[7].Text.Trim())
			{
				case "1" :
					e.Item.Cells[7].Text = "未确定" ;
					break ;
				case "2" :
					e.Item.Cells[7].Text = "确定" ;
					break ;
				case "3" :
					e.Item.Cells[7].Text = "下达" ;
					break ;
				case "4" :
					e.Item.Cells[7].Text = "作废" ;
					break ;

			}
		}

		//修改（update数据库）
		private void DataGridPro1_Edit_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Acts only when a first selected index exists. The Cells[0] check skips items whose
			// text already begins with an INPUT tag.
			if (e.Item.ItemType != ListItemType.Header && !e.Item.Cells[0].Text.StartsWith("<INPUT") && ViewState["forecastFirstIndex"] != null)
			{
				// The status formatter has already run by this point, so a row with status 3 reads
				// "下达" here and gets no inputs.
				if (e.Item.ItemIndex.Equals(int.Parse(ViewState["forecastFirstIndex"].ToString())) && !e.Item.Cells[7].Text.Equals("下达"))
				{
					e.Item.Cells[0].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}' readonly>",e.Item.Cells[0].Text,"0")));
					e.Item.Cells[1].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}' readonly>",e.Item.Cells[1].Text,"1")));
					e.Item.Cells[2].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}' readonly>",e.Item.Cells[2].Text,"2")));
					e.Item.Cells[3].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}'>",e.Item.Cells[3].Text,"3")));
					e.Item.Cells[4].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}' >",e.Item.Cells[4].Text,"4")));
					e.Item.Cells[5].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}'  readonly>",e.Item.Cells[5].Text,"5")));
					e.Item.Cells[6].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}' >",e.Item.Cells[6].Text,"6")));
					// Status 1 is preselected whatever the row held, so SaveEditData writes 1
					// unless the user picks another option.
					e.Item.Cells[7].Controls.Add(new LiteralControl(string.Format("<SELECT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' NAME='INPUTDATA{0}'><br /><OPTION selected value='1' id='Choose0'><br />未确定<br /></OPTION><br /><OPTION value='2' id='Choose1'><br />确定<br /></OPTION><br /><OPTION value='3' id='Choose1'><br />下达<br /></OPTION><br /><OPTION value='4' id='Choose1'><br />作废<br /></OPTION><br /></SELECT>","7")));
					e.Item.Cells[8].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}'>",e.Item.Cells[8].Text,"8")));
					e.Item.Cells[9].Controls.Add(new LiteralControl(string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value={0} type='text' name='INPUTDATA{1}'>",e.Item.Cells[9].Text,"9")));

				}
			}

		}

		/// <summary>
		/// Adds ten bound columns whose header and DataField are the same column name. This order
		/// fixes the cell indices used throughout: 0 预测编号, 1 行号, 7 状态, 9 备注.
		/// </summary>
		private void forecastplan_04_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn myBoundColumn;
			string [] str = new string[10];
			str[0]="预测编号";
			str[1]="行号";
			str[2]="产品配制";
			str[3]="需求数量";
			str[4]="需求日期";
			str[5]="制单人";
			str[6]="制单日期";
			str[7]="状态";
			str[8]="订单价值"; 
			str[9]="备注"; 

			DataGridPro1.Left=8;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Runs on every request, because the grid's columns are rebuilt with each new page
			// object.
			for (int i=0;i<=str.GetUpperBound(0);i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = str[i];
				myBoundColumn.DataField = str[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
