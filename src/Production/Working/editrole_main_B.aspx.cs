/*
 * Shows and edits, in a DataGridPro grid, the 生产控制_任务工序 rows for one order number and line, and
 * writes grid edits and the tables returned by three dialog pages back to SQL Server. Page_Load is
 * the only dispatcher: it handles a clicked grid button through hidden1, cell blur and change
 * callbacks through the bl and cg query flags, and named events read from Session["Event"]. All
 * per-page state lives in ViewState: the working table DTable, the loaded snapshot DTables,
 * OldTableRowNum, the Editing and edit_row flags, and senderNum. DataGridPro_Init must run first
 * to fill senderNum and the snapshot. Edit mode then starts with bg_edit, end_edit saves, and
 * Recover clears everything. Cells are found by names of the form NameiRowj, built the same way on
 * the server and posted back by the browser.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DataTransformService;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B 的摘要说明。
	/// </summary>
	public class editrole_main_B : System.Web.UI.Page
	{
		/// <summary>
		/// Its columns are added in editrol_main_B_Init, so a column index j always means the same
		/// field: 0 生产订单号, 1 工序号, 2 工序代号, 3 工序名称, 4 用料, 5 资源, 6 备注, 7 预计开工日, 8 预计完工日, 9 准备批数, 10
		/// 制造批量, 11 单件工时, 12 准备工时, 13 搬运工时.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Working copy of the grid rows. Most methods reload it from ViewState["DTable"] before
		/// use, so the field carries nothing between requests. Because ViewState holds the same
		/// object reference, edits to its rows are kept without writing the table back.
		/// </summary>
		protected System.Data.DataTable DTable;
		/// <summary>
		/// Shared by every database method here; each one opens it and closes it before it returns
		/// on its handled paths. It must be closed when such a method starts, because opening an
		/// already open SqlConnection throws.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Carries the NameiRowj name of a clicked button cell in column 4, 5 or 6; Page_Load
		/// consumes the value and then empties it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidden1 ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a session user id, no branch below may run, because the save methods read
			// Session["uid"] for the modifier columns.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// A posted button-cell name opens the matching dialog. The Button_click flag makes a
			// later end_edit event call Save_Button, which writes what the dialog returned.
			if (hidden1.Value.ToString() != "")
			{
				OnbtnClick(hidden1.Value);
				ViewState.Add("Button_click","ok");
				hidden1.Value = "";
			}

			// A blur callback from a column 2 input is handled only while new rows are being
			// added; HiddenCommonLocation holds the NameiRowj of that input.
			if(Request.QueryString["bl"]=="true" && ViewState["Editing"]!=null && ViewState["Editing"].ToString() == "ON" && ViewState["edit_row"]!=null && ViewState["edit_row"].ToString() == "Add")
			{
				string cellValue = Request.QueryString["txt"].ToString();	
				// Resets the form action to bl=false, so the next ordinary submit does not run
				// this branch again with stale query values.
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B.action=\"editrole_main_B.aspx?bl=false&txt=null\";");
				IsOnBlur(Request["HiddenCommonLocation"],cellValue);
				// Returns early, so a blur round trip never also processes a pending Session
				// event.
				return;
			}

			// A change callback from an edited input arrives as cg=true, with the cell name in
			// HiddenCommonLocation and the new text in txt.
			if (Request.QueryString["cg"]=="true")
			{
				Onchang(Request["HiddenCommonLocation"],Request.QueryString["txt"]);
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B.action=\"editrole_main_B.aspx?cg=false&txt=null\";");
				return;
			}

			// On a first request, strNumber is expected as "orderNo,orderLine". For example,
			// "A100,2" becomes senderNum {"A100","2"}; without it, an empty grid is shown.
			if (!this.Page.IsPostBack)
			{
				hidden1.Value = null;
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "null" )
				{
					string strNumber = Request.QueryString["strNumber"];
					string[] arrayNum = strNumber.Split(new Char[]{','});
					ViewState.Add("senderNum",arrayNum);
					DataGridPro_Init(((string[])ViewState["senderNum"])[0],((string[])ViewState["senderNum"])[1]);
					// An end_Add event that arrives with a fresh order load puts the page straight
					// back into add mode, so edit_DataGrid and the bl branch treat new rows as
					// editable.
					if (Session["Event"] != null && Session["Event"].ToString() == "end_Add")
					{
						Session.Remove("Event");
						ViewState["Editing"] = "ON";
                        ViewState["edit_row"] = "Add";
					}
					JSUtil.ExecuteBlock(this,"window.document.editrole_main_B.action=\"editrole_main_B.aspx?strNumber=null\";");
					return;
				}
				else
					Table_Init();
			}


			// Every case removes the event before acting, so each Session event is handled exactly
			// once even if the action re-submits.
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// Entering edit mode only sets the flag and redraws the cells as inputs;
					// nothing is written until end_edit.
					case "bg_edit":
					
						Session.Remove("Event");
						ViewState.Add("Editing","ON");
						edit_DataGrid();
						break;			
					case "end_edit":
						Session.Remove("Event");
						// Button_click is set only when a dialog was opened during this page's
						// life, so dialog tables are saved only then, and before the grid rows are
						// written.
						if (ViewState["Button_click"] != null && ViewState["Button_click"].ToString() == "ok")
						{
							Save_Button();
							ViewState.Remove("Button_click");
						}
						end_edit();
						// Recover is queued and the main-frame form is re-submitted, so state is
						// cleared on the next request and not while end_edit's results are still
						// needed here.
						Session.Add("Event","Recover");
						JSUtil.SubmitForm(this, "parent.frames['frame_main_B'].editrole_main_B");
						break;
					// Drops every ViewState key this page uses, re-submits the left frame's form,
					// and shows an empty grid; a new strNumber load is needed before editing
					// again.
					case "Recover":
						Session.Remove("Event");
						ViewState.Remove("Editing");
						ViewState.Remove("edit_row");
						ViewState.Remove("DTable");
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("senderNum");
						JSUtil.SubmitForm(this, "parent.frames['frame_left'].editrole_left");
						Table_Init();
						break;
					case "btnAddrow":
						Session.Remove("Event");
						if (ViewState["Editing"] != null)
						{
							// edit_row keeps only the last of Add and Cut, and end_edit handles
							// only that one kind of change, Cut first.
							if (ViewState["edit_row"] == null || (ViewState["edit_row"] != null && ViewState["edit_row"].ToString() != "Add"))
								ViewState.Add("edit_row","Add");
							
							// Rows are added only while Editing is ON; an Add flag without edit
							// mode does nothing.
							if (ViewState["Editing"] != null && ViewState["Editing"].ToString() == "ON")
								btnAddrow();
						}
						break;
					case "btnCutrow":
						Session.Remove("Event");
						if (ViewState["Editing"] != null)
						{
							if (ViewState["edit_row"] == null || (ViewState["edit_row"] != null && ViewState["edit_row"].ToString() != "Cut"))
								ViewState.Add("edit_row","Cut");
							
							if (ViewState["Editing"] != null && ViewState["Editing"].ToString() == "ON")
							{
								// The cell named in HiddenCommonLocation selects the row to drop;
								// edit_DataGrid then rebuilds the inputs that rebinding wiped out.
								DataGridPro_DelRow(Request["HiddenCommonLocation"]);
								edit_DataGrid();
							}
						}
						break;
					// Shows an empty grid with the 生产控制_任务工序 column layout; ViewState keys other
					// than DTable are left as they are.
					case "bg_Add":
						Session.Remove("Event");
						Table_Init();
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
			// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
			// grid columns exist before any binding in Page_Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "editrole_main_B";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editrol_main_B_Init);
			this.PreRender += new System.EventHandler(this.editrole_main_B_PreRender);
		}
		#endregion

		/// <summary>
		/// Maps a changed cell name back to its row and column by scanning every NameiRowj pair.
		/// Column 2 goes to the code lookup; columns 9 to 13 copy the text into their DataTable
		/// column. For example, "Name0Row11" sets row 0 单件工时. Other columns are ignored.
		/// </summary>
		private void Onchang(string cellName,string cellValue)
		{
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			for (int i = 0;i<DTable.Rows.Count;i++)
			{
				for(int j = 0;j<DTable.Columns.Count;j++)
				{
					// Only one (i, j) pair can build a given name, so the first match decides and
					// the method returns.
					if ("Name"+i.ToString()+"Row"+j.ToString() == cellName)
					{
						if (j==2)
						{
							IsOnBlur(cellName,cellValue);
							return;
						}
						else if(j==9)
						{
							DTable.Rows[i]["准备批数"] = cellValue;
							// Rebinding rebuilds the cells as plain text, so edit_DataGrid must
							// follow to restore the inputs.
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}
						else if (j == 10)
						{
							DTable.Rows[i]["制造批量"] = cellValue;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}
						else if (j == 11)
						{
							DTable.Rows[i]["单件工时"] = cellValue;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}
						else if (j == 12)
						{
							DTable.Rows[i]["准备工时"] = cellValue;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}
						else if (j == 13)
						{
							DTable.Rows[i]["搬运工时"] = cellValue;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// A SqlParameter whose Value is null is not sent to the server, so null becomes
		/// DBNull.Value. Callers that pass .ToString() results send an empty string for a database
		/// null, because DBNull.ToString() is empty.
		/// </summary>
		private void AddParameter(SqlCommand myCommand,string name,object value)
		{
			myCommand.Parameters.Add(new SqlParameter(name,value == null ? (object)DBNull.Value : value));
		}

		/// <summary>
		/// names and values are parallel arrays read by the same index, so values must be at least
		/// as long as names. The adapter opens and closes the shared connection itself when it is
		/// closed.
		/// </summary>
		private System.Data.DataTable FillTable(string strSQL,string tableName,string[] names,string[] values)
		{
			SqlCommand myCommand = new SqlCommand(strSQL,sqlConnection1);
			for (int i = 0;i < names.Length;i++)
				AddParameter(myCommand,names[i],values[i]);
			SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
			DataSet ds = new DataSet();
			adapter.Fill(ds,tableName);
			// Returns the table under the name passed in; with no matching rows it still has the
			// selected columns.
			return ds.Tables[tableName];
		}

		/// <summary>
		/// Replaces the 生产控制_任务备注 rows of grid row x. Each old row from the ViewState snapshot is
		/// deleted by matching all of its fields, then every row of the dialog's new table is
		/// inserted. The order number and line come from senderNum, and 工序号 and 工序代号 come from
		/// DTable row x.
		/// </summary>
		private void Insert_button6_database(System.Data.DataTable newDTable,System.Data.DataTable oldDTable,int x)
		{
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Parameters are cleared on each pass because the same command is reused, and adding a
			// name twice would throw.
			for(int j = 0;j < oldDTable.Rows.Count; j++)
			{
				myCommand.Parameters.Clear();
				AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
				AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
				AddParameter(myCommand,"@opNo",DTable.Rows[x]["工序号"].ToString());
				AddParameter(myCommand,"@opCode",DTable.Rows[x]["工序代号"].ToString());
				AddParameter(myCommand,"@rowOrder",oldDTable.Rows[j]["行序"]);
				AddParameter(myCommand,"@title",oldDTable.Rows[j]["标题"].ToString());
				AddParameter(myCommand,"@remark",oldDTable.Rows[j]["备注"].ToString());

				myCommand.CommandText = @" DELETE FROM 生产控制_任务备注  WHERE 生产订单号 = @orderNo AND 生产订单行号 = @orderLine ";

				myCommand.CommandText = myCommand.CommandText + " AND 工序号 = @opNo AND 工序名称 = @opCode AND   "+" 行序 = @rowOrder"+
																	" AND 标题 = @title AND 备注 = @remark ";
						// A failure alerts the message and stops. Statements run without a
						// transaction, so deletes already done stay done.
						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,ex.Message.ToString());
							sqlConnection1.Close();
							return;
						}
			}
					
			for(int k = 0;k < newDTable.Rows.Count; k++)
			{
				myCommand.Parameters.Clear();
				AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
				AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
				AddParameter(myCommand,"@opNo",DTable.Rows[x]["工序号"].ToString());
				AddParameter(myCommand,"@opCode",DTable.Rows[x]["工序代号"].ToString());
				AddParameter(myCommand,"@lineNo",newDTable.Rows[k]["行号"]);
				AddParameter(myCommand,"@rowOrder",newDTable.Rows[k]["行序"]);
				AddParameter(myCommand,"@title",newDTable.Rows[k]["标题"].ToString());
				AddParameter(myCommand,"@remark",newDTable.Rows[k]["备注"].ToString());

				myCommand.CommandText = @" INSERT INTO 生产控制_任务备注( 生产订单号, 生产订单行号, 工序号, 工序名称, 组群码, 行号, 行序, 标题, 备注 ) ";

				// The group-code column always receives the same fixed literal, not a value from
				// the new table.
				myCommand.CommandText = myCommand.CommandText + @" VALUES ( @orderNo, @orderLine, @opNo, @opCode, '******', @lineNo, @rowOrder, @title, @remark )";
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Replaces the 生产控制_任务资源 rows of grid row x in the same delete-then-insert way as the
		/// remark version. Only old rows with a null 父项编号 are removed.
		/// </summary>
		private void Insert_button5_database(System.Data.DataTable newDTable,System.Data.DataTable oldDTable,int x)
		{
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			for(int j = 0;j < oldDTable.Rows.Count; j++)
			{
				myCommand.Parameters.Clear();
				AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
				AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
				AddParameter(myCommand,"@opNo",DTable.Rows[x]["工序号"].ToString());
				AddParameter(myCommand,"@opCode",DTable.Rows[x]["工序代号"].ToString());
				AddParameter(myCommand,"@resNo",oldDTable.Rows[j]["资源编号"].ToString());
				AddParameter(myCommand,"@mainOp",oldDTable.Rows[j]["主工序否"].ToString());

				myCommand.CommandText = @" DELETE FROM 生产控制_任务资源 " + 
					@"WHERE 生产订单号 = @orderNo" + 
					" AND 生产订单行号 = @orderLine" + 
					" AND 工序号 = @opNo ";

				myCommand.CommandText = myCommand.CommandText +" AND 工序名称 = @opCode"+
					" AND 资源编号 = @resNo AND 父项编号 IS NULL    ";

				myCommand.CommandText = myCommand.CommandText + " AND 主工序否 = @mainOp ";

				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{	
					JSUtil.Alert(this,ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}
			}

			for(int k = 0;k < newDTable.Rows.Count; k++)
			{
				myCommand.Parameters.Clear();
				AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
				AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
				AddParameter(myCommand,"@opNo",DTable.Rows[x]["工序号"].ToString());
				AddParameter(myCommand,"@opCode",DTable.Rows[x]["工序代号"].ToString());
				AddParameter(myCommand,"@resNo",newDTable.Rows[k]["资源编号"].ToString());
				// The hours come from the main grid row, not from the dialog table, so every
				// inserted resource gets row x's 单件工时 as 作业工时 and its 准备工时.
				AddParameter(myCommand,"@workHours",DTable.Rows[x]["单件工时"]);
				AddParameter(myCommand,"@prepHours",DTable.Rows[x]["准备工时"]);
				AddParameter(myCommand,"@mainOp",newDTable.Rows[k]["主工序否"].ToString());

				myCommand.CommandText = @"INSERT INTO 生产控制_任务资源 ( 生产订单号, 生产订单行号, 工序号, 工序名称, 资源编号, 作业工时, 准备工时, 主工序否 ) ";

				myCommand.CommandText = myCommand.CommandText + " VALUES ( @orderNo, @orderLine, @opNo, @opCode, @resNo, @workHours, @prepHours, @mainOp )";
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Packs seven fields of row i into Session["infor_to_Button"] for the dialog pages. It
		/// needs columns that only the table loaded by DataGridPro_Init selects, such as 生产订单行号,
		/// 物料编号 and 生产数量.
		/// </summary>
		private void infor_to_Button(System.Data.DataTable DTable,int i)
		{
			string[] array = new string[7];
			array[0] = DTable.Rows[i]["生产订单号"].ToString();
			array[1] = DTable.Rows[i]["生产订单行号"].ToString();
			array[2] = DTable.Rows[i]["工序号"].ToString();
			array[3] = DTable.Rows[i]["工序代号"].ToString();
			array[4] = DTable.Rows[i]["工序名称"].ToString();
			array[5] = DTable.Rows[i]["物料编号"].ToString();
			array[6] = DTable.Rows[i]["生产数量"].ToString();
			Session.Add("infor_to_Button",array);
		}

		/// <summary>
		/// Applies a material dialog's result for grid row x. For each old row it reverses the
		/// allocation and removes the dependent rows. For each new row it ensures a 计划管理_供需展开 row
		/// and a 生产控制_限额领料 row exist, inserts the 生产控制_任务用料 row, and adds to the stock allocation.
		/// </summary>
		private void Insert_button4_database(System.Data.DataTable newDTable,System.Data.DataTable oldDTable,int x)
		{
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			// For example, an old row with quantity 5 and a new row with quantity 8 for the same
			// item, warehouse and batch change 分配数量 by -5 and then +8, a net of +3; the reversal
			// must come first for that net result.
			for (int j = 0;j < oldDTable.Rows.Count;j++)
			{
			#region 			
					myCommand.Parameters.Clear();
					AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
					AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
					AddParameter(myCommand,"@salesNo",DTable.Rows[x]["销售订单号"].ToString());
					AddParameter(myCommand,"@salesLine",DTable.Rows[x]["销售订单行号"]);
					AddParameter(myCommand,"@opNo",DTable.Rows[x]["工序号"].ToString());
					AddParameter(myCommand,"@opCode",DTable.Rows[x]["工序代号"].ToString());
					AddParameter(myCommand,"@startDate",DTable.Rows[x]["预计开工日"].ToString());
					AddParameter(myCommand,"@uid",Session["uid"].ToString());
					// The time is sent as a string in the server's current culture format and
					// converted by SQL Server on comparison or insert.
					AddParameter(myCommand,"@now",DateTime.Now.ToString());
					AddParameter(myCommand,"@qty",oldDTable.Rows[j]["应领数量"]);
					AddParameter(myCommand,"@itemNo",oldDTable.Rows[j]["子项编号"].ToString());
					AddParameter(myCommand,"@warehouse",oldDTable.Rows[j]["仓库编号"].ToString());
					AddParameter(myCommand,"@batchNo",oldDTable.Rows[j]["批次编号"].ToString());

					// Lowers 应领数量 by the old quantity before the matching 生产控制_限额领料 rows are
					// deleted further down; both statements reuse the same parameter set.
					myCommand.CommandText = "  update 生产控制_限额领料 set 应领数量=应领数量 - @qty ";
					
					myCommand.CommandText = myCommand.CommandText + " where ( 生产订单号=@orderNo )"+
						"and ( 生产订单行号 =@orderLine )"+
						"and( 销售订单号=@salesNo )" +	
						"and ( 销售订单行号=@salesLine )";

					myCommand.CommandText = myCommand.CommandText	+	" and ( 子项编号=@itemNo ) and ( 领料仓库=@warehouse ) and ( 批次编号=@batchNo ) "	;

					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}


						myCommand.CommandText =@"update 仓储库存_物料数量      set 分配数量=分配数量  - @qty " 
						+@"where ( 物料编号=@itemNo ) and ( 仓库编号=@warehouse ) and ( 批次编号=@batchNo ) "			;


					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}


						// The demand row is found by 供需日期 equal to the operation's 预计开工日 string,
						// the same value used when the row is inserted below.
						myCommand.CommandText =@"   delete from 计划管理_供需展开 where ( 审核单号=@orderNo ) and ( 审核行号=@orderLine )" + 
							" and ( 预测单号=@salesNo ) " +
							"and ( 预测行号=@salesLine ) and ( 物料编号=@itemNo ) and ( 供需日期=@startDate ) "
							;

						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,ex.Message.ToString());
							sqlConnection1.Close();
							return;
						}

								myCommand.CommandText = @"  delete from 生产控制_限额领料 where ( 生产订单号 =@orderNo ) " + 
									" and ( 生产订单行号 =@orderLine )   " ;

										myCommand.CommandText = myCommand.CommandText + @" and ( 销售订单号=@salesNo ) and ( 销售订单行号=@salesLine ) and ( 子项编号 =@itemNo )  " ; 
										try
										{
											myCommand.ExecuteNonQuery();
										}
										catch(Exception ex)
										{
											JSUtil.Alert(this,ex.Message.ToString());
											sqlConnection1.Close();
											return;
										}

												// Marks the operation's 工序优先 as 'I' with the current
												// time and user, whatever it held before.
												myCommand.CommandText = @"   UPDATE 生产控制_任务工序 SET 工序优先 = 'I', 修改日期= @now, 修改人= @uid"+
													"  WHERE 生产订单号 = @orderNo AND 生产订单行号 = @orderLine AND 工序名称 = @opCode AND 工序号= @opNo  " ;         
												try
												{
													myCommand.ExecuteNonQuery();
												}
												catch(Exception ex)
												{
													JSUtil.Alert(this,ex.Message.ToString());
													sqlConnection1.Close();
													return;
												}
														myCommand.CommandText =@"   DELETE FROM 生产控制_任务用料 " + 
														"WHERE 生产订单号= @orderNo AND 生产订单行号= @orderLine AND 工序号= @opNo " ;
														myCommand.CommandText = myCommand.CommandText + @"  AND 工序名称= @opCode AND 子项编号= @itemNo AND 批次编号= @batchNo     ";

														try
														{
															myCommand.ExecuteNonQuery();
														}
														catch(Exception ex)
														{
															JSUtil.Alert(this,ex.Message.ToString());
															sqlConnection1.Close();
															return;
														}
			#endregion 

			}

			// Each new row reuses one command. Its parameters are rebuilt from DTable row x plus
			// the dialog row, and @trial and @qty2 are added later in the pass.
			for(int k = 0;k < newDTable.Rows.Count;k++)
			{
				#region
					myCommand.Parameters.Clear();
					AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
					AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
					AddParameter(myCommand,"@salesNo",DTable.Rows[x]["销售订单号"].ToString());
					AddParameter(myCommand,"@salesLine",DTable.Rows[x]["销售订单行号"]);
					AddParameter(myCommand,"@opNo",DTable.Rows[x]["工序号"].ToString());
					AddParameter(myCommand,"@opCode",DTable.Rows[x]["工序代号"].ToString());
					AddParameter(myCommand,"@startDate",DTable.Rows[x]["预计开工日"].ToString());
					AddParameter(myCommand,"@endDate",DTable.Rows[x]["预计完工日"].ToString());
					AddParameter(myCommand,"@priority",DTable.Rows[x]["工序优先"].ToString());
					AddParameter(myCommand,"@batches",DTable.Rows[x]["准备批数"]);
					AddParameter(myCommand,"@lot",DTable.Rows[x]["制造批量"]);
					AddParameter(myCommand,"@unitHours",DTable.Rows[x]["单件工时"]);
					AddParameter(myCommand,"@prepHours",DTable.Rows[x]["准备工时"]);
					AddParameter(myCommand,"@moveHours",DTable.Rows[x]["搬运工时"]);
					AddParameter(myCommand,"@uid",Session["uid"].ToString());
					AddParameter(myCommand,"@now",DateTime.Now.ToString());
					AddParameter(myCommand,"@qty",newDTable.Rows[k]["应领数量"]);
					AddParameter(myCommand,"@itemNo",newDTable.Rows[k]["子项编号"].ToString());
					AddParameter(myCommand,"@warehouse",newDTable.Rows[k]["仓库编号"].ToString());
					AddParameter(myCommand,"@batchNo",newDTable.Rows[k]["批次编号"].ToString());

					// Checks whether a matching 计划管理_供需展开 row already exists, so the insert below
					// never adds a second one for the same key.
					myCommand.CommandText =@" select *  from 计划管理_供需展开  where 物料编号= @itemNo  and  供需日期=@startDate and   ";

					myCommand.CommandText = myCommand.CommandText+  @" 优先级别=0  and  令单形态=5  and  预测单号= @salesNo and  预测行号=@salesLine ";

					myCommand.CommandText = myCommand.CommandText+" and 审核单号= @orderNo and  审核行号= @orderLine and 审核日期=@startDate ";

					SqlDataReader dr = myCommand.ExecuteReader();
					if (!dr.Read())
					{
						// The reader must be closed before another command runs on this
						// connection, because only one open reader per connection is allowed.
						dr.Close();
						myCommand.CommandText =@"   insert into 计划管理_供需展开 ( 物料编号, 供需日期, 优先级别,令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 审核日期)";
						myCommand.CommandText = myCommand.CommandText + @"  values ( @itemNo, ";
						myCommand.CommandText = myCommand.CommandText
							+ @"  @startDate , 0,   '5',";
						myCommand.CommandText = myCommand.CommandText + @"  @salesNo , @salesLine , ";
						myCommand.CommandText = myCommand.CommandText + @"  @orderNo , @orderLine , @startDate )";

						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,ex.Message.ToString());
							sqlConnection1.Close();
							return;
						}

					}
					else
						dr.Close();

					// Reads the approved order's dates and the item's 反冲件 flag. The *= operator is
					// the older outer-join form, so an order row whose item has no 物料档案_基本档案 row
					// still matches.
					myCommand.CommandText =  @"   select 生产控制_已审订单.预开工日," + 
						@" 生产控制_已审订单.预完工日 ,coalesce ( 物料档案_控制档案.反冲件, 'N' )" ;
					myCommand.CommandText = myCommand.CommandText + @"  from 生产控制_已审订单 , 物料档案_基本档案"+
						 ",物料档案_控制档案 where ( 生产控制_已审订单.生产订单号 =@orderNo )" ;
					myCommand.CommandText = myCommand.CommandText +@"  and ( 生产控制_已审订单.行号 =@orderLine )"+
						 " and ( 生产控制_已审订单.物料编号 *=物料档案_基本档案.物料编号)  " + 
						" and  物料档案_控制档案.物料编号=@itemNo";


					dr = myCommand.ExecuteReader();
					if (dr.Read())
					{
						// Column 2 is the coalesced 反冲件, so a missing flag reads as "N".
						string Trial = dr.GetValue(2).ToString();
						dr.Close();
						// Added only when the lookup found a row, and only once per pass, because
						// parameters were cleared at the start of the pass.
						AddParameter(myCommand,"@trial",Trial);

						// Looks for an identical 生产控制_限额领料 row, using @qty for 应领数量, 基本用量 and
						// 使用数量, so the insert runs only when none exists.
						myCommand.CommandText =@" select *  from 生产控制_限额领料  where 子项编号=@itemNo  and  批次编号=  @batchNo"+
										@" and 领料仓库=@warehouse and 销售订单号=@salesNo and 销售订单行号=@salesLine  and ";

						myCommand.CommandText = myCommand.CommandText + @"  生产订单号= @orderNo and   生产订单行号=@orderLine  and   应领数量=@qty   and  审核日期=@startDate"+
										@" and  需求日期=@startDate  and 基本用量=@qty   and  使用数量=@qty  and  反冲件=@trial";

						dr = myCommand.ExecuteReader();

						if (!dr.Read())
						{
							myCommand.CommandText =@"    insert into 生产控制_限额领料 ( 子项编号, 批次编号, 领料仓库, 销售订单号, 销售订单行号, 生产订单号, 生产订单行号, 应领数量, 审核日期, 需求日期, 基本用量, 使用数量, 反冲件) ";
							myCommand.CommandText = myCommand.CommandText + @"   values ( @itemNo , @batchNo , @warehouse , @salesNo , @salesLine ,";
							myCommand.CommandText = myCommand.CommandText
								+ @"   @orderNo , @orderLine , @qty , @startDate  ,@endDate ,@qty , @qty , @trial ) ";
							// Closes the reader after setting the insert text but before running
							// it, as the single-reader rule requires.
							dr.Close();
							try
							{
								myCommand.ExecuteNonQuery();
							}
							catch(Exception ex)
							{
								JSUtil.Alert(this,ex.Message.ToString());
								sqlConnection1.Close();
								return;
							}
						}
						 else
						{
							dr.Close();
						}
						}
					else
					{
						dr.Close();
					}
					// An empty or null 数量2 becomes 0, and the dialog's own table row is changed as
					// well. For example, DBNull gives "" and is stored as 0.
					if (newDTable.Rows[k]["数量2"].ToString() == "")
					{
						newDTable.Rows[k]["数量2"] = 0;
					}
					AddParameter(myCommand,"@qty2",newDTable.Rows[k]["数量2"]);
					// The operation row is keyed by @opNo and @opCode, and the material row by
					// @itemNo and @batchNo, so each new dialog row gives one 生产控制_任务用料 row.
					myCommand.CommandText = @" INSERT INTO 生产控制_任务用料( 生产订单号, 生产订单行号, 工序号, 工序名称, 子项编号, 批次编号, 仓库编号, 数量1, 数量2 )";

					myCommand.CommandText = myCommand.CommandText + @"  VALUES ( @orderNo, @orderLine, @opNo, @opCode, @itemNo, @batchNo, @warehouse, @qty, @qty2 )";
					try
					{
						
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}

					// Adds the new quantity to 分配数量 for the same item, warehouse and batch that
					// the old-row loop reduced.
					myCommand.CommandText = @" update 仓储库存_物料数量 set 分配数量 =分配数量 + @qty where ( 物料编号=@itemNo ) ";
					myCommand.CommandText = myCommand.CommandText + @"  and ( 仓库编号=@warehouse ) and ( 批次编号=@batchNo ) " ;

					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}

					// Only rows matching every condition in the WHERE clause, including 创建日期 equal
					// to the current time string, are updated. When none match, ExecuteNonQuery
					// changes zero rows and raises no error.
					myCommand.CommandText =@" UPDATE  生产控制_任务工序  SET 工序优先= @priority, 修改日期 = @now, ";
					myCommand.CommandText = myCommand.CommandText+@" 修改人 = @uid, 准备批数 = @batches"+
						" WHERE 生产订单号= @orderNo AND 生产订单行号= @orderLine AND";

					myCommand.CommandText =myCommand.CommandText+@" 工序名称 = @opCode AND  工序号= @opNo"
						+ @" AND  物料编号 = @itemNo AND 生产数量 IS NULL AND";
					myCommand.CommandText =myCommand.CommandText+@" 预计开工日 IS NULL AND 预计完工日 IS NULL AND" +
						" 工序优先 IS NULL AND 单件工时 = @unitHours ";
					myCommand.CommandText =myCommand.CommandText+" AND  准备工时 = @prepHours"+
					" AND 搬运工时 = @moveHours AND 创建日期 = @now AND";
					myCommand.CommandText =myCommand.CommandText+@" 创建人 = @uid"+
						" AND 修改日期= @now AND 修改人 = @uid"+
						" AND";
					myCommand.CommandText =myCommand.CommandText+ @" 准备批数 = @batches"+
						" AND 制造批量 = @lot"+ @" AND 周期准备 IS NULL AND"+
						" 开工日期 IS NULL AND  ";
					myCommand.CommandText = myCommand.CommandText + " 完工日期 IS NULL ";
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}
				#endregion
			}
			sqlConnection1.Close();		
		}

		/// <summary>
		/// Saves each dialog result that is still pending. For grid row x and dialog kind n, the
		/// old table is ViewState["DTable_Button" + x + n] and the new one is Session["newDTable" +
		/// x + n]. For example, row 2 and the material dialog use the keys "DTable_Button24" and
		/// "newDTable24". The key ends in a single digit, so the row part is never ambiguous.
		/// </summary>
		private void Save_Button()
		{
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			System.Data.DataTable newDTable;
			System.Data.DataTable oldDTable;
			for (int x = 0;x < DTable.Rows.Count;x++)
			{
				// The column loop repeats the same three checks, but each Session entry is removed
				// on first use, so every save runs at most once per row.
				for (int j = 0; j < DTable.Columns.Count;j++)
				{
					if (ViewState["DTable_Button"+x.ToString()+"4"] != null && Session["newDTable"+x.ToString()+"4"] != null)
					{
						oldDTable = (System.Data.DataTable)ViewState["DTable_Button"+x.ToString()+"4"];
						newDTable = (System.Data.DataTable)Session["newDTable"+x.ToString()+"4"];
						// Removed before writing, so a failed write cannot be retried from the
						// same Session entry on a later save.
						Session.Remove("newDTable"+x.ToString()+"4");
						Insert_button4_database(newDTable,oldDTable,x);
					}

					if (ViewState["DTable_Button"+x.ToString()+"5"] != null && Session["newDTable"+x.ToString()+"5"] != null)
					{
						oldDTable = (System.Data.DataTable)ViewState["DTable_Button"+x.ToString()+"5"];
						newDTable = (System.Data.DataTable)Session["newDTable"+x.ToString()+"5"];
						Session.Remove("newDTable"+x.ToString()+"5");
						Insert_button5_database(newDTable,oldDTable,x);
					}
					if (ViewState["DTable_Button"+x.ToString()+"6"] != null && Session["newDTable"+x.ToString()+"6"] != null)
					{
						oldDTable = (System.Data.DataTable)ViewState["DTable_Button"+x.ToString()+"6"];
						newDTable = (System.Data.DataTable)Session["newDTable"+x.ToString()+"6"];
						Session.Remove("newDTable"+x.ToString()+"6");
						Insert_button6_database(newDTable,oldDTable,x);
					}
				}
			}
		}

		/// <summary>
		/// Loads the remark rows for an operation code, order and line into ViewState under
		/// "DTable_Button" + i + "6"; these are the old rows that Insert_button6_database deletes.
		/// </summary>
		private void Button6_DataGrid_Init(string opCode,string orderNo,string orderLine,int i)
		{
			// 行号 is returned as an empty string, so these old rows carry no line number; the
			// delete in Insert_button6_database does not use it.
			string strSQL = @"  SELECT    行号=''  ,  生产控制_任务备注.行序 , 生产控制_任务备注.标题 , 生产控制_任务备注.备注 ,生产控制_任务备注.组群码   ";
			strSQL = strSQL+ " FROM 生产控制_任务备注      WHERE  ( 生产控制_任务备注.工序名称=@opCode) and ( 生产控制_任务备注.生产订单号 = "
				+@"@orderNo )   and   ";
			strSQL = strSQL+ " ( 生产控制_任务备注.生产订单行号 = @orderLine )  ORDER BY 生产控制_任务备注.生产订单号   ASC,";
			strSQL += " 生产控制_任务备注.生产订单行号          ASC,           生产控制_任务备注.工序号  ASC, ";
			strSQL += " 生产控制_任务备注.工序名称    ASC,  生产控制_任务备注.组群码   ASC,    生产控制_任务备注.行号   ASC";
			DTable = FillTable(strSQL,"生产控制_物料档案_备注_子表",new string[]{"@opCode","@orderNo","@orderLine"},new string[]{opCode,orderNo,orderLine});
			ViewState.Add("DTable_Button"+i.ToString()+"6",DTable); 
		 }

		/// <summary>
		/// Loads the resource rows for an operation code, order and line, stored under
		/// "DTable_Button" + i + "5". The *= join keeps resources that have no 工艺路线_资源编号 name row.
		/// </summary>
		private void Button5_DataGrid_Init(string opCode,string orderNo,string orderLine,int i)
		{
			string strSQL = @"  SELECT  生产控制_任务资源.资源编号 ,   工艺路线_资源编号.资源名称 ,  生产控制_任务资源.主工序否 ,  工艺路线_工序隶属.工作中心 ,生产控制_任务资源.准备工时 , 生产控制_任务资源.父项编号 ,生产控制_任务资源.作业工时 ";
			strSQL += " FROM 生产控制_任务资源 ,       工艺路线_资源编号 ,            工艺路线_工序隶属 ";
			strSQL += " WHERE ( 生产控制_任务资源.资源编号 *= 工艺路线_资源编号.资源编号) and  ";
			strSQL = strSQL+	" ( 生产控制_任务资源.工序名称 = 工艺路线_工序隶属.工序编号 )and  (生产控制_任务资源.工序名称=@opCode )and ";
			strSQL = strSQL +" ( 生产控制_任务资源.生产订单行号 = @orderLine )and  ( 生产控制_任务资源.生产订单号 = @orderNo ) ";

			DTable = FillTable(strSQL,"生产控制_物料档案_资源_子表",new string[]{"@opCode","@orderNo","@orderLine"},new string[]{opCode,orderNo,orderLine});
			ViewState.Add("DTable_Button"+i.ToString()+"5",DTable); 
		 }

		/// <summary>
		/// Loads the material rows for an operation code, order and line, stored under
		/// "DTable_Button" + i + "4". All four archive joins are inner, so an item missing from any
		/// of them is left out.
		/// </summary>
		private void Button4_DataGrid_Init(string opCode,string orderNo,string orderLine,int i)
		{
			string strSQL = @"SELECT  生产控制_任务用料.子项编号 ,   生产控制_任务用料.批次编号 ,";
			// 数量1 is returned as 应领数量, the column name that Insert_button4_database reads from
			// both old and new tables.
			strSQL += @"生产控制_任务用料.仓库编号 ,    生产控制_任务用料.数量1 as 应领数量 ,   生产控制_任务用料.数量2 ,";
			strSQL += @"物料档案_基本档案.物料名称, 物料档案_数量档案.物料单位    ";
			strSQL += @"FROM 生产控制_任务用料 ,     物料档案_基本档案 , 物料档案_控制档案 ,物料档案_数量档案 ";
			strSQL += @"WHERE ( 生产控制_任务用料.子项编号 = 物料档案_基本档案.物料编号 )  ";
			strSQL += @"and (物料档案_基本档案.物料编号=物料档案_数量档案.物料编号) ";
			strSQL = strSQL+"and 生产控制_任务用料.工序名称=@opCode and ( 生产控制_任务用料.生产订单号 = @orderNo )  ";
			strSQL = strSQL+"and( 生产控制_任务用料.生产订单行号 = @orderLine )and (物料档案_基本档案.物料编号= 物料档案_控制档案.物料编号)";
			DTable = FillTable(strSQL,"生产控制_物料档案_用料_子表",new string[]{"@opCode","@orderNo","@orderLine"},new string[]{opCode,orderNo,orderLine});
			ViewState.Add("DTable_Button"+i.ToString()+"4",DTable); 
		}

		/// <summary>
		/// Finds the clicked button cell, puts its context in Session, loads the current rows for
		/// that dialog into ViewState and Session, and opens the dialog page. Columns 4, 5 and 6
		/// lead to editrole_main_B_son, _son1 and _son2; clicks in other columns do nothing.
		/// </summary>
		private void  OnbtnClick(string cellName)
		{
			string strName;
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			int DataGridRow = DataGridPro1.theDataGrid.Items.Count;
			int DataGridColunm = DataGridPro1.theDataGrid.Columns.Count;
			for (int i = 0;i<DataGridRow;i++)
			{
				for(int j = 0;j<DataGridColunm;j++)
				{
					strName = "Name"+i.ToString()+"Row"+j.ToString();
					if (strName == cellName)
					{
						// Slots 0 to 5 hold the row, the column, the operation code, the order
						// number, the line and the edit flag.
						string[] array = new string[7];
						array[0] = i.ToString();
						array[1] = j.ToString();
						array[2] = DTable.Rows[i]["工序代号"].ToString();
						array[3] = ((string[])ViewState["senderNum"])[0].ToString();
						array[4] = ((string[])ViewState["senderNum"])[1].ToString();
						// The same array instance is in Session, so setting slot 5 to "ON" below
						// still reaches the dialog; "ON" appears whenever the Editing key exists.
						array[5] = "OFF";
						Session.Add("numberofButton",array);
						// Done before the column test, so infor_to_Button also runs for a click
						// that matches no dialog column.
						infor_to_Button(DTable,i);
						if(j==4)
						{
							if (ViewState["Editing"] != null)
								array[5] = "ON";

							// The freshly loaded rows become both the ViewState old snapshot and
							// the Session copy the dialog receives.
							Button4_DataGrid_Init(array[2],array[3],array[4],i);
							if (ViewState["DTable_Button"+i.ToString()+"4"] != null)
								Session["DTable_Button"+i.ToString()+"4"] = ViewState["DTable_Button"+i.ToString()+"4"];

							JSUtil.OpenDialog(this,"editrole_main_B_son.aspx",600,300,"editrole_main_B");
							return;
						}
						else if (j==5)
						{
							if (ViewState["Editing"] != null)
								array[5] = "ON";

							Button5_DataGrid_Init(array[2],array[3],array[4],i);

							if (ViewState["DTable_Button"+i.ToString()+"5"] != null)
								Session["DTable_Button"+i.ToString()+"5"] = ViewState["DTable_Button"+i.ToString()+"5"];

							JSUtil.OpenDialog(this,"editrole_main_B_son1.aspx",600,300,"editrole_main_B");
							return;
						}
						else if (j == 6)
						{
							if (ViewState["Editing"] != null)
								array[5] = "ON";

							Button6_DataGrid_Init(array[2],array[3],array[4],i);

							if (ViewState["DTable_Button"+i.ToString()+"6"] != null)
								Session["DTable_Button"+i.ToString()+"6"] = ViewState["DTable_Button"+i.ToString()+"6"];

							JSUtil.OpenDialog(this,"editrole_main_B_son2.aspx",600,300,"editrole_main_B");
							return;
						}
					}
				}
			}

		}

		/// <summary>
		/// Validates a 工序代号 typed in column 2 of a new row and fills that row from the posted
		/// values. The posted 工序号 is compared only with rows before this one: for row 3, a 工序号 of
		/// "30" that equals row 1's alerts and leaves the row and grid unchanged. A code not found
		/// in 工艺路线_工序隶属 also alerts and changes nothing.
		/// </summary>
		private void IsOnBlur(string cellName,string cellValue)
		{
            int DataGridRow=0;
			string strName1;
			string OPNOName = null;
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			for (int i = 0;i<DTable.Rows.Count;i++)
			{
				if ("Name"+i.ToString()+"Row2" == cellName)
				{
					DataGridRow = i;
					strName1 = "Name"+i.ToString()+"Row1";
					// Rows after i are not checked, so a duplicate entered in an earlier row is
					// only caught from the later one.
					for (int j = 0;j<i;j++)
					{
						if (Request.Form[strName1] == DTable.Rows[j]["工序号"].ToString())
						{
							JSUtil.Alert(this,"工序号重复！");
							return;
						}
					}

					SqlCommand myCommand = new SqlCommand();
					myCommand.Connection = sqlConnection1;
					// The shared connection is opened here and closed on both the miss and the hit
					// path, before the alert or the row update.
					sqlConnection1.Open();

					myCommand.CommandText = " SELECT 工序名称  from 工艺路线_工序隶属 where ( 工序编号 =@opCode ) ";
					AddParameter(myCommand,"@opCode",Request.Form[cellName]);

					SqlDataReader dr = myCommand.ExecuteReader();
					if (!dr.Read())
					{
						dr.Close();
						sqlConnection1.Close();
						JSUtil.Alert(this,"输入有错！");
						return;
					}
						OPNOName	= dr.GetString(0);
						dr.Close();
						sqlConnection1.Close();
						// The values are read from Request.Form, not from cellValue, so the stored
						// fields are the posted input texts.
						DTable.Rows[DataGridRow]["工序号"] = Request.Form[strName1];
						DTable.Rows[DataGridRow]["工序代号"] = Request.Form[cellName];
						DTable.Rows[DataGridRow]["工序名称"] = OPNOName;
				}
			}
			// Reached also when no row matches the cell name, so the grid is redrawn either way.
			DataGridShow(DTable);
			edit_DataGrid();
		}

		/// <summary>
		/// Removes the row whose cell in column 0, 9, 10, 11 or 12 is named in cellName, only from
		/// DTable; the database delete waits for end_edit's Cut branch.
		/// </summary>
		private void DataGridPro_DelRow(string cellName)
		{
			DTable  = (System.Data.DataTable)ViewState["DTable"];

			// At least one row always remains; with one row the request is ignored.
			if(DTable.Rows.Count <2)
				return;

			for (int i = 0;i<DTable.Rows.Count;i++)
			{
				if ("Name"+i.ToString()+"Row0" == cellName ||
					"Name"+i.ToString()+"Row9" == cellName ||
					"Name"+i.ToString()+"Row10" == cellName ||
					"Name"+i.ToString()+"Row11" == cellName ||
					"Name"+i.ToString()+"Row12" == cellName
					)
				{
					// After RemoveAt the later rows move up one index, but their new names no
					// longer match cellName, so only one row is removed.
					DTable.Rows.RemoveAt(i);
					DataGridShow(DTable);
				}
			}
		}
		
		/// <summary>
		/// Appends an empty row. Its column 0 renders as "&amp;nbsp;", which is how edit_DataGrid
		/// recognises it as new and gives it 工序号, 工序代号 and button inputs.
		/// </summary>
		private void btnAddrow()
		{	
			DTable  = (System.Data.DataTable)ViewState["DTable"];
			DTable.Rows.Add(DTable.NewRow());
			DataGridShow(DTable);
			edit_DataGrid();
		}

		/// <summary>
		/// Copies the posted input values into DTable, then re-submits the main-frame form.
		/// ViewState["Editing"] must exist here.
		/// </summary>
		private void DataGridPro_TOtable()
		{

			if (ViewState["Editing"].ToString() == "ON" ||
				(ViewState["edit_row"] != null && ViewState["edit_row"].ToString() != "Add"))
			{
				// Only rows added since the last save take 工序号 and 工序代号 from the form. For
				// example, with OldTableRowNum 3 and 5 grid rows, rows 3 and 4 read Name3Row1,
				// Name3Row2, Name4Row1 and Name4Row2.
				if (ViewState["edit_row"] != null && ViewState["edit_row"].ToString() == "Add")
				{
					int DataGridRow = DataGridPro1.theDataGrid.Items.Count;
					int OldTableRowNum = (int)ViewState["OldTableRowNum"];
					for (int i = OldTableRowNum;i < DataGridRow;i++)
					{
						DTable.Rows[i]["工序号"] = Request.Form["Name"+i.ToString()+"Row1"];
						DTable.Rows[i]["工序代号"] = Request.Form["Name"+i.ToString()+"Row2"];
					}		
				}

				// Columns 9 to 13 are read for every row, so an input missing from the post stores
				// the form's missing value in that column.
				for (int i = 0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					DTable.Rows[i]["准备批数"] = Request.Form["Name"+i.ToString()+"Row9"];
					DTable.Rows[i]["制造批量"] = Request.Form["Name"+i.ToString()+"Row10"];
					DTable.Rows[i]["单件工时"] = Request.Form["Name"+i.ToString()+"Row11"];	
					DTable.Rows[i]["准备工时"] = Request.Form["Name"+i.ToString()+"Row12"];
					DTable.Rows[i]["搬运工时"] = Request.Form["Name"+i.ToString()+"Row13"]; 
				}
			}

			JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");				
		}

		/// <summary>
		/// Writes the grid to 生产控制_任务工序 in one of three ways, chosen in this order: Cut deletes
		/// rows that were removed, Add inserts new rows, and plain edit updates the five numeric
		/// fields of every row. Each branch first pulls the posted inputs into DTable.
		/// </summary>
		private void end_edit()
		{
			// Nothing is written unless bg_edit turned edit mode on.
			if (ViewState["Editing"] == null)
				return;

			if (ViewState["edit_row"] != null && ViewState["edit_row"].ToString() == "Cut")
			{
				DTable  = (System.Data.DataTable)ViewState["DTable"];
				System.Data.DataTable DTable1 = (System.Data.DataTable)ViewState["DTables"];

				// Called before edit_row is removed, while the flag is still needed to pick the
				// rows to copy.
				DataGridPro_TOtable();
				ViewState.Remove("edit_row");

				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				sqlConnection1.Open();

				// The snapshot count and the current grid count are compared by 工序号 only. For
				// example, if 10, 20 and 30 were loaded and 20 was cut, only 20 is deleted.
				int OpenCount1 = DTable1.Rows.Count;
				int OpenCount2 = DataGridPro1.theDataGrid.Items.Count;
				String[] OpenArry = new String[OpenCount2];
				String[] OpdnCount = new String[OpenCount1];
				for (int i = 0;i < OpenCount1;i++)
				{
					OpdnCount[i] = DTable1.Rows[i]["工序号"].ToString();//原有的Table
				}

				for(int j = 0;j < OpenCount2;j++)
				{
					OpenArry[j] = DTable.Rows[j]["工序号"].ToString();//现有的Table
				}
					
				// x stays -1 only when no current row has the snapshot row's 工序号, and only those
				// rows are deleted.
				for (int i = 0;i < OpenCount1;i++)
				{
					int x = -1;
					for (int j = 0;j < OpenCount2;j++)
					{
						if (OpdnCount[i] == OpenArry[j])
						{
							x = 0;
						}
					}
					if (x == -1)
					{
						myCommand.Parameters.Clear();
						AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
						AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
						AddParameter(myCommand,"@opNo",DTable1.Rows[i]["工序号"].ToString());
						AddParameter(myCommand,"@opCode",DTable1.Rows[i]["工序代号"].ToString());
						myCommand.CommandText = @" DELETE FROM 生产控制_任务工序 WHERE 生产订单号 = @orderNo AND 生产订单行号 =@orderLine ";
						myCommand.CommandText = myCommand.CommandText + @"  AND 工序号 = @opNo and 工序名称=@opCode ";

						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,"修改生产控制_任务工序出错，出错原因为："+ex.Message.ToString());
							sqlConnection1.Close();
							return;
						}
					}
				}
				sqlConnection1.Close();

				// Moves the start of new rows to the current count, so a later Add branch inserts
				// only rows added after this save.
				ViewState["OldTableRowNum"] = DataGridPro1.theDataGrid.Items.Count;
				DataGridShow(DTable);
				return;
			}

			// Inserts the rows from OldTableRowNum up to the grid count with the order number and
			// line from senderNum and the posted values.
			if (ViewState["edit_row"] != null &&  ViewState["edit_row"].ToString() == "Add")
			{
				DTable  = (System.Data.DataTable)ViewState["DTable"];

				DataGridPro_TOtable();
				ViewState.Remove("edit_row");

				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				sqlConnection1.Open();

				int DataGridRow = DataGridPro1.theDataGrid.Items.Count;
				int OldTableRowNum = (int)ViewState["OldTableRowNum"];
				for (int i = OldTableRowNum;i < DataGridRow;i++)
				{
					myCommand.Parameters.Clear();
					AddParameter(myCommand,"@orderNo",((string[])ViewState["senderNum"])[0]);
					AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
					AddParameter(myCommand,"@opNo",DTable.Rows[i]["工序号"].ToString());
					AddParameter(myCommand,"@opCode",DTable.Rows[i]["工序代号"].ToString());
					AddParameter(myCommand,"@uid",Session["uid"].ToString());
					// The modification date is today's date as a short date string in the server's
					// culture, without a time part.
					AddParameter(myCommand,"@modDate",System.DateTime.Today.ToShortDateString());
					AddParameter(myCommand,"@batches",DTable.Rows[i]["准备批数"]);
					AddParameter(myCommand,"@lot",DTable.Rows[i]["制造批量"]);
					AddParameter(myCommand,"@unitHours",DTable.Rows[i]["单件工时"]);
					AddParameter(myCommand,"@prepHours",DTable.Rows[i]["准备工时"]);
					AddParameter(myCommand,"@moveHours",DTable.Rows[i]["搬运工时"]);
					myCommand.CommandText =@" INSERT INTO   生产控制_任务工序  ( 生产订单号, 生产订单行号,工序号, 工序名称,  修改人, 修改日期,";
					myCommand.CommandText = myCommand.CommandText +" 准备批数,制造批量, 单件工时, 准备工时,搬运工时 ) VALUES (@orderNo,@orderLine";
					myCommand.CommandText = myCommand.CommandText+", @opNo,@opCode,";
					myCommand.CommandText = myCommand.CommandText+"@uid,@modDate,";
					myCommand.CommandText = myCommand.CommandText + "@batches,@lot,";
					myCommand.CommandText = myCommand.CommandText + "@unitHours,@prepHours, " ;
					myCommand.CommandText = myCommand.CommandText + "@moveHours)";
	

					try
					{
						myCommand.ExecuteNonQuery();
						// Column 0 is filled with the order number only after a successful insert,
						// so a row saved this way renders like a loaded row on the next draw.
						DTable.Rows[i][0]= ((string[])ViewState["senderNum"])[0];
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"修改生产控制_任务工序出错，出错原因为："+ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}
				}
				sqlConnection1.Close();

				// Without this update the same rows would be inserted again by the next Add save.
				ViewState["OldTableRowNum"] = DataGridPro1.theDataGrid.Items.Count;
				DataGridShow(DTable);
				return;
			}
			// Plain edit mode: every row is updated by its own 生产订单号, the senderNum line, 工序号 and
			// 工序代号, and Editing is cleared first.
			if (ViewState["Editing"].ToString() == "ON")
			{
				DTable  = (System.Data.DataTable)ViewState["DTable"];

				DataGridPro_TOtable();
				ViewState.Remove("Editing");

				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				sqlConnection1.Open();

				for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
				{
					myCommand.Parameters.Clear();
					AddParameter(myCommand,"@modDate",System.DateTime.Today.ToShortDateString());
					AddParameter(myCommand,"@uid",Session["uid"].ToString());
					AddParameter(myCommand,"@batches",DTable.Rows[i]["准备批数"].ToString());
					AddParameter(myCommand,"@lot",DTable.Rows[i]["制造批量"].ToString());
					AddParameter(myCommand,"@unitHours",DTable.Rows[i]["单件工时"].ToString());
					AddParameter(myCommand,"@prepHours",DTable.Rows[i]["准备工时"].ToString());
					AddParameter(myCommand,"@moveHours",DTable.Rows[i]["搬运工时"].ToString());
					// The row's own 生产订单号 is used for the key, so rows added in this request,
					// whose column 0 is still empty, match nothing.
					AddParameter(myCommand,"@rowOrderNo",DTable.Rows[i]["生产订单号"].ToString());
					AddParameter(myCommand,"@orderLine",((string[])ViewState["senderNum"])[1]);
					AddParameter(myCommand,"@opNo",DTable.Rows[i]["工序号"].ToString());
					AddParameter(myCommand,"@opCode",DTable.Rows[i]["工序代号"].ToString());
					myCommand.CommandText = @" UPDATE 生产控制_任务工序 ";
					myCommand.CommandText = myCommand.CommandText + " SET     修改日期 =@modDate, ";
					myCommand.CommandText = myCommand.CommandText + " 修改人 =@uid"
						+ ", 准备批数 =@batches"	
						+ ",制造批量=@lot,";
					myCommand.CommandText = myCommand.CommandText + " 单件工时=@unitHours,"
						+ "准备工时=@prepHours"
						+ ",搬运工时=@moveHours";
					myCommand.CommandText = myCommand.CommandText 
						+ " WHERE    生产订单号 =@rowOrderNo" 
						+ @"    AND     生产控制_任务工序.生产订单行号=@orderLine"
						+ " AND 工序号 =@opNo" 
						+ @" AND 工序名称=@opCode";					
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,ex.Message.ToString());
						sqlConnection1.Close();
						return;
					}
				}
				sqlConnection1.Close();
				DataGridShow(DTable);
			}			
		}

		/// <summary>
		/// Gives DTable the grid's column layout with no rows; WHERE 1=2 returns the selected
		/// columns and never a row.
		/// </summary>
		private void Table_Init()
		{
			string strSQL = " SELECT DISTINCT  生产控制_任务工序.生产订单号 ,";
			strSQL += " 生产控制_任务工序.工序号 , 生产控制_任务工序.工序名称 as 工序代号,   工艺路线_工序隶属.工序名称 , 用料='', 资源='',";
			strSQL += "  备注='',     生产控制_任务工序.预计开工日,  生产控制_任务工序.预计完工日 ,生产控制_任务工序.准备批数 ,生产控制_任务工序.制造批量 ,生产控制_任务工序.单件工时 ,生产控制_任务工序.准备工时 , 生产控制_任务工序.搬运工时 ";
			strSQL += " FROM     生产控制_任务工序 , 工艺路线_工序隶属 ";
			strSQL += " WHERE 1=2";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"生产控制_任务工序");

			// Any table already held in the field is emptied before the field points to the new
			// empty table.
			if (DTable != null)
			{
				DTable.Clear();
			}

			// Stored in ViewState so later requests work on this empty table; senderNum and the
			// snapshot keys are not touched.
			DTable = db.theDataSet.Tables["生产控制_任务工序"];
			ViewState["DTable"] = DTable;
			DataGridShow(DTable);
		}

		/// <summary>
		/// Turns rendered cells into inputs after a rebind. Rows whose column 0 shows text are
		/// loaded rows and get editable inputs only in columns 9 to 13. Rows whose column 0 shows
		/// "&amp;nbsp;" are new and get inputs in columns 1, 2 and 9 to 13, buttons in 4 to 6, and
		/// the order number in column 0.
		/// </summary>
		private void edit_DataGrid()
		{
			string strName = "";
			DTable  = (System.Data.DataTable)ViewState["DTable"];

			int DataGridRow = DataGridPro1.theDataGrid.Items.Count;
			int DataGridColunm = DataGridPro1.theDataGrid.Columns.Count;
	
			for (int i = 0;i<DataGridRow;i++)
			{
				// A BoundColumn renders an empty or null value as "&nbsp;", which is how a row
				// without an order number is recognised.
				if (DataGridPro1.theDataGrid.Items[i].Cells[0].Text != "&nbsp;")
				{	
					
					for(int j = 0;j<DataGridColunm;j++)
					{
						strName = "Name"+i.ToString()+"Row"+j.ToString();
						if (j == 0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strName);
							DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
						}

						// Each input's name and onchange argument is its NameiRowj, the name that
						// Onchang, DataGridPro_TOtable and DataGridPro_DelRow look for.
						if (j == 9 || j == 10 || j== 11 || j == 12 || j == 13)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("id",strName);
							DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeyup","MyOnKeyUp()");
							DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeydown","MyOnKeyDown()");
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
							if(j == 9)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this)\">",strName,DTable.Rows[i]["准备批数"].ToString(),strName,strName);
								strName="";
							}

							if (j == 10)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this)\">",strName,DTable.Rows[i]["制造批量"].ToString(),strName,strName);
								strName="";
							}

							if( j== 11)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this)\">",strName,DTable.Rows[i]["单件工时"].ToString(),strName,strName);
								strName="";
							}
							if(j == 12)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this)\">",strName,DTable.Rows[i]["准备工时"].ToString(),strName,strName);
								strName="";
							}
							if ( j == 13)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this)\">",strName,DTable.Rows[i]["搬运工时"].ToString(),strName,strName);
								strName="";
							}
						}
					}				
				}
				else
				{
					// New rows are drawn only when an order is chosen; without senderNum the
					// method alerts and stops at the first new row.
					for (int j = 0;j<DataGridColunm;j++)
					{
						strName = "Name"+i.ToString()+"Row"+j.ToString();
						if (j == 0)
						{
							if (ViewState["senderNum"] == null)
							{
								JSUtil.Alert(this,"请选择生产定单号 ！");
								return;
							}
							if (j == 0)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
								DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
								DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strName);
								DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
								DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							}
						}
						// The button cells are rewritten here because rendering text into the
						// other cells does not restore them.
						if (j == 4 || j == 5 || j == 6)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \"  value=\". . . . . .\"  type=\"button\" OnClick=\"return Onclick('{1}')\">",strName,strName);
						}
						// Values are read by the column's HeaderText, which equals its DataField,
						// and a database null is shown as 0.
						if (j == 1 || j == 2 || j == 9 || j == 10 || j== 11 || j == 12 || j == 13)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("id",strName);
							DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeyup","MyOnKeyUp()");
							DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeydown","MyOnKeyDown()");
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this)\">",strName,DTable.Rows[i][DataGridPro1.theDataGrid.Columns[j].HeaderText]==DBNull.Value?(object)0:DTable.Rows[i][DataGridPro1.theDataGrid.Columns[j].HeaderText],strName,strName);
							
							if(j==2)
							{
								// Only the code input has the onblur hook, which leads back to
								// Page_Load's bl branch and then to IsOnBlur.
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onblur=\"Blur('{3}',this)\" onchange=\"Chang('{4}',this)\">",strName,HttpUtility.HtmlEncode(DTable.Rows[i]["工序代号"].ToString()),strName,strName,strName);
							}
							strName="";
						}
						
					}
					// Writing the order number into column 0 marks the row for display; DTable's
					// own column is set only after a successful insert in end_edit.
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text = ((string[])ViewState["senderNum"])[0];
				}
			}
		}

		/// <summary>
		/// Loads one order line's 生产控制_任务工序 rows with their 工艺路线_工序隶属 names and the approved
		/// order's sales fields. It makes them both the working table and the snapshot, and records
		/// how many rows were loaded.
		/// </summary>
		private void DataGridPro_Init(string orderNo,string orderLine)
		{
			string strSQL = " SELECT DISTINCT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号 ,  生产控制_任务工序.生产数量 ,  生产控制_任务工序.物料编号,";
			strSQL += " 生产控制_任务工序.工序号   , 生产控制_任务工序.工序名称 as 工序代号 ,  工艺路线_工序隶属.工序名称 , 用料='', 资源='',";
			// 用料, 资源 and 备注 are empty placeholders that keep the table's columns in line with the
			// grid's button columns.
			strSQL += "      生产控制_任务工序.预计开工日,  生产控制_任务工序.预计完工日 ,生产控制_任务工序.准备批数 ,生产控制_任务工序.制造批量 ,生产控制_任务工序.单件工时 ,生产控制_任务工序.准备工时 , 生产控制_任务工序.搬运工时,生产控制_任务工序.工序优先, 生产控制_已审订单.销售订单号,生产控制_已审订单.销售订单行号  ,生产控制_任务工序.创建日期, 备注='' ";
			strSQL += " FROM     生产控制_任务工序 , 工艺路线_工序隶属 ,生产控制_已审订单";
			strSQL = strSQL + " WHERE ( 生产控制_任务工序.工序名称 = 工艺路线_工序隶属.工序编号 ) and( ( 生产控制_任务工序.生产订单号 = @orderNo ) and  " 
				+" (生产控制_已审订单.生产订单号=生产控制_任务工序.生产订单号) and   (生产控制_已审订单.行号=生产控制_任务工序.生产订单行号)";
			strSQL = strSQL + " and  ( 生产控制_任务工序.生产订单行号 = @orderLine ) ) ORDER BY 生产控制_任务工序.生产订单号   ASC, ";
			strSQL += "  生产控制_任务工序.工序号  ASC     ";

			// Inner joins mean an operation row without a matching 工艺路线_工序隶属 row or approved-order
			// row is not loaded.
			DTable = FillTable(strSQL,"生产控制_任务工序",new string[]{"@orderNo","@orderLine"},new string[]{orderNo,orderLine});
			DataGridShow(DTable);

			// The working table and the snapshot start as the same table; the Cut branch in
			// end_edit compares them by 工序号.
			ViewState["DTable"] = DTable;
			ViewState["DTables"] = DTable;
			// New rows start at this index; for example, 4 loaded rows make added rows begin at
			// index 4.
			ViewState["OldTableRowNum"] = DTable.Rows.Count;
		}

		/// <summary>
		/// Binds a table to the grid and turns columns 4, 5 and 6 of every row into "......"
		/// buttons that pass their own NameiRowj. Any inputs drawn earlier are lost, so
		/// edit_DataGrid must run afterwards in edit mode.
		/// </summary>
		private void DataGridShow(System.Data.DataTable DT)
		{
			// Binding recreates every cell, so cell changes from earlier in the request do not
			// survive it.
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();	
			int DataGridRow = DataGridPro1.theDataGrid.Items.Count;
			int DataGridColunm = DataGridPro1.theDataGrid.Columns.Count;

			string strName = "";
			for (int i = 0; i < DataGridRow; i++)
			{
				for (int j = 0; j < DataGridColunm; j++)
				{
					strName = "Name" + i.ToString() + "Row" + j.ToString();
					if (j == 4 || j == 5 || j == 6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \"  value=\". . . . . .\"  type=\"button\" OnClick=\"return Onclick('{1}')\">",strName,strName);
					}
				}
			}
		}

        
		private void editrol_main_B_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;

			#region 绑定表头
			// The order of this list fixes every column index used in this class, and each header
			// equals its data field, which edit_DataGrid relies on.
			string[] columnNames = {"生产订单号","工序号","工序代号","工序名称","用料","资源","备注",
							   "预计开工日","预计完工日","准备批数","制造批量","单件工时","准备工时","搬运工时"
							   };
			foreach (string st in columnNames)
			{
				System.Web.UI.WebControls.BoundColumn boCol = new System.Web.UI.WebControls.BoundColumn();
				boCol.HeaderText = st;
				boCol.DataField = st;
				// The two key columns get the MustFillItem style class on their headers.
				if(st == "生产订单号" || st == "工序号")
				 boCol.HeaderStyle.CssClass = "MustFillItem";               
				DataGridPro1.theDataGrid.Columns.Add(boCol);
			}
			#endregion
		}

		/// <summary>
		/// Re-emits the HiddenCommonLocation field on every render with the value just posted, so
		/// the client's last cell location survives each round trip.
		/// </summary>
		private void editrole_main_B_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
		}
	}
}
