/*
 * Shows and edits twelve monthly quantity and amount values for one year, area code and
 * salesperson. The selection arrives as "year;area;salesperson" in the strLeft query value and is
 * kept in ViewState for editing; new records take their selection from Session["txtValue"]
 * instead. Page_Load fills the grid first, then EventDealWith handles the Event query value. Add
 * and Edit render each cell as a text input named RowiColumnj, and AddSave and EditSave read those
 * inputs back into theDTable before writing each month to the database. The methods share
 * theDTable, so each must find the table in the shape the previous step left it.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
namespace brametra.SalesOrder.Object {
	public class areapersonnel_below : System.Web.UI.Page {
		/// <summary>
		/// Both flags are set to "Yes" only by the Edit and Add events, and every other path clears
		/// them.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;
		protected System.Web.UI.WebControls.TextBox txtAddState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared working table: DataGridPro_Init and DataGridPro_ShowALL replace it, and
		/// DataGridPro_TOtable rebuilds it. Whenever CalculateSum has run, its last row is the
		/// subtotal row.
		/// </summary>
		protected System.Data.DataTable theDTable = new System.Data.DataTable();
		
		/// <summary>
		/// Allocated in areapersonnel_below_Init, where the plain names become the grid columns'
		/// DataField. DataGridPro_Init later overwrites the entries with select-list expressions,
		/// but the columns already hold the earlier strings.
		/// </summary>
		protected  string[] strShowFileds ;
		
		// sql连接
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(
												ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// The order matters. The login check comes first, the grid is built next, and
		/// EventDealWith runs last, so an Event value replaces any grid state built earlier in the
		/// same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			// 验证是否登录
			if(Session["uid"]==null || Session["uid"].ToString()=="") {
				// Response.End stops the request here; the return only guards the rest of the
				// method.
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!this.IsPostBack) {
				Session["Event"]=null;
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";
			}
			// A blank strLeft resets the grid to empty. Otherwise it is split on ';', so
			// "2003;A01;S07" gives three parts.
			if(Request.QueryString["strLeft"]!=null)
			{
				// 查询所有记录
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				} 
				else 
				{
					string strTemp=Request.QueryString["strLeft"];
					string[] strArr=strTemp.Split(';');
					// Kept in ViewState so that later Edit and EditSave posts can reuse the
					// selection. Later methods index elements 0 to 2, so the value must have at
					// least three parts.
					this.ViewState.Add("strSelection",strArr);
					DataGridPro_ShowALL(strArr);
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}

			EventDealWith();
		}

		private void EventDealWith()
		{
			// 增加或修改记录的保存
			if(Request.QueryString["Event"]!=null)
			{
				// Each case first points the form action back at the page URL without a query
				// string, so the next submit carries no Event value.
				switch(Request.QueryString["Event"].ToString())
				{
					// Reads the posted inputs and inserts them. On success it redisplays the rows
					// for the session selection, reloads the top frame and resubmits the main and
					// left frames with Event=ShowAll.
					case "AddSave":
						JSUtil.ExecuteBlock(this,"areapersonnel_below.action=\"areapersonnel_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable();
						if(SaveAddRecord())
						{
							string[] strTemp=new string[3];
							strTemp=(string[])Session["txtValue"];
							DataGridPro_ShowALL(strTemp);
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='areapersonnel_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].areapersonnel_main.action=\"areapersonnel_main.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areapersonnel_main");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].areapersonnel_left.action=\"areapersonnel_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].areapersonnel_left");
						}
						break;
					// Init leaves an empty table with the aliased columns. Thirteen blank rows are
					// then added, twelve months plus the subtotal row, and turned into inputs.
					case "Add":
						JSUtil.ExecuteBlock(this,"areapersonnel_below.action=\"areapersonnel_below.aspx\"");
						txtAddState.Text="Yes";
						txtEditState.Text="";
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;
					// Same flow as AddSave, but the selection comes from ViewState and only the
					// top and left frames are refreshed.
					case "EditSave":
						JSUtil.ExecuteBlock(this,"areapersonnel_below.action=\"areapersonnel_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable();
						if(SaveEditRecord())
						{
							DataGridPro_ShowALL((string[])this.ViewState["strSelection"]);
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='areapersonnel_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].areapersonnel_left.action=\"areapersonnel_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].areapersonnel_left");
						}
						break;
					case "Edit":
						JSUtil.ExecuteBlock(this,"areapersonnel_below.action=\"areapersonnel_below.aspx\"");
						// Without an earlier strLeft selection the Edit event does nothing beyond
						// resetting the form action.
						if(this.ViewState["strSelection"]!=null)
						{
							string[] strTemp=new string[3];
							strTemp=(string[])this.ViewState["strSelection"];
							AutoGenMonth(strTemp);
							DataGridPro_Text();
							txtEditState.Text="Yes";
							txtAddState.Text="";
						}
						break;
				}
			}
		}

		// 转义SQL字符串中的单引号
		private static string SqlQuote(string strValue)
		{
			// Doubles single quotes so that a value such as O'Neil stays inside the SQL literal as
			// O''Neil. A null value passes through, and string.Format renders it as empty.
			return strValue==null ? null : strValue.Replace("'","''");
		}

		// 显示数据库中数据表中所有记录
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			// Returns only the months that are stored. With rows for months 1 and 3, the grid
			// shows two rows plus the subtotal row added by CalculateSum.
			string strSqlCommand=string.Format(@"select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_地区人员  where 年='{0}' and  地区编号='{1}' and 销售员='{2}'",
				SqlQuote(strTemp[0]),SqlQuote(strTemp[1]),SqlQuote(strTemp[2]));
			DBZenberia theDB=new DBZenberia();
			theDB.ExecuteSelectCommand(strSqlCommand,"销售订单_地区人员");
			theDTable=theDB.theDataSet.Tables["销售订单_地区人员"];
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}
		
		// 自动生成月份
		private void AutoGenMonth(string[] strTemp)
		{
			// Builds a full twelve-month table so every month gets an input, even months with no
			// stored row.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			for(int i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			string strSqlCommand=string.Format(@"select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_地区人员  where 年='{0}' and  地区编号='{1}' and 销售员='{2}'",
				SqlQuote(strTemp[0]),SqlQuote(strTemp[1]),SqlQuote(strTemp[2]));
			DBZenberia theDB=new DBZenberia();
			theDB.ExecuteSelectCommand(strSqlCommand,"销售订单_地区人员");
			DataTable tempTable=theDB.theDataSet.Tables["销售订单_地区人员"];
			for(int i=0;i<12;i++)
			{
				// Assigning i+1 gives rows 0 to 11 the months 1 to 12.
				theDTable.Rows[i][0]=i+1;
			}
			for(int j=0;j<12;j++)
			{
				for(int k=0;k<tempTable.Rows.Count;k++)
				{
					// Matches by text, so the int and the stored month compare equally whatever
					// the database type is. A stored month 5 fills row index 4.
					if(theDTable.Rows[j][0].ToString()==tempTable.Rows[k][0].ToString())
					{
						theDTable.Rows[j][1]=tempTable.Rows[k][1];
						theDTable.Rows[j][2]=tempTable.Rows[k][2];
					}
				}
			}
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}
		// 计算合计
		private void CalculateSum(string[] strTemp)
		{
			// 计算合计
			string strSqlCommand;
			System.Data.SqlClient.SqlDataReader tempDataReader;
			SqlCommand lsqlCommand=new SqlCommand();
			lsqlCommand.Connection=this.sqlConnection1;
			// Closing first keeps Open from throwing when the shared connection is still open from
			// an earlier call.
			sqlConnection1.Close();
			sqlConnection1.Open();
			strSqlCommand=string.Format(@"select sum(预计销售数量),sum(预计销售金额)  from 销售订单_地区人员  where   年='{0}'  and  地区编号='{1}' and  销售员='{2}'",
				SqlQuote(strTemp[0]),SqlQuote(strTemp[1]),SqlQuote(strTemp[2]));
			lsqlCommand.CommandText=strSqlCommand;
			tempDataReader=lsqlCommand.ExecuteReader();
			// An aggregate without GROUP BY always returns one row, so a subtotal row is always
			// appended. SUM over no rows gives NULL, its text fails to parse, and the cell stays
			// empty.
			if (tempDataReader.Read()) 
			{
				theDTable.Rows.Add(theDTable.NewRow());
				// 记录中数量字段是否为空
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][1]
						=decimal.Parse(GNUtil.GetValidFigure(tempDataReader[0].ToString()));
				} 
				catch
				{
				}

				// 记录中金额字段是否为空
				try
				{	
					theDTable.Rows[theDTable.Rows.Count-1][2]
						=decimal.Parse(GNUtil.GetValidFigure(tempDataReader[1].ToString()));
				} 
				catch
				{
				}
			}
			sqlConnection1.Close();
		}

		// 初始化
		private void DataGridPro_Init()
		{
			// "top 0" returns the schema only. The result is an empty table whose alias names
			// match the grid's DataFields. This needs the array that areapersonnel_below_Init
			// allocates.
			strShowFileds[0]="销售订单_地区人员.月  as   月份";
			strShowFileds[1]="销售订单_地区人员.预计销售数量  as  数量";
			strShowFileds[2]="销售订单_地区人员.预计销售金额  as  金额";
			string strTemp;
			strTemp="select top 0 "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strTemp=strTemp+","+strShowFileds[i];
			}
			strTemp+="  from  销售订单_地区人员";
			DBZenberia theDataBase=new DBZenberia();
			theDataBase.ExecuteSelectCommand(strTemp,"销售订单_地区人员");
			theDTable.Clear();
			theDTable = theDataBase.theDataSet.Tables["销售订单_地区人员"];
			ShowDataGrid(theDTable);
		}
	
		// 数据表格添加空行
		private void DataGridPro_AddRows()
		{
			// Thirteen rows: twelve for the months and a last one that ShowDataGrid and
			// DataGridPro_Text treat as the subtotal row.
			for(int i = 0;i<13;i++) 
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}
		
		// 显示DataGridPro控件
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT; 
			DataGridPro1.DataBind();
			
			// Assumes one grid item per table row. Each pass also relabels the last item as the
			// subtotal, and with zero rows nothing is styled.
			for(int i = 0; i < DT.Rows.Count; i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22"); 
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=Color.Violet; 
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";
			}
		}

		// 在输入界面中显示DATAGRID中所有记录,并把记录数为1和中间的表格变成文本框
		private void DataGridPro_Text()
		{
			// Replaces every cell with raw input HTML. The amount in row 3 becomes "Row3Column2",
			// the name DataGridPro_TOtable later reads from Request.Form.
			ShowDataGrid(theDTable);
			string strTemp="";
			int nCount=DataGridPro1.theDataGrid.Items.Count-1;
			for(int i=0;i<=nCount;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strTemp="Row"+i.ToString()+"Column"+j.ToString();
					// The last item is the subtotal row. Its two inputs are read-only, and the
					// break skips the remaining columns of that row.
					if(i==nCount)
					{
						DataGridPro1.theDataGrid.Items[nCount].Cells[0].Text="小计";
						DataGridPro1.theDataGrid.Items[nCount].Cells[0].Style.Add("TEXT-ALIGN", "center");
						DataGridPro1.theDataGrid.Items[nCount].Cells[0].BackColor=Color.Violet; 
						DataGridPro1.theDataGrid.Items[nCount].Cells[1].Text="<INPUT name=\""+"Row"+nCount.ToString()+"Column"+1.ToString()+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \"" +" readOnly=\"true\""+"  value=\""+theDTable.Rows[nCount][1].ToString()+"\""+"  type=\"text\">";
						DataGridPro1.theDataGrid.Items[nCount].Cells[2].Text="<INPUT name=\""+"Row"+nCount.ToString()+"Column"+2.ToString()+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \"" +" readOnly=\"true\""+"  value=\""+theDTable.Rows[nCount][2].ToString()+"\""+"  type=\"text\">";
						break;
					}
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=Color.LightBlue; 
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
						// A row with no month text, as in Add mode, is numbered i+1, giving 1 to
						// 12.
						if(theDTable.Rows[i][j].ToString()!="" &&theDTable.Rows[i][j].ToString()!=null)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text=theDTable.Rows[i][j].ToString();
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text=Convert.ToString(i+1,10);
						}
					}
					else if(j==1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTemp+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\""+" value=\""+theDTable.Rows[i][j].ToString()+"\""+"  type=\"text\"" +" title=\"输入数量\"" +" maxLength=\"8\""+"  onchange=\"return numOnchange()\""+"   onkeydown=\"return MyOnKeyDown()\""+"   onkeyup=\"return MyOnKeyUp()\">";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTemp+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\""+" value=\""+theDTable.Rows[i][j].ToString()+"\""+"  type=\"text\"" +" title=\"输入金额\"" +" maxLength=\"8\""+"  onchange=\"return moneyOnchange()\""+"   onkeydown=\"return MyOnKeyDown()\""+"   onkeyup=\"return MyOnKeyUp()\">";
					};
				}
			}
		}

		// 设置输入界面中DATAGRID中的记录数
		private void DataGridPro_TOtable()
		{
			// Rebuilds theDTable with typed columns and one row fewer than the grid, dropping the
			// subtotal. A 13-item grid yields 12 month rows.
			theDTable.Clear();
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new DataColumn("月份",typeof(int)));
			theDTable.Columns.Add(new DataColumn("数量",typeof(decimal)));
			theDTable.Columns.Add(new DataColumn("金额",typeof(decimal)));
			int nCount=DataGridPro1.theDataGrid.Items.Count-1;
			for(int i=0;i<nCount;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// A blank or missing input leaves its cell DBNull. A value that fails to convert
				// is swallowed, but the month number set before it stays. For example,
				// Row4Column2="1500" gives month 5 with amount 1500 and a null quantity.
				if(Request.Form["Row"+i.ToString()+"Column1"]!="" && Request.Form["Row"+i.ToString()+"Column1"]!=null)
				{
					// 记录中数量字段是否为空
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column1"].ToString());
					} 
					catch
					{
					}
				}
				if(Request.Form["Row"+i.ToString()+"Column2"]!="" && Request.Form["Row"+i.ToString()+"Column2"]!=null)
				{
					// 记录中金额字段是否为空
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][2]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column2"].ToString());
					} 
					catch
					{
					}
				}
			}
		}
		
		// 增加记录保存
		private bool SaveAddRecord()
		{
			// Needs Session["txtValue"] as year, area and salesperson, and at least twelve rows in
			// theDTable from DataGridPro_TOtable.
			decimal nNum=0,nMoney=0;
			float iYear=2002;
			string strAreaID="",strSalesID="";
			string theUserID="admin";
			int nCount=0;

			// 读取新增加记录中的年、地区编号、销售员值
			if(Session["txtValue"]!=null)
			{
				iYear=int.Parse(((string[])Session["txtValue"])[0]);
				strAreaID=((string[])Session["txtValue"])[1];
				strSalesID=((string[])Session["txtValue"])[2];
			}
			else
			{
				return false;
			}

			if(Session["uid"]!=null) 
			{
				theUserID=Session["uid"].ToString() ;
			}

			SqlCommand lsqlCommand=new SqlCommand();
			lsqlCommand.Connection=this.sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
				// nCount counts null cells in the row. Only a row with both cells null (nCount 2)
				// is skipped, and a single missing value is written as 0. Quantity 10 with a blank
				// amount inserts 10 and 0.
				nCount=0;
				nNum=0;
				nMoney=0;
				for(int j=1;j<3;j++)
				{
					// 读取DataTable中月的每一行数据
					if(theDTable.Rows[i][j]!=System.DBNull.Value) 
					{
						if(j==1)
						{
							nNum=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
						else
						{
							nMoney=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else 
					{
						nCount++;
					}
				}
				if(nCount!=2) 
				{
					// 添加记录       
					lsqlCommand.CommandText = string.Format(@"insert into 销售订单_地区人员(销售员,地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')",
					SqlQuote(strSalesID) ,SqlQuote(strAreaID),iYear,i+1,nNum,nMoney,DateTime.Today.ToShortDateString(),SqlQuote(theUserID),DateTime.Today.ToShortDateString(),SqlQuote(theUserID));
					try 
					{
						lsqlCommand.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress, 303,null, "增加表“销售订单_地区人员”中记录成功！");
					}
					catch(Exception error) 
					{
						// The connection is closed and false is returned. Months inserted before
						// the failing one are already written and are kept.
						JSUtil.Alert(this,"更新数据库出错！原因为："+error.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}

		// 修改记录保存
		private bool SaveEditRecord()
		{
			// Uses the ViewState selection. Per month, it inserts the row when none exists, or
			// updates it when the stored values differ.
			decimal nNum=0,nMoney=0;
			int iYear=2002;
			string strAreaID="",strSalesID="";
			string theUserID="admin";
			int nCount=0;
			if(this.ViewState["strSelection"]!=null)
			{
				iYear=int.Parse(((string[])this.ViewState["strSelection"])[0]);
				strAreaID=((string[])this.ViewState["strSelection"])[1];
				strSalesID=((string[])this.ViewState["strSelection"])[2];
			}
			else
			{
				return false;
			}

			if(Session["uid"]!=null) 
			{
				theUserID=Session["uid"].ToString() ;
			}
			SqlCommand lsqlCommand=new SqlCommand();
			lsqlCommand.Connection=this.sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
				nCount=0;
				nNum=0;
				nMoney=0;
				for(int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value) 
					{
						if(j==1)
						{
							nNum=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
						else
						{
							nMoney=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					} 
					else 
					{
						nCount++;
					}
				}

				// No stored row for this month: insert it unless both inputs are blank, then move
				// on to the next month.
				if(!InspectRepeatRecord(iYear,i+1,strAreaID,strSalesID))
				{
					if(nCount!=2) 
					{
						// 销售员不存在时，添加记录       
						lsqlCommand.CommandText = string.Format(@"insert into 销售订单_地区人员(销售员,地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')",
						SqlQuote(strSalesID) ,SqlQuote(strAreaID),iYear,i+1,nNum,nMoney,DateTime.Today.ToShortDateString(),SqlQuote(theUserID),DateTime.Today.ToShortDateString(),SqlQuote(theUserID));
						try 
						{
							lsqlCommand.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress, 268,null, "增加表“销售订单_地区人员”中记录成功！");
						}
						catch(Exception error) 
						{
							JSUtil.Alert(this,"更新数据库出错！原因为："+error.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
					continue;
				}
				// The stored row exists. Blank inputs count as 0 here, so clearing a month updates
				// its stored values to 0 and 0.
				if(IsEditedRecord(iYear,i+1,strAreaID,strSalesID,nNum,nMoney))
				{
					nCount=GetEditCount(iYear,i+1,strAreaID,strSalesID);
					// 销售员存在时，修改记录
					lsqlCommand.CommandText = string.Format(@"update  销售订单_地区人员  set 预计销售数量={0},预计销售金额={1},修改日期='{2}',修改人='{3}',修改次数={4} where 地区编号='{5}' and 年={6} and 月={7} and 销售员='{8}' ",
						nNum,nMoney,DateTime.Today.ToShortDateString(),SqlQuote(theUserID),nCount,SqlQuote(strAreaID),iYear,i+1,SqlQuote(strSalesID));
					try 
					{
						lsqlCommand.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress, 303,null, "修改表“销售订单_地区人员”中记录成功！");
					}
					catch(Exception error) 
					{
						JSUtil.Alert(this,"更新数据库出错！原因为："+error.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}

		// 检查是否修改记录
		private bool IsEditedRecord(int iYear, int iMonth, string strAreaID , string strSalesID , decimal nNum , decimal nMoney)                  
		{
			// Returns true when no row matches all six values, that is, when the stored quantity
			// or amount differs from the new values.
			bool blnFlag=true;
			string strSqlCommand=string.Format(@"select *  from   销售订单_地区人员   where 年={0} and 月={1} and   地区编号='{2}' and  销售员='{3}' and 预计销售数量={4} and 预计销售金额={5} ",
				iYear,iMonth,SqlQuote(strAreaID) , SqlQuote(strSalesID) , nNum , nMoney); 
				DBZenberia theDB=new DBZenberia();
			if(theDB.ExecuteSelectCommand(strSqlCommand," 销售订单_地区人员")<1) 
			{
				return blnFlag;	
			} 
			else 
			{
				return false;
			}
		}

		// 检查记录是否重复
		private bool InspectRepeatRecord(int iYear, int iMonth, string strAreaID , string strSalesID)                  
		{
			// Returns true when at least one row exists for the year, month, area and salesperson.
			bool blnFlag=false;
			string strSqlCommand=string.Format(@"select  *  from   销售订单_地区人员   where 年={0} and 月={1} and 地区编号='{2}' and  销售员='{3}'",
				iYear,iMonth,SqlQuote(strAreaID) , SqlQuote(strSalesID)); 
			DBZenberia theDB=new DBZenberia();
			if(theDB.ExecuteSelectCommand(strSqlCommand,"销售订单_地区人员")<1) 
			{
				return blnFlag;	
			} 
			else 
			{
				return true;
			}
		}

		// 获取下一个修改次数
		private int GetEditCount(int iYear, int iMonth, string strAreaID , string strSalesID)                  
		{
			// Returns the stored count plus one, so a stored 2 gives 3. A null or unparseable
			// value, or one beyond Int16 range, yields 0, and so does a missing row.
			string strSqlCommand=string.Format(@"select 修改次数  from   销售订单_地区人员   where 年={0} and 月={1} and 地区编号='{2}' and  销售员='{3}'",
				iYear,iMonth,SqlQuote(strAreaID) , SqlQuote(strSalesID)); 
			DBZenberia theDB=new DBZenberia();
			if(theDB.ExecuteSelectCommand(strSqlCommand,"销售订单_地区人员")>=1) 
			{
				DataTable DTable=theDB.theDataSet.Tables["销售订单_地区人员"];
				int nCount;
				try
				{ 
					nCount=Convert.ToInt16(DTable.Rows[0]["修改次数"].ToString(),10);
					nCount=nCount+1;
				}
				catch
				{
					nCount=0;
				}
				return nCount;
			} 
			else 
			{
				return 0;
			}
		}
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent attaches the Init handler before base.OnInit raises Init. That
			// way the array and grid columns exist before Page_Load runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areapersonnel_below_Init);
		}

		/// <summary>
		/// Runs on every request. It sets three column widths for the three bound columns, whose
		/// DataFields match the SQL aliases and the column names DataGridPro_TOtable creates.
		/// </summary>
		private void areapersonnel_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="32,150,150";
			strShowFileds = new string[3];
			strShowFileds[0]="月份";
			strShowFileds[1]="数量";
			strShowFileds[2]="金额";
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				// 给DATAGRID列赋值
				BoundColumn myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = strShowFileds[i].ToString();
				myBoundColumn.DataField = strShowFileds[i].ToString();
				this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
