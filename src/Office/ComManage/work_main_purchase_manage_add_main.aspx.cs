/*
 * Edits a purchase order's detail lines in a grid frame and saves them together with its header
 * fields. Each request is steered by the query string: action loads an empty grid, an order's
 * lines or a selectable view, and Event adds or removes grid lines, deletes stored lines or saves.
 * Between posts the grid rows live in theDTable. DataGridPro_ToTable refreshes it from the posted
 * Row{i}Column{j} inputs, and DataGridPro_Text renders it back as inputs. Header values come from
 * Session["strValue"] and the order being edited from Session["Selection"]; after a save, the top
 * frame's form is resubmitted with Event=Success.
 */
using System; 
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Configuration;

using brametra.CustomControl;
namespace brametra.Office.ComManage   
{
	/// <summary>
	/// work_main_purchase_manage_add_main 的摘要说明。
	/// </summary>
	public class work_main_purchase_manage_add_main : System.Web.UI.Page
	{
		/// <summary>
		/// Scratch table for lookup results; InsertChild and Update_Children overwrite it on each
		/// grid line.
		/// </summary>
		protected DataTable DTable =new DataTable();
		/// <summary>
		/// Second scratch table, filled in Update_Children first by the matching-line query and
		/// then by the 用品编号 lookup.
		/// </summary>
		protected DataTable DTable1 =new DataTable();
		/// <summary>
		/// Working copy of the grid rows, shared by the grid methods and the save methods; indexes
		/// 0 to 4 follow the column order added in the Init handler (采购序号, 用品名称, 数量, 单价, 采购日期).
		/// </summary>
		protected DataTable theDTable = new DataTable();
		/// <summary>
		/// Column names used both for the grid's BoundColumns and for the select lists built in
		/// ShowAll and Init_ShowAll.
		/// </summary>
		protected string[] strShowFields;

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Holds the Row{i}Column0 name of the row picked on the client; DataGridPro_DeleteRow and
		/// Delete_below compare it with each row index.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox hiddenSelectRow;
		/// <summary>
		/// Order number (采购入库单号) of the order shown, taken from Session["Selection"][0]; ShowAll,
		/// Delete_below and DeleteAll filter on it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtSelection;

		/// <summary>
		/// Name of the grid cell that a dialog result is written into, e.g. "Row2Column4"; the Dbl
		/// action sets it to "Dbl".
		/// </summary>
		protected System.Web.UI.WebControls.TextBox hideBox;
		/// <summary>
		/// Receives the first cell text of the selected row in DataGridPro1_OnSelectionChanged.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		/// <summary>
		/// One connection per page instance; each write method opens it and closes it on both its
		/// success and error returns.
		/// </summary>
		protected SqlConnection sqlConnection1 =
			new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Reads the session hand-off first, then the action query, then the Event query, then
		/// dialog results; because txtSelection is filled before the switches, ShowAll and the
		/// delete paths see the current order number on this same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// Cleared only on the first request; on postbacks these boxes keep the values the
				// client posted.
				hideBox.Text="";
				txtSelection.Text = "";
			}

			if(Session["Selection"] != null && Session["Selection"] != null)
			{
				// The selection is consumed once: clearing the session slot keeps later requests
				// from loading it again.
				txtSelection.Text = ((string[])Session["Selection"])[0].ToString();
				Session["Selection"] = null ;
			}

