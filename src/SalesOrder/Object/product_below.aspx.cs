/*
 * Shows and edits twelve monthly quantity and amount figures for one year and product pair, as a
 * grid of text inputs followed by a sums row, inside a frameset whose other frames drive it
 * through the strLeft and Event query values. Page_Load checks the login, then resets the grid or
 * loads it from strLeft ("year;product", kept in ViewState), and finally lets EventDealWith run
 * the requested action. Add and Edit render the grid as inputs named RowiColumnj through
 * DataGridPro_Text. AddSave and EditSave read those inputs back into theDTable with
 * DataGridPro_TOtable, then insert or update one row per month. After a successful save, script
 * reloads or resubmits the sibling frames.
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
using brametra;

namespace brametra.SalesOrder.Object
{
	public class product_below : System.Web.UI.Page
	{
		/// <summary>
		/// Working table shared by the methods within one request and rebuilt on each request,
		/// either from a query or from the posted inputs; its three columns are read by position as
		/// month, quantity and amount.
		/// </summary>
		protected System.Data.DataTable theDTable=new System.Data.DataTable();
		/// <summary>
		/// Set to "Yes" only in Edit mode and cleared by every other action; this class never reads
		/// it back.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;
		/// <summary>
		/// Opened and closed by CalculateSum and by the two save methods; CalculateSum closes it
		/// before opening it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Set to "Yes" only in Add mode and cleared by every other action; this class never reads
		/// it back.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAddState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Allocated with three entries in product_below_Init; DataGridPro_Init overwrites the same
		/// entries with column expressions, so it must not run before Init.
		/// </summary>
		protected string[] strShowFileds;

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// Order matters: the first-load reset runs before strLeft is applied, and EventDealWith
		/// runs last, so an Event in the same request acts on the selection just stored.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用于呈现页的用户代码
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// A request without a non-empty uid in session goes to the login page before any
				// grid or database work.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				Session["Event"]=null;
				// A first GET shows an empty grid with only the column headers.
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";
			}
			if(Request.QueryString["strLeft"]!=null)
			{
				// An empty strLeft, as sent after a delete in the left frame, clears the grid.
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
				else
				{
					string	strTemp;
					strTemp=Request.QueryString["strLeft"];
					
					// Index 0 is the year and index 1 the product, e.g. "Y;P" gives ["Y","P"]; the
					// array goes to ViewState so Edit and EditSave on later postbacks can reuse
					// it.
					string[] strSelection=strTemp.Split(';');
					this.ViewState.Add("strSelection",strSelection);
					DataGridPro_ShowALL(strSelection);
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}

			EventDealWith();		
		}

		#region 事件委托处理函数
		/// <summary>
		/// Dispatches on the Event query value; a missing or unknown value does nothing.
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				string	strEvent;
				strEvent=Request.QueryString["Event"].ToString();
				
				switch(strEvent)
				{
					case "AddSave":
						// Points this page's form at the URL without a query string, so a later
						// submit does not carry the Event again.
						JSUtil.ExecuteBlock(this,"product_below.action=\"product_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						// Must run before SaveAddRecord, which reads the first twelve rows of
						// theDTable built from the posted inputs.
						DataGridPro_TOtable();
						if(SaveAddRecord())
						{
							string[] strSelection=new string[2];
							// Redisplays using the same session pair that SaveAddRecord wrote
							// under; the new string[2] is replaced at once.
							strSelection=(string[])Session["txtValue"];
												
							DataGridPro_ShowALL(strSelection);
							// Reloads the top frame and resubmits the main and left frames with
							// Event=ShowAll so they refresh after the insert.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='product_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].product_main.action=\"product_main.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].product_main");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].product_left.action=\"product_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].product_left");
						}
						break;
					case "EditSave":
						JSUtil.ExecuteBlock(this,"product_below.action=\"product_below.aspx\"");
						txtEditState.Text="";
						txtAddState.Text="";
						DataGridPro_TOtable();
						if(SaveEditRecord())
						{
										
							// Edits are saved and redisplayed under the pair kept in ViewState
							// from the last non-empty strLeft.
							DataGridPro_ShowALL((string[])ViewState["strSelection"]);
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='product_top.aspx'");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].product_left.action=\"product_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].product_left");
						}
						break;
					case "Add":					
						JSUtil.ExecuteBlock(this,"product_below.action=\"product_below.aspx\"");
						// Add mode: an empty layout plus 13 blank rows, twelve months and the sums
						// row, rendered as inputs; each row shows month i+1 because its first cell
						// is blank.
						txtAddState.Text="Yes";
						txtEditState.Text="";
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;
					case "Edit":						
						JSUtil.ExecuteBlock(this,"product_below.action=\"product_below.aspx\"");
						// Edit needs a stored selection; without one nothing is rendered and the
						// state boxes keep their values.
						if(ViewState["strSelection"]!=null)
						{ 
							string[] strSelection=new string[2];
							strSelection=(string[])ViewState["strSelection"];
							AutoGenMonth(strSelection);
							DataGridPro_Text();
							txtEditState.Text="Yes";
							txtAddState.Text="";
						}						
						break;
				}
			} 
		}
		#endregion
		#region 数据库层处理函数
		//转义SQL字符串中的单引号
		private static string SqlQuote(string strValue)
		{
			// Doubles each single quote so the value stays inside the quoted literals these
			// queries build; null passes through.
			return strValue==null ? null : strValue.Replace("'","''");
		}
		//显示选中行的数据信息
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			// Shows only the months stored for the pair, not all twelve, before CalculateSum
			// appends the sums row; strTemp must hold the year and then the product.
			string	strSql= string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_产品分析  where 年='{0}' and  物料编号='{1}'",SqlQuote(strTemp[0]),SqlQuote(strTemp[1]));
			
			DBZenberia Zenberia=new DBZenberia();
			Zenberia.ExecuteSelectCommand(strSql,"销售订单_产品分析");
			theDTable=Zenberia.theDataSet.Tables["销售订单_产品分析"];
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}
		//自动产生1-12月
		private void AutoGenMonth(string[] strTemp)
		{
			// Init supplies the column layout with no rows; twelve blank rows are then numbered 1
			// to 12.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			
			int i;
			for(i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			
			string	strSql= string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_产品分析  where 年='{0}' and  物料编号='{1}'",SqlQuote(strTemp[0]),SqlQuote(strTemp[1]));
			DBZenberia Zenberia=new DBZenberia();
			Zenberia.ExecuteSelectCommand(strSql,"销售订单_产品分析");
			DataTable theTempDT=Zenberia.theDataSet.Tables["销售订单_产品分析"];
			for(int j=0;j<12;j++)
			{
					theDTable.Rows[j][0]=j+1;
			}
			for(int j=0;j<12;j++)
			{
				for(int l=0;l<theTempDT.Rows.Count;l++)
				{
					// Months are matched by their text form; e.g. a stored month 3 with 10 and 200
					// fills row index 2, and months with no stored row stay blank.
					if(theDTable.Rows[j][0].ToString()==theTempDT.Rows[l][0].ToString())
					{
						theDTable.Rows[j][1]=theTempDT.Rows[l][1];
						theDTable.Rows[j][2]=theTempDT.Rows[l][2];
					}
				}

			}
			// The sums row comes after the twelve month rows, giving 13 grid items, which
			// DataGridPro_TOtable later turns back into 12 data rows.
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}
		//计算求和
		private void CalculateSum(string[] strTemp)
		{
			SqlDataReader SDReader;
			SqlCommand Cmd= new SqlCommand();
			Cmd.Connection=sqlConnection1;
			// Closed first because Open on an already open SqlConnection throws.
			sqlConnection1.Close();
			sqlConnection1.Open();
			// SUM without GROUP BY always returns one row, so a sums row is always appended; with
			// no matching rows both sums are NULL.
			Cmd.CommandText="select sum(预计销售数量),sum(预计销售金额)  from 销售订单_产品分析  where   年=@Year  and 物料编号=@ProductID ";
			Cmd.Parameters.Add(new SqlParameter("@Year",strTemp[0]));
			Cmd.Parameters.Add(new SqlParameter("@ProductID",strTemp[1]));
			SDReader=Cmd.ExecuteReader();
			if(SDReader.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());
				// If a sum cannot be parsed, the empty catch leaves that cell blank.
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][1]=Decimal.Parse(GNUtil.GetValidFigure(SDReader[0].ToString()));
				}
				catch
				{
				}
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]=Decimal.Parse(GNUtil.GetValidFigure(SDReader[1].ToString()));
				}
				catch
				{
				}
			}
			
			sqlConnection1.Close();
		}
		#endregion
		#region DataGridPro初始化函数
		//DataGridPro1初始化
		private void DataGridPro_Init()
		{
			
			// Builds "select top 0" over the three columns, which returns the column layout
			// without rows, so ShowDataGrid shows only the headers.
			strShowFileds[0]="销售订单_产品分析.月  as   月份";
			strShowFileds[1]="销售订单_产品分析.预计销售数量  as  数量";
			strShowFileds[2]="销售订单_产品分析.预计销售金额  as  金额";
			string	strSql="select top 0 "+strShowFileds[0];
			// GetUpperBound(0) is 2 here, so entries 1 and 2 are appended after commas.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql+=","+strShowFileds[i];
			}
			strSql+="  from  销售订单_产品分析";
			DBZenberia Zenberia=new DBZenberia();
			Zenberia.ExecuteSelectCommand(strSql,"销售订单_产品分析");
			theDTable.Clear();
			theDTable=Zenberia.theDataSet.Tables["销售订单_产品分析"];
			ShowDataGrid(theDTable);			
		}
		//DataGridPro1增加行
		private void DataGridPro_AddRows()
		{
            
			// Thirteen rows: one per month plus the trailing row that ShowDataGrid labels as the
			// sums row.
			for(int i=0;i<13;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// Binds DT and styles one grid item per table row: 22-unit height, centred first cell, and
		/// the last item's first cell in violet with the sums label; with no rows nothing is
		/// styled.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//指定数据源
			DataGridPro1.DataSource=DT;
			//绑定数据源
			DataGridPro1.DataBind();
			//设置表格行的高度
			for(int i=0;i<DT.Rows.Count;i++)
			{				
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=Color.Violet;
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";

			}
		}
		//DataGridPro1赋值数据
		private void DataGridPro_Text()
		{
			// Rebinds, then replaces cell text with HTML inputs named RowiColumnj, the names
			// DataGridPro_TOtable reads on save; e.g. row 4's amount input is Row4Column2.
			ShowDataGrid(theDTable);
			string strIdTemp="";
			for(int i=0;i<=DataGridPro1.theDataGrid.Items.Count-1;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strIdTemp="Row"+i.ToString()+"Column"+j.ToString();
					// The last item is the sums row: it gets read-only inputs, and the return ends
					// the whole method, so this row must be handled last.
					if(i==DataGridPro1.theDataGrid.Items.Count-1)
					{
						DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[0].Text="小计";					
						DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[0].BackColor=Color.Violet;
						DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[1].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">","Row"+(DataGridPro1.theDataGrid.Items.Count-1).ToString()+"Column1",theDTable.Rows[DataGridPro1.theDataGrid.Items.Count-1][1].ToString());
						DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[2].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">","Row"+(DataGridPro1.theDataGrid.Items.Count-1).ToString()+"Column2",theDTable.Rows[DataGridPro1.theDataGrid.Items.Count-1][2].ToString());
						return;
					}
					else
					{
						if(j==0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;							
							DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
							// A blank month cell shows i+1, which is how Add's empty rows get
							// months 1 to 12.
							if((theDTable.Rows[i][j].ToString()!="")&&(theDTable.Rows[i][j].ToString()!=null))
							{
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text=theDTable.Rows[i][j].ToString();
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text=Convert.ToString(i+1,10);
							}							
						}
						else if (j==1)
						{
							// Quantity input, at most 8 characters, with the client handlers
							// numOnchange, MyOnKeyDown and MyOnKeyUp.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"输入数量\" maxLength=\"8\"  onchange=\"return numOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">",strIdTemp,theDTable.Rows[i][j].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"输入金额\" maxLength=\"8\"  onchange=\"return moneyOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">",strIdTemp,theDTable.Rows[i][j].ToString());
						}
					}
				}	
			}
		}
		//DataGridPro1将控件数据列入临时表中theDTable
		private void DataGridPro_TOtable()
		{
			
			// Rebuilds the table with typed columns and one row per grid item except the last, so
			// the read-only sums inputs are never saved; 13 items give 12 rows.
			theDTable.Clear();
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new DataColumn("月份",typeof(int)));
			theDTable.Columns.Add(new DataColumn("数量",typeof(decimal)));
			theDTable.Columns.Add(new DataColumn("金额",typeof(decimal)));
			int maxdTableRows=DataGridPro1.theDataGrid.Items.Count-1;
			for(int i=0;i<maxdTableRows;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// A value counts only if it was posted and is non-empty, and it also sets the
				// month to i+1; e.g. Row4Column1 "12.5" makes row 4 month 5 with quantity 12.5,
				// while text Convert.ToDecimal rejects leaves the cell DBNull.
				if((Request.Form["Row"+i.ToString()+"Column1"]!="")&&(Request.Form["Row"+i.ToString()+"Column1"]!=null))
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column1"].ToString());
					}
					catch
					{
					}
				}
				if((Request.Form["Row"+i.ToString()+"Column2"]!="")&&(Request.Form["Row"+i.ToString()+"Column2"]!=null))
				{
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
		#endregion
		#region 编辑相关函数
		//增加销售订单_产品分析记录
		private bool SaveAddRecord()
		{
			
			// Year and product come from Session["txtValue"]; without it the method returns false
			// before opening the connection, and int.Parse throws if the year is not a whole
			// number.
			decimal nA=0,nB=0,nYear=2002;
			string strProductID="";
			string strConnectionUID="admin";
			int iEditCount=0;
			if(Session["txtValue"]!=null)
			{
				nYear=int.Parse(((string[])Session["txtValue"])[0]);
				strProductID=((string[])Session["txtValue"])[1];
			}
			else
			{
				return false;
			}
			if(Session["uid"]!=null)
			{
				strConnectionUID=Session["uid"].ToString();
			}
			SqlCommand Cmd= new SqlCommand();
			Cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			// Only the first twelve rows are read, so theDTable must hold at least twelve.
			for(int i=0;i<12;i++)
			{
				iEditCount=0;
				nA=0;nB=0;
				for(int j=1;j<3;j++)
				{
					// iEditCount counts blank columns for the month, and 2 means both are blank so
					// the month is skipped; e.g. quantity 5 with amount blank gives 1 and inserts
					// 5 and 0.
					if(theDTable.Rows[i][j]!=DBNull.Value)
					{
						if(j==1)
							nA=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						else
							nB=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
					}
					else
					{
						iEditCount+=1;
					}
				}
				if(iEditCount!=2)
				{
					Cmd.CommandText="insert into 销售订单_产品分析(物料编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductID,@Year,@Month,@Num,@Money,@CreateDate,@Creator,@EditDate,@Editor)";
					Cmd.Parameters.Clear();
					Cmd.Parameters.Add(new SqlParameter("@ProductID",strProductID));
					Cmd.Parameters.Add(new SqlParameter("@Year",nYear));
					Cmd.Parameters.Add(new SqlParameter("@Month",i+1));
					Cmd.Parameters.Add(new SqlParameter("@Num",nA));
					Cmd.Parameters.Add(new SqlParameter("@Money",nB));
					Cmd.Parameters.Add(new SqlParameter("@CreateDate",DateTime.Today.ToShortDateString()));
					Cmd.Parameters.Add(new SqlParameter("@Creator",strConnectionUID));
					Cmd.Parameters.Add(new SqlParameter("@EditDate",DateTime.Today.ToShortDateString()));
					Cmd.Parameters.Add(new SqlParameter("@Editor",strConnectionUID));
					// The first failed insert alerts, closes and returns false; months inserted
					// before it are not rolled back.
					try
					{
						Cmd.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"增加表“销售订单_产品分析”中记录成功！");
					}
					catch(Exception Error)
					{
						JSUtil.Alert(this,"更新数据库出错！原因为："+Error.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}
		//保存销售订单_产品分析修改记录
		private bool SaveEditRecord()
		{
			
			// Reads each month as SaveAddRecord does, but takes the pair from ViewState and, per
			// month, inserts, updates or leaves the row alone depending on what is stored.
			decimal nA=0,nB=0;
			int nYear=2002;
			string strProductID="";
			string strConnectionUID="admin";
			int iEditCount=0;
			if(ViewState["strSelection"]!=null)
			{
				nYear=int.Parse(((string[])ViewState["strSelection"])[0]);
				strProductID=((string[])ViewState["strSelection"])[1];
			}
			else
			{
				return false;
			}
			if(Session["uid"]!=null)
			{
				strConnectionUID=Session["uid"].ToString();
			}
			SqlCommand Cmd= new SqlCommand();
			Cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
			
				iEditCount=0;
				nA=0;nB=0;
				for(int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=DBNull.Value)
					{
						
						if(j==1)
							nA=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						else
							nB=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
					}
					else
					{
						iEditCount+=1;
					}
				}
				
				// No stored row for the month: insert one unless both values are blank.
				if(!InspectRepeatRecord(nYear,i+1,strProductID))
				{
					
					if(iEditCount!=2)
					{
						Cmd.CommandText="insert into 销售订单_产品分析(物料编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductID,@Year,@Month,@Num,@Money,@CreateDate,@Creator,@EditDate,@Editor)";
						Cmd.Parameters.Clear();
						Cmd.Parameters.Add(new SqlParameter("@ProductID",strProductID));
						Cmd.Parameters.Add(new SqlParameter("@Year",nYear));
						Cmd.Parameters.Add(new SqlParameter("@Month",i+1));
						Cmd.Parameters.Add(new SqlParameter("@Num",nA));
						Cmd.Parameters.Add(new SqlParameter("@Money",nB));
						Cmd.Parameters.Add(new SqlParameter("@CreateDate",DateTime.Today.ToShortDateString()));
						Cmd.Parameters.Add(new SqlParameter("@Creator",strConnectionUID));
						Cmd.Parameters.Add(new SqlParameter("@EditDate",DateTime.Today.ToShortDateString()));
						Cmd.Parameters.Add(new SqlParameter("@Editor",strConnectionUID));
						try
						{
							Cmd.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"增加表“销售订单_产品分析”中记录成功！");
						}
						catch(Exception Error)
						{
							JSUtil.Alert(this,"更新数据库出错！原因为："+Error.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}
				else if(IsEditedRecord(nYear,i+1,strProductID,nA,nB))
				{
					iEditCount=GetEditCount(nYear,i+1,strProductID);
					Cmd.CommandText="update  销售订单_产品分析  set 预计销售数量=@Num,预计销售金额=@Money,修改日期=@EditDate,修改人=@Editor,修改次数=@EditCount where 物料编号=@ProductID and 年=@Year and 月=@Month ";
					Cmd.Parameters.Clear();
					Cmd.Parameters.Add(new SqlParameter("@Num",nA));
					Cmd.Parameters.Add(new SqlParameter("@Money",nB));
					Cmd.Parameters.Add(new SqlParameter("@EditDate",DateTime.Today.ToShortDateString()));
					Cmd.Parameters.Add(new SqlParameter("@Editor",strConnectionUID));
					Cmd.Parameters.Add(new SqlParameter("@EditCount",iEditCount));
					Cmd.Parameters.Add(new SqlParameter("@ProductID",strProductID));
					Cmd.Parameters.Add(new SqlParameter("@Year",nYear));
					Cmd.Parameters.Add(new SqlParameter("@Month",i+1));
					try
					{
						Cmd.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"修改表“销售订单_产品分析”中记录成功！");
					}
					catch(Exception Error)
					{
						JSUtil.Alert(this,"更新数据库出错！原因为："+Error.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}

		//检查该记录是否发生过改变
		private bool IsEditedRecord(int iYear,int iMonth,
			string strProductID,decimal nNum,decimal nMoney)
		{
			// Returns false when a stored row matches year, month, product, quantity and amount
			// exactly, otherwise true.
			bool IsEdited=true;
			string strSql=string.Format("select *  from   销售订单_产品分析   where 年={0} and 月={1} and   物料编号='{2}' and 预计销售数量={3} and 预计销售金额={4} ",iYear,iMonth,SqlQuote(strProductID),nNum,nMoney);
			DBZenberia Zenberia=new DBZenberia();
			if(Zenberia.ExecuteSelectCommand(strSql,@" 销售订单_产品分析")>=1)
			{			
				return false;
			}
			return IsEdited;
		}
		//此记录是否重复
		private bool InspectRepeatRecord(int iYear,int iMonth, string strProductID)
		{
			bool	IsRepeat=false;
			string	strSql;
			// True when any row exists for the year, month and product.
			strSql=string.Format("select *  from   销售订单_产品分析   where 年={0} and 月={1} and   物料编号='{2}'",iYear,iMonth,SqlQuote(strProductID));
			DBZenberia Zenberia=new DBZenberia();
			if(Zenberia.ExecuteSelectCommand(strSql,@" 销售订单_产品分析")>=1)
			{			
				return true;
			}
			return IsRepeat;
		}
		// 返回修改的次数
		private int	GetEditCount(int iYear,int iMonth,
			string strProductID)
		{
			int i;
			// Returns the stored count plus one, reading an unparsable count as 0; e.g. stored 2
			// gives 3, an empty value gives 1, and no row at all gives 0.
			string strSql=string.Format("select 修改次数  from   销售订单_产品分析   where 年={0} and 月={1} and   物料编号='{2}'",iYear,iMonth,SqlQuote(strProductID));
			DBZenberia Zenberia=new DBZenberia();
			if(Zenberia.ExecuteSelectCommand(strSql,@"销售订单_产品分析")>=1)
			{	
				DataTable DT=Zenberia.theDataSet.Tables["销售订单_产品分析"];
				try
				{
					i=Convert.ToInt16(DT.Rows[0]["修改次数"].ToString(),10);
				}
				catch
				{
					i=0;
				}
				i+=1;
				return i;
			}		
			return 0;
		}
		#endregion

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Init handler is attached before
			// the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init+=new EventHandler(this.product_below_Init);
		}
		
		#endregion

		/// <summary>
		/// Turns off row selection, sets widths 32,150,150 and adds three bound columns whose
		/// DataField names match the aliases the queries use, so binding fills them by name.
		/// </summary>
		private void product_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="32,150,150";
			//	显示字段
			strShowFileds=new string[3];
			strShowFileds[0]="月份";
			strShowFileds[1]="数量";
			strShowFileds[2]="金额";
			//	生成要绑定显示的列
			BoundColumn bColumn;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				bColumn=new BoundColumn();
				bColumn.HeaderText=strShowFileds[i];
				bColumn.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(bColumn);
			}
		}
	}
}
