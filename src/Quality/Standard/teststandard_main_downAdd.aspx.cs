/*
 * Backs an editable grid where a user enters sampling ranges (start and end receipt quantity,
 * sample size, accept and reject counts) under a level and quality value kept in
 * Session["strMatter"], then saves them as one header row plus detail rows. On the first request
 * the table schema is loaded from the database with one blank row and kept in ViewState. Each
 * later request copies the posted text boxes back into that table and then re-renders them.
 * Commands arrive through Session["Event"]: delete a row, add a row, or validate and save in a
 * single transaction. Page init must run before load, because it rewrites the field list that the
 * schema query uses.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.Sql;
using System.Data.SqlClient;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// teststandard_main_downAdd 的摘要说明。
	/// </summary>
	public class teststandard_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the six grid field names at init; entries 1-3 are then turned into "dbcolumn as
		/// gridname" aliases, so DataGridPro_Init's select returns database columns under the
		/// grid's names.
		/// </summary>
		protected string[] strShowFields;

		/// <summary>
		/// Working table whose column indexes match the grid columns 0-5, followed by two extra key
		/// columns that are not shown; it is carried between requests in ViewState.
		/// </summary>
		protected System.Data.DataTable DTable;

		/// <summary>
		/// 屏幕显示 DataGridPro
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			// Renumbers the 行号 column 1..n on every bind, so after a delete the rows close up, for
			// example 1,2,4 becomes 1,2,3.
			for(int i = 1;i <= DT.Rows.Count;i++)
			{
				DT.Rows[i - 1]["行号"] = i;
			}
			
		    DataGridPro1.DataSource = DT ;
			DataGridPro1.DataBind() ;
		}

		private void DataGridPro_Init()
		{		
			// "top 0" returns no data, only the column schema, which gives an empty typed table.
			string sqlComm = "select top 0 " + strShowFields[0];
			for (int i = 1; i <= strShowFields.GetUpperBound(0); i++)
			{
				sqlComm = sqlComm + "," + strShowFields[i];
			}
			// The two trailing columns make DTable two columns wider than the grid; AddSave's
			// "Columns.Count - 2" depends on this.
			sqlComm += ",检验水平编号,主表行号 from 质量检验_抽样子表";
			brametra.DBZenberia db = new brametra.DBZenberia();
			db.ExecuteSelectCommand(sqlComm,"质量检验_抽样子表");
			DTable = db.theDataSet.Tables["质量检验_抽样子表"];
			// One blank row gives the user an input line on the first view.
			DTable.Rows.Add(DTable.NewRow());
			ShowDataGrid(DTable);
			ViewState["DTable"] = DTable;
		}

		private void DataGridPro_Text()
		{
			// Rebinding first recreates the grid items, so the cell changes below apply to the
			// current rows.
			ShowDataGrid(DTable);

			string strLocation = "";
			double result = 0;
			//修改
			for(int iRow = 0;iRow < DataGridPro1.theDataGrid.Items.Count;iRow++)
			{
				for(int ji = 0;ji < DataGridPro1.theDataGrid.Columns.Count;ji++)
				{
					// The name "Name{row}Row{col}" is the key that DataGridPro_TOtable,
					// DataGridPro_DelRow and AddSave's focus scripts use to find a cell.
					strLocation = "Name" + iRow.ToString() + "Row" + ji.ToString();
					if(ji == 0)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[iRow].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						// Only column 0 gets this id, and DataGridPro_DelRow compares the posted
						// location against the "Name{i}Row0" form.
						DataGridPro1.theDataGrid.Items[iRow].Cells[0].Attributes.Add("id",strLocation);
						DataGridPro1.theDataGrid.Items[iRow].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[iRow].Cells[0].BackColor = System.Drawing.Color.LightSkyBlue;
					}
					else
					{
						try
						{
							// When the cast throws, result keeps its earlier value; it is only
							// used when the cell text contains a decimal point.
							result = (double)DTable.Rows[iRow][ji];
						}
						catch
						{

						}
						// Each data cell is replaced by a text input named with strLocation; a
						// value with a decimal point is rounded to two places, for example 3.14159
						// is shown as 3.14, and whole values are shown as stored.
						DataGridPro1.theDataGrid.Items[iRow].Cells[ji].Text = 
						"<INPUT name=\"" + strLocation + "\"" + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; TEXT-ALIGN: right;  WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;\"" +
						" value=" + "\"" + (DTable.Rows[iRow][ji].ToString().IndexOf(".") == -1 ?DTable.Rows[iRow][ji].ToString() : Math.Round(result,2).ToString()) + "\"" +
						"  type=\"text\" maxLength=\"8\" title=\"输入数量\""  +
						"  onchange=\"return QuantityOnchange()\" " +
						"  onkeydown=\"return KeyBoardOnKeyDown()\" " +
						"  onkeyup=\"return KeyBoardOnKeyUp()\"" + " >";			
					}
				}
			}
		}

		private void DataGridPro_TOtable()
		{
			// Returns with no change when ViewState has no table yet.
			if(ViewState["DTable"] == null)
			{
				return;
			}
			DTable = (DataTable)ViewState["DTable"];
			for(int k = 0;k < DataGridPro1.theDataGrid.Items.Count;k++)
			{
				// Starts at column 1 because column 0 is the read-only row number, which has no
				// input.
				for(int ji = 1;ji < DataGridPro1.theDataGrid.Columns.Count;ji++)
				{
					if(Request.Form["Name" + k.ToString() + "Row" + ji.ToString()] != null &&
						Request.Form["Name" + k.ToString() + "Row" + ji.ToString()].ToString() != "")
					{
						try
						{
							// Values are parsed as float; the first value that fails raises an
							// alert and stops the copy, so later cells keep their ViewState values
							// for this request.
							DTable.Rows[k][ji] = Convert.ToSingle(Request.Form["Name" + k.ToString() + "Row" + ji.ToString()]);
						}
						catch
						{
							JSUtil.Alert(this,"输入数据格式错误，已被清空！");
							return;
						}
					}
					else
					{
						// A blank or missing input clears the cell, so IsHaveRecord and AddSave
						// treat it as not entered.
						DTable.Rows[k][ji] = System.DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// 删除行
		/// </summary>
		/// <param name="strLocation">触发删除操作的当前行</param>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable = (DataTable)ViewState["DTable"];
			if(DTable.Rows.Count < 1)
			{
				return;
			}
			for(int iRow = 0;iRow < DTable.Rows.Count;iRow++)
			{
				// Finds the row whose first-cell id matches the posted location; if no row
				// matches, nothing is removed.
				if("Name" + iRow.ToString() + "Row0" == strLocation)
				{
					DTable.Rows.RemoveAt(iRow);
					ShowDataGrid(DTable);
					return ;
				}
			}
		}


		/// <summary>
		/// 判断是否录入了最少的一行信息
		/// </summary>
		/// <returns>true表示录入了最少的一行纪录，false表示没有有录入了最少的一行纪录</returns>
		private bool IsHaveRecord()
		{
			bool bIs = false;
			// Returns true once any single row has all five fields filled; rows that are only
			// partly filled do not count.
			for(int i = 0;i < DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["起始收料数量"].ToString() != "" &&
					DTable.Rows[i]["截止收料数量"].ToString() != "" &&
					DTable.Rows[i]["抽检样本数量"].ToString() != "" &&
					DTable.Rows[i]["合格数量"].ToString() != "" &&
					DTable.Rows[i]["不合格数量"].ToString() != "" )
				{
					bIs = true;
				}
			}

			if(bIs == false)
			{
				JSUtil.Alert(this,"至少应输入一行完整的明细后才可保存！");
			}

			return bIs;
		}

	    /// <summary>
	    /// Connection string is read from the BrametraSqlConnectionString application setting; the
	    /// connection is opened only for the save transaction.
	    /// </summary>
	    protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Header row number read back by AddSave and used by Page_Load to build the show-page
		/// URLs.
		/// </summary>
		private string strCheck = "";
		private int AddSave()
		{
            // Returns 0 on success and -1 on any validation or database failure; the caller
            // reports failures to the top frame.
            if (!IsHaveRecord())
			{
				return -1;
			}

			int i;

			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;

			SqlDataReader myreader;
			string[] selectMaters = (string[])Session["strMatter"];
			sqlConnection1.Close();
			// Index 0 is the level and index 1 the quality value; if either is empty, nothing is
			// saved and -1 is returned.
			if(selectMaters[0]!="" && selectMaters[1]!="")
			{
				for(i=0;i < DTable.Rows.Count;i++)
				{
					// A row with any field entered must have all of columns 1-5 filled and
					// numeric; fully blank rows are skipped.
					if(DTable.Rows[i]["起始收料数量"].ToString() != "" ||
						DTable.Rows[i]["截止收料数量"].ToString() != "" ||
						DTable.Rows[i]["抽检样本数量"].ToString() != "" ||
						DTable.Rows[i]["合格数量"].ToString() != "" ||
						DTable.Rows[i]["不合格数量"].ToString() != "" )
					{
						//判断数值录入是否符合格式要求
						for(int ji = 1;ji < DTable.Columns.Count - 2; ji++)
						{	
							if(DTable.Rows[i][ji].ToString() == "")
							{
								JSUtil.Alert(this,"此栏必须输入！");
								JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name" + i.ToString() + "Row" + ji.ToString() + "'].focus()\",200)");
								return -1;
							}
							try
							{
								Convert.ToSingle(DTable.Rows[i][ji]);
							}
							catch
							{
								JSUtil.Alert(this,"输入数据格式错误！");
								JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name" + i.ToString() + "Row" + ji.ToString() + "'].focus()\",200)");
								JSUtil.ExecuteStartup(this,"document.all['Name" + i.ToString() + "Row" + ji.ToString() + "'].select()");
								return -1;
							}
						}//内部循环
					}
					// Start must not exceed end, for example 60 to 50 fails, and focus moves to
					// the end field (column 2).
					if(DTable.Rows[i]["起始收料数量"].ToString() != "" &&
						DTable.Rows[i]["截止收料数量"].ToString() != "" &&
						Convert.ToSingle(DTable.Rows[i]["起始收料数量"]) > Convert.ToSingle(DTable.Rows[i]["截止收料数量"]))
					{
						JSUtil.Alert(this,"输入数据范围出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name" + i.ToString() + "Row2'].focus()\",200)");
						return -1;
					}
					// Rejects an accepted count larger than the rejected count and focuses column
					// 5.
					if(DTable.Rows[i]["合格数量"].ToString() != "" &&
						DTable.Rows[i]["不合格数量"].ToString() != "" &&
						Convert.ToSingle(DTable.Rows[i]["合格数量"]) > Convert.ToSingle(DTable.Rows[i]["不合格数量"]))
					{
						JSUtil.Alert(this,"输入数据范围出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name" + i.ToString() + "Row5'].focus()\",200)");
						return -1;
					}
					// Ranges may not overlap the row before: with row 0 at 1-50, a row 1 start of
					// 40 fails, while 50 passes because only "less than" is rejected.
					if(i > 0 && 
						DTable.Rows[i - 1]["截止收料数量"].ToString() != "" &&
						DTable.Rows[i]["起始收料数量"].ToString() != "" &&
						Convert.ToSingle(DTable.Rows[i]["起始收料数量"]) < Convert.ToSingle(DTable.Rows[i - 1]["截止收料数量"]))
					{
						JSUtil.Alert(this,"输入数据范围出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name" + i.ToString() + "Row1'].focus()\",200)");
						return -1;
					}
				}
				
				// The header and all detail inserts share one transaction, so a failed detail
				// insert also rolls back the header.
				sqlConnection1.Open();
				SqlTransaction tran = sqlConnection1.BeginTransaction();
				mycommand.Transaction = tran;
				// The header row number is computed as max(行号)+1 inside the same insert; the first
				// standard of an empty table gets 1.
				mycommand.CommandText= "insert into 质量检验_抽样主表(检验水平编号,合格质量水平,行号)"
					+ " (select @level ,@quality, isnull(max (行号),0)+1 from 质量检验_抽样主表)";
				mycommand.Parameters.Clear();
				mycommand.Parameters.Add(new SqlParameter("@level", selectMaters[0]));
				mycommand.Parameters.Add(new SqlParameter("@quality", selectMaters[1]));

				try
				{
					mycommand.ExecuteNonQuery();
				}
				catch(Exception myerr)
				{
					tran.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"保存质量检验_抽样主表记录出错，出错原因为：" + myerr.Message.ToString());
					return -1;
				}
				// Reads back the header number by level and quality; when several rows match, the
				// first one the reader returns is used.
				mycommand.CommandText="select  行号  from  质量检验_抽样主表 where 检验水平编号=@level and 合格质量水平=@quality";
                myreader=mycommand.ExecuteReader();
				if(myreader.Read())
				{
					strCheck=myreader[0].ToString();
				}
				myreader.Close();
				//主表
			    //保存
				for(i=0;i < DTable.Rows.Count ;i++)
				{
					// Only fully filled rows are inserted, and each is keyed to its header through
					// @mainRow.
					if(DTable.Rows[i]["起始收料数量"].ToString() != "" &&
						DTable.Rows[i]["截止收料数量"].ToString() != "" &&
						DTable.Rows[i]["抽检样本数量"].ToString() != "" &&
						DTable.Rows[i]["合格数量"].ToString() != "" &&
						DTable.Rows[i]["不合格数量"].ToString() != "" )
					{
						mycommand.CommandText="insert into 质量检验_抽样子表(检验水平编号, 主表行号, 行号, 起始数量, 截止数量, 抽检数量, 合格数量, 不合格数量) values( @level, @mainRow, @row, @start, @end, @sample, @accept, @reject)";
						mycommand.Parameters.Clear();
						mycommand.Parameters.Add(new SqlParameter("@level", selectMaters[0]));
						mycommand.Parameters.Add(new SqlParameter("@mainRow", strCheck));
						mycommand.Parameters.Add(new SqlParameter("@row", DTable.Rows[i]["行号"]));
						mycommand.Parameters.Add(new SqlParameter("@start", DTable.Rows[i]["起始收料数量"]));
						mycommand.Parameters.Add(new SqlParameter("@end", DTable.Rows[i]["截止收料数量"]));
						mycommand.Parameters.Add(new SqlParameter("@sample", DTable.Rows[i]["抽检样本数量"]));
						mycommand.Parameters.Add(new SqlParameter("@accept", DTable.Rows[i]["合格数量"]));
						mycommand.Parameters.Add(new SqlParameter("@reject", DTable.Rows[i]["不合格数量"]));

						try
						{
							mycommand.ExecuteNonQuery();
						}
						catch(Exception myerr)
						{
							tran.Rollback();
							sqlConnection1.Close();
							JSUtil.Alert(this,"保存质量检验_抽样子表记录出错，出错原因为：" + myerr.Message.ToString());
							return -1;
						}
					}
				}//i
				tran.Commit();
			}
			else
			{
				// Closes the connection on the path where level or quality is empty.
				sqlConnection1.Close();
				return -1;
			}
			sqlConnection1.Close();
			return 0;
		}




		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in user are redirected to the login page and processing
			// stops.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
		
			if(!this.Page.IsPostBack)		//首次访问
			{
				
				DataGridPro_Init();			//表格控件初始化
				DataGridPro_Text();
			}
			else							//回传
			{
				// Posted inputs are copied into DTable before the grid is rebuilt, so typed values
				// survive the postback.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}


			if(Session["Event"] != null)
			{

				// Each handled event is cleared from Session so it is not run again on the next
				// postback.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddSave":
						// Cleared before saving; on failure it is set to "AddSaveMiss" and the top
						// frame's form is submitted.
						Session["Event"] = null;
						if(AddSave() == -1)
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].teststandard_top");
						}
						else
						{
							// On success the left frame is refreshed and the top and bottom frames
							// are sent to the show pages, with strNumber made from the level, "①"
							// and the new header row number.
							Session["Event"] = "Query";
							Session["ToolbarEnable"]=null;
							Session["EventArg"]="@@@###***@@@";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].teststandard_left.submit();\n parent.frames[\"frame_main_top\"].location=\"teststandard_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[0] + "①" + strCheck) + "\"");
						    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"teststandard_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[0] + "①" + strCheck) + "\"");
						
							
						}
						break;
					default:
						break;
				}
			}
	
			// Empties the hidden fields in the browser after each response, so a command or row
			// location is not sent again.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n"
						+ " document.all.HiddenCommonLocation.value=\"\";");
		}


	#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Handlers are attached before base.OnInit raises Init, so the column setup runs
			// during this request's init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.teststandard_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.teststandard_main_downAdd_PreRender);

		}

		private void teststandard_main_downAdd_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Six widths, one for each of the six bound columns added below.
			DataGridPro1.szColumnsWidth = "30,80,80,80,70,70";

			strShowFields = new string[6];
			strShowFields[0] = "行号"; 
			strShowFields[1] = "起始收料数量"; 
			strShowFields[2] = "截止收料数量"; 
			strShowFields[3] = "抽检样本数量"; 
			strShowFields[4] = "合格数量"; 
			strShowFields[5] = "不合格数量"; 

			//加入DataGrid1的列
			BoundColumn myColumn ;
			for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
			{
				myColumn = new BoundColumn();

				myColumn.HeaderText = strShowFields[i];	
				myColumn.DataField = strShowFields[i];	
				myColumn.HeaderStyle.CssClass = "MustFillItem";

				DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}
			// Changed only after the columns are bound, so the headers and data fields keep the
			// grid names while the select uses database column aliases.
			strShowFields[1] = "起始数量 as 起始收料数量"; 
			strShowFields[2] = "截止数量 as 截止收料数量"; 
			strShowFields[3] = "抽检数量 as 抽检样本数量"; 
		}

		private void teststandard_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted hidden values back into the page so the client script can still
			// read them in the response.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
		}
		#endregion
	}
}