			if(Request.QueryString["action"]!=null)
			{	
				switch(Request.QueryString["action"])
				{
					case "btnAdd": 
						// Init_ShowAll binds an empty grid that shows only the column headers.
						Init_ShowAll();
						break;
					case "btnEdit":
						// Loads the stored lines, lays the posted inputs over them and renders
						// every cell as an editable input.
						ShowAll(txtSelection.Text);
						DataGridPro_ToTable();
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						break;
					case "Dbl":
						// Recorded in ViewState and on the grid, so rows can be selected in this
						// view.
						ViewState["bAllowSelection"] = true;
						DataGridPro1.bAllowSelection = true;
						hideBox.Text="Dbl";		
						ShowAll(txtSelection.Text);
						break;
				}
				// The script points the form's action back at the bare page URL, so the next
				// submit carries no action query and does not run this branch again.
				JSUtil.ExecuteBlock(this,"work_main_purchase_manage_add_main.action='work_main_purchase_manage_add_main.aspx'");
			}
			
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete":
						DeleteAll();
						ShowAll(txtSelection.Text);
						break;
					case "ShowAll":
						ShowAll(txtSelection.Text);
						break;
					case "btnAddDel":
						DataGridPro_ToTable();
						ShowDataGrid(theDTable);
						// Removal is skipped when only one line is left, so a new order keeps at
						// least one line.
						if(DataGridPro1.theDataGrid.Items.Count>1)
						{
							DataGridPro_DeleteRow();
						}
						DataGridPro_Text();
						break;
					case "btnAddAdd":
						DataGridPro_ToTable();
						ShowDataGrid(theDTable);
						DataGridPro_AddRow();
						DataGridPro_Text();
						break;
					case "btnEditDel":
						// The stored line is deleted first; the grid row is removed and the lines
						// are reloaded from the database only if that delete returns true.
						if(DataGridPro1.theDataGrid.Items.Count>1 && Delete_below() )
						{
							DataGridPro_DeleteRow();
							ShowAll(txtSelection.Text);
						}
						DataGridPro_Text();
						break;
					case "btnEditAdd":
						DataGridPro_ToTable();
						ShowDataGrid(theDTable);
						DataGridPro_AddRow();
						DataGridPro_Text();
						break;
					case "AddSave":
						string strGuid1;
						DataGridPro_ToTable();
						// InsertChild inserts the header through InsertParent and then each grid
						// line; the grid is reloaded from the database only when all of this
						// returns true.
						if(InsertChild())
						{
							strGuid1 = ((string[])Session["strValue"])[0].ToString() ;
							ShowAll(strGuid1);	
							// Resubmits the top frame's form with Event=Success so that frame can
							// react to the completed save.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_top.action=\"work_main_purchase_manage_add_top.aspx?Event=Success\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_top");
						}
						break;
					case "EditSave":
						string strGuid;
						DataGridPro_ToTable();
						// The && stops at the first false, so the lines are not touched when the
						// header update fails.
						if(Update_Parent()&&Update_Children())
						{
							strGuid = ((string[])Session["strValue"])[0].ToString() ;					
							ShowAll(strGuid);
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_top.action=\"work_main_purchase_manage_add_top.aspx?Event=Success\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_top");
						}
						break;
				}
				JSUtil.ExecuteBlock(this,"work_main_purchase_manage_add_main.action='work_main_purchase_manage_add_main.aspx'");
			}
			
			// A dialog left a two-item string array here; only its first item is written into the
			// target cell.
			if (Session["Selectiondialog"] != null && (Session["Selectiondialog"].ToString() !="") )
			{
				string[] str = new string[2] ;
				str[0] = ((string[])Session["Selectiondialog"])[0].ToString() ;
				str[1] = ((string[])Session["Selectiondialog"])[1].ToString() ;
				Session["Selectiondialog"] =null ;
				DataGridPro_DblClickEvent(hideBox.Text,str);
			}

			// A date result, written into whichever column-4 cell hideBox names.
			if (Session["Date"] != null && (Session["Date"].ToString() !="") )
			{
				string [] strDate =new string[1];
				strDate[0]= Session["Date"].ToString() ;
				Session["Date"]= null;
				DataGridPro_DblClickEvent(hideBox.Text,strDate);
			}

				
		}
		
		/// <summary>
		/// 将SQL文本中的单引号转义
		/// </summary>
		private static string SqlText(string s)
		{
			// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g.
			// O'Neil becomes O''Neil; null gives "".
			return s == null ? "" : s.Replace("'", "''");
		}
		
		/// <summary>
		/// Rebuilds theDTable from the posted inputs, writes strNumber[0] into the row whose
		/// column-1 or column-4 name equals strLocation, and renders again. Example: "Row2Column4"
		/// sets theDTable.Rows[2][4]; a name that matches no row changes nothing.
		/// </summary>
		private void DataGridPro_DblClickEvent(string strLocation, string[] strNumber )
		{
			theDTable = DataGridPro1.GenSourceTable() ;
			DataGridPro_ToTable();
			ShowDataGrid(theDTable) ;
			
			for(int i=0; i <  theDTable.Rows.Count;i++)
			{
				if("Row"+i.ToString()+"Column1"==strLocation)
				{
					theDTable.Rows[i][1] = strNumber[0] ;
				}
				if("Row"+i.ToString()+"Column4"==strLocation)
				{
					theDTable.Rows[i][4] = strNumber[0] ;
				}
			}
			DataGridPro_Text() ;
		}

		/// <summary>
		/// Walks the grid lines for the order in Session["strValue"][0]. Each line is skipped when
		/// a stored line has the same 采购序号, 数量, 单价 and 采购日期, is updated at the stored line in the
		/// same position, or takes the insert branch. Returns false with an alert at the first
		/// statement that throws, and true after the last line.
		/// </summary>
		private bool Update_Children()
		{
			if(Session["strValue"] == null)
			{
				return false ;
			}

			SqlCommand CMD = new SqlCommand();
			CMD.Connection = sqlConnection1 ;
			sqlConnection1.Open() ;

			//如果子表中无记录，只做插入操作
			for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
			{
				// Runs again for every grid line and lists the distinct 采购序号 already stored for
				// this order.
				string strCom1="select distinct 采购序号  from  协同办公_用品采购子表  " ;
					strCom1 += string.Format(" where 采购入库单号='{0}'",SqlText(((string[])Session["strValue"])[0].ToString())) ;
				DBZenberia DB = new DBZenberia();
				DB.ExecuteSelectCommand(strCom1,"协同办公_用品类别");
				DTable = DB.theDataSet.Tables["协同办公_用品类别"] ;

				// Chooses update or insert by comparing the number of stored line numbers with the
				// first one returned; e.g. stored 1, 2, 3 with 1 first gives 3 >= 1, the update
				// path. At least one stored line is required, because Rows[0] is read.
				if(DTable.Rows.Count>=int.Parse(DTable.Rows[0][0].ToString()))
				{
					// The j-th stored line number, which the update's where clause targets.
					int storedLineNumber =int.Parse(DTable.Rows[j][0].ToString().Trim());

					string sqlProc = " SELECT  采购序号" ;
						sqlProc+= "  FROM  协同办公_用品采购子表 " ;
						sqlProc += string.Format(" where 采购入库单号='{0}'",SqlText(((string[])Session["strValue"])[0].ToString())) ;
						sqlProc += string.Format(" and 采购序号='{0}'",SqlText(theDTable.Rows[j][0].ToString())) ;
						sqlProc += string.Format(" and 数量='{0}'",SqlText(theDTable.Rows[j][2].ToString())) ;
						sqlProc += string.Format(" and 单价='{0}'",SqlText(theDTable.Rows[j][3].ToString())) ;
						sqlProc += string.Format(" and  采购日期='{0}'",SqlText(theDTable.Rows[j][4].ToString())) ;
					DBZenberia DB2 = new DBZenberia();
					DB2.ExecuteSelectCommand(sqlProc,"仓储库存_平均成本");	
					DTable1.Clear();
					DTable1 = DB2.theDataSet.Tables["仓储库存_平均成本"] ;	
	
					// A stored line equal in every compared field needs no write, so the loop goes
					// on to the next grid line without executing CMD.
					if(DTable1.Rows.Count>=1)
					{
						continue;
					}
					else
					{
						// Maps the line's 用品名称 to its 用品编号; the update takes the first match.
						string sql="select 用品编号 from 协同办公_用品库存 where " ;
							sql+= string.Format(" 用品名称='{0}'",SqlText(theDTable.Rows[j][1].ToString())) ;
			
						DBZenberia DB1 = new DBZenberia();
						DB1.ExecuteSelectCommand(sql,"协同办公_用品库存");
						DTable1 = DB1.theDataSet.Tables["协同办公_用品库存"] ;	
						// The update names the order number and the stored line number (storedLineNumber) of this
						// grid line, so only that line is written.
						CMD.Parameters.Clear();
						CMD.CommandText = "Update  协同办公_用品采购子表 set 采购序号=@p0,用品编号=@p1,数量=@p2,单价=@p3,采购日期=@p4" ;
						CMD.Parameters.Add(new SqlParameter("@p0",theDTable.Rows[j][0].ToString()));
						CMD.Parameters.Add(new SqlParameter("@p1",DTable1.Rows[0][0].ToString()));
						CMD.Parameters.Add(new SqlParameter("@p2",theDTable.Rows[j][2].ToString()));
						CMD.Parameters.Add(new SqlParameter("@p3",theDTable.Rows[j][3].ToString()));
						CMD.Parameters.Add(new SqlParameter("@p4",theDTable.Rows[j][4].ToString()));
						CMD.CommandText += " where 采购入库单号=@p5 and 采购序号=@p6 " ;
						CMD.Parameters.Add(new SqlParameter("@p5",((string[])Session["strValue"])[0].ToString()));
						CMD.Parameters.Add(new SqlParameter("@p6",storedLineNumber));
					}

				}
				else
				{
					// Parameters are cleared because CMD is reused on every pass of the loop.
					CMD.Parameters.Clear();
					CMD.CommandText = "insert into 协同办公_用品采购子表 (采购序号,用品编号,数量,单价,采购日期) values (@p0,@p1,@p2,@p3,@p4)" ;
					CMD.Parameters.Add(new SqlParameter("@p0",theDTable.Rows[j][0].ToString()));
					CMD.Parameters.Add(new SqlParameter("@p1",DTable1.Rows[0][0].ToString()));
					CMD.Parameters.Add(new SqlParameter("@p2",theDTable.Rows[j][2].ToString()));
					CMD.Parameters.Add(new SqlParameter("@p3",theDTable.Rows[j][3].ToString()));
					CMD.Parameters.Add(new SqlParameter("@p4",theDTable.Rows[j][4].ToString()));
				}

				// Executes whichever statement this pass prepared; a throw closes the connection
				// and ends the whole loop with false.
				try
				{
					// 执行 CMD
					CMD.ExecuteNonQuery() ;
					// 写日志
					DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress.ToString() , 310, null , "修改表“票据现金_收支子表”中记录成功！") ;

				}
				catch(Exception ex)
				{
					// 对错误的操作提出诊断信息
					JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message );
					sqlConnection1.Close();
					return false ;
				}
			}

			sqlConnection1.Close();
			return true ;
		}

		/// <summary>
		/// Rewrites only the remark (Session["strValue"][3]) of the header that matches the order
		/// number, handler and register date in slots 0 to 2. Zero matching rows is not an error
		/// here: ExecuteNonQuery does not throw for it, so the method still returns true.
		/// </summary>
		private bool Update_Parent()
		{
			if(Session["strValue"] == null)
			{
				return false ;
			}

			SqlCommand CMD = new SqlCommand();
			CMD.Connection = sqlConnection1 ;
			sqlConnection1.Open() ;
			CMD.CommandText = " Update  协同办公_用品采购主表  set 备注说明=@p0 " ;
			CMD.Parameters.Add(new SqlParameter("@p0",((string[])Session["strValue"])[3].ToString()));
				CMD.CommandText += " where 采购入库单号=@p1 and 经办人=@p2 and 登记日期=@p3" ;
			CMD.Parameters.Add(new SqlParameter("@p1",((string[])Session["strValue"])[0].ToString()));
			CMD.Parameters.Add(new SqlParameter("@p2",((string[])Session["strValue"])[1].ToString()));
			CMD.Parameters.Add(new SqlParameter("@p3",((string[])Session["strValue"])[2].ToString()));
			

			try
			{
				// 执行 CMD
				CMD.ExecuteNonQuery() ;
				// 写日志
				DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress.ToString() , 310, null , "修改表“票据现金_收支主表”中记录成功！") ;

			}
			catch(Exception ex)
			{
				// 对错误的操作提出诊断信息
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message );
				sqlConnection1.Close();
				return false ;
			}

			sqlConnection1.Close();
			return true ;
		}

		/// <summary>
		/// Inserts the header first, then one child row per grid line: the order number, the line's
		/// 采购序号, the 用品编号 found by 用品名称, the quantity and price as typed values, and the date.
		/// </summary>
		private bool InsertChild()
		{
			if(!InsertParent())
			{
				return false ;
			}
			string orderNumber ="";
			if(Session["strValue"] != null)
			{
				orderNumber = ((string[])Session["strValue"])[0].ToString() ;
			}
			else
			{
				return false ;
			}


			SqlCommand CMD = new SqlCommand();
			CMD.Connection = sqlConnection1 ;
			sqlConnection1.Open() ;

			for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
			{
				string strCom="select 用品编号 from 协同办公_用品库存 where " ;
					strCom+= string.Format(" 用品名称='{0}'",SqlText(theDTable.Rows[j][1].ToString())) ;
			
				DBZenberia DB = new DBZenberia();
				DB.ExecuteSelectCommand(strCom,"协同办公_用品库存");
				DTable = DB.theDataSet.Tables["协同办公_用品库存"] ;	
				// A 用品名称 with no stock entry stops the save: the connection is closed and false is
				// returned without an alert.
				if(DTable.Rows.Count<1)
				{
					sqlConnection1.Close();
					return false ;
				}

				string lineNumber = theDTable.Rows[j][0].ToString() ;
				string itemNumber = DTable.Rows[0][0].ToString() ;
				// Quantity must parse as a whole number and unit price as a number (单价 is float);
				// any other text throws here, outside the try block.
				int quantity =  int.Parse(theDTable.Rows[j][2].ToString()) ;
				double unitPrice =  double.Parse(theDTable.Rows[j][3].ToString()) ;
				string purchaseDate = theDTable.Rows[j][4].ToString() ;
	
				// Cleared on each pass because the same command object is reused for every line.
				CMD.Parameters.Clear();
				CMD.CommandText = "insert into 协同办公_用品采购子表 (采购入库单号,采购序号,用品编号,数量,单价,采购日期) values (@p0,@p1,@p2,@p3,@p4,@p5)" ;
				CMD.Parameters.Add(new SqlParameter("@p0",orderNumber));
				CMD.Parameters.Add(new SqlParameter("@p1",lineNumber));
				CMD.Parameters.Add(new SqlParameter("@p2",itemNumber));
				// The object cast picks the (name, value) SqlParameter constructor, so the number
				// is passed as an int rather than as text.
				CMD.Parameters.Add(new SqlParameter("@p3",(object)quantity));
				CMD.Parameters.Add(new SqlParameter("@p4",(object)unitPrice));
				CMD.Parameters.Add(new SqlParameter("@p5",purchaseDate));

				try
				{
					// 执行 CMD
					CMD.ExecuteNonQuery() ;
					// 写日志
					DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress.ToString() , 310, null , "增加表“协同办公_用品采购子表”中记录成功！") ;

				}
				catch(Exception ex)
				{
					// 对错误的操作提出诊断信息
					JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message );
					sqlConnection1.Close();
					return false ;
				}
			}

			sqlConnection1.Close();
			return true ;
		}

		/// <summary>
		/// Inserts the header row from the four Session["strValue"] slots: 0 order number, 1
		/// handler, 2 register date, 3 remark. An empty grid is refused with an alert before any
		/// database work.
		/// </summary>
		private bool InsertParent()
		{

			if(DataGridPro1.theDataGrid.Items.Count<1)
			{
				JSUtil.Alert(this,"请增加明细子表！") ;
				return false ;
			}

			string remark = "";
			string orderNumber = "";
			string registerDate = "";
			string handler = "";
			if(Session["strValue"] != null)
			{
				orderNumber = ((string[])Session["strValue"])[0].ToString() ;
				handler = ((string[])Session["strValue"])[1].ToString() ;
				registerDate = ((string[])Session["strValue"])[2].ToString() ;
				remark = ((string[])Session["strValue"])[3].ToString() ;
			}
			else
				return false ;

			SqlCommand CMD = new SqlCommand();
			CMD.Connection = sqlConnection1 ;
			sqlConnection1.Open() ;
			CMD.CommandText = "insert into 协同办公_用品采购主表 (采购入库单号,经办人,备注说明,登记日期) values (@p0,@p1,@p2,@p3)" ;
			CMD.Parameters.Add(new SqlParameter("@p0",orderNumber));
			CMD.Parameters.Add(new SqlParameter("@p1",handler));
			CMD.Parameters.Add(new SqlParameter("@p2",remark));
			CMD.Parameters.Add(new SqlParameter("@p3",registerDate));

			try
			{
				// 执行 CMD
				CMD.ExecuteNonQuery() ;
				// 写日志
				DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress.ToString() , 310, null , "增加表“协同办公_用品采购主表”中记录成功！") ;

			}
			catch(Exception ex)
			{
				// 对错误的操作提出诊断信息
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message );
				sqlConnection1.Close();
				return false ;
			}

			sqlConnection1.Close();
			return true ;
		}
		/// <summary>
		///  向DataGridPro中增加一行
		/// </summary>
		private void DataGridPro_AddRow()
		{
			// Appends one blank row, which DataGridPro_Text then renders as empty inputs.
			theDTable = DataGridPro1.GenSourceTable() ;

			theDTable.Rows.Add(theDTable.NewRow());
			ShowDataGrid(theDTable) ;
		}

		/// <summary>
		/// 从DataGridPro中删除选中的行
		/// </summary>
		private void DataGridPro_DeleteRow()
		{
			// Removes the first row whose Row{i}Column0 name equals hiddenSelectRow.Text (e.g.
			// "Row1Column0" removes the second row) and binds again; when nothing matches, nothing
			// is removed or bound.
			theDTable = DataGridPro1.GenSourceTable() ;
			for(int i=0; i <  theDTable.Rows.Count;i++)
			{
				if("Row"+i.ToString()+"Column0"==hiddenSelectRow.Text)
				{
					theDTable.Rows.RemoveAt(i) ;
					ShowDataGrid(theDTable) ;
					return ;
				}		
			}
		}

		/// <summary>
		/// Binds theDTable and replaces every cell with an input named Row{i}Column{j}, the names
		/// DataGridPro_ToTable reads back on the next post. Values are HTML-encoded, and the column
		/// 1 and 4 inputs carry double-click handlers that receive the cell's name.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable) ;
			string strID = "";

			for(int i=0; i< DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for(int j=0; j< DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					strID = "Row"+i.ToString()+"Column"+j.ToString() ;

					int iGm =i+1 ;
					switch(j)
					{
						case 0:
							// Column 0 is read-only and shows i+1, not the stored value, so line
							// numbers render as 1..n in grid order; e.g. after the middle one of
							// three lines is removed, the rest show 1 and 2. Delete_below relies
							// on this numbering.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =  
								string.Format("<INPUT name=\"{0}\"  readOnly=\"true\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;  BACKGROUND-COLOR:lightblue; TEXT-ALIGN: center;\" value=\"{1}\"  type=\"text\" title=\"采购序号\" onblur=\"return Rows_onblur('{2}')\" onclick=\"return Rows_onclick('{3}')\" >",strID,iGm.ToString(),strID,strID) ; 
							break;
						case 1:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor =Color.LightYellow;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =  
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;BACKGROUND-COLOR:lightyellow;TEXT-ALIGN: center;\" value=\"{1}\"   type=\"text\" title=\"用品名称\" OnDblClick=\"return DataGridPro_OnDblClick('{2}')\" >",strID,HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()),strID) ; 
							break ;
						case 2:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =  
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"数量\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" >",strID,HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString())) ; 
							break ;
						case 3:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =  
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"单价\" >",strID,HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString())) ; 
							break ;
						case 4:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor =Color.LightYellow;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =  
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"采购日期\" OnDblClick=\"return Date_OnDblClick('{2}')\">",strID,HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()),strID) ; 
							break;

					}
				}
			}

		}
		
		/// <summary>
		/// 将表单中修改过的值写入DataTable中
		/// </summary>
		private void DataGridPro_ToTable()
		{
			// Posted text that fails to parse as an integer in columns 0 and 2, or as a number in
			// column 3 (unit price), is dropped, and the cell keeps its earlier value.
			theDTable = DataGridPro1.GenSourceTable() ;
			// Row and column indexes come from the bound grid, so theDTable must have at least as
			// many rows as the grid has items.
			for(int i=0; i< DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for(int j=0; j< DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					switch(j)
					{
						case 0:
							// A name that is absent from the form leaves the cell unchanged.
							if(Request.Form["Row"+i.ToString()+"Column"+j.ToString()]  != null  )
							{
								try
								{
									theDTable.Rows[i][j] =int.Parse(Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString());
								}
								catch(Exception ex0)
								{
									string strT = ex0.Message;
								}
							}
							break ;
						
						case 2:
							if(Request.Form["Row"+i.ToString()+"Column"+j.ToString()]  != null  )
							{
								try
								{
									theDTable.Rows[i][j] =int.Parse(Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString());
								}
								catch(Exception ex2)
								{
									string str2 = ex2.Message ;
								}
							}
							break ;
						
						case 3:
							if(Request.Form["Row"+i.ToString()+"Column"+j.ToString()]  != null  )
							{
								try
								{
									theDTable.Rows[i][j] =double.Parse(Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString());
								}
								catch(Exception ex3)
								{
									string str3 = ex3.Message ;
								}
							}
							break ;
						default:
							// Column 1 (用品名称) and column 4 (采购日期) take the posted text as it is.
							if(Request.Form["Row"+i.ToString()+"Column"+j.ToString()] !=null )
							{
								// 采购日期 is a date column: an empty or unreadable date is dropped like the numbers above
								try
								{
									theDTable.Rows[i][j] = Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString() ;
								}
								catch(Exception)
								{
								}
							}
							break ;

					}
				}
			}
		}

		
		/// <summary>
		/// Deletes the stored line of txtSelection's order whose 采购序号 is the selected row's index
		/// plus one, matching the numbers DataGridPro_Text renders. Example: "Row2Column0" gives ii
		/// 3; with no match, ii stays 0 and the delete names 采购序号 0.
		/// </summary>
		private bool Delete_below()
		{
			SqlCommand CMD = new SqlCommand();
			CMD.Connection = sqlConnection1 ;
			sqlConnection1.Open() ;

			theDTable = DataGridPro1.GenSourceTable() ;
			int ii=0 ;
			for(int i=0; i <  theDTable.Rows.Count;i++)
			{
				if("Row"+i.ToString()+"Column0"==hiddenSelectRow.Text)
				{
					ii=i+1 ;
				}		
			}

			// ii is an int, so formatting it into the SQL text needs no quotes.
			CMD.CommandText = string.Format("delete from 协同办公_用品采购子表 where  采购序号={0}",ii) ;
			CMD.CommandText += " and 采购入库单号=@p0" ;
			CMD.Parameters.Add(new SqlParameter("@p0",txtSelection.Text));

			try
			{
				// 执行 CMD
				CMD.ExecuteNonQuery() ;
				// 写日志
				DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress.ToString() , 310, null , "删除表“协同办公_用品采购子表”中记录成功！") ;

			}
			catch(Exception ex)
			{
				// 对错误的操作提出诊断信息
				JSUtil.Alert(this, "删除记录出错，请重试！" + ex.Message );
				sqlConnection1.Close();
				return false ;
			}


			sqlConnection1.Close();
			return true ;
		}


		/// <summary>
		/// Builds a delete, within txtSelection's order, for the line whose 采购序号 is
		/// Session["SelectionW"][0], the first cell saved by DataGridPro1_OnSelectionChanged, and
		/// passes the text to DBZenberia.ExecuteSelectCommand.
		/// </summary>
		private void DeleteAll()
		{
			string strA="delete from 协同办公_用品采购子表  " ;
				strA+= string.Format(" where 采购序号='{0}'",SqlText(((string[])Session["SelectionW"])[0].ToString())) ;
				strA+= string.Format(" and  采购入库单号='{0}'",SqlText(txtSelection.Text)) ;
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(strA,"协同办公_用品采购子表");
		}
		/// <summary>
		/// 预先显示表table1中的标题栏
		/// </summary>
		private void Init_ShowAll()
		{
			strShowFields= new string[5];
			strShowFields[0]="采购序号";
			strShowFields[1]="用品名称";
			strShowFields[2]="数量";
			strShowFields[3]="单价";
			strShowFields[4]="采购日期";

			// With top 0 the query returns no rows but keeps the five columns, so the grid binds
			// with headers only: "select distinct top 0 采购序号,用品名称,数量,单价,采购日期 from ...".
			string sql="select distinct top 0 "+strShowFields[0] ;
			for(int i=1; i<=strShowFields.GetUpperBound(0);i++)
			{
				sql+="," + strShowFields[i] ;
			}
			sql+="  from  协同办公_用品采购子表,协同办公_用品库存  " ;
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(sql,"协同办公_用品类别");
			ShowDataGrid(DB.theDataSet.Tables["协同办公_用品类别"])  ;
		}
		
		/// <summary>
		/// Loads the lines of order ss, joining the child table to stock on 用品编号 to get each 用品名称,
		/// and binds them; distinct drops lines that are identical in all five columns.
		/// </summary>
		private void ShowAll(string ss)
		{
			strShowFields= new string[5];
			strShowFields[0]="采购序号";
			strShowFields[1]="用品名称";
			strShowFields[2]="数量";
			strShowFields[3]="单价";
			strShowFields[4]="采购日期";

			string sql="select distinct "+strShowFields[0] ;
			for(int i=1; i<=strShowFields.GetUpperBound(0);i++)
			{
				sql+="," + strShowFields[i] ;
			}
			sql+="  from  协同办公_用品采购子表,协同办公_用品库存  " ;
			sql+=string.Format(" where 采购入库单号='{0}'",SqlText(ss)) ;
			sql+=string.Format(" and 协同办公_用品采购子表.用品编号=协同办公_用品库存.用品编号") ;

			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(sql,"协同办公_用品类别");
			ShowDataGrid(DB.theDataSet.Tables["协同办公_用品类别"])  ;
		}

		/// <summary>
		/// Binds DT and gives every cell centered text and a hand cursor; callers that write cell
		/// HTML call this first, since binding rebuilds the items.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT ;
			DataGridPro1.DataBind() ;
			for(int i=0; i< DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for(int j=0; j< DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center") ;
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("CURSOR","hand") ;

				}
			}
		}

		/// <summary>
		/// Sends the first selected row to the top frame. Its first four cell texts go into
		/// Session["SelectionW"], which DeleteAll reads, and the top form is submitted with
		/// Event=manage. With no selection, it clears Session["Selection"] and submits the top form
		/// without a new URL.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] arr_Args = new string[4];
			int iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iFirstSelectedItemIndex==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_top");
				return ;
			}
			arr_Args[0] = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text;
			arr_Args[1] = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[1].Text;
			arr_Args[2] = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[2].Text;
			arr_Args[3] = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[3].Text;
			SelectFirstData.Text=arr_Args[0];
			Session.Add("SelectionW",arr_Args);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_top","work_main_purchase_manage_add_top.aspx?Event=manage");
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Init handler it subscribes is in
		/// place when the base raises Init.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.work_main_purchase_manage_add_main_Init);

		}
		#endregion


		/// <summary>
		/// Runs on every request before Page_Load, so the grid always has its five BoundColumns;
		/// their order fixes the column indexes 0 to 4 used throughout, and the width list gives
		/// one width per column.
		/// </summary>
		private void work_main_purchase_manage_add_main_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "70,100,100,100,80";
			DataGridPro1.bAllowMultiSelection = false;
			if (!IsPostBack)
			{
				// Selection starts off on the first request; the Dbl action turns it on.
				DataGridPro1.bAllowSelection = false ;
			}

			strShowFields = new string[5];
			strShowFields[0]="采购序号";
			strShowFields[1]="用品名称";
			strShowFields[2]="数量";
			strShowFields[3]="单价";
			strShowFields[4]="采购日期";
			for(int i=0; i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn BColumn= new BoundColumn();
				BColumn.HeaderText = strShowFields[i] ;
				BColumn.DataField = strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(BColumn) ;
			}

		}

		
	}
}
