/*
 * Lets the user view and edit the rows of one stock document in a grid, then hands the edited rows
 * to a sibling frame for saving. On first load it either loads the rows for a bill number taken
 * from the strNumber query parameter, or binds an empty table with the same columns. Between
 * requests the working table is kept in ViewState["DTables"]; each handler reads it back, changes
 * rows in place and rebinds. Later requests are steered by the db and cg query flags and by
 * Session keys that this page reads and removes. Columns 7 to 10 are re-rendered as inputs named
 * Name{row}Row{col}, and later requests read the edits back from Request.Form under those names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;



namespace brametra.Production.Complete
{
	/// <summary>
	/// 生产领料生成 的摘要说明。
	/// </summary>
	public class ordermateriel_main_B : System.Web.UI.Page
	{
		/// <summary>
		/// Working copy of the grid rows. Fields do not survive between requests, so each handler
		/// reloads it from ViewState["DTables"] first.
		/// </summary>
		protected System.Data.DataTable DTable; //定义全局变量DTable
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		/// <summary>
		/// Its bound columns are added in ordermateriel_main_B_Init, and their order fixes the
		/// column index j that edit_DataGrid and the Row7 to Row10 form names depend on.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by Save_edit and IsOnChang, which open it and close it again on every exit path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//页面加载整个进程
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loading the bill or the empty table happens only on the first request; later posts
			// keep the edited table from ViewState.
			if (!Page.IsPostBack)		
			{
				// The literal "null" is what the form action rewritten below sends, so a later
				// submit of that action does not load the bill again.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="null")
				{					
					// The whole comma-split array is kept, but only its first element is loaded.
					// For example, "A1,B2" loads bill "A1".
					string[] strNumber=Request.QueryString["strNumber"].Split(',');
					this.ViewState.Add("senderNum",strNumber);
					DataGridPro_Init(((string[])ViewState["senderNum"])[0]);
					JSUtil.ExecuteBlock(this,"window.document.ordermateriel_main_B.action=\"ordermateriel_main_B.aspx?strNumber=null\";");
					// Returning here skips the flag and Session handling for this first request.
					return;
				}
				else
				{
					Table_Init();
				}
			}
			
			// db=true marks a double-click. Hidden1 carries the name of the clicked cell, and the
			// action is reset to db=false so a plain resubmit does not repeat it.
			if (Request.QueryString["db"]=="true")
			{
				IsOnDBClick(Hidden1.Value);
				JSUtil.ExecuteBlock(this,"window.document.ordermateriel_main_B.action=\"ordermateriel_main_B.aspx?db=false&txt=null\";");
				return;
			}

			if (Request.QueryString["cg"]=="true")
			{
				// A cg=true request must carry txt, because the value is dereferenced directly.
				string cellValue=Request.QueryString["txt"].ToString();
				IsOnChang(this.Hidden1.Value,cellValue);
				JSUtil.ExecuteBlock(this,"window.document.ordermateriel_main_B.action=\"ordermateriel_main_B.aspx?cg=false&txt=null\";");
				// After the value is checked, the input boxes for columns 7 to 10 are rendered
				// again.
				edit_DataGrid();
				return;
			}
			// A value picked in the dialog opened by IsOnDBClick arrives in Session["strRow2"].
			// ViewState["RowNum"] holds the cell name that IsOnDBClick recorded. Both keys are
			// removed so the value is applied only once.
			if(Session["strRow2"]!=null && ViewState["RowNum"]!=null)//选择弹出页面返回值对应得行
			{
				string strRow2=((string[])Session["strRow2"])[0].ToString();
				Session.Remove("strRow2");
				Insert_To_TextBox(ViewState["RowNum"].ToString(),strRow2);
				ViewState.Remove("RowNum");
			}
			// The event key is removed before acting on it, so each event is handled on one
			// request only.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Discards all edits by binding the empty table again.
					case "Recover":
						Session.Remove("Event");
						Table_Init();
						break;
					// Sets the Add_State flag that Save_edit requires. edit_DataGrid runs even
					// when Add_State finds no ProduceNum, and then works on the current ViewState
					// table.
					case "ADD_State":
						Session.Remove("Event");
						this.ViewState.Add("Add_State","ON");
						Add_State();
						edit_DataGrid();
						break;
					case "end_edit":
						Session.Remove("Event");
						// Save_edit returns without doing anything unless ADD_State was handled
						// earlier on this page.
						DTable=(System.Data.DataTable)ViewState["DTables"];
						Save_edit(DTable);
						break;	
					// Reloads the bill named by Session["senderNum"], converted with ToString,
					// then drops every ViewState entry tied to the previous table.
					case "end_Save":
						Session.Remove("Event");
						if(Session["senderNum"]==null)
							return;
						DataGridPro_Init(Session["senderNum"].ToString());
						Session.Remove("senderNum");
						ViewState.Remove("DTables");
						ViewState.Remove("old_DTable");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("senderNum");
						break;
				}
			}
		}

		//转义SQL字符串中的单引号
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value can sit inside a SQL string literal; for
			// example, a'b becomes a''b. Null is returned unchanged.
			return value==null?null:value.Replace("'","''");
		}

		//页面加载的初始化状态
		private void Table_Init()
		{
			
			// The select list must stay the same as the one in DataGridPro_Init, because both
			// tables are stored under "DTables" and rendered by the same code.
			string mySqlStr= " select 仓储库存_业务子表.业务编号,   ";
				mySqlStr = mySqlStr+"	仓储库存_业务子表.单据编号,    仓储库存_业务子表.行号,  仓储库存_业务子表.采购订单号,   " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.采购订单行号,   ";
				mySqlStr = mySqlStr+"	仓储库存_业务子表.物料编号, 仓储库存_业务子表.库存单位,   " ;
				mySqlStr = mySqlStr+"	仓储库存_物料数量.现有数量,     " ;
				// 数量1 minus 数量2, with NULL counted as 0. For example, 数量1=10 and 数量2 NULL give 10.
				// As a scalar subquery it must match at most one 生产控制_任务用料 row.
				mySqlStr = mySqlStr+"	未领量 = ( select coalesce(生产控制_任务用料.数量1, 0) - coalesce(生产控制_任务用料.数量2,0)  " ;
				mySqlStr = mySqlStr+"	        from 生产控制_任务用料    " ;
				mySqlStr = mySqlStr+"	       where ( 生产控制_任务用料.生产订单号 = 仓储库存_业务子表.采购订单号) and   " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.生产订单行号 = 仓储库存_业务子表.采购订单行号 ) and  " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.工序名称 = 仓储库存_业务子表.工序名称 ) and  " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.工序号 = 仓储库存_业务子表.工序号 ) and      " ;
				mySqlStr = mySqlStr+"	            ( 生产控制_任务用料.子项编号 = 仓储库存_业务子表.物料编号 ) and   " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.批次编号 = 仓储库存_业务子表.批次编号 )),   " ;
				mySqlStr = mySqlStr+"	已领料量 = ( select coalesce(生产控制_任务用料.数量2,0)   " ;
				mySqlStr = mySqlStr+"	          from 生产控制_任务用料   " ;
				mySqlStr = mySqlStr+"	         where ( 生产控制_任务用料.生产订单号 = 仓储库存_业务子表.采购订单号) and    " ;
				mySqlStr = mySqlStr+"	               ( 生产控制_任务用料.生产订单行号 = 仓储库存_业务子表.采购订单行号 ) and  " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.工序名称 = 仓储库存_业务子表.工序名称 ) and   " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.工序号 = 仓储库存_业务子表.工序号 ) and    " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.子项编号 = 仓储库存_业务子表.物料编号 ) and   " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.批次编号 = 仓储库存_业务子表.批次编号 )),";
				mySqlStr = mySqlStr+"	仓储库存_业务子表.批次编号,  物料档案_数量档案.辅助单位,      选择='',   仓储库存_业务子表.调入仓库 as 仓库代号,   " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.数量 as 领料量,  仓储库存_业务子表.采购数量,       仓储库存_业务子表.辅助量,   " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.发票联式,  仓储库存_业务子表.组号,       仓储库存_业务子表.工序名称, " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.工序号,    物料档案_控制档案.辅助量控制, 系统数据_业务控制.现有量控制, " ;
				mySqlStr = mySqlStr+"	系统数据_业务控制.批次更新,  仓储库存_业务子表.影响成本 " ;
				mySqlStr = mySqlStr+"	from 仓储库存_业务子表,  物料档案_基本档案,      仓储库存_物料数量,  系统数据_业务控制 , 物料档案_控制档案 ,物料档案_数量档案 " ;

				// 1=2 is never true, so the query returns no rows but does return the full column
				// set. The grid then shows its headers over an empty table.
				mySqlStr = mySqlStr+ " where 1=2";	

				DBZenberia sqlDB=new DBZenberia();
				sqlDB.ExecuteSelectCommand(mySqlStr,"仓储库存_业务子表");

				// Empties the table the field still holds before it is replaced.
				if(DTable != null)
				{
					DTable.Clear();
				}
				// The table name must match the one passed to ExecuteSelectCommand just above.
				DTable=sqlDB.theDataSet.Tables["仓储库存_业务子表"];
				this.ViewState["DTables"]=DTable;
				DataGridShow(DTable);
		}

		//页面首先加载
		private void DataGridPro_Init(String billNo)
		{
			string mySqlStr;
				// Loads the rows for one bill whose 业务编号 is '8101', ordered by 物料编号, with the same
				// columns as Table_Init.
				mySqlStr= " select 仓储库存_业务子表.业务编号,   ";
				mySqlStr = mySqlStr+"	仓储库存_业务子表.单据编号,    仓储库存_业务子表.行号,  仓储库存_业务子表.采购订单号,   " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.采购订单行号,   ";
				mySqlStr = mySqlStr+"	仓储库存_业务子表.物料编号, 仓储库存_业务子表.库存单位,   " ;
				mySqlStr = mySqlStr+"	仓储库存_物料数量.现有数量,     " ;
				mySqlStr = mySqlStr+"	未领量 = ( select coalesce(生产控制_任务用料.数量1, 0) - coalesce(生产控制_任务用料.数量2,0)  " ;
				mySqlStr = mySqlStr+"	        from 生产控制_任务用料    " ;
				mySqlStr = mySqlStr+"	       where ( 生产控制_任务用料.生产订单号 = 仓储库存_业务子表.采购订单号) and   " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.生产订单行号 = 仓储库存_业务子表.采购订单行号 ) and  " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.工序名称 = 仓储库存_业务子表.工序名称 ) and  " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.工序号 = 仓储库存_业务子表.工序号 ) and      " ;
				mySqlStr = mySqlStr+"	            ( 生产控制_任务用料.子项编号 = 仓储库存_业务子表.物料编号 ) and   " ;
				mySqlStr = mySqlStr+"	             ( 生产控制_任务用料.批次编号 = 仓储库存_业务子表.批次编号 )),   " ;
				mySqlStr = mySqlStr+"	已领料量 = ( select coalesce(生产控制_任务用料.数量2,0)   " ;
				mySqlStr = mySqlStr+"	          from 生产控制_任务用料   " ;
				mySqlStr = mySqlStr+"	         where ( 生产控制_任务用料.生产订单号 = 仓储库存_业务子表.采购订单号) and    " ;
				mySqlStr = mySqlStr+"	               ( 生产控制_任务用料.生产订单行号 = 仓储库存_业务子表.采购订单行号 ) and  " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.工序名称 = 仓储库存_业务子表.工序名称 ) and   " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.工序号 = 仓储库存_业务子表.工序号 ) and    " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.子项编号 = 仓储库存_业务子表.物料编号 ) and   " ;
				mySqlStr = mySqlStr+"				( 生产控制_任务用料.批次编号 = 仓储库存_业务子表.批次编号 )),";
				mySqlStr = mySqlStr+"	仓储库存_业务子表.批次编号,  物料档案_数量档案.辅助单位,     选择='',    仓储库存_业务子表.调入仓库 as 仓库代号,   " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.数量 as 领料量,  仓储库存_业务子表.采购数量,       仓储库存_业务子表.辅助量,   " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.发票联式,  仓储库存_业务子表.组号,       仓储库存_业务子表.工序名称, " ;
				mySqlStr = mySqlStr+"	仓储库存_业务子表.工序号,    物料档案_控制档案.辅助量控制, 系统数据_业务控制.现有量控制, " ;
				mySqlStr = mySqlStr+"	系统数据_业务控制.批次更新,  仓储库存_业务子表.影响成本 " ;
				mySqlStr = mySqlStr+"	from 仓储库存_业务子表,  物料档案_基本档案,      仓储库存_物料数量,  系统数据_业务控制 , 物料档案_控制档案 ,物料档案_数量档案 " ;
				mySqlStr = mySqlStr+"	where ( 物料档案_基本档案.物料编号 = 仓储库存_业务子表.物料编号 ) and  ( 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号)and" ;
				mySqlStr = mySqlStr+"	( 仓储库存_业务子表.业务编号 = '8101' ) and (物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号) and " ;
				mySqlStr = mySqlStr+"	 ( 仓储库存_业务子表.单据编号 = '"+SqlText(billNo)+"' ) and  " ;
				// =* is SQL Server's outer join operator. It keeps every 仓储库存_业务子表 row even when
				// no 仓储库存_物料数量 row matches its material, batch and warehouse; in that case 现有数量 is
				// NULL.
				mySqlStr = mySqlStr+"	 ( 仓储库存_物料数量.物料编号 =* 仓储库存_业务子表.物料编号 ) and  " ;
				mySqlStr = mySqlStr+"	( 仓储库存_物料数量.批次编号 =* 仓储库存_业务子表.批次编号 ) and   " ;
				mySqlStr = mySqlStr+"	( 仓储库存_物料数量.仓库编号 =* 仓储库存_业务子表.调入仓库 ) and    " ;
				mySqlStr = mySqlStr+"	 ( 系统数据_业务控制.业务编号 = 仓储库存_业务子表.业务编号 ) ";
				mySqlStr = mySqlStr+"	order by 仓储库存_业务子表.物料编号 asc ";


			DBZenberia sqlDB=new DBZenberia();
			sqlDB.ExecuteSelectCommand(mySqlStr,"仓储库存_业务子表");
			DTable=sqlDB.theDataSet.Tables["仓储库存_业务子表"];
			DataGridShow(DTable);
			this.ViewState["DTables"]=DTable;
			this.ViewState["old_DTable"]=DTable;
			// The loaded row count is kept next to the table.
			this.ViewState["OldTableRowNum"]=DTable.Rows.Count;			
		}

		//制表设置
		private void DataGridPro_TOtable(System.Data.DataTable DTable)
		{
			// Copies posted inputs back into the table by position. This relies on grid item i
			// being table row i, and on the names rendered by edit_DataGrid; for example, row 2's
			// 领料量 comes from Name2Row9.
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				DTable.Rows[i]["仓库代号"]=Request.Form["Name" + i.ToString() + "Row8"];
				DTable.Rows[i]["领料量"]=Request.Form["Name" + i.ToString() + "Row9"];				
				string fzl=Request.Form["Name" + i.ToString() + "Row10"];
				DTable.Rows[i]["辅助量"]=Convert.ToDouble(fzl==null||fzl.Trim()==""?null:fzl);
			}
			this.ViewState["DTables"]=DTable;
		}
		
		//保存修改的表
		private void Save_edit(DataTable DT)
		{
			// Saving is allowed only after ADD_State has set this flag.
			if(this.ViewState["Add_State"]==null)
				return;
			// Pulls the latest form values into the table before checking stock.
			DataGridPro_TOtable(DT);
			DT=(DataTable)ViewState["DTables"];
			System.Data.SqlClient.SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myReader;
			// Checks every row for a stock record matching its material, warehouse and batch. The
			// first row without one shows an alert and stops, and nothing is passed on. Here
			// DTable and DT are the same object, because Page_Load passes DTable in and
			// DataGridPro_TOtable stores that same object back.
			for(int i=0;i<DT.Rows.Count;i++)
			{
				myCommand.CommandText=" select  *  from 仓储库存_物料数量 where ( 物料编号 ='"+SqlText(DT.Rows[i]["物料编号"].ToString())+"' ) "  ;	
				myCommand.CommandText = myCommand.CommandText+" and ( 仓库编号 ='"+SqlText(DTable.Rows[i]["仓库代号"].ToString())+"' ) and ( 批次编号 ='"+SqlText(DTable.Rows[i]["批次编号"].ToString())+"' ) " ;
				myReader= myCommand.ExecuteReader();
				if(!(myReader.Read()))
				{
					JSUtil.Alert(this,"仓库中无此物料！");
					myReader.Close();
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
			}
			sqlConnection1.Close();
			
			// The rows travel in Session under DTable_new, with Flag set to Save, and the form
			// ordermateriel_main_T in frame frame_main_T is then submitted.
			Session["DTable_new"]=DT;
			Session.Add("Flag","Save");
			
			JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].ordermateriel_main_T");		
		}

		//表中数据改变后触发事件
		private void IsOnChang(String cellName,String cellValue)
		{
			
			// Finds the row whose warehouse cell name matches cellName. An unknown warehouse code
			// shows an alert and leaves the old value in place. A known code is stored even when
			// it holds no stock for that material and batch; that case only shows an alert. When
			// no row matches, nothing changes.
			DTable=(DataTable)ViewState["DTables"];
			System.Data.SqlClient.SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myReader;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row8"==cellName)
				{
					
						myCommand.CommandText="select  * from 仓储库存_仓库编号 where ( 仓库编号 ='"+SqlText(cellValue)+"' ) ";
						myReader= myCommand.ExecuteReader();
						if(!(myReader.Read()))
						{
							JSUtil.Alert(this,"无效的仓库编号输入！");	
							myReader.Close();
							sqlConnection1.Close();
							return;
                        }
						// The row is changed in place, and ViewState still refers to this same
						// table, so the change is kept for the next request.
						DTable.Rows[i]["仓库代号"]=cellValue;
						myReader.Close();

						myCommand.CommandText=" select  *  from 仓储库存_物料数量 where ( 物料编号 ='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"' ) "  ;	
						myCommand.CommandText = myCommand.CommandText+" and ( 仓库编号 ='"+SqlText(DTable.Rows[i]["仓库代号"].ToString())+"' ) and ( 批次编号 ='"+SqlText(DTable.Rows[i]["批次编号"].ToString())+"' ) " ;
						myReader= myCommand.ExecuteReader();
						if(!(myReader.Read()))
						{
							JSUtil.Alert(this,"仓库中无此物料！");	
							
						}
						myReader.Close();

						sqlConnection1.Close();
						
						return;
                        
				}
			}
			sqlConnection1.Close();
			
		}

		//选择子页面返回的值放入对应的行
		private void Insert_To_TextBox(String cellName,String cellValue)
		{
			// Writes the dialog's value into the row whose warehouse cell was recorded. Rebinding
			// wipes the input boxes, so edit_DataGrid has to follow. The posted Name{i}Row9 field
			// must be present.
			DTable=(DataTable)ViewState["DTables"];
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row8"==cellName)
				{
					DTable.Rows[i]["仓库代号"]=cellValue;
					//为了防止在刷新DataGridPro1后领料量为空时自动变为0再刷新，所以先将其赋于变量，直接插回领料量栏内
					DTable.Rows[i]["领料量"]=Request.Form["Name" + i.ToString() + "Row9"].ToString(); 
					DataGridShow(DTable);					
					edit_DataGrid();
					return;
				}
			}
		}

		//双击事件中表中数据格式处理
		private void IsOnDBClick(String cellName)
		{
			// Records which warehouse cell was double-clicked, copies that row's posted 选择 value,
			// and opens a 500 by 400 dialog. Cell names are unique per row, so at most one row
			// matches.
			DTable=(DataTable)ViewState["DTables"];
			
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row8"==cellName)
				{
					//现将触发这个事件的行的索引存放于状态变量中，当触发子页面事件时，判断哪一行的值改变，再改变它
					this.ViewState.Add("RowNum",("Name" + i.ToString() + "Row8"));
					DTable.Rows[i]["选择"]=Request.Form["Name" + i.ToString() + "Row7"].ToString();
					JSUtil.OpenDialog(this,"../Working/editrole_select_producenum_son_2_dialog.aspx",500,400,"ordermateriel_main_B");
				}
			}			
		}

		//对表中特殊数据的一些特別处理
		private void edit_DataGrid()
		{
			// Replaces the bound text in columns 7 to 10 with input boxes. Items[i] requires the
			// grid to be bound to this same table, so it has to run after DataGridShow. The loop
			// covers every table column but acts only on those four.
			DTable=(DataTable)ViewState["DTables"];
			int RowNum=DTable.Rows.Count;
			int ColNum=DTable.Columns.Count;
			string IDStr="";
           
			for(int i=0;i<RowNum;i++)
			{
				for(int j = 0; j < ColNum; j++)
				{
                    IDStr="Name" + i.ToString()+"Row"+j.ToString();

					//对选择列所在的表格进行如下设置
					if(j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
						// Read-only cell for 选择. When the value is empty it shows the default
						// text.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = String.Format("<INPUT name=\"{0}\" onmousedown=\"Text_onclick()\"   style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\"  readonly value=\"{1}\"  type=\"text\">",IDStr,HttpUtility.HtmlEncode(DTable.Rows[i]["选择"].ToString()==""?"显示领料量全领":DTable.Rows[i]["选择"].ToString()));
						}

					//对仓库代号列所在的表格进行如下设置
					if(j==8)
					{
						// The warehouse input can be edited only when 选择 equals "自行输入领料量";
						// otherwise it is readonly. Each client handler receives the cell's own
						// name, which the server later compares with Hidden1.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"Chang('{2}',this);\" onblur=\"Chang('{3}',this);\"  ondblclick=\"return DataGridPro_OnDblClick('{4}')\"  OnFocus=\"return  DataGridPro_OnFocus('{5}')\"   {6}>",IDStr,HttpUtility.HtmlEncode(DTable.Rows[i]["仓库代号"].ToString()),IDStr,IDStr,IDStr,IDStr,(DTable.Rows[i]["选择"].ToString()=="自行输入领料量"?"":"readonly"));
						}

					//对领料量列所在的表格进行如下设置
                    if(j==9)
					{	
						//为领料量准备一个变量
						String lltstr=DTable.Rows[i]["领料量"].ToString();
						// An empty amount is shown as 0 so the box always holds a number.
						if(lltstr=="")//当领料量为空时将其赋0使领料量成为一个可以修改的文本框
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\"  {4}>",IDStr,"0",IDStr,IDStr,(DTable.Rows[i]["选择"].ToString()=="自行输入领料量"?"":"readonly"));
						}
						else//否则显示领料量的值，使领料量成为一个可以修改的文本框
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\"  {4}>",IDStr,HttpUtility.HtmlEncode(DTable.Rows[i]["领料量"].ToString()),IDStr,IDStr,(DTable.Rows[i]["选择"].ToString()=="自行输入领料量"?"":"readonly"));
						}
					}
					
					//对辅助量列所在的表格进行如下设置
                    if(j==10)
					{
						// The "false" match ignores case, so a boolean False also matches. In that
						// case a readonly 0 is posted, which DataGridPro_TOtable stores as 0.
						// Otherwise a stored 0 is shown as a blank box.
						if(DTable.Rows[i]["辅助量控制"].ToString().ToLower()=="false")
						{						
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = String.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",IDStr,"0");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = String.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",IDStr,HttpUtility.HtmlEncode((DTable.Rows[i]["辅助量"].ToString()=="0")?"":DTable.Rows[i]["辅助量"].ToString()));
						}
					}					
				}
			}
		}


		/// <summary>
		/// Loads task material rows for the order given in Session["ProduceNum"], which must hold
		/// at least four entries: [0] order number, [1] order line, [2] 工序号, [3] 工序名称. It keeps
		/// only rows where 数量1 is nonzero and the type is '0', '1' or '2', and excludes
		/// batch-managed items whose batch equals the literal shown. Inner joins drop rows that
		/// have no matching stock record. 辅助量 and 领料量 start out as empty strings.
		/// </summary>
		private void Add_State()
		{
			//检查是否有传过来的生产订单信息
			if(Session["ProduceNum"]!=null)
			{	
				string[] ProduceNum=(String[])(Session["ProduceNum"]);
				Session.Remove("ProduceNum");
                String mySqlStr;
				mySqlStr = " SELECT 生产控制_任务用料.子项编号 as 物料编号,  物料档案_数量档案.库存单位, 仓储库存_物料数量.现有数量,    ";
				mySqlStr = mySqlStr+"  COALESCE(生产控制_任务用料.数量1, 0) - COALESCE(生产控制_任务用料.数量2, 0) as 未领量,     " ;
				mySqlStr = mySqlStr+"   生产控制_任务用料.数量2 as 已领料量,  生产控制_任务用料.批次编号,  物料档案_数量档案.辅助单位,        " ;
				mySqlStr = mySqlStr+"  选择='',    生产控制_任务用料.仓库编号 as 仓库代号,   " ;
				mySqlStr = mySqlStr+"   辅助量='',领料量='', ";
				mySqlStr = mySqlStr+" 物料档案_控制档案.辅助量控制,  物料档案_控制档案.整批发料,   物料档案_控制档案.批次管理 ,  生产控制_任务用料.生产订单号,   生产控制_任务用料.生产订单行号, 生产控制_已审订单.销售订单号,  生产控制_已审订单.销售订单行号,  生产控制_已审订单.生产部门  "; 
				mySqlStr = mySqlStr+" FROM 生产控制_任务用料,    生产控制_已审订单,   物料档案_控制档案,物料档案_数量档案, " ;
				mySqlStr = mySqlStr+" 物料档案_基本档案,   仓储库存_物料数量  ";
				mySqlStr = mySqlStr+" WHERE ( 生产控制_任务用料.生产订单号 = 生产控制_已审订单.生产订单号 ) and  ";
				mySqlStr = mySqlStr+" ( 生产控制_任务用料.生产订单行号 = 生产控制_已审订单.行号 ) and  (物料档案_基本档案.物料编号=物料档案_数量档案.物料编号)and  ";
				mySqlStr = mySqlStr+" ( 生产控制_任务用料.子项编号 = 物料档案_基本档案.物料编号) and  (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  ";
				mySqlStr = mySqlStr+" ( 生产控制_任务用料.子项编号 = 仓储库存_物料数量.物料编号) and  " ;
				mySqlStr = mySqlStr+" ( 生产控制_任务用料.仓库编号 = 仓储库存_物料数量.仓库编号 ) and  " ;
				mySqlStr = mySqlStr+" ( 生产控制_任务用料.批次编号 = 仓储库存_物料数量.批次编号 ) and  " ;
				mySqlStr = mySqlStr+" ( ( 生产控制_任务用料.生产订单号 = '" + SqlText(ProduceNum[0]) + "' ) AND  " ;
				mySqlStr = mySqlStr+" ( 生产控制_任务用料.生产订单行号 = '" + SqlText(ProduceNum[1]) + "' ) AND  ( 生产控制_任务用料.数量1 <> 0 ) AND  " ;
				mySqlStr = mySqlStr+" (生产控制_已审订单.类型 = '0' OR      生产控制_已审订单.类型 = '1' OR  " ;
				mySqlStr = mySqlStr+" 生产控制_已审订单.类型 = '2') AND    生产控制_任务用料.工序名称 = '" + SqlText(ProduceNum[3]) + "' AND  " ;
				mySqlStr = mySqlStr+" 生产控制_任务用料.工序号 = '" + SqlText(ProduceNum[2]) + "' and    (物料档案_控制档案.批次管理 <> 1 OR  " ;
				mySqlStr = mySqlStr+" (物料档案_控制档案.批次管理 = 1 AND   生产控制_任务用料.批次编号 <> '**********')) )   " ;
				mySqlStr = mySqlStr+" ORDER BY 生产控制_任务用料.子项编号 ASC, 生产控制_任务用料.批次编号 ASC,  生产控制_任务用料.仓库编号 ASC ";
				
				DBZenberia sqlDB1=new DBZenberia();
				sqlDB1.ExecuteSelectCommand(mySqlStr,"仓储库存_业务子表");			
				
				if(DTable != null)
				{
					DTable.Clear();
				}
				
				DTable=sqlDB1.theDataSet.Tables["仓储库存_业务子表"];
				this.ViewState["DTables"]=DTable;
				DataGridShow(DTable);
			}
		}

		//表格绘制例程
		private void DataGridShow(System.Data.DataTable DT)
		{			
			// Rebinding recreates the grid items, which discards any input boxes rendered earlier.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Load and Init handlers before base.OnInit raises Init,
		/// so ordermateriel_main_B_Init still runs on this request.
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
            this.Init += new System.EventHandler(this.ordermateriel_main_B_Init);
		}
		#endregion

		private void ordermateriel_main_B_Init(object sender, EventArgs e)
		{
			// Eleven widths, one for each of the eleven columns added below.
			DataGridPro1.szColumnsWidth = "100,40,60,60,60,56,68,100,60,60,60";
			string[] sFieldArray = new string[]{"物料编号","库存单位","现有数量","未领量","已领料量","批次编号","辅助单位","选择","仓库代号","领料量","辅助量"};
			// Columns added in code are not kept between requests, so they are rebuilt on every
			// Init. Index 7, 选择, gets the MustFillItem header style.
			for(int i = 0; i < sFieldArray.Length; i ++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = sFieldArray[i];
				bc.DataField = sFieldArray[i];
				if(i == 7)
					bc.HeaderStyle.CssClass = "MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

	}
}
