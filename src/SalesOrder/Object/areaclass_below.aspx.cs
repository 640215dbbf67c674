/*
 * Runs the lower frame of a three-frame page for entering and editing one area's monthly sales
 * forecast for one product and year. The left frame passes the selection as "year;area;product" in
 * strLeft, which is kept in ViewState. The Event query value picks the mode: Add or Edit renders a
 * 13-row grid of text inputs, and AddSave or EditSave reads the posted inputs back into theDTable,
 * then writes one row per month. Every grid path rebuilds theDTable, appends a subtotal row from
 * CalculateSum or a blank row, and binds it. The last grid row is always treated as the subtotal.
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
using System.Configuration;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// 地区商品月度预计销售的录入与修改
	/// </summary>
	public class areaclass_below : System.Web.UI.Page
	{
		#region Page Declarations
		/// <summary>
		/// Set to "Yes" only in Edit mode and cleared by every other path, so the page carries
		/// which mode the grid inputs were rendered in.
		/// </summary>
		protected TextBox txtEditState;
		protected TextBox txtAddState;
		protected DataGridPro DataGridPro1;
		#endregion

		#region 变量
		/// <summary>
		/// Working table shared by every grid method. It is replaced on most paths, so each method
		/// rebinds it rather than trusting an earlier state.
		/// </summary>
		protected  DataTable theDTable = new DataTable();
		/// <summary>
		/// Allocated and filled with column names in areaclass_below_Init. DataGridPro_Init later
		/// overwrites the entries with SQL select expressions.
		/// </summary>
		protected  string[] strShowFileds;
		/// <summary>
		/// One connection shared by CalculateSum and both save methods, opened and closed inside
		/// each call.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An empty or missing uid sends the user to the login page. Response.End stops the
			// request, and the return guards the rest of the handler.
			if (this.Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
                return;
			}

			// On the first request the grid starts empty, with zero rows and only the schema, and
			// both mode flags are cleared.
			if (!IsPostBack)	
			{
				Session["Event"]=null;			
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";
			}

			if (Request.QueryString["strLeft"]!=null)            //从左边框的datagrid中选择一行记录
			{
				if (Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
				else
				{
					// Example: strLeft "2003;A01;P9" gives {"2003","A01","P9"}, the year, area
					// code and product code every query uses by position. Fewer than three parts
					// makes the later indexing throw.
					string strTemp=Request.QueryString["strLeft"];
					string[] strRecord;
					char[] splitter={';'};
					strRecord=strTemp.Split(splitter);     
					ViewState.Add("strSelection",strRecord);   //选择的记录信息
					DataGridPro_ShowALL(strRecord);
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}

			// Runs after the selection is restored, so Edit and EditSave can read
			// ViewState["strSelection"] on this same request.
			EventDealWith();

		}


		private void EventDealWith()
		{
			if (Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
					// Points the form back at the bare page address, so the next postback does not
					// carry this Event in its query string.
					JSUtil.ExecuteBlock(	this, "areaclass_below.action=\"areaclass_below.aspx\"");
					txtEditState.Text="";
					txtAddState.Text="";
					// Must run before SaveAddRecord, which reads the first 12 rows of theDTable
					// built here from the posted inputs.
					DataGridPro_TOtable();
					if(SaveAddRecord()==true)	//数据添加成功
					{
						string[] strAdd=new string[3];
						// The array allocated just above is discarded. The grid is reloaded for
						// the selection held in Session["txtValue"], not the one in ViewState.
						strAdd=(string[])Session["txtValue"];
						DataGridPro_ShowALL(strAdd);		
						//刷新top.aspx 页面
						JSUtil.ExecuteStartup(	this, "parent.frames[\"frame_top\"].location='areaclass_top.aspx'");
						//刷新main.aspx 页面
						JSUtil.ExecuteStartup(	this, "parent.frames[\"frame_main\"].areaclass_main.action=\"areaclass_main.aspx?Event=ShowAll\";");
                        // After a successful add, the top frame is reloaded and the main and left
                        // frames are resubmitted with Event=ShowAll so they list the new rows.
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].areaclass_main");
						//刷新left.aspx 页面
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].areaclass_left.action=\"areaclass_left.aspx?Event=ShowAll\";");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].areaclass_left");
					}
					break;

					case "EditSave":
					JSUtil.ExecuteBlock(	this, "areaclass_below.action=\"areaclass_below.aspx\"");
					txtEditState.Text="";
					txtAddState.Text="";
					DataGridPro_TOtable();
					if (SaveEditRecord()==true)	//数据修改成功
					{
						// Reloads the saved months for the ViewState selection, so the grid shows
						// what the database now holds.
						DataGridPro_ShowALL((string[])ViewState["strSelection"]);		
						//刷新top.aspx 页面
						JSUtil.ExecuteStartup(	this, "parent.frames[\"frame_top\"].location='areaclass_top.aspx'");
						//刷新left.aspx 页面
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].areaclass_left.action=\"areaclass_left.aspx?Event=ShowAll\";");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].areaclass_left");

					}
					break;

					case "Add":
					JSUtil.ExecuteBlock(	this, "areaclass_below.action=\"areaclass_below.aspx\"");
					txtAddState.Text="Yes";
					txtEditState.Text="";
					// Add mode starts from an empty schema, then adds 12 month rows plus one
					// subtotal row. DataGridPro_Text fills the blank month cells with 1 to 12.
					DataGridPro_Init();
					DataGridPro_AddRows();
					DataGridPro_Text();
					break;

					case "Edit":						
					JSUtil.ExecuteBlock(	this, "areaclass_below.action=\"areaclass_below.aspx\"");
					//计算合计
					if(ViewState["strSelection"] !=null)
					{
						string[] strTemp=new string[3];
						strTemp=(string[])ViewState["strSelection"];
						// Edit mode lays out all 12 months with the stored values filled in, so
						// months with no data still get an input row.
						AutoGenMonth(strTemp);
						DataGridPro_Text();
						txtEditState.Text="Yes";
						txtAddState.Text="";
					}
					break;				
				}
			}
		}

		#region 修改

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
		/// O'Neil becomes O''Neil. Null passes through as null.
		/// </summary>
		private static string SqlEscape(string strValue)
		{
			if (strValue==null)
			{
				return null;
			}
			return strValue.Replace("'","''");
		}

		/// <summary>
		/// Lists only the months that have stored rows, in the order the query returns them,
		/// followed by a subtotal row from CalculateSum.
		/// </summary>
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			string SqlTxt ="select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额  " +
				" from  销售订单_地区商品  " +
				" where 年='{0}' and  地区编号='{1}' and 商品代码='{2}'" ;
			SqlTxt=string.Format(SqlTxt,SqlEscape(strTemp[0]),SqlEscape(strTemp[1]),SqlEscape(strTemp[2]));
			DBZenberia dbSql=new DBZenberia();
			dbSql.ExecuteSelectCommand (SqlTxt,"销售订单_地区商品");
			theDTable=dbSql.theDataSet.Tables["销售订单_地区商品"];
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}

		private void AutoGenMonth(string[] strTemp)      //自动产生月份
		{
			// Reloads an empty table with the 月份, 数量 and 金额 schema before the 12 rows are added.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			for (int k=0;k<12;k++)
			{
				theDTable.Rows.Add(theDTable.NewRow());}			
			string SqlTxt ="select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额  " +
					" from  销售订单_地区商品  " +
					" where 年='{0}' and  地区编号='{1}' and 商品代码='{2}'" ;
			SqlTxt=string.Format(SqlTxt,SqlEscape(strTemp[0]),SqlEscape(strTemp[1]),SqlEscape(strTemp[2]));
			DBZenberia dbSql=new DBZenberia();
			dbSql.ExecuteSelectCommand (SqlTxt,"销售订单_地区商品");
			DataTable theDTTemp=dbSql.theDataSet.Tables["销售订单_地区商品"];
			// This loop covers only the month assignment. The matching loop below runs afterwards
			// on its own, even though it is indented as if nested.
			for (int nMonth=0;nMonth<12;nMonth++)   
				theDTable.Rows[nMonth][0]=nMonth+1;
				for (int i=0;i<12;i++)
					for (int j=0;j<theDTTemp.Rows.Count;j++)
				{
						// Months are matched by their string form, so stored month 3 fills row 2.
						// Months with no stored row keep DBNull in both value columns.
						if (theDTable.Rows[i][0].ToString()==theDTTemp.Rows[j][0].ToString())
						{//如果年月相同，则给datagrid赋值
							theDTable.Rows[i][1]=theDTTemp.Rows[j][1];
							theDTable.Rows[i][2]=theDTTemp.Rows[j][2];
						}
				}
			CalculateSum(strTemp);
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Appends one row holding the sums of quantity and amount over all stored months for the
		/// selection. Example: stored quantities 10 and 5 give a subtotal quantity of 15.
		/// </summary>
		private void CalculateSum(string[] strTemp)             //计算合计
		{
			SqlDataReader MyReader;
			//创建sql查询声明
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			// Closing first means Open does not fail if an earlier step left the shared connection
			// open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText ="select sum(预计销售数量),sum(预计销售金额)  from 销售订单_地区商品  "+
				" where   年=@year  and  地区编号=@area and  商品代码=@product";
			cmd.Parameters.Add(new SqlParameter("@year",strTemp[0]));
			cmd.Parameters.Add(new SqlParameter("@area",strTemp[1]));
			cmd.Parameters.Add(new SqlParameter("@product",strTemp[2]));
			MyReader=cmd.ExecuteReader();
			// An aggregate query always returns one row. When nothing matches, the sums are NULL,
			// and a parse failure in the empty catches leaves that subtotal cell as DBNull.
			if (MyReader.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][1]=decimal.Parse(GNUtil.GetValidFigure(MyReader[0].ToString()));
				}
				catch
				{}

				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]=decimal.Parse(GNUtil.GetValidFigure(MyReader[1].ToString()));
				}
				catch
				{}
			}
			sqlConnection1.Close();
		}

		#endregion
		#region Data Grid Events

		private void DataGridPro_Init()

			
		{
			// These select expressions use aliases that match the BoundColumn DataField names set
			// in areaclass_below_Init. The grid columns already exist by this point, so
			// overwriting the array does not change them.
			strShowFileds[0] ="销售订单_地区商品.月  as   月份";
			strShowFileds[1] ="销售订单_地区商品.预计销售数量  as  数量";
			strShowFileds[2] ="销售订单_地区商品.预计销售金额  as  金额";

			// "top 0" returns no rows, only the column schema, so theDTable becomes an empty table
			// typed the same way as the stored data.
			string strSelect = "select top 0 "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSelect=strSelect+","+strShowFileds[i];
			}
			strSelect=strSelect+"  from  销售订单_地区商品" ;
			DBZenberia dbSql=new DBZenberia();
			dbSql.ExecuteSelectCommand (strSelect,"销售订单_地区商品");
			theDTable.Clear();
			theDTable=dbSql.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(theDTable);
		}

		private void DataGridPro_AddRows()
		{
			// Thirteen rows: twelve months plus the trailing row that ShowDataGrid and
			// DataGridPro_Text label as the subtotal.
			for (int i=0;i<13;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Assumes the grid yields one item per table row, because items are indexed by row number.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				//修改表格中的某些行的选中颜色
				DataGridPro1.theDataGrid.Items[i].Height=System.Web.UI.WebControls.Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
				// Runs on every pass but always targets the last item, so the final row ends up
				// marked violet and labelled as the subtotal. An empty table skips the loop
				// entirely.
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor =System.Drawing.Color.Violet;
				DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text ="小计";
			}
		}

		/// <summary>
		/// 显示grid的字符串
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strText="";
			// Here i stays fixed at the last item index while j walks every row. Each input is
			// named "Row{j}Column{k}", for example Row0Column1 for January's quantity, and
			// DataGridPro_TOtable reads those names back from the posted form.
			for(int i=DataGridPro1.theDataGrid.Items.Count-1,j=0;j<=i;j++)
			{
				for(int k=0;k<DataGridPro1.theDataGrid.Columns.Count;k++)
				{
					strText="Row"+j.ToString()+"Column"+k.ToString();
					// The subtotal row gets read-only inputs showing the sums. The break leaves
					// the column loop once that row is done.
					if (j==i)
					{
						
						DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="小计";
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor =System.Drawing.Color.Violet;
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text="<INPUT name=\""+"Row"+i.ToString()+"Column1"
							+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\""
							+theDTable.Rows[i][1].ToString()
							+"\"  type=\"text\">";
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text="<INPUT name=\""+"Row"+i.ToString()+"Column2"
							+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\""
							+theDTable.Rows[i][2].ToString()
							+"\"  type=\"text\">";
						
						break;
					}
					if (k==0)
					{
						DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor =System.Drawing.Color.LightBlue;
						DataGridPro1.theDataGrid.Items[j].Cells[0].Style.Add("TEXT-ALIGN","center");
						
						if (theDTable.Rows[j][k].ToString()!=""&&theDTable.Rows[j][k].ToString()!=null)
						{
							DataGridPro1.theDataGrid.Items[j].Cells[0].Text =theDTable.Rows[j][k].ToString();
						}else
						{
							// A blank month cell, as in Add mode, shows its position instead, so
							// row 0 reads 1 and row 11 reads 12.
							DataGridPro1.theDataGrid.Items[j].Cells[0].Text =Convert.ToString(j+1,10);
						}
					}
					else if (k==1)
					{
						// Quantity input, limited to eight characters and wired to client-side
						// change and key handlers. The current value is written straight into the
						// value attribute.
						DataGridPro1.theDataGrid.Items[j].Cells[k].Text="<INPUT name=\""+strText
							+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\""
							+theDTable.Rows[j][k].ToString()
							+"\"  type=\"text\" title=\"输入数量\" maxLength=\"8\" onchange=\"return numOnchange()\""
							+"   onkeydown=\"return MyOnKeyDown()\" "
							+"  onkeyup=\"return MyOnKeyUp()\">";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[j].Cells[k].Text="<INPUT name=\""+strText
							+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\""
							+theDTable.Rows[j][k].ToString()
							+"\"  type=\"text\" title=\"输入金额\" maxLength=\"8\" onchange=\"return moneyOnchange()\""  
							+"   onkeydown=\"return MyOnKeyDown()\" "
							+"  onkeyup=\"return MyOnKeyUp()\">";
					}
				}
			}
		}


		/// <summary>
		/// Rebuilds theDTable from the posted inputs with typed columns, one row per grid item
		/// except the subtotal. The grid items come from the control restored on postback.
		/// </summary>
		private void DataGridPro_TOtable()		
		{
			theDTable.Clear();			
			theDTable.Columns.Clear();			
			theDTable.Columns.Add(new DataColumn("月份",typeof(int)));
			theDTable.Columns.Add(new DataColumn("数量",typeof(decimal)));
			theDTable.Columns.Add(new DataColumn("金额",typeof(decimal)));		   

			for (int j=DataGridPro1.theDataGrid.Items.Count-1,i=0;i<j;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			for (int i=0;i<theDTable.Rows.Count;i++)
			{
				// Only non-empty fields are converted. Example: Row3Column1 = "12.5" sets row 3 to
				// month 4 with quantity 12.5. Text that fails to convert is dropped by the empty
				// catch and stays DBNull.
				if (Request.Form["Row"+i.ToString()+"Column1"]!=""&&Request.Form["Row"+i.ToString()+"Column1"]!=null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column1"].ToString()); 
					}
					catch
					{}
				}
				if (Request.Form["Row"+i.ToString()+"Column2"]!=""&&Request.Form["Row"+i.ToString()+"Column2"]!=null)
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

		#region Public Methods
		
		/// <summary>
		/// Inserts one row for each of the 12 months that has a quantity or an amount, using the
		/// year, area and product from Session["txtValue"]. Returns false without writing anything
		/// if that selection is missing.
		/// </summary>
		private bool SaveAddRecord()
		{
			decimal iQty=0;
			decimal dbMoney=0;
			float		iYear=2002;
			string strAreaID="";
			string		strProductClass="";
			string strUID="admin";
            int nNullCount = 0;
			//取回所选择的年份、地区和商品
			if (Session["txtValue"]!=null){				
				// The year is parsed as an int and stored in a float, so a non-numeric year throws
				// here before the connection is opened.
				iYear=int.Parse(((string[])Session["txtValue"])[0]);				
				strAreaID=((string[])Session["txtValue"])[1];
				strProductClass=((string[])Session["txtValue"])[2];
			}else
			{return false;}
			
			if(Session["uid"]!=null)
			{strUID=Session["uid"].ToString();}		              
			//创建sql查询声明
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();

			for(int i=0;i<12;i++)
			{
                nNullCount = 0;
				iQty=0;
				dbMoney=0;
				for (int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value)  
					{
						if (j==1)
						{
							iQty=Convert.ToDecimal(theDTable.Rows[i][j].ToString());							
						}
						else
						{
							dbMoney=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else
					{
                        nNullCount++;
					}
				}

                // A month is skipped only when both cells are DBNull. Example: quantity 10 with a
                // blank amount inserts quantity 10 and amount 0.
                if (nNullCount != 2)
                {
                    // Creation and modification dates are both today's short date string, and both
                    // users are the session uid.
                    cmd.CommandText = "insert into 销售订单_地区商品(商品代码,地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) "
                    + " values (@product,@area,@year,@month,@qty,@money,@created,@creator,@modified,@modifier)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@product", strProductClass));
                    cmd.Parameters.Add(new SqlParameter("@area", strAreaID));
                    cmd.Parameters.Add(new SqlParameter("@year", iYear));
                    cmd.Parameters.Add(new SqlParameter("@month", i + 1));
                    cmd.Parameters.Add(new SqlParameter("@qty", iQty));
                    cmd.Parameters.Add(new SqlParameter("@money", dbMoney));
                    cmd.Parameters.Add(new SqlParameter("@created", DateTime.Today.ToShortDateString()));
                    cmd.Parameters.Add(new SqlParameter("@creator", strUID));
                    cmd.Parameters.Add(new SqlParameter("@modified", DateTime.Today.ToShortDateString()));
                    cmd.Parameters.Add(new SqlParameter("@modifier", strUID));
                    try
                    {
                        cmd.ExecuteNonQuery();
                        DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 302, null, "增加表“销售订单_地区商品”中记录成功！");
                    }
                    catch (Exception ey)
                    {
                        // On the first failure the user is alerted and the method returns false.
                        // Months already inserted stay in the table, because the loop runs without
                        // a transaction.
                        JSUtil.Alert(this, "更新数据库出错！原因为：" + ey.Message.ToString());
                        sqlConnection1.Close();
                        return false;
                    }
                }
			}

			sqlConnection1.Close();
			return true;
		}


		/// <summary>
		/// 修改表“销售订单_地区商品”
		/// </summary>
		private bool SaveEditRecord()
		{
			decimal iQty=0;
			decimal dbMoney=0;
			int iYear=2002;
			string strAreaID="";
			string strProductClass="";

            int nNullCount = 0;
			
			string strUID="admin";
			int nEditCount=0;//修改次数
			
			//取回所选择的年份、地区和商品
			if (ViewState["strSelection"]!=null)
			{				
				iYear=int.Parse(((string[])ViewState["strSelection"])[0]);				
				strAreaID=((string[])ViewState["strSelection"])[1];
				strProductClass=((string[])ViewState["strSelection"])[2];
			}else
			{return false;}
			
			if(Session["uid"]!=null)
			{strUID=Session["uid"].ToString();}		              
			//创建sql查询声明
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			
			for(int i=0;i<12;i++)
			{
                nNullCount = 0;
				iQty=0;
				dbMoney=0;
				for (int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=System.DBNull.Value)  
					{
						if (j==1)
						{
							iQty=Convert.ToDecimal(theDTable.Rows[i][j].ToString());							
						}
						else
						{
							dbMoney=Convert.ToDecimal(theDTable.Rows[i][j].ToString());
						}
					}
					else
					{
                        nNullCount++;
					}
				}
				// A month with no stored row is inserted, unless both of its cells are blank.
				if (!InspectRepeatRecord(iYear,i+1,strAreaID,strProductClass))
				{
                    if (nNullCount != 2)
                    {
                        cmd.CommandText = "insert into 销售订单_地区商品(商品代码,地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) "
                        + " values (@product,@area,@year,@month,@qty,@money,@created,@creator,@modified,@modifier)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@product", strProductClass));
                        cmd.Parameters.Add(new SqlParameter("@area", strAreaID));
                        cmd.Parameters.Add(new SqlParameter("@year", iYear));
                        cmd.Parameters.Add(new SqlParameter("@month", i + 1));
                        cmd.Parameters.Add(new SqlParameter("@qty", iQty));
                        cmd.Parameters.Add(new SqlParameter("@money", dbMoney));
                        cmd.Parameters.Add(new SqlParameter("@created", DateTime.Today.ToShortDateString()));
                        cmd.Parameters.Add(new SqlParameter("@creator", strUID));
                        cmd.Parameters.Add(new SqlParameter("@modified", DateTime.Today.ToShortDateString()));
                        cmd.Parameters.Add(new SqlParameter("@modifier", strUID));
                        try
                        {
                            cmd.ExecuteNonQuery();
                            DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 268, null, "增加表“销售订单_地区商品”中记录成功！");
                        }
                        catch (Exception ey)
                        {
                            JSUtil.Alert(this, "更新数据库出错！原因为：" + ey.Message.ToString());
                            sqlConnection1.Close();
                            return false;
                        }
                    }
				}
				else
				{
					//修改m_nEditTimes的时候要读出原来的m_nEditTimes
                    if (IsEditedRecord(iYear, i + 1, strAreaID, strProductClass, iQty, dbMoney))
                    {
                        nEditCount = GetEditCount(iYear, i + 1, strAreaID, strProductClass);
                        cmd.CommandText = "update  销售订单_地区商品  set 预计销售数量=@qty,预计销售金额=@money "
                        + ",修改日期=@modified,修改人=@modifier,修改次数=@editcount where 地区编号=@area and 年=@year and 月=@month and 商品代码=@product ";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@qty", iQty));
                        cmd.Parameters.Add(new SqlParameter("@money", dbMoney));
                        cmd.Parameters.Add(new SqlParameter("@modified", DateTime.Today.ToShortDateString()));
                        cmd.Parameters.Add(new SqlParameter("@modifier", strUID));
                        cmd.Parameters.Add(new SqlParameter("@editcount", nEditCount));
                        cmd.Parameters.Add(new SqlParameter("@area", strAreaID));
                        cmd.Parameters.Add(new SqlParameter("@year", iYear));
                        cmd.Parameters.Add(new SqlParameter("@month", i + 1));
                        cmd.Parameters.Add(new SqlParameter("@product", strProductClass));
                        try
                        {
                            cmd.ExecuteNonQuery();
                            DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 302, null, "修改表“销售订单_地区商品”中记录成功！");
                        }
                        catch (Exception ey)
                        {
                            JSUtil.Alert(this, "更新数据库出错！原因为：" + ey.Message.ToString());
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
		/// 判断数据是否与数据库中的数据不同
		/// </summary>
		private bool IsEditedRecord(int iYear,int iMonth,string strAreaID,string strProductClass,decimal nNum,decimal nMoney)
		{
			bool bEdit=true;
			string strSql="select *  from   销售订单_地区商品   where 年={0} and 月={1} and   地区编号='{2}' " +
				"and  商品代码='{3}' and 预计销售数量={4} and 预计销售金额={5} ";
			strSql=string.Format(strSql,iYear,iMonth,SqlEscape(strAreaID),SqlEscape(strProductClass),nNum,nMoney);
			DBZenberia dbSql=new DBZenberia();
			if (dbSql.ExecuteSelectCommand (strSql," 销售订单_地区商品")<1)
			{
				return bEdit;
			}
			return false;
		}

		/// <summary>
		/// Returns true when at least one row exists for the year, month, area and product.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,int iMonth,string strSalesID,string strProductClass)
		{
			bool RepeatRecord=false;
			string SqlTxt="select  *  from   销售订单_地区商品   where 年={0} and 月={1} and 地区编号='{2}' " +
				"and  商品代码='{3}'";
			SqlTxt=string.Format(SqlTxt,iYear,iMonth,SqlEscape(strSalesID),SqlEscape(strProductClass));
			DBZenberia dbSql=new DBZenberia();
			if (dbSql.ExecuteSelectCommand (SqlTxt,"销售订单_地区商品")<1)
			{
				return RepeatRecord;
			}
			return true;		
		}

		/// <summary>
		/// Returns the stored edit count plus one, for example 3 becomes 4. With no matching row it
		/// returns 0. A null or unreadable count also gives 0, as does a value outside the Int16
		/// range, so such a row is written back as 0.
		/// </summary>
		private int GetEditCount(	int iYear,int iMonth,string strSalesID,string strProductClass)
		{
			string SqlTxt="select 修改次数  from   销售订单_地区商品   where 年={0} and 月={1} and 地区编号='{2}' " +
				"and  商品代码='{3}'";
			
			SqlTxt=string.Format(SqlTxt,iYear,iMonth,SqlEscape(strSalesID),SqlEscape(strProductClass));
			DBZenberia dbSql=new DBZenberia();
			if (dbSql.ExecuteSelectCommand (SqlTxt,"销售订单_地区商品")<1)
			{
				return 0;
			}
			DataTable CommisTable=dbSql.theDataSet.Tables["销售订单_地区商品"];
			int m_nEditTimes=0;
			try
			{
				m_nEditTimes=Convert.ToInt16(CommisTable.Rows[0]["修改次数"].ToString(),10);
				m_nEditTimes++;
			}
			catch
			{
				m_nEditTimes=0;
			}
			return m_nEditTimes;		
		}

		#endregion
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must attach the handlers before base.OnInit raises Init, otherwise
		/// areaclass_below_Init would not run on this request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areaclass_below_Init);
		}
		#endregion Web Form Designer generated code
		/// <summary>
		/// Runs during Init, before Page_Load, so strShowFileds is allocated before
		/// DataGridPro_Init writes into it. It also adds three bound columns whose DataField names
		/// match the aliases every query uses.
		/// </summary>
		private void areaclass_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth ="32,150,150";
			strShowFileds=new string[3];
			strShowFileds[0]="月份";
			strShowFileds[1]="数量";
			strShowFileds[2]="金额";
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn1=new BoundColumn();
				boundColumn1.HeaderText=strShowFileds[i];
				boundColumn1.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn1);
			}

		}
	}
}
