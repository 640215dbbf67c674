/*
 * Serves the lower frame of a sales-order frameset, where one year, department and product code
 * get twelve monthly planned quantities and amounts in the 销售订单_部门商品 table, shown with a subtotal
 * row. Page_Load checks the session user and loads the selection passed in strLeft into ViewState
 * and the grid. EventDealWith then acts on the Event query value: Add and Edit turn the grid into
 * HTML input boxes, while AddSave and EditSave read the posted boxes back into theDTable and
 * insert or update one row per month. Within one request all methods share theDTable,
 * strShowFileds and the connection, and CalculateSum has to run after the month rows are loaded
 * because it appends the subtotal row last. After a save, script reloads the top frame and
 * resubmits the left frame form, and on add the main frame form too.
 */
namespace brametra.SalesOrder.Object
{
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
	using System.Configuration;



	/// <summary>
	///		Summary description for branchclass_below.
	///		用来调整按月、按部门、按商品分配的销售订单
	/// </summary>
	public class branchclass_below : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting; CalculateSum, SaveAddRecord and SaveEditRecord open it and close it again
		/// before returning, while the DBZenberia queries are not given it.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Set to "Yes" in Edit mode, while txtAddState is set to "Yes" in Add mode; the
		/// first-load, strLeft and save paths clear both.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;
		protected System.Web.UI.WebControls.TextBox txtAddState;
		/// <summary>
		/// Working table shared by the grid methods for one request: DataGridPro_Init swaps in an
		/// empty schema table, ShowALL and AutoGenMonth fill month rows, CalculateSum appends the
		/// subtotal row, and DataGridPro_TOtable rebuilds it from the posted form before a save.
		/// </summary>
		protected System.Data.DataTable theDTable=new System.Data.DataTable();
		/// <summary>
		/// Created with three column names in the Init handler for the bound columns;
		/// DataGridPro_Init later overwrites the entries with aliased SQL expressions, so it can
		/// only run once the Init handler has created the array.
		/// </summary>
		protected string [] strShowFileds;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Without a user id in session the request goes to the login page and nothing below
			// runs.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!this.IsPostBack)
			{			
				Session["Event"]=null;
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";
			}

