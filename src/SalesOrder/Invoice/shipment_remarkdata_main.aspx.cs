/*
 * Runs a page for editing a list of remark rows in a grid, each with a line number (行号), a row
 * order (行序), a title (标题) and a remark (备注), and for saving them. The working DataTable is kept
 * in ViewState under "dtRemark" and rebound to DataGridPro1 after every change. The last row is
 * drawn as raw HTML text boxes named "text{column index}", and AddRow copies their posted values
 * back into the table. Page_Load reacts to Session values set elsewhere: it keeps the shipment ID,
 * loads rows for a group code, or runs add, delete or save from "Event". Saving runs AddRow in
 * save mode, then Save inserts every row under a bill number built from the shipment ID, and
 * AddLog writes one log entry per inserted row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Invoice
{
	public class shipment_remarkdata_main : System.Web.UI.Page
	{
		/// <summary>
		/// Fresh empty table on each request; on postbacks the methods read the table stored in
		/// ViewState instead, so this field only matters within the request that fills it.
		/// </summary>
		protected DataTable   dtRemark= new DataTable();
		/// <summary>
		/// Shared by ShowDataByGroupCode, Save and AddLog, which each close and reopen it around
		/// their own work.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// AddRow sets this to -1 on a validation error; AddRemarkData resets it to 0 before
		/// calling AddRow and saves only if it is still 0.
		/// </summary>
		protected int iFlag=0;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//显示所有组群码列表中的备注记录
		private void ShowDataByGroupCode(string strGroupCode)
		{
            DataSet dstmp = new DataSet();

			SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			theSqlDataAdapter.SelectCommand = sqlCommand1;
			// Closing first means Open does not throw if the shared connection was left open;
			// Close on a closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();
			// The stored line numbers are read into the 行序 column, and new 行号 values are added
			// below.
			sqlCommand1.CommandText = @"SELECT   行号 AS 行序, 标题, 备注  FROM   基础信息_备注子表  WHERE   组群码=@GroupCode";
			sqlCommand1.Parameters.Add(new SqlParameter("@GroupCode", strGroupCode));
			theSqlDataAdapter.Fill(dstmp);		
				
			// With no matching rows, the table in ViewState and the grid are left unchanged.
			if ((dstmp.Tables[0] != null) && (dstmp.Tables[0].Rows.Count != 0))
			{	
				dtRemark= dstmp.Tables[0];
				// The new column goes last in the table, but the grid's bound columns pick fields
				// by name, so display order stays fixed. Three fetched rows get 行号 1, 2, 3 in
				// result order.
				dtRemark.Columns.Add(new DataColumn("行号", typeof(int)));
				for (int i = 0; i < dtRemark.Rows.Count; i++)
					dtRemark.Rows[i]["行号"] = i + 1;

				this.ViewState.Add("dtRemark",dtRemark);
				//绑定
				this.DataGridPro1.DataSource = dtRemark; 
				this.DataGridPro1.DataBind();
			}
			sqlConnection1.Close();
		}
		//判断点击了表格的某行
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			//选中的行的索引
			int iIndex = iMouseClickedRowIndex;
			// -1 means no row was clicked, so the earlier stored selection is kept.
			if (iIndex != -1)
			{
				//保存选中的行的索引
				this.ViewState.Add("strDataGridSelection",iIndex);
			}
			// Sets the Session flag EnableToolbar, then calls JSUtil.SubmitForm with the top
			// frame's form.
			Session.Add("EnableToolbar", "true");
			JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].create_remarkdata_top");
		}

		//删除
		private void DeleteRow()
		{
			int iIndex = -1;
			// Without a stored selection there is nothing to delete.
			if (this.ViewState["strDataGridSelection"] == null) 
				return;
			iIndex = (int)this.ViewState["strDataGridSelection"];
			DataTable dtBasDepartment  = (DataTable)this.ViewState["dtRemark"];
			dtBasDepartment.Rows.RemoveAt(iIndex);
				
			// Renumbers what is left from 1. With rows 1 to 4 and index 1 removed, the remaining
			// rows become 1, 2, 3.
			int linenum = 1;
			if (dtBasDepartment.Rows.Count != 0)
			{
				for (int i = 0; i < dtBasDepartment.Rows.Count; i++)
				{					
					dtBasDepartment.Rows[i]["行号"] = linenum;
					linenum ++;
				}
			}			
			DataGridPro1.DataSource = dtBasDepartment; 
			DataGridPro1.DataBind();
			this.ViewState.Add("dtRemark",dtBasDepartment);//VIEWSTATE 类似于SESSION，以便回发值。
			// Clearing the selection means a second delete without a new click does nothing.
			this.ViewState.Remove("strDataGridSelection");
		}

		/// <summary>
		/// Used instead of DeleteRow once an input row has been added ("bAdd"). It removes and
		/// renumbers the same way, then draws the last remaining row as input boxes again.
		/// </summary>
		private void Delete()
		{
			int iIndex = -1;
			if (this.ViewState["strDataGridSelection"] == null) 
				return;
			iIndex = (int)this.ViewState["strDataGridSelection"];
			
			DataTable dtTable  = (DataTable)this.ViewState["dtRemark"];
			dtTable.Rows.RemoveAt(iIndex);
			
			int linenum = 0;
			if (dtTable.Rows.Count != 0)
			{
				for (int i = 0; i < dtTable.Rows.Count; i++)
				{
					linenum ++;
					dtTable.Rows[i]["行号"] = linenum;
				}
			}
			DataGridPro1.DataSource = dtTable; 
			DataGridPro1.DataBind();
			this.ViewState.Add("dtRemark",dtTable);//VIEWSTATE 类似于SESSION，以便回发值。
			this.ViewState.Remove("strDataGridSelection");

			// Each box is named "text" plus its column index j, which is the name AddRow and
			// Update read back from Request.Form. The 行号 box is disabled, and browsers do not post
			// disabled fields.
			int iCnt=dtTable.Rows.Count;
			if (iCnt != 0)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行号")
						DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",j.ToString(),iCnt.ToString());
					if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行序")
						DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =    string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
					if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "标题")
						DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
					if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注")
						DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
				}
			}
		}
		//鉴定输入的字符串是否为一个合法的行序格式
		private bool InspectRowOrder(string strTemp)
		{
			// Accepts up to four characters: digits plus at most one '.', which may be neither
			// first nor last. "12" and "1.5" pass; ".5", "5." and "1..2" fail; "12345" fails on
			// length. An empty string passes, so callers must check for blanks first.
			if (strTemp.Length<=4)
			{
				int ipoint=0;
				for (int i=0;i<strTemp.Length;i++)
				{
					if (!((strTemp[i]<='9') && (strTemp[i] >= '0')))
						if ((strTemp[i]!='.') || (i==0) || (i>=(strTemp.Length-1)))
						{
							return false;
						}
					if (strTemp[i]=='.')
						ipoint=ipoint+1;
				}
				if (ipoint>1) 
					return false;
				else
					return true;
			}
			else
				return false;
		}

		//对datagrid重新绑定前点上次输入的文本框里的数据信息
		//为新建作准备
		protected void Update()
		{
			DataTable dtBasDepartment  = (DataTable)this.ViewState["dtRemark"];
			// Nothing to restore when the table is empty or no input row was posted; "text1" is
			// the 行序 box, column index 1 from create_remarkdata_main_Init.
			if  (dtBasDepartment.Rows.Count == 0)
				return;
			if (Request.Form["text1"] == null)
				return;
			DataGridPro1.DataSource = dtBasDepartment; 
			DataGridPro1.DataBind();
			int iCnt=dtBasDepartment.Rows.Count;
			for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count; j++)
			{
				
				if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行号")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >",j.ToString(),iCnt.ToString());
				else if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行序" && (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim() !=""))
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim()));
				else if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行序")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =    string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\"  >",j.ToString());
				else if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "标题" && (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim() !=""))
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim()));
				else if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "标题")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",j.ToString());
				else if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注" && (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim() !=""))
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim()));
				else if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",j.ToString());
			}
		}
		//当单击添加记录按钮时，为表格控件加上一行记录
		private void AddRow()
		{
			// Works in two phases. It copies the posted input-row values into the last table row,
			// checking each one. Then it either stops in save mode or appends a new empty row
			// drawn as input boxes.
			bool berror=false;
			DataTable dtBasDepartment  = (DataTable)this.ViewState["dtRemark"];
			//得到记录行数
			int iCnt=dtBasDepartment.Rows.Count;
			//将上面文本框里的数据填充到Datatable里
			if (iCnt!=0 && Request.Form["text1"]!=null)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					if   (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行号")
						dtBasDepartment.Rows[iCnt-1]["行号"]=iCnt;
					else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行序")
					{
						// 行序 is required; a missing or blank value raises an alert and stops the
						// column loop.
						if (Request.Form[string.Format("text{0}",j.ToString())]==null || Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim()=="")
						{
							JSUtil.Alert(this, " 行序不允许为空！");
							berror=true;
							break;
						}
						
						if (!InspectRowOrder(Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this, " 您输入的行序有误！( 应为不大于4位的自然数)");
							berror=true;
							break;
						}
						// Stored as a double, so "1.5" becomes 1.5 and "12" becomes 12.
						dtBasDepartment.Rows[iCnt-1]["行序"] = double.Parse(Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim()); 
					}
					else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "标题" && (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim() !=""))
					{
						if (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim().Length>20)
						{
							JSUtil.Alert(this, " 您输入的标题过长！");
							berror=true;
							break;
						}
					
						dtBasDepartment.Rows[iCnt-1]["标题"] = Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim();
					}
					else if (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注" && (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim() !=""))
					{
						if (Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim().Length>50)
						{
							JSUtil.Alert(this, " 您输入的备注过长！");
							berror=true;
							break;
						}						
						dtBasDepartment.Rows[iCnt-1]["备注"] = Request.Form[string.Format("text{0}",j.ToString())].ToString().Trim(); 
					}
				}
			}
			// On error, Update redraws the typed values and iFlag tells AddRemarkData not to save.
			if (berror)
			{
				Update();
				iFlag=-1;
				return;
			}
			// "SaveRecord" is set only by AddRemarkData. Removing it lets later adds append rows
			// again, and returning here stores the filled-in last row without adding a new empty
			// one.
			if (this.ViewState["SaveRecord"]!=null)
			{
				this.ViewState.Remove("SaveRecord");
				this.ViewState.Add("dtRemark",dtBasDepartment);
				DataGridPro1.DataSource = dtBasDepartment;
				DataGridPro1.DataBind();
				return;
			}
			//加新记录行
			DataRow newRow = dtBasDepartment.NewRow();
			dtBasDepartment.Rows.Add(newRow);
			DataGridPro1.DataSource = dtBasDepartment; 
			DataGridPro1.DataBind();
			this.ViewState.Add("dtRemark",dtBasDepartment);//VIEWSTATE 类似于SESSION，以便回发值。
			iCnt=dtBasDepartment.Rows.Count;

			// After binding, the new last row's cells are replaced with input boxes; the 行号 box
			// shows the row count, e.g. 3 after the third row is added.
			for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count; j++)
			{
				if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行号")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =   string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",j.ToString(),iCnt.ToString());
				if  (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行序")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =    string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
				if  (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "标题")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =    string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",j.ToString());
				else if  (DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注")
					DataGridPro1.theDataGrid.Items[iCnt-1].Cells[j].Text  =    string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",j.ToString());
			}
		}
		/// <summary>
		/// Pads the ID with spaces to nine characters and appends "000". "S123" becomes "S123" plus
		/// five spaces plus "000", twelve characters; an ID of nine or more characters gets no
		/// padding.
		/// </summary>
		private string GetBillID(string strQuoteID)
		{
			string strTemp=strQuoteID;

			for (int i=strTemp.Length;i<9;i=i+1)
				strTemp+=" ";
			strTemp+="000";
			return strTemp;
		}


		//保存新产生的备注记录
		private int Save()
		{

			if (this.ViewState["dtRemark"]==null ||this.ViewState["strShipmentIDMain"]==null)
			{
				return -1;
			}
			DataTable PartDetailTable = (DataTable)this.ViewState["dtRemark"];
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			String szcolumns=null;
			String szvalues=null;
			String  strPurBillid;

			strPurBillid=GetBillID(this.ViewState["strShipmentIDMain"].ToString().Trim());
			// AddLog uses this bill number to find the inserted rows.
			this.ViewState.Add("strBillID",strPurBillid);
           
			sqlConnection1.Close();
			sqlConnection1.Open();

			for (int i=0;i<PartDetailTable.Rows.Count;i++)
			{
				szcolumns=null;
				szvalues=null;
				// The command is reused, so each row starts from an empty parameter list.
				sqlcmd.Parameters.Clear();
				
				szcolumns="单据种类";
				szvalues="'SHP'";
				szcolumns+=",单据号";
				szvalues+=",@BillID";
				sqlcmd.Parameters.Add(new SqlParameter("@BillID", strPurBillid));
				szcolumns+=",组群码";
				szvalues+=",'******'";
				// Each table column name becomes an insert column, with parameter @p plus its
				// index. Name and parameter are paired by index, so a table from
				// ShowDataByGroupCode, where 行号 comes last, still maps correctly.
				for (int j=0;j<PartDetailTable.Columns.Count;j++)
				{
					if (PartDetailTable.Columns[j].Caption.ToString()=="行号"  || PartDetailTable.Columns[j].Caption.ToString()=="行序")
					{
						szcolumns += "," + PartDetailTable.Columns[j].Caption.ToString();
						szvalues += ",@p" + j.ToString();
						// 行号 and 行序 keep their typed values; the other columns are sent as
						// strings, so an unset title or remark becomes an empty string.
						sqlcmd.Parameters.Add(new SqlParameter("@p" + j.ToString(), PartDetailTable.Rows[i][j]));
					}
					else
					{
						szcolumns+=","+PartDetailTable.Columns[j].Caption.ToString();
						szvalues+=",@p"+j.ToString();
						sqlcmd.Parameters.Add(new SqlParameter("@p" + j.ToString(), PartDetailTable.Rows[i][j].ToString()));
					}
				}
				sqlcmd.CommandText =string.Format(" insert into  基础信息_单据备注({0}) values({1})",szcolumns,szvalues);
				try
				{
					sqlcmd.ExecuteNonQuery();
				}
				catch (Exception theException)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+theException.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
			sqlConnection1.Close();
			return 0;
		}
		//写日志
		private void AddLog()
		{
			if (this.ViewState["dtRemark"]==null ||this.ViewState["strBillID"]==null )
			{
				return;
			}
			DataTable PartDetailTable = (DataTable)this.ViewState["dtRemark"];
			SqlDataReader mydr;
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();		
			for (int i=0;i<PartDetailTable.Rows.Count;i++)
			{
				sqlcmd.CommandText ="select  自动编号  from  基础信息_单据备注   where  单据种类='SHP'and 单据号=@BillID and 行号=@LineNo";
				sqlcmd.Parameters.Clear();
				sqlcmd.Parameters.Add(new SqlParameter("@BillID", this.ViewState["strBillID"].ToString()));
				sqlcmd.Parameters.Add(new SqlParameter("@LineNo", PartDetailTable.Rows[i]["行号"].ToString()));
				mydr=sqlcmd.ExecuteReader();
				if (mydr.Read())
				{
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 285, mydr[0].ToString(), "增加出货单备注资料成功！");
				}
				// The reader must be closed before the next ExecuteReader on the same connection.
				mydr.Close();
			}
			sqlConnection1.Close();
		}

		//保存备注记录，保存前检查输入
		private void AddRemarkData()
		{
			DataTable dt  = (DataTable)this.ViewState["dtRemark"];
			if (dt.Rows.Count!=0)
			{
				this.ViewState.Add("SaveRecord","yes");
				iFlag=0;
				AddRow();
				if (iFlag==0 && Save()!=-1)
				{
					AddLog();
					JSUtil.Alert(this, "出货单备注资料保存成功！");
					string szScript = "";     
					szScript += "window.parent.close()";
					JSUtil.ExecuteStartup(this, szScript);
				}
			}
			else
			{
				//请增加备注资料记录行！
				JSUtil.Alert(this, "请增加备注资料记录行！");
			}
		}

		//页面载入
		private void Page_Load(object sender, System.EventArgs e)
		{			
			// Every later step needs a logged-in user; AddLog reads Session["uid"].
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Event handlers are not kept between requests, so the selection handler is attached
			// again each time.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (!IsPostBack)
			{
				// Column order matches the headers built in create_remarkdata_main_Init.
				dtRemark.Columns.Add(new DataColumn("行号",typeof(int)));
				dtRemark.Columns.Add(new DataColumn("行序",typeof(double)));
				dtRemark.Columns.Add(new DataColumn("标题",typeof(string)));
				dtRemark.Columns.Add(new DataColumn("备注",typeof(string)));
				
				// 列宽
				DataGridPro1.szColumnsWidth="50,65,150,300";
				//设置
				this.ViewState.Add("dtRemark",dtRemark);//VIEWSTATE 类似于SESSION，以便回发值。
				//绑定
				DataGridPro1.DataSource = dtRemark; 
				DataGridPro1.DataBind();
			}

			
			// The shipment ID is moved from Session into ViewState, so it is used once and then
			// kept only for this page.
			if (Session["strShipmentIDMain"]!=null)
			{
				this.ViewState.Add("strShipmentIDMain",Session["strShipmentIDMain"].ToString());
				Session.Remove("strShipmentIDMain");
			}					
			//得到组群明码
			if (Session["strGroupItem"]!=null)
			{
				DataTable dtBasDepartment  = (DataTable)this.ViewState["dtRemark"];
				// A group code loads records only into an empty table or one already loaded from a
				// group code; otherwise it is discarded so rows the user typed are not replaced.
				// Either way the request ends here, so no Event runs with it.
				if ((dtBasDepartment.Rows.Count==0)||(this.ViewState["strGroupItem"]!=null))
				{
					//设置组群明码
					this.ViewState.Add("strGroupItem",Session["strGroupItem"].ToString());
					Session.Remove("strGroupItem");
					//查询并显示记录
					ShowDataByGroupCode(this.ViewState["strGroupItem"].ToString().Trim());
					return;
				}
				else
				{ 
					Session.Remove("strGroupItem");
					return;
				}
			}

			//点击按钮事件
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					// "bAdd" records that an input row exists, which sends later deletes through
					// Delete.
					case "strAdd":
						AddRow();
						this.ViewState.Add("bAdd","true");
						Session.Remove("Event");
						break;
					case "strDelete":
						if (this.ViewState["bAdd"]!=null) 
							Delete();
						else
							DeleteRow();
						Session.Remove("Event");
						break;
					case "strSave":
						AddRemarkData();
						Session.Remove("Event");
						break;
				}
			}
			else
				if (IsPostBack)
			{
				Update();
			}
		}
		#region Web 窗体设计器生成的代码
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
            this.Init += new System.EventHandler( this.create_remarkdata_main_Init);

		}
		#endregion
		//给DataGridPro1表头列初始化
		private void create_remarkdata_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection=false;
            

			string [] strHeaderText={"行号","行序","标题","备注"};
			System.Web.UI.WebControls.BoundColumn boundCol;

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i =0 ;i<= strHeaderText.GetUpperBound(0) ;i++)
			{
				boundCol = new System.Web.UI.WebControls.BoundColumn();
				boundCol.HeaderText = strHeaderText[i];//DataGridPro列标题
				boundCol.DataField = strHeaderText[i];//DataTable的ColumnName,用来绑定数据
				this.DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}
	}
}
