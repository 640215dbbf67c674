/*
 * Shows and edits a region's twelve monthly sales forecasts (quantity and amount) for one year as
 * a thirteen-row grid, with the last row holding the subtotal. Page_Load reads the selected year
 * and region from the strLeft query value and keeps them in ViewState; EventDealWith then acts on
 * the Event query value to show, open for entry, or save the grid. The form shares one working
 * table, theDTable: it is filled from the database for display, rendered as HTML input boxes for
 * entry, and rebuilt from the posted form before saving. After a save, scripts reload or resubmit
 * the top, main and left frames so they show the new data.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;  //import JSUtil

namespace brametra.SalesOrder.Object 
{
	/// <summary>
	/// area_below 的摘要说明。
	/// </summary>
	public class area_below : System.Web.UI.Page
	{
		/// <summary>
		/// Working table shared by every grid method; each request rebuilds it, and the save
		/// methods read its first twelve rows as months 1 to 12.
		/// </summary>
		protected System.Data.DataTable theDTable=new System.Data.DataTable();				//数据表
		/// <summary>
		/// Shared connection used by CalculateSum and the save methods; each of them opens it and
		/// closes it again before returning.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Starts in area_below_Init as the three grid column names; DataGridPro_Init later
		/// overwrites each entry with a qualified, aliased select expression.
		/// </summary>
		protected string[] strShowFileds;

		/// <summary>
		/// Set to "Yes" while the grid is open for editing existing months and cleared in every
		/// other state; it is written here and never read in this class.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;	//编辑状态
		/// <summary>
		/// Set to "Yes" while the grid is open for entering new months and cleared after any save,
		/// reset or reload.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAddState;		//新增状态
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Runs after area_below_Init has built the grid columns. A request without a logged-in uid
		/// goes to the login page; otherwise the strLeft selection is handled first and the Event
		/// action second.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//初始化，编辑状态，新增状态为空
			if (!IsPostBack)
			{
				//grid之初始化
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";
			}

			//单击左边框的节点时，Request.QueryString["strLeft"]的取值，即节点名
			if (Request.QueryString["strLeft"]!=null)
			{
				// A blank strLeft resets the page to an empty read-only grid and forgets neither
				// state flag set, so later Add and Edit start from scratch.
				if (Request.QueryString["strLeft"].ToString().Trim()=="")//空
				{
					JSUtil.ExecuteBlock(this,"area_below.action=\"area_below.aspx\"");;

					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
				else
				{
					JSUtil.ExecuteBlock(this,"area_below.action=\"area_below.aspx\"");
					// strLeft holds year and region code separated by ';', for example "2003;A01"
					// becomes {"2003","A01"}. Both the display query and the Edit and EditSave
					// paths read index 0 as the year and index 1 as the region, so the value must
					// contain at least one ';'.
					string strTemp=Request.QueryString["strLeft"];
					char[] charSeparators={';'};
					string[] theStrs;
					theStrs=strTemp.Split(charSeparators);
					// Kept in ViewState so later postbacks on this page still know which year and
					// region they are working on.
					ViewState.Add("strSelection",theStrs);

					DataGridPro_ShowALL(theStrs);
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}
							
			// Runs on every request after the selection step, so an Event in the query string can
			// override the grid that the strLeft step just loaded.
			EventDealWith();
		}

		//页面事件处理
		private void EventDealWith()
		{
			// The Event value chooses the action: Add and Edit render input boxes, while AddSave
			// and EditSave read the posted boxes back and write them to the database.
			if (Request.QueryString["Event"]!=null)
			{
				//单击按钮Add，Edit,AddSave，EditSave的事件处理
				switch (Request.QueryString["Event"].ToString())
				{
					case "AddSave":  //Add----------------		
						JSUtil.ExecuteBlock(this,"area_below.action=\"area_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						// Must run before saving, because both save methods read the posted values
						// only through theDTable.
						DataGridPro_TOtable(); //Grid-表
						if (SaveAddRecord())
						{
							// New rows are saved for the year and region in Session["txtValue"],
							// not the ViewState selection, so the same pair is used to reload the
							// grid.
							string[] theStrs=new string[2];
							theStrs=(string[])Session["txtValue"];
							DataGridPro_ShowALL(theStrs);

							// After a successful add, the top frame is reloaded and the main and
							// left frames are resubmitted with Event=ShowAll so the new region
							// data appears there too.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='area_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].area_main.action=\"area_main.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].area_main");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].area_left.action=\"area_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].area_left");
						}
						break;
					case "EditSave"://Edit--------------
						JSUtil.ExecuteBlock(this,"area_below.action=\"area_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable(); //Grid-表
						if (SaveEditRecord())
						{
							// Edits always target the year and region kept in ViewState by the
							// last strLeft selection, and the grid is reloaded from the database
							// afterwards.
							DataGridPro_ShowALL((string[])ViewState["strSelection"]);

							// Reloads the top frame and resubmits the left frame; unlike AddSave,
							// the main frame is not refreshed here.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='area_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].area_left.action=\"area_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].area_left");
						}
						break;
					case "Add":	//Add------------------
						JSUtil.ExecuteBlock(this,"area_below.action=\"area_below.aspx\"");;

						// Add mode starts from an empty table: 12 month rows plus one subtotal
						// row, all rendered as input boxes.
						txtAddState.Text="Yes";
						txtEditState.Text="";
						
						DataGridPro_Init();	//grid之初始化
						DataGridPro_AddRows();  //grid之12行
						DataGridPro_Text();	//显示grid		
						break;
					case "Edit":		//Edit--------------
						JSUtil.ExecuteBlock(this,"area_below.action=\"area_below.aspx\"");

						// Edit does nothing until a year and region have been chosen through
						// strLeft.
						if (ViewState["strSelection"]!=null)
						{
							string[] theStrs=new string[2];
							theStrs=(string[])ViewState["strSelection"];
							// Builds all twelve months even where no record is stored yet, so the
							// user can also fill in missing months.
							AutoGenMonth(theStrs); //按单子自动生成12个月
							DataGridPro_Text(); //显示grid
							txtEditState.Text="Yes";
							txtAddState.Text="";
						}
						break;
				}
			}
		}

		/// <summary>
		/// Doubles single quotes so a value can be placed inside a quoted SQL literal, for example
		/// O'Brien becomes O''Brien; null becomes an empty string.
		/// </summary>
		private static string EscapeSql(string strValue)
		{
			return strValue==null?"":strValue.Replace("'","''");
		}

		/// <summary>
		/// Read-only view: only the months that have stored records are listed, in the order the
		/// query returns them, followed by the subtotal row that CalculateSum appends.
		/// </summary>
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			//查表内容
			string strSQL=String.Format("select 月  as   月份,"+
				"预计销售数量  as  数量 ,预计销售金额  as  金额 "+
				"from  销售订单_地区分析  "+
				"where 年='{0}' and  地区编号='{1}'",EscapeSql(strTemp[0]),EscapeSql(strTemp[1]));
			// DBZenberia runs the query and keeps its result under the given table name in
			// theDataSet, and that table then becomes the shared working table.
			DBZenberia theTable=new DBZenberia();
			theTable.ExecuteSelectCommand(strSQL,"销售订单_地区分析");
			theDTable=theTable.theDataSet.Tables["销售订单_地区分析"];

			// Must run after theDTable is replaced, because it appends the subtotal row to
			// whichever table is current.
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Edit view: always produces rows for months 1 to 12 in order, then a subtotal row, so
		/// that each row index i matches month i+1 when the form is read back.
		/// </summary>
		private void AutoGenMonth(string[] strTemp)//为每个地区12个月
		{
			//重新生成一个表
			DataGridPro_Init();
			// Twelve blank rows are added to the empty table that DataGridPro_Init returns from
			// its zero-row query.
			theDTable.Rows.Clear();
			for(int i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			
			//查表内容
			string strSQL=String.Format("select 月  as   月份,"+
				"预计销售数量  as  数量 ,预计销售金额  as  金额 "+
				"from  销售订单_地区分析  "+
				"where 年='{0}' and  地区编号='{1}'",EscapeSql(strTemp[0]),EscapeSql(strTemp[1]));
			
			DBZenberia theTable=new DBZenberia();
			theTable.ExecuteSelectCommand(strSQL,"销售订单_地区分析");
			System.Data.DataTable GetdTable=theTable.theDataSet.Tables["销售订单_地区分析"];

			// The month number is written to column 0 so stored rows can be matched against it.
			for(int j=0;j<12;j++)
			{
				theDTable.Rows[j][0]=j+1;
			}

			//存储
			for(int m=0;m<12;m++)
			{
				// Copies stored values into the row with the same month by comparing the text. For
				// example, if only months 3 and 7 are stored, rows 3 and 7 get values and the
				// other ten stay empty.
				for(int n=0;n<GetdTable.Rows.Count;n++)
				{
					if(theDTable.Rows[m][0].ToString()==GetdTable.Rows[n][0].ToString())
					{
						theDTable.Rows[m][1]=GetdTable.Rows[n][1];	//数量
						theDTable.Rows[m][2]=GetdTable.Rows[n][2];	//金额
					}
				}
			}

			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Appends one row holding the year and region totals of quantity and amount; ShowDataGrid
		/// later labels this last row as the subtotal.
		/// </summary>
		private void CalculateSum(string[] strTemp)//统计--小计
		{
			System.Data.SqlClient.SqlDataReader dataReader;

			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand();
			cmd.Connection=sqlConnection1;
			// Closing first ensures the connection is closed, so the following Open does not fail
			// if an earlier call left it open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText="select "+
				"sum(预计销售数量),sum(预计销售金额) "+
				" from 销售订单_地区分析 "+
				" where   年=@Year  and 地区编号=@AreaID ";
			cmd.Parameters.Add(new SqlParameter("@Year",strTemp[0]));
			cmd.Parameters.Add(new SqlParameter("@AreaID",strTemp[1]));
			dataReader=cmd.ExecuteReader();
			// An aggregate query without GROUP BY always returns exactly one row, so the subtotal
			// row is always added, even when the region has no records.
			if(dataReader.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());
				try            //数量
				{
					// With no records the sum is NULL; if parsing then fails, the exception is
					// swallowed and the cell stays empty.
					theDTable.Rows[theDTable.Rows.Count-1][1]=decimal.Parse(GNUtil.GetValidFigure(dataReader[0].ToString()));
				}
				catch{};
				//金额
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]=decimal.Parse(GNUtil.GetValidFigure(dataReader[1].ToString()));
				}
				catch{};
			}
			sqlConnection1.Close();
		}


		#region Grid----------
		/// <summary>
		/// Replaces theDTable with an empty table whose column names come from the aliases, and
		/// those names match the DataField of each bound column. The "select top 0" query returns
		/// the columns with no rows, and the method then binds the empty grid.
		/// </summary>
		private void DataGridPro_Init()
		{
			//Grid的栏目
			strShowFileds[0]="销售订单_地区分析.月  as   月份";
			strShowFileds[1]="销售订单_地区分析.预计销售数量  as  数量";
			strShowFileds[2]="销售订单_地区分析.预计销售金额  as  金额";
	
			//创建一个空表
			string strSQL="select top 0 "+strShowFileds[0];
			// Joins every select expression after the first with commas, giving three columns for
			// the three-entry array.
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strShowFileds[i];
			}
			strSQL=strSQL+"  from  销售订单_地区分析";

			DBZenberia theTable=new DBZenberia();
			theTable.ExecuteSelectCommand(strSQL,"销售订单_地区分析");
			// Only the old table's rows are cleared; the reference is then switched to the new
			// empty table.
			theDTable.Clear();
			theDTable=theTable.theDataSet.Tables["销售订单_地区分析"];

			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Used only by Add: 13 blank rows give 12 months plus the subtotal row, the same shape
		/// that AutoGenMonth produces.
		/// </summary>
		private void DataGridPro_AddRows()
		{
			//12个月+小计一行，共13行
			for (int i=0;i<13;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Binds the table and styles every row 22 pixels high with a centred first column. The
		/// last row is always labelled as the subtotal and coloured, so the table's last row must
		/// be the subtotal row; an empty table gets no styling.
		/// </summary>
		private void ShowDataGrid(System.Data.DataTable DT)
		{					
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();

			for (int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22"); //行高为22
				
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");//文字居中
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=Color.Violet;//小计行颜色
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";
			}
		}

		///<summary>
		///根据编辑状态初始化grid，txtEditState.Text=""以只读方式装入文本，txtEditState.Text="Yes"文本框
		///</summary>	
		private void DataGridPro_Text()
		{
			// Binds first, then replaces each cell's text with markup, so the grid must already
			// contain exactly as many items as theDTable has rows.
			ShowDataGrid(theDTable);

			//在生成的属性里取Text值，修改，再装入到Grid
			string strTemp;
			// Index of the last grid item, which is treated as the subtotal row.
			int RowMax=DataGridPro1.theDataGrid.Items.Count-1;
			for(int iCountRow=0;iCountRow<=RowMax;iCountRow++)
			{
				for(int iCountColumn=0;iCountColumn<DataGridPro1.theDataGrid.Columns.Count;iCountColumn++)
				{
					// Each input is named RowrColumnc, for example Row4Column2 for the amount of
					// month 5; DataGridPro_TOtable reads the posted form by these same names.
					strTemp="Row"+iCountRow.ToString()+"Column"+iCountColumn.ToString();
					// The subtotal row gets read-only inputs, so its values are shown but are not
					// meant to be edited.
					if(iCountRow==RowMax)//小计行
					{
						DataGridPro1.theDataGrid.Items[RowMax].Cells[0].Text="小计";
						DataGridPro1.theDataGrid.Items[RowMax].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[RowMax].Cells[0].BackColor=Color.Violet;
						
						DataGridPro1.theDataGrid.Items[RowMax].Cells[1].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">","Row"+RowMax.ToString()+"Column1",theDTable.Rows[RowMax][1].ToString());
						DataGridPro1.theDataGrid.Items[RowMax].Cells[2].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">","Row"+RowMax.ToString()+"Column2",theDTable.Rows[RowMax][2].ToString());
					}
					else
					{
						// The month column is plain text and is never posted back;
						// DataGridPro_TOtable works out each month from the row index instead.
						if(iCountColumn==0)//月份，不可编辑
						{
							DataGridPro1.theDataGrid.Items[iCountRow].Cells[0].BackColor=Color.LightBlue;
							DataGridPro1.theDataGrid.Items[iCountRow].Cells[0].Style.Add("TEXT-ALIGN","center");

							// Blank Add-mode rows have no month value, so the row index plus one
							// is shown instead, giving 1 to 12.
							if(theDTable.Rows[iCountRow][iCountColumn].ToString()!=""&&theDTable.Rows[iCountRow][iCountColumn].ToString()!=null)
							{
								DataGridPro1.theDataGrid.Items[iCountRow].Cells[iCountColumn].Text=theDTable.Rows[iCountRow][iCountColumn].ToString();
							}
							else
							{
								DataGridPro1.theDataGrid.Items[iCountRow].Cells[iCountColumn].Text=Convert.ToString(iCountRow+1,10);
							}
						}
						else if(iCountColumn==1)
						{
							// Quantity input, limited to 8 characters and checked on the client by
							// numOnchange; the amount input below uses moneyOnchange instead.
							DataGridPro1.theDataGrid.Items[iCountRow].Cells[iCountColumn].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"输入数量\" maxLength=\"8\" onchange=\"return numOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">",strTemp,theDTable.Rows[iCountRow][iCountColumn].ToString() );
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iCountRow].Cells[iCountColumn].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"输入金额\" maxLength=\"8\" onchange=\"return moneyOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">",strTemp,theDTable.Rows[iCountRow][iCountColumn].ToString() );
						}
					}
				}
			}			
		}


		///<summary>
		///取得网页上Grid中的数据，生成数据表
		///</summary>	
		private void DataGridPro_TOtable()
		{
			// Rebuilds theDTable from the posted form, replacing its columns with typed ones: an
			// int month and decimal quantity and amount.
			theDTable.Clear();
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new System.Data.DataColumn("月份",typeof(int)));
			theDTable.Columns.Add(new System.Data.DataColumn("数量",typeof(decimal)));
			theDTable.Columns.Add(new System.Data.DataColumn("金额",typeof(decimal)));

			//分配空间
			int RowMax;
			// Allocates one row fewer than the number of grid items, which leaves out the subtotal
			// row; with 13 items, 12 rows are created for months 1 to 12.
			RowMax=DataGridPro1.theDataGrid.Items.Count-1;
			for (int iCount=1;iCount<=RowMax;iCount++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}

			for (int i=0;i<theDTable.Rows.Count;i++)
			{
				// A box left empty keeps its cell as DBNull. Text that does not parse is
				// swallowed, but by then the month has already been set.
				if(Request.Form["Row"+i.ToString()+"Column1"]!=""&&Request.Form["Row"+i.ToString()+"Column1"]!=null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1;  //月份
						theDTable.Rows[i][1]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column1"].ToString()); //数量
					}
					catch{};
				}

				//金额
				if(Request.Form["Row"+i.ToString()+"Column2"]!=""&&Request.Form["Row"+i.ToString()+"Column2"]!=null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1; //月份
						theDTable.Rows[i][2]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column2"].ToString());//金额
					}
					catch{};
				}
			}
		}
		#endregion--------

		
		#region 保存数据----------------------------------

		///<summary>
		///保存数据到表：新增记录
		///</summary>	
		private bool SaveAddRecord()
		{
			// Inserts one record for each of the first twelve table rows that has at least a
			// quantity or an amount. It returns false if no year and region are in session, or on
			// the first insert that fails; rows inserted before the failure are kept.
			decimal GetNum=0;
			decimal GetMoney=0;
			float iyear=2002;
			string strAreaID="";
			string strNewUser="admin";
			int iEditCount=0;
			//表头
			if (Session["txtValue"]!=null)
			{
				// Session["txtValue"] must hold the year as an integer string at index 0 and the
				// region code at index 1; a non-numeric year throws here.
				iyear=int.Parse(((string[])Session["txtValue"])[0]);
				strAreaID=((string[])Session["txtValue"])[1];	
			}
			else
			{
				return false;
			}
			if (Session["uid"]!=null)
			{
				strNewUser=Session["uid"].ToString();
			}
			//保存记录
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();

			// Requires theDTable to have at least 12 rows, which DataGridPro_TOtable provides from
			// a 13-row grid.
			for (int i=0;i<12;i++)
			{
				iEditCount=0;
				GetNum=GetMoney=0;
				// Counts the empty cells among quantity and amount. An empty cell is saved as 0
				// when the other cell has a value: quantity 5 with an empty amount inserts 5 and
				// 0.
				for (int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value)
					{
						if (j==1)
						{
							GetNum=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
						else
						{
							GetMoney=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else
					{
						iEditCount++;
					}
				}
				// A count of 2 means both cells are empty, and the month is skipped.
				if (iEditCount!=2)
				{
					myCommand.CommandText="insert into 销售订单_地区分析"+
						"(地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) "+
						"values (@AreaID,@Year,@Month,@Num,@Money,@CreateDate,@Creator,@EditDate,@Editor)";///更新表
					// One command object is reused for every month, so its parameters must be
					// cleared before each new set is added.
					myCommand.Parameters.Clear();
					myCommand.Parameters.Add(new SqlParameter("@AreaID",strAreaID));
					myCommand.Parameters.Add(new SqlParameter("@Year",iyear));
					myCommand.Parameters.Add(new SqlParameter("@Month",i+1));
					myCommand.Parameters.Add(new SqlParameter("@Num",GetNum));
					myCommand.Parameters.Add(new SqlParameter("@Money",GetMoney));
					myCommand.Parameters.Add(new SqlParameter("@CreateDate",DateTime.Today.ToShortDateString()));
					myCommand.Parameters.Add(new SqlParameter("@Creator",strNewUser));
					myCommand.Parameters.Add(new SqlParameter("@EditDate",DateTime.Today.ToShortDateString()));
					myCommand.Parameters.Add(new SqlParameter("@Editor",strNewUser));
					try
					{
						// Each successful insert writes a log entry with the user and client
						// address.
						myCommand.ExecuteNonQuery();
						//日志记录
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,271,null,"增加表“销售订单_地区分析”中记录成功！");
					}
					catch (Exception E)
					{				
						JSUtil.Alert(this,"更新数据库出错！原因为："+E.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();

			return true;
		}

		///<summary>
		///保存数据到表：编辑资记录
		///</summary>	
		private bool SaveEditRecord()
		{
			// For each of the twelve months it inserts a record if none exists and at least one
			// value was entered. It updates an existing record only when the posted values differ
			// from the stored ones. Both values are then written, with an empty cell saved as 0.
			decimal GetNum=0;
			decimal GetMoney=0;
			int iyear=2002;
			string strAreaID="";
			string strNewUser="admin";
			int iEditCount=0;

			//表头
			if (ViewState["strSelection"]!=null)
			{
				// Year and region come from the ViewState selection set by strLeft, so they must
				// match the rows that Edit loaded.
				iyear=int.Parse(((string[])ViewState["strSelection"])[0]);
				strAreaID=((string[])ViewState["strSelection"])[1];	
			}
			else
			{
				return false;
			}
			if (Session["uid"]!=null)
			{
				strNewUser=Session["uid"].ToString();
			}

			//保存记录
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			for (int i=0;i<12;i++)
			{
				// Counts the empty cells for this month only; the outer iEditCount holds the edit
				// count that the update writes instead.
				int iEditCOunt=0;
				GetNum=GetMoney=0;
				for (int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value)
					{
						if (j==1)
						{
							GetNum=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
						else
						{
							GetMoney=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else
					{
						iEditCOunt++;
					}
				}
				// Each month costs extra queries: an existence check, then for existing rows a
				// value comparison and an edit-count read before the update.
				if (!InspectRepeatRecord(iyear,i+1,strAreaID))
				{
					if (iEditCOunt!=2)
					{
						myCommand.CommandText="insert into 销售订单_地区分析"+
							"(地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) "+
							"values (@AreaID,@Year,@Month,@Num,@Money,@CreateDate,@Creator,@EditDate,@Editor)";///更新表
						myCommand.Parameters.Clear();
						myCommand.Parameters.Add(new SqlParameter("@AreaID",strAreaID));
						myCommand.Parameters.Add(new SqlParameter("@Year",iyear));
						myCommand.Parameters.Add(new SqlParameter("@Month",i+1));
						myCommand.Parameters.Add(new SqlParameter("@Num",GetNum));
						myCommand.Parameters.Add(new SqlParameter("@Money",GetMoney));
						myCommand.Parameters.Add(new SqlParameter("@CreateDate",DateTime.Today.ToShortDateString()));
						myCommand.Parameters.Add(new SqlParameter("@Creator",strNewUser));
						myCommand.Parameters.Add(new SqlParameter("@EditDate",DateTime.Today.ToShortDateString()));
						myCommand.Parameters.Add(new SqlParameter("@Editor",strNewUser));
						try
						{
							myCommand.ExecuteNonQuery();
							//日志记录
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"增加表“销售订单_地区分析”中记录成功！");
						}
						catch (Exception E)
						{				
							JSUtil.Alert(this,"更新数据库出错！原因为："+E.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}
				else
				{
					// An existing month whose stored values match the posted ones is left
					// untouched, so its modifier and edit count stay the same.
					if (IsEditedRecord(iyear,i+1,strAreaID,GetNum,GetMoney))
					{
						// The new edit count is the stored count plus one, for example 2 becomes
						// 3.
						iEditCount=GetEditCount(iyear,i+1,strAreaID);

						myCommand.CommandText="update  销售订单_地区分析  "+
							"set 预计销售数量=@Num,预计销售金额=@Money,修改日期=@EditDate,修改人=@Editor,修改次数=@EditCount"+
							" where 地区编号=@AreaID and 年=@Year and 月=@Month ";
						myCommand.Parameters.Clear();
						myCommand.Parameters.Add(new SqlParameter("@Num",GetNum));
						myCommand.Parameters.Add(new SqlParameter("@Money",GetMoney));
						myCommand.Parameters.Add(new SqlParameter("@EditDate",DateTime.Today.ToShortDateString()));
						myCommand.Parameters.Add(new SqlParameter("@Editor",strNewUser));
						myCommand.Parameters.Add(new SqlParameter("@EditCount",iEditCount));
						myCommand.Parameters.Add(new SqlParameter("@AreaID",strAreaID));
						myCommand.Parameters.Add(new SqlParameter("@Year",iyear));
						myCommand.Parameters.Add(new SqlParameter("@Month",i+1));

						try
						{
							myCommand.ExecuteNonQuery();
							//日志记录
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,271,null,"修改表“销售订单_地区分析”中记录成功！");
						}
						catch(Exception E)
						{
							JSUtil.Alert(this,"更新数据库出错！原因为："+E.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}

		///<summary>
		///查询是否有重复记录
		///</summary>	
		private bool InspectRepeatRecord(int iYear,int iMonth,string strAreaID)
		{
			// Returns true when at least one record exists for this year, month and region.
			bool bRepeat=false;
			string strSelect=String.Format("select *  "+
				"from   销售订单_地区分析   "+
				"where 年={0} and 月={1} and   地区编号='{2}'",iYear,iMonth,EscapeSql(strAreaID));
			DBZenberia theTable=new DBZenberia();
			if (theTable.ExecuteSelectCommand(strSelect," 销售订单_地区分析")<1)
			{
				return bRepeat;
			}
			else
			{
				return true;
			}
		}

		///<summary>
		///重复的记录是否有编辑
		///</summary>	
		private bool IsEditedRecord(int iYear,int iMonth,string strAreaID,decimal nNum,decimal nMoney)
		{
			// Returns true when no record has these exact values, meaning the posted values differ
			// from those stored. For example, stored 10 and 500 with posted 10 and 500 finds a
			// match and returns false.
			bool bEdited=true;
			string strSelect=String.Format("select *  "+
				"from   销售订单_地区分析   "+
				"where 年={0} and 月={1} and   地区编号='{2}' and 预计销售数量={3} and 预计销售金额={4} "
				,iYear,iMonth,EscapeSql(strAreaID),nNum,nMoney);
			DBZenberia theTable=new DBZenberia();
			if (theTable.ExecuteSelectCommand(strSelect," 销售订单_地区分析")<1)
			{
				return bEdited;
			}
			else
			{
				return false;
			}
		}

		///<summary>
		///取得修改记录数
		///</summary>	
		private int GetEditCount(int iYear,int iMonth,string strAreaID)
		{
			// Returns the stored edit count plus one, or 0 when no record exists.
			int iEditCount;

			string strSelect=String.Format("select 修改次数  "+
				"from   销售订单_地区分析   "+
				"where 年={0} and 月={1} and   地区编号='{2}'",iYear,iMonth,EscapeSql(strAreaID));
			DBZenberia theTable=new DBZenberia();
			if (theTable.ExecuteSelectCommand(strSelect,"销售订单_地区分析")>=1)				
			{
				System.Data.DataTable theDTable=theTable.theDataSet.Tables["销售订单_地区分析"];
				try 
				{
					// A NULL or unreadable count is treated as 0, so the first edit of such a
					// record saves 1.
					iEditCount=Convert.ToInt16(theDTable.Rows[0]["修改次数"].ToString(),10);
				}
				catch
				{
					iEditCount=0;
				}
				iEditCount++;
				return iEditCount;
			}
			else
			{
				return 0;
			}

		}
		#endregion //----

		

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks the Init handler before base.OnInit raises Init, so
		/// area_below_Init runs and builds the grid columns before Page_Load.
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
			this.Init +=new EventHandler(area_below_Init);
		}
		#endregion

		/// <summary>
		/// Sets up the grid with no row selection, full width and three column widths. It then adds
		/// one bound column for each of the month, quantity and amount fields, whose DataFields
		/// must match the aliases in the queries.
		/// </summary>
		private void area_below_Init(object sender, EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;//不允许选择
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.szColumnsWidth="32,150,150";

			// Creates the array that DataGridPro_Init later fills with select expressions, so this
			// handler must run before any grid method.
			strShowFileds=new string[3]{"月份","数量","金额"};
			for (int i=0;i<=	strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn column=new BoundColumn();
				column.HeaderText=strShowFileds[i];
				column.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(column);		//把栏目添到gird中
			}
		}
		
	}
		
}
