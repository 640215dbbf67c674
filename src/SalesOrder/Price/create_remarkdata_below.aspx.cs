/*
 * Shows and maintains the remark rows stored in 基础信息_单据备注 for one quote (单据种类 'QUO') in a
 * four-column DataGridPro grid. Page_Load reads one-shot Session flags (strRemarkQuoteID,
 * strSaveAddRow, strSaveEditRow, Event, strDeleteRow), removing each once handled, and reports
 * back by submitting the top frame's form through JSUtil.SubmitForm. Between postbacks the working
 * DataTable lives in ViewState["dtRemark"], along with the quote id, the selected 行号 and the index
 * of the row being edited. Rows being added or edited are rendered as raw INPUT boxes named
 * text{column index}, so posted values are read back from Request.Form by that same index.
 * Deleting a row removes all of the bill's rows and reinserts the rest with 行号 renumbered from 1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.SalesOrder.Price 
{
	/// <summary>
	/// Lower-frame page; the toolbar actions arrive through Session keys that another frame sets
	/// before this page posts back.
	/// </summary>
	public class create_remarkdata_below : Page 
	{
		/// <summary>
		/// Its columns are built in create_remarkdata_below_Init on every request, in the order 行号,
		/// 行序, 标题, 备注, which fixes the text0 to text3 input names.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;		
		/// <summary>
		/// Rebuilt empty on each request; the copy in ViewState["dtRemark"] is the one that carries
		/// rows between postbacks.
		/// </summary>
		protected DataTable dtRemark = new DataTable();
		/// <summary>
		/// Shared by every database method; each calls Close before Open because opening an already
		/// open SqlConnection throws.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// AddRow sets this to -1 when the posted row fails validation, and Page_Load then skips
		/// SaveAddRow.
		/// </summary>
		protected int iFlag = 0;

		/// <summary>
		/// Builds the stored 单据号 form: the id is right-padded with spaces to 9 characters and then
		/// "000" is appended, so "Q123" becomes "Q123" plus five spaces plus "000", 12 characters
		/// in all. Ids of 9 or more characters get no padding.
		/// </summary>
		private string GetBillID(string strQuoteID)
		{
			string strQUO;
			strQUO = strQuoteID;
			for (int i =strQUO.Length; i<9; i++)
			{
				strQUO +=" ";
			}
			strQUO +="000";
			return strQUO;
		}

		/// <summary>
		/// An empty bound cell holds the entity &amp;nbsp; as its text, and it is passed through
		/// unchanged; any other cell text is HTML-encoded before it goes into an INPUT value
		/// attribute.
		/// </summary>
		private string EncodeCellText(string strText)
		{
			if (strText == "&nbsp;") {return strText;}
			return HttpUtility.HtmlEncode(strText);
		}

		/// <summary>
		/// Reloads the quote's remark rows from the database, sorted by 行号, and makes them both the
		/// ViewState table and the grid source. The four selected columns match the grid columns,
		/// so later code can treat column 0 as 行号.
		/// </summary>
		private void GetDataByQuoteID(string strQuoteID)
		{
			DataSet ds = new DataSet();
			string strQUO = GetBillID(strQuoteID);
			SqlDataAdapter da = new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			da.SelectCommand = cmd;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = 
				"select  行号, 行序, 标题, 备注   from  基础信息_单据备注   where  单据种类='QUO'  and   单据号=@BillID   order by 行号 ";
			cmd.Parameters.Add(new SqlParameter("@BillID", strQUO));
			da.Fill(ds);
			dtRemark = ds.Tables[0];
			// StateBag.Add replaces an existing value under the same key, so this overwrites any
			// table from an earlier postback.
			ViewState.Add("dtRemark", dtRemark);
			DataGridPro1.DataSource = dtRemark;
			DataGridPro1.DataBind();
			sqlConnection1.Close();
			return;
		}

		/// <summary>
		/// Accepts a 行序 of at most 4 characters made of digits and at most one '.', which may not
		/// be first or last. For example "12.5" and "7" pass, while ".5", "5.", "1..2" and "-1"
		/// fail. An empty string passes because the loop never runs, so callers reject empty input
		/// first.
		/// </summary>
		private bool InspectRowOrder(string strTemp)		//检査行序的格式
		{
			if (strTemp.Length>4) 
			{return false;}
			else
			{
				int iPoint = 0;
				for (int i =0;i<strTemp.Length;i++)
				{
					if (strTemp[i]>'9' || strTemp[i]< '0') 
					{
						// A non-digit is allowed only if it is a '.' with a character on each side
						// of it.
						if (strTemp[i]!= '.' || i==0 ||i ==strTemp.Length-1)
						{return false;}
					}
					if (strTemp[i]=='.') {iPoint ++;}
				}
				// The loop lets several inner points through, and this count rejects them, as in
				// "1..2".
				if (iPoint>1) {return false;}
				return true;
			}
		}

		/// <summary>
		/// Redraws the last grid row, the one being added, as INPUT boxes after rebinding from
		/// ViewState, refilling them with the values just posted so the user's entry survives a
		/// postback or a failed check. Without a posted text1, which is the 行序 box, no add row is
		/// on screen and nothing is redrawn.
		/// </summary>
		protected void Update()			//增加行或修改行时 对datagrid里输入行数据的检査
		{
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			if (dtTemp.Rows.Count==0) {return;}
			if (Request.Form["text1"]==null) {return;}
			DataGridPro1.DataSource = dtTemp;
			DataGridPro1.DataBind();
			// The row being added is always the last one, at item x-1, and its 行号 box shows x, the
			// row count.
			int x = dtTemp.Rows.Count;
			for (int j = 0 ; j<DataGridPro1.theDataGrid.Columns.Count;j++)
			{
				if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
				{
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >", 
						j.ToString(),x.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序" && Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="")
				{				
					// A non-empty posted value is HTML-encoded before going into the value
					// attribute; the following branch draws an empty box when nothing was typed.
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >", 
						j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序")
				{
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\"  >", 
						j.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题" && Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >", 
						j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题")
				{
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >", 
						j.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注"&& Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >", 
						j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
				{
					DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >", 
						j.ToString());
				}
			}
		}

		/// <summary>
		/// Works in two phases. When an add row was posted, its values are checked and copied into
		/// the last table row: 行序 is required and must pass InspectRowOrder, 标题 may be at most 20
		/// characters and 备注 at most 50. After that, either the filled table is kept for SaveAddRow
		/// or a new blank row is appended and drawn as input boxes.
		/// </summary>
		private void AddRow()						//增加行
		{
			bool bFlag = false;
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			int x = dtTemp.Rows.Count;
			int j;
			// With an empty table or no posted text1 there is no pending add row, so the method
			// goes straight to appending one.
			if (x!=0 && Request.Form["text1"]!=null)
			{
				for (j =0 ;  j < DataGridPro1.theDataGrid.Columns.Count;j++) 
				{
					if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
					{
						// The 行号 is the row count, for example 3 when two stored rows are followed
						// by the add row. This continues the numbering while the stored rows run 1
						// to n, which is how DeleteRow reinserts them.
						dtTemp.Rows[x-1]["行号"]= x;
					}
					else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序")
					{	
						if (Request.Form[String.Format("text{0}",j.ToString())]==null || Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()=="")
						{
								JSUtil.Alert(this," 行序不允许为空！");		
								bFlag = true;
								// The break ends the column scan, so columns after the failing one
								// are not copied.
								break;
						}
						if (!InspectRowOrder(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()))
						{
								JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)");	
								bFlag = true;
								break;	
						}
						// Runs only after the format check; for example "12.5" is stored as 12.5
						// in the double column.
						dtTemp.Rows[x-1]["行序"]= double.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim());
					}
					else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题" && Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() != "")
					{	
						// An empty 标题 skips this branch entirely and leaves the column DBNull.
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim().Length>20)
						{
							JSUtil.Alert(this," 您输入的标题过长！");	
							bFlag = true;
							break;
						}
						dtTemp.Rows[x-1]["标题"]= Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
					}	
					else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注" && Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() != "")
					{			
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim().Length>50)
						{
							JSUtil.Alert(this," 您输入的备注过长！");	
							bFlag = true;
							break;
						}
						dtTemp.Rows[x-1]["备注"]= Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
					}
			}
			}
			// On a failed check the typed values are redrawn and the caller is told through iFlag
			// not to save.
			if (bFlag) 
			{
				Update();
				iFlag = -1;
				return;
			}
			// Page_Load sets SaveAddRow before calling AddRow on the save path; here the filled
			// table is stored without a new blank row, so SaveAddRow finds the entered row last.
			if (ViewState["SaveAddRow"]!= null)
			{
				ViewState.Remove("SaveAddRow");
				ViewState.Add("dtRemark",dtTemp);
				DataGridPro1.DataSource = dtTemp;
				DataGridPro1.DataBind();
			}			
			else
			{
				// The new row stays DBNull in every column until the next postback fills it.
				DataRow dr= dtTemp.NewRow();
				dtTemp.Rows.Add(dr);
				DataGridPro1.DataSource = dtTemp;
				DataGridPro1.DataBind();
				ViewState.Add("dtRemark",dtTemp);
				// Counts again so that x-1 now addresses the blank row just added.
				x = dtTemp.Rows.Count;
				for (j =0 ;  j < DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
					{
						// The 行号 box is disabled, and browsers do not submit disabled inputs, so
						// the saved 行号 always comes from the row count.
						DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
							"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">", 
							j.ToString(),x.ToString());
					}
					if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序")
					{
						DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
							"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >", 
							j.ToString());
					}
					if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题")
					{
						DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
							"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >", 
							j.ToString());
					}
					if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
					{
						DataGridPro1.theDataGrid.Items[x-1].Cells[j].Text = String.Format(
							"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >", 
							j.ToString());
					}
				}
			}
		}

		private int SaveAddRow()				//保存新行入库
		{
			if (ViewState["dtRemark"]==null || ViewState["strRemarkQuoteID"]==null) {return -1;}
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			SqlCommand sqlInsert= new  SqlCommand();
			sqlInsert.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			int x = dtTemp.Rows.Count-1;
			string strItem = null;
			string strData =null;
			string strQuoteID = GetBillID(ViewState["strRemarkQuoteID"].ToString());
			// AddLog looks the new row up with this padded id.
			ViewState.Add("strBillID",strQuoteID);
			strItem ="单据种类";
			strData= "'QUO'";
			strItem += ",单据号";
			strData =strData + ",@BillID";
			sqlInsert.Parameters.Add(new SqlParameter("@BillID", strQuoteID));
			strItem += ",组群码";
			strData += ",'******'";
			for (int i = 0; i< dtTemp.Columns.Count;i++)
			{
				if (dtTemp.Columns[i].Caption.ToString()=="行号" || dtTemp.Columns[i].Caption.ToString()=="行序")
				{
					strItem =strItem + "," + dtTemp.Columns[i].Caption.ToString();
					strData =strData + ",@p" + i.ToString();
					// 行号 and 行序 are passed as their boxed numeric values, so the parameters keep
					// numeric types.
					sqlInsert.Parameters.Add(new SqlParameter("@p" + i.ToString(), dtTemp.Rows[x][i]));
				}
				else
				{
					strItem =strItem + "," + dtTemp.Columns[i].Caption.ToString();
					strData =strData + ",@p" + i.ToString();
					// DBNull.ToString() gives an empty string, so blank 标题 or 备注 values are
					// inserted as empty text rather than NULL.
					sqlInsert.Parameters.Add(new SqlParameter("@p" + i.ToString(), dtTemp.Rows[x][i].ToString()));
				}
			}					
			sqlInsert.CommandText = string.Format(
				" insert into  基础信息_单据备注({0}) values({1})",
				strItem,strData);
			try
			{
				sqlInsert.ExecuteNonQuery();
			}
			catch(Exception eX)
			{
				// Returning -1 keeps Page_Load from writing the log and reloading the grid.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" +eX.Message);					
				sqlConnection1.Close();				
				return -1;
			}		
			sqlConnection1.Close();	
			return 0;			
		}

		/// <summary>
		/// Finds the 自动编号 of the row just inserted by matching the bill id and the last table row's
		/// 行号, and writes it to the log. It depends on strBillID, which SaveAddRow sets. If no row
		/// matches, nothing is logged; if several match, only the first one read is logged.
		/// </summary>
		private void AddLog()
		{
			if (ViewState["dtRemark"]==null ||ViewState["strBillID"]==null) {return;}
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			int x = dtTemp.Rows.Count-1;
			SqlDataReader dr;			
			SqlCommand sqlLogInfo = new SqlCommand();
			sqlLogInfo.Connection = sqlConnection1;	
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlLogInfo.CommandText = 
				"select  自动编号  from  基础信息_单据备注   where  单据种类='QUO'"+
				"and 单据号=@BillID and 行号=@RowNo";
			sqlLogInfo.Parameters.Add(new SqlParameter("@BillID", ViewState["strBillID"].ToString()));
			// The 行号 is sent as text, for example "3".
			sqlLogInfo.Parameters.Add(new SqlParameter("@RowNo", dtTemp.Rows[x]["行号"].ToString()));
			dr = sqlLogInfo.ExecuteReader();
			if (dr.Read()) 
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,
					285,dr[0].ToString(), "增加报价单备注资料成功！");
			} 
			dr.Close();
			sqlConnection1.Close();
		}
	
		/// <summary>
		/// Registered anew in Page_Load on every request. It stores the clicked row's first cell,
		/// its 行号 text, as the current selection; an index of -1 leaves the earlier selection in
		/// place. It then enables the toolbar and submits the top frame so that frame can refresh.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,
			int iMouseClickedRowIndex)
		{
			int intMouseClickedRowIndex = iMouseClickedRowIndex;
			string strID = null;
			if (intMouseClickedRowIndex != -1)
			{
				// Cell 0 is the 行号 column because Init adds that column first.
				strID = DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[0].Text.ToString().Trim();
				ViewState.Add("strDataGridSelection",strID);		//记录选择的记录
			}
			Session.Add("EnableToolbar","true");	
			JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].create_remarkdata_top" );
		}

		/// <summary>
		/// Rewrites the whole bill to drop one row. It deletes every stored row of the bill with
		/// 组群码 '******', removes the selected row from the ViewState table, and reinserts the
		/// remaining rows with 行号 renumbered from 1. For example, rows 1, 2 and 3 with 2 deleted
		/// come back as old 1 with 行号 1 and old 3 with 行号 2, each keeping its 行序 and text. It
		/// returns 0 or -1.
		/// </summary>
		private int DeleteRow()					//删除行	
		{
			SqlCommand sqlDel = new SqlCommand();
			sqlDel.Connection = sqlConnection1;
			string	strQuoteID = GetBillID(ViewState["strRemarkQuoteID"].ToString());
			ViewState.Add("strBillID",strQuoteID);
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDel.CommandText = 
				"delete  基础信息_单据备注   where  单据种类='QUO'" + 
				"  and  组群码='******'  and   单据号=@BillID  ";
			sqlDel.Parameters.Add(new SqlParameter("@BillID", strQuoteID));
			try
			{
				sqlDel.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,
					285,null, "备注资料删除成功！");	
			}
			catch(Exception eX)
			{
				JSUtil.Alert(this,"备注资料删除出错！"+eX.Message);					
				sqlConnection1.Close();				
				return -1;
			}
			// Matches on column 0, 行号: an int 3 gives "3", the same as the trimmed cell text
			// stored on selection. Only the first match is removed.
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			int x ; 
			for(x = 0 ; x < dtTemp.Rows.Count ; x++) 
			{
				if (dtTemp.Rows[x][0].ToString().CompareTo(
					ViewState["strDataGridSelection"].ToString())==0) 
				{	
					dtTemp.Rows.RemoveAt(x);
					break;
				}
			}	
			if (dtTemp!=null && dtTemp.Rows.Count!=0)
			{
				string strItem =null;		
				string strData =null;
				int iFirst = 1;
				for (int i = 0 ;i<dtTemp.Rows.Count;i++) 
				{
					strItem =null;		
					strData =null;
					// The same command object is reused for each row, so clearing stops it from
					// carrying the previous row's parameters.
					sqlDel.Parameters.Clear();
					strItem ="单据种类";
					strData= "'QUO'";
					strItem += ",单据号";
					strData = strData + ",@BillID";
					sqlDel.Parameters.Add(new SqlParameter("@BillID", ViewState["strBillID"].ToString()));
					strItem += ",组群码";
					strData += ",'******'";
					for (int j =0 ; j< dtTemp.Columns.Count;j++)
					{
						if (dtTemp.Columns[j].Caption.ToString()=="行序")
						{
							strItem =strItem + "," + dtTemp.Columns[j].Caption.ToString();
							strData =strData + ",@p" + j.ToString();
							// 行序 keeps its numeric value, while the text columns further on are
							// converted with ToString, which turns DBNull into an empty string.
							sqlDel.Parameters.Add(new SqlParameter("@p" + j.ToString(), dtTemp.Rows[i][j]));
						}
						else if (dtTemp.Columns[j].Caption.ToString()=="行号")
						{
							strItem +=",行号";
							// The new 行号 is written into the SQL as a literal number taken from
							// iFirst, not as a parameter.
							strData =strData + ","+ iFirst.ToString();
						}
						else
						{
							strItem =strItem + "," + dtTemp.Columns[j].Caption.ToString();
							strData = strData + ",@p" + j.ToString();
							sqlDel.Parameters.Add(new SqlParameter("@p" + j.ToString(), dtTemp.Rows[i][j].ToString()));
						}
					}					
					sqlDel.CommandText = string.Format(
						" insert into  基础信息_单据备注({0}) values({1})",
						strItem,strData);
					try
					{
						sqlDel.ExecuteNonQuery();
					}
					catch(Exception eX)
					{
						JSUtil.Alert(this,"更新数据库出错，请重新再试！" + eX.Message);					
						sqlConnection1.Close();				
						return -1;
					}
					iFirst++;
				}	
			}
			// A second log entry follows the one written after the delete, and it uses a different
			// event code.
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407,null, "删除报价记录项成功！");
			sqlConnection1.Close();
			return 0;
		}
		
		/// <summary>
		/// Puts the selected row into edit mode. It finds the table index whose 行号 matches the
		/// selection, keeps it in iSelection for UpdateByEdit, and turns that row's 行序, 标题 and 备注
		/// cells into INPUT boxes holding the current cell text. 行号 stays read-only because
		/// SaveEditRow uses it as the key.
		/// </summary>
		private void EditRow()	
		{
			string strDataGridSelection =null;
			int intMouseClickedRowIndex  = -1;
			if (ViewState["strDataGridSelection"]==null) {return;}
			else {strDataGridSelection = ViewState["strDataGridSelection"].ToString();}
			DataTable dtTemp = (DataTable)ViewState["dtRemark"];
			for (int x = 0; x < dtTemp.Rows.Count; x++) 
			{
				if (dtTemp.Rows[x][0].ToString().CompareTo(strDataGridSelection)==0) 
				{	
					intMouseClickedRowIndex =x;
					// This index is also the grid item index, because the grid is bound from this
					// same table in the same row order.
					ViewState.Add("iSelection",intMouseClickedRowIndex);
					break;
				}
			}
			for (int j =0 ;  j < DataGridPro1.theDataGrid.Columns.Count;j++)
					{
				if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序")
				{
					// The current cell text is HTML-encoded by EncodeCellText before it goes into
					// the value attribute.
					DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 63px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">", 
						j.ToString(),
						EncodeCellText(DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text.ToString()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题")
				{
					DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 146px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">", 
						j.ToString(),
						EncodeCellText(DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text.ToString()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
				{
					DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text = String.Format(
						"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 290px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">", 
						j.ToString(),
						EncodeCellText(DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text.ToString()));
				}
			}
		}

		/// <summary>
		/// While a row is in edit mode, this redraws its boxes with the posted values on ordinary
		/// postbacks so the typed text is not lost. A field posted empty or missing is left as the
		/// grid restored it.
		/// </summary>
		private void UpdateByEdit()
		{
			if (ViewState["iSelection"]==null) {return;}

			int intMouseClickedRowIndex = (int)ViewState["iSelection"];
			for (int j =0 ;  j < DataGridPro1.theDataGrid.Columns.Count;j++)
			{
				if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序" 
					&& Request.Form[String.Format("text{0}",j.ToString())]!=null
					&& Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text = String.Format(
						"<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:63px;\" type=\"text\"    name=\"text{0}\" value=\"{1}\">",
						j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题" 
					&& Request.Form[String.Format("text{0}",j.ToString())]!=null
					&& Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text = String.Format(
						"<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:146px;\" type=\"text\"    name=\"text{0}\" value=\"{1}\">",
						j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注" 
					&& Request.Form[String.Format("text{0}",j.ToString())]!=null
					&& Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[intMouseClickedRowIndex].Cells[j].Text = String.Format(
						"<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:290px;\" type=\"text\"    name=\"text{0}\" value=\"{1}\">",
						j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
				}
			}
		}
		
		private int SaveEditRow()		//保存datagrid里进行的修改
		{
			string strItem = null;
			string strTitle = null;
			string strRemark = null;
			if (ViewState["strRemarkQuoteID"]==null || ViewState["strDataGridSelection"]==null) {return -1;}
			for (int j =0 ;  j < DataGridPro1.theDataGrid.Columns.Count;j++)
			{
				if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序")
				{
					if (Request.Form[String.Format("text{0}",j.ToString())]==null 
						|| Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()=="")
					{
						JSUtil.Alert(this," 行序不允许为空！");	
						return -1;
					}
					if (!InspectRowOrder(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()))
					{
						JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)");	
						return -1;	
					}
					// 行序 goes into the SQL text as a literal, and only after InspectRowOrder has
					// accepted it.
					strItem = strItem +" 行序= "+Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
				}
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题" 
					&& Request.Form[String.Format("text{0}",j.ToString())]!=null)
				{
					if (Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() == "") 
					{
						// An emptied field is set to SQL NULL here, whereas SaveAddRow stores
						// blank text as an empty string.
						strItem =strItem + ", 标题= null";	
					}
					else
					{
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim().Length>20)
						{
							JSUtil.Alert(this," 您输入的标题过长！");	
							return -1;
						}
						strItem = strItem +", 标题= @Title";
						strTitle = Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
					}	
				}	
				else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注" 
					&& Request.Form[String.Format("text{0}",j.ToString())]!=null)
				{			
					if (Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() == "") 
					{
						strItem =strItem + ", 备注= null";	
					}
					else
					{
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim().Length>50)
						{
							JSUtil.Alert(this," 您输入的备注过长！");	
							return -1;
						}
						strItem = strItem + ", 备注= @Remark";
						strRemark = Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
					}	
				}
			}
			SqlCommand sqlEdit = new SqlCommand();
			sqlEdit.Connection = sqlConnection1;	
			string strQuoteID = GetBillID(ViewState["strRemarkQuoteID"].ToString());
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlEdit.CommandText =string.Format(
				" update  基础信息_单据备注  set{0}  where  单据种类='QUO' and  单据号=@BillID and  行号=@RowNo ",
				strItem);
			// Parameters are added only when their placeholders appear in the SET clause.
			if (strTitle != null) {sqlEdit.Parameters.Add(new SqlParameter("@Title", strTitle));}
			if (strRemark != null) {sqlEdit.Parameters.Add(new SqlParameter("@Remark", strRemark));}
			sqlEdit.Parameters.Add(new SqlParameter("@BillID", strQuoteID));
			// @RowNo is the selected 行号 text recorded by DataGridPro1_OnSelectionChanged.
			sqlEdit.Parameters.Add(new SqlParameter("@RowNo", ViewState["strDataGridSelection"].ToString()));
			try
			{
				sqlEdit.ExecuteNonQuery();			
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,
					285,null, "修改报价记录项成功！");
			}
			catch(Exception eX)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" +eX.Message);					
				sqlConnection1.Close();				
				return -1;
			}		
			sqlConnection1.Close();				
			return 0;
		}

		/// <summary>
		/// Sends users without a session uid to the login page, wires the grid's selection handler,
		/// and builds the empty four-column table on the first request. Each request then takes the
		/// first matching branch, in this order: a newly passed quote id, a save of an added row, a
		/// save of an edited row, a named Event, or a plain postback that redraws input and handles
		/// deletion.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			if (Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				// Response.End stops the request here, so the rest of the method does not run for
				// users who are not logged in.
				Response.Redirect(@Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();	
			}
			// Event delegates do not survive postbacks, so the handler is attached on every
			// request.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (!IsPostBack) 
			{
				dtRemark.Columns.Add(new DataColumn("行号", typeof(int)));
				dtRemark.Columns.Add(new DataColumn("行序", typeof(double)));
				dtRemark.Columns.Add(new DataColumn("标题", typeof(string)));
				dtRemark.Columns.Add(new DataColumn("备注", typeof(string)));
				// The widths are given in the same order as the columns added in Init.
				DataGridPro1.szColumnsWidth = "50,65,150,300";
				ViewState.Add("dtRemark",dtRemark);
				DataGridPro1.DataSource = dtRemark;
				DataGridPro1.DataBind();
			}
			if (Session["strRemarkQuoteID"]!=null)
			{
				// The quote id moves from Session into this page's ViewState, and removing the
				// Session key keeps later requests from reloading.
				ViewState.Add("strRemarkQuoteID",Session["strRemarkQuoteID"].ToString());
				Session.Remove("strRemarkQuoteID");
				GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
			}
			else if (Session["strSaveAddRow"] !=null)
			{
				Session.Remove("strSaveAddRow");
				iFlag =0;
				// This flag makes AddRow fill the pending row instead of appending a new one.
				ViewState.Add("SaveAddRow","yes");
				AddRow();
				// -1 means the row failed validation; Update has already redrawn the input and
				// nothing is saved.
				if (iFlag!=-1)
				{     
					if(SaveAddRow()!=-1)
					{    
						AddLog();
						Session.Add("SaveSuccess","yes");
						// SaveSuccess is set before the top frame is submitted so that frame can
						// read it.
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_remarkdata_top" );

						// Reloads from the database so the grid shows the stored rows with no
						// pending add row.
						GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
						ViewState.Remove("strAddRowEdit");
					}
				}
				ViewState.Remove("SaveAddRow");
			}
			else if (Session["strSaveEditRow"] !=null)
			{
				Session.Remove("strSaveEditRow");
				if( SaveEditRow() != -1)
				{

					// A successful edit ends edit mode and clears the selection.
					ViewState.Remove("iSelection");
					ViewState.Remove("strDataGridSelection");
					Session.Add("SaveSuccess","yes");

					GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
				}
				
			}
			else if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "strAddRowEdit":
					{
						// This flag makes later plain postbacks call Update to keep the add row's
						// input on screen.
						ViewState.Add("strAddRowEdit","yes");
						AddRow();
						Session.Remove("Event");
						break;
					}
					case "ShowByExitAddRow":
					{
						GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
						ViewState.Remove("strAddRowEdit");
						Session.Remove("Event");
						break;
					}
					case "strEditRow":
					{
						EditRow();
						Session.Remove("Event");
						break;
					}
					case "ShowByExitEditRow":
					{
						ViewState.Remove("iSelection");
						ViewState.Remove("strDataGridSelection");
						Session.Add(" SaveSuccess","yes");

						GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
						Session.Remove("Event");
						break;
					}
				}
			}
			else
			{
				// A plain postback: any add row or edit row is redrawn with its posted values.
				if(ViewState["strAddRowEdit"] != null)
					Update();
				UpdateByEdit();
				if (Session["strDeleteRow"] != null)
				{
					Session.Remove("strDeleteRow");
					// Deletion runs only when no row is in edit mode, a row is selected and a
					// quote is loaded.
					if( ViewState["iSelection"]==null
						&& ViewState["strDataGridSelection"]!=null && ViewState["strRemarkQuoteID"]!=null)
					{
						if (DeleteRow()!=-1) 
						{
							GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
							ViewState.Remove("strDataGridSelection");
							// After a delete nothing is selected, so the toolbar is switched off.
							Session.Add("EnableToolbar","false");										
						}
					}
				}
			}			
		}

		/// <summary>
		/// The handlers are attached before base.OnInit raises Init, so the grid columns exist
		/// before ViewState is loaded into the grid.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{		
			InitializeComponent();
			base.OnInit(e);
		}		
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_remarkdata_below_Init);
		}

		/// <summary>
		/// Adds the four bound columns on every request. Each column's DataField equals its header,
		/// so binding matches the DataTable column names, and the column order gives the input
		/// names text0 for 行号, text1 for 行序, text2 for 标题 and text3 for 备注.
		/// </summary>
		private void create_remarkdata_below_Init(object sender, System.EventArgs e)
		{
			// Single selection keeps exactly one selected 行号 for editing and deleting.
			DataGridPro1.bAllowMultiSelection = false;
			BoundColumn bCol;
			string[] ColumnHdText= {"行号","行序","标题","备注"};
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0;i<=ColumnHdText.GetUpperBound(0);i++)
			{
				bCol = new BoundColumn();
				bCol.HeaderText = ColumnHdText[i];
				bCol.DataField = ColumnHdText[i];				
				DataGridPro1.theDataGrid.Columns.Add(bCol);		
			}
		}
	}
}
