/*
 * Edits one time-grid record: a master row (code, description) in 计划管理_时格主表 and its numbered
 * detail rows in 计划管理_时格子表, shown in a four-column DataGridPro. Commands arrive through Session: a
 * code under "QueryString" loads that record through Display, while "EventArgs_setdate01" carries
 * Add, Save, AddRow, CutRow, Edit or Delete and is removed as soon as it is read, so each command
 * runs once. SaveData validates with CheckDataGrid and then rewrites master and detail rows in one
 * transaction. After a save, delete or code check, the page sets "EventArgs_setdate03" and has
 * JSUtil submit a page in another frame.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using brametra;
using Microsoft.Web.UI.WebControls;
using brametra.CommonUtility.BelvodexClass;
using brametra.CustomControl;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// setdate03 的摘要说明。
	/// </summary>
	public class setdate03 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Holds the edit mode ("add", "Edit", "Delete" or empty); SaveData inserts a master row
		/// only while it is "add".
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		/// <summary>
		/// Its columns are built in setdate03_Init; every cell read by index below depends on that
		/// column order.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first request the grid gets empty columns so that headers render before any
			// record is chosen.
			if( !IsPostBack )
				VirtualBind();
			// A non-empty row index in this posted field means a days box changed; only that cell
			// is checked, and the method returns before any Session command is handled.
			if(Request["iHiddenTextChangeRowIndex"]!=null&&Request["iHiddenTextChangeRowIndex"]!="")
			{
				int iChangedRow = Convert.ToInt32(Request["iHiddenTextChangeRowIndex"]);

				string sInput = ((TextBox)DataGridPro1.theDataGrid.Items[iChangedRow].Cells[2].Controls[0]).Text;

				try
				{
					// "0" or "-3" is reset to "1"; text such as "abc" makes Int32.Parse throw, and
					// the catch resets it the same way.
					if(Int32.Parse(sInput)<1)
					{
						JSUtil.Alert(this,"[日期]值无效!");
						((TextBox)DataGridPro1.theDataGrid.Items[iChangedRow].Cells[2].Controls[0]).Text = "1";
					}
				}
				catch
				{
					((TextBox)DataGridPro1.theDataGrid.Items[iChangedRow].Cells[2].Controls[0]).Text = "1";
					JSUtil.Alert(this,"[日期]值无效!");
				}
				return;
			}

			if( Session["QueryString"] != null )
			{
				txtCode.Text = Session["QueryString"].ToString();
				// Removed right after reading so that the next postback does not reload the record
				// and discard edits.
				Session.Remove("QueryString");
				
				txtCode.ReadOnly = txtDescription.ReadOnly = true;
				txtCode.BackColor = txtDescription.BackColor = Color.Silver;
				Display();
			}
			else if( Session["EventArgs_setdate01"] != null )
			{
				// Each case removes the command first, so a failing step is not retried on the
				// next postback.
				switch( Session["EventArgs_setdate01"].ToString() )
				{
					case "Add":
						Session.Remove("EventArgs_setdate01");
						Hidden1.Value = "add";
						txtCode.ReadOnly = false;
						txtCode.BackColor = Color.White;
						txtDescription.ReadOnly = false;
						txtDescription.BackColor = Color.White;
				
						// VirtualBind after clearing leaves an empty grid; rows appear only
						// through AddRow.
						txtCode.Text = txtDescription.Text = null;
						VirtualBind();
						break;
					case "Save":
						Session.Remove("EventArgs_setdate01");

						// "Disp" under EventArgs_setdate03 is set only after a successful save,
						// for the setdate02 page in frame02.
						if( SaveData() )
						{
							Session.Add("EventArgs_setdate03","Disp");
							JSUtil.SubmitForm(this,"top.frames['frame02'].setdate02");
						}
						break;
					case "AddRow":
						Session.Remove("EventArgs_setdate01");
						txtCode.ReadOnly = true;
						txtCode.BackColor = Color.Silver;
						txtDescription.ReadOnly = true;
						txtDescription.BackColor = Color.Silver;
						// Saving before adding keeps the user's unsaved edits, because AddOneRow
						// reloads all rows from the database and would otherwise replace them.
						if( SaveData() )
							AddOneRow();
						break;
					case "CutRow":
						Session.Remove("EventArgs_setdate01");
						txtCode.ReadOnly = true;
						txtCode.BackColor = Color.Silver;
						txtDescription.ReadOnly = true;
						txtDescription.BackColor = Color.Silver;
						// CutOneRow deletes the last row directly in the database without saving
						// the other rows first.
						CutOneRow();
						break;
					case "Edit":
						Session.Remove("EventArgs_setdate01");
						Hidden1.Value = "Edit";
						// Only the description becomes editable, and only when a code is loaded;
						// the code itself stays read-only.
						if(txtCode.Text.Trim()!="")
						{
							txtDescription.ReadOnly = false;
							txtDescription.BackColor = Color.White;
						}
						break;
					case "Delete":
						Session.Remove("EventArgs_setdate01");
						Hidden1.Value = "Delete";
						this.Delete();
						break;
				}
			}
		}




		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so setdate03_Init is attached in time for
		/// the Init event and the grid columns exist on every request.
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
		/// 设计器支持所需的方法 － 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtCode.TextChanged += new System.EventHandler(this.txtCode_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.setdate03_Init);
		}
		#endregion

		/// <summary>
		/// Binds a zero-row table whose column names match the fields the grid columns read, so the
		/// grid shows headers and no rows.
		/// </summary>
		private void VirtualBind()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("行号",typeof(int));
			dt.Columns.Add("类型", typeof(int));
			dt.Columns.Add("日数", typeof(string));
			dt.Columns.Add("起始位置", typeof(string));

			DataGridPro1.DataSource = dt;

			DataGridPro1.DataBind();
			
			return;
		}

		/// <summary>
		/// Maps null or "" to DBNull so SQL stores NULL; callers trim first, so "  " arrives here
		/// as "".
		/// </summary>
		private static object NullIfEmpty(string sValue)
		{
			return (sValue == null || sValue.Length == 0) ? (object)DBNull.Value : sValue;
		}

		/// <summary>
		/// Reads the master description, then the detail rows for the current code, on one
		/// connection.
		/// </summary>
		private void Display()
		{
			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			
			SqlCommand myCmd = new SqlCommand();
			myCmd.Connection = myConn;

			myConn.Open();
			try
			{
				myCmd.CommandText = "SELECT 时格编号,说明 FROM 计划管理_时格主表  WHERE ( 时格编号 = @code ) ";
				myCmd.Parameters.Add(new SqlParameter("@code", txtCode.Text.Trim()));
				SqlDataReader myDataReader = myCmd.ExecuteReader();

				// With no master row the description is set to null, while the grid still binds
				// whatever detail rows match.
				txtDescription.Text = myDataReader.Read()?myDataReader["说明"].ToString():null;

				// The first reader is closed before the second ExecuteReader, since the connection
				// serves one open reader at a time.
				myDataReader.Close();

				// Stored days of 0 come back as NULL, so types saved with 0 days by SaveData show
				// an empty days box.
				myCmd.CommandText = "SELECT 时格编号,行号, 类型,CASE 日数 WHEN 0 THEN NULL ELSE 日数 END AS 日数,起始位置 FROM 计划管理_时格子表  WHERE ( 时格编号 = @code ) ORDER BY 时格编号 ASC, 行号 ASC ";
				DataGridPro1.DataSource = myCmd.ExecuteReader();

				DataGridPro1.DataBind();
			}
			catch(Exception ee)
			{
				myConn.Close();
				JSUtil.Alert(this, "取数据不成功!\n"+ee.ToString());
				return;
			}

			myConn.Close();
		}

		/// <summary>
		/// 删除一笔时格资料。
		/// </summary>
		private void Delete()
		{	
			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
						
			SqlCommand myCmd = new SqlCommand();
			myCmd.Connection = myConn;

			myConn.Open();
			SqlTransaction myTrans = myConn.BeginTransaction();
			myCmd.Transaction = myTrans;
			try
			{
				// Detail rows are removed before the master row in the same transaction; the @code
				// parameter added here also serves the second DELETE.
				myCmd.CommandText = "DELETE FROM 计划管理_时格子表  WHERE ( 时格编号 = @code ) ";
				myCmd.Parameters.Add(new SqlParameter("@code", txtCode.Text.Trim()));
				myCmd.ExecuteNonQuery();

				myCmd.CommandText = "DELETE FROM 计划管理_时格主表  WHERE ( 时格编号 = @code )  ";
				myCmd.ExecuteNonQuery();

				myTrans.Commit();
			}
			catch(Exception ee)
			{
				// A failing Rollback is ignored so that the alert still shows the original error.
				try{ myTrans.Rollback(); } 
				catch {}
				myConn.Close();
				JSUtil.Alert(this, "删除数据不成功!\n"+ee.ToString());
				return;
			}

			myConn.Close();
			
			// Only after a commit are the fields cleared and locked and the empty grid rebound.
			txtCode.Text = txtDescription.Text = null;
			txtCode.ReadOnly = txtDescription.ReadOnly = true;
			txtCode.BackColor = txtDescription.BackColor = Color.Silver;

			Session.Add("EventArgs_setdate03","Disp");
			JSUtil.SubmitForm(this,"top.frames['frame02'].setdate02");

			VirtualBind();
		}

		/// <summary>
		/// Returns false at the first invalid row, after resetting its days box to "1" and
		/// alerting.
		/// </summary>
		private bool CheckDataGrid()
		{
			string sCode = txtCode.Text.Trim();

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				string sLineNo = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
				string sType = ((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).SelectedItem.Value;
				string sInput = ((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text;
				string sHeadPos = ((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[3].Controls[0]).SelectedItem.Value;

				try
				{
					// && evaluates Int32.Parse only for type "6", so rows of other types never
					// throw here whatever their days text holds.
					if(sType.Equals("6") && Int32.Parse(sInput)<1)
					{
						((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text = "1";
						JSUtil.Alert(this,i.ToString() + "\t行,[日期]值无效!");
						return false;
					}
				}
				catch
				{
					((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text = "1";
					JSUtil.Alert(this,"[日期]值无效!");
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// 保存一笔时格资料。
		/// </summary>
		private bool SaveData()
		{
			// When validation fails no connection is opened and nothing is written.
			if(CheckDataGrid() == false)
				return false;

			string sTimeFenceCode = txtCode.Text.Trim();
			string sDescription = txtDescription.Text.Trim();
			
			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
						
			SqlCommand myCmd = new SqlCommand();
			myCmd.Connection = myConn;

			myConn.Open();
			SqlTransaction myTrans = myConn.BeginTransaction();
			myCmd.Transaction = myTrans;
			try
			{
				// In add mode with zero grid rows the UPDATE branch runs instead, and Hidden1
				// keeps "add".
				if( Hidden1.Value.Equals("add") && (DataGridPro1.theDataGrid.Items.Count>0))
				{
					myCmd.CommandText = "INSERT INTO 计划管理_时格主表 ( 时格编号, 说明 ) VALUES ( @code, @description )";
					myCmd.Parameters.Clear();
					myCmd.Parameters.Add(new SqlParameter("@code", NullIfEmpty(sTimeFenceCode)));
					myCmd.Parameters.Add(new SqlParameter("@description", NullIfEmpty(sDescription)));
					myCmd.ExecuteNonQuery();

					// Cleared after the insert so later saves of the same record take the UPDATE
					// branch.
					Hidden1.Value = null;
				}
				else
				{
					myCmd.CommandText = "update 计划管理_时格主表 set 说明=@description where  时格编号= @code ";
					myCmd.Parameters.Clear();
					myCmd.Parameters.Add(new SqlParameter("@description", NullIfEmpty(sDescription)));
					myCmd.Parameters.Add(new SqlParameter("@code", NullIfEmpty(sTimeFenceCode)));
					myCmd.ExecuteNonQuery();
				}
				// Every grid row is rewritten: a delete by code and line number followed by an
				// insert, all inside the transaction.
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					string sLineNo = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;	//编号
					string sType = ((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).SelectedItem.Value;
					string sInput = ((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text;
					string sHeadPos = ((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[3].Controls[0]).SelectedItem.Value;

					// Parameters are cleared here and rebuilt; each case below appends @type and
					// @days to the @code and @lineNo added here.
					myCmd.CommandText = "Delete from 计划管理_时格子表 where 时格编号=@code and 行号=@lineNo";
					myCmd.Parameters.Clear();
					myCmd.Parameters.Add(new SqlParameter("@code", sTimeFenceCode));
					myCmd.Parameters.Add(new SqlParameter("@lineNo", sLineNo));
					myCmd.ExecuteNonQuery();

					switch( sType)
					{
						// Type "1" stores days as 0 together with the chosen start position.
						case "1":
							myCmd.CommandText = " INSERT INTO 计划管理_时格子表(时格编号, 行号, 类型, 日数, 起始位置) VALUES (@code,@lineNo,@type,@days,@headPos)";
							myCmd.Parameters.Add(new SqlParameter("@type", sType));
							myCmd.Parameters.Add(new SqlParameter("@days", "0"));
							myCmd.Parameters.Add(new SqlParameter("@headPos", sHeadPos));
							myCmd.ExecuteNonQuery();
							break;
						// Type "6" stores the entered days and no start position; CheckDataGrid
						// has already ensured the text parses to at least 1.
						case "6":
							myCmd.CommandText = " INSERT INTO 计划管理_时格子表(时格编号, 行号, 类型, 日数 ) VALUES (@code,@lineNo,@type,@days)";
							myCmd.Parameters.Add(new SqlParameter("@type", sType));
							myCmd.Parameters.Add(new SqlParameter("@days", sInput));
							myCmd.ExecuteNonQuery();
							break;
						// Types "2" to "5" store days as 0 and no start position.
						default:
							myCmd.CommandText = " INSERT INTO 计划管理_时格子表(时格编号, 行号, 类型, 日数) VALUES (@code,@lineNo,@type,@days)";
							myCmd.Parameters.Add(new SqlParameter("@type", NullIfEmpty(sType)));
							myCmd.Parameters.Add(new SqlParameter("@days", "0"));
							myCmd.ExecuteNonQuery();
							break;
					}
				}
				// Master and detail writes commit together; a failure on any row rolls back all of
				// them.
				myTrans.Commit();
			}
				
			catch(Exception ee)
			{
				try{ myTrans.Rollback(); } 
				catch {}
				myConn.Close();
				JSUtil.Alert(this, "保存数据不成功!\n"+ee.ToString());
				return false;
			}

			myConn.Close();

			return true;
		}
		
		/// <summary>
		/// 添加一行时栅校行。
		/// </summary>
		private void AddOneRow()
		{
			#region MaxNumber = 53 时返回
			// With 53 or more rows nothing is added.
			if( DataGridPro1.theDataGrid.Items.Count>=53)
				return;
			#endregion
			
			SqlDataAdapter myCmd = new SqlDataAdapter();
			DataTable myDataTable = new DataTable();
			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand mySqlCmd = new SqlCommand();
			mySqlCmd.Connection = myConn;

			myConn.Open();
			mySqlCmd.CommandText = "SELECT 时格编号,行号, 类型,CASE 日数 WHEN 0 THEN NULL ELSE 日数 END AS 日数,起始位置 FROM 计划管理_时格子表  WHERE ( 时格编号 = @code ) ORDER BY 时格编号 ASC, 行号 ASC ";
			mySqlCmd.Parameters.Add(new SqlParameter("@code", txtCode.Text.Trim()));
			myCmd.SelectCommand = mySqlCmd;
			try
			{
				myCmd.Fill(myDataTable);
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, "取数据不成功!\n"+ee.ToString());
				return;
			}

			// Assumes stored line numbers run 1 to n: with rows 1, 2 and 3 in the database the new
			// row gets 4.
			int iNextLineNo = myDataTable.Rows.Count+1;

			// The new row carries only code and line number; it reaches the database only on a
			// later Save or AddRow.
			myDataTable.Rows.Add(new object[]{txtCode.Text.Trim(),iNextLineNo});

			DataGridPro1.DataSource = myDataTable;

			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// 删除一行时栅校行。
		/// </summary>
		private void CutOneRow()
		{
			// At least two rows must exist, so the last remaining row is never removed.
			int iRowCount = DataGridPro1.theDataGrid.Items.Count;
			if(iRowCount<=1)
				return;

			string sCode = txtCode.Text.Trim();
			// The last grid row's line number comes from the bound 行号 cell.
			string sLineNo = DataGridPro1.theDataGrid.Items[iRowCount-1].Cells[0].Text;	//行号

			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCmd = new SqlCommand();
			myCmd.Connection = myConn;

			myConn.Open();
			myCmd.CommandText = "Delete from 计划管理_时格子表 where 时格编号=@code and 行号=@lineNo";
			myCmd.Parameters.Add(new SqlParameter("@code", sCode));
			myCmd.Parameters.Add(new SqlParameter("@lineNo", sLineNo));
			myCmd.ExecuteNonQuery();

			// Reloading from the database means unsaved edits in the remaining rows are replaced
			// by stored values.
			myCmd.CommandText = "SELECT 时格编号,行号, 类型,CASE 日数 WHEN 0 THEN NULL ELSE 日数 END AS 日数,起始位置 FROM 计划管理_时格子表  WHERE ( 时格编号 = @selectCode ) ORDER BY 时格编号 ASC, 行号 ASC ";
			myCmd.Parameters.Clear();
			myCmd.Parameters.Add(new SqlParameter("@selectCode", txtCode.Text.Trim()));
			DataGridPro1.DataSource = myCmd.ExecuteReader();

			DataGridPro1.DataBind();

		}

		/// <summary>
		/// Runs when the code text changes; a code already in the master table is rejected before
		/// the record is created.
		/// </summary>
		private void CheckAddInput()
		{
			bool bNotAllowedToSave = false;
			
			//是否存在该记录
			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			
			SqlCommand myCmd = new SqlCommand();
			myCmd.CommandType = CommandType.Text;
			myCmd.Connection = myConn;

			myConn.Open();
			myCmd.CommandText = "select count ( *) from 计划管理_时格主表 where 计划管理_时格主表.时格编号 =@code ";
			myCmd.Parameters.Add(new SqlParameter("@code", txtCode.Text.Trim()));

			SqlDataReader myDataReader = myCmd.ExecuteReader();

			// Read returns one row holding the count; any count above zero marks the code as a
			// duplicate.
			if( myDataReader.Read())
				if(Convert.ToInt32(myDataReader[0])>0)
					bNotAllowedToSave = true;

			myDataReader.Close();

			myConn.Close();

			// On a duplicate the code is cleared and refocused, and no Session signal is set.
			if( bNotAllowedToSave )
			{
				txtCode.Text = null;
				JSUtil.ExecuteStartup(this,"document.all.txtCode.focus()");
				JSUtil.Alert(this,"资料重复!");
				return;
			}

			// "SucessCheck" is stored before submitting the setdate01 page in frame01.
			Session.Add("EventArgs_setdate03","SucessCheck");
			JSUtil.SubmitForm(this,"top.frames['frame01'].setdate01");
		}

		/// <summary>
		/// Adds the columns in the fixed order 0 line number, 1 type, 2 days, 3 start position;
		/// Page_Load, CheckDataGrid and SaveData read cells and Controls[0] by these indexes.
		/// </summary>
		private void setdate03_Init(object sender, EventArgs e)
		{
			#region DataGridPro的一些初始设置。
			this.DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Top = 80;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
			#endregion

			BoundColumn lineNumber = new BoundColumn();
			lineNumber.HeaderText = "行号";
			lineNumber.DataField = "行号" ;
			
			lineNumber.HeaderStyle.CssClass = "MustFillItem";	//必填字段颜色。
			DataGridPro1.theDataGrid.Columns.Add(lineNumber);

			TemplateColumn myTypeTemplateColumn = new TemplateColumn();
			myTypeTemplateColumn.HeaderText = "类型  ";

			#region 栅类型
			string[,] arrNameValue = new string[,]{{"周","1"},
													  {"旬","2"},
													  {"月","3"},
													  {"季","4"},
													  {"年","5"},
													  {"日数","6"}};
			#endregion
			myTypeTemplateColumn.HeaderStyle.CssClass = "MustFillItem";	//必填字段颜色。
			// The option values matter: SaveData and CheckDataGrid treat "1" and "6" differently
			// from the rest.
			myTypeTemplateColumn.ItemTemplate = new CTemplateDataListColumn
				("类型",
				arrNameValue);
			DataGridPro1.theDataGrid.Columns.AddAt(1,myTypeTemplateColumn);


			TemplateColumn myTemplateColumn = new TemplateColumn();
			myTemplateColumn.HeaderText = "日数";
			// Supplies the TextBox that cell 2 holds, read as the days input.
			myTemplateColumn.ItemTemplate = new CTemplateTextboxColumn("日数",true,false);
			DataGridPro1.theDataGrid.Columns.AddAt(2,myTemplateColumn);

			TemplateColumn myHeadPosColumn = new TemplateColumn();
			myHeadPosColumn.HeaderText = "起始位置";
			#region 类型
			string[,] arrNameValue2 = new string[,]{{"周日","1"},
														{"周一","2"},
														{"周二","3"},
														{"周四","4"},
														{"周五","5"},
														{"周六","6"}};																						   
			#endregion
			// Its selected value is written as the start position only for type "1" rows.
			myHeadPosColumn.ItemTemplate = new CTemplateDataListColumn
				("起始位置",
				arrNameValue2);
			DataGridPro1.theDataGrid.Columns.AddAt(3,myHeadPosColumn);
			
		}

		private void txtCode_TextChanged(object sender, System.EventArgs e)
		{
			CheckAddInput();
		}

	}
}
