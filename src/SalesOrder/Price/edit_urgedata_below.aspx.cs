/*
 * Lets a user view, add, edit and delete the 跟催说明 remark rows stored in 销售订单_报价跟催 for one quote
 * (报价单号) and one follow-up date (跟催日期), shown in a DataGridPro. Commands arrive as one-shot
 * Session flags that Page_Load removes and dispatches. The working table, quote ID, date and
 * selected row number are kept in ViewState across postbacks. Editable cells are made by replacing
 * a grid cell's text with a raw INPUT element named text plus the column index, so the remark is
 * posted back as form field text1. After setting EnableToolbar or btnSaveToFalse in Session, the
 * page submits the top frame's form so that frame runs with those values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// Summary description for edit_urgedata_below.
	/// </summary>
	public class edit_urgedata_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by every database method; each one calls Close before Open, so a connection left
		/// open by an earlier step does not make Open throw.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Replaced by the query result in ShowAll and carried across postbacks in ViewState under
		/// dtUrge, which the other methods read instead of this field.
		/// </summary>
		protected System.Data.DataTable dtUrge=new DataTable();
		/// <summary>
		/// AddRow sets it to -1 when the posted remark fails validation; Page_Load resets it to 0
		/// before that call and skips SaveAddRow when it is -1.
		/// </summary>
		protected int iFlag=0; // 增加行时出错标志(正常为0，出错为-1）

		/// <summary>
		/// Loads 行号 and 跟催说明 for the quote in ViewState strQuoteIDBelow and the given date, binds
		/// them and stores them as ViewState dtUrge, the table every later step starts from. 行号 is
		/// selected first, so table column 0 is the row number that Delete and EditRow read.
		/// </summary>
		private void ShowAll(string strDateTime)
		{			   
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			DataSet ds=new DataSet();
			SqlDataAdapter adapter=new SqlDataAdapter();
			adapter.SelectCommand=cmd;

			sqlConnection1.Close();
			sqlConnection1.Open();

			cmd.CommandText="select  行号, 跟催说明   from   销售订单_报价跟催    where   跟催日期=@UrgeDate  AND  报价单号=@QuoteID"; 
			cmd.Parameters.Add(new SqlParameter("@UrgeDate",strDateTime));
			cmd.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strQuoteIDBelow"].ToString()));
			adapter.Fill(ds);
			sqlConnection1.Close();
			dtUrge=ds.Tables[0];
			DataGridPro1.DataSource=dtUrge;
			DataGridPro1.DataBind();
			ViewState.Add("dtUrge",dtUrge);
		}
		/// <summary>
		/// Rebuilds the last grid row's input cells after a postback so the typed remark (form
		/// field text1) is shown again. It returns early when the table is empty or text1 was not
		/// posted.
		/// </summary>
		private void Update()
		{
			DataTable tempTable=(DataTable)ViewState["dtUrge"];
			if(tempTable.Rows.Count==0)
				return;

			if(Request.Form["text1"]==null)
				return;

			int count=tempTable.Rows.Count;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					// The row-number input shows the row count, e.g. 3 for a three-row table;
					// being disabled, it is not posted with the form.
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 58px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",i.ToString(),count.ToString()); 
				}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="跟催说明" && Request.Form["text1"]!=null && Request.Form["text1"].ToString().Trim()!="")
				{
				
					// HtmlEncode keeps a double quote or angle bracket in the remark as text
					// inside the value attribute instead of ending it.
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 480px; \" type=\"text\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text1"].ToString().Trim())); 
				}
			}
		}
		/// <summary>
		/// Same re-rendering as Update, but for the row whose grid index EditRow stored in
		/// ViewState iSelection; it does nothing when no edit is in progress or the posted remark
		/// is blank.
		/// </summary>
		private void UpdateByEdit()
		{
			if(ViewState["iSelection"]==null)
				return;

			int index=(int)(ViewState["iSelection"]);
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="跟催说明"  && Request.Form["text1"]!=null && Request.Form["text1"].ToString().Trim()!="")
				{
				
					DataGridPro1.theDataGrid.Items[index].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 480px; \" type=\"text\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text1"].ToString().Trim())); 
				}
			}
		}
		/// <summary>
		/// Copies the posted remark into the last table row, then either stops (during a save) or
		/// appends a blank row with fresh input cells. A remark that is empty or longer than 100
		/// characters after trimming is rejected with an alert, the input is re-rendered through
		/// Update and iFlag becomes -1. With an empty table or no text1 posted, nothing is copied
		/// and a blank row is appended directly.
		/// </summary>
		private void AddRow()
		{
			DataTable tempTable=(DataTable)ViewState["dtUrge"];			
			int count=tempTable.Rows.Count;

			bool bFlag=false;
			if(count!=0 && Request.Form["text1"]!=null)
			{
				
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(DataGridPro1.theDataGrid.Columns[j].HeaderText=="行号")
					{
						// With 4 rows the last row gets 4; this writes table column 0, which
						// ShowAll fills with 行号.
						tempTable.Rows[count-1][0]=count;
					}
					else if(DataGridPro1.theDataGrid.Columns[j].HeaderText=="跟催说明")
					{
						if(Request.Form["text1"].ToString().Trim()=="")
						{
							JSUtil.Alert(this,"请输入跟催说明！");
							bFlag=true;
							break;
						}
						else if(Request.Form["text1"].ToString().Trim().Length>100)
						{		
							JSUtil.Alert(this,"您输入的跟催说明过长！");
							bFlag=true;
							break;
						}
						tempTable.Rows[count-1][1]=Request.Form["text1"].ToString().Trim();
					}

				}

			}

			if(bFlag)
			{
				Update();
				iFlag=-1;
				return;
			}

			// Page_Load sets this flag just before a save, so the posted text is kept and the grid
			// rebound but no blank row is appended for SaveAddRow to write.
			if(ViewState["SaveAddRow"]!=null)
			{
				ViewState.Remove("SaveAddRow");
				ViewState.Add("dtUrge",tempTable);
				DataGridPro1.DataSource=tempTable;
				DataGridPro1.DataBind();

				return;
			}

			// The new row holds null 行号 and 跟催说明 until a later AddRow copies the posted values
			// into it.
			DataRow dr=tempTable.NewRow();
			tempTable.Rows.Add(dr);
			DataGridPro1.DataSource=tempTable;
			DataGridPro1.DataBind();
			ViewState.Add("dtUrge",tempTable);
			
			count=tempTable.Rows.Count;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 58px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",i.ToString(),count.ToString()); 
				}
				 // The two header texts differ, so at most one branch runs per column; the remark
				 // input is column 1 and so posts as text1.
				 if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="跟催说明")
				{
				
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 480px; \" type=\"text\"  name=\"text{0}\">",i.ToString()); 
				}
			}			
		}
		/// <summary>
		/// Removes every stored row for the date and quote; returns 0, or -1 after alerting the
		/// database error. SaveAddRow and DeleteRow call it before reinserting, so a failure stops
		/// them before any insert.
		/// </summary>
		private int DeleteAllData(string strUrgeDate,string strQuoteID)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			cmd.CommandText="delete   销售订单_报价跟催  where  跟催日期=@UrgeDate and  报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@UrgeDate",strUrgeDate));
			cmd.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"删除跟催资料出错！"+ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}
		/// <summary>
		/// Replaces the stored rows for the current quote and date with the in-memory table:
		/// DeleteAllData clears them, then each table row is inserted with its own command. Returns
		/// -1 if a needed ViewState key is missing, the delete fails, the table is empty or an
		/// insert throws; success is logged with code 407 for Session uid.
		/// </summary>
		private int SaveAddRow()
		{
			if(ViewState["dtUrge"]==null || ViewState["strQuoteIDBelow"]==null || ViewState["strCurrentUrgeDate"]==null)
				return -1;

			if(DeleteAllData(ViewState["strCurrentUrgeDate"].ToString(),ViewState["strQuoteIDBelow"].ToString())==-1)
				return -1;

			DataTable tempTable=(DataTable)ViewState["dtUrge"];
			if(tempTable==null  || tempTable.Rows.Count==0)
				return -1;

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();


			for(int i=0;i<tempTable.Rows.Count;i++)
			{
				string strName=null;
				string strValue=null;

				// The same command object is reused for every row, so the previous row's
				// parameters must be cleared.
				cmd.Parameters.Clear();

				strName=" 报价单号";
				strValue="@QuoteID";
				cmd.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strQuoteIDBelow"].ToString()));

				strName=strName+",跟催日期";
				strValue=strValue+",@UrgeDate";
				cmd.Parameters.Add(new SqlParameter("@UrgeDate",ViewState["strCurrentUrgeDate"].ToString()));

				// Caption falls back to the column name, so for ShowAll's two columns the
				// statement becomes insert into 销售订单_报价跟催( 报价单号,跟催日期,行号,跟催说明)
				// values(@QuoteID,@UrgeDate,@Col0,@Col1).
				for(int j=0;j<tempTable.Columns.Count ;j++)
				{
					if(tempTable.Columns[j].Caption.ToString()=="行号")
					{
						strName=strName+","+tempTable.Columns[j].Caption.ToString();
						strValue=strValue+",@Col"+j.ToString();
						// 行号 is passed as the stored object, keeping its numeric type; other
						// columns are sent as strings.
						cmd.Parameters.Add(new SqlParameter("@Col"+j.ToString(),tempTable.Rows[i][j]));
					}
					else
					{
						strName=strName+","+tempTable.Columns[j].Caption.ToString();
						strValue=strValue+",@Col"+j.ToString();
						cmd.Parameters.Add(new SqlParameter("@Col"+j.ToString(),tempTable.Rows[i][j].ToString()));
					}
				}
				
				cmd.CommandText=string.Format(" insert into  销售订单_报价跟催({0}) values({1})",strName,strValue);

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection1.Close();
					return -1;
				}
			}

			sqlConnection1.Close();	
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407,null,"增加报价单跟催资料成功！");
			return 0;
        }
		/// <summary>
		/// Stores the clicked row's first cell text, its row number, as ViewState
		/// strDataGridSelection for editing and deleting, then sets EnableToolbar and submits the
		/// top frame. An index of -1 leaves the earlier selection as it was.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{	
			int index=iMouseClickedRowIndex;
			string strRowID=null;
			
			if(index!=-1)
			{
				strRowID=DataGridPro1.theDataGrid.Items[index].Cells[0].Text.ToString().Trim();
				ViewState.Add("strDataGridSelection",strRowID);
			}
			
			Session.Add("EnableToolbar","true");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].edit_urgedata_top");
	
		}
		/// <summary>
		/// True when a row with this row number, date and quote is stored; Page_Load uses it to
		/// choose DeleteRow for stored rows and Delete for rows held only in memory.
		/// </summary>
		private bool InspectUrgeItem(string strRowID,string strUrgeDate,string strQuoteID)
		{
			bool bFlag=false;
			
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();


			cmd.CommandText="select  报价单号  from  销售订单_报价跟催   where  行号=@RowID  and  跟催日期=@UrgeDate and 报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@RowID",strRowID));
			cmd.Parameters.Add(new SqlParameter("@UrgeDate",strUrgeDate));
			cmd.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{		
				bFlag=true;
			}
			
			dr.Close();

			sqlConnection1.Close();

			return bFlag;

		}
		/// <summary>
		/// Returns the highest stored row number, or -1 when none is stored: MAX over no rows gives
		/// NULL, which reads back as an empty string and is skipped.
		/// </summary>
		private int GetMaxRowID(string strUrgeDate,string strQuoteID)
		{
			int iMaxRow=-1;

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			cmd.CommandText="select  MAX(行号) AS 行号    from  销售订单_报价跟催   where   跟催日期=@UrgeDate and 报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@UrgeDate",strUrgeDate));
			cmd.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{	
				if(dr[0].ToString().Trim()!="")
				{
					iMaxRow=int.Parse(dr[0].ToString().Trim());
				}
			}
			
			dr.Close();

			sqlConnection1.Close();

			return iMaxRow;
		}
		/// <summary>
		/// Reads all four columns so DeleteRow can reinsert the rows after clearing them.
		/// </summary>
		private System.Data.DataTable GetTableByQuoteID(string strUrgeDate,string strQuoteID)
		{
			DataSet ds=new DataSet();
			SqlDataAdapter adapter=new SqlDataAdapter();

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			adapter.SelectCommand=cmd;

			sqlConnection1.Close();
			sqlConnection1.Open();

			cmd.CommandText="select  报价单号,跟催日期,行号,跟催说明    from    销售订单_报价跟催   where   跟催日期=@UrgeDate  and   报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@UrgeDate",strUrgeDate));
			cmd.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));

			adapter.Fill(ds);

			sqlConnection1.Close();

			return ds.Tables[0];
		}
		/// <summary>
		/// Deletes a stored row by rewriting the set: it snapshots the stored rows, deletes them
		/// all, drops the selected row from the snapshot and reinserts the rest numbered from 1.
		/// The snapshot must come before DeleteAllData, which removes the rows it reads. Stored
		/// rows 1, 2, 3 with 2 selected are reinserted as 1 and 2. The same row is then removed
		/// from the ViewState table and its rows renumbered. The row is matched against ViewState
		/// strDataGridSelection.
		/// </summary>
		private int DeleteRow(string strRowID,string strUrgeDate,string strQuoteID)
		{
			DataTable dtByQuoteID=GetTableByQuoteID(strUrgeDate,strQuoteID);
			
			if(DeleteAllData(strUrgeDate,strQuoteID)==-1)
				return -1;

			// 获取查询内存表
			DataTable tempTable=(DataTable)ViewState["dtUrge"];

			

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

		
			// 按根据ID号从数据库表dtByQuoteID中删除该行
			for(int i=0;i<dtByQuoteID.Rows.Count;i++)
			{
				if(dtByQuoteID.Rows[i]["行号"].ToString().CompareTo(ViewState["strDataGridSelection"].ToString())==0)
				{
					// break stops after the first match, so RemoveAt never shifts rows under the
					// running index.
					dtByQuoteID.Rows.RemoveAt(i);
					break;
				}
			}

			// 更新数据库dtByQuoteID
			int count=0; // dtByQuoteID的行数
			for(int i=0;i<dtByQuoteID.Rows.Count;i++)
			{
				count++;

				string strName=null;
				string strValue=null;

				cmd.Parameters.Clear();

				strName="报价单号";
				strValue="@QuoteID";
				cmd.Parameters.Add(new SqlParameter("@QuoteID",dtByQuoteID.Rows[i]["报价单号"].ToString().Trim()));

				strName=strName+",跟催日期";
				strValue=strValue+",@UrgeDate";
				cmd.Parameters.Add(new SqlParameter("@UrgeDate",dtByQuoteID.Rows[i]["跟催日期"].ToString().Trim()));

				strName=strName+",行号";
				strValue=strValue+",@RowID";
				// The running count closes the gap left by the removed row.
				cmd.Parameters.Add(new SqlParameter("@RowID",count.ToString()));
				
				// A blank remark is left out of both the column list and the values list.
				if(dtByQuoteID.Rows[i]["跟催说明"].ToString().Trim()!="")
				{
					strName=strName+",跟催说明";
					strValue=strValue+",@Remark";
					cmd.Parameters.Add(new SqlParameter("@Remark",dtByQuoteID.Rows[i]["跟催说明"].ToString().Trim()));
				}
				
				cmd.CommandText=string.Format(" insert into  销售订单_报价跟催 ({0}) values({1})",strName,strValue);

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection1.Close();
					return -1;
				}
			}

			// 从内存表中删除记录项
			for(int i=0;i<tempTable.Rows.Count;i++)
			{
				if(tempTable.Rows[i]["行号"].ToString().CompareTo(ViewState["strDataGridSelection"].ToString())==0)
				{
					tempTable.Rows.RemoveAt(i);
					break;
				}
			}

			// 修改内存表中的行号列
			count=1;
			for(int i=0;i<tempTable.Rows.Count;i++)
			{
				// Numbering stops at the first blank remark, such as a row appended by AddRow;
				// that row and those after it keep their numbers.
				if(tempTable.Rows[i]["跟催说明"].ToString().Trim()=="")
				{
					break;
				}
				else
				{
					tempTable.Rows[i]["行号"]=count;
					count++;
				}
			}



			DataGridPro1.DataSource=tempTable;
			DataGridPro1.DataBind();

			ViewState.Add("dtUrge",tempTable);

			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407,null,"删除报价记录项成功！");

			return 0;
		}
		/// <summary>
		/// Removes a row that is not stored from the in-memory table only, then renumbers from the
		/// table index equal to the stored maximum. With stored maximum 2 and rows 1, 2, 3, 4,
		/// deleting 3 leaves 1, 2, 4 and index 2 becomes 3. With nothing stored the maximum is -1,
		/// the start is 0 and all rows are numbered from 1.
		/// </summary>
		private void Delete(string strRowID)
		{	
			DataTable tempTable=(DataTable)ViewState["dtUrge"];

			for(int i=0;i<tempTable.Rows .Count;i++)
			{
				if(tempTable.Rows[i]["行号"].ToString().CompareTo(strRowID)==0)
				{
					tempTable.Rows.RemoveAt(i);
					break;
				}
			}

			int maxRow=GetMaxRowID(ViewState["strCurrentUrgeDate"].ToString(),ViewState["strQuoteIDBelow"].ToString());
			int row=maxRow<0?0:maxRow;
			for(int j=row;j<tempTable.Rows.Count ;j++)
			{
				row=row+1;
				tempTable.Rows[j][0]=row;
			}
			
			DataGridPro1.DataSource=tempTable;
			DataGridPro1.DataBind();
			ViewState.Add("dtUrge",tempTable);
				
		}

		/// <summary>
		/// Turns the selected row's remark cell into an input prefilled with its current text and
		/// stores the row's grid index as ViewState iSelection for UpdateByEdit and SaveEdit. The
		/// row is found by comparing table column 0 with strDataGridSelection.
		/// </summary>
		private void EditRow()
		{	
			string strRowID=null;
			int index=-1;
	
			if(ViewState["strDataGridSelection"]==null)
				return;
			
			strRowID=ViewState["strDataGridSelection"].ToString();

			DataTable tempTable=(DataTable)ViewState["dtUrge"];
			for(int i=0;i<tempTable.Rows.Count;i++)
			{
				if(tempTable.Rows[i][0].ToString().CompareTo(strRowID)==0)
				{
					index=i;
					ViewState.Add("iSelection",index);
					break;
				}
			}
	
			// Column 1 is the remark column built in the Init handler, so the input posts as
			// text1, the field SaveEdit reads.
			int i_SelectColIndex=1;
			
			DataGridPro1.theDataGrid.Items[index].Cells[i_SelectColIndex].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 480px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">",i_SelectColIndex.ToString(),HttpUtility.HtmlEncode(DataGridPro1.theDataGrid.Items[index].Cells[i_SelectColIndex].Text.ToString()));
				

		}
		/// <summary>
		/// Writes the posted text1 remark to the stored row matched by row number, date and quote.
		/// Returns -1 if any of the four ViewState keys is missing, the remark is blank or the
		/// update throws; only a successful update is logged.
		/// </summary>
		private int  SaveEdit()
		{
			if(ViewState["strCurrentUrgeDate"]==null || ViewState["strDataGridSelection"]==null
				|| ViewState["strQuoteIDBelow"]==null || ViewState["iSelection"]==null)
				return -1;
			
			string strSetSql=null;
			string strRemark=null;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				 if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="跟催说明")
				{
					if(Request.Form["text1"]==null || Request.Form["text1"].ToString().Trim()=="")
					{
						JSUtil.Alert(this,"跟催说明不允许为空！");
						return -1;
					}
					
					strSetSql=" 跟催说明= @Remark";
					strRemark=Request.Form["text1"].ToString().Trim();
					
				}

			}

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			// string.Format yields set 跟催说明= @Remark, while every value still goes through a
			// parameter.
			cmd.CommandText=string.Format(" update  销售订单_报价跟催   set{0}  where  行号=@RowID  and  跟催日期=@UrgeDate  and  报价单号=@QuoteID ",strSetSql);
			cmd.Parameters.Add(new SqlParameter("@Remark",strRemark));
			cmd.Parameters.Add(new SqlParameter("@RowID",ViewState["strDataGridSelection"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@UrgeDate",ViewState["strCurrentUrgeDate"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strQuoteIDBelow"].ToString()));

			try
			{
				cmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407,null,"修改报价单跟催资料记录项成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			sqlConnection1.Close();
		
			return 0;
		}

		/// <summary>
		/// After the login check, at most one command runs, chosen by the first Session flag found
		/// in the order strQuoteIDBelow, strCurrentUrgeDate, strAddRow, strEdit, strExitByEditRow,
		/// strSaveEdit, strDeleteRow; each is removed once handled. A save (strSaveRow with
		/// strCurrentUrgeDateBySave) is checked afterwards; without one, posted input is
		/// re-rendered.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;

			}

			if(!IsPostBack)
			{
				dtUrge.Columns.Add(new System.Data.DataColumn("行号",typeof(System.Int32))); 
				dtUrge.Columns.Add(new System.Data.DataColumn("跟催说明",typeof(System.String))); 
			}
			
			// Delegates are not kept between requests, so the selection handler is attached on
			// every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			string strDateTime;
			if(Session["strQuoteIDBelow"]!=null)
			{
				ViewState.Add("strQuoteIDBelow",Session["strQuoteIDBelow"].ToString());
				Session.Remove("strQuoteIDBelow");

				DataGridPro1.szColumnsWidth="60,483";

				// The first load for a quote uses today's date in the server culture's short
				// format, the string matched against 跟催日期.
				strDateTime=System.DateTime.Today.ToShortDateString().Trim();
				ViewState.Add("strCurrentUrgeDate",strDateTime);
				ShowAll(strDateTime);
			}
			else if(Session["strCurrentUrgeDate"]!=null)
			{
				strDateTime=Session["strCurrentUrgeDate"].ToString();
				ViewState.Add("strCurrentUrgeDate",strDateTime);
				Session.Remove("strCurrentUrgeDate");
				ShowAll(strDateTime);
			}
			else if(Session["strAddRow"]!=null)
			{
				Session.Remove("strAddRow");
				AddRow();
			}
			else if(Session["strEdit"]!=null)
			{
				Session.Remove("strEdit");
				EditRow();
			}
			else if(Session["strExitByEditRow"]!=null)
			{
				Session.Remove("strExitByEditRow");
				// Cancelling an edit drops the edit index and selection and reloads the stored
				// rows, discarding typed text.
				ViewState.Remove("iSelection");
				ViewState.Remove("strDataGridSelection");
				
				Session.Add("SaveEditSuccess","yes");
				ShowAll(ViewState["strCurrentUrgeDate"].ToString());
			}
			else if(Session["strSaveEdit"]!=null)
			{
				Session.Remove("strSaveEdit");
				if(SaveEdit()!=-1)
				{
					ViewState.Remove("iSelection");
					ViewState.Remove("strDataGridSelection");
				
					Session.Add("SaveEditSuccess","yes");
					ShowAll(ViewState["strCurrentUrgeDate"].ToString());
				}
				
			}
			else if(Session["strDeleteRow"]!=null)
			{
				Session.Remove("strDeleteRow");

				DataTable tableOrder=(DataTable)ViewState["dtUrge"];
				// A table with one row or none is not deleted from, so one row always remains.
				if(tableOrder.Rows.Count<=1)
				{
					JSUtil.Alert(this,"报价单跟催资料记录项不允许清空！");
					return;
				}

				if(ViewState["strCurrentUrgeDate"]!=null && ViewState["strDataGridSelection"]!=null && ViewState["strQuoteIDBelow"]!=null)
				{
					if(InspectUrgeItem(ViewState["strDataGridSelection"].ToString(),ViewState["strCurrentUrgeDate"].ToString(),ViewState["strQuoteIDBelow"].ToString())==false)
					{
						Delete(ViewState["strDataGridSelection"].ToString());
					}				
					else 
					{
						if(DeleteRow(ViewState["strDataGridSelection"].ToString(),ViewState["strCurrentUrgeDate"].ToString(),ViewState["strQuoteIDBelow"].ToString()) !=-1)
						{
							ViewState.Remove("strDataGridSelection");
							Session.Add("EnableToolbar","false");
						}
					}
				}
			}

			if(Session["strSaveRow"]!=null && Session["strCurrentUrgeDateBySave"]!=null)
			{
				Session.Remove("strSaveRow");
				
				ViewState.Add("strCurrentUrgeDate",Session["strCurrentUrgeDateBySave"].ToString());
				Session.Remove("strCurrentUrgeDateBySave");

				iFlag=0;

				// With this flag AddRow only validates and copies the posted remark into the last
				// row.
				ViewState.Add("SaveAddRow","yes");
				AddRow();

				if(iFlag!=-1)
				{
					if(SaveAddRow()!=-1)
					{

						// The top frame is submitted with btnSaveToFalse set, and the grid is
						// reloaded to show the stored numbering.
						Session.Add("btnSaveToFalse","yes");
					
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].edit_urgedata_top");

						ShowAll(ViewState["strCurrentUrgeDate"].ToString());
					}
				}

			}
			else
			{
				// The posted remark goes back into the row being edited, or else into the last
				// row.
				if(ViewState["iSelection"]!=null)
				{
					UpdateByEdit();
				}
				else
				{
					Update();
				}
			}
			
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
		/// grid columns are built in time.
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
			this.ID="edit_urgedata_below";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.edit_urgedateshow_below_Init);

		}
		#endregion

		/// <summary>
		/// Adds the bound columns in the order 行号 then 跟催说明, so the remark is column index 1 and
		/// its input posts as text1. It runs before Page_Load, so the columns exist when handlers
		/// search them by header text.
		/// </summary>
		private void edit_urgedateshow_below_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn mboundall;
			string[] strAry={"行号","跟催说明"};
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false ;
			
			for(int i=0;i<=(strAry.GetUpperBound(0));i++)
			{
				mboundall=new System.Web.UI.WebControls.BoundColumn();
				mboundall.HeaderText=strAry[i];
				mboundall.DataField=strAry[i];
				DataGridPro1.theDataGrid.Columns.Add(mboundall);
				
			}
		
		}
	}
}
