/*
 * Shows and edits twelve monthly forecast rows (quantity 数量 and amount 金额) of 销售订单_地区产品 for one
 * key of year, area number and material number, plus a final subtotal row. Page_Load checks the
 * login session, and a strLeft query value of the form "year;area;material" picks the key, which
 * is kept in ViewState and displayed. The Event query value then drives EventDealWith: Add and
 * Edit turn the grid into HTML inputs named RowjColumnk, and AddSave or EditSave read those posted
 * inputs back into theDTable through DataGridPro_TOtable before SaveAddRecord or SaveEditRecord
 * writes them. theDTable is the working table shared by every step. areaproduct_below_Init must
 * run before the rest, because it creates strShowFileds and the grid's bound columns.
 */
using System.Configuration;
using System;
using System.Drawing;
using System.Web;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	public class areaproduct_below : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtEditState;
		protected System.Web.UI.WebControls.TextBox txtAddState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Working table passed between steps; DataGridPro_Init and the Show methods replace it
		/// with query results, and DataGridPro_TOtable rebuilds it from the posted form.
		/// </summary>
		protected DataTable theDTable = new DataTable();
		/// <summary>
		/// Used only by CalculateSum, SaveAddRecord and SaveEditRecord, each of which opens and
		/// closes it within one call.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Created with the three column aliases in areaproduct_below_Init; DataGridPro_Init later
		/// overwrites the entries with full select expressions, after the bound columns have
		/// already taken the alias strings.
		/// </summary>
		protected System.String[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//用户没有登录，返回登录界面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End stops the request here, so nothing below runs for a visitor without
				// a uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// On the first GET the grid starts as an empty table with only its columns.
			if (!IsPostBack)
			{
				Session["Event"] = null;
				DataGridPro_Init();

				//清空左边删除边修改的control
				txtAddState.Text = "";
				txtEditState.Text = "";
			}

			// The key is split on ';', e.g. "2003;A01;M001" gives index 0 year, 1 area number, 2
			// material number; it is kept in ViewState so later Edit and EditSave postbacks can
			// reuse it.
			if (Request.QueryString["strLeft"] != null)
			{
				if (Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					DataGridPro_Init();
					txtEditState.Text = "";
					txtAddState.Text = "";
				}
				else
				{
					System.String[] sOutputFields;
					sOutputFields = (Request.QueryString["strLeft"]).Split(';');
					this.ViewState.Add("strSelection", sOutputFields);

					DataGridPro_ShowALL(sOutputFields);

					txtEditState.Text = "";
					txtAddState.Text = "";

				}
			}
			// Runs on every request after strLeft handling, so an Event in the same query string
			// acts on the key just stored.
			EventDealWith();
		}
		/// <summary>
		/// 事件处理函数。
		/// </summary>
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] != null)
			{
                switch (Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						// Points the form's action back at the page without a query string, so the
						// next postback carries no Event or strLeft.
						JSUtil.ExecuteBlock(this, "areaproduct_below.action=\"areaproduct_below.aspx\"");
						txtEditState.Text = "";
						txtAddState.Text = "";
						// The saves read theDTable, so the posted inputs must be copied into it
						// first.
						DataGridPro_TOtable();
						if (SaveAddRecord())
						{

							String[] CodeSave = new String[3];
							// Redisplays the rows just saved, using the same Session key that
							// SaveAddRecord used, then reloads the top frame and resubmits the
							// main and left frames with Event=ShowAll.
							CodeSave = ((String[])Session["txtValue"]);
							DataGridPro_ShowALL(CodeSave);

							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='areaproduct_top.aspx'");
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].areaproduct_main.action=\"areaproduct_main.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].areaproduct_main");

							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].areaproduct_left.action=\"areaproduct_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].areaproduct_left");

						}
						break;
					case "EditSave":
						JSUtil.ExecuteBlock(this, "areaproduct_below.action=\"areaproduct_below.aspx\"");
						txtEditState.Text = "";
						txtAddState.Text = "";
						DataGridPro_TOtable();
						if (SaveEditRecord())
						{

							// Redisplays using the ViewState key that SaveEditRecord saved under;
							// only the top and left frames are refreshed here.
							DataGridPro_ShowALL((String[])ViewState["strSelection"]);

							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='areaproduct_top.aspx'");

							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].areaproduct_left.action=\"areaproduct_left.aspx?Event=ShowAll\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].areaproduct_left");

						}
						break;

					case "Add":
						JSUtil.ExecuteBlock(this, "areaproduct_below.action=\"areaproduct_below.aspx\"");
						// Add mode: an empty schema gets 13 blank rows (12 months plus the
						// subtotal slot), and DataGridPro_Text turns them into inputs.
						txtAddState.Text = "Yes";
						txtEditState.Text = "";
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;

					case "Edit":
						JSUtil.ExecuteBlock(this, "areaproduct_below.action=\"areaproduct_below.aspx\"");
						// Edit needs a selected key; AutoGenMonth builds all twelve months so
						// months missing in the database still get input boxes.
						if (ViewState["strSelection"] != null)
						{
							System.String[] strTemp = new String[3];
							strTemp = ((string[])ViewState["strSelection"]);
							AutoGenMonth(strTemp);
							DataGridPro_Text();

							txtEditState.Text = "Yes";
							txtAddState.Text = "";
						}



						break;
				}
			}
		}
		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlEscape(string value)
		{
			// Doubles each single quote so values fit inside quoted SQL literals, e.g. a'b becomes
			// a''b; null passes through, and String.Format prints it as empty.
			return value == null ? null : value.Replace("'", "''");
		}
		/// <summary>
		/// strTemp needs at least three entries (year, area, material). Only months stored in the
		/// database appear, followed by the sum row, so the row count varies with the data.
		/// </summary>
		private void DataGridPro_ShowALL(System.String[] strTemp)
		{
			String str = String.Format
				("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_地区产品  where 年='{0}' and  地区编号='{1}' and 物料编号='{2}'", SqlEscape(strTemp[0]), SqlEscape(strTemp[1]), SqlEscape(strTemp[2]));
			DBZenberia DBZenberia1 = new DBZenberia();
			DBZenberia1.ExecuteSelectCommand(str, "销售订单_地区产品");
			theDTable = DBZenberia1.theDataSet.Tables["销售订单_地区产品"];


			CalculateSum(strTemp);

			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// Produces exactly twelve month rows plus the sum row, the 13-row shape that
		/// DataGridPro_Text and DataGridPro_TOtable expect.
		/// </summary>
		private void AutoGenMonth(System.String[] strTemp)
		{

			//为初始化创建一个空表
			DataGridPro_Init();
			theDTable.Rows.Clear();

			for (int i = 0; i < 12; i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}


			//获得相应月份的表
			String str = String.Format
				("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_地区产品  where 年='{0}' and  地区编号='{1}' and 物料编号='{2}'", SqlEscape(strTemp[0]), SqlEscape(strTemp[1]), SqlEscape(strTemp[2]));
			DBZenberia DBZenberia1 = new DBZenberia();
			DBZenberia1.ExecuteSelectCommand(str, "销售订单_地区产品");
			DataTable DTable1;
			DTable1 = DBZenberia1.theDataSet.Tables["销售订单_地区产品"];


			for (int i = 0; i < 12; i++)
			{
				// Rows are numbered 1 to 12; matching below compares ToString values, so a stored
				// 月 of 3 fills row index 2, and months with no stored row keep empty cells.
				theDTable.Rows[i][0] = i + 1;
			}
			for (int l = 0; l < 12; l++)
			{
				for (int m = 0; m < DTable1.Rows.Count; m++)
				{
					if (theDTable.Rows[l][0].ToString() == DTable1.Rows[m][0].ToString())
					{
						theDTable.Rows[l][1] = DTable1.Rows[m][1];
						theDTable.Rows[l][2] = DTable1.Rows[m][2];
					}

				}

			}

			//统计合计
			CalculateSum(strTemp);

			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// 统计合计
		/// </summary>
		private void CalculateSum(System.String[] strTemp)
		{
			SqlDataReader theSqlDataReader;
			SqlCommand thesqlcommand = new SqlCommand();
			thesqlcommand.Connection = sqlConnection1;
			// Closing first keeps Open from throwing if an earlier step left the connection open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			thesqlcommand.CommandText = String.Format("select sum(预计销售数量),sum(预计销售金额)  from 销售订单_地区产品  where   年='{0}'  and  地区编号='{1}' and  物料编号='{2}'", SqlEscape(strTemp[0]), SqlEscape(strTemp[1]), SqlEscape(strTemp[2]));
			theSqlDataReader = thesqlcommand.ExecuteReader();
			// An aggregate without GROUP BY returns one row even when nothing matches, with NULL
			// sums; any parse failure below leaves that cell empty, but the row is still added.
			if (theSqlDataReader.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());

				try
				{
					theDTable.Rows[theDTable.Rows.Count - 1][1] = decimal.Parse(GNUtil.GetValidFigure(theSqlDataReader[0].ToString()));
				}
				catch
				{
				}

				try
				{
					theDTable.Rows[theDTable.Rows.Count - 1][2] = decimal.Parse(GNUtil.GetValidFigure(theSqlDataReader[1].ToString()));
				}
				catch
				{
				}

			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// datagrid初始化
		/// </summary>
		private void DataGridPro_Init()
		{
			// Builds "select top 0 月 as 月份,... from 销售订单_地区产品", which returns no rows and only the
			// column layout.
			strShowFileds[0] = "销售订单_地区产品.月  as   月份";
			strShowFileds[1] = "销售订单_地区产品.预计销售数量  as  数量";
			strShowFileds[2] = "销售订单_地区产品.预计销售金额  as  金额";

			String str = "select top 0 " + strShowFileds[0];
			for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
				str += "," + strShowFileds[i];
			str += "  from  销售订单_地区产品";

			DBZenberia DBZenberia1 = new DBZenberia();
			DBZenberia1.ExecuteSelectCommand(str, "销售订单_地区产品");

			// The old table is emptied before the reference moves to the new, empty result table.
			theDTable.Clear();
			theDTable = DBZenberia1.theDataSet.Tables["销售订单_地区产品"];

			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// 用于增加记录时，为datatable增加记录，与DataGridPro_TOtable配合使用。
		/// </summary>
		private void DataGridPro_AddRows()
		{
			// Twelve month rows plus the last row, which DataGridPro_Text treats as the subtotal.
			for (int m = 0; m < 13; m++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
		}
		/// <summary>
		/// 展示dataGrid.
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			// Binds the table, then gives every item a 22-unit height and a centered first cell;
			// the last item's first cell is always painted violet and labelled 小计, whatever that
			// row holds. With no rows nothing is styled.
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();

			for (int i = 0; i < DT.Rows.Count; i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height = System.Web.UI.WebControls.Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
				DataGridPro1.theDataGrid.Items[DT.Rows.Count - 1].Cells[0].BackColor = Color.Violet;
				DataGridPro1.theDataGrid.Items[DT.Rows.Count - 1].Cells[0].Text = "小计";
			}

		}
		/// <summary>
		/// 使生成的DataGrid在改表时可编辑;为TextBox增加控制数字的属性；以TextBox 形式表示
		/// </summary>
		private void DataGridPro_Text()
		{
			// Rebinds, then replaces each cell's text with an HTML input named Row{j}Column{k},
			// e.g. Row2Column1 for March quantity; DataGridPro_TOtable reads those same names back
			// from Request.Form.
			ShowDataGrid(theDTable);
			String name = "";
			for (int i = DataGridPro1.theDataGrid.Items.Count - 1, j = 0; j <= i; j++)
			{
				for (int k = 0; k < DataGridPro1.theDataGrid.Columns.Count; k++)
				{
					name = "Row" + j.ToString() + "Column" + k.ToString();
					//每行第一列为不可写列，而且只有这一列用的时td输出
					if (j == i)
					{
						//小计行只有第一列显示为“小计”字样，其他显示合计。 -----2004-1-3
						DataGridPro1.theDataGrid.Items[i].Cells[0].Text = "小计";
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
						DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor = Color.Violet;
						//小计行数量
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text = String.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; "" readOnly=""true""  value=""{1}""  type=""text"">", "Row" + i.ToString() + "Column1", theDTable.Rows[i][1].ToString());
						//小计行金额
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text = String.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; "" readOnly=""true""  value=""{1}""  type=""text"">", "Row" + i.ToString() + "Column2", theDTable.Rows[i][2].ToString());

						// The subtotal row gets read-only inputs showing the sums, and break
						// leaves the column loop because that row is finished.
						break;
					}
					// Column 0 shows the stored month or, when blank as in Add mode, j + 1, so row
					// 0 shows "1".
					if (k == 0)
					{
						DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor = Color.LightBlue;
						DataGridPro1.theDataGrid.Items[j].Cells[0].Style.Add("TEXT-ALIGN", "center");
						if (theDTable.Rows[j][k].ToString() != "" && theDTable.Rows[j][k].ToString() != null)
						{
							DataGridPro1.theDataGrid.Items[j].Cells[0].Text = theDTable.Rows[j][k].ToString();
						}
						else
						{
							DataGridPro1.theDataGrid.Items[j].Cells[0].Text = Convert.ToString(j + 1, 10);
						}
					}
					else if (k == 1)
					{
						//改变DataGridPro1每一行的列数,并为每一行带数据的单元格转换成可写入的
						DataGridPro1.theDataGrid.Items[j].Cells[k].Text = String.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;"" value=""{1}""  type=""text"" title=""输入数量"" maxLength=""8"" onchange=""return numOnchange()""   onkeydown=""return MyOnKeyDown()""   onkeyup=""return MyOnKeyUp()"">", name, theDTable.Rows[j][k].ToString());
					}
					else
					{
						//改变DataGridPro1每一行的列数,并为每一行带数据的单元格转换成可写入的
						DataGridPro1.theDataGrid.Items[j].Cells[k].Text = String.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;"" value=""{1}""  type=""text"" title=""输入金额"" maxLength=""8"" onchange=""return moneyOnchange()""   onkeydown=""return MyOnKeyDown()""   onkeyup=""return MyOnKeyUp()"">", name, theDTable.Rows[j][k].ToString());
					}
				}
			}
		}
		/// <summary>
		/// 把DataGrid中的数据导入到相应的table中。用于文本框变为静态的状态。
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// Rebuilds typed columns and creates one row per grid item except the last, e.g. 13
			// items give 12 rows, so the subtotal inputs are never read back.
			theDTable.Clear();
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new DataColumn("月份", typeof(int)));
			theDTable.Columns.Add(new DataColumn("数量", typeof(decimal)));
			theDTable.Columns.Add(new DataColumn("金额", typeof(decimal)));

			for (int i = DataGridPro1.theDataGrid.Items.Count - 1, j = 0; j < i; j++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}

			for (int m = 0; m < theDTable.Rows.Count; m++)
			{

				// A month number is set only when one of its inputs is non-empty; unparseable
				// entries are swallowed and leave the cell DBNull, which the saves treat as no
				// value.
				if (Request.Form["Row" + m.ToString() + "Column1"] != "" && Request.Form["Row" + m.ToString() + "Column1"] != null)
				{
					try
					{
						theDTable.Rows[m][0] = m + 1;
						theDTable.Rows[m][1] = Convert.ToDecimal(Request.Form["Row" + m.ToString() + "Column1"].ToString());
					}
					catch
					{
					}
				}
				if (Request.Form["Row" + m.ToString() + "Column2"] != "" && Request.Form["Row" + m.ToString() + "Column2"] != null)
				{
					try
					{
						theDTable.Rows[m][0] = m + 1;
						theDTable.Rows[m][2] = Convert.ToDecimal(Request.Form["Row" + m.ToString() + "Column2"].ToString());
					}
					catch
					{
					}
				}
			}

		}



		/// <summary>
		/// 保存增加记录
		/// </summary>
		/// <returns></returns>
		private bool SaveAddRecord()
		{
			// Needs theDTable to hold at least twelve rows from DataGridPro_TOtable, since Rows[q]
			// is indexed for q up to 11.
			decimal nNum = 0;
			decimal nMoney = 0;
			float iYear = 2002;
			string strAreaID = "";
			string strProductID = "";
			String strCheckman = "admin";
			int ble = 0;


			// The key comes from Session["txtValue"] as year, area and material; without it
			// nothing is saved and false is returned.
			if (Session["txtValue"] != null)
			{
				iYear = int.Parse(((string[])Session["txtValue"])[0]);
				strAreaID = ((string[])Session["txtValue"])[1];
				strProductID = ((string[])Session["txtValue"])[2];
			}
			else
			{
				return false;
			}
			if (Session["uid"] != null)
			{
				strCheckman = Session["uid"].ToString();
			}


			SqlCommand thesqlcommand = new SqlCommand();
			thesqlcommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			//把输入的datagrid中的表格映射到一个datatable.再把datatable的数据保存在数据库中

			for (int q = 0; q < 12; q++)
			{
				// ble counts empty cells in the month; 2 means both are empty and the month is
				// skipped, and otherwise a missing value is written as 0, e.g. quantity 5 with
				// blank amount inserts 5 and 0.
				ble = 0;
				nNum = 0;
				nMoney = 0;

				for (int n = 1; n < 3; n++)
				{

					if (theDTable.Rows[q][n] != System.DBNull.Value)
					{

						if (n == 1)
						{
							nNum = Convert.ToDecimal(theDTable.Rows[q][n].ToString());
						}
						else
						{
							nMoney = Convert.ToDecimal(theDTable.Rows[q][n].ToString());
						}

					}
					else
					{
						ble++;
					}
				}

				if (ble != 2)
				{
					thesqlcommand.CommandText = String.Format("insert into 销售订单_地区产品(物料编号,地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')", SqlEscape(strProductID), SqlEscape(strAreaID), iYear, q + 1, nNum, nMoney, DateTime.Today.ToShortDateString(), SqlEscape(strCheckman), DateTime.Today.ToShortDateString(), SqlEscape(strCheckman));
					try
					{
						thesqlcommand.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, (int)SYSDataDictionary.SYS_EVENTS.SYS_MODIFY, null, "增加表“销售订单_地区产品”中记录成功！");
					}
					catch (System.Exception ex)
					{
						// On the first failing insert the user is alerted and false is returned;
						// months inserted earlier stay in the table.
						JSUtil.Alert(this, "更新数据库出错！原因为：" + ex.Message.ToString());
						sqlConnection1.Close();
						return false;
					}
				}
			}

			sqlConnection1.Close();
			return true;

		}
		/// <summary>
		/// 保存修改后的记录
		/// </summary>
		/// <returns></returns>
		private bool SaveEditRecord()
		{
			// Edit save keyed by the ViewState selection: each month with no stored row is
			// inserted when it has a value, and each stored row whose values differ from the form
			// is updated with its change counter raised. Stored rows are never deleted.
			decimal nNum = 0;
			decimal nMoney = 0;
			int iYear = 2002;
			string strAreaID = "";
			string strProductID = "";
			String strCheckman = "admin";

			int ble = 0;

			if (ViewState["strSelection"] != null)
			{
				iYear = int.Parse(((string[])ViewState["strSelection"])[0]);
				strAreaID = ((string[])ViewState["strSelection"])[1];
				strProductID = ((string[])ViewState["strSelection"])[2];
			}
			else
			{
				return false;
			}
			if (Session["uid"] != null)
			{
				strCheckman = Session["uid"].ToString();
			}


			SqlCommand thesqlcommand = new SqlCommand();
			thesqlcommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			//把输入的datagrid中的表格映射到一个datatable.再把datatable的数据保存在数据库中

			for (int q = 0; q < 12; q++)
			{
				int bla1 = 0;

				nNum = 0;
				nMoney = 0;

				for (int n = 1; n < 3; n++)
				{
					if (theDTable.Rows[q][n] != System.DBNull.Value)
					{
						if (n == 1)
						{
							nNum = Convert.ToDecimal(theDTable.Rows[q][n].ToString());
						}
						else
						{
							nMoney = Convert.ToDecimal(theDTable.Rows[q][n].ToString());
						}
					}
					else
					{
						bla1++;
					}
				}

				//insert
				//判断datagrid里的数据插到表里时候有重复.没有的话既可以执行插入操作

				if (!InspectRepeatRecord(iYear, q + 1, strAreaID, strProductID))
				{
					if (bla1 != 2)
					{
						thesqlcommand.CommandText = String.Format("insert into 销售订单_地区产品(物料编号,地区编号,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}','{1}',{2},{3},{4},{5},'{6}','{7}','{8}','{9}')", SqlEscape(strProductID), SqlEscape(strAreaID), iYear, q + 1, nNum, nMoney, DateTime.Today.ToShortDateString(), SqlEscape(strCheckman), DateTime.Today.ToShortDateString(), SqlEscape(strCheckman));
						try
						{
							thesqlcommand.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, (int)SYSDataDictionary.SYS_EVENTS.SYS_INSERT, null, "增加表“销售订单_地区产品”中记录成功！");
						}
						catch (System.Exception ex)
						{
							JSUtil.Alert(this, "更新数据库出错！原因为：" + ex.Message.ToString());
							sqlConnection1.Close();
							return false;
						}
					}
				}
				else//说明数据库此表中存在记录
				{
					// Example: stored 10 and 100, form 12 and 100, so no exact match exists, the
					// row is updated to 12 and 修改次数 goes up by one; if the form still shows 10 and
					// 100, nothing is written. A stored month whose inputs are now both blank is
					// compared as 0 and 0.
					if (IsEditedRecord(iYear, q + 1, strAreaID, strProductID, nNum, nMoney)) //说明数据库此表的记录被修改
					{
						ble = GetEditCount(iYear, q + 1, strAreaID, strProductID);
						thesqlcommand.CommandText = String.Format("update  销售订单_地区产品  set 预计销售数量={0},预计销售金额={1},修改日期='{2}',修改人='{3}',修改次数={4} where 地区编号='{5}' and 年={6} and 月={7} and 物料编号='{8}' ", nNum, nMoney, DateTime.Today.ToShortDateString(), SqlEscape(strCheckman), ble, SqlEscape(strAreaID), iYear, q + 1, SqlEscape(strProductID));
						try
						{
							thesqlcommand.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, (int)SYSDataDictionary.SYS_EVENTS.SYS_MODIFY, null, "修改表“销售订单_地区产品”中记录成功！");
						}
						catch (System.Exception ex)
						{
							JSUtil.Alert(this, "更新数据库出错！原因为：" + ex.Message.ToString());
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
		/// Returns true when no row matches the key together with exactly this quantity and amount,
		/// meaning the stored values differ from the ones given.
		/// </summary>
		private bool IsEditedRecord(int iYear, int iMonth, string strAreaID, string strProductID, decimal nNum, decimal nMoney)
		{
			bool bIsEdit = true;


			string strSQLCmd = "select *  from   销售订单_地区产品   where 年={0} and 月={1} and   地区编号='{2}' and  物料编号='{3}' and 预计销售数量={4} and 预计销售金额={5} ";

			strSQLCmd = String.Format(strSQLCmd, iYear, iMonth, SqlEscape(strAreaID), SqlEscape(strProductID), nNum, nMoney);

			DBZenberia DBZenberia1 = new DBZenberia();


			if (DBZenberia1.ExecuteSelectCommand(strSQLCmd, " 销售订单_地区产品") < 1) //说明没有记录
			{

				return bIsEdit;
			}
			else//说明有记录
			{

				return false;
			}
		}

		/// <summary>
		/// Returns true when at least one row exists for the year, month, area and material,
		/// whatever its values.
		/// </summary>
		private bool InspectRepeatRecord(int iYear, int iMonth, string strAreaID, string strProductID)
		{
			bool bIsRepeat = false;

			string strSQLCmd = "select  *  from   销售订单_地区产品   where 年={0} and 月={1} and 地区编号='{2}' and  物料编号='{3}'";

			strSQLCmd = String.Format(strSQLCmd, iYear, iMonth, SqlEscape(strAreaID), SqlEscape(strProductID));
			DBZenberia DBZenberia1 = new DBZenberia();


			if (DBZenberia1.ExecuteSelectCommand(strSQLCmd, "销售订单_地区产品") < 1) //说明没有记录
			{

				return bIsRepeat;
			}
			else//说明有记录
			{

				return true;
			}
		}
		/// <summary>
		/// 获取改动次数
		/// </summary>
		/// <param name="iYear"></param>
		/// <param name="iMonth"></param>
		/// <param name="strAreaID"></param>
		/// <param name="strProductID"></param>
		/// <returns></returns>
		private int GetEditCount(int iYear, int iMonth, string strAreaID, string strProductID)
		{
			// Returns the stored 修改次数 plus one, e.g. 3 gives 4. An empty value or one outside
			// Int16 range makes the conversion throw and gives 0, and no matching row also gives
			// 0.
			string strSQLCmd = "select 修改次数  from   销售订单_地区产品   where 年={0} and 月={1} and 地区编号='{2}' and  物料编号='{3}'";
			int EditCount;
			strSQLCmd = String.Format(strSQLCmd, iYear, iMonth, SqlEscape(strAreaID), SqlEscape(strProductID));
			DBZenberia DBZenberia1 = new DBZenberia();
			DataTable DTable1;
			if (DBZenberia1.ExecuteSelectCommand(strSQLCmd, "销售订单_地区产品") >= 1)
			{
				DTable1 = DBZenberia1.theDataSet.Tables["销售订单_地区产品"];

				try
				{
					EditCount = Convert.ToInt16(DTable1.Rows[0]["修改次数"].ToString(), 10);
					EditCount++;
				}
				catch
				{
					EditCount = 0;
				}

				return EditCount;
			}
			else
			{
				return 0;
			}
		}





		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches the Load and Init handlers before base.OnInit raises Init,
		/// so areaproduct_below_Init runs during this phase.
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
			this.Init += new System.EventHandler(this.areaproduct_below_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load and adds three bound columns whose DataField
		/// values match the aliases 月份, 数量 and 金额 in every select; szColumnsWidth gives their
		/// widths in order.
		/// </summary>
		private void areaproduct_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "32,150,150";
			strShowFileds = new String[3];
			strShowFileds[0] = "月份";
			strShowFileds[1] = "数量";
			strShowFileds[2] = "金额";
			for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
			{
				BoundColumn theBoundColumn = new BoundColumn();

				theBoundColumn.HeaderText = strShowFileds[i];
				theBoundColumn.DataField = strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
			}
		}
	}
}
