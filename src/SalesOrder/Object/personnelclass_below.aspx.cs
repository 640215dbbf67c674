/*
 * Code-behind for a page that shows and edits the forecast quantity and amount per month for one
 * year, salesperson and product code in table 销售订单_人员商品, laid out as a grid of month rows followed
 * by a subtotal row. The selection arrives as a semicolon-separated strLeft query value, and an
 * Event query value picks the action. Add and Edit render the grid as HTML inputs, while AddSave
 * and EditSave read the posted inputs back into theDTable, write them to the database and then use
 * script to reload the neighbouring frames. theDTable is the shared working table: the display
 * methods fill it, DataGridPro_TOtable rebuilds it from the form, and the save methods read its
 * first 12 rows. The Init handler must run before Page_Load, because it allocates strShowFileds
 * and adds the grid's bound columns that DataGridPro_Init and every bind rely on.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		Summary description for personnelclass_below.
	/// </summary>
	public class personnelclass_below : System.Web.UI.Page
	{
		/// <summary>
		/// Working table for the current request; the display methods keep its last row as the
		/// subtotal row, and ShowDataGrid and DataGridPro_Text both label that last row 小计.
		/// </summary>
		protected System.Data.DataTable theDTable = new DataTable();
		/// <summary>
		/// 数据连接
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// 添加)状态文本框
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAddState;
		/// <summary>
		/// 修改)状态文本框
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;
		/// <summary>
		/// 自定义控件DataGridPro
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//显示字段
		protected  string[] strShowFileds;
    
		/// <summary>
		/// Order matters here: the session check comes first, then first-load reset, then the
		/// strLeft selection, and event handling runs last so it acts on the grid already built.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				/*session已经丢失，跳转到非法提交页面，提示用户重新登陆*/
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				// A first request starts with an empty, zero-row grid and both state boxes blank.
				Session["Event"] = null;
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";				
			}

			// An empty strLeft value clears the grid; a non-empty one selects year, salesperson
			// and product code.
			if(Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					DataGridPro_Init();					
					txtEditState.Text="";
					txtAddState.Text="";				
				}				
				else
				{
					string strTemp=Request.QueryString["strLeft"];
					// "2003;S01;P02" splits into {"2003","S01","P02"}; the string must hold at
					// least three parts, because the display methods index elements 0 to 2.
					string[] strlRet=strTemp.Split(";".ToCharArray());
					// Kept in view state so that the later Edit and EditSave postbacks to this
					// page know the selection.
					this.ViewState.Add("strSelection",strlRet);
					
					DataGridPro_ShowALL(strlRet);
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}
			//事件处理
			EventDealWith();
		}

		#region 事件处理
		/// <summary>
		/// Dispatches on the Event query value; any other value, or none, leaves the page as
		/// Page_Load built it.
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						// Resets the form action to the bare page URL, so the next submit carries
						// no Event or strLeft query value and does not repeat this action.
						JSUtil.ExecuteBlock(this,"personnelclass_below.action=\"personnelclass_below.aspx\"");	
						txtEditState.Text="";
						txtAddState.Text="";	
						// The posted inputs must be copied into theDTable first, because
						// SaveAddRecord reads its values from there.
						DataGridPro_TOtable();
						if(SaveAddRecord()==false)
						{
							break;
						}
						// The add path takes its selection from the session entry txtValue rather
						// than from view state; the new array is replaced at once by the cast.
						string[] strTemp=new string[3];
						strTemp=(string[])Session["txtValue"];
						DataGridPro_ShowALL(strTemp);

						// After a save, the top frame is reloaded and the forms in the main and
						// left frames are submitted with Event=ShowAll so that they show the new
						// data.
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='personnelclass_top.aspx'");
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].personnelclass_main.action=\"personnelclass_main.aspx?Event=ShowAll\";");
						JSUtil.SubmitForm((System.Web.UI.Page)this, "parent.frames[\"frame_main\"].personnelclass_main");												
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].personnelclass_left.action=\"personnelclass_left.aspx?Event=ShowAll\";");
						JSUtil.SubmitForm((System.Web.UI.Page)this, "parent.frames[\"frame_left\"].personnelclass_left");												

						break;
					case "EditSave":
						JSUtil.ExecuteBlock(this,"personnelclass_below.action=\"personnelclass_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable();
						if(SaveEditRecord()==false)
						{
							break;
						}
						// Redisplays the read-only view for the same selection now that the
						// changes are stored.
						DataGridPro_ShowALL((string[])this.ViewState["strSelection"]);
						
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='personnelclass_top.aspx'");
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].personnelclass_left.action=\"personnelclass_left.aspx?Event=ShowAll\";");
						JSUtil.SubmitForm((System.Web.UI.Page)this, "parent.frames[\"frame_left\"].personnelclass_left");												
						break;
					case "Add":
						JSUtil.ExecuteBlock(this,"personnelclass_below.action=\"personnelclass_below.aspx\"");
						// txtAddState marks add mode. The grid gets 13 blank rows, 12 months plus
						// the subtotal row, which are then rendered as inputs.
						txtAddState.Text="Yes";
						txtEditState.Text="";
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;
					case "Edit":
						JSUtil.ExecuteBlock(this,"personnelclass_below.action=\"personnelclass_below.aspx\"");
						// Edit does nothing until a strLeft selection has been stored in view
						// state.
						if(this.ViewState["strSelection"]!=null)
						{
							string[] strTemp2=new string[3];
							strTemp2=(string[])this.ViewState["strSelection"];
							AutoGenMonth(strTemp2);
							DataGridPro_Text();
							txtEditState.Text="Yes";
							txtAddState.Text="";
						}
						break;
				}
			}
		}
		#endregion
		//==============================================显示方法群=========
		
		#region 主要显示方法群
		//显示全部记录;strTemp为鼠标所选年.销售员,商品类
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			// Lists only the months that have a stored row. The year goes through SqlNumber and
			// the text values through SqlQuote before being formatted into the SQL.
			string strSQL=String.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_人员商品  where 年={0} and  销售员='{1}' and 商品代码='{2}'",SqlNumber(strTemp[0]),SqlQuote(strTemp[1]),SqlQuote(strTemp[2]));
			DBZenberia mydb=new DBZenberia();
			int iRet=mydb.ExecuteSelectCommand(strSQL,"销售订单_人员商品");
			theDTable=mydb.theDataSet.Tables["销售订单_人员商品"];
			// CalculateSum appends the subtotal row before binding, so the last grid item is the
			// 小计 row.
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}

		//自动产生月份，读取该年.销售员,商品类的其余记录
		private void AutoGenMonth(string[] strTemp)
		{
			// Builds all 12 month rows even when months are missing from the database, so the edit
			// grid always has inputs for every month.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			int i;
			for(i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			string strSQL=String.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_人员商品  where 年={0} and  销售员='{1}' and 商品代码='{2}'",SqlNumber(strTemp[0]),SqlQuote(strTemp[1]),SqlQuote(strTemp[2]));
			DBZenberia mydb=new DBZenberia();
			// The result is stored under a different table name, and the next line reads it back
			// under that same name.
			int iRet=mydb.ExecuteSelectCommand(strSQL,"销售订单_产品分析");
			System.Data.DataTable mydt=mydb.theDataSet.Tables["销售订单_产品分析"];
			for (int j=0;j<12;j++)
			{
				// Month numbers 1 to 12 go in column 0; for example, row 0 gets 1 and row 11 gets
				// 12.
				theDTable.Rows[j][0]=j+1;
			}
			for (int n=0;n<12;n++)
			{
				for (int k=0;k<mydt.Rows.Count;k++)
				{
					// Matches by the text of the month, so a stored month 3 fills row 2; months
					// with no stored row keep empty quantity and amount cells.
					if(theDTable.Rows[n][0].ToString()==mydt.Rows[k][0].ToString())
					{
						theDTable.Rows[n][1]=mydt.Rows[k][1];						
						theDTable.Rows[n][2]=mydt.Rows[k][2];						
					}
				}
			}

			CalculateSum(strTemp);
			ShowDataGrid(theDTable);

		}
		//读取小计并加入
		private void CalculateSum(string[] strTemp)
		{
			
			// Appends one subtotal row holding the summed quantity and amount for the same
			// selection, using a parameterised query.
			SqlDataReader thesdr;
			SqlCommand thecmd=new SqlCommand();
			thecmd.Connection=this.sqlConnection1;
			// Closing first means that an already open shared connection does not make Open throw.
			sqlConnection1.Close();
			sqlConnection1.Open();
			thecmd.CommandText="select sum(预计销售数量),sum(预计销售金额)  from 销售订单_人员商品  where   年=@Year  and  销售员=@SalesID and  商品代码=@ProductClass";
			AddParameter(thecmd,"@Year",strTemp[0]);
			AddParameter(thecmd,"@SalesID",strTemp[1]);
			AddParameter(thecmd,"@ProductClass",strTemp[2]);
			thesdr=thecmd.ExecuteReader();
			if (thesdr.Read())
			{
                // Aggregate sums without GROUP BY return one row, so a subtotal row is added even
                // when nothing matches.
                this.theDTable.Rows.Add(this.theDTable.NewRow());
				// If the value cannot be parsed, the exception is swallowed and the cell stays
				// empty.
				try {this.theDTable.Rows[this.theDTable.Rows.Count-1][1]=decimal.Parse(GNUtil.GetValidFigure(thesdr[0].ToString()));} catch{}
				try {this.theDTable.Rows[this.theDTable.Rows.Count-1][2]=decimal.Parse(GNUtil.GetValidFigure(thesdr[1].ToString()));} catch{}
			}
			sqlConnection1.Close();
		}

		#endregion
		//================定义DataGridPro的方法=========

		#region DataGridPro的方法

		/// <summary>
		/// 初始化DataGridPro控件		/// </summary>
		private void DataGridPro_Init()
		{
			// The array must already hold three slots, which the Init handler allocates; these
			// entries overwrite the column names set there with qualified SQL expressions.
			strShowFileds[0] = "销售订单_人员商品.月  as   月份";
			strShowFileds[1] = "销售订单_人员商品.预计销售数量  as  数量";
			strShowFileds[2] = "销售订单_人员商品.预计销售金额  as  金额";
			
			// TOP 0 fetches only the schema, giving an empty table whose columns are aliased 月份,
			// 数量 and 金额 to match the bound columns' DataField names.
			string strSQL="select top 0 "+strShowFileds[0];			
			for (int i=1;i<= strShowFileds.GetUpperBound(0);i++)
			{	
				strSQL= strSQL +","+ strShowFileds[i] ;
			}
			strSQL= strSQL +"  from  销售订单_人员商品";

			DBZenberia mydb=new DBZenberia();
			int iRet=mydb.ExecuteSelectCommand(strSQL,"销售订单_人员商品");
			// The old table is emptied before it is replaced by the freshly loaded schema.
			theDTable.Clear();
			theDTable=mydb.theDataSet.Tables["销售订单_人员商品"];
			ShowDataGrid(theDTable);
		}

		//自动产生13行
		private void  DataGridPro_AddRows()
		{
			// Thirteen rows means 12 months plus the trailing subtotal row that the display code
			// expects last.
			for(int i=0;i<13;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}

		//显示不带文框的DATAGRID
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// Binds the table and then styles the items; it relies on grid items matching table
			// rows one to one.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();

			for(int i=0;i<DT.Rows.Count;i++)
			{
				// Unit.Parse("22") gives a 22-pixel row height.
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");				
				(DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN","center");
				(DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0]).BackColor=Color.Violet;
				// The last item is always relabelled 小计, so the last table row must be the
				// subtotal.
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";
			}
		}

		//给DataGridPro填值
		private void DataGridPro_Text()
		{
			// Binds first so that grid items exist, then replaces cell text with HTML input
			// markup.
			ShowDataGrid(theDTable);
			string varText="";
			int iLast=DataGridPro1.theDataGrid.Items.Count-1;
			for (int i=0;i<=iLast;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{	
			
					// Input names follow RowiColumnj; for example, April's quantity is
					// Row3Column1. DataGridPro_TOtable reads the posted form back by exactly these
					// names.
					varText="Row"+i.ToString()+"Column"+j.ToString();
					// The subtotal row gets read-only inputs, and return ends both loops, so it is
					// the last item handled.
					if(i==iLast)
					{
						//小计要用text表示
						DataGridPro1.theDataGrid.Items[iLast].Cells[0].Text="小计";
						(DataGridPro1.theDataGrid.Items[iLast].Cells[0]).Style.Add("TEXT-ALIGN","center");
						(DataGridPro1.theDataGrid.Items[iLast].Cells[0]).BackColor=Color.Violet;
						DataGridPro1.theDataGrid.Items[iLast].Cells[1].Text="<INPUT name=\"" + "Row"+iLast.ToString()+"Column1\""
							+" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \""
							+" readOnly=\"true\"  value=\"" + theDTable.Rows[iLast][1].ToString() + "\"  type=\"text\">";
						DataGridPro1.theDataGrid.Items[iLast].Cells[2].Text="<INPUT name=\"" + "Row"+iLast.ToString()+"Column2\""
							+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \""
							+" readOnly=\"true\"  value=\"" + theDTable.Rows[iLast][2].ToString() + "\"  type=\"text\">";								
						return;
					}
						
					if(j==0)
					{
						(DataGridPro1.theDataGrid.Items[i].Cells[0]).BackColor=Color.LightBlue;	
						(DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN","center");
						// Shows the stored month, or falls back to i+1 when it is empty, as in the
						// blank add grid where row 4 shows 5.
						if(theDTable.Rows[i][j].ToString()!="" && theDTable.Rows[i][j].ToString()!=null)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text=theDTable.Rows[i][j].ToString();
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text=System.Convert.ToString((i+1),10);
						}
					}
					else if(j==1)
					{
						// Quantity input, limited to 8 characters and wired to the page's
						// numOnchange, MyOnKeyDown and MyOnKeyUp script handlers.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + varText + "\""
							+" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\""
							+" value=\"" + theDTable.Rows[i][j].ToString() +  "\"  type=\"text\" title=\"输入数量\"  maxLength=\"8\"  onchange=\"return numOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">";
					}
					else
					{
						// Amount input, the same as quantity except that it uses moneyOnchange.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + varText + "\""
							+" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\""
							+" value=\"" + theDTable.Rows[i][j].ToString() +  "\"  type=\"text\" title=\"输入金额\"  maxLength=\"8\"  onchange=\"return moneyOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">";
					}
				}
			}	
		}
		
		//把DataGridPro1控件的值存到表DTable中
		private void DataGridPro_TOtable()
		{
			// Rebuilds the table with typed columns (int month, decimal quantity and amount),
			// discarding the display schema.
			theDTable.Clear();
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new DataColumn("月份",			typeof(int)));
			theDTable.Columns.Add(new DataColumn("数量",			typeof(decimal)));
			theDTable.Columns.Add(new DataColumn("金额",			typeof(decimal)));			
							
			//固定行应在该页面生成的时已生成相应表记录为空行；即数据集已建立
			for(int j=DataGridPro1.theDataGrid.Items.Count-1,i=0;i<j;i++)
			{
				// One row per grid item except the subtotal item, so a 13-item grid yields 12
				// rows.
				theDTable.Rows.Add(theDTable.NewRow());
			}

			//把输入的数据写进数据集中			
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Only non-empty posted values are stored. The month is set before conversion, so
				// text that fails ToDecimal leaves the quantity DBNull, which later counts as
				// empty.
				if(Request.Form["Row"+ i.ToString() + "Column1"]!="" && Request.Form["Row"+ i.ToString() + "Column1"]!=null)
				{				
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=System.Convert.ToDecimal(Request.Form["Row"+ i.ToString() + "Column1"].ToString());	
					}
					catch
					{
					}
				}
				if(Request.Form["Row"+ i.ToString() + "Column2"]!="" && Request.Form["Row"+ i.ToString() + "Column2"]!=null)
				{				
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][2]=System.Convert.ToDecimal(Request.Form["Row"+ i.ToString() + "Column2"].ToString());
					}
					catch
					{
					}
				}
			}
		}

		#endregion
		//===========增加操作==========

		//添加人员数据
		private bool SaveAddRecord()
		{
			// Inserts one row per month that has at least one value entered; returns false on a
			// missing selection or the first failed insert.
			decimal nNum=0;
			decimal nMoney=0;			
			int iYear=2002;
			string strSalesID="";
			string strProductClass="";
			string strUserName="admin";
			int iEditCount=0;

			//人员代码
			if(Session["txtValue"]!=null)
			{
				// The year part must parse as an int, or int.Parse throws here.
				iYear=int.Parse(((string[])Session["txtValue"])[0]);
				strSalesID=((string[])Session["txtValue"])[1];
				strProductClass=((string[])Session["txtValue"])[2];
			}
			else
			{
				return false;				
			}
			if(Session["uid"]!=null)
			{
				strUserName=Session["uid"].ToString();
			}
			
			//输入数据库
			SqlCommand thecmd=new SqlCommand();
			thecmd.Connection=this.sqlConnection1;
			sqlConnection1.Open();			

			// Expects theDTable to hold at least 12 rows, as DataGridPro_TOtable produces from the
			// 13-item add grid.
			for(int i=0;i<12;i++)
			{
				iEditCount=0;
				//清零
				nNum=0;
				nMoney=0;

				//按行取以便循环
				for (int j=1;j<3;j++)
				{
					// A DBNull cell counts as empty, and its value stays 0; iEditCount ends as the
					// number of empty cells in the row.
					if(theDTable.Rows[i][j]!=System.DBNull.Value)
					{					
						if(j==1)
						{
							nNum=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
						else
						{
							nMoney=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else
					{
						iEditCount++;
					}
				}
			
				//一行两栏仅一栏为空点操作，存
				if(iEditCount!=2)
				{
					// Skips only rows with both cells empty; for example, quantity 5 with an empty
					// amount is inserted as 5 and 0.
					thecmd.CommandText = "insert into 销售订单_人员商品(商品代码,销售员,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductClass,@SalesID,@Year,@Month,@Num,@Money,@CreateDate,@CreateUser,@EditDate,@EditUser)";
					thecmd.Parameters.Clear();
					AddParameter(thecmd,"@ProductClass",strProductClass);
					AddParameter(thecmd,"@SalesID",strSalesID);
					AddParameter(thecmd,"@Year",iYear);
					AddParameter(thecmd,"@Month",i+1);
					AddParameter(thecmd,"@Num",nNum);
					AddParameter(thecmd,"@Money",nMoney);
					AddParameter(thecmd,"@CreateDate",DateTime.Today.ToShortDateString());
					AddParameter(thecmd,"@CreateUser",strUserName);
					AddParameter(thecmd,"@EditDate",DateTime.Today.ToShortDateString());
					AddParameter(thecmd,"@EditUser",strUserName);
					try
					{
						thecmd.ExecuteNonQuery();
						// One log entry is written per inserted month.
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,300,null,"增加表“销售订单_人员商品”中记录成功！");
					}
					catch(Exception er)
					{
						// On the first failure the user is alerted and saving stops; months
						// already inserted stay stored, because the commands run outside any
						// transaction.
						JSUtil.Alert(this,"更新数据库出错！原因为："+er.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}	
			
			sqlConnection1.Close();
			return true;			
		}

		//编辑修改界面
		private bool SaveEditRecord()
		{
			// For each of the 12 months: inserts it if no row exists and a value was entered, or
			// updates an existing row whose stored values differ, raising its edit count.
			decimal nNum=0;
			decimal nMoney=0;			
			int iYear=2002;
			string strSalesID="";
			string strProductClass="";
			string strUserName="admin";
			int iEditCount=0;

			//人员代码
			if(this.ViewState["strSelection"]!=null)
			{
				// The edit path takes its selection from view state, set when strLeft was handled.
				iYear=int.Parse(((string[])this.ViewState["strSelection"])[0]);
				strSalesID = ((string[])this.ViewState["strSelection"])[1];
				strProductClass = ((string[])this.ViewState["strSelection"])[2];
			}
			else
			{
				return false;				
			}
			if(Session["uid"]!=null)
			{
				strUserName=Session["uid"].ToString();
			}
			
			//输入数据库
			SqlCommand thecmd=new SqlCommand();
			thecmd.Connection=this.sqlConnection1;
			sqlConnection1.Open();

			for(int i=0;i<12;i++)
			{
				iEditCount=0;
				//清零
				nNum=0;
				nMoney=0;

				//按行取以便循环
				for (int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value)
					{					
						if(j==1)
						{
							nNum=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
						else
						{
							nMoney=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else
					{
						iEditCount++;
					}
				}
				//调用子程序，查是否重复输入
				if(InspectRepeatRecord(iYear,i+1,strSalesID,strProductClass)==false) //新数据
				{
					// A new month with both cells empty is skipped rather than inserted as zeros.
					if(iEditCount!=2) //如果不是新数据，但该新数据为空，则不做处理
					{
						//一行两栏仅一栏为空点操作，存
						thecmd.CommandText = "insert into 销售订单_人员商品(商品代码,销售员,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductClass,@SalesID,@Year,@Month,@Num,@Money,@CreateDate,@CreateUser,@EditDate,@EditUser)";
						thecmd.Parameters.Clear();
						AddParameter(thecmd,"@ProductClass",strProductClass);
						AddParameter(thecmd,"@SalesID",strSalesID);
						AddParameter(thecmd,"@Year",iYear);
						AddParameter(thecmd,"@Month",i+1);
						AddParameter(thecmd,"@Num",nNum);
						AddParameter(thecmd,"@Money",nMoney);
						AddParameter(thecmd,"@CreateDate",DateTime.Today.ToShortDateString());
						AddParameter(thecmd,"@CreateUser",strUserName);
						AddParameter(thecmd,"@EditDate",DateTime.Today.ToShortDateString());
						AddParameter(thecmd,"@EditUser",strUserName);
						try
						{
							thecmd.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"增加表“销售订单_人员商品”中记录成功！");
						}
						catch(Exception er)
						{
							JSUtil.Alert(this,"更新数据库出错！原因为："+er.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}
				else //原数据库有这行数据
				{	
					// Existing rows are updated only when no row matches the exact values. Cleared
					// cells count as 0, so a stored 5 and 100 with both inputs cleared is updated
					// to 0 and 0.
					if(IsEditedRecord(iYear,i+1,strSalesID,strProductClass,nNum,nMoney)==true)
					{
						// iEditCount is reused here to hold the new edit count from GetEditCount.
						iEditCount=GetEditCount(iYear,i+1,strSalesID,strProductClass);
						thecmd.CommandText = "update  销售订单_人员商品  set 预计销售数量=@Num,预计销售金额=@Money,修改日期=@EditDate,修改人=@EditUser,修改次数=@EditCount where 销售员=@SalesID and 年=@Year and 月=@Month and 商品代码=@ProductClass ";
						thecmd.Parameters.Clear();
						AddParameter(thecmd,"@Num",nNum);
						AddParameter(thecmd,"@Money",nMoney);
						AddParameter(thecmd,"@EditDate",DateTime.Today.ToShortDateString());
						AddParameter(thecmd,"@EditUser",strUserName);
						AddParameter(thecmd,"@EditCount",iEditCount);
						AddParameter(thecmd,"@SalesID",strSalesID);
						AddParameter(thecmd,"@Year",iYear);
						AddParameter(thecmd,"@Month",i+1);
						AddParameter(thecmd,"@ProductClass",strProductClass);
						try
						{
							thecmd.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,300,null,"修改表“销售订单_人员商品”中记录成功！");
						}
						catch(Exception er)
						{
							JSUtil.Alert(this,"更新数据库出错！原因为："+er.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}				
			}
			sqlConnection1.Close();
			return true;	
		}
		//判断是否已编辑过
		private bool IsEditedRecord(int iYear,int iMonth,string strSalesID,string strProductClass,decimal nNum,decimal nMoney)
		{
			// Returns false when a row with the same key and exactly these quantity and amount
			// values exists, and true otherwise.
			bool isRecord=true;			
			string strSQL;
			// The decimal values are formatted straight into the SQL. An exact-match comparison can
			// therefore report a change when the stored value is the same but its text form
			// differs.
			strSQL=String.Format("select  *  from   销售订单_人员商品   where 年={0} and 月={1} and 销售员='{2}' and  商品代码='{3}' and 预计销售数量={4} and 预计销售金额={5}",iYear,iMonth,SqlQuote(strSalesID),SqlQuote(strProductClass),nNum,nMoney);
			DBZenberia mydb=new DBZenberia();
			
			// The parameter iYear is reused to hold ExecuteSelectCommand's result, which is
			// treated as a row count.
			iYear=mydb.ExecuteSelectCommand(strSQL,"销售订单_人员商品");
			if(iYear>=1)
			{
				//表明数据库有这样的记录，比如所选产品销售记录，以便更新修改
				return false;				
			}		
			return isRecord;
		}

		//判断记录是否重复
		private bool InspectRepeatRecord(int iYear,int iMonth,string strSalesID,string strProductClass)
		{
			// Returns true when any row exists for this year, month, salesperson and product code,
			// and false when none does.
			bool isRepeat=false;			
			string strSQL;
			strSQL=String.Format("select  *  from   销售订单_人员商品   where 年={0} and 月={1} and 销售员='{2}' and  商品代码='{3}'",iYear,iMonth,SqlQuote(strSalesID),SqlQuote(strProductClass));
			DBZenberia mydb=new DBZenberia();
			iYear=mydb.ExecuteSelectCommand(strSQL,"销售订单_人员商品");
			if(iYear<1)
			{
				//表明数据库中没有该记录，比如以1.1132.00032产品1月份销售情况,可以执行添加
				return isRepeat;
			}
			return true;		
		}

		//求得该记录修改次数
		private int GetEditCount(int iYear,int iMonth,string strSalesID,string strProductClass)
		{
			// Returns the stored edit count plus one. It returns 0 when no row exists or when the
			// stored value fails to convert.
			int iEditCount;
			string strSQL;
			strSQL=String.Format("select 修改次数  from   销售订单_人员商品   where 年={0} and 月={1} and 销售员='{2}' and  商品代码='{3}'",iYear,iMonth,SqlQuote(strSalesID),SqlQuote(strProductClass));
			DBZenberia mydb=new DBZenberia();
			if(mydb.ExecuteSelectCommand(strSQL,"销售订单_人员商品")<1)
			{
				return 0;
			}
			System.Data.DataTable mydt=mydb.theDataSet.Tables["销售订单_人员商品"];
			try
			{
				// A stored 3 becomes 4.
				iEditCount=System.Convert.ToInt16(mydt.Rows[0]["修改次数"].ToString(),10);
				iEditCount++;
			}
			catch
			{
				iEditCount=0;
			}
			return iEditCount;
		}

		//SQL字符串转义
		private static string SqlQuote(string strValue)
		{
			// Doubles single quotes so that the value can sit inside a quoted SQL literal, turning
			// a'b into a''b; null is returned unchanged.
			if(strValue==null)
			{
				return strValue;
			}
			return strValue.Replace("'","''");
		}

		//SQL数字转换
		private static string SqlNumber(string strValue)
		{
			// "2003" gives "2003", while text that does not parse gives the literal null, so a
			// comparison such as 年=null matches no rows.
			try
			{
				return int.Parse(strValue).ToString();
			}
			catch
			{
				return "null";
			}
		}

		//添加命令参数
		private static void AddParameter(SqlCommand thecmd,string strName,object oValue)
		{
			// A null value is sent as an empty string.
			if(oValue==null)
			{
				oValue="";
			}
			thecmd.Parameters.Add(new SqlParameter(strName,oValue));
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent subscribes the Load and Init handlers before base.OnInit raises
		/// Init, so personnelclass_below_Init runs during this call and before Page_Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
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
			this.Init += new System.EventHandler(this.personnelclass_below_Init);
		}
		#endregion

		private void personnelclass_below_Init(object sender, System.EventArgs e)
		{
   		   // Configures the custom grid before any binding: no row selection, full alignment and
   		   // widths of 32, 150 and 150 for the three columns.
   		   DataGridPro1.bAllowSelection=false;
            DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth = "32,150,150";
            // The array is allocated here with three slots, which DataGridPro_Init depends on
            // later.
            strShowFileds = new string[3];
            strShowFileds[0] = "月份";
            strShowFileds[1] = "数量";
            strShowFileds[2] = "金额";

			BoundColumn theBC;
			// One bound column per name, whose DataField must match the column aliases of the
			// bound table.
			for (int i=0;i<= strShowFileds.GetUpperBound(0);i++)
			{
				theBC=new BoundColumn();
				theBC.HeaderText=strShowFileds[i];
				theBC.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(theBC);						
			}
		}
	}
}
