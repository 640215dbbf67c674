/*
 * Lists, adds, edits and deletes the remark rows of one sales order in table 基础信息_单据备注, keyed by
 * 单据种类 'ORD' and a padded bill ID. Page_Load works as a dispatcher. It reads one-shot flags from
 * Session (an order ID, save-add, save-edit or an Event name), removes each as soon as it is read,
 * and calls the matching method. Between postbacks the working rows live in ViewState under
 * "dtRemark", along with the selected 行号 ("strDataGridSelection") and the index of the edited row
 * ("iSelection"). Editable cells are written into the grid as raw INPUT markup named text0 to
 * text3 after the grid column index, and later methods read them back from Request.Form under
 * those names.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Configuration; 

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// Page class. State that must survive a postback is kept in ViewState, while Session carries
	/// one-shot requests and status flags such as SaveSuccess and EnableToolbar.
	/// </summary>
	public class create_remarkdata_below : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control. Its inner theDataGrid columns are built in create_remarkdata_below_Init,
		/// and the cell text of its items is overwritten with INPUT markup for the row being added
		/// or edited.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//Sql连接
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// A new empty table is created on every request. The working copy that carries across
		/// postbacks is the ViewState entry "dtRemark", which the methods read back.
		/// </summary>
		protected DataTable dtRemark = new DataTable();
		/// <summary>
		/// AddRow sets this to -1 when the posted values fail validation. Page_Load resets it to 0
		/// before the save-add path and skips SaveAddRow when it reads -1.
		/// </summary>
		protected int iFlag = 0;
		//根据销售订单编号得到单据号
		private string GetBillID(string strSaleOrderID)
		{
			string strBillID = strSaleOrderID;
			// Pads the order ID with trailing spaces to nine characters and then appends "000".
			// For example "12345" becomes "12345" plus four spaces plus "000", twelve characters
			// in all. An ID of nine or more characters gets no padding, so "1234567890" becomes
			// "1234567890000".
			for(int k = strBillID.Length;k<9;k++)
			{
				strBillID+=" ";
			}
			strBillID+="000";
			return strBillID;
		}

		private string EncodeCellText(string strText)
		{
			// Grid cells for empty values hold the text "&nbsp;". It is passed through so it is
			// not encoded a second time into "&amp;nbsp;". Any other cell text is HTML-encoded
			// before it is placed inside a value attribute.
			if (strText == "&nbsp;") {return strText;}
			return HttpUtility.HtmlEncode(strText);
		}

		//根据销售订单编号查询记录项备注资料
		private void GetDataBySaleOrderID(string strSaleOrderID)
		{
			DataSet dataSet1=new DataSet();
			// Remarks are stored under the padded bill ID, not under the raw order ID.
			string strBillID = GetBillID(strSaleOrderID);
			SqlDataAdapter sqlAdapter1=new SqlDataAdapter();
			SqlCommand sqlCommand1 =new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlAdapter1.SelectCommand=sqlCommand1;
			// Close comes before Open because Open throws on a connection that is already open,
			// while Close on a closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText="select  行号, 行序, 标题, 备注   from  基础信息_单据备注   where  单据种类='ORD'  and   单据号=@BillID   order by 行号 ";
			sqlCommand1.Parameters.Add(new SqlParameter("@BillID",strBillID));
			sqlAdapter1.Fill(dataSet1);
			// The query result replaces both the field and the ViewState copy. Later postbacks
			// therefore work on the database rows ordered by 行号, and any unsaved added row or
			// pending edit is dropped.
			dtRemark=dataSet1.Tables[0];
			ViewState.Add("dtRemark",dtRemark);
			DataGridPro1.DataSource=dtRemark;
			DataGridPro1.DataBind();
			sqlConnection1.Close();
		}

		//检验输入的行序是否正确
		private bool InspectRowOrder(string strTemp)
		{
			// Accepts at most four characters, each a digit or '.', with no '.' in the first or
			// last position and at most one '.'. For example "12.5" and "9999" pass, while "12345"
			// (too long), ".5", "5." and "1..2" (two dots) fail. An empty string passes, so
			// callers test for empty first.
			if(strTemp.Length<=4)
			{
				//小数点个数
				int nCountMark = 0;
				for(int i=0; i<strTemp.Length; i++)
				{
					if((strTemp[i]>'9' || strTemp[i]<'0') && (strTemp[i]!='.'))
					{
						return false;
					}
					if((strTemp[i]=='.') && ((i==0) || (i==(strTemp.Length-1))))
					{
						return false;
					}
					if(strTemp[i]=='.')
					{
						nCountMark++;
					}
				}
				if(nCountMark>1)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		//修改自制记录项数据
		protected void Update()
		{
			// Restores the add-row inputs on an ordinary postback while a new row is pending.
			// Rebinding from the ViewState table wipes the INPUT markup, so the last row's cells
			// are then rewritten with the values the user posted.
			DataTable TableSelf = (DataTable)ViewState["dtRemark"];
			// Nothing is restored when the table is empty, or when text1 (the 行序 input, grid
			// column 1) was not posted because no add-row form was on the page.
			if(TableSelf.Rows.Count == 0)
			{
				return;
			}
			if(Request.Form["text1"] == null)
			{
				return;
			}
			DataGridPro1.DataSource = TableSelf;
			DataGridPro1.DataBind();
			int iRowCount = TableSelf.Rows.Count;
			// Each input keeps the name text{n} so the next postback reads it the same way. 行号
			// shows the row count, for example 3 for the third row. 行序, 标题 and 备注 take the
			// trimmed, HTML-encoded posted value, or stay empty when nothing was typed.
			for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
			{
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行号")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 46px; "+"\" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >" ,
						n.ToString(),iRowCount.ToString());
					
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序" && Request.Form[@"text" + n.ToString()].ToString().Trim() != "")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 63px; "+"\" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",
						n.ToString(),HttpUtility.HtmlEncode(Request.Form[@"text" + n.ToString()].ToString().Trim()));
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 63px; "+"\" type=\"text\"   name=\"text{0}\"  >",
						n.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题" && Request.Form[@"text" + n.ToString()].ToString().Trim() != "")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 146px; "+"\" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",
						n.ToString(),HttpUtility.HtmlEncode(Request.Form[@"text" + n.ToString()].ToString().Trim()));
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 146px; "+"\" type=\"text\"   name=\"text{0}\"  >",n.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注" && Request.Form[@"text" + n.ToString()].ToString().Trim() != "")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 290px; "+"\" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",
						n.ToString(),HttpUtility.HtmlEncode(Request.Form[@"text" + n.ToString()].ToString().Trim()));
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"  FONT-SIZE: 9pt ; WIDTH: 290px; "+"\" type=\"text\"   name=\"text{0}\"  >",
						n.ToString());
				}
			}
		}

		//增行
		private void AddRow()
		{
			//标志量
			bool bFlag = false;
			//取得自制记录项数据
			DataTable TableSelf = (DataTable)ViewState["dtRemark"];
			//得到自制记录项数据记录个数
			int iRowCount = TableSelf.Rows.Count;
			//判断记录项备注资料内容是否正确
			if(iRowCount != 0 && Request.Form["text1"] != null)
			{
				// Copies the posted inputs into the last table row, the one appended on the
				// previous request, and validates them on the way. The first failure shows an
				// alert and stops the loop.
				for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
				{
					if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行号")
					{
						// 行号 is set to the row count, so the third row gets 3. AddLog later finds
						// the inserted row by this value.
						TableSelf.Rows[iRowCount-1]["行号"]= iRowCount;
					}
					else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序")
					{
						//如果行序为空
						if(Request.Form[@"text" + n.ToString()]==null || Request.Form[@"text" + n.ToString()].ToString().Trim()=="")
						{
							JSUtil.Alert(this," 行序不允许为空！");
							bFlag = true;
							break;
						}
						//如果行序不符合要求
						if(!InspectRowOrder(Request.Form[@"text" + n.ToString()].ToString().Trim()))
						{
							JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)");
							bFlag = true;
							break;
						}
						// The text is parsed only after InspectRowOrder has passed it, so it holds
						// digits and at most one inner dot. For example "2.5" is stored as 2.5.
						TableSelf.Rows[iRowCount-1]["行序"]= double.Parse(Request.Form[@"text" + n.ToString()].ToString().Trim());
					}
					else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题" && Request.Form[@"text" + n.ToString()].ToString().Trim() != "")
					{
						// 标题 is checked and copied only when it is non-blank, so a blank entry
						// leaves the row's previous value, which is null for a fresh row. Titles
						// longer than 20 characters after trimming are refused.
						if(Request.Form[@"text" + n.ToString()].ToString().Trim().Length > 20)
						{
							JSUtil.Alert(this," 您输入的标题过长！");
							bFlag = true;
							break;
						}
						TableSelf.Rows[iRowCount-1]["标题"]= Request.Form[@"text" + n.ToString()].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注" && Request.Form[@"text" + n.ToString()].ToString().Trim() != "")
					{
						// Same rule as for 标题, with a limit of 50 characters.
						if(Request.Form[@"text" + n.ToString()].ToString().Trim().Length > 50)
						{
							JSUtil.Alert(this," 您输入的备注过长！");
							bFlag = true;
							break;
						}
						TableSelf.Rows[iRowCount-1]["备注"]= Request.Form[@"text" + n.ToString()].ToString().Trim();
					}
				}
			}
			//如果记录项备注资料内容不正确
			if(bFlag)
			{
				//修改自制记录项数据
				Update();
				// Update redraws the inputs with what the user typed, and iFlag tells Page_Load
				// not to save.
				iFlag = -1;
				return;
			}
			// Page_Load sets "SaveAddRow" before calling this method on the save path. The
			// filled-in last row is then stored back and shown, and no blank row is appended, so
			// SaveAddRow inserts that row.
			if(ViewState["SaveAddRow"]!=null)
			{
				ViewState.Remove("SaveAddRow");
				ViewState.Add("dtRemark",TableSelf);
				DataGridPro1.DataSource=TableSelf;
				DataGridPro1.DataBind();
				return ;
			}
			//定义新行
			DataRow newRow=TableSelf.NewRow();
			TableSelf.Rows.Add(newRow);
			DataGridPro1.DataSource=TableSelf;
			DataGridPro1.DataBind();
			ViewState.Add("dtRemark",TableSelf);
			iRowCount = TableSelf.Rows.Count;
			for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
			{
				// The 行号 box is disabled and shows the new row count. Browsers do not post
				// disabled inputs, and AddRow sets 行号 itself.
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行号")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+" "+"  FONT-SIZE: 9pt ; WIDTH: 46px; "+"\" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",
						n.ToString(),iRowCount.ToString());
				}
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"   FONT-SIZE: 9pt ; WIDTH: 63px; "+"\" type=\"text\"  "
						+"  name=\"text{0}\"  >",
						n.ToString());
				}
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"   FONT-SIZE: 9pt ; WIDTH: 146px; "+"\" type=\"text\"   name=\"text{0}\"  >",n.ToString());
				}
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRowCount-1]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+"   FONT-SIZE: 9pt ; WIDTH: 290px; "+"\" type=\"text\"   name=\"text{0}\"  >",n.ToString());
				}
			}
		}
		private int SaveAddRow()
		{
			// Needs both the working table and the order ID. When either is missing it returns -1
			// without touching the database.
			if(ViewState["dtRemark"]==null || ViewState["strRemarkSaleOrderID"]==null)
			{
				return -1;
			}
			//取得自制记录项数据
			DataTable TableSelf = (DataTable)ViewState["dtRemark"];

			
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			
			// Only the last row is inserted, the one AddRow has just filled in.
			int it = TableSelf.Rows.Count-1;
			string strColumns=null;
			string strValues=null;
			//得到单据号
			string strBillID = GetBillID(ViewState["strRemarkSaleOrderID"].ToString());
			// Stored for AddLog, which finds the inserted row by this bill ID.
			ViewState.Add("strBillID",strBillID);

			strColumns="单据种类";
			//销售订单
			strValues="'ORD'";
			strColumns+=",单据号";
			strValues+=",@BillID";
			sqlCommand1.Parameters.Add(new SqlParameter("@BillID",strBillID));
			strColumns+=",组群码";
			// Fixed 组群码 literal. DeleteRow deletes by the same literal, so rows inserted here are
			// among those it rewrites.
			strValues+=",'******'";

			// Adds one column and one @p{j} parameter for each table column, taking the name from
			// Caption, which equals the column name when no caption is set. With the four queried
			// columns the values list becomes the three fixed items followed by @p0, @p1, @p2 and
			// @p3.
			for(int j=0;j<TableSelf.Columns.Count;j++)
			{
				//如果是行序和行号
				if(TableSelf.Columns[j].Caption.ToString() == "行号" || TableSelf.Columns[j].Caption.ToString() == "行序")
				{
					strColumns+=","+TableSelf.Columns[j].Caption.ToString();
					strValues+=",@p"+j.ToString();
					// 行号 and 行序 pass the raw value so the parameter keeps its numeric type, and
					// DBNull becomes NULL. Other columns are converted to string, so an unset 标题
					// or 备注 is sent as an empty string rather than NULL.
					sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),TableSelf.Rows[it][j]));
				}
				else
				{
					strColumns+=","+TableSelf.Columns[j].Caption.ToString();
					strValues+=",@p"+j.ToString();
					sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),TableSelf.Rows[it][j].ToString()));
				}
			}
			//写入到数据中
			sqlCommand1.CommandText=string.Format(" insert into  基础信息_单据备注({0}) values({1})",strColumns,strValues);
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(System.Exception exp)
			{
				// On failure the exception message goes to JSUtil.Alert, the connection is closed
				// and -1 is returned, so Page_Load skips the logging and the reload.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + exp.Message);
				sqlConnection1.Close();
				return -1;
			}
			sqlConnection1.Close();
			return 0;
		}
		//增加操作日志
		private void AddLog()
		{
			// Runs after SaveAddRow has succeeded, because "strBillID" is set there.
			if(ViewState["dtRemark"]==null || ViewState["strBillID"]==null)
			{
				return ;
			}
			//取得自制记录项数据
			DataTable TableSelf = (DataTable)ViewState["dtRemark"];
			int iRowCount  =  TableSelf.Rows.Count - 1;
			//获得自动编号
			SqlDataReader dr1;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			// Finds the 自动编号 of the inserted row by bill ID and by the last row's 行号, which AddRow
			// assigned before the insert.
			sqlCommand1.CommandText="select  自动编号  from  基础信息_单据备注   where  单据种类='ORD'and 单据号=@BillID and 行号=@RowID";
			sqlCommand1.Parameters.Add(new SqlParameter("@BillID",ViewState["strBillID"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@RowID",TableSelf.Rows[iRowCount]["行号"].ToString()));

			dr1= sqlCommand1.ExecuteReader();
			// If no row matches, nothing is logged.
			if(dr1.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,272,dr1[0].ToString(),"增加销售订单备注资料成功！");
			}
			dr1.Close();
			sqlConnection1.Close();
		}

		//DataGridPro1选行改变
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// DataGridPro1 calls this when a row is clicked, and Page_Load registers it on every
			// request. An index of -1 keeps the previous selection.
			int iSelected = iMouseClickedRowIndex;
			//取得单据号
			string strBillID = null;
			//如果选中
			if(iSelected != -1)
			{
				// Cell 0 is the 行号 column, the first column added in Init. The stored selection is
				// therefore the row's 行号 text, which EditRow, DeleteRow and SaveEditRow use as the
				// row key.
				strBillID = ((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[0].Text.ToString().Trim();
				ViewState.Add("strDataGridSelection",strBillID);
			}
			// Sets EnableToolbar and then passes JSUtil.SubmitForm a reference to the
			// create_remarkdata_top form in the frame_top frame.
			Session.Add("EnableToolbar","true");
			JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].create_remarkdata_top");
		}
		//删行
		private int DeleteRow()
		{
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			//得到单据编号
			string strBillID = GetBillID(ViewState["strRemarkSaleOrderID"].ToString());
			ViewState.Add("strBillID",strBillID);
			
			sqlConnection1.Close();
			sqlConnection1.Open();

			//更新数据库
			sqlCommand1.CommandText="delete  基础信息_单据备注   where  单据种类='ORD'  and  组群码='******'  and   单据号=@BillID  ";
			sqlCommand1.Parameters.Add(new SqlParameter("@BillID",strBillID));
			// The transaction starts before the delete and is set on the command, because
			// SqlCommand must carry the pending transaction of its connection in order to execute.
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			sqlCommand1.Transaction = tran;
			try
			{
				// The bulk delete and the re-inserts share one transaction. If a later insert fails,
				// the delete and the earlier inserts are rolled back together.
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,272,null,"备注资料删除成功！");
			}
			catch(System.Exception exp)
			{
				JSUtil.Alert(this, "备注资料删除出错！" + exp.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return -1;
			}

			//取出临时表数据
			DataTable TableSelf = (DataTable)ViewState["dtRemark"];
			//删行
			for(int i=0;i<TableSelf.Rows.Count;i++)
			{
				//如果编号相同
				if(TableSelf.Rows[i][0].ToString().CompareTo(ViewState["strDataGridSelection"].ToString())==0)
				{
					// Removes only the first row whose column 0 (行号) text equals the selection. If
					// no row matches, all rows are inserted again unchanged.
					TableSelf.Rows.RemoveAt(i);
					break;
				}
			}
			// If the deleted row was the only one, nothing is inserted and only the delete is
			// committed.
			if(TableSelf !=null && TableSelf.Rows.Count!=0)
			{
				string strColumns=null;
				string strValues=null;
				//行号
				int n = 1;
				//写数据库
				for(int i = 0; i<TableSelf.Rows.Count; i++)
				{
					strColumns=null;
					strValues=null;
					// The same command object is reused for every row, so the parameters are
					// cleared before @BillID and @p{j} are added again.
					sqlCommand1.Parameters.Clear();
					strColumns="单据种类";
					//销售订单
					strValues="'ORD'";
					strColumns+=",单据号";
					strValues+=",@BillID";
					sqlCommand1.Parameters.Add(new SqlParameter("@BillID",ViewState["strBillID"].ToString()));
					strColumns+=",组群码";
					strValues+=",'******'";

					for(int j=0;j<TableSelf.Columns.Count;j++)
					{
						//如果是行序和行号
						if(TableSelf.Columns[j].Caption.ToString() == "行序")
						{
							strColumns+=","+TableSelf.Columns[j].Caption.ToString();
							strValues+=",@p"+j.ToString();
							sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),TableSelf.Rows[i][j]));
						}
						else if(TableSelf.Columns[j].Caption.ToString() == "行号")
						{
							// 行号 gets the running counter instead of the stored value. For
							// example, after row 2 of rows 1, 2 and 3 is deleted, the old row 3 is
							// inserted with 行号 2.
							strColumns+=",行号";
							strValues+=",@p"+j.ToString();
							sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),n));
						}
						else
						{
							strColumns+=","+TableSelf.Columns[j].Caption.ToString();
							strValues+=",@p"+j.ToString();
							sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),TableSelf.Rows[i][j].ToString()));
						}
					}
					//写入到数据中
					sqlCommand1.CommandText=string.Format(" insert into  基础信息_单据备注({0}) values({1})",strColumns,strValues);
					try
					{
						sqlCommand1.ExecuteNonQuery();
					}
					catch(System.Exception exp)
					{
						JSUtil.Alert(this,"更新数据库出错，请重新再试！" + exp.Message);
						tran.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					n++;
				}
			}
			// The commit runs only after every insert has succeeded, and the second log entry is
			// written after it.
			tran.Commit();
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407,null,"删除销售订单记录项成功！");
			sqlConnection1.Close();
			return 0;
		}
		//编辑
		private void EditRow()
		{
			//单据号
			string strBillID = null;
			// Turns the selected row into input boxes. It finds the row's index by matching column
			// 0 (行号) against "strDataGridSelection", stores that index as "iSelection", and fills
			// each input with the cell's current text.
			int iSelected = -1;

			//判断有没有选定
			if(ViewState["strDataGridSelection"] == null)
			{
				return;
			}
			//赋值
			strBillID = ViewState["strDataGridSelection"].ToString();
			//取出临时表数据
			DataTable TableSelf = (DataTable)ViewState["dtRemark"];
			for(int i=0;i<TableSelf.Rows.Count;i++)
			{
				//如果编号相同
				if(TableSelf.Rows[i][0].ToString().CompareTo(strBillID)==0)
				{
					iSelected = i;
					ViewState.Add("iSelection",iSelected);
					break;
				}
			}
			if(iSelected == -1)
			{
				// No row has the selected 行号, for example after the table was reloaded, so
				// "iSelection" stays unset.
				return;
			}
			//输出编辑行内容
			for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
			{
				// 行号 gets no input because it stays the key that SaveEditRow updates by. 行序 text
				// is used as it is, while 标题 and 备注 go through EncodeCellText.
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;"
						+"  FONT-SIZE: 9pt ; WIDTH: 63px;"+"\""+" type=\"text\"  name=\"text{0}\"   value=\"{1}\">",
						n.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;"
						+"  FONT-SIZE: 9pt ; WIDTH: 146px;"+"\""+" type=\"text\"  name=\"text{0}\"   value=\"{1}\">",
						n.ToString(),EncodeCellText(((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text.ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;"
						+"  FONT-SIZE: 9pt ; WIDTH: 290px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">",
						n.ToString(),EncodeCellText(((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text.ToString()));
				}
			}
		}

		//修改
		private void UpdateByEdit()
		{
			//判断有没有选定
			if(ViewState["iSelection"] == null)
			{
				// Nothing is being edited unless EditRow has stored an index.
				return;
			}
			int iSelected = (int)ViewState["iSelection"];

			// Called on every plain postback. It rewrites the edited row's inputs with the posted
			// values, trimmed and HTML-encoded. A field that was not posted or is blank keeps
			// whatever the cell already held.
			for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
			{
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序" && Request.Form[@"text"+n.ToString()] != null && Request.Form[@"text"+n.ToString()].ToString().Trim() != "")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;"
						+" FONT-SIZE: 9pt ; WIDTH:63px;"+"\""+" type=\"text\"   "
						+" name=\"text{0}\" value=\"{1}\">",
						n.ToString(),HttpUtility.HtmlEncode(Request.Form[@"text"+n.ToString()].ToString().Trim()));
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题" && Request.Form[@"text"+n.ToString()] != null && Request.Form[@"text"+n.ToString()].ToString().Trim() != "")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;"
						+" FONT-SIZE: 9pt ; WIDTH:146px;"+"\""+" type=\"text\"   "
						+" name=\"text{0}\" value=\"{1}\">",
						n.ToString(),HttpUtility.HtmlEncode(Request.Form[@"text"+n.ToString()].ToString().Trim()));
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注" && Request.Form[@"text"+n.ToString()] != null && Request.Form[@"text"+n.ToString()].ToString().Trim() != "")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[n].Text = string.Format(@"<INPUT  style="+"\""
						+"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;"
						+" FONT-SIZE: 9pt ; WIDTH:290px;"+"\""+" type=\"text\"   "
						+" name=\"text{0}\" value=\"{1}\">",
						n.ToString(),HttpUtility.HtmlEncode(Request.Form[@"text"+n.ToString()].ToString().Trim()));
				}
			}
			
		}

		//保存编辑
		private int SaveEditRow()
		{
			// Validates the posted edit inputs, builds the SET clause, and updates the one row
			// keyed by bill ID and the selected 行号. It returns 0 on success and -1 after any alert
			// or database error.
			string strColumns=null;
			string strTitle=null;
			string strRemark=null;
			//如果没有得到销售订单号
			if(ViewState["strRemarkSaleOrderID"]==null || ViewState["strDataGridSelection"]==null)
			{
				return -1;
			}
			
			for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
			{
				if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="行序")
				{
					//如果行序为空
					if(Request.Form[@"text" + n.ToString()]==null || Request.Form[@"text" + n.ToString()].ToString().Trim()=="")
					{
						JSUtil.Alert(this," 行序不允许为空！");
						return -1;
					}
					//如果行序不符合要求
					if(!InspectRowOrder(Request.Form[@"text" + n.ToString()].ToString().Trim()))
					{
						JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)");
						return -1;
					}
					// 行序 is required and is handled first, because grid column 1 comes before 标题
					// and 备注. The SET clause therefore starts with it, and the later parts add a
					// leading comma. The value goes into the command text directly, after
					// InspectRowOrder has limited it to four digit-or-dot characters.
					strColumns = strColumns + " 行序= " + Request.Form[@"text" + n.ToString()].ToString().Trim();
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="标题" && Request.Form[@"text" + n.ToString()] != null)
				{
					//如果标题为空
					if(Request.Form[@"text" + n.ToString()].ToString().Trim()=="")
					{
						// A blank 标题 sets the column to NULL. A field that was not posted is left
						// out of SET altogether.
						strColumns = strColumns + ", 标题= null";
					}
					else
					{
						if(Request.Form[@"text" + n.ToString()].ToString().Trim().Length > 20)
						{
							JSUtil.Alert(this," 您输入的标题过长！");
							return -1;
						}
						// For example, 行序 "2.5", a blank 标题 and 备注 "abc" give the clause " 行序=
						// 2.5, 标题= null, 备注= @Remark".
						strColumns = strColumns + ", 标题= @Title";
						strTitle = Request.Form[@"text" + n.ToString()].ToString().Trim();
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[n].HeaderText.ToString()=="备注" && Request.Form[@"text" + n.ToString()] != null)
				{
					//如果备注为空
					if(Request.Form[@"text" + n.ToString()].ToString().Trim()=="")
					{
						strColumns = strColumns + ", 备注= null";
					}
					else
					{
						if(Request.Form[@"text" + n.ToString()].ToString().Trim().Length > 50)
						{
							JSUtil.Alert(this," 您输入的备注过长！");
							return -1;
						}
						strColumns = strColumns + ", 备注= @Remark";
						strRemark = Request.Form[@"text" + n.ToString()].ToString().Trim();
					}
				}
			}
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			//得到单据号
			string strBillID = GetBillID(ViewState["strRemarkSaleOrderID"].ToString());
			sqlConnection1.Close();
			sqlConnection1.Open();

			//更新数据库
			sqlCommand1.CommandText=string.Format(" update  基础信息_单据备注  set{0}  where  单据种类='ORD' and  单据号=@BillID and  行号=@RowID ",strColumns);
			sqlCommand1.Parameters.Add(new SqlParameter("@BillID",strBillID));
			sqlCommand1.Parameters.Add(new SqlParameter("@RowID",ViewState["strDataGridSelection"].ToString()));
			// @Title and @Remark are added only when the clause uses them.
			if(strTitle!=null)
			{
				sqlCommand1.Parameters.Add(new SqlParameter("@Title",strTitle));
			}
			if(strRemark!=null)
			{
				sqlCommand1.Parameters.Add(new SqlParameter("@Remark",strRemark));
			}
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,272,null,"修改销售订单记录项成功！");
			}
			catch(System.Exception exp)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + exp.Message);
				sqlConnection1.Close();
				return -1;
			}
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否已登陆到系统
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				//没有登陆，就请求它登陆
				Response.Redirect(Request.ApplicationPath+ @"/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//界面载入
			if(!IsPostBack)
			{
				// On the first request only, the empty table defines the four columns and is bound
				// so the grid starts empty. The width string lists the four columns in grid order.
				dtRemark.Columns.Add(new DataColumn("行号",typeof(int)));
				dtRemark.Columns.Add(new DataColumn("行序",typeof(double)));
				dtRemark.Columns.Add(new DataColumn("标题",typeof(string)));
				dtRemark.Columns.Add(new DataColumn("备注",typeof(string)));
				DataGridPro1.szColumnsWidth = "50,65,150,300";
				ViewState.Add("dtRemark",dtRemark);
				DataGridPro1.DataSource=dtRemark;
				DataGridPro1.DataBind();
			
			}
			// Session flags are checked in this order and only one branch runs per request. Each
			// flag is removed as soon as it is read, so it acts once. A new order ID loads that
			// order's remarks.
			if(Session["strRemarkSaleOrderID"] != null)
			{
				ViewState.Add("strRemarkSaleOrderID",Session["strRemarkSaleOrderID"].ToString());
				Session.Remove("strRemarkSaleOrderID");

				//根据销售订单编号查询记录项备注资料
				GetDataBySaleOrderID(ViewState["strRemarkSaleOrderID"].ToString());
				
			}
			//保存增行
			else if(Session["strSaveAddRow"]!=null)
			{
				// Save-add path. "SaveAddRow" makes AddRow copy the posted values into the pending
				// row without appending another, and iFlag is reset so that a -1 can only come
				// from this AddRow call.
				Session.Remove("strSaveAddRow");
				iFlag = 0;
				ViewState.Add("SaveAddRow","yes");
				AddRow();
				if(iFlag!=-1)
				{
					//保存增行
					if(SaveAddRow()!=-1)
					{
						// After a successful insert the page logs it, reports SaveSuccess, submits
						// the top frame's form, reloads from the database and leaves add mode.
						AddLog();
						Session.Add("SaveSuccess","yes");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_remarkdata_top");
						//重新得到记录项数据
						GetDataBySaleOrderID(ViewState["strRemarkSaleOrderID"].ToString());
						ViewState.Remove("strAddRowEdit");
					}
				}
				// AddRow removes this flag itself when validation passes, but not when it fails,
				// so it is removed here in every case.
				ViewState.Remove("SaveAddRow");
			}
			//保存编辑
			else if(Session["strSaveEditRow"]!=null)
			{
				Session.Remove("strSaveEditRow");

				//保存编辑数据
				if(SaveEditRow()!=-1)
				{
					// Save-edit path. On success the edit index and the selection are cleared
					// before reloading, so no row stays in edit mode.
					ViewState.Remove("iSelection");
					ViewState.Remove("strDataGridSelection");	
					Session.Add("SaveSuccess","yes");
					//重新得到记录项数据
					GetDataBySaleOrderID(ViewState["strRemarkSaleOrderID"].ToString());
				}
			}
			//根据工具栏按钮响应类别转到相应处理
			else if(Session["Event"] != null)
			{
				// Toolbar events: add a row and enter add mode, discard an unsaved new row by
				// reloading, open the selected row for editing, or leave edit mode. Event is
				// removed only inside a matching case.
				switch(Session["Event"].ToString())
				{
					//增行▄编辑
					case "strAddRowEdit":
					{
						///自制记录项数据记录修改
						ViewState.Add("strAddRowEdit","yes");
						AddRow();
						Session.Remove("Event");
						break;	
					}
					//关闭窗口▄退出增行
					case "ShowByExitAddRow":
					{
						//如果是增行
						GetDataBySaleOrderID(ViewState["strRemarkSaleOrderID"].ToString());
						ViewState.Remove("strAddRowEdit");
						Session.Remove("Event");
						break;	
					}
					//编辑记录项
					case "strEditRow":
					{
						//编辑
						EditRow();
						Session.Remove("Event");
						break;
					}
					//退出编辑
					case "ShowByExitEditRow":
					{
						ViewState.Remove("iSelection");
						ViewState.Remove("strDataGridSelection");
						Session.Add(" SaveSuccess","yes");
						GetDataBySaleOrderID(ViewState["strRemarkSaleOrderID"].ToString());
						Session.Remove("Event");
						break;
					}
				}
			}
			//如果不是重新进入界面
			else
			{
				//改行
				if(ViewState["strAddRowEdit"] != null )
				{
					//修改自制记录项数据
					Update();
				}
				//修改编辑
				UpdateByEdit();
				//删行
				if(Session["strDeleteRow"] != null)
				{
					// The delete runs only when a row is selected, no row is being edited and the
					// order ID is known. On success the grid is reloaded, the selection is cleared
					// and EnableToolbar is set to "false".
					Session.Remove("strDeleteRow");

					//尚未进行编辑和增行并且选中一行
					if ( ViewState["iSelection"] == null && ViewState["strDataGridSelection"] != null && ViewState["strRemarkSaleOrderID"] != null)
					{
						//删行
						if(DeleteRow()!=-1)
						{
							GetDataBySaleOrderID(ViewState["strRemarkSaleOrderID"].ToString());
							//清除选择行
							ViewState.Remove("strDataGridSelection");
							//使删除按钮失效
							Session.Add("EnableToolbar","false");
						}
					}
				}
			}

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit because base.OnInit raises Init. Attaching
		/// create_remarkdata_below_Init after that would miss this request's Init.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_remarkdata_below_Init);
		}
		#endregion

		private void create_remarkdata_below_Init(object sender, System.EventArgs e)
		{
			// Builds a single-selection grid on every request during Init, before view state is
			// loaded. Columns are added in the order 行号, 行序, 标题, 备注, so their indexes 0 to 3 give
			// the input names text0 to text3 that the rest of the page reads. Each column's header
			// text and DataField are the same name, and the code finds columns by their header
			// text.
			DataGridPro1.bAllowMultiSelection   =   false;   
   
			//保存网格上各列的标题   
			string[]   strColumsName=new String[4]{ "行号","行序","标题","备注"}; 

			//设置网格的对齐方式
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			//动态为datagrid对象添加列   
			for(int i=0;i<=strColumsName.GetUpperBound(0);i++)   
			{   
				System.Web.UI.WebControls.BoundColumn column=new BoundColumn();   
				column.HeaderText=strColumsName[i];   
				column.DataField=strColumsName[i];   
				this.DataGridPro1.theDataGrid.Columns.Add(column);   
			}   
		}
	}
}
