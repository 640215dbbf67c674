/*
 * Serves a lower frame that lists either the ROP set (计划管理_重订货计划) or the MRP set (计划管理_物料需求计划) in
 * a DataGridPro, and applies edit, add and delete commands to it. During Init, InitContent takes
 * the set from Session["planedit_Sign"] (ROP on a first load), stores it in ViewState and the
 * hidden fields, and adds the matching grid columns. Page_Load then wires the SQL objects, runs
 * the one command the top frame left in Session["planedit_top_EventArgs"], and rebinds the grid so
 * the result shows. Edit and add forms are input boxes injected into one grid row and read back
 * from Request.Form on the confirming postback. Selections store first-column keys and resubmit
 * the top frame's form.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// planedit_down 的摘要说明。
	/// </summary>
	public class planedit_down : System.Web.UI.Page
	{
		/// <summary>
		/// The four commands share theSqlConnection once PrepareSqlOperation has run. The select
		/// command feeds theSqlDataAdapter.Fill, and both inserts and updates run through
		/// theSqlUpdateCommand.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// Server copy of the chosen set name, written in InitContent.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtHidden;
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
			if(ViewState["planedit_Sign"]!=null)
			{
				// Pushes the set kept in ViewState into the browser's txtClientHidden field on
				// every request, so the client field matches the set the server shows.
				JSUtil.ExecuteStartup(this, "document.all.txtClientHidden.value = \"" 
					+ ViewState["planedit_Sign"].ToString() +"\"");
			}
        
			// Must run before any bind, save or delete below, because it gives every command its
			// connection.
			PrepareSqlOperation();
			if(!this.IsPostBack) {
				// A first load has no set in ViewState, so the ROP list is bound here and the bind
				// at the end is skipped.
				ROPBindTable();
			}
			
			// Event delegates are not kept between requests, so the selection handler is attached
			// on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// The top frame leaves one command here. Each case removes it so it runs once and is
			// not repeated on the next postback.
			if(Session["planedit_top_EventArgs"]!=null) 
			{
				switch(Session["planedit_top_EventArgs"].ToString()) 
				{
					// Turns selection off and hooks the handler that turns the first selected row
					// into input boxes. The hook acts in the rebind at the end of Page_Load, which
					// is why that bind comes after this switch.
					case "planedit_StartEdit":
						DataGridPro1.bAllowMultiSelection = false;
						DataGridPro1.bAllowSelection = false;
						Session.Remove("planedit_top_EventArgs");
                        DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(DataGridPro1_Edit_ItemDataBound);
						break;
					// The confirming postback carries the INPUTDATA boxes. Saving before the
					// rebind below lets the grid show the updated row.
					case "planedit_SureEdit":
						DataGridPro1.bAllowMultiSelection = true;
						DataGridPro1.bAllowSelection = true;
						Session.Remove("planedit_top_EventArgs");
						SaveEditContent();
						break;
					case "planedit_CancelEdit":
						DataGridPro1.bAllowMultiSelection = true;
						DataGridPro1.bAllowSelection = true;
						Session.Remove("planedit_top_EventArgs");
						break;
					// Hooks the DataBinding handler, which gives an empty table a blank row, and
					// the row handler that turns row 0 into ADDDATA boxes.
					case "planedit_StartAdd":
						DataGridPro1.bAllowMultiSelection = false;
						DataGridPro1.bAllowSelection = false;
						Session.Remove("planedit_top_EventArgs");
						DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(DataGridPro1_Add_ItemDataBound);
						DataGridPro1.theDataGrid.DataBinding+= new EventHandler(DataGridPro1_Add_DataBinding);
						break;
					case "planedit_SureAdd":
						DataGridPro1.bAllowMultiSelection = true;
						DataGridPro1.bAllowSelection = true;
						Session.Remove("planedit_top_EventArgs");
						SaveAddContent();
						break;
					case "planedit_CancelAdd":
						DataGridPro1.bAllowMultiSelection = true;
						DataGridPro1.bAllowSelection = true;
						Session.Remove("planedit_top_EventArgs");
						break;
					// Deletes the keys the last selection stored in ViewState, before the rebind
					// shows the remaining rows.
					case "DeleteSelect":
						DataGridPro1.bAllowMultiSelection = true;
						DataGridPro1.bAllowSelection = true;
                        Session.Remove("planedit_top_EventArgs"); 
						DeleteSelectData();
						break;
					default:
						break;
				}
			}

			// A postback binds the list of the set chosen; a first load has bound ROP above.
			if(ViewState["planedit_Sign"]!=null)
			{
				switch(ViewState["planedit_Sign"].ToString()) 
				{
					case "ROP":
						ROPBindTable();
						break;
					case "MRP":
						MRPBindTable();
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// InitializeComponent has to attach planedit_down_Init before base.OnInit raises Init.
		/// Otherwise InitContent would not run and no columns would be added.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.planedit_down_Init);
		}
    
		/// <summary>
		/// Takes the connection string from the BrametraSqlConnectionString app setting, points the
		/// four commands at it and the adapter at the commands. The DataSet compares strings
		/// case-sensitively.
		/// </summary>
		private void PrepareSqlOperation() 
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theDataSet.CaseSensitive = true;
        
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
		/// Loads every row of the ROP table into theDataSet and binds its default view. Fill opens
		/// and closes the closed connection itself. On failure it alerts and returns, leaving the
		/// grid unbound.
		/// </summary>
		private void ROPBindTable()
		{
			string sqlcmd = " SELECT 物料编号, 需求数量, 需求日期, 开始日期, 备注 "
				+ "FROM 计划管理_重订货计划";
			theSqlSelectCommand.CommandText = sqlcmd;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "计划管理_重订货计划");
			}
			catch (Exception)
			{
				JSUtil.Alert(this, "[计划管理_重订货计划]取数据不成功，重新再来。");
				return;
			}
    
			DataView theDataView = theDataSet.Tables["计划管理_重订货计划"].DefaultView;

			DataGridPro1.DataSource = theDataView;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Works like ROPBindTable for the eleven MRP columns. The select list matches the column
		/// array InitContent uses for the MRP set.
		/// </summary>
		private void MRPBindTable() 
		{
			string sqlcmd = "SELECT 物料编号, 需求日期, 分配数量, 在单数量, 计划库存, 毛需求, "
				+ "净需求, MRP计划, 开始日期, BOM级次, 备注 FROM 计划管理_物料需求计划 ";
			theSqlSelectCommand.CommandText = sqlcmd;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "计划管理_物料需求计划");
			}
			catch (Exception) 
			{
				JSUtil.Alert(this, "[计划管理_物料需求计划]取数据不成功，重新再来。");
				return;
			}
    
			DataView theDataView = theDataSet.Tables["计划管理_物料需求计划"].DefaultView;

			DataGridPro1.DataSource = theDataView;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Turns a missing or empty form value into DBNull, so the column is stored as NULL. Other
		/// text goes to SQL Server as a string, which converts it to the column's type. E.g. ""
		/// gives DBNull.Value and "12" stays "12".
		/// </summary>
		private static object ToDbValue(string value)
		{
			if(value == null || value.Length == 0)
			{
				return DBNull.Value;
			}
			return value;
		}

		private void SaveAddContent() 
		{
			// Without a row there is no cell count to read the form by.
			if(DataGridPro1.theDataGrid.Items.Count <= 0) 
			{
				JSUtil.Alert(this, "没有保存任何数据");
				return;
			}
			string sqlcmd;
			int intColCount,idx;
			intColCount = DataGridPro1.theDataGrid.Items[0].Cells.Count;
			string[] sqlAddContent = new string[intColCount];
			for(idx=0; idx<intColCount; idx++) 
			{
				// A box that was not posted gives null, which ToDbValue stores as NULL.
				if(Request.Form["ADDDATA"+ idx.ToString()] != null)
				{
					sqlAddContent[idx] = Request.Form["ADDDATA"+ idx.ToString()].ToString().Trim();
				}
				else
				{
					sqlAddContent[idx] = null;
				}
			}

			if(ViewState["planedit_Sign"]!=null)
			{
				switch(ViewState["planedit_Sign"].ToString())
				{
					case "ROP":
						sqlcmd = " INSERT INTO  计划管理_重订货计划 (物料编号,需求数量,需求日期, 开始日期, 备注) "
							+ "VALUES(@p0, @p1, @p2, @p3, @p4)";
						break;
					case "MRP":
						sqlcmd = " INSERT INTO 计划管理_物料需求计划 (物料编号,需求日期, 分配数量, 在单数量, 计划库存,毛需求,净需求,MRP计划,开始日期,BOM级次,备注) "
							+ "VALUES(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10) ";
						break;
					default:
						// An unknown set returns without a message; only a missing set alerts.
						return;
				}
			}
			else 
			{
				JSUtil.Alert(this,"没有保存任何数据");
				return;
			}

			// Opened here and closed after ExecuteNonQuery, on both its success and its failure
			// path.
			theSqlConnection.Open();

			theSqlUpdateCommand.CommandText = sqlcmd;
			theSqlUpdateCommand.Parameters.Clear();
			for(idx=0; idx<sqlAddContent.Length; idx++) 
			{
				theSqlUpdateCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p" + idx.ToString(), ToDbValue(sqlAddContent[idx])));
			}
			try 
			{
				theSqlUpdateCommand.ExecuteNonQuery();
			}
			catch (Exception ex) 
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "保存数据不成功,可能是输入的值不符\n" + ex.ToString());
				return;
			}
			theSqlConnection.Close();
			
		}

		private void SaveEditContent()
		{
			if(DataGridPro1.theDataGrid.Items.Count <= 0) 
			{
				JSUtil.Alert(this, "没有保存任何数据"); 
				return;
			}

			string sqlcmd;
			int intColCount,idx;
			intColCount = DataGridPro1.theDataGrid.Items[0].Cells.Count;
			string[] sqlUpdateContent = new string[intColCount];
			for(idx=0; idx<intColCount; idx++) 
			{
				if(Request.Form["INPUTDATA"+ idx.ToString()] != null)
				{
					sqlUpdateContent[idx] = Request.Form["INPUTDATA"+ idx.ToString()].ToString().Trim();
				}
				else
				{
					sqlUpdateContent[idx] = null;
				}
			}

			if(ViewState["planedit_Sign"]!=null)
			{
				switch(ViewState["planedit_Sign"].ToString())
				{
					case "ROP":
						sqlcmd 	= " UPDATE 计划管理_重订货计划 SET  需求数量=@p1, 需求日期=@p2, 开始日期=@p3, 备注=@p4 "
							+ "WHERE 物料编号 = @p0";
						break;
					case "MRP":
						sqlcmd  = " UPDATE 计划管理_物料需求计划 SET  需求日期=@p1, 分配数量=@p2, 在单数量=@p3, "
							+ "计划库存=@p4,毛需求=@p5,净需求=@p6,MRP计划=@p7,开始日期=@p8,"
							+ "BOM级次=@p9,备注=@p10 WHERE 物料编号 = @p0";
						break;
					default:
						return;
				}
			}
			else 
			{
				JSUtil.Alert(this,"没有保存任何数据");
				return;
			}

			theSqlConnection.Open();

			theSqlUpdateCommand.CommandText = sqlcmd;
			theSqlUpdateCommand.Parameters.Clear();
			for(idx=0; idx<sqlUpdateContent.Length; idx++) 
			{
				theSqlUpdateCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p" + idx.ToString(), ToDbValue(sqlUpdateContent[idx])));
			}
			try 
			{
				theSqlUpdateCommand.ExecuteNonQuery();			
			}
			catch (Exception ex) 
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "保存数据不成功,可能是输入的值不符\n" + ex.ToString());
				return;
			}
			theSqlConnection.Close();			
			
		}

		/// <summary>
		/// Collects cell 0 (物料编号) of every selected row, in the order GetFirstSelectedItemIndex and
		/// GetNextSelectedItemIndex return them. It then submits the planedit_top form in
		/// frame_top.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(
			ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			// With nothing selected the top form is still submitted, but no keys are stored.
			if(DataGridPro1.SelectedItemCount == 0) 
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].planedit_top");
				return;
			}
			string[] arrSelection = new string[DataGridPro1.SelectedItemCount];
			int idx, rowIdx;
			int CellIdx = 0;
			rowIdx = DataGridPro1.GetFirstSelectedItemIndex();
			// DataGridPro1_Edit_ItemDataBound later turns the row at this index into the edit
			// form.
			ViewState.Add("planeditFirstIndex", rowIdx);
			
			arrSelection[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[rowIdx].Cells[CellIdx]);
			
			// Slot 0 is filled above, so this runs SelectedItemCount-1 times. For three selected
			// rows it fills slots 1 and 2.
			for(idx=1; idx<=arrSelection.GetUpperBound(0); idx++) 
			{
				rowIdx = DataGridPro1.GetNextSelectedItemIndex();
				arrSelection[idx] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[rowIdx].Cells[CellIdx]);
			}

			Session.Add("mrpPlaneditSelection", arrSelection);
			// DeleteSelectData reads this ViewState copy on the next postback.
			ViewState.Add("mrpPlaneditSelection", arrSelection);

			JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].planedit_top");
		}

		private void DeleteSelectData() 
		{
			if(ViewState["mrpPlaneditSelection"] == null) 
			{
				JSUtil.Alert(this, "请选择若干条记录");
				return;
			}

			if(((string[])ViewState["mrpPlaneditSelection"]).Length <= 0) 
			{
				JSUtil.Alert(this, "请选择若干条记录");
				return;
			}
			
			theSqlConnection.Open();
			
			int intRowAffect = 0;
			string sqlcmd;
			if(ViewState["planedit_Sign"]!=null)
			{
				switch(ViewState["planedit_Sign"].ToString())
				{
					case "ROP":
						sqlcmd = "DELETE FROM 计划管理_重订货计划 WHERE  ( ";
						for(int idx =0; idx< ((string[])ViewState["mrpPlaneditSelection"]).Length; idx++) 
						{
							sqlcmd += " 物料编号 = @d" + idx.ToString() + "  OR";
						}
						sqlcmd += " 物料编号 IS NULL )";

						break;
					case "MRP":
						sqlcmd = "DELETE FROM 计划管理_物料需求计划 WHERE  ( ";
						for(int idx =0; idx< ((string[])ViewState["mrpPlaneditSelection"]).Length; idx++) 
						{
							sqlcmd += " 物料编号 = @d" + idx.ToString() + "  OR";
						}
						sqlcmd += " 物料编号 IS NULL )";
						break;
					default:
						return;
				}
			}
			else 
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "没有删除任何数据");
				return;
			}

			theSqlDeleteCommand.CommandText = sqlcmd;
			theSqlDeleteCommand.Parameters.Clear();
			string[] arrSelection = (string[])ViewState["mrpPlaneditSelection"];
			for(int idx =0; idx< arrSelection.Length; idx++) 
			{
				// A null key is sent as an empty string, so it can only match an empty 物料编号.
				theSqlDeleteCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@d" + idx.ToString(), arrSelection[idx] == null ? "" : arrSelection[idx]));
			}
			
			try 
			{
			  // The log is written only after the delete has run. Substring(11,12) skips the 11
			  // characters of "DELETE FROM" and takes the following space plus the table name: the
			  // ten-character ROP name and a trailing space, or the eleven-character MRP name.
			  intRowAffect = theSqlDeleteCommand.ExecuteNonQuery();	
				//功能: 写入数据操作日志
				//参数： 用户ID, 客户端IP地址,操作类型编号, 表单编号, 事件备注
				//客户端IP可以使用Request.UserHostAddress来获取
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,153,null,"删除"+sqlcmd.Substring(11,12)+"数据成功！");
			}
			catch
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "[计划管理_MRP预测]删除数据不成功");
				return;
			}
			theSqlConnection.Close();
		
			JSUtil.Alert(this, sqlcmd.Substring(11,12) + "删除数据成功行数" + intRowAffect.ToString());
		}
		/// <summary>
		/// Turns the row at planeditFirstIndex into text boxes named INPUTDATA0..n, each holding
		/// its cell's text. Box 0 is readonly because SaveEditContent uses it as the WHERE key.
		/// Header rows and cells already holding an &lt;INPUT are skipped, and with no stored index
		/// nothing changes.
		/// </summary>
		private void DataGridPro1_Edit_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemType != ListItemType.Header && !e.Item.Cells[0].Text.StartsWith("<INPUT") && ViewState["planeditFirstIndex"]!=null) 
			{
				int idx;
				if(e.Item.ItemIndex.Equals(int.Parse(ViewState["planeditFirstIndex"].ToString()))) 
				{
					e.Item.Cells[0].Controls.Add(new LiteralControl(String.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='INPUTDATA{1}' readonly>",ToAttributeValue(e.Item.Cells[0].Text),0)));
					for(idx=1; idx<e.Item.Cells.Count;idx++) 
					{
						e.Item.Cells[idx].Controls.Add(new LiteralControl(String.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='INPUTDATA{1}' >",ToAttributeValue(e.Item.Cells[idx].Text),idx)));
					}//for
				}//if
			}//if
		}

		/// <summary>
		/// An empty table gets one blank line to bind, so that there is a first row for
		/// DataGridPro1_Add_ItemDataBound to turn into the add form.
		/// </summary>
		private void DataGridPro1_Add_DataBinding(object sender, EventArgs e)
		{
			DataView theDataView = DataGridPro1.theDataGrid.DataSource as DataView;
			if(theDataView != null && theDataView.Count == 0)
			{
				theDataView.Table.Rows.Add(theDataView.Table.NewRow());
			}
		}

		/// <summary>
		/// Turns row 0 into ADDDATA0..n boxes prefilled with that row's cell text. For an empty
		/// table, row 0 is the blank row added by DataGridPro1_Add_DataBinding. Header rows and
		/// cells already holding an &lt;INPUT are skipped.
		/// </summary>
		private void DataGridPro1_Add_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemType != ListItemType.Header && !e.Item.Cells[0].Text.StartsWith("<INPUT")) 
			{
				int idx;
				if(e.Item.ItemIndex.Equals(0)) 
				{
					for(idx=0; idx<e.Item.Cells.Count;idx++) 
					{
						e.Item.Cells[idx].Controls.Add(new LiteralControl(String.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}' >",ToAttributeValue(e.Item.Cells[idx].Text),idx)));
					}//for
				}
			}
		}

		/// <summary>
		/// A null cell text gives an empty attribute value.
		/// </summary>
		private static string ToAttributeValue(string text)
		{
			if(text == null)
			{
				return String.Empty;
			}
			// Cell text is already HTML-encoded by the grid. It is decoded first, so that encoding
			// again for the attribute does not double-escape entities like &amp;.
			return HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(text));
		}

		private void ClientInit()
		{
			string[] MRP = {"物料编号","需求数量","需求日期","开始日期","备注"};
			string[]  ROP = {"物料编号","需求日期","分配数量","在单数量","计划库存","毛需求","净需求","MRP计划",
				"开始日期","BOM级次","备注"};
			
			

			if(Session["planedit_Sign"]!=null)
			{
				ViewState.Add("planedit_Sign",Session["planedit_Sign"]);
			}

			int dataGridColIndex;
			if(!this.IsPostBack) 
			{
				ViewState.Add("planedit_Sign" ,"ROP");
				for(dataGridColIndex=0; dataGridColIndex<=MRP.GetUpperBound(0); dataGridColIndex++) 
				{	
					BoundColumn theBoundColumn = new BoundColumn();
					theBoundColumn.HeaderText = MRP[dataGridColIndex]; 
					theBoundColumn.DataField = MRP[dataGridColIndex];  
					DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
				}//for
			}
			switch(Request["txtClientHidden"])
			{
				case "ROP":
					for(dataGridColIndex=0; dataGridColIndex<=MRP.GetUpperBound(0); dataGridColIndex++) 
					{	
						BoundColumn theBoundColumn = new BoundColumn();
						theBoundColumn.HeaderText = MRP[dataGridColIndex]; 
						theBoundColumn.DataField = MRP[dataGridColIndex];  
						DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
					}
					break;
				case "MRP":
					for(dataGridColIndex=0; dataGridColIndex<=ROP.GetUpperBound(0); dataGridColIndex++) 
					{	
						BoundColumn theBoundColumn = new BoundColumn();
						theBoundColumn.HeaderText = ROP[dataGridColIndex]; 
						theBoundColumn.DataField = ROP[dataGridColIndex];  
						DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Runs in Init, before Page_Load binds, so the grid's columns exist when data is bound. On
		/// a postback it copies Session["planedit_Sign"] into txtHidden, the client field and
		/// ViewState, and adds that set's columns. Case "ROP" adds the five columns of the array
		/// named MRP, and "MRP" adds the eleven of the array named ROP, matching the select lists
		/// of ROPBindTable and MRPBindTable.
		/// </summary>
		private void InitContent() 
		{
			string[] MRP = {"物料编号","需求数量","需求日期","开始日期","备注"};
			string[]  ROP = {"物料编号","需求日期","分配数量","在单数量","计划库存","毛需求","净需求","MRP计划",
				"开始日期","BOM级次","备注"};

			// A first load shows ROP: the set the toolbar left in Session on an earlier opening
			// is dropped, or its columns and rows would come on top of ROP's.
			if(!this.IsPostBack)
				Session.Remove("planedit_Sign");
			if(Session["planedit_Sign"]!=null) 
			{
				txtHidden.Value = Session["planedit_Sign"].ToString();
				JSUtil.ExecuteStartup(this, "document.all.txtClientHidden.value = \"" 
					+ Session["planedit_Sign"].ToString() +"\"");
                ViewState.Add("planedit_Sign",Session["planedit_Sign"]);
			}
			// Session was just cleared on a first load, so both hidden fields are set to ROP here.
			if(!this.IsPostBack) 
			{
				JSUtil.ExecuteStartup(this, "document.all.txtClientHidden.value =\"ROP\"");
				txtHidden.Value = "ROP";
			}

			int idx;
			if(Session["planedit_Sign"]!=null)
			{
				switch(Session["planedit_Sign"].ToString())
				{
					case "ROP":
						for(idx =0; idx <=MRP.GetUpperBound(0); idx++) 
						{
							BoundColumn theBoundColumn = new BoundColumn();
							theBoundColumn.HeaderText = MRP[idx];
							theBoundColumn.DataField = MRP[idx];
							DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
						}
						break;
					case "MRP":
						for(idx =0; idx <=ROP.GetUpperBound(0); idx++) 
						{
							BoundColumn theBoundColumn = new BoundColumn();
							theBoundColumn.HeaderText = ROP[idx];
							theBoundColumn.DataField = ROP[idx];
							DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
						}
						break;
					default:
						break;
				}
			}


			// On a first load, ROP columns are added here.
			if(!this.IsPostBack)
			{
				for(idx =0; idx <=MRP.GetUpperBound(0); idx++) 
				{
					BoundColumn theBoundColumn = new BoundColumn();
					theBoundColumn.HeaderText = MRP[idx];
					theBoundColumn.DataField = MRP[idx];
					DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
				}
			}
		}

		/// <summary>
		/// Init handler attached by InitializeComponent. It builds the grid columns and the set
		/// state through InitContent.
		/// </summary>
		private void planedit_down_Init(object sender, System.EventArgs e)
		{
			InitContent();
		}
	}
}
