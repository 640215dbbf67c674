/*
 * Shows and edits a grid of quote remark rows, each with a row number (行号), a row order (行序), a
 * title (标题) and a remark (备注), and saves them as one bill. The working DataTable lives in
 * ViewState under "dtRemark" and is reloaded, changed and stored back on every request. Only the
 * last grid row is editable: its cells are overwritten with raw INPUT boxes named "text" plus the
 * column index, and the next postback reads those values back from Request.Form. Toolbar actions
 * arrive through Session["Event"] and go to add, delete or save. Saving commits the last row,
 * inserts every row, writes one log entry per row and closes the parent window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// 描述: 增加try catch块，解决执行语句是抛出数据库异常问题
	/// </summary>	
	public class create_remarkdata_main :Page
	
	{
		
		   
		/// <summary>
		/// Its column order is set in the Init handler, so the input names are text0 for 行号, text1
		/// for 行序, text2 for 标题 and text3 for 备注.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected DataTable dtRemark=new DataTable();	
		
		
		/// <summary>
		/// Shared by ShowDataByGroupCode, Save and AddLog; each one closes it, opens it and closes
		/// it again when done.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// AddRow sets this to -1 when it rejects the posted input, and AddRemarkData resets it to
		/// 0 before calling AddRow, so a rejected row stops the save.
		/// </summary>
		protected int iFlag=0;  //判断是否进行了Add()操作
		
		/// <summary>
		/// 按组群码将数据绑定到数据表中
		/// </summary>
		/// <param name="strGroupCode"></param>
		private void ShowDataByGroupCode(string  strGroupCode)
		{
			
			DataSet ds=new DataSet();
			SqlDataAdapter sqlAdapter=new SqlDataAdapter();
			SqlCommand  sqlSearchCmd=new SqlCommand();
			sqlSearchCmd.Connection=sqlConnection1;
			sqlAdapter.SelectCommand=sqlSearchCmd;
			sqlConnection1.Close();
			sqlConnection1.Open();
 
			sqlSearchCmd.CommandText="SELECT   行号 AS 行序, 标题, 备注  FROM   基础信息_备注子表  WHERE   组群码=@GroupCode";
			sqlSearchCmd.Parameters.Add(new SqlParameter("@GroupCode",strGroupCode));
			sqlAdapter.Fill(ds);
		
			// If the group has no rows, the current table and grid are left as they were.
			if ( ds.Tables[0]!=null&& ds.Tables[0].Rows.Count!=0 )
			{
				this.dtRemark=ds.Tables[0];
				// The query renames the stored row number to 行序, so a fresh 行号 column is added and
				// numbered from 1; three fetched rows get 1, 2 and 3.
				dtRemark.Columns.Add(new DataColumn("行号",typeof(Int32)));
				for (int i=0;i< dtRemark.Rows.Count;i++)
				{
					this.dtRemark.Rows[i]["行号"]=i+1;
					
				}
				ViewState.Add("dtRemark",dtRemark);           
				DataGridPro1.DataSource=dtRemark;
				DataGridPro1.DataBind();  
				
			}
			
			sqlConnection1.Close();
				
		
		}
		
		/// <summary>
		/// 双击DataGrid某一行的触发事件
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			int iIndex=iMouseClickedRowIndex;
			// A value of -1 leaves any earlier selection in ViewState unchanged.
			if (iIndex !=-1)
			{
				ViewState.Add("strDataGridSelection",iIndex);
			}
			
			// Passes the top frame's form path to JSUtil.SubmitForm after marking the toolbar as
			// enabled in Session.
			Session.Add("EnableToolbar","true");
			
			             
			JSUtil.SubmitForm(this,"top.frames[\"frame_top\"].create_remarkdata_top");  
		}
		
		/// <summary>
		/// 删除当前行
		/// </summary>
		private void DeleteRow()
		{
			
			int iIndex=-1;
			
				// With no row clicked since the last delete, nothing happens.
				if (ViewState["strDataGridSelection"]==null)
				{
					return;
				}
				
				iIndex=(int)ViewState["strDataGridSelection"];
				
				DataTable dt=(DataTable)ViewState["dtRemark"];
				
				// The index is the last clicked grid row. Removing the second of three rows leaves
				// two rows, which the loop renumbers as 1 and 2.
				dt.Rows.RemoveAt(iIndex);
				int iRowOrder=1;
				if (dt.Rows.Count!=0)
				{
					for (int i=0;i<dt.Rows.Count;i++)
					{
		
						dt.Rows[i]["行号"]=iRowOrder;
						iRowOrder++;
					}
				}
				
				DataGridPro1.DataSource=dt;
				DataGridPro1.DataBind();  
				
				ViewState.Add("dtRemark",dt);
				
				// The selection is cleared, so every further delete needs a new click.
				ViewState.Remove("strDataGridSelection");
		}

		/// <summary>
		///  /删除当前行
		/// </summary>
		private void Delete()
		{
			
			int iIndex=-1;
			
			if (ViewState["strDataGridSelection"]==null)
			{
				return;
			}
				
			iIndex=(int)ViewState["strDataGridSelection"];
				
			DataTable dt=(DataTable)ViewState["dtRemark"];
				
			dt.Rows.RemoveAt(iIndex);
			int iRowOrder=0;
			if(dt.Rows.Count!=0)
			{
				for (int i=0;i<dt.Rows.Count;i++)
				{
					iRowOrder++;
					dt.Rows[i]["行号"]=iRowOrder;
				}
			}
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();  
				
			ViewState.Add("dtRemark",dt);
				
			ViewState.Remove("strDataGridSelection");
			// Binding writes plain values into every cell, so the last row is rebuilt as the input
			// row; its 行号 box is disabled and shows the row count.
			int i1=dt.Rows.Count;
			if(i1!=0)
			{
				for(int i2=0;i2<DataGridPro1.theDataGrid.Columns.Count;i2++)
				{
					if(DataGridPro1.theDataGrid.Columns[i2].HeaderText.ToString()=="行号")
					{
						DataGridPro1.theDataGrid.Items[i1-1].Cells[i2].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text"+i2.ToString()+"\"  value=\""+i1.ToString()+"\">";
					}
					if(DataGridPro1.theDataGrid.Columns[i2].HeaderText.ToString()=="行序")
					{
						DataGridPro1.theDataGrid.Items[i1-1].Cells[i2].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text"+i2.ToString()+"\"  >";
					}
					if(DataGridPro1.theDataGrid.Columns[i2].HeaderText.ToString()=="标题")
					{
						DataGridPro1.theDataGrid.Items[i1-1].Cells[i2].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"    name=\"text"+i2.ToString()+"\"  >";
					}
					if(DataGridPro1.theDataGrid.Columns[i2].HeaderText.ToString()=="备注")
					{
						DataGridPro1.theDataGrid.Items[i1-1].Cells[i2].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"    name=\"text"+i2.ToString()+"\"  >";
					}
				}
			}
	
		}		

		/// <summary>
		/// 验证行序的正确性
		/// </summary>
		/// <param name="strTemp"></param>
		/// <returns></returns>
		private bool InspectRowOrder(string strTemp)
		{
			// Accepts at most four characters: digits and at most one '.', which may be neither
			// first nor last. "12.5" passes; ".5", "5.", "1..2" and "12345" fail. An empty string
			// passes here, but AddRow rejects it before calling this.
			if (strTemp.Length >4)
			{
				return false;
			}
			int iCount=0;
			for (int j=0;j<strTemp.Length;j++)
			{
				if ((strTemp[j]>'9')||(strTemp[j]<'0'))
				{
					// The empty statement lets an inner dot through; the dot count below limits it
					// to one.
					if  ((strTemp[j]=='.')&&( j!=0) && (j<strTemp.Length-1))
					{
						;
					}
					else
					{
						return false;
					}
				}
				if  (strTemp[j]=='.')
				{
					iCount++;
				}
			}
			if(iCount>1)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// 回发时重新生成最后一行的输入框
		/// </summary>
		
		protected void Update()
		{
			DataTable dt=(DataTable)ViewState["dtRemark"];
			int iTemp=0;
			if (dt.Rows.Count==0)
			{
				return;
			}
			// Browsers do not post disabled inputs, and text0 (行号) is disabled when AddRow builds
			// it, so text1 (行序) is the first field that shows an input row was posted.
			if(Request.Form["text1"]==null)
			{
				return;
			}
			DataGridPro1.DataSource=dt;
			// Rebinding writes plain values into the last row, so the loop below puts the input
			// boxes back.
			DataGridPro1.DataBind();
			iTemp=dt.Rows.Count;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text"+i.ToString()+"\" value=\""+iTemp.ToString()+"\"  >";
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序")
				{
					// Posted values are HTML-attribute-encoded and written back into the boxes, so
					// typed text survives the postback.
					if(Request.Form["text"+(i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text"+i.ToString()+"\" value=\""+HttpUtility.HtmlAttributeEncode(Request.Form["text"+(i.ToString())].ToString().Trim())+"\" >";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text"+i.ToString()+"\"  >";
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题")
				{
				    if(Request.Form["text"+(i.ToString())].ToString().Trim()!="")
				    {
					   DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text"+i.ToString()+"\" value=\""+HttpUtility.HtmlAttributeEncode(Request.Form["text"+(i.ToString())].ToString().Trim())+"\" >";
					}
					else
					{
				        DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text"+i.ToString()+"\"  >";
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
				    if(Request.Form["text"+(i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text"+i.ToString()+"\" value=\""+HttpUtility.HtmlAttributeEncode(Request.Form["text"+(i.ToString())].ToString().Trim())+"\" >";
					}
					else
					{
				       DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text"+i.ToString()+"\"  >";
					}
				}
                                                  
			}
			
		}

		/// <summary>
		/// 增加记录一行
		/// </summary>
		private void AddRow()
		{
          
			bool bIsInspect=false;
			
			DataTable dt=(DataTable)ViewState["dtRemark"];
			int iTemp=dt.Rows.Count;
			// Copies the posted last-row inputs into the last table row, but only when rows exist
			// and an input row was posted.
			if ((iTemp!=0)&&(Request.Form["text1"]!=null))
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
					{

				        // The 行号 of the last row is always its position; with three rows it
				        // becomes 3.
				        dt.Rows[iTemp-1]["行号"]=iTemp;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序")
					{
			
						// Any failed check breaks out of the loop, so columns after it are not
						// copied.
						if ((Request.Form["text"+(i.ToString())]==null)||(Request.Form["text"+(i.ToString())].ToString().Trim()==""))
						{
							JSUtil.Alert(this ," 行序不允许为空！");
							bIsInspect=true;
							break;
						}
						if(InspectRowOrder(Request.Form["text"+(i.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this ," 您输入的行序有误！( 应为不大于4位的自然数)");
							bIsInspect=true;
							break;
						}
						
				        // Parsed as double to match the 行序 column type; InspectRowOrder has
				        // already limited the text to digits and one inner dot.
				        dt.Rows[iTemp-1]["行序"]=double.Parse(Request.Form["text"+(i.ToString())].ToString().Trim());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题")
					{
				        // An empty title or remark keeps the value already in the row. A title
				        // longer than 20 characters or a remark longer than 50 is rejected.
				        if(Request.Form["text"+(i.ToString())].ToString().Trim()!="")
					    {
						    if(Request.Form["text"+(i.ToString())].ToString().Trim().Length >20)
							{
								JSUtil.Alert(this ," 您输入的标题过长！");
								bIsInspect=true;
								break;
							}
				            dt.Rows[iTemp-1]["标题"]=Request.Form["text"+(i.ToString())].ToString().Trim();
					    }
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
					{
				        if(Request.Form["text"+(i.ToString())].ToString().Trim()!="")
					    {
							if(Request.Form["text"+(i.ToString())].ToString().Trim().Length >50)
							{
								JSUtil.Alert(this ," 您输入的备注过长！");
								bIsInspect=true;
								break;
							}
				            dt.Rows[iTemp-1]["备注"]=Request.Form["text"+(i.ToString())].ToString().Trim();
					    }
					}
                                                  
				}

			}
			// Update puts the rejected values back into the input boxes, and iFlag tells
			// AddRemarkData not to save.
			if(bIsInspect)
			{
				Update();
	            iFlag=-1;
				return;
			}
			// On a save, the last row is only committed and no blank row is added.
			if(ViewState["SaveRecord"]!=null)
			{
				ViewState.Remove("SaveRecord");
				ViewState.Add("dtRemark",dt);
				DataGridPro1.DataSource=dt;
				DataGridPro1.DataBind();				
				return;
			}
            
			// The blank row appended here becomes the next input row.
			DataRow dr=dt.NewRow();
            dt.Rows.Add(dr);
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();  

			ViewState.Add("dtRemark",dt);
			iTemp=dt.Rows.Count;
			// The loop writes empty input boxes into the new last row; the 行号 box is disabled and
			// shows the new row count.
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)

			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text"+i.ToString()+"\"  value=\""+iTemp.ToString()+"\">";
				}
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序")
				{
					DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text"+i.ToString()+"\"  >";
				}
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题")
				{
					DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text"+i.ToString()+"\"  >";
				}
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
					DataGridPro1.theDataGrid.Items[iTemp-1].Cells[i].Text="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text"+i.ToString()+"\"  >";
				}
			}                             
		}
		
		/// <summary>
		/// 产生单据号
		/// </summary>
		private string GetBillID(string strQuoteID)
		{
			string strID=strQuoteID;
			// Pads the quote ID with spaces to nine characters and appends "000"; "Q123" becomes
			// "Q123" plus five spaces plus "000", twelve characters. An ID of nine or more
			// characters is not padded.
			for (int i=strID.Length;i<9;i++)
			{
				strID=strID+" ";
			}
			strID=strID+"000";
			return(strID);         
		}

		/// <summary>
		/// 保存单据信息
		/// </summary>
		/// <returns></returns>
		private int Save()
		{
			// Returns -1 with no table or no quote ID; AddRemarkData then skips the log and the
			// closing of the window.
			if((ViewState["dtRemark"]==null)||(ViewState["strQuoteIDMain"]==null))
			{
				return(-1);
			}
			DataTable dt=(DataTable)ViewState["dtRemark"];
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			string strColumn=null;
			string strValue=null;
			 
			string strBillID=GetBillID(ViewState["strQuoteIDMain"].ToString().Trim());
			// Stored so that AddLog can find the inserted rows by bill number.
			ViewState.Add("strBillID",strBillID);
			
			sqlConnection1.Close();
			sqlConnection1.Open();
			// Each row becomes its own INSERT. There is no transaction here, so rows inserted
			// before a failing row stay in the table.
			for (int i=0;i<dt.Rows.Count;i++)
			{
				sqlCommand1.Parameters.Clear();
				strColumn=null;
				strValue=null;
				// The fixed columns come first: bill type QUO, the bill number as a parameter and
				// a literal group code.
				strColumn="单据种类";
				strValue="'QUO'";
				strColumn=strColumn+",单据号";
				strValue=strValue+",@BillID";
				sqlCommand1.Parameters.Add(new SqlParameter("@BillID",strBillID));
				strColumn=strColumn+",组群码";
				strValue=strValue+",'******'";
				for(int j=0;j<dt.Columns.Count;j++)
				{
					// Column names come from each DataColumn's Caption, which defaults to the
					// column name, so the DataTable's column names must match the target table's
					// columns.
					strColumn=strColumn+","+dt.Columns[j].Caption.ToString();
					strValue=strValue+",@p"+j.ToString();
					// 行号 and 行序 keep their typed values. Other columns go through ToString, so an
					// empty DBNull title or remark is stored as an empty string.
					if(dt.Columns[j].Caption.ToString()=="行号"||dt.Columns[j].Caption.ToString()=="行序")
					{
						sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),dt.Rows[i][j]));
					}
					else
					{
						sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),dt.Rows[i][j].ToString()));
					}
				}
				sqlCommand1.CommandText=string.Format(" insert into  基础信息_单据备注({0}) values({1})",strColumn,strValue);
				//**2005-6-25 add try ... catch 操作
				try
				{
				     sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception exp)
				{
					// The exception message is shown to the user and the method stops at the
					// failing row.
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ exp.Message);
					this.sqlConnection1.Close();
					return -1;
				}
				//try ... catch块结束
			}
			sqlConnection1.Close();
			return 0;
		}
		 
		 /// <summary>
		 ///  增加操作日志
		 /// </summary>
		 private void AddLog()
		 {
			if((ViewState["dtRemark"]==null)||(ViewState["strBillID"]==null))
			{
				return;
			}
			DataTable dtRemark=(DataTable)ViewState["dtRemark"];
			SqlDataReader sqlReader1;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			
			sqlConnection1.Close();
			sqlConnection1.Open();
			for(int i=0;i<dtRemark.Rows.Count;i++)
			{
				sqlCommand1.Parameters.Clear();
				// Finds each inserted row's auto number by bill type, bill number and 行号; a row
				// with no match writes no log entry.
				sqlCommand1.CommandText="select  自动编号  from  基础信息_单据备注   where  单据种类='QUO'and 单据号=@BillID and 行号=@RowNo";
				sqlCommand1.Parameters.Add(new SqlParameter("@BillID",ViewState["strBillID"].ToString()));
				sqlCommand1.Parameters.Add(new SqlParameter("@RowNo",dtRemark.Rows[i]["行号"].ToString()));
				sqlReader1=sqlCommand1.ExecuteReader();
				if(sqlReader1.Read())
				{
					// Session["uid"] is read directly; Page_Load has already redirected any
					// request without it.
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,sqlReader1[0].ToString(),"增加报价单备注资料成功！");
				}
				// The reader is closed in every pass, because the same connection runs the next
				// query.
				sqlReader1.Close();
			}
			
			sqlConnection1.Close();
            
		 }

		/// <summary>
		/// 增加备注资料
		/// </summary>
		private void AddRemarkData()
		{
			
			
			DataTable dt=(DataTable)ViewState["dtRemark"];
			 
			if (dt.Rows.Count!=0)
			{
				
				//设置标志
				ViewState.Add("SaveRecord","yes");
				// The SaveRecord flag makes AddRow commit the last row instead of adding one, and
				// iFlag starts at 0 so that only a failed validation stops the save.
				iFlag=0;
				
				
				AddRow();
				if (iFlag==0 )
				{
					// The log and the success alert follow only when Save does not return -1.
					if (Save()!=-1)
					{
						AddLog();
						JSUtil.Alert(this,"报价单备注资料保存成功！");
						
						string strScript=""; 
						// Runs as a startup script and closes the parent window after the alert.
						strScript+="window.parent.close()";              
						JSUtil.ExecuteStartup(this,strScript);
                        
					}
				}   
			}
			else
			{
				JSUtil.Alert(this,"请增加备注资料记录行！");
			}
		}
	
		#region 网页的默认代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// A missing or empty uid sends the user to the login page and ends the response.
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
						
			// The handler is attached on every request, since event wiring is not kept between
			// requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			if (!IsPostBack)
			{
				// On first load the table is empty with the four editable columns; the widths
				// 50,65,150,300 follow the same column order.
				dtRemark.Columns.Add(new DataColumn("行号",typeof(Int32)));
				dtRemark.Columns.Add(new DataColumn("行序",typeof(double)));
				dtRemark.Columns.Add(new DataColumn("标题",typeof(string)));
				dtRemark.Columns.Add(new DataColumn("备注",typeof(string)));
				DataGridPro1.szColumnsWidth="50,65,150,300";
				ViewState.Add("dtRemark",dtRemark);           
				DataGridPro1.DataSource=dtRemark;
				DataGridPro1.DataBind(); 
			}

			
			//得到报价单的基本数据
			if (Session["strQuoteIDMain"]!=null)
			{	

				// The quote ID is moved from Session into ViewState, so it is read only once and
				// Save can still find it on later postbacks.
				ViewState.Add("strQuoteIDMain",Session["strQuoteIDMain"].ToString());
				Session.Remove("strQuoteIDMain");
			}
			
			//按组群码得到备注数据
			if (Session["strGroupItem"]!=null)
			{
					
				DataTable dt=(DataTable)ViewState["dtRemark"];
				
				// Group remarks load only into an empty table, or replace the remarks of a group
				// loaded earlier; otherwise the Session value is simply dropped.
				if ((dt.Rows.Count==0)||(ViewState["strGroupItem"]!=null))
				{
					ViewState.Add("strGroupItem",Session["strGroupItem"].ToString());
					Session.Remove("strGroupItem");
					ShowDataByGroupCode(ViewState["strGroupItem"].ToString().Trim ());
				}
				else
				{
					Session.Remove("strGroupItem");
				}
				
				// A group load ends the request, so no toolbar event or Update runs on it.
				return;
			}
			
			
			//工具栏的事件处理
			if (Session["Event"]!=null)
			{
				// Each handled event is removed from Session so it runs only once; an unknown
				// event is left in place.
				string strEvent=Session["Event"].ToString();
				switch(strEvent)
				{
					case "strAdd":
						AddRow();
						ViewState.Add("bAdd","true");
						Session.Remove("Event");
						break;
					case "strDelete":
						// After an add, the last row is an input row, so Delete rebuilds it after
						// removing the selected row; otherwise DeleteRow only removes and
						// renumbers.
						if(ViewState["bAdd"]!=null)
							Delete();
						else
							DeleteRow();
						Session.Remove("Event");
						break;
					case "strSave":
						AddRemarkData();
						Session.Remove("Event");
						break;
					default:
						break;
				}
		
				return;
			}
			// A postback with no event only rebuilds the input row from the posted values.
			if (IsPostBack)
			{
				Update();
			}
            
		}
        
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The Init handler added in InitializeComponent runs inside base.OnInit, so the grid
			// columns exist before the Load handler binds data.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_remarkdata_main_Init);

		}
		#endregion
		private void create_remarkdata_main_Init(object sender, System.EventArgs e)
		{
			//动态添加客户端属性
			DataGridPro1.bAllowMultiSelection=false;
            // This order fixes the column indexes used in the input names text0 to text3 and in
            // the Request.Form lookups.
            string[] arrColumns=new string[] {"行号","行序","标题","备注"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
           
			// Columns are rebuilt on every request, each bound to the DataTable column with the
			// same name.
			for (int i=0;i<=arrColumns.GetUpperBound(0);i++)
			{
				BoundColumn boundCol=new BoundColumn();
				boundCol.HeaderText=arrColumns[i];
				boundCol.DataField=arrColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}
       
		
	}
}
