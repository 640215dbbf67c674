/*
 * Shows and edits the remark rows stored for one shipment in 基础信息_单据备注 under type 'SHP', in a
 * four-column grid that is built at Init. The working DataTable is carried between postbacks in
 * ViewState as "dtRemark". Session flags set elsewhere (strRemarkShipmentID, strSaveAddRow,
 * strSaveEditRow, Event, strDeleteRow) decide which single branch of Page_Load runs on a request.
 * Adding and editing each take two requests. The first turns a grid row into HTML inputs named
 * "text" plus the column index. A later request reads those inputs from Request.Form, validates
 * them and writes to the database. After any successful write the rows are reloaded from the
 * database.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		shipment_remarkdata_below 的摘要说明。
	/// </summary>
	public class shipment_remarkdata_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the remark rows for the grid. Page fields are rebuilt on each request, so every
		/// method that changes the table stores it again in ViewState under "dtRemark", and later
		/// requests read that copy instead of this field.
		/// </summary>
		protected System.Data.DataTable dtRemark = new DataTable();                //出货单备注资料 
		/// <summary>
		/// Each method opens this connection and closes it itself. They all call Close before Open
		/// so that a connection left open by an earlier step does not make Open fail.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// AddRow sets this to -1 when the posted values fail validation. Page_Load resets it to 0
		/// before the save step and skips SaveAddRow when it is -1.
		/// </summary>
		protected int iFlag = 0;
		
		//组群码为＂******＂，直接由单据号,可在出货单表头备注对话框的主键的基础上补上３个"0"而得		
		private string GetBillID(string strShipmentID)
		{
			string strBillID;
			strBillID = strShipmentID;
			// Pads the shipment ID with spaces to 9 characters and then appends "000". For
			// example, "A123" becomes "A123" plus five spaces plus "000", 12 characters in all. An
			// ID of 9 or more characters gets no padding, so a 10-character ID yields 13
			// characters.
			for (int i = strBillID.Length; i < 9; i++)
				strBillID = strBillID + " ";
			strBillID = strBillID + "000";
			return strBillID;
		}

		//获取出货单备注资料
		private void GetDataByShipmentID(string strShipmentID)
		{
			// Replaces dtRemark with the stored rows of this bill, puts it in ViewState and
			// rebinds the grid. Because every later step works from the ViewState table, this call
			// also throws away any unsaved new row or open edit inputs.
			DataSet dstemp = new DataSet();
			string strBillID;
			strBillID = GetBillID(strShipmentID);

			SqlDataAdapter dacmd = new SqlDataAdapter();
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			dacmd.SelectCommand = sqlcmd;

			sqlConnection1.Close();
			sqlConnection1.Open();
			// Sorting by 行号 makes the table row index match the grid item index. AddRow, EditRow
			// and Update rely on this when they address grid items by table row position.
			sqlcmd.CommandText = @"select  行号, 行序, 标题, 备注   from  基础信息_单据备注   where  单据种类='SHP'  and   单据号=@BillID   order by 行号 ";
			sqlcmd.Parameters.Add(new SqlParameter("@BillID", strBillID));
			// The selected column names are the same as the BoundColumn DataFields created at
			// Init, which is how the result shows in the grid.
			dacmd.Fill(dstemp);
			dtRemark = dstemp.Tables[0];

			this.ViewState.Add("dtRemark", dtRemark);
			DataGridPro1.DataSource = dtRemark;
			DataGridPro1.DataBind();
			sqlConnection1.Close();
		}



		//检查行序是否正确：  不大于4位的自然数
		private bool	InspectRowOrder(string strTemp)
		{
			// Accepts at most 4 characters made of digits and at most one interior '.'. For
			// example, "12" and "1.5" pass, while ".5", "12.", "1.2.3" and "12345" fail. An empty
			// string passes, with length 0 and no points, so callers check for blank input first.
			if (strTemp.Length <= 4)
			{
				int count = 0;   //'.' 的计数器
				for (int i = 0; i < strTemp.Length; i++)
				{
					// Any character that is not a digit fails unless it is a '.' that is neither
					// the first nor the last character.
					if (strTemp[i] < '0' || strTemp[i] > '9')
					{
						//s' value is not '.'  or  s;' is the first char and the last char
						if (!(strTemp[i] == '.') || i == 0 || i == (strTemp.Length - 1))
						{
							return false;
						}
					}
					if (strTemp[i] == '.')
					{
						count = count + 1;
					}
				}
				// A second interior point, as in "1.2.3" (which is already too long) or "1..2",
				// ends up here because each '.' was counted.
				if (count > 1)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			return false;
		}


		//PostBack后，datagrid1重新Databind(), 并将添加行的内容保留下来
		protected void Update()
		{
			// Used on ordinary postbacks while an add is in progress, and after AddRow fails
			// validation. Rebinding from ViewState turns the last row back into plain cells, so
			// this rebuilds that row's inputs and refills them with the values just posted,
			// HTML-encoded so that quotes cannot break the value attribute.
			DataTable tempdt = (DataTable)this.ViewState["dtRemark"];
			// An empty table has no last row to rebuild.
			if (tempdt.Rows.Count == 0)
			{
				return;
			}
			// "text1" is the input of grid column 1 (行序). If it is missing, the posted form
			// carried no inputs for the new row.
			if (Request.Form["text1"] == null)
			{
				return;
			}
			int iDtLastRowNumber = tempdt.Rows.Count;    //dtRemark 最后一行的行号
			DataGridPro1.DataSource = tempdt;
			DataGridPro1.DataBind();
			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
				{
					// The 行号 input shows the row count. With 3 rows, the new last row shows 3.
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >", i.ToString(), iDtLastRowNumber.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序" && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >", i.ToString(), HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >", i.ToString(), HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >", i.ToString(), HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString());
				}
			}
		}

		//添加行
		private void AddRow()
		{
			// Runs in two phases. If the table has rows and the form posted the new-row inputs,
			// the posted values of the last row are first copied into it after validation: 行序 is
			// required and must pass InspectRowOrder, the title may have at most 20 characters and
			// the remark at most 50. Then, in save mode, it stops with the filled table. Otherwise
			// it appends a blank row and renders that row's inputs.
			bool boolBug = false;
			DataTable tempdt = (DataTable)this.ViewState["dtRemark"];
			int iDtLastRowNumber = tempdt.Rows.Count;    //dtRemark 最后一行的行号 
			if (iDtLastRowNumber != 0 && Request.Form["text1"] != null)
			{
				for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
				{
					if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					{
						// Row number = row count, one past the rows already stored. With 2 stored
						// rows plus the new one, the new row gets 3.
						tempdt.Rows[iDtLastRowNumber - 1]["行号"] = iDtLastRowNumber;
					}
					else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
					{
						if (Request.Form[string.Format("text{0}", i.ToString())] == null || Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() == "")
						{
							JSUtil.Alert(this, " 行序不允许为空！");
							boolBug = true;
							// The break stops at the first invalid field, so only one alert is
							// raised per request.
							break;
						}
						if (InspectRowOrder(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, " 您输入的行序有误！( 应为不大于4位的自然数)");
							boolBug = true;
							break;
						}
						// The parse cannot fail here because InspectRowOrder has already accepted
						// the text. "1.5" is stored as 1.5 in the Double column.
						tempdt.Rows[iDtLastRowNumber - 1]["行序"] = double.Parse(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim());
					}
					else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
					{
						// A blank title skips this branch, so the new row keeps DBNull in that
						// column.
						if (Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim().Length > 20)
						{
							JSUtil.Alert(this, " 您输入的标题过长！");
							boolBug = true;
							break;
						}
						tempdt.Rows[iDtLastRowNumber - 1]["标题"] = Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim();
					}
					else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
					{
						if (Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim().Length > 50)
						{
							JSUtil.Alert(this, " 您输入的备注过长！");
							boolBug = true;
							break;
						}
						tempdt.Rows[iDtLastRowNumber - 1]["备注"] = Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim();
					}
				}
			}

			// On failure the inputs are rebuilt from the form and the -1 tells Page_Load not to
			// insert anything.
			if (boolBug)
			{
				Update();                   //PostBack. DataGridPro1 re-binding 
				iFlag = -1;                //add error
				return;
			}

			// In the save step no blank row is added. The filled table is stored back so that
			// SaveAddRow reads the values just copied into the last row.
			if (this.ViewState["SaveAddRow"] != null)
			{
				this.ViewState.Remove("SaveAddRow");
				this.ViewState.Add("dtRemark", tempdt);

				DataGridPro1.DataSource = tempdt;
				DataGridPro1.DataBind();

				return;
			}

			// The appended row has DBNull in every column until the next request fills it.
			DataRow dr = tempdt.NewRow();
			tempdt.Rows.Add(dr);

			DataGridPro1.DataSource = tempdt;
			DataGridPro1.DataBind();

			// It is stored after the append so that the next request sees the extra row as the
			// last one.
			this.ViewState.Add("dtRemark", tempdt);


			// The count is taken again so that it includes the row just added.
			iDtLastRowNumber = tempdt.Rows.Count;
			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
				{
					// This input is disabled, so the browser does not post it. The row number
					// therefore comes from the row count in the next request, never from the form.
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">", i.ToString(), iDtLastRowNumber.ToString());
				}
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >", i.ToString());
				}
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString());
				}
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[iDtLastRowNumber - 1].Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString());
				}
			}

		}

		//完成　添加行 功能
		private int SaveAddRow()
		{
			// Inserts the last row of the ViewState table. The fixed values 单据种类='SHP', the padded
			// bill ID and 组群码 '******' come first, followed by every table column under its
			// Caption, which defaults to the column name.
			if (this.ViewState["dtRemark"] == null || this.ViewState["strRemarkShipmentID"] == null)
			{
				return -1;
			}
			DataTable tempdt = (DataTable)this.ViewState["dtRemark"];

			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();

			int i;
			// The last row is the one that AddRow has just filled.
			i = tempdt.Rows.Count - 1;  //最后一行

			string strDtField = null;             //字段名
			string strDtFieldValue = null;        //字段名的值
			string strBillID;
			strBillID = GetBillID(this.ViewState["strRemarkShipmentID"].ToString());
			// AddLog needs this bill ID to find the inserted row again.
			this.ViewState.Add("strBillID", strBillID);

			strDtField = "单据种类";
			strDtFieldValue = "'SHP'";

			strDtField = strDtField + ",单据号";
			strDtFieldValue = strDtFieldValue + ",@BillID";
			sqlcmd.Parameters.Add(new SqlParameter("@BillID", strBillID));
			
			strDtField = strDtField + ",组群码";
			strDtFieldValue = strDtFieldValue + ",'******'";

			for (int j = 0; j < tempdt.Columns.Count; j++)
			{
				// 行号 and 行序 go into the SQL as literal numeric text, while the other columns
				// become parameters named by column index. For example, 标题 at index 2 becomes
				// @Value2.
				if (tempdt.Columns[j].Caption.ToString() == "行号" || tempdt.Columns[j].Caption.ToString() == "行序")
				{
					strDtField = strDtField + "," + tempdt.Columns[j].Caption.ToString();
					strDtFieldValue = strDtFieldValue + "," + tempdt.Rows[i][j].ToString();
				}
				else
				{
					strDtField = strDtField + "," + tempdt.Columns[j].Caption.ToString();
					strDtFieldValue = strDtFieldValue + ",@Value" + j.ToString();
					// A DBNull value gives "" through ToString, so a blank title or remark is
					// stored as an empty string.
					sqlcmd.Parameters.Add(new SqlParameter("@Value" + j.ToString(), tempdt.Rows[i][j].ToString()));
				}
			}

			// With a third row whose 行序 is 1.5, this gives: insert into
			// 基础信息_单据备注(单据种类,单据号,组群码,行号,行序,标题,备注)
			// values('SHP',@BillID,'******',3,1.5,@Value2,@Value3).
			sqlcmd.CommandText = string.Format(@" insert into  基础信息_单据备注({0}) values({1})", strDtField, strDtFieldValue);

			try
			{
				sqlcmd.ExecuteNonQuery();
			}
			catch (System.Exception e_1)
			{
				// Returning -1 makes Page_Load skip the log and the reload, so the user's row
				// stays on screen.
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e_1.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}

		//添加成功的系统日志
		private void AddLog()
		{
			// Looks up the 自动编号 of the row just inserted by bill ID and row number and passes it
			// to DBUtil.WriteLog. It needs the "strBillID" that SaveAddRow stores, so it must run
			// after a successful insert.
			if (this.ViewState["dtRemark"] == null || this.ViewState["strBillID"] == null)
			{
				return;
			}

			DataTable tempdt = (DataTable)this.ViewState["dtRemark"];
			int iTemp = tempdt.Rows.Count - 1;  //最后一行
			SqlDataReader dr;

			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlcmd.CommandText = @"select  自动编号  from  基础信息_单据备注   where  单据种类='SHP'  and  单据号=@BillID and 行号=@RowNo";
			sqlcmd.Parameters.Add(new SqlParameter("@BillID", this.ViewState["strBillID"].ToString()));
			sqlcmd.Parameters.Add(new SqlParameter("@RowNo", tempdt.Rows[iTemp]["行号"].ToString()));

			dr = sqlcmd.ExecuteReader();
			// If no matching row is found, no log entry is written.
			if (dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, dr[0].ToString(), "增加出货单备注资料成功！");
			}

			dr.Close();
			sqlConnection1.Close();
		}


		//DataGridPro1 选择改变时的响应函数
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Records the clicked row's first cell, which is its 行号 text, as the key that EditRow,
			// SaveEditRow and DeleteRow use. An index of -1 leaves the earlier selection in place.
			int i;
			string strTemp = null;
			i = iMouseClickedRowIndex;
			if (i != -1)
			{
				strTemp = DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim();
				this.ViewState.Add("strDataGridSelection", strTemp);   //关键字
			}
			// The flag and the form submission go to the top frame, which holds the toolbar.
			Session.Add("EnableToolbar", "true");
			JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].shipment_remarkdata_top");
		}
	   

		//删除选中的行
		private int DeleteRow()
		{
			// Removes the selected row by deleting every SHP row of the bill with group code
			// '******' and then inserting the remaining rows again, numbered 1 to n. For example,
			// if rows 1, 2 and 3 exist and 2 is deleted, old row 1 is inserted as 1 and old row 3
			// as 2.
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			string strBillID = GetBillID(this.ViewState["strRemarkShipmentID"].ToString());
			this.ViewState.Add("strBillID", strBillID);
			sqlConnection1.Close();
			sqlConnection1.Open();
			// All statements share one transaction, so a failed insert also rolls back the delete
			// and the original rows remain.
			SqlTransaction sqltrans = sqlConnection1.BeginTransaction();
			sqlcmd.Transaction = sqltrans;

			sqlcmd.CommandText = @"delete  基础信息_单据备注   where  单据种类='SHP'  and  组群码='******'  and   单据号=@BillID  ";
			sqlcmd.Parameters.Add(new SqlParameter("@BillID", strBillID));

			try
			{
				sqlcmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, null, "备注资料删除成功！");
			}
			catch (System.Exception e_2)
			{
				JSUtil.Alert(this, "备注资料删除出错！" + e_2.Message);
				sqltrans.Rollback();
				sqlConnection1.Close();
				return -1;
			}

			DataTable tempdt = (DataTable)this.ViewState["dtRemark"];
			int i;
			for (i = 0; i < tempdt.Rows.Count; i++)
			{
				// Rows are matched by comparing column 0 (行号) as text with the stored selection.
				if (tempdt.Rows[i][0].ToString().CompareTo(this.ViewState["strDataGridSelection"].ToString()) == 0)
				{                  //要删除的行   =====> 通过要删除行的 行号　进行查找
					tempdt.Rows.RemoveAt(i);
					break;
				}
			}


			//向表【基础信息_单据备注】插入出货计划备注资料更新行
			string strDtField;             //字段名
			string strDtFieldValue;        //字段名的值
			// If the last row was deleted, nothing is inserted and the commit leaves the bill with
			// no remark rows.
			if (tempdt != null && tempdt.Rows.Count != 0)
			{
				strDtField = null;
				strDtFieldValue = null;

				// j is the new consecutive row number given to each remaining row.
				int j = 1;

				for (i = 0; i < tempdt.Rows.Count; i++)
				{
					strDtField = null;
					strDtFieldValue = null;
					// The same command is used for every row, so its parameters are cleared each
					// time. Otherwise @BillID and @ValueN would be added twice.
					sqlcmd.Parameters.Clear();

					strDtField = "单据种类";
					strDtFieldValue = "'SHP'";

					strDtField = strDtField + ",单据号";
					strDtFieldValue = strDtFieldValue + ",@BillID";
					sqlcmd.Parameters.Add(new SqlParameter("@BillID", this.ViewState["strBillID"].ToString()));

					strDtField = strDtField + ",组群码";
					strDtFieldValue = strDtFieldValue + ",'******'";

					for (int m = 0; m < tempdt.Columns.Count; m++)
					{
						if (tempdt.Columns[m].Caption.ToString() == "行序")
						{
							strDtField = strDtField + "," + tempdt.Columns[m].Caption.ToString();
							strDtFieldValue = strDtFieldValue + "," + tempdt.Rows[i][m].ToString();
						}
						else if (tempdt.Columns[m].Caption.ToString() == "行号")
						{
							strDtField = strDtField + ",行号";
							// The stored 行号 is ignored here and j is used instead, which closes
							// the gap left by the deleted row.
							strDtFieldValue = strDtFieldValue + "," + j.ToString();
						}
						else
						{
							strDtField = strDtField + "," + tempdt.Columns[m].Caption.ToString();
							strDtFieldValue = strDtFieldValue + ",@Value" + m.ToString();
							sqlcmd.Parameters.Add(new SqlParameter("@Value" + m.ToString(), tempdt.Rows[i][m].ToString()));
						}
					}

					sqlcmd.CommandText = string.Format(@" insert into  基础信息_单据备注({0}) values({1})", strDtField, strDtFieldValue);
					try
					{
						sqlcmd.ExecuteNonQuery();
					}
					catch (System.Exception e_3)
					{
						JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e_3.Message);
						sqltrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					j = j + 1;
				}

			}



			sqltrans.Commit();
			DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 407, null, "删除出货记录项成功！");
			sqlConnection1.Close();
			return 0;
		}


		//初次修改时调用
		//注意，datagrid在没有重新显示之前，修改选择要先放到ViewState["iSelection"]中
		private void EditRow()
		{
			// First step of an edit. It finds the table index of the selected 行号, saves it as
			// "iSelection", and turns that grid row's 行序, 标题 and 备注 cells into inputs that already
			// hold the current cell text. 行号 gets no input, so it cannot be changed. It needs the
			// grid to be bound with the same rows in the same order as the table.
			string strTemp = null;
			int iTemp = -1;

			// Without a clicked row there is nothing to edit.
			if (this.ViewState["strDataGridSelection"] == null)
			{
				return;
			}
			strTemp = this.ViewState["strDataGridSelection"].ToString();

			DataTable tempdt = (DataTable)this.ViewState["dtRemark"];
			for (int m = 0; m < tempdt.Rows.Count; m++)
			{
				if (tempdt.Rows[m][0].ToString().CompareTo(strTemp) == 0)
				{
					iTemp = m;       //要修改的行
					this.ViewState.Add("iSelection", iTemp);
					break;
				}
			}

	   //修改指定的行
			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text = string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 63px;"" type=""text""  name=""text{0}""   value=""{1}"">", i.ToString(), DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text = string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 146px;"" type=""text""  name=""text{0}""   value=""{1}"">", i.ToString(), DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text = string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 290px;"" type=""text""  name=""text{0}""   value=""{1}"">", i.ToString(), DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text.ToString());
				}
			}
		}

		//修改行后，PostBack调用
		private void UpdateByEdit()
		{
			// On later postbacks of an open edit, this rewrites the selected row's inputs with the
			// values just posted, HTML-encoded, so that the entries stay on screen. A field that
			// was posted empty or not posted keeps its earlier cell content.
			if (this.ViewState["iSelection"] == null)
			{
				return;
			}
			int iTemp = (int)this.ViewState["iSelection"];

			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序" && Request.Form[string.Format("text{0}", i.ToString())] != null && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
				{
					DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text = string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:63px;"" type=""text""    name=""text{0}"" value=""{1}"">", i.ToString(), HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" && Request.Form[string.Format("text{0}", i.ToString())] != null && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
				{
					DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text = string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:146px;"" type=""text""    name=""text{0}"" value=""{1}"">", i.ToString(), HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" && Request.Form[string.Format("text{0}", i.ToString())] != null && Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() != "")
				{
					DataGridPro1.theDataGrid.Items[iTemp].Cells[i].Text = string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:290px;"" type=""text""    name=""text{0}"" value=""{1}"">", i.ToString(), HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()));
				}
			}
		}

		//修改完成　修改行的功能
		//注意：出货记录备注只能更改行序，标题，备注，而不能改行号
		private int SaveEditRow()
		{
			// Validates the posted fields the same way AddRow does, builds the SET list and
			// updates the row that matches the bill ID and the selected 行号. For example, 行序 "2",
			// title "A" and a blank remark give "set 行序= 2, 标题= @Title, 备注= null". The leading
			// commas depend on 行序 coming first, which holds because it is grid column 1, before 标题
			// and 备注.
			string strDtFieldValue = null;
			string strTitle = null;
			string strRemark = null;
			if (this.ViewState["strRemarkShipmentID"] == null || this.ViewState["strDataGridSelection"] == null)
			{
				return -1;
			}

			for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					if (Request.Form[string.Format("text{0}", i.ToString())] == null || Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() == "")
					{
						JSUtil.Alert(this, " 行序不允许为空！");
						return -1;
					}
					if (InspectRowOrder(Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim()) == false)
					{
						JSUtil.Alert(this, " 您输入的行序有误！( 应为不大于4位的自然数)");
						return -1;
					}
					// 行序 has already been checked by InspectRowOrder and is written into the SQL
					// as a literal number.
					strDtFieldValue = strDtFieldValue + " 行序= " + Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim();
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" && Request.Form[string.Format("text{0}", i.ToString())] != null)
				{
					if (Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() == "")
					{
						// A cleared field is set to NULL here, whereas a new row stores an empty
						// string.
						strDtFieldValue = strDtFieldValue + ", 标题= null";
					}
					else
					{
						if (Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim().Length > 20)
						{
							JSUtil.Alert(this, " 您输入的标题过长！");
							return -1;
						}
						else
						{
							strDtFieldValue = strDtFieldValue + ", 标题= @Title";
							strTitle = Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim();
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" && Request.Form[string.Format("text{0}", i.ToString())] != null)
				{
					if (Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim() == "")
					{
						strDtFieldValue = strDtFieldValue + ", 备注= null";
					}
					else
					{
						if (Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim().Length > 50)
						{
							JSUtil.Alert(this, " 您输入的备注过长！");
							return -1;
						}
						else
						{
							strDtFieldValue = strDtFieldValue + ", 备注= @Remark";
							strRemark = Request.Form[string.Format("text{0}", i.ToString())].ToString().Trim();
						}
					}
				}
			}

			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			string strBillID = GetBillID(this.ViewState["strRemarkShipmentID"].ToString());

			sqlConnection1.Close();
			sqlConnection1.Open();

			sqlcmd.CommandText = string.Format(@" update  基础信息_单据备注  set{0}  where  单据种类='SHP' and  单据号=@BillID and  行号=@RowNo ", strDtFieldValue);
			if (strTitle != null)
			{
				sqlcmd.Parameters.Add(new SqlParameter("@Title", strTitle));
			}
			if (strRemark != null)
			{
				sqlcmd.Parameters.Add(new SqlParameter("@Remark", strRemark));
			}
			sqlcmd.Parameters.Add(new SqlParameter("@BillID", strBillID));
			// The row is identified by the 行号 text taken from the clicked grid cell.
			sqlcmd.Parameters.Add(new SqlParameter("@RowNo", this.ViewState["strDataGridSelection"].ToString()));
			try
			{
				sqlcmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, null, "修改出货记录项成功！");
			}
			catch (System.Exception e_4)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e_4.Message);
				sqlConnection1.Close();
				return -1;
			}


			sqlConnection1.Close();
			return 0;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in user id are sent to the login page before anything else
			// runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// Event subscriptions do not last between requests, so the handler is attached again
			// on every load.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//自定义功能的响应函数--load时注册

			//初始化   （CodeBehind：刚创建，initial）
			if (!IsPostBack)
			{
				// The first request binds an empty table with the four typed columns so the grid
				// can show its headers. The widths given below are 50, 65, 150 and 300.
				dtRemark.Columns.Add(new DataColumn("行号", System.Type.GetType("System.Int32")));
				dtRemark.Columns.Add(new DataColumn("行序", System.Type.GetType("System.Double")));
				dtRemark.Columns.Add(new DataColumn("标题", System.Type.GetType("System.String")));
				dtRemark.Columns.Add(new DataColumn("备注", System.Type.GetType("System.String")));
				DataGridPro1.szColumnsWidth = "50,65,150,300";   //define each field's width in the data display panel
				this.ViewState.Add("dtRemark", dtRemark);
				DataGridPro1.DataSource = dtRemark;
				DataGridPro1.DataBind();
			}


			// Only the first branch whose Session flag is present runs. Each flag is removed once
			// it is used, so it acts on one request only.
			if (Session["strRemarkShipmentID"] != null)             //0.1  //'出货计划备注'按钮 刚弹出 『出货计划备注对话框』
			{
				// Later requests take the shipment ID from this ViewState copy because the Session
				// entry is removed next.
				this.ViewState.Add("strRemarkShipmentID", Session["strRemarkShipmentID"].ToString());
				Session.Remove("strRemarkShipmentID");
				GetDataByShipmentID(this.ViewState["strRemarkShipmentID"].ToString());     //先要设置"strRemarkShipmentID "  ，故放在后面
			}
			else if (Session["strSaveAddRow"] != null)      //0.2.1  //'添加行'刚完成第一步时   
			{
				Session.Remove("strSaveAddRow");
				iFlag = 0;
				// This flag makes AddRow fill the last row without appending another one.
				this.ViewState.Add("SaveAddRow", "yes");

				AddRow();

				// The order matters: AddRow validates and fills the row, SaveAddRow inserts it and
				// stores "strBillID", and AddLog then uses that ID.
				if (iFlag != -1 && SaveAddRow() != -1)
				{
					AddLog();
					Session.Add("SaveSuccess", "yes");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].shipment_remarkdata_top");
					// Reloading replaces the table that holds the input row with the stored rows,
					// which ends the add.
					GetDataByShipmentID(this.ViewState["strRemarkShipmentID"].ToString());
					this.ViewState.Remove("strAddRowEdit");
				}
				// The flag is removed in every case. On failure the table still holds the new row,
				// whose inputs Update has rebuilt.
				this.ViewState.Remove("SaveAddRow");
			}
			else if (Session["strSaveEditRow"] != null) //0.2.2  //'修改行'刚完成第一步时   
			{
				Session.Remove("strSaveEditRow");
				// On failure the selection and "iSelection" stay, so the user can correct the edit
				// and save again.
				if (SaveEditRow() != -1)
				{
					this.ViewState.Remove("iSelection");
					this.ViewState.Remove("strDataGridSelection");
					Session.Add("SaveSuccess", "yes");

					GetDataByShipmentID(this.ViewState["strRemarkShipmentID"].ToString());
				}
			}
			else if (Session["Event"] != null)                             //0.3.1  //弹出shipment_remarkdata_front.aspx  (扩展，增加，删除，  修改)
			{
				// For an unknown value Session["Event"] is not removed.
				switch (Session["Event"].ToString())
				{
					case "strAddRowEdit":    //'添加行'(第一步)弹出shipment_remarkdata_front.aspx 
						this.ViewState.Add("strAddRowEdit", "yes");
						AddRow();
						Session.Remove("Event");
						break;
					case "ShowByExitAddRow":     //在添加行(第一步)中点击了 '退出' 弹出shipment_remarkdata_front.aspx 对话框
						GetDataByShipmentID(this.ViewState["strRemarkShipmentID"].ToString());
						this.ViewState.Remove("strAddRowEdit");
						Session.Remove("Event");
						break;
					case "strEditRow":    //'修改行'第一步
						EditRow();
						Session.Remove("Event");
						break;
					case "ShowByExitEditRow":    //在修改行(第一步)中点击了 '退出' 弹出shipment_remarkdata_front.aspx 对话框
						this.ViewState.Remove("iSelection");
						this.ViewState.Remove("strDataGridSelection");
						Session.Add(" SaveSuccess", "yes");
						GetDataByShipmentID(this.ViewState["strRemarkShipmentID"].ToString());
						Session.Remove("Event");
						break;
				}
			}
			else
			{
				// No Session flag is set, so this is an ordinary postback. An add or edit that is
				// in progress has its inputs restored from the form.
				if (this.ViewState["strAddRowEdit"] != null)        //0.3.2
				{
					Update();
				}
				UpdateByEdit();

				if (Session["strDeleteRow"] != null)                //0.3.3  //已经弹出"toolbar_single"到shipment_remarkdata_top.aspx  , 删除返回的Session
				{
					Session.Remove("strDeleteRow");
					// A delete is carried out only when no edit is open.
					if (this.ViewState["iSelection"] == null)
					{
						if (this.ViewState["strDataGridSelection"] != null && this.ViewState["strRemarkShipmentID"] != null && DeleteRow() != -1)
						{
							GetDataByShipmentID(this.ViewState["strRemarkShipmentID"].ToString());
							this.ViewState.Remove("strDataGridSelection");
							Session.Add("EnableToolbar", "false");
						}
					}
				}
			}
		}





		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the handlers before base.OnInit raises Init, so
		/// shipment_remarkdata_below_Init runs on every request.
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
			this.Init += new System.EventHandler(this.shipment_remarkdata_below_Init);

		}
		#endregion


		/// <summary>
		/// Adds the four BoundColumns on every request, postbacks included, before anything indexes
		/// the grid columns. Each header text equals its DataField and the table's column names.
		/// The order 行号, 行序, 标题, 备注 gives column indexes 0 to 3, which become the input names text0
		/// to text3.
		/// </summary>
		private void shipment_remarkdata_below_Init(object sender, System.EventArgs e)
		{
			// With single selection, the first cell of exactly one row is recorded as the
			// selection key.
			this.DataGridPro1.bAllowMultiSelection = false;      //define data display panel can it  Allow Multi-Selection
			BoundColumn myBoundColumn;
			string[] arrHeaderText = new string[4];
			arrHeaderText[0] = "行号";
			arrHeaderText[1] = "行序";
			arrHeaderText[2] = "标题";
			arrHeaderText[3] = "备注";
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= arrHeaderText.GetUpperBound(0); i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = arrHeaderText[i];
				myBoundColumn.DataField = arrHeaderText[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}

	}
}
