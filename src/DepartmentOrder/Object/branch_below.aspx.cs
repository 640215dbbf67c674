/*
 * Shows and edits twelve monthly values, in two numeric columns, for one year, department and
 * product in 销售订单_部门产品, using a grid of text inputs. Page_Load checks the login session and reads
 * the year;department;product selection from the strLeft query string. EventDealWith then acts on
 * the Event query value. Add and Edit render editable inputs through DataGridPro_Text, while
 * AddSave and EditSave read the posted inputs back with DataGridPro_TOtable and write them with
 * SaveAddRecord or SaveEditRecord. All grid methods share theDTable, whose last row is the 小计
 * subtotal row, and the selection survives postbacks in ViewState["strSelection"].
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.DepartmentOrder.Object
{
	/// <summary>
	/// 录入信息界面
	/// </summary>
	public class branch_below : System.Web.UI.Page
	{
		/// <summary>
		/// Working table shared by every grid method. Each step replaces or rebuilds it, and after
		/// CalculateSum or DataGridPro_AddRows its final row sits in the subtotal position.
		/// </summary>
		protected DataTable theDTable= new System.Data.DataTable(); 
		/// <summary>
		/// Only CalculateSum and the two save methods use this connection; each one opens and
		/// closes it around its own commands.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Set to "Yes" while the grid is in edit mode, and cleared after every save, reset or
		/// switch to add mode.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;
		/// <summary>
		/// Set to "Yes" while the grid is in add mode, and cleared on every other path.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAddState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// branch_below_Init fills this with the three column names used as BoundColumn fields;
		/// DataGridPro_Init later overwrites the entries with table-qualified select expressions.
		/// </summary>
		protected string[] strShowFileds;
		
		/// <summary>
		/// 页面初始化，作判断并调用各子函数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断Session是否有效,无效则返回提示页面
			if ( (Session["uid"]==null) || (Session["uid"].ToString()==""))
				
			{
				// Redirect followed by End stops the request here; the return keeps the rest of
				// Page_Load from running if End comes back.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//第一次加载则初始控件值
			if (!IsPostBack)
			{		
				// On the first load the page shows an empty three-column grid with neither mode
				// flag set.
				Session["Event"]=null;				
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";
			}
			//清空方法
			if (Request.QueryString["strLeft"]!=null)
			{
				//清空方法空记录
				if( Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					// An empty strLeft resets the page to an empty grid.
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
					//查询方法记录
				else
				{
					string[] strFields=new string[2];
					// strLeft carries year;department;product, so for example "2005;D1;P1" becomes
					// the three entries that the queries read as strTemp[0], [1] and [2].
					strFields=Request.QueryString["strLeft"].Split(';');
					// Stored in ViewState so that later Edit and EditSave posts can rebuild the
					// same query without strLeft.
					this.ViewState.Add("strSelection",strFields);
					DataGridPro_ShowALL(strFields);
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}
			//事件处理方法
			EventDealWith();
		}

		#region 事件处理
		/// <summary>
		/// 事件处理方法
		/// </summary>
		private void EventDealWith()
		{
			//事件处理
			if(Request.QueryString["Event"]!=null)
			{
				// Event selects one of four actions; any other value, or none, leaves the grid as
				// Page_Load built it.
				switch(Request.QueryString["Event"].ToString())
				{
						//保存增加的记录
					case "AddSave":
						
						// Each branch points the form back at the bare page, so the next post does
						// not repeat the current Event query value.
						JSUtil.ExecuteBlock(this,"branch_below.action=\"branch_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						// The posted Row{i}Column{j} inputs must be copied into theDTable first,
						// because both save methods read only theDTable.
						DataGridPro_TOtable();
						if (SaveAddRecord())
						{
							string[] strShow=new string[3];
							// Session["txtValue"] holds the same year, department and product
							// triple that SaveAddRecord inserted under, so the grid reloads those
							// rows.
							strShow=(string[])Session["txtValue"];
							DataGridPro_ShowALL(strShow);
							// After a successful add the other frames refresh: the top frame
							// reloads, and the main and left frames are resubmitted with
							// Event=ShowAll.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='../../SalesOrder/Object/branch_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].branch_main.action=\"branch_main.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branch_main");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].branch_left.action=\"branch_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].branch_left");
						}
						break;
						//保存修改的记录
					case "EditSave":						
						JSUtil.ExecuteBlock(this,"branch_below.action=\"branch_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable();
						if(SaveEditRecord())
						{
							// Reloads from the ViewState selection, which SaveEditRecord also used
							// as its keys.
							DataGridPro_ShowALL((string[])(ViewState["strSelection"]));
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='../../SalesOrder/Object/branch_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].branch_left.action=\"branch_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].branch_left");
						}
						break;
						//增加记录
					case "Add":
						JSUtil.ExecuteBlock(this,"branch_below.action=\"branch_below.aspx\"");
						// Add starts from the empty schema plus 13 blank rows (12 months and the
						// subtotal). DataGridPro_Text then fills in month numbers 1 to 12.
						txtAddState.Text="Yes";
						txtEditState.Text="";
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;
						//修改记录
					case "Edit":
						JSUtil.ExecuteBlock(this,"branch_below.action=\"branch_below.aspx\"");
						// Edit needs an earlier selection; without one the grid is not made
						// editable.
						if(ViewState["strSelection"]!=null)
						{
							string[] strTempEdit=new string[3];
							strTempEdit=(string[])(ViewState["strSelection"]);
							AutoGenMonth(strTempEdit);
							DataGridPro_Text();
							txtEditState.Text="Yes";
							txtAddState.Text="";
						}							
						break;
				}
			}
		}
		#endregion
		#region datagridpro显示数据库中数据
		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="strValue"></param>
		/// <returns></returns>
		private static string SqlText(string strValue)
		{
			if(strValue==null)
				return null;
			// Doubles single quotes so a value can sit inside a quoted SQL literal; for example
			// a'b becomes a''b. A null input returns null.
			return strValue.Replace("'","''");
		}

		/// <summary>
		/// 通过传入数组缺省显示Datagridpro　上存储在数据库上的信息
		/// </summary>
		/// <param name="strTemp"></param>
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			//表格的值
			System.Text.StringBuilder strSql = new System.Text.StringBuilder(); 
			// Only months that are stored come back, so missing months have no row here, unlike in
			// AutoGenMonth.
			strSql.AppendFormat("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_部门产品  where 年='{0}' and  部门编号='{1}' and 物料编号='{2}'",SqlText(strTemp[0]),SqlText(strTemp[1]),SqlText(strTemp[2]));
			DBZenberia MyDBZenberia1= new DBZenberia(); 
			MyDBZenberia1.ExecuteSelectCommand(strSql.ToString(),"销售订单_部门产品"); 
			theDTable = MyDBZenberia1.theDataSet.Tables["销售订单_部门产品"]; 
			//统计
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// 自动生成１２个月份
		/// </summary>
		private void AutoGenMonth(string[] strTemp)
		{
			// Starts from the empty schema and builds exactly 12 rows, so every month appears even
			// when nothing is stored for it.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			for(int i=0;i<12;i++)
				theDTable.Rows.Add(theDTable.NewRow());
			//表格的值
			System.Text.StringBuilder strSql = new System.Text.StringBuilder();
			strSql.AppendFormat("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_部门产品  where 年='{0}' and  部门编号='{1}' and 物料编号='{2}'",SqlText(strTemp[0]),SqlText(strTemp[1]),SqlText(strTemp[2]));
			DBZenberia MyDBZenberia1= new DBZenberia(); 
			MyDBZenberia1.ExecuteSelectCommand(strSql.ToString(),"销售订单_部门产品"); 
			DataTable MyDataTable1 = MyDBZenberia1.theDataSet.Tables["销售订单_部门产品"]; 
			for(int i=0;i<12;i++)
			{
				// Column 0 gets month numbers 1 to 12, which are then used to match the stored
				// rows.
				theDTable.Rows[i][0]=i+1;
			}
			for(int j=0;j<12;j++)
			{	
				for(int m=0;m<MyDataTable1.Rows.Count;m++)
				{
					
					// Matching compares the month as text. For example, row 2 (month 3) takes
					// columns 1 and 2 from a stored row whose month is 3; a month with no stored
					// row keeps empty cells.
					if( theDTable.Rows[j][0].ToString() == MyDataTable1.Rows[m][0].ToString() )
					{
						theDTable.Rows[j][1]=MyDataTable1.Rows[m][1];
						theDTable.Rows[j][2]=MyDataTable1.Rows[m][2];
					}
				}

			}
			// The sum row becomes the 13th row, the position DataGridPro_Text renders as
			// read-only.
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
			
		}




		/// <summary>
		/// 统计功能
		/// </summary>
		private void CalculateSum(string[] strTemp)
		{
			SqlDataReader MyReader;
			SqlCommand MyCommand1 = new SqlCommand();
			
			MyCommand1.Connection = sqlConnection1;
			// Closing first means Open does not fail on a connection that was left open; it is
			// closed again at the end.
			sqlConnection1.Close();
			sqlConnection1.Open();
			// Sums the stored values for the selection rather than the grid, so the subtotal shows
			// the database, not unsaved input.
			MyCommand1.CommandText = string.Format("select sum(预计销售数量),sum(预计销售金额)  from 销售订单_部门产品  where   年='{0}'  and  部门编号='{1}' and  物料编号='{2}'",SqlText(strTemp[0]),SqlText(strTemp[1]),SqlText(strTemp[2]));
			MyReader = MyCommand1.ExecuteReader();
			if(MyReader.Read())
			{
				// An aggregate without GROUP BY returns one row even when nothing matches, so a
				// subtotal row is appended whenever the query succeeds.
				theDTable.Rows.Add( theDTable.NewRow());
				try
				{
					// A NULL sum, or a value that fails to parse, is swallowed and leaves that
					// subtotal cell empty.
					theDTable.Rows[theDTable.Rows.Count-1][1]=Decimal.Parse(GNUtil.GetValidFigure(MyReader[0].ToString()));
				}
				catch{}
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]=Decimal.Parse(GNUtil.GetValidFigure(MyReader[1].ToString()));
				}
				catch{}
			}
			sqlConnection1.Close();
		}
	
		/// <summary>
		/// DataGridPro 初始化函数
		/// </summary>
		private void DataGridPro_Init()
		{
			// The aliases still equal the BoundColumn DataField names set in branch_below_Init,
			// which keeps binding working after these entries are overwritten.
			strShowFileds[0]="销售订单_部门产品.月  as   月份";
			strShowFileds[1]="销售订单_部门产品.预计销售数量  as  数量";
			strShowFileds[2]="销售订单_部门产品.预计销售金额  as  金额";
			string strSql;
			// top 0 fetches only the schema, so theDTable becomes an empty table with the three
			// aliased columns.
			strSql= "select top 0 "+ strShowFileds[0];
			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+","+ strShowFileds[i];
			}
			strSql=strSql+ "  from  销售订单_部门产品";
			DBZenberia MyDBZenberia1= new DBZenberia(); 
			MyDBZenberia1.ExecuteSelectCommand(strSql,"销售订单_部门产品"); 
			theDTable.Clear();
			theDTable = MyDBZenberia1.theDataSet.Tables["销售订单_部门产品"]; 
			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// 增加１３行函数
		/// </summary>
		private void DataGridPro_AddRows()
		{
			// 13 rows means 12 months plus the trailing subtotal row, the layout that
			// DataGridPro_TOtable and the save methods expect.
			for(int i=0;i<13;i++)
				theDTable.Rows.Add(theDTable.NewRow());
			ShowDataGrid( theDTable);
		}


		/// <summary>
		/// 显示数据表函数
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// Binds the grid and then styles each item. The last item always gets the 小计 label, so
			// callers must keep the subtotal row last; an empty table gets no styling.
			DataGridPro1.DataSource =DT;
			DataGridPro1.DataBind();
			for(int iCount=0;iCount<DT.Rows.Count;iCount++)
			{
				DataGridPro1.theDataGrid.Items[iCount].Height=System.Web.UI.WebControls.Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[iCount].Cells[0].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=Color.Violet;
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";
			}
		}	
	


		/// <summary>
		/// 程序执行到此为文本输入状态
		/// </summary>
		private void DataGridPro_Text()
		{
			// Binds first so the grid items exist, then replaces cell text with HTML inputs named
			// Row{i}Column{j}. These are the names DataGridPro_TOtable reads on the next post; for
			// example, row 0 column 1 becomes Row0Column1.
			ShowDataGrid( theDTable);
			string strTemp;
			for(int iCount=DataGridPro1.theDataGrid.Items.Count-1,i=0;i<=iCount;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strTemp="Row"+i.ToString()+"Column"+ j.ToString();
					// The last item is the subtotal. Its inputs are read-only and the method
					// returns there.
					if(i==iCount)
					{
						DataGridPro1.theDataGrid.Items[iCount].Cells[0].Text="小计";
						DataGridPro1.theDataGrid.Items[iCount].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[iCount].Cells[0].BackColor=Color.Violet;						
						DataGridPro1.theDataGrid.Items[iCount].Cells[1].Text="<INPUT name=\""+"Row"+iCount.ToString()+"Column1"+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \""+ 
							" readOnly=\"true\"  value=\""+theDTable.Rows[iCount][1].ToString()+"\""+
							"  type=\"text\">";
						DataGridPro1.theDataGrid.Items[iCount].Cells[2].Text="<INPUT name=\""+"Row"+iCount.ToString()+"Column2"+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \""+ 
							" readOnly=\"true\"  value=\""+theDTable.Rows[iCount][2].ToString()+"\""+
							"  type=\"text\">";
						return;
					}
					else
					{
						if(j==0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
							
							// The month cell shows the stored month or, when that is empty as
							// after Add, its position plus one; for example, item 4 shows 5.
							if(theDTable.Rows[i][j].ToString() !="" &&theDTable.Rows[i][j].ToString() !=null )
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text= theDTable.Rows[i][j].ToString();
							else
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text= Convert.ToString(i+1,10);
						}
						else if(j==1)
						{
							// Column 1 inputs call numOnchange and column 2 inputs call
							// moneyOnchange; both share the key handlers and an 8-character limit.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTemp+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\""+ 
								" value=\""+theDTable.Rows[i][j].ToString()+"\""+
								"  type=\"text\" title=\"输入数量\" maxLength=\"8\" onchange=\"return numOnchange()\" "+
								"  onkeydown=\"return MyOnKeyDown()\" "+
								"  onkeyup=\"return MyOnKeyUp()\">";
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTemp+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\""+ 
								" value=\""+theDTable.Rows[i][j].ToString()+"\""+
								"  type=\"text\" title=\"输入金额\" maxLength=\"8\" onchange=\"return moneyOnchange()\"  "+
								"  onkeydown=\"return MyOnKeyDown()\" "+
								"  onkeyup=\"return MyOnKeyUp()\">";
						}
					}

								
				}
			}
		}
				
		/// <summary>
		/// 把传入值全部写入 DataTable中
		/// </summary>
		private void DataGridPro_TOtable()
		{
			//clear　删除所有记录
			theDTable.Clear();
			// The columns are rebuilt with Int32 and Decimal types, so the save methods can test
			// each cell against DBNull and convert it to decimal.
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new DataColumn("月份", typeof(System.Int32) ) );
			theDTable.Columns.Add(new DataColumn("数量", typeof(System.Decimal)));
			theDTable.Columns.Add(new DataColumn("金额", typeof(System.Decimal)));
			// Creates one row per grid item except the last; for example, a 13-item grid gives 12
			// rows. The read-only subtotal inputs are never read back.
			for(int iCount=DataGridPro1.theDataGrid.Items.Count-1,i=0;i<iCount;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// A blank or missing input leaves the cell as DBNull, which the save methods treat
				// as not entered. Text that fails to convert is ignored in the same way, and the
				// month column is set only when a value is present.
				if((Request.Form["Row"+i.ToString()+"Column1"]!="")&&(Request.Form["Row"+i.ToString()+"Column1"]!=null))
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column1"].ToString());
					}
					catch
					{}
				}
				if((Request.Form["Row"+i.ToString()+"Column2"]!="")&&(Request.Form["Row"+i.ToString()+"Column2"]!=null))
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][2]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column2"].ToString());
					}
					catch
					{}
				}
			}
			
		}
		#endregion

		#region 保存数据库

		/// <summary>
		///  增加记录
		/// </summary>
		private bool SaveAddRecord()
		{ 
			decimal nNum=0;
			decimal nAmt=0;
			float iYear=2002;
			string strDepartmentID="";
			string strProductID="";
			string strUID="admin";
			int iInputCount=0;
			// The keys come from Session["txtValue"]; without it nothing is saved and false is
			// returned. The year must parse as an integer, or Int32.Parse throws.
			if (Session["txtValue"]!=null)
			{
				iYear=Int32.Parse(((string[])Session["txtValue"])[0]);
				strDepartmentID=((string[])Session["txtValue"])[1];
				strProductID=((string[])Session["txtValue"])[2];
			}
			else
				return false;
			if(Session["uid"]!=null)
			{
				strUID=Session["uid"].ToString();
			}

			SqlCommand MyCommand1 = new SqlCommand();
			MyCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Walks rows 0 to 11 only, so theDTable must hold at least 12 rows from
			// DataGridPro_TOtable.
			for(int i=0;i<12;i++)
			{
				iInputCount=0;
				nNum=0;
				nAmt=0;
				for(int j=1;j<3;j++)
				{
					// iInputCount counts empty cells. A value in only one column leaves the other
					// at 0; for example, 5 with the second cell blank saves 5 and 0.
					if(theDTable.Rows[i][j]!=System.DBNull.Value)
					{
						if(j==1)
							nNum =Convert.ToDecimal(  theDTable.Rows[i][j].ToString());
						else
							nAmt =Convert.ToDecimal(  theDTable.Rows[i][j].ToString());
					}
					else
						iInputCount++;
				}
				// A month is inserted only when at least one of its two cells was entered; if both
				// are blank the month is skipped.
				if(iInputCount!=2)
				{
					
					MyCommand1.CommandText=string.Format("insert into 销售订单_部门产品(物料编号,部门编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人)"+
						" values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')",
						/*产品*/SqlText(strProductID),
						/*部门*/SqlText(strDepartmentID), 
						/*年*/iYear,
						/*月*/i+1,
						/*数量*/nNum,
						/*金额*/nAmt,
						/*创建日期*/DateTime.Today.ToShortDateString(),
						/*创建人*/SqlText(strUID),
						/*修改日期*/DateTime.Today.ToShortDateString(),
						/*修改人*/SqlText(strUID)
						);
					try
					{
						MyCommand1.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,BrametraDBLog.LogTableName.DepartmentProducTableName,null,"增加表“销售订单_部门产品”中记录成功！");
					}
					catch(Exception eU1)
					{
						// The first failing insert alerts the user, closes the connection and
						// returns false; months inserted before it stay in the table.
						JSUtil.Alert(this,"更新数据库出错！原因为："+eU1.Message.ToString());
						sqlConnection1.Close();
						return false;
					
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}



		/// <summary>
		///  编辑记录
		/// </summary>
		private bool SaveEditRecord()
		{ 
			decimal nNum=0;
			decimal nAmt=0;
			int iYear=2002;
			string strDepartmentID="";
			string strProductID="";
			string strUID="admin";
			int iInputCount=0;
			int iEditCount=0;
			// The keys come from the selection shown when editing began.
			if (ViewState["strSelection"]!=null)
			{
				iYear=Int32.Parse(((string[])ViewState["strSelection"])[0]);
				strDepartmentID=((string[])ViewState["strSelection"])[1];
				strProductID=((string[])ViewState["strSelection"])[2];
			}
			else
				return false;
			if(Session["uid"]!=null)
			{
				strUID=Session["uid"].ToString();
			}

			SqlCommand MyCommand1 = new SqlCommand();
			MyCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
				iInputCount=0;
				nNum=0;
				nAmt=0;
				for(int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value)
					{
						if(j==1)
							nNum =Convert.ToDecimal(  theDTable.Rows[i][j].ToString());
						else
							nAmt =Convert.ToDecimal(  theDTable.Rows[i][j].ToString());
					}
					else
						iInputCount++;
				}
				// If no row is stored for this month, it is inserted when any value was entered.
				// If a row is stored, it is updated only when its values differ from the grid's.
				if(!InspectRepeatRecord(iYear,i+1,strDepartmentID,strProductID)) 
				{
					//插入记录
					if(iInputCount!=2)
					{
						
						MyCommand1.CommandText=string.Format("insert into 销售订单_部门产品(物料编号,部门编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人)"+
							" values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')",
							/*产品*/SqlText(strProductID),
							/*部门*/SqlText(strDepartmentID), 
							/*年*/iYear,
							/*月*/i+1,
							/*数量*/nNum,
							/*金额*/nAmt,
							/*创建日期*/DateTime.Today.ToShortDateString(),
							/*创建人*/SqlText(strUID),
							/*修改日期*/DateTime.Today.ToShortDateString(),
							/*修改人*/SqlText(strUID)
							);
						try
						{
							MyCommand1.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,BrametraDBLog.LogTableName.SalesPlanTableName,null,"增加表“销售订单_部门产品”中记录成功！");
						}
						catch(Exception eI1)
						{
							JSUtil.Alert(this,"更新数据库出错！原因为："+eI1.Message.ToString());
							sqlConnection1.Close();
							return false;
					
						}
					}
				}
				else if(IsEditedRecord(iYear,i+1,strDepartmentID,strProductID,nNum,nAmt))
				{
					// A month cleared to blank compares as 0 and 0, so a stored month holding
					// other values is updated to zeros. For example, a stored 修改次数 of 2 is written
					// as 3.
					iEditCount=GetEditCount(iYear,i+1,strDepartmentID,strProductID);
					MyCommand1.CommandText=string.Format("update  销售订单_部门产品  set 预计销售数量={0},预计销售金额={1},修改日期='{2}',修改人='{3}',修改次数={4} where 部门编号='{5}' and 年={6} and 月={7} and 物料编号='{8}' ",
						/*数量*/nNum,
						/*金额*/nAmt,
						/*修改日期*/DateTime.Today.ToShortDateString(),
						/*修改人*/SqlText(strUID),
						/*修改次数*/iEditCount,
						/*部门*/SqlText(strDepartmentID), 
						/*年*/iYear,
						/*月*/i+1,
						/*产品*/SqlText(strProductID)
						);
					try
					{
						MyCommand1.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,BrametraDBLog.LogTableName.DepartmentProducTableName,null,"修改表“销售订单_部门产品”中记录成功！");
					}
					catch(Exception eU1)
					{
						JSUtil.Alert(this,"更新数据库出错！原因为："+eU1.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// 判断是否编辑过相同的记录
		/// </summary>
		/// <param name="strProductID"></param>
		/// <returns></returns>
		private bool IsEditedRecord(int iYear,int iMonth,string strDepartmentID,string strProductID ,decimal nNum ,decimal nMoney)
		{
			bool bIsEditedRecord=true;
			// Looks for a row with the same keys and the same two values. Finding none means the
			// values changed, and true is returned.
			string strSQL="select *  from   销售订单_部门产品   where 年={0} and 月={1} and   部门编号='{2}' "+
				"and  物料编号='{3}' and 预计销售数量={4} and 预计销售金额={5} ";
			strSQL=string.Format(strSQL,iYear,iMonth,SqlText(strDepartmentID),SqlText(strProductID),nNum,nMoney);
			DBZenberia myDBZenberia1=new DBZenberia();
			if(myDBZenberia1.ExecuteSelectCommand(strSQL," 销售订单_部门产品")<1)
				return bIsEditedRecord;
			return false;
		}

		/// <summary>
		/// 判断是否记录数据库中是否有重复记录
		/// </summary>
		/// <param name="strProductID"></param>
		/// <returns></returns>
		private bool InspectRepeatRecord(int iYear,int iMonth,string strDepartmentID,string strProductID)
		{
			
			bool bIsRepeatRecord=false;
			// Returns true when any row exists for this year, month, department and product;
			// SaveEditRecord uses this to choose between update and insert.
			string strSQL="select  *  from   销售订单_部门产品   where 年={0} and 月={1} "+
				"and 部门编号='{2}' and  物料编号='{3}'";
			strSQL=string.Format(strSQL,iYear,iMonth,SqlText(strDepartmentID),SqlText(strProductID));
			DBZenberia myDBZenberia1=new DBZenberia();
			if(myDBZenberia1.ExecuteSelectCommand(strSQL,"销售订单_部门产品")<1)
				return bIsRepeatRecord;
			return true;
		}
		/// <summary>
		/// 得到编辑次数
		/// </summary>
		/// <param name="strProductID"></param>
		/// <returns></returns>
		private int GetEditCount(int iYear,int iMonth,string strDepartmentID,string strProductID)
		{
			int iEditCount;
			// Returns the stored 修改次数 plus one; for example, 4 becomes 5. An empty value, a
			// non-numeric value, a value outside the Int16 range, or no matching row all give 0.
			string strSQL="select 修改次数  from   销售订单_部门产品   where 年={0} and 月={1} and 部门编号='{2}' and  物料编号='{3}'";
			strSQL=string.Format(strSQL,iYear,iMonth,SqlText(strDepartmentID),SqlText(strProductID));
			DBZenberia myDBZenberia1=new DBZenberia();
			if(myDBZenberia1.ExecuteSelectCommand(strSQL,"销售订单_部门产品")>=1)
			{
				DataTable theEditDataTable = myDBZenberia1.theDataSet.Tables["销售订单_部门产品"]; 
				try
				{
					iEditCount=Convert.ToInt16(theEditDataTable.Rows[0]["修改次数"].ToString(),10);
					iEditCount++;
				}
				catch
				{
					iEditCount=0;
				}
				return iEditCount;
			}
			return 0;
		}

		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so that the Init handler is attached before
			// base.OnInit raises Init, which makes branch_below_Init run inside base.OnInit.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.branch_below_Init);
		}
		

		#endregion

		private void branch_below_Init(object sender, System.EventArgs e)
		{
			// This runs on every request during Init, so the three grid columns exist before
			// Page_Load binds any data.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="32,150,150" ;
			strShowFileds=new string[3];
			strShowFileds[0]="月份";
			strShowFileds[1]="数量";
			strShowFileds[2]="金额";
			BoundColumn theBCshowColStyle;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				
				theBCshowColStyle=new BoundColumn();
				theBCshowColStyle.HeaderText=strShowFileds[i];
				// DataField equals the header text, so every bound table must expose columns named
				// exactly 月份, 数量 and 金额, as the select aliases and DataGridPro_TOtable do.
				theBCshowColStyle.DataField=strShowFileds[i];	
				DataGridPro1.theDataGrid.Columns.Add(theBCshowColStyle);
				
			}
		}
	}
}