			//strLeft用来显示数据  frame_below用来更新数据
			if(Request.QueryString["strLeft"]!=null)
			{
				// An empty strLeft resets the grid to its empty schema; a value such as "Y;D;P"
				// splits into {"Y","D","P"} and loads that selection.
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					// The script string sets the form's action back to the bare page URL, so the
					// next postback carries neither strLeft nor Event.
					JSUtil.ExecuteBlock(this,"branchclass_below.action=\"branchclass_below.aspx\"");
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
				else
				{
					JSUtil.ExecuteBlock(this,"branchclass_below.action=\"branchclass_below.aspx\"");

					string qsnaL=Request.QueryString["strLeft"];
					string [] strTemp=qsnaL.Split(';'); 
					//strTemp依次为年份、部门编号、商品代码
					this.ViewState.Add("strSelection",strTemp);
					DataGridPro_ShowALL(strTemp);

					txtEditState.Text="";
					txtAddState.Text="";

				}
			}
			// Runs after the strLeft handling, so any grid an Event branch builds replaces the one
			// just shown.
			EventDealWith();
		}
				
		private void EventDealWith()
		{
			
			if(Request.QueryString["Event"]!=null)
			{
				// The body runs once: the break in each case leaves only the switch, and the final
				// break leaves the loop.
				for(;;)
				{
					switch (Request.QueryString["Event"].ToString())
					{
						case "AddSave":	
							JSUtil.ExecuteBlock(this,"branchclass_below.action=\"branchclass_below.aspx\"");
							txtEditState.Text="";
							txtAddState.Text="";
                            // Rebuilds theDTable from the posted input boxes; SaveAddRecord then
                            // walks its first twelve rows.
                            DataGridPro_TOtable();	

							if(SaveAddRecord())
							{
								string [] strTemp=new string[3];
								// SaveAddRecord only returns true when Session["txtValue"] is
								// present, so this cast gets the year, department and product code
								// here.
								strTemp=(string[])Session["txtValue"];
								//按年按商品分类显示
								DataGridPro_ShowALL(strTemp);
								// The startup scripts reload the top frame and resubmit the main
								// and left frame forms with Event=ShowAll.
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='branchclass_top.aspx'");
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].branchclass_main.action=\"branchclass_main.aspx?Event=ShowAll\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branchclass_main");
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].branchclass_left.action=\"branchclass_left.aspx?Event=ShowAll\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].branchclass_left");
							}
							break;
						
						case "EditSave":
							JSUtil.ExecuteBlock(this,"branchclass_below.action=\"branchclass_below.aspx\"");
							txtEditState.Text="";
							txtAddState.Text="";

							DataGridPro_TOtable();
							// Uses the ViewState selection rather than the session one and, unlike
							// AddSave, leaves the main frame alone.
							if(SaveEditRecord())
							{
								DataGridPro_ShowALL((string[])this.ViewState["strSelection"]);//按年按商品分类显示
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='branchclass_top.aspx'");
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].branchclass_left.action=\"branchclass_left.aspx?Event=ShowAll\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].branchclass_left");
							}
							break;
						
						case "Add":
							JSUtil.ExecuteBlock(this,"branchclass_below.action=\"branchclass_below.aspx\"");
							// Add shows thirteen empty rows as input boxes: twelve months plus the
							// subtotal row.
							txtAddState.Text="Yes";
							txtEditState.Text="";
							this.DataGridPro_Init();
							this.DataGridPro_AddRows();
							this.DataGridPro_Text();
							break;
						
						case "Edit":
							JSUtil.ExecuteBlock(this,"branchclass_below.action=\"branchclass_below.aspx\"");
							// Edit needs a selection loaded earlier through strLeft; without one
							// the page stays as it is.
							if(this.ViewState["strSelection"]!=null)
							{
								string [] strTemp=new string[3];
							    strTemp=(string[])this.ViewState["strSelection"];
								// AutoGenMonth fills all twelve months even where no row is
								// stored, so every month gets an input box.
								AutoGenMonth(strTemp);
								this.DataGridPro_Text();
								txtEditState.Text="Yes";
								txtAddState.Text="";
							}
							
							break;

						default:
							break;
					}
					break;
				}
			}
		}

		/// <summary>
		/// 将字符串中的单引号转义，用于拼接SQL语句
		/// </summary>
		private static string SqlText(string strValue)
		{
			// Doubles each single quote so the value stays inside a single-quoted SQL literal, for
			// example "a'b" becomes "a''b"; null passes through as null.
			return strValue==null?null:strValue.Replace("'","''");
		}

		/// <summary>
		/// 按年按商品代码分类显示
		/// </summary>
		private void DataGridPro_ShowALL(string[] strTemp)
		{	
			string strYear=SqlText(strTemp[0]);
			string strDepartmentID=SqlText(strTemp[1]);
			string strProductClass=SqlText(strTemp[2]);
				
			// Only months that have a stored row come back, and with no ORDER BY they arrive in
			// whatever order the database returns them.
			string strSelect1=string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_部门商品  where 年='{0}' and  部门编号='{1}' and 商品代码='{2}'",strYear,strDepartmentID,strProductClass);
			DBZenberia otherDB1=new DBZenberia();
			otherDB1.ExecuteSelectCommand(strSelect1,"销售订单_部门商品");
			theDTable=otherDB1.theDataSet.Tables["销售订单_部门商品"];

			// CalculateSum appends the subtotal row, so it has to follow the month rows for
			// ShowDataGrid to label the right row 小计.
			this.CalculateSum(strTemp);
			this.ShowDataGrid(theDTable);
		
		}

		/// <summary>
		/// 自动生成月份的信息
		/// </summary>
		/// <param name="strTemp">string []</param>
		private void AutoGenMonth(string[] strTemp)
		{
			// Starts from the empty schema table so the column types match the select, then makes
			// exactly twelve blank rows.
			this.DataGridPro_Init();
			theDTable.Rows.Clear();
			for (int i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			

			string strSelect1=string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_部门商品  where 年='{0}' and  部门编号='{1}' and 商品代码='{2}'",SqlText(strTemp[0]),SqlText(strTemp[1]),SqlText(strTemp[2]));
			DBZenberia otherDB1=new DBZenberia();
			otherDB1.ExecuteSelectCommand(strSelect1,"销售订单_部门商品");
			System.Data.DataTable theDTable1=otherDB1.theDataSet.Tables["销售订单_部门商品"];

			for(int records=0;records<12;records++)
			{
				// Row k gets month k+1, giving months 1 to 12 whatever is stored.
				theDTable.Rows[records][0]=records+1;
			}

			// Stored rows are matched to their month by comparing month values as strings; months
			// with no stored row keep DBNull quantity and amount. Example: stored months 3 and 7
			// fill rows 2 and 6 only, and CalculateSum then makes it 13 rows.
			for(int records1=0;records1<12;records1++)
			{
				for(int records=0;records<theDTable1.Rows.Count;records++)
				{
					if(theDTable.Rows[records1][0].ToString()==theDTable1.Rows[records][0].ToString())
					{
						theDTable.Rows[records1][1]=theDTable1.Rows[records][1];
						theDTable.Rows[records1][2]=theDTable1.Rows[records][2];
					}
				}
			}

			this.CalculateSum(strTemp);
			this.ShowDataGrid(theDTable);
		}

		/// <summary>
		/// 到数据库中查询已有数据的总计
		/// </summary>
		/// <param name="strTemp">string []</param>
		private void CalculateSum(string[] strTemp)
		{		
			// An aggregate without GROUP BY returns one row even when nothing matches, so Read
			// succeeds and a subtotal row is appended; with no matching rows the sums are NULL.
			string strSelect1="select sum(预计销售数量),sum(预计销售金额)  from 销售订单_部门商品  where   年=@Year  and  部门编号=@DepartmentID and  商品代码=@ProductClass";
			SqlCommand SqlCommand1=new SqlCommand();
			SqlCommand1.Connection=sqlConnection1;
			// Closing first lets Open succeed whatever state the shared connection was left in;
			// Close on a closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlCommand1.CommandText=strSelect1;
			SqlCommand1.Parameters.AddWithValue("@Year",strTemp[0]);
			SqlCommand1.Parameters.AddWithValue("@DepartmentID",strTemp[1]);
			SqlCommand1.Parameters.AddWithValue("@ProductClass",strTemp[2]);
			SqlDataReader SqlDataReader1=SqlCommand1.ExecuteReader();
			if(SqlDataReader1.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());
				
				try
				{
					// If parsing throws, the empty catch leaves this subtotal cell DBNull and it
					// shows blank.
					theDTable.Rows[theDTable.Rows.Count-1][1]=decimal.Parse(GNUtil.GetValidFigure(SqlDataReader1[0].ToString()));
				}
				catch
				{
				}
                
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]=decimal.Parse(GNUtil.GetValidFigure(SqlDataReader1[1].ToString()));
				}
				catch
				{
				}
			}
			sqlConnection1.Close();
			
		}

		#region 初始化DataGridPro
		/// <summary>
		/// 初始化DataGridPro
		/// </summary>
		private void DataGridPro_Init()
		{
			// The aliases 月份, 数量 and 金额 must stay equal to the DataField names of the bound
			// columns, or binding will not find the fields.
			strShowFileds[0]="销售订单_部门商品.月  as   月份";
			strShowFileds[1]="销售订单_部门商品.预计销售数量  as  数量";
			strShowFileds[2]="销售订单_部门商品.预计销售金额  as  金额";
							
			// "top 0" returns the schema with no rows, so theDTable gets the table's column names
			// and types but stays empty; the built text is "select top 0 f0,f1,f2  from
			// 销售订单_部门商品".
			string str="select top 0 "+strShowFileds[0];
			for(int j=1;j<=strShowFileds.GetUpperBound(0);j++)
			{
				str=str + ","+strShowFileds[j];
			}
			str=str + "  from  销售订单_部门商品";
			DBZenberia otherDB1=new DBZenberia();
			otherDB1.ExecuteSelectCommand(str,"销售订单_部门商品");
			theDTable.Clear();
			
			theDTable=otherDB1.theDataSet.Tables["销售订单_部门商品"];
			this.ShowDataGrid(theDTable);
		}
		#endregion

		/// <summary>
		/// 增加DataGridPro中的行
		/// </summary>
		private void DataGridPro_AddRows()
		{
			// Thirteen rows: one per month and a last one that serves as the subtotal row.
			for(int j=0;j<13;j++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// 在DataGridPro中显示数据
		/// </summary>
		/// <param name="DT">DataTable</param>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// Grid items are indexed by table row number, so this relies on the grid showing one
			// item per row; a table with no rows skips the loop.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind(); 
			for (int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");
					DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center"); 
					// Labels the last item's first cell 小计 in violet; this repeats on each pass
					// but always targets the last item.
					DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=System.Drawing.Color.Violet;
					DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";
			}
		}

		/// <summary>
		/// 在指定的网格中显示数据；为dataGrid添加文本框
		/// </summary>
		private void DataGridPro_Text()
		{
			// Rebinds first so the grid items match theDTable, then replaces each cell's text with
			// raw HTML.
			this.ShowDataGrid(theDTable);
			string strText="";
			// i is the last item index and Row0 walks from 0 to i; the input names
			// "Row{r}Column{c}" are the form keys DataGridPro_TOtable reads back.
			for(int i=DataGridPro1.theDataGrid.Items.Count-1,Row0=0;Row0<=i;Row0++)//各行
			{
				for(int Column0=0;Column0<DataGridPro1.theDataGrid.Columns.Count;Column0++)//各列
				{
					strText="Row"+Row0.ToString()+"Column"+Column0.ToString();
					// The last item is the subtotal: read-only boxes show theDTable's subtotal
					// values, and the break ends its column loop after the first pass.
					if(Row0==i)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Text="小计";
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center"); 
						DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=System.Drawing.Color.Violet;
						
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text="<INPUT name=\"" + "Row"+i.ToString()+"Column1\" "+
                        "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" "+
                        "readOnly=\"true\"  value=\"" + theDTable.Rows[i][1].ToString() +
                        "\" " + " type=\"text\">";
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text="<INPUT name=\"" + "Row"+i.ToString()+"Column2\" "+
                        "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" "+
                        "readOnly=\"true\"  value=\"" + theDTable.Rows[i][2].ToString() +
                        "\" " + " type=\"text\">";

						break;//已完成theDataGrid最下边一行theDataGrid.Items[i]的相关设置
					}

					//前i行应该分3种情况来做处理,第1列为leftCell,剩下的两列为数据cell
					if(Column0==0)
					{
						DataGridPro1.theDataGrid.Items[Row0].Cells[Column0].BackColor=System.Drawing.Color.LightBlue;
						DataGridPro1.theDataGrid.Items[Row0].Cells[Column0].Style.Add("TEXT-ALIGN","center"); 
						// Shows the stored month, or Row0+1 when blank, so in Add mode row 4 shows
						// 5.
						if((theDTable.Rows[Row0][Column0].ToString()!="")&&
						theDTable.Rows[Row0][Column0].ToString()!=null)
						{
							DataGridPro1.theDataGrid.Items[Row0].Cells[Column0].Text=theDTable.Rows[Row0][Column0].ToString();
						}
						else
						{
							DataGridPro1.theDataGrid.Items[Row0].Cells[Column0].Text=System.Convert.ToString(Row0+1,10);
						}
					}
					else if(Column0==1)
					{
						// Quantity box; maxLength caps typed text at 8 characters, and the cell
						// value is written into the value attribute as its plain ToString text.
						DataGridPro1.theDataGrid.Items[Row0].Cells[Column0].Text="<INPUT name=\"" + strText +"\" "+
                        "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" "+
                        "value=\"" + theDTable.Rows[Row0][Column0].ToString() +
                        "\" "+" type=\"text\" title=\"输入数量\" maxLength=\"8\" onchange=\"return numOnchange()\" "+
						"  onkeydown=\"return MyOnKeyDown()\" "+
						"  onkeyup=\"return MyOnKeyUp()\">";
					}
					else
					{
						// Amount box, built the same way as the quantity box but with
						// moneyOnchange and its own title.
						DataGridPro1.theDataGrid.Items[Row0].Cells[Column0].Text="<INPUT name=\"" + strText +"\" "+
                        "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" "+
                        "value=\"" + theDTable.Rows[Row0][Column0].ToString() +
                        "\" "+" type=\"text\" title=\"输入金额\" maxLength=\"8\" onchange=\"return moneyOnchange()\" "+
						"  onkeydown=\"return MyOnKeyDown()\" "+
						"  onkeyup=\"return MyOnKeyUp()\">"; 
					}							
				}
			}
			return;
		}
			
		/// <summary>
		/// 将DataGridPro中的数据传到后台数据表theDTable中
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// Old rows go first so the columns can then be replaced.
			theDTable.Clear();
			// Columns are replaced with typed ones (int, decimal, decimal) so that the posted text
			// converts on assignment; a value that fails to convert is dropped by the empty catch
			// and the cell stays DBNull.
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new System.Data.DataColumn("月份",typeof(int)));
			theDTable.Columns.Add(new System.Data.DataColumn("数量",typeof(decimal)));       
			theDTable.Columns.Add(new System.Data.DataColumn("金额",typeof(decimal)));

			//为theDTable增加空行
			for(int i=DataGridPro1.theDataGrid.Items.Count-1,name0=0;name0<i;name0++)
			{
				// Makes one row fewer than the grid holds, leaving out the subtotal: a 13-item
				// grid gives rows 0 to 11, so the read-only Row12 boxes are never read back.
				theDTable.Rows.Add(theDTable.NewRow());
			}


			//<前一半Row进行处理 
			string str="";
			// A non-empty posted box sets the month to i+1 before converting, so a value that
			// fails still leaves the month set. Example: Row3Column1 = "12.5" gives month 4 and
			// quantity 12.5; a row with both boxes empty stays all DBNull.
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				str="Row"+i.ToString()+"Column1";
				if(Request.Form[str]!="" && Request.Form[str]!=null)
				{
			
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=Convert.ToDecimal(Request.Form[str].ToString());
					}
					catch
					{
					}
				}
				str="Row"+i.ToString()+"Column2";
				if(Request.Form[str]!="" && Request.Form[str]!=null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][2]=Convert.ToDecimal(Request.Form[str].ToString());
					}
					catch
					{
					}
				}	
			}		
		}
        //之上DataGridPro函数处理完毕 
		#region 增加记录
		private bool SaveAddRecord()
		{

			decimal num=0;
			decimal money=0;
		    Int32 strYear=2002;
			string strDepartmentID="";
			string strProductClass="";
			string strUid="admin";
			int DbLine=0;


			//获取需要的数据
			if(Session["txtValue"]!=null)
			{
				// The session value holds year, department and product code; int.Parse throws on a
				// non-numeric year, and without the session value the method returns false with no
				// message.
				strYear=int.Parse(((string[])Session["txtValue"])[0]);
				strDepartmentID=((string[])Session["txtValue"])[1];
				strProductClass=((string[])Session["txtValue"])[2];
			}
			else
			{
				return false;
			}

			if(Session["uid"]!=null)
			{
				strUid=Session["uid"].ToString();
			}


			
			SqlCommand SqlCommand1=new SqlCommand();
			SqlCommand1.Connection=sqlConnection1;
			// One open connection and one command serve all twelve inserts, with parameters
			// cleared before each.
			sqlConnection1.Open();
			// Reads rows 0 to 11 of theDTable, so it needs the twelve rows built by
			// DataGridPro_TOtable; the row position, not the month column, becomes the stored
			// month.
			for(int monthIndex=0;monthIndex<12;monthIndex++)
			{
				DbLine=0;
				num=0;
				money=0;
				for(int columnIndex=1;columnIndex<3;columnIndex++)
				{
					if(theDTable.Rows[monthIndex][columnIndex]!=System.DBNull.Value)
					{
						if(columnIndex==1)
						{
							num=Convert.ToDecimal(theDTable.Rows[monthIndex][columnIndex].ToString());
						}
						else
						{
							money=Convert.ToDecimal(theDTable.Rows[monthIndex][columnIndex].ToString());
						}
					}
					else
					{
						DbLine=DbLine+1;
					}
				}

				// DbLine counts blank cells, so a month is inserted unless both are blank, and a
				// blank one is stored as 0. Example: quantity 10 with the amount blank inserts 10
				// and 0.
				if(DbLine!=2)
				{
         
					SqlCommand1.CommandText="insert into 销售订单_部门商品(商品代码,部门编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductClass,@DepartmentID,@Year,@Month,@Num,@Money,@CreateDate,@Creator,@EditDate,@Editor)";
					SqlCommand1.Parameters.Clear();
					SqlCommand1.Parameters.AddWithValue("@ProductClass",strProductClass);
					SqlCommand1.Parameters.AddWithValue("@DepartmentID",strDepartmentID);
					SqlCommand1.Parameters.AddWithValue("@Year",strYear);
					SqlCommand1.Parameters.AddWithValue("@Month",monthIndex+1);
					SqlCommand1.Parameters.AddWithValue("@Num",num);
					SqlCommand1.Parameters.AddWithValue("@Money",money);
					// Dates go in as the server culture's short date string.
					SqlCommand1.Parameters.AddWithValue("@CreateDate",DateTime.Today.ToShortDateString());
					SqlCommand1.Parameters.AddWithValue("@Creator",strUid);
					SqlCommand1.Parameters.AddWithValue("@EditDate",DateTime.Today.ToShortDateString());
					SqlCommand1.Parameters.AddWithValue("@Editor",strUid);
					try
					{
						SqlCommand1.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,269,null,"增加表“销售订单_部门商品”中记录成功！");
					}
					catch(Exception ep)
					{						
						// The inserts use no transaction, so months inserted before the failing
						// one stay; returning false stops EventDealWith from refreshing the grid
						// and frames.
						JSUtil.Alert(this,"更新数据库出错！原因为：" +ep.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}
			sqlConnection1.Close();
			return true;
		}
		#endregion

		#region 修改记录
		private bool SaveEditRecord()
		{
			decimal num=0;
			decimal money=0;
			int strYear=2002;
			string strDepartmentID="";
			string strProductClass="";
			string strUid="admin";
			int DbLine=0;

			//获取需要的数据
			if(this.ViewState["strSelection"]!=null)
			{
				// Same flow as SaveAddRecord, but the selection comes from ViewState.
				strYear=int.Parse(((string[])this.ViewState["strSelection"])[0]);
				strDepartmentID=((string[])this.ViewState["strSelection"])[1];
				strProductClass=((string[])this.ViewState["strSelection"])[2];
			}
			else
			{
				return false;
			}
			if(Session["uid"]!=null)
			{
				strUid=Session["uid"].ToString();
			}

			SqlCommand SqlCommand1=new SqlCommand();
			SqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();
			for(int month=0;month<12;month++)
			{
				DbLine=0;
				num=0;
				money=0;
				for(int table=1;table<3;table++)
				{
					if(theDTable.Rows[month][table]!=System.DBNull.Value)
					{
						if(table==1)
						{
							num=Convert.ToDecimal(theDTable.Rows[month][table].ToString());
						}
						else
						{
							money=Convert.ToDecimal(theDTable.Rows[month][table].ToString());
						}
					}
					else
					{
						DbLine=DbLine+1;
					}
				}
				// With no stored row for the month it inserts as SaveAddRecord does; with one it
				// updates only when IsEditedRecord finds the values changed, at the cost of up to
				// three extra queries per month.
				if(InspectRepeatRecord(strYear,month+1,strDepartmentID,strProductClass)==false)//不是重复记录
				{
					if(DbLine!=2)
					{
						SqlCommand1.CommandText="insert into 销售订单_部门商品(商品代码,部门编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductClass,@DepartmentID,@Year,@Month,@Num,@Money,@CreateDate,@Creator,@EditDate,@Editor)";
						SqlCommand1.Parameters.Clear();
						SqlCommand1.Parameters.AddWithValue("@ProductClass",strProductClass);
						SqlCommand1.Parameters.AddWithValue("@DepartmentID",strDepartmentID);
						SqlCommand1.Parameters.AddWithValue("@Year",strYear);
						SqlCommand1.Parameters.AddWithValue("@Month",month+1);
						SqlCommand1.Parameters.AddWithValue("@Num",num);
						SqlCommand1.Parameters.AddWithValue("@Money",money);
						SqlCommand1.Parameters.AddWithValue("@CreateDate",DateTime.Today.ToShortDateString());
						SqlCommand1.Parameters.AddWithValue("@Creator",strUid);
						SqlCommand1.Parameters.AddWithValue("@EditDate",DateTime.Today.ToShortDateString());
						SqlCommand1.Parameters.AddWithValue("@Editor",strUid);
						try
						{
							SqlCommand1.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"增加表“销售订单_部门商品”中记录成功！");
						}
						catch(Exception ep)
						{
						
							JSUtil.Alert(this,"更新数据库出错！原因为：" +ep.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}
				else//是重复记录
				{
					// A stored month whose boxes were both emptied has num and money 0, so it is
					// updated to 0 and 0 rather than removed.
					if(IsEditedRecord(strYear,month+1,strDepartmentID,strProductClass,num,money)==true)//记录已经修改
					{
						int EditCount=0;
						// Writes the stored edit count plus one, or 0 when GetEditCount finds
						// none.
						EditCount=GetEditCount(strYear,month+1,strDepartmentID,strProductClass);
						SqlCommand1.CommandText="update  销售订单_部门商品  set 预计销售数量=@Num,预计销售金额=@Money,修改日期=@EditDate,修改人=@Editor,修改次数=@EditCount where 部门编号=@DepartmentID and 年=@Year and 月=@Month and 商品代码=@ProductClass ";
						SqlCommand1.Parameters.Clear();
						SqlCommand1.Parameters.AddWithValue("@Num",num);
						SqlCommand1.Parameters.AddWithValue("@Money",money);
						SqlCommand1.Parameters.AddWithValue("@EditDate",DateTime.Today.ToShortDateString());
						SqlCommand1.Parameters.AddWithValue("@Editor",strUid);
						SqlCommand1.Parameters.AddWithValue("@EditCount",EditCount);
						SqlCommand1.Parameters.AddWithValue("@DepartmentID",strDepartmentID);
						SqlCommand1.Parameters.AddWithValue("@Year",strYear);
						SqlCommand1.Parameters.AddWithValue("@Month",month+1);
						SqlCommand1.Parameters.AddWithValue("@ProductClass",strProductClass);
						try
						{
							SqlCommand1.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,269,null,"修改表“销售订单_部门商品”中记录成功！");
						}
						catch(Exception ep)
						{					
							JSUtil.Alert(this,"更新数据库出错！原因为：" +ep.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}			
			}
			sqlConnection1.Close();
			return true;
		}
		#endregion

		#region 是否对记录进行过修改
		/// <summary>
		/// Returns false when a row matches all four keys and both values exactly; the values are
		/// formatted into the SQL text as typed.
		/// </summary>
		private bool IsEditedRecord(int iYear,int iMonth,string strDepartmentID,string strProductClass,decimal nNum,decimal nMoney)
		{
			bool IsEdited=true;
			//所选记录是否发生更改

            string strSelect="select *  from   销售订单_部门商品   where 年={0} and 月={1} and   部门编号='{2}' and  商品代码='{3}' and 预计销售数量={4} and 预计销售金额={5} ";
			// The decimals are written into the SQL text by string.Format, so a match needs the
			// stored quantity and amount to equal that text exactly.
			strSelect=string.Format(strSelect ,iYear,iMonth,SqlText(strDepartmentID),SqlText(strProductClass),nNum,nMoney);
			DBZenberia DBZenberia1=new DBZenberia();

			// The result of ExecuteSelectCommand is taken as the number of rows found; one or more
			// means unchanged.
			if(DBZenberia1.ExecuteSelectCommand(strSelect," 销售订单_部门商品")>=1)
			{
				return false;
			}
			else
			{
				return IsEdited;
			}
		}
		#endregion

		#region 检查是否重复
		/// <summary>
		/// Returns true when any row exists for the year, month, department and product code,
		/// whatever its values.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,int iMonth,string strDepartmentID,string strProductClass)
		{

			bool IsRepeated=false;
            string strSelect="select  *  from   销售订单_部门商品   where 年={0} and 月={1} and 部门编号='{2}' and  商品代码='{3}'";
			strSelect=string.Format(strSelect ,iYear,iMonth,SqlText(strDepartmentID),SqlText(strProductClass));
			DBZenberia DBZenberia1=new DBZenberia();


			if(DBZenberia1.ExecuteSelectCommand(strSelect,"销售订单_部门商品")>=1)//查询到重复的记录
			{
				return true;
			}
			else
			{
				return IsRepeated;
			}
		}
		#endregion

		private int GetEditCount(int iYear,int iMonth,string strDepartmentID,string strProductClass)
		{
			string strSelect="select 修改次数  from   销售订单_部门商品   where 年={0} and 月={1} and 部门编号='{2}' and  商品代码='{3}'";
			strSelect=string.Format(strSelect,iYear,iMonth,SqlText(strDepartmentID),SqlText(strProductClass));
			DBZenberia DBZenberia1=new DBZenberia();
			// This local theDTable hides the field, so the page's working table is untouched.
			System.Data.DataTable theDTable=new System.Data.DataTable();
			int iEditCount=0;
			// Takes 修改次数 of the first matching row plus one, so a stored 3 gives 4; if no row
			// matches or the value does not parse as a base-10 Int16, such as an empty value or
			// one above 32767, it returns 0.
			if(DBZenberia1.ExecuteSelectCommand(strSelect,"销售订单_部门商品")>=1)
			{	
				theDTable=DBZenberia1.theDataSet.Tables["销售订单_部门商品"];
				try
				{
					iEditCount=Convert.ToInt16(theDTable.Rows[0]["修改次数"].ToString(),10);
					iEditCount=iEditCount+1;
				}
				catch
				{
					iEditCount=0;
				}
			}
			return iEditCount;
		}	

		#region Web Form 设计器生成的代码

		override protected void OnInit(EventArgs e)
		{			
			// InitializeComponent runs before base.OnInit because base.OnInit raises Init, and the
			// Init handler has to be attached by then.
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
			this.Init +=new EventHandler(branchclass_below_Init);
		}
		#endregion

		/// <summary>
		/// 初始化DataGridControl
		/// </summary>
		private void branchclass_below_Init(object sender, EventArgs e)
		{
			// Runs during Init, before Page_Load, so the bound columns and strShowFileds exist
			// before the grid is bound or DataGridPro_Init runs.
			DataGridPro1.bAllowSelection=false;		
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;//网格充满分配区域
			DataGridPro1.szColumnsWidth="32,150,150";

			// Each name serves as both header and DataField, and must match the select aliases.
			strShowFileds=new string[3];
			strShowFileds[0]="月份";
			strShowFileds[1]="数量";
			strShowFileds[2]="金额";
			for(int j=0;j<=strShowFileds.GetUpperBound(0);j++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strShowFileds[j];
				bc.DataField=strShowFileds[j];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
