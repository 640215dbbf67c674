/*
 * Drives the lower frame of a frameset where monthly sales forecasts (quantity and amount) are
 * shown and entered for one year, salesperson and material number. The selection arrives as a
 * semicolon-separated strLeft query value and is kept in ViewState. An Event query value then
 * switches the grid into add or edit mode, or saves. Display methods fill the shared theDTable,
 * append a subtotal row via CalculateSum and bind it in ShowDataGrid. In add or edit mode
 * DataGridPro_Text turns cells into HTML inputs named RowiColumnj, which DataGridPro_TOtable reads
 * back from the posted form before SaveAddRecord or SaveEditRecord write one row per month, after
 * which script reloads the sibling frames.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Object
{
	public class personnelproduct_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Created with three column names in personnelproduct_below_Init; DataGridPro_Init later
		/// overwrites the same slots with aliased SQL select expressions, so it can only run after
		/// Init has allocated the array.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working table shared by the display and save methods; several of them replace it
		/// outright with a table from DBZenberia rather than filling it, so its columns depend on
		/// which method ran last.
		/// </summary>
		protected DataTable theDTable = new DataTable();

		/// <summary>
		/// Set to "Yes" while the grid is in add mode and cleared by every other path; txtEditState
		/// plays the same role for edit mode.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAddState;
		protected System.Web.UI.WebControls.TextBox txtEditState;
		
		

		/// <summary>
		/// One connection per page instance, shared by CalculateSum and both save methods, each of
		/// which opens and closes it.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	

		/// <summary>
		/// Runs after personnelproduct_below_Init has built the grid columns. A request may carry
		/// both strLeft and Event; the selection is handled first, so EventDealWith already finds
		/// it in ViewState.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			
			// With no session uid the user is sent to the login page and processing stops.
			if(this.Session["uid"] == null || this.Session["uid"].ToString() == "") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx") ;
				Response.End() ;
				return;
			}
			 if(!IsPostBack)
			 {
				 // First visit: clear any event left in the session and show an empty grid in
				 // neither mode.
				 Session["Event"]=null;
				 DataGridPro_Init();
             
				 txtAddState.Text="";
				 txtEditState.Text="";

			 }
			if(Request.QueryString["strLeft"] != null)
			{
				// An empty strLeft resets the display to an empty grid.
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					JSUtil.ExecuteBlock(this,"personnelproduct_below.action=\"personnelproduct_below.aspx\"") ;
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
				else
				{
					JSUtil.ExecuteBlock(this,"personnelproduct_below.action=\"personnelproduct_below.aspx\"") ;
                    string strLeft=Request.QueryString["strLeft"];
				
					// strLeft holds year;salesperson;material number, e.g. "2003;S01;M100" splits
					// into the three parts that every query reads as strTemp[0], [1] and [2].
					string[] strTemp= strLeft.Split(';');
					this.ViewState.Add ("strSelection",strTemp);
					DataGridPro_ShowALL(strTemp);
					txtEditState.Text="";
					txtAddState.Text="";
					
				}
			}
			EventDealWith();
		}

		/// <summary>
		/// Acts on the Event query value; an absent or unknown value leaves the grid as Page_Load
		/// drew it.
		/// </summary>
		private void EventDealWith()
		{
			
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
					{
						// The script passed here resets the form's action to the bare page URL, so
						// the next postback does not resend this Event or strLeft.
						JSUtil.ExecuteBlock(this,"personnelproduct_below.action=\"personnelproduct_below.aspx\"") ;
						txtEditState.Text="";
						txtAddState.Text="";
						// Posted inputs must be copied into theDTable first, since both save
						// methods read only the table.
						DataGridPro_TOtable();
						if(SaveAddRecord())
						{
							string[] strTemp=new string[3];
							// The add flow takes its selection from Session["txtValue"], not from
							// ViewState, and redraws with it.
							strTemp=(string[])Session["txtValue"];
							DataGridPro_ShowALL(strTemp);
							// On success the top frame is reloaded and the main and left frames
							// are resubmitted with Event=ShowAll so they show the new rows.
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='personnelproduct_top.aspx'") ;
							
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].personnelproduct_main.action=\"personnelproduct_main.aspx?Event=ShowAll\";") ;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnelproduct_main") ;
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].personnelproduct_left.action=\"personnelproduct_left.aspx?Event=ShowAll\";") ;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].personnelproduct_left") ;
						}
						break;
					}
					case "EditSave":
					{
						JSUtil.ExecuteBlock(this,"personnelproduct_below.action=\"personnelproduct_below.aspx\"") ;
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable();
						if(SaveEditRecord())
						{
							// Redraws with the same ViewState selection SaveEditRecord used; only
							// the top and left frames are refreshed here.
							DataGridPro_ShowALL(((string[])ViewState["strSelection"]));
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='personnelproduct_top.aspx'") ;
				
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].personnelproduct_left.action=\"personnelproduct_left.aspx?Event=ShowAll\";") ;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].personnelproduct_left") ;
						}
						break;
					}
					case "Add":
					{
						JSUtil.ExecuteBlock(this,"personnelproduct_below.action=\"personnelproduct_below.aspx\"") ;
						txtAddState.Text="Yes";
						txtEditState.Text="";
						// Add mode: a schema-only table plus 13 blank rows (12 months and the
						// subtotal row), rendered as inputs.
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;

					}
					case "Edit":
					{
						JSUtil.ExecuteBlock(this,"personnelproduct_below.action=\"personnelproduct_below.aspx\"") ;
						
						// Edit needs an earlier selection; without one nothing is redrawn and
						// neither mode flag changes.
						if(ViewState["strSelection"]!=null)
						{
							string[] strTemp=new string[3];
							strTemp=(string[])ViewState["strSelection"];
							// AutoGenMonth builds all twelve months, so every month gets an input
							// even where no record exists yet.
							AutoGenMonth(strTemp);
							DataGridPro_Text();
							txtEditState.Text="Yes";
							txtAddState.Text="";
						}
						break;
					}
				}
				
			}

		}

		/// <summary>
		/// 将值中的单引号转义,用于拼接SQL语句
		/// </summary>
		/// <param name="value">要转义的值</param>
		/// <returns>转义后的字符串</returns>
		private static string SqlEscape(object value)
		{
			// Doubles each single quote so the value fits inside a quoted SQL literal, e.g. O'Neil
			// becomes O''Neil; null stays null, which string.Format renders as empty text.
			if(value==null)
				return null;
			return value.ToString().Replace("'","''");
		}

		/// <summary>
		/// 列出符合条件的记录
		/// </summary>
		/// <param name="strTemp">年份;销售员;物料编号</param>
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			// Returns only months that have records, aliased to the grid's column names;
			// CalculateSum then appends the totals row that ShowDataGrid labels as the subtotal.
			string strSql=string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_人员产品  where 年='{0}' and  销售员='{1}' and 物料编号='{2}'",SqlEscape(strTemp[0]),SqlEscape(strTemp[1]),SqlEscape(strTemp[2]));
			DBZenberia db =new DBZenberia();
			db.ExecuteSelectCommand(strSql,"销售订单_人员产品");
			theDTable= db.theDataSet.Tables["销售订单_人员产品"];
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// 自动生成月份[只在编辑状态下增加调用]
		/// </summary>
		/// <param name="strTemp">年份;销售员;物料编号</param>
		private void AutoGenMonth(string[] strTemp)
		{
			// DataGridPro_Init gives theDTable the database column types with no rows; twelve
			// blank rows follow for months 1 to 12.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			for(int i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			string strSql=string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_人员产品  where 年='{0}' and  销售员='{1}' and 物料编号='{2}'",SqlEscape(strTemp[0]),SqlEscape(strTemp[1]),SqlEscape(strTemp[2]));
			DBZenberia db = new DBZenberia() ;
			// The result is stored under a different table name in the data set; only its rows are
			// merged into theDTable.
			db.ExecuteSelectCommand(strSql, "销售订单_产品分析");
		
			DataTable theDataTable = db.theDataSet.Tables["销售订单_产品分析"];

			for(int i=0;i<12;i++)
			{
				theDTable.Rows[i][0]=i+1;
			}
			for(int i=0;i<12;i++)
			{
				for(int j=0;j<theDataTable.Rows.Count;j++)
				{
					// Months are matched as text, so a stored month 3 fills row index 2; months
					// with no record keep null quantity and amount.
					if(theDTable.Rows[i][0].ToString()==theDataTable.Rows[j][0].ToString())
					{
						theDTable.Rows[i][1]=theDataTable.Rows[j][1];
						theDTable.Rows[i][2]=theDataTable.Rows[j][2];
					}

				}
			}
			// Appends the 13th row, the subtotal, which DataGridPro_Text treats as the read-only
			// last row.
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);

		}
		/// <summary>
		/// 计算指定销售员的商品总数量,金额
		/// </summary>
		/// <param name="strTemp">年份;销售员;物料编号</param>
		private void CalculateSum(string[] strTemp)
		{
			SqlDataReader dr; 
			SqlCommand mycommand = new SqlCommand();
			mycommand.Connection = sqlConnection1;
			// Closing first keeps Open from throwing if the shared connection was left open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			mycommand.CommandText = string.Format("select sum(预计销售数量),sum(预计销售金额)  from 销售订单_人员产品  where   年='{0}'  and  销售员='{1}' and  物料编号='{2}'",SqlEscape(strTemp[0]),SqlEscape(strTemp[1]),SqlEscape(strTemp[2]));
			 dr = mycommand.ExecuteReader();

			// An aggregate query without grouping returns one row even when nothing matches, so
			// the totals row is added in that case too; any parse failure below leaves that
			// subtotal cell empty.
			if(dr.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][1]= decimal.Parse(GNUtil.GetValidFigure(dr[0].ToString()));
				}
				catch
				{}
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]= decimal.Parse(GNUtil.GetValidFigure(dr[1].ToString()));
				}
				catch
				{}

			}
			sqlConnection1.Close();

		}
		/// <summary>
		/// 初始化数据列表
		/// </summary>
		private void DataGridPro_Init()
		{
			// Replaces the names set in personnelproduct_below_Init with qualified, aliased
			// expressions; the bound columns keep the plain names they were given.
			strShowFileds[0]="销售订单_人员产品.月  as   月份";
			strShowFileds[1]="销售订单_人员产品.预计销售数量  as  数量";
			strShowFileds[2]="销售订单_人员产品.预计销售金额  as  金额";
			// top 0 returns no rows, only the schema, so the grid shows headers over typed, empty
			// columns.
			string strSql="select top 0 "+ strShowFileds[0];
			
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++) 
				strSql=strSql+ ","+strShowFileds[i];
			
			strSql=strSql+ "  from  销售订单_人员产品";

			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"销售订单_人员产品");
			theDTable.Clear();
			theDTable= db.theDataSet.Tables["销售订单_人员产品"];
			ShowDataGrid(theDTable);

		}
		/// <summary>
		/// 增加输入行
		/// </summary>
		private void DataGridPro_AddRows()
		{
			// Indexes 0 to 11 are the months and index 12 is the subtotal row that ShowDataGrid
			// labels.
			for(int i=0;i<13;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);

		}
		/// <summary>
		/// 显示数据表中的记录
		/// </summary>
		/// <param name="DT">要显示的数据表</param>
		private void ShowDataGrid(DataTable DT)
		{	
			// Grid items are indexed by row number, so the loop relies on one item per table row.
			DataGridPro1.DataSource= DT;

			DataGridPro1.DataBind();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
				// Marks the last row as the subtotal on every pass; with no rows the loop does not
				// run and nothing is marked.
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=Color.Violet;
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text = "小计";	
			}
		}
		/// <summary>
		/// 将数据表中的记录改变输入类型
		/// </summary>
		private void DataGridPro_Text()
		{
			// Rebinding first resets all cell text before the inputs are written.
			ShowDataGrid(theDTable);

			string strName="";  
			// nLast is the subtotal row; in a 13-row table it is 12, so rows 0 to 11 become
			// editable.
			int nLast=DataGridPro1.theDataGrid.Items.Count-1;
			for(int i = 0 ; i <= nLast ; i++)
			{
				for(int j = 0 ; j < DataGridPro1.theDataGrid.Columns.Count ; j++) 
				{
					// Names such as Row4Column2 (May's amount) are the keys DataGridPro_TOtable
					// reads from Request.Form.
					strName = "Row" + i.ToString() + "Column" + j.ToString() ;

					//小计行只读显示
					if(i == nLast)
					{
						DataGridPro1.theDataGrid.Items[nLast].Cells[0].Text = "小计";	
						DataGridPro1.theDataGrid.Items[nLast].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[nLast].Cells[0].BackColor=Color.Violet;
						DataGridPro1.theDataGrid.Items[nLast].Cells[1].Text = "<INPUT name=\"" + "Row" + nLast.ToString() + "Column1" + "\" " + "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \"" + " readOnly=\"true\"  value=\"" + theDTable.Rows[nLast][1].ToString() + "\"" + "  type=\"text\">" ;
						DataGridPro1.theDataGrid.Items[nLast].Cells[2].Text = "<INPUT name=\"" + "Row" + nLast.ToString() + "Column2" + "\" " + "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \"" + " readOnly=\"true\"  value=\"" + theDTable.Rows[nLast][2].ToString() + "\"" + "  type=\"text\">" ;
						// Returning here ends both loops, so the subtotal row is the last one
						// handled.
						return;
					}
					else if(j==0)
					{

							DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
							// A blank month cell, as in add mode, shows its position instead: row
							// 0 shows 1.
							if(theDTable.Rows[i][0].ToString() != "" && theDTable.Rows[i][0].ToString() != null)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text = theDTable.Rows[i][0].ToString();
							}
							else
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text = Convert.ToString(i+1,10);
					
					}
					else if(j==1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"" + strName + "\" " + "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\"" + " value=\"" + theDTable.Rows[i][j] + "\"" + " " + " type=\"text\" maxLength=\"8\"  title=\"输入数量\"  onchange=\"return numOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">";
					}
					else 
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"" + strName + "\" " + "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\"" + " value=\"" + theDTable.Rows[i][j] + "\"" + " " + " type=\"text\" maxLength=\"8\"  title=\"输入金额\"  onchange=\"return moneyOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">";

					}
				}

			}

		}
		/// <summary>
		/// 构造数据表的子程序
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// theDTable starts empty on each request, so it is rebuilt with typed columns before
			// the form values are read.
			theDTable.Clear();
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new DataColumn("月份", Type.GetType("System.Int32")));	
			theDTable.Columns.Add(new DataColumn("数量", Type.GetType("System.Decimal")));
			theDTable.Columns.Add(new DataColumn("金额", Type.GetType("System.Decimal")));
			// Leaves out the subtotal item, so a 13-item grid yields 12 month rows; both save
			// methods index rows 0 to 11 and need at least that many.
			int count=DataGridPro1.theDataGrid.Items.Count-1;

			for(int i=0;i<count;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(Request.Form["Row" + i.ToString() + "Column1"] != "" && Request.Form["Row" + i.ToString() + "Column1"] != null)
				{
					try
					{
						// The month is set before converting, so an entry that fails to convert,
						// e.g. "12a", still sets the month while that value stays null; a row with
						// both inputs empty stays entirely null.
						theDTable.Rows[i][0]=i+1; 
						theDTable.Rows[i][1]= Convert.ToDecimal(Request.Form["Row" + i.ToString() + "Column1"].ToString());
					}
					catch
					{}
				}
				if(Request.Form["Row" + i.ToString() + "Column2"] != "" && Request.Form["Row" + i.ToString() + "Column2"] != null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1; 
						theDTable.Rows[i][2]= Convert.ToDecimal(Request.Form["Row" + i.ToString() + "Column2"].ToString());
					}
					catch
					{}
				}
			}
		}
		/// <summary>
		/// 增加销售员产品的月度预计记录
		/// </summary>
		/// <returns>是否成功录入</returns>
		private bool SaveAddRecord()
		{
			// Year, salesperson and material come from Session["txtValue"]; without it nothing is
			// saved and false is returned, and a non-numeric year makes int.Parse throw.
			decimal nTemp=0;	
			decimal nTemp1=0;
			int iYear=2002;
			string strSalesID="";
			string strProductID="";
			string strUser="admin";
			int iCount=0;
			if(Session["txtValue"]!=null)
			{
				iYear=int.Parse(((string[])Session["txtValue"])[0]);
				strSalesID=((string[])Session["txtValue"])[1];
				strProductID=((string[])Session["txtValue"])[2];
				
			}
			else
				return false;
			if(Session["uid"]!=null)
			{
				strUser=Session["uid"].ToString();
			}
			//按月循环
			SqlCommand mycommand = new SqlCommand();
			mycommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
				// iCount counts the null cells among this month's quantity and amount.
				iCount=0;
				nTemp=0;
				nTemp1=0;
				//按每行数据循环
				for(int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value )
					{
						if(j==1)
							nTemp=Convert.ToDecimal(theDTable.Rows[i][j].ToString());	
						else
							nTemp1=Convert.ToDecimal(theDTable.Rows[i][j].ToString());	

					}
					else
						iCount++;
				}

				// A month is inserted when at least one value was entered and the missing one is
				// stored as 0: quantity 50 with no amount inserts 50 and 0, while both empty
				// inserts nothing.
				if(iCount!=2)
				{
					// Creation and modification dates are today's date in the server's short date
					// format.
					mycommand.CommandText = string.Format("insert into 销售订单_人员产品(物料编号,销售员,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')",SqlEscape(strProductID),SqlEscape(strSalesID),iYear,i+1,nTemp,nTemp1,DateTime.Today.ToShortDateString() ,SqlEscape(strUser),DateTime.Today.ToShortDateString() ,SqlEscape(strUser));
					try
					{
						mycommand.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 310, null, "增加表“销售订单_人员产品”中记录成功！") ;
					}
					catch(Exception e)
					{
						// The first failure shows the error and returns false; months already
						// inserted in this loop stay inserted, as no transaction wraps them.
						JSUtil.Alert(this, "更新数据库出错！原因为："+e.Message.ToString());
						sqlConnection1.Close();
						return false;	
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}
		/// <summary>
		/// 修改销售员产品的月度预计记录
		/// </summary>
		/// <returns>是否成功录入</returns>
		private bool SaveEditRecord()
		{
			decimal nTemp=0;
			decimal nTemp1=0;
			int iYear=2002;
			string strSalesID="";
			string strProductID="";
			string strUser="admin";
			int iCount=0;

			// Uses the selection Page_Load saved in ViewState; without it nothing is saved and
			// false is returned.
			if(ViewState["strSelection"]!=null)
			{
				iYear=int.Parse(((string[])ViewState["strSelection"])[0]);
				strSalesID=((string[])ViewState["strSelection"])[1];
				strProductID=((string[])ViewState["strSelection"])[2];
				
			}
			else
				return false;
			if(Session["uid"]!=null)
			{
				strUser=Session["uid"].ToString();
			}
			
			//按月循环
			SqlCommand mycommand = new SqlCommand();
			mycommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
				iCount=0;
				nTemp=0;
				nTemp1=0;
				//按每行数据循环
				for(int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value )
					{
						if(j==1)
							nTemp=Convert.ToDecimal(theDTable.Rows[i][j].ToString());	
						else
							nTemp1=Convert.ToDecimal(theDTable.Rows[i][j].ToString());	

					}
					else
						iCount++;
				}
				//在新增状态下，增加此修改功能，只是为了对修改前数据不是默认值
				//的记录，生成一新的记录
				if(!InspectRepeatRecord(iYear,i+1,strSalesID,strProductID))
				{
					if(iCount!=2)
					{
						mycommand.CommandText = string.Format("insert into 销售订单_人员产品(物料编号,销售员,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')",SqlEscape(strProductID),SqlEscape(strSalesID),iYear,i+1,nTemp,nTemp1,DateTime.Today.ToShortDateString() ,SqlEscape(strUser),DateTime.Today.ToShortDateString() ,SqlEscape(strUser));
						try
						{
							mycommand.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 268, null, "增加表“销售订单_人员产品”中记录成功！") ;
						}
						catch(Exception e)
						{
							JSUtil.Alert(this, "更新数据库出错！原因为："+e.Message.ToString());
							sqlConnection1.Close();
							return false;	
						}
					}
				}
				else
				{
					// An existing month is updated only when its stored values differ from the
					// entered ones. An emptied cell counts as 0, so clearing both inputs of a
					// month stored as 50 and 200 updates it to 0 and 0.
					if(IsEditedRecord(iYear,i+1,strSalesID,strProductID,nTemp,nTemp1))
					
					{
						// iCount is reused to carry the next edit count into the update.
						iCount=GetEditCount(iYear,i+1,strSalesID,strProductID);
						mycommand.CommandText = string.Format("update  销售订单_人员产品  set 预计销售数量={0},预计销售金额={1},修改日期='{2}',修改人='{3}',修改次数={4} where 销售员='{5}' and 年={6} and 月={7} and 物料编号='{8}' ",nTemp,nTemp1,DateTime.Today.ToShortDateString(),SqlEscape(strUser),iCount,SqlEscape(strSalesID),iYear,i+1,SqlEscape(strProductID));
						try
						{
							mycommand.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 310, null, "修改表“销售订单_人员产品”中记录成功！") ;
						}
						catch(Exception e)
						{
							JSUtil.Alert(this, "更新数据库出错！原因为："+e.Message.ToString());
							sqlConnection1.Close();
							return false;	
						}
					}


				}
			}
			sqlConnection1.Close();
			return true;
		}
		/// <summary>
		/// 检索记录是否和数据库中的记录一致
		/// </summary>
		/// <param name="iYear">年</param>
		/// <param name="iMonth">月</param>
		/// <param name="strSalesID">销售员</param>
		/// <param name="strProductID">物料编号</param>
		/// <param name="nNum">数量</param>
		/// <param name="nMoney">金额</param>
		/// <returns>与数据库中的记录不一致时返回true</returns>
		private bool IsEditedRecord(int iYear,int iMonth,string strSalesID,string strProductID,decimal nNum,decimal nMoney)
		{
			const bool IsEdited=true;
			const bool NoEdited= false;

			// Looks for a row holding exactly these values; a result below 1 means none matches,
			// so the entered values count as edited and true is returned.
			string strSql=string.Format("select  *  from   销售订单_人员产品   where 年={0} and 月={1} and 销售员='{2}' and  物料编号='{3}' and 预计销售数量={4} and 预计销售金额={5}",iYear, iMonth,SqlEscape(strSalesID), SqlEscape(strProductID),nNum,nMoney);
			DBZenberia  db =new DBZenberia();
			if( db.ExecuteSelectCommand(strSql, "销售订单_人员产品") <1)	  
			{
				return IsEdited;
			}
			return NoEdited;

		}

		/// <summary>
		/// Returns true (the value of NoRecord) when a row matches year, month, salesperson and
		/// material, and false (Record) when none does; SaveEditRecord reads true as an existing
		/// record.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,int iMonth,string strSalesID,string strProductID)
		{
			const bool Record=false;
			const bool NoRecord=true;
			string strSql=string.Format("select  *  from   销售订单_人员产品   where 年={0} and 月={1} and 销售员='{2}' and  物料编号='{3}'",iYear, iMonth,SqlEscape(strSalesID), SqlEscape(strProductID));
			DBZenberia  db =new DBZenberia();
			if( db.ExecuteSelectCommand(strSql, "销售订单_人员产品") <1)	  
			{
				return Record;
			}
			return NoRecord;

		}
		
		
		/// <summary>
		/// 取出修改次数,每修改一次，修改此数加1
		/// </summary>
		/// <param name="iYear">年</param>
		/// <param name="iMonth">月</param>
		/// <param name="strSalesID">销售员</param>
		/// <param name="strProductID">物料编号</param>
		/// <returns>新的修改次数</returns>
		private int GetEditCount(int iYear,int iMonth,string strSalesID,string strProductID)
		{
			// Returns the first matching row's edit count plus one, e.g. 3 becomes 4. A NULL,
			// non-integer or out-of-Int16-range count makes the conversion throw and yields 0, as
			// does having no matching row.
			string strSql=string.Format("select 修改次数  from   销售订单_人员产品   where 年={0} and 月={1} and 销售员='{2}' and  物料编号='{3}'",iYear, iMonth,SqlEscape(strSalesID), SqlEscape(strProductID));
			DBZenberia  db =new DBZenberia();
			
			int nTemp;

			if( db.ExecuteSelectCommand(strSql, "销售订单_人员产品")>=1)	  
			{
				DataTable dt=db.theDataSet.Tables["销售订单_人员产品"];
				try
				{
					nTemp=Convert.ToInt16(dt.Rows[0]["修改次数"].ToString() ,10);
					nTemp++;
				}
				catch
				{
					nTemp=0;
				}
				return nTemp;
			}
			return 0;
		}

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches the Init handler before base.OnInit raises Init, so
			// personnelproduct_below_Init runs within this call, ahead of Page_Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.personnelproduct_below_Init);

		}
		#endregion

		private void personnelproduct_below_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, before Page_Load binds any data; the three widths match the
			// three columns added below.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;	
			DataGridPro1.szColumnsWidth="32,150,150";

			// The array must exist before DataGridPro_Init writes its three slots; these names
			// become each column's header and bound field and match the aliases used in the SQL.
			strShowFileds=new string[3];
			strShowFileds[0]="月份";
			strShowFileds[1]="数量";
			strShowFileds[2]="金额";                                      
			BoundColumn bc;

			for(int i=0;i<=(strShowFileds.GetUpperBound(0));i++)
			{
				bc=new BoundColumn();
				bc.HeaderText = strShowFileds[i];
				bc.DataField = strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		

		
	}
}
