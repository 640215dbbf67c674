/*
 * Keeps an editable grid of remark rows for a sales order in a DataTable stored in ViewState under
 * "dtRemark", and inserts those rows into 基础信息_单据备注 when saved. Other frames drive the page
 * through Session: Page_Load reads "strSaleOrderIDMain", "strGroupItem" and "Event", removes each
 * key after use, and then loads by group code, calls AddRow, calls Delete or DeleteRow, or calls
 * AddRemarkData. AddRow, Delete and Update turn the last grid row into raw INPUT elements named
 * "text" plus the column index, and the next post reads those fields back from Request.Form.
 * Saving first commits that row through AddRow with "SaveRecord" set, then Save inserts every row
 * and AddLog writes a log entry for each inserted row it finds.
 */
namespace brametra.SalesOrder.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using System.Configuration;
	using brametra;

	/// <summary>
	/// create_remarkdata_main 的摘要说明。
	/// </summary>
	public class create_remarkdata_main : System.Web.UI.Page
	{
		/// <summary>
		/// Its inner theDataGrid gets the four bound columns in create_remarkdata_main_Init, and
		/// the column indexes there are the numbers in the "text{i}" form field names.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// A new empty table is created on each request, and the table that persists is the copy in
		/// ViewState["dtRemark"]. Only ShowDataByGroupCode and the first-load branch of Page_Load
		/// fill this field and store it there.
		/// </summary>
		protected DataTable dtRemark = new DataTable();

		/// <summary>
		/// ShowDataByGroupCode, Save and AddLog share this connection, and each calls Close before
		/// Open so that a connection left open by an earlier step does not make Open throw.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// AddRow sets this to -1 when validation fails. AddRemarkData resets it to 0 before
		/// calling AddRow and calls Save only if it is still 0.
		/// </summary>
		protected int iFlag = 0;

		//按组群码查询备注资料
		private void ShowDataByGroupCode(string strGroupCode)
		{
			DataSet ds = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();

			cmd.Connection = sqlConnection1;
			da.SelectCommand = cmd;

			sqlConnection1.Close();
			sqlConnection1.Open();
			// The query aliases 行号 as 行序, so the stored number becomes the order value and a fresh
			// 行号 column is added below.
			cmd.CommandText = "SELECT   行号 AS 行序, 标题, 备注  FROM   基础信息_备注子表  WHERE   组群码=@GroupCode";
			cmd.Parameters.Add(new SqlParameter("@GroupCode", strGroupCode));
			
			da.Fill(ds);
			// When the group has no rows, the grid and ViewState keep their previous table, so the
			// page does not change.
			if ((ds.Tables[0] != null) && (ds.Tables[0].Rows.Count != 0))
			{
				dtRemark = ds.Tables[0];

				//行号从1开始
				dtRemark.Columns.Add(new DataColumn("行号", typeof(int)));
                   
				// 行号 is numbered in the order the query returns the rows, so three fetched rows
				// get 1, 2 and 3 whatever their 行序 values are.
				for (int i = 0; i < dtRemark.Rows.Count; i++)
				{
					dtRemark.Rows[i]["行号"] = i + 1;
				}

				ViewState.Add("dtRemark", dtRemark);			
				DataGridPro1.DataSource	= dtRemark;
				DataGridPro1.DataBind();		
			}
			sqlConnection1.Close();
		}

		//主单号备注
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// -1 means no row was clicked, and any earlier stored selection is kept. DeleteRow and
			// Delete read the stored index.
			int iRemarkRowIndex = iMouseClickedRowIndex;

			if (iRemarkRowIndex != -1)
			{
				ViewState.Add("strDataGridSelection", iRemarkRowIndex);
			}	
			// Sets the session flag and then submits the form of the frame named frame_top through
			// JSUtil.SubmitForm.
			Session.Add("EnableToolbar", "true");

			//更新
			JSUtil.SubmitForm(this,"top.frames[\"frame_top\"].create_remarkdata_top");
		}

		//当 bAdd为空 即没点添加   直接选择状态行 再按删除 时
		private void DeleteRow()
		{
			// Page_Load uses this path when "bAdd" is not in ViewState. Without a stored
			// selection, nothing is deleted.
			int index = -1;
			if (ViewState["strDataGridSelection"] == null)
			{
				return;
			}
			index = (int)ViewState["strDataGridSelection"];
			//删除选中行
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			// The stored index must still lie within the table, otherwise RemoveAt throws.
			dtTemp.Rows.RemoveAt(index);
			//重新按行的排列顺序排序行号
			int temp = 1;
			if ((dtTemp.Rows.Count) != 0)
			{
				for (int i = 0; i < dtTemp.Rows.Count; i++)
				{
					dtTemp.Rows[i]["行号"] = temp;
					temp++;
				}
			}
			DataGridPro1.DataSource	= dtTemp;
			DataGridPro1.DataBind();
			// The selection is cleared afterwards, so a second delete needs a new click on a row.
			ViewState.Add("dtRemark", dtTemp);

			//移出
			ViewState.Remove("strDataGridSelection");
		}
		//当 bAdd为true 即点了添加按钮  前提有行可以删
		private void Delete()
		{
			// Same as DeleteRow, but after rebinding it draws the new last row as input fields
			// again, because once Add has been pressed the last row is the one being edited.
			int index = -1;
			if (ViewState["strDataGridSelection"] == null)
			{
				return;
			}
			index = (int)ViewState["strDataGridSelection"];
			//删除选中行
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			dtTemp.Rows.RemoveAt(index);
			//重新按行的排列顺序排序行号
			int temp = 0;
			if ((dtTemp.Rows.Count) != 0)
			{
				for (int i = 0; i < dtTemp.Rows.Count; i++)
				{					
					temp++;
					dtTemp.Rows[i]["行号"] = temp;
				}
			}

			
			DataGridPro1.DataSource	= dtTemp;
			DataGridPro1.DataBind();
			ViewState.Add("dtRemark",dtTemp);
			//移出
			ViewState.Remove("strDataGridSelection");
		
			// When the table is not empty, the last row's cells are replaced by inputs. 行号 shows
			// the count and is disabled, for example 3 after deleting one of 4 rows, and the other
			// three inputs are empty whatever that row's data holds.
			int count = dtTemp.Rows.Count;
		
			if (count != 0) 
			{
				// Columns are matched by header text, and each input is named text plus the grid
				// column index, so with the Init order 行序 is text1.
				for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count ; i++) 
				{	
				
					if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号") 
					{
						DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
							string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",i.ToString(),count.ToString());
					}
				
					if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序") 
					{
						DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
							string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
					}
					if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题") 
					{
						DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
							string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
					
					}		
					if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注") 
					{
						DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
							string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
					}
				}
			}
		}
		//检查行序是否符合规则
		private bool InspectRowOrder(string strTemp)
		{
			// Accepts at most four characters: digits plus at most one '.' that is neither first
			// nor last. "12.5" passes, while ".5", "5." and "1..2" fail. An empty string returns
			// true, and AddRow rejects empty input before it gets here.
			if (strTemp.Length > 4)
			{
				return false;
			}
			int iPointCount = 0;
			for (int i = 0; i < strTemp.Length; i++)
			{
				if ((strTemp[i] > '9')||(strTemp[i] < '0'))
				{
					if (!((strTemp[i] == '.')&&( i != 0) && (i < (strTemp.Length -1))))
					{
						return false;
					}
				}
				if (strTemp[i] == '.')
				{
					iPointCount ++;
				}
			}
			if (iPointCount > 1)
			{
				return false;
			}
			return true;	
		}
		//更新
		protected void Update()
		{
			// Runs on a postback that has no Session keys set. It rebinds the saved table and
			// redraws the last row as inputs, filling 行序, 标题 and 备注 with the posted text,
			// HTML-encoded, so typed values survive the round trip without being written to the
			// table.
			DataTable dt = (DataTable)ViewState["dtRemark"];
			if (dt.Rows.Count == 0)
			{
				return;
			}
			// text1 is the 行序 input given the Init column order. If it was not posted, the method
			// returns without rebinding.
			if (Request.Form["text1"] == null)
			{
				return;
			}

			DataGridPro1.DataSource	= dt;
			DataGridPro1.DataBind();
			int count = dt.Rows.Count;
			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count ; i++) 
			{
				if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号") 
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >",i.ToString(),count.ToString());
				}
				else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序" && (Request.Form["text" + i.ToString()].ToString().Trim() != ""))
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text"+i.ToString()].ToString().Trim()));
				}
				else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
				}
				else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" && (Request.Form["text" + i.ToString()].ToString().Trim() != ""))
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text"+i.ToString()].ToString().Trim()));
				}
				else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
				}
				else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" && (Request.Form["text" + i.ToString()].ToString().Trim() != ""))
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text"+i.ToString()].ToString().Trim()));
				}
				else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
				}
			}
		}

		//添加
		private void AddRow()
		{
			// Commits the posted inputs into the last table row. Unless a save is in progress, it
			// then appends a blank row and renders that row as inputs.
			bool bRemind = false;
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			int count = dtTemp.Rows.Count;
			// This is skipped when the table is empty or no input row was posted, so the first Add
			// only appends a row.
			if ((count != 0) && (Request.Form["text1"] != null))
			{
				for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count ; i++) 
				{

					if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号") 
					{
						// The last row's 行号 is set to the row count, for example 3 for the third
						// row.
						dtTemp.Rows[count-1]["行号"] = count;
					}
					else if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
					{
						// 行序 is required and must pass InspectRowOrder. 标题 and 备注 may be left
						// empty, which keeps the cell's existing value, and they are limited to 20
						// and 50 characters after trimming.
						if ((Request.Form["text" + i.ToString()] == null) || (Request.Form["text" + i.ToString()].ToString().Trim() == ""))
						{
							JSUtil.Alert(this," 行序不允许为空！");
							bRemind = true;
							// Each failure breaks out of the column loop, so the columns after the
							// failing one are not copied.
							break;
						}
						if (!InspectRowOrder(Request.Form["text" + i.ToString()].ToString().Trim()))
						{
							JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)");
							bRemind = true;
							break;
						}
						// The text has already passed InspectRowOrder, so for example "2.5" parses
						// to 2.5.
						dtTemp.Rows[count-1]["行序"] = double.Parse(Request.Form["text"+i.ToString()].ToString().Trim());
					}
					else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" && (Request.Form["text" + i.ToString()].ToString().Trim() != ""))
					{
						
						if (Request.Form["text"+i.ToString()].ToString().Trim().Length > 20)
						{
							JSUtil.Alert(this," 您输入的标题过长！");
							bRemind = true;
							break;
						}
						

						dtTemp.Rows[count-1]["标题"] = Request.Form["text"+i.ToString()].ToString().Trim();
					}
					else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" && (Request.Form["text" + i.ToString()].ToString().Trim() != ""))
					{						
						if (Request.Form["text"+i.ToString()].ToString().Trim().Length > 50)
						{
							JSUtil.Alert(this," 您输入的备注过长！");
							bRemind = true;
							break;
						}
						
						dtTemp.Rows[count-1]["备注"] = Request.Form["text" + i.ToString()].ToString().Trim();
					}
				}
			}
			if (bRemind)
			{
				// Update redraws the input row with what was posted, and iFlag -1 tells
				// AddRemarkData not to save.
				Update();

				iFlag = -1;
				return;
			}
			//如果是保存 单运行
			if (ViewState["SaveRecord"] != null)
			{
				// The flag is consumed here, so each save commits the last row once and adds no
				// blank row.
				ViewState.Remove("SaveRecord");
				ViewState.Add("dtRemark",dtTemp);
				DataGridPro1.DataSource	= dtTemp;
				DataGridPro1.DataBind();
				return;
			}

			// The new row's 行号 stays null until the next commit. The loop below shows the new
			// count in its disabled 行号 input.
			DataRow NewDr = dtTemp.NewRow();
			dtTemp.Rows.Add(NewDr);
			DataGridPro1.DataSource	= dtTemp;
			DataGridPro1.DataBind();
			ViewState.Add("dtRemark",dtTemp);
			//更新控件
			count = dtTemp.Rows.Count;
			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count ; i++) 
			{
				if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号") 
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",i.ToString(),count.ToString());
				}
				
				if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序") 
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
				}

				if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题") 
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());					
				}
				if ( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注") 
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());					
				}
			}
		}

		//生成单据号
		private string GetBillID(string strQuoteID)
		{	
			// Pads the order ID with spaces to nine characters and appends "000", so "A123"
			// becomes "A123     000", 12 characters long. An ID of nine or more characters is
			// neither padded nor cut.
			string strTemp = strQuoteID;
			for (int i = strQuoteID.Length; i < 9; i++)
			{
				strTemp += " "; 
			}
			strTemp += "000";
			return strTemp;		
		}

		private int Save()
		{
			// Returns -1 when the table or the order ID is missing or an insert fails, and 0
			// otherwise.
			if ((ViewState["dtRemark"] == null) || (ViewState["strSaleOrderIDMain"] == null))
			{
				return -1; 
			}
			DataTable dtRemark = (DataTable)ViewState["dtRemark"];
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			string strInsertTemp1 = null;		//插入运行的第一部分
			string strInsertTemp2 = null;		//插入运行的第二部分
			string strBillID = GetBillID(ViewState["strSaleOrderIDMain"].ToString().Trim());
			// Stored so that AddLog can look up the inserted rows by the same bill ID.
			ViewState.Add("strBillID", strBillID);
			
			sqlConnection1.Close();
			sqlConnection1.Open();
			
			for (int i = 0; i < dtRemark.Rows.Count; i++)
			{
				// The command object is reused, so its parameters are cleared for each row. Column
				// names come from the table captions and values from @p plus the column index.
				cmd.Parameters.Clear();
				strInsertTemp1 = null;
				strInsertTemp2 = null;
				strInsertTemp1 = "单据种类"; 
				strInsertTemp2 = "'ORD'";
				
				strInsertTemp1 += "," + "单据号"; 
				strInsertTemp2 += "," + "@BillID";
				cmd.Parameters.Add(new SqlParameter("@BillID", strBillID));
				
				strInsertTemp1 += "," + "组群码"; 
				// 组群码 is written as the fixed literal here rather than as a parameter.
				strInsertTemp2 += "," + "'" + "******" + "'";
			
				for (int j = 0; j <dtRemark.Columns.Count ;j++)
				{
					string strParamName = "@p" + j.ToString();
					// 行号 and 行序 keep their typed values. The other columns are sent as strings, so
					// a DBNull 标题 becomes an empty string.
					if ((dtRemark.Columns[j].Caption.ToString() == "行号") || (dtRemark.Columns[j].Caption.ToString() == "行序"))
					{
						strInsertTemp1 += "," + dtRemark.Columns[j].Caption.ToString();
						strInsertTemp2 += "," + strParamName;
						cmd.Parameters.Add(new SqlParameter(strParamName, dtRemark.Rows[i][j]));
					}
					else
					{
						strInsertTemp1 += "," + dtRemark.Columns[j].Caption.ToString();
						strInsertTemp2 += "," + strParamName;
						cmd.Parameters.Add(new SqlParameter(strParamName, dtRemark.Rows[i][j].ToString()));
					}
				}

				cmd.CommandText = string.Format(" insert into  基础信息_单据备注({0}) values({1})",strInsertTemp1,strInsertTemp2);
			
				// Rows are inserted one at a time with no transaction, so when an insert fails, -1
				// is returned after the earlier rows are already written.
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (Exception er)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + er.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
						
			sqlConnection1.Close();
			return 0;
		}

		private void AddLog()
		{
			// For each row, finds the 自动编号 of the inserted record by bill ID and 行号 and writes one
			// log entry with the user id and host address. Rows that are not found get no entry.
			if ((ViewState["dtRemark"] == null) || (ViewState["strBillID"] == null))
			{
				return; 
			}
			DataTable dtRemark = (DataTable)ViewState["dtRemark"];
			SqlDataReader dr;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			
			sqlConnection1.Close();
			sqlConnection1.Open();
			
			for (int i = 0; i < dtRemark.Rows.Count; i++)
			{
				cmd.Parameters.Clear();
				cmd.CommandText = "select  自动编号  from  基础信息_单据备注   where  单据种类='ORD'and 单据号=@BillID and 行号=@RowNo";
				cmd.Parameters.Add(new SqlParameter("@BillID", ViewState["strBillID"].ToString()));
				cmd.Parameters.Add(new SqlParameter("@RowNo", dtRemark.Rows[i]["行号"].ToString()));
				dr = cmd.ExecuteReader();
                   
				if (dr.Read())
				{
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress , 272, dr[0].ToString (),"增加销售订单备注资料成功！");
				}
				// The reader is closed before the next ExecuteReader, because the loop keeps using
				// the one open connection.
				dr.Close();
			}			
			sqlConnection1.Close();
		}

		//添加保存备注资料
		private void AddRemarkData()
		{
			
			// Needs at least one row, otherwise it only shows an alert.
			DataTable dtRemark = (DataTable)ViewState["dtRemark"];
			if (dtRemark.Rows.Count != 0)
			{
				ViewState.Add("SaveRecord","yes");
				iFlag = 0;
				AddRow();
				// Save runs only when AddRow passed validation. On success the log is written, an
				// alert is shown and a startup script closes the parent window.
				if (iFlag == 0 && Save() !=-1)
				{
					AddLog();
					JSUtil.Alert(this,"销售订单备注资料保存成功！");
					String strScript = "";

					strScript += "window.parent.close()";	
		
					JSUtil.ExecuteStartup(this,strScript);	
				}
			}
			else
			{
				JSUtil.Alert(this,"请增加备注资料记录行！");
			}		
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests with no uid in Session are redirected to the login page.
			if ((Session["uid"] == null) || (Session["uid"].ToString() == "")) 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The handler is attached on every request, because event delegates are not kept
			// across posts.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (!IsPostBack)
			{
				// On first load an empty four-column table is created in the same column order
				// that the text{i} field names assume.
				dtRemark.Columns.Add(new DataColumn("行号",typeof(int)));
				dtRemark.Columns.Add(new DataColumn("行序",typeof(double)));
				dtRemark.Columns.Add(new DataColumn("标题",typeof(string)));
				dtRemark.Columns.Add(new DataColumn("备注",typeof(string)));
				DataGridPro1.szColumnsWidth = "50,65,150,300";
				ViewState.Add("dtRemark",dtRemark);			
				DataGridPro1.DataSource	= dtRemark;
				DataGridPro1.DataBind();
			}			

			//添加备注资料
			if (Session["strSaleOrderIDMain"] != null)
			{
				// The order ID moves from Session into ViewState, so later posts of this page
				// still have it after the session key is removed.
				ViewState.Add("strSaleOrderIDMain",Session["strSaleOrderIDMain"].ToString());
				Session.Remove("strSaleOrderIDMain");
			}
			//按组群码查询备注资料
			if (Session["strGroupItem"] != null)
			{
				DataTable dtRemark = (DataTable)ViewState["dtRemark"];
				// Group data loads only into an empty table, or when a group was already loaded on
				// this page. Otherwise the session key is just cleared.
				if ((dtRemark.Rows.Count == 0)||(ViewState["strGroupItem"] != null))
				{
					ViewState.Add("strGroupItem",Session["strGroupItem"].ToString());
					Session.Remove("strGroupItem");	
					ShowDataByGroupCode(ViewState["strGroupItem"].ToString().Trim());
					
				}
				else
				{
					Session.Remove("strGroupItem");	
				}
				// Each branch driven by Session returns here, so Update runs only on a postback
				// where none of these keys is set.
				return;
			}
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
						//添加
					case "strAdd":						
						AddRow();
						// "bAdd" stays in ViewState after Add, so every later delete on this page
						// goes through Delete and redraws the input row.
						ViewState.Add("bAdd","true");
						Session.Remove("Event");
						break;
						//删除
					case "strDelete":
						if (ViewState["bAdd"] != null)
						{
							Delete();
						}
						else
						{
							DeleteRow();
						}
						Session.Remove("Event");
						break;
						//保存备注资料
					case "strSave":
						AddRemarkData();
						Session.Remove("Event");
						break;
					default:
						break;
				}
				return;
			}
			if (IsPostBack)
			{
				Update();
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.create_remarkdata_main_Init);
		}
		#endregion

		/// <summary>
		/// Allows single selection only, and adds bound columns 行号, 行序, 标题 and 备注 at indexes 0 to
		/// 3. Each column's header text and data field match a table column name, and AddRow,
		/// Delete and Update find columns by this header text.
		/// </summary>
		private void create_remarkdata_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;


			BoundColumn objBoundColumn;
			
			string[] dgStr = new string[4];
			dgStr[0] = "行号";
			dgStr[1] = "行序";
			dgStr[2] = "标题";
			dgStr[3] = "备注";

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= dgStr.GetUpperBound(0); i++)
			{
				objBoundColumn = new BoundColumn();
				objBoundColumn.HeaderText  = dgStr[i];
				objBoundColumn.DataField   = dgStr[i];
				DataGridPro1.theDataGrid.Columns.Add(objBoundColumn);
			}

		}
	}                     
}
