/*
 * Runs an editing page for the remark rows of a quote. A four-column table (行号, 行序, 标题, 备注) lives
 * in ViewState under "dtRemark" and is shown in DataGridPro1, whose last row is drawn as raw INPUT
 * boxes named "text" plus the column index. Commands arrive as Session["Event"] values ("strAdd",
 * "strDelete", "strSave"), and Page_Load dispatches them to AddRow, to Delete or DeleteRow, and to
 * AddRemarkData. The quote number and an optional group code also arrive through Session and are
 * moved into ViewState. Saving first copies the posted input row into the table through AddRow,
 * then Save inserts every row and AddLog writes one log entry per inserted row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	public class create_remarkdata_main : System.Web.UI.Page
	{	
		/// <summary>
		/// The column order, fixed in create_remarkdata_main_Init, decides the input names: text0
		/// is 行号, text1 is 行序, text2 is 标题 and text3 is 备注.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// This field is a fresh, empty table on every request; the working copy that survives
		/// postbacks is the one in ViewState["dtRemark"], which each method reads back and stores
		/// again after changing it.
		/// </summary>
		protected System.Data.DataTable dtRemark=new System.Data.DataTable();
		/// <summary>
		/// ShowDataByGroupCode, Save and AddLog share this connection, and each closes it before
		/// opening so that a connection left open by an earlier step does not make Open throw.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// AddRow sets this to -1 when a posted value fails validation; AddRemarkData resets it to
		/// 0 before calling AddRow and saves only if it is still 0.
		/// </summary>
		protected int iFlag=0;
	
		#region   根据群组码显示备注资料
		/// <summary>
		/// Loads the remark rows of a group from 基础信息_备注子表 into the grid and ViewState; when the
		/// group has no rows, the existing table and grid are left as they were.
		/// </summary>
		private void ShowDataByGroupCode(string strGroupCode)
		{
		
			System.Data.DataSet dsTemp = new System.Data.DataSet();
			System.Data.SqlClient.SqlDataAdapter sqlDAQuery = new System.Data.SqlClient.SqlDataAdapter();	
			System.Data.SqlClient.SqlCommand sqlCQuery = new System.Data.SqlClient.SqlCommand();
			sqlCQuery.Connection=sqlConnection1;
			sqlDAQuery.SelectCommand = sqlCQuery;			
			//读取表格数据 
			sqlConnection1.Close();
			sqlConnection1.Open();
			// The stored line number is read as 行序, so the group's own numbering becomes the
			// ordering value and a new sequential 行号 is added below.
			sqlCQuery.CommandText = "SELECT   行号 AS 行序, 标题, 备注  FROM   基础信息_备注子表  WHERE   组群码=@GroupCode";
			sqlCQuery.Parameters.Add(new SqlParameter("@GroupCode",(object)strGroupCode));
				
			sqlDAQuery.Fill(dsTemp);
				
			if(dsTemp.Tables[0]!=null && dsTemp.Tables[0].Rows.Count!=0)
			{
				this.dtRemark=dsTemp.Tables[0];	
				// The added column comes after 行序, 标题 and 备注; the grid binds by DataField and Save
				// uses captions, so neither depends on this order. For example, three rows get 行号
				// 1, 2 and 3.
				dtRemark.Columns.Add(new DataColumn("行号", typeof(int)));
				for(int i=0;i<dtRemark.Rows.Count;i++)
				{
					dtRemark.Rows[i]["行号"]=i+1;
				}

				this.ViewState.Add("dtRemark",dtRemark);
				DataGridPro1.DataSource = this.dtRemark;
				this.DataGridPro1.DataBind();	
			}
			sqlConnection1.Close();
		}
			#endregion
      
		#region       选定数据
      			/// <summary>
      			/// Page_Load wires this handler on every request; it remembers the clicked row for
      			/// DeleteRow and Delete.
      			/// </summary>
      			private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,Int32 iMouseClickedRowIndex)
			{
	
				int iSelectedRow=iMouseClickedRowIndex;
				if(iSelectedRow!=-1)	//如果用户已选择数据项。
				{
					// The index is stored as an int, which DeleteRow and Delete cast back; a click
					// reported as -1 keeps any earlier stored index.
					this.ViewState.Add("strDataGridSelection",iSelectedRow );
				}
				
				// Sets the toolbar flag in Session, then passes JSUtil.SubmitForm a reference to
				// create_remarkdata_top in the frame named frame_top.
				Session.Add("EnableToolbar", "true");
				JSUtil.SubmitForm(this,  "top.frames[\"frame_top\"].create_remarkdata_top");
			}
      			#endregion

		#region	 	  删除行
			/// <summary>
			/// Handles deletes before any row was added on this page, while ViewState "bAdd" is
			/// unset. It removes the selected row and renumbers 行号 from 1; for example, rows 1, 2,
			/// 3 with index 1 selected leave rows numbered 1, 2. Nothing happens when no row is
			/// selected, and the selection is cleared afterwards, so a second delete needs a new
			/// click.
			/// </summary>
			private void DeleteRow()
		{
			int    iSelectedRow=-1;
			if(this.ViewState["strDataGridSelection"]==null)
			{
				return;
			}
		
			iSelectedRow=(int)this.ViewState["strDataGridSelection"];
	
			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			dt.Rows.RemoveAt(iSelectedRow);
			//重新整理行号
			int idIndex=1;
			if(dt.Rows.Count!=0)
			{
				for(int i=0;i<dt.Rows.Count;i++)
				{
					dt.Rows[i]["行号"]=idIndex;
					idIndex++;
				}
			}
	
			DataGridPro1.DataSource = dt;
			this.DataGridPro1.DataBind();	
		
			this.ViewState.Add("dtRemark",dt);
			this.ViewState.Remove("strDataGridSelection");
		}
				#endregion

		#region       删除记录行
			/// <summary>
			/// Runs once AddRow has been used on the page. It removes and renumbers rows the same
			/// way as DeleteRow, then redraws the last remaining row as the blank input row, with
			/// 行号 shown as the row count in a disabled box.
			/// </summary>
			private void Delete()
		{

			int    iSelectedRow=-1;
			if(this.ViewState["strDataGridSelection"]==null)
			{
				return;
			}
		
			iSelectedRow=(int)this.ViewState["strDataGridSelection"];

			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			dt.Rows.RemoveAt(iSelectedRow);
			//重新整理行号
			int idIndex=0;
			if(dt.Rows.Count!=0)
			{
				for(int i=0;i<dt.Rows.Count;i++)
				{
					idIndex=idIndex+1;
					dt.Rows[i]["行号"]=idIndex;
				}
			}
			DataGridPro1.DataSource = dt;
			this.DataGridPro1.DataBind();	
			
			this.ViewState.Add("dtRemark",dt);
			this.ViewState.Remove("strDataGridSelection");

		
			// With no rows left there is no grid item to redraw, so the input row is skipped.
			int iMaxRow=dt.Rows.Count;
			if(iMaxRow!=0)
			{
				for(int j=0;j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(this.DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
					{
			
						// Browsers do not post disabled inputs, so 行号 never comes back in the
						// form; AddRow sets it from the row count instead.
						DataGridPro1.theDataGrid.Items[iMaxRow-1].Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",j.ToString(),iMaxRow.ToString());
			
					}	
					if(this.DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行序")
					{
						DataGridPro1.theDataGrid.Items[iMaxRow-1].Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
					}
					if(this.DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="标题")
					{
						DataGridPro1.theDataGrid.Items[iMaxRow-1].Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
					}
					if(this.DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
					{
						DataGridPro1.theDataGrid.Items[iMaxRow-1].Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"    name=\"text{0}\"  >",j.ToString());
					}
				
			
				}
			}
		}

			#endregion

		#region       检验行序输入正确性
		/// <summary>
		/// Accepts at most four characters made of digits and at most one dot that is neither first
		/// nor last. "12" and "1.5" pass; ".5", "5." and "1..2" fail, and "12345" fails on length.
		/// An empty string passes, which is why AddRow checks for blank input first.
		/// </summary>
		private bool  InspectRowOrder(string strTemp)
		{
			if(strTemp.Length>4)
			{
				return false;
			}
			int iNumber=0;
			for(int i=0;i<strTemp.Length;i++)
			{

				if(strTemp[i]>'9'||strTemp[i]<'0')
				{
					if(strTemp[i]!='.')
					{				
						return false;
					}
					else   
					{
						if(i==0 || i>=strTemp.Length-1)    //不能在首位和尾部输入点
						{
							return false;							
						}
					}
				}
				if(strTemp[i]=='.')
				{
					iNumber++;
				}			
			
			}

			if(iNumber>1)                //不能输入过多点
			{
				return false;
			}

			return true;

		}
		#endregion

		#region   刷新数据显示	  跟新数据
		/// <summary>
		/// Redraws the last row as input boxes carrying the posted values, so typed text is kept on
		/// a plain postback or after AddRow rejects it. It returns early when the table is empty or
		/// when text1 is absent, meaning no input row was on the posted form.
		/// </summary>
		protected void  Update()
		{
			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			if(dt.Rows.Count==0)
			{
				return;
			}

			if(Request.Form["text1"] == null) return;
			DataGridPro1.DataSource = dt;
			this.DataGridPro1.DataBind();	
			int MaxIndex=dt.Rows.Count;

			for(int i=0;i<this.DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// 行号 is redrawn with the row count. A blank posted 行序, 标题 or 备注 gets an empty box;
				// otherwise the box keeps the trimmed, HTML-encoded text, so quotes inside it stay
				// within the value attribute.
				if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >",i.ToString(),MaxIndex.ToString());
	
				}
				else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序" && Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()));

				}
				else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
		
				}
				else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题" && Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()));

				}
				else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
		
				}
				else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注" && Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()));

				}
				else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
		
				}
		
		
			}
		}
		#endregion 
		#region   增加行	
		/// <summary>
		/// Copies the posted input row into the last table row with validation, then appends a new
		/// blank row drawn as inputs. When ViewState "SaveRecord" is set, it stops after the copy,
		/// so a save stores the row without appending another.
		/// </summary>
		private void AddRow()
		{		
			//行序字段输入合法性验证
			bool bError = false;
			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			int MaxIndex=dt.Rows.Count;
			
			// The copy is skipped on an empty table or when text1 is absent, as on the first add
			// after a fresh load or a group load.
			if(MaxIndex!=0 && Request.Form["text1"] != null)
			{
				for(int i=0;i<this.DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
						dt.Rows[MaxIndex-1]["行号"]=MaxIndex;
					else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序")
					{
						// 行序 is required and must pass InspectRowOrder. The first failing field
						// raises an alert and ends the loop, so the fields after it are not
						// copied.
						if(Request.Form[String.Format("text{0}",i.ToString())] == null || Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim() == "")
						{	
							JSUtil.Alert(this, " 行序不允许为空！");
							bError = true;
							break;
						}
						if(!InspectRowOrder(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()))
						{							
							JSUtil.Alert(this, " 您输入的行序有误！( 应为不大于4位的自然数)");
							bError = true;
							break;
						}
						// The value is stored as a double to match the column type; for example,
						// "1.5" becomes 1.5.
						dt.Rows[MaxIndex-1]["行序"]=double.Parse(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim());
					}
					else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题" && Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						// 标题 and 备注 are copied only when not blank, so a blank box leaves the
						// earlier value (DBNull for a new row) in place. The limits are 20
						// characters for 标题 and 50 for 备注.
						if(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim().Length>20)
						{							
							JSUtil.Alert(this, " 您输入的标题过长！");
							bError = true;
							break;
						}
						dt.Rows[MaxIndex-1]["标题"]=Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim();
					}
					else if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注" && Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						if(Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim().Length>50)
						{							
							JSUtil.Alert(this, " 您输入的备注过长！");
							bError = true;
							break;
						}
						dt.Rows[MaxIndex-1]["备注"]=Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim();
					}
				}
			}
			if(bError)
			{
				// After a failure, Update redraws the posted values and iFlag tells AddRemarkData
				// not to save.
				Update();
				iFlag = -1;
				return;
			}
			
			if(this.ViewState["SaveRecord"]!=null)
			{
				this.ViewState.Remove("SaveRecord");
				this.ViewState.Add("dtRemark",dt);
				DataGridPro1.DataSource = dt;
				DataGridPro1.DataBind();
				return;
			}

			// The new row holds DBNull in every column until the next AddRow or save copies the
			// posted inputs into it.
			System.Data.DataRow dr=dt.NewRow();
			dt.Rows.Add(dr);

			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			
			this.ViewState.Add("dtRemark",dt);

			MaxIndex=dt.Rows.Count;

			for(int i=0;i<this.DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					// Only the new last row becomes inputs, and rows above it keep their bound
					// text. The disabled 行号 box shows the new row count.
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",i.ToString(),MaxIndex.ToString());
	
				}
				if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行序")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
		
				}
				if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="标题")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=
						String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
		
				}
				if(this.DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
					DataGridPro1.theDataGrid.Items[MaxIndex-1].Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString());
		
				}
		
		
			}
		}
		#endregion

		#region        保存数据
		/// <summary>
		/// Builds the bill number by padding the quote number with spaces to 9 characters and
		/// appending "000". For example, "Q123" becomes "Q123", five spaces, then "000", which is
		/// 12 characters. A value already 9 or more characters long gets "000" with no padding.
		/// </summary>
		private string GetBillID(string strQuoteID)
		{
			string strBillID=strQuoteID;
			for(int i=strBillID.Length;i<9;i++)
			{
				strBillID+=' ';
			}
			strBillID+="000";
			return strBillID;
		}
		#endregion

		/// <summary>
		/// Inserts every table row into 基础信息_单据备注 as a 'QUO' bill under the number from GetBillID.
		/// It returns 0 on success, and -1 when the table or the quote number is missing or when an
		/// insert fails. Each row is its own statement, so rows inserted before a failing one stay
		/// in the database.
		/// </summary>
		private int Save()
		{
	
			if(this.ViewState["dtRemark"]==null|| this.ViewState["strQuoteIDMain"]==null)
			{
				return -1;
			}

			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			System.Data.SqlClient.SqlCommand sqlCQuery = new System.Data.SqlClient.SqlCommand();
			sqlCQuery.Connection=sqlConnection1;
			string strvalue=null;		
			string strID=null;
			string strBillID=GetBillID(this.ViewState["strQuoteIDMain"].ToString().Trim());
			// AddLog reads the bill number from here, so Save must run before it.
			this.ViewState.Add("strBillID",strBillID);
			sqlConnection1.Close();
			sqlConnection1.Open();

			for(int i=0;i<dt.Rows.Count;i++)
			{
				strvalue=null;
				strID=null;
				sqlCQuery.Parameters.Clear();
				//“单据种类”，“CHAR”，3
				strvalue="单据种类";
				strID="'QUO'";
				// “单据号”，“CHAR”，12
				strvalue+=",单据号";
				strID=strID+",@BillID";
				sqlCQuery.Parameters.Add(new SqlParameter("@BillID",(object)strBillID));
				//   组群码  CHAR 6
				strvalue+=",组群码";
				// The group code column is written as a fixed literal, not a parameter.
				strID+=",'******'";
			
				// Column names come from the table's captions, which equal the column names, and
				// each value is the parameter "@p" plus the column index. A row from a fresh table
				// yields 单据种类,单据号,组群码,行号,行序,标题,备注 with values
				// 'QUO',@BillID,'******',@p0,@p1,@p2,@p3.
				for(int j=0;j<dt.Columns.Count;j++)
				{
					string strParam=String.Format("@p{0}",j.ToString());
					// 行号 and 行序 keep their typed values. The text columns are sent as strings, so
					// a DBNull 标题 or 备注 is written as an empty string.
					if(dt.Columns[j].Caption.ToString()=="行号" ||dt.Columns[j].Caption.ToString()=="行序")
					{
						strvalue=strvalue+',' +dt.Columns[j].Caption.ToString();
						strID=strID+','+strParam;
						sqlCQuery.Parameters.Add(new SqlParameter(strParam,dt.Rows[i][j]));
					}
					else
					{	
						strvalue=strvalue+',' +dt.Columns[j].Caption.ToString();
						strID=strID+','+strParam;
						sqlCQuery.Parameters.Add(new SqlParameter(strParam,(object)dt.Rows[i][j].ToString()));
					}
				}
			
				sqlCQuery.CommandText = string.Format(" insert into  基础信息_单据备注({0}) values({1})",strvalue,strID);
		
				try
				{
					sqlCQuery.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					// On failure, the method closes the connection and stops at the failing row.
					JSUtil.Alert(this, "更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
			sqlConnection1.Close();
			return 0;
		}
		#region       增加操作日志
		
		/// <summary>
		/// For each saved row, looks up its 自动编号 by bill number and 行号, then writes a log entry
		/// with code 285 for the current user and client address. Rows that are not found are
		/// skipped. It needs ViewState "strBillID", which Save sets.
		/// </summary>
		private void AddLog()
		{
			if(this.ViewState["dtRemark"]==null|| this.ViewState["strBillID"]==null)
			{
				return ;
			}

			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			System.Data.SqlClient.SqlDataReader dr;
			System.Data.SqlClient.SqlCommand sqlCQuery = new System.Data.SqlClient.SqlCommand();
			sqlCQuery.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();


			//增加备注资料信息
			for(int i=0;i<dt.Rows.Count;i++)
			{
					sqlCQuery.CommandText = "select  自动编号  from  基础信息_单据备注   where  单据种类='QUO'and 单据号=@BillID and 行号=@RowNo";
					sqlCQuery.Parameters.Clear();
					sqlCQuery.Parameters.Add(new SqlParameter("@BillID",(object)this.ViewState["strBillID"].ToString()));
					sqlCQuery.Parameters.Add(new SqlParameter("@RowNo",(object)dt.Rows[i]["行号"].ToString()));
					dr=sqlCQuery.ExecuteReader();
					if(dr.Read())
					{
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,dr[0].ToString(),"增加报价单备注资料成功！");
					}
					// The reader is closed before the next pass reuses the same command on the
					// same connection.
					dr.Close();
			}
			sqlConnection1.Close();
		}
		#endregion

		#region    保存备注资料
		/// <summary>
		/// Handles the save event. When rows are present, it sets "SaveRecord" so AddRow copies the
		/// posted input row without adding a new one, then saves, logs, shows a success alert and
		/// closes the parent window. With no rows, it only shows an alert.
		/// </summary>
		private void AddRemarkData()
		{
			System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
			if(dt.Rows.Count!=0) 
			{
				this.ViewState.Add("SaveRecord","yes");
				iFlag=0;
				AddRow();//确保输入的错误被保存
				if(iFlag==0 && Save()!=-1)
				{
					AddLog();
					JSUtil.Alert(this,"报价单备注资料保存成功！");
					String strScript  = "";
					strScript += "window.parent.close()";
					JSUtil.ExecuteStartup(this, strScript);
				}
			}
			else
			{
				JSUtil.Alert(this,"请增加备注资料记录行！");
			}

		}
		#endregion

		/// <summary>
		/// 并从外部传来报价单子表单号字符串，解析分析使用。
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every request needs a logged-in user; otherwise the client is sent to the login
			// page.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The handler is attached on every request, because event wiring is not kept across
			// postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			#region  except  postback
			if (!IsPostBack)	//除回发外的操作。
			{				
				// On first load only, builds the empty four-column table with 行序 as double, stores
				// it and binds it; the widths follow the column order set in Init.
				dtRemark.Columns.Add(new DataColumn("行号", typeof(int)));
				dtRemark.Columns.Add(new DataColumn("行序", typeof(double)));
				dtRemark.Columns.Add(new DataColumn("标题", typeof(string)));
				dtRemark.Columns.Add(new DataColumn("备注", typeof(string)));
			

				DataGridPro1.szColumnsWidth="50,65,150,300";
				this.ViewState.Add("dtRemark",dtRemark);
				DataGridPro1.DataSource = dtRemark;
				DataGridPro1.DataBind();
			}	
			#endregion

			#region  postback
			//获取 报价单单号
			if(Session["strQuoteIDMain"]!=null)
			{		
				// The quote number arrives once through Session and is kept in ViewState for Save;
				// removing it from Session stops later requests from picking it up again.
				this.ViewState.Add("strQuoteIDMain",Session["strQuoteIDMain"].ToString());
				Session.Remove("strQuoteIDMain");
			}
			
			if(Session["strGroupItem"] != null)
			{
				System.Data.DataTable dt=(System.Data.DataTable)this.ViewState["dtRemark"];
				// A group is loaded only into an empty table or into one that already came from a
				// group, so rows the user typed are not replaced. Either way the Session value is
				// consumed, and the request ends here without handling events.
				if(dt.Rows.Count==0 || this.ViewState["strGroupItem"] != null)
				{
					this.ViewState.Add("strGroupItem",Session["strGroupItem"].ToString());
					Session.Remove("strGroupItem");
					ShowDataByGroupCode(this.ViewState["strGroupItem"].ToString().Trim());
					return ;
				}
				else
				{
					Session.Remove("strGroupItem");
					return;
				}
			}

			if(Session["Event"]!=null)
			{
				// Each known event is removed from Session once handled, so a later postback does
				// not repeat it; a request that handles an event skips Update.
				switch(Session["Event"].ToString())
				{
					case "strAdd":
						AddRow();
						// "bAdd" stays set for the rest of the page's life, so later deletes go
						// through Delete and keep an input row.
						this.ViewState.Add("bAdd","true");
						Session.Remove("Event");
					break;
					case "strDelete"://行删除
						if(this.ViewState["bAdd"]!=null)
						{
							Delete();
						}
						else
						{
							DeleteRow();
						}
						Session.Remove("Event");
					break;
					case "strSave":
						AddRemarkData();
						Session.Remove("Event");//确保只执行一次
	
					break;
				}
				return;
			}
		
			#endregion
			if(IsPostBack)
			{
				// A plain postback only redraws the input row with the posted values.
				Update();
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
		/// create_remarkdata_main_Init is attached inside InitializeComponent.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_remarkdata_main_Init);

		}
		#endregion

		/// <summary>
		/// Adds the four bound columns on every request, before ViewState and postback data are
		/// processed. Their order gives the input names text0 to text3, which the "text1" checks in
		/// AddRow and Update rely on.
		/// </summary>
		private void create_remarkdata_main_Init(object sender, System.EventArgs e)
		{
			//单击全列选定
			DataGridPro1.bAllowMultiSelection =false ;
			BoundColumn bc;
			String[] szColumnNames=new String[4] {"行号","行序","标题","备注"};
		

			DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full ;
			//增加列
			for(int i=0;i<=szColumnNames.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText =szColumnNames[i];
				bc.DataField =szColumnNames[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		
	}
}
