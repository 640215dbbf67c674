/*
 * Serves the detail grid of a purchase request shown in a framed page: Page_Load reads the Event
 * query value and loads, adds, deletes or saves detail rows. Rows travel between requests as
 * posted text inputs named RowiColumnj. DataGridPro_ToTable reads those inputs into theDTable,
 * ShowDataGrid binds that table, and DataGridPro_Text turns the bound cells back into inputs, so
 * these three run in that order whenever the edited grid must survive a round trip. Saves write
 * the request header, an approval record and every grid row through DBZenberia, then post the top
 * frame with Event=Success. Session carries the selected request number, the header text values
 * and the chosen flow between frames.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// Nothing persists on the instance between requests: each handler rebuilds theDTable and
	/// DataGridPro1 from posted form values, Session and ViewState.
	/// </summary>
	public class application_stock_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Scratch list of column expressions, refilled by Init_ShowAll, ShowAll and the Init
		/// handler before each use.
		/// </summary>
		protected string[] strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// DTable, DTable1 and DTableY are reused as scratch results across the successive lookups
		/// in InsertInto.
		/// </summary>
		protected DataTable DTable = new DataTable();
		protected DataTable DTable1 = new DataTable();
		/// <summary>
		/// Working copy of the grid rows for the current request; DataGridPro_Text indexes it by
		/// grid row, so it must hold at least as many rows as the grid shows.
		/// </summary>
		protected DataTable theDTable = new DataTable();
		protected DataTable DTableY = new DataTable();
		/// <summary>
		/// Holds the name of the column-0 input last clicked, such as "Row1Column0"; row deletion
		/// matches rows against this name.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox hiddenSelectRow;
		/// <summary>
		/// Current request number (申请序号), refreshed from Session["Selection"] on every request.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtSelection;
		/// <summary>
		/// Name of the column-1 cell that receives a value picked in the dialog; the DBC event sets
		/// it to "Dbl".
		/// </summary>
		protected System.Web.UI.WebControls.TextBox hideBox;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// First load only: clears the two boxes so no value survives from an earlier view.
				hideBox.Text="";
				txtSelection.Text="";
			}
			if (Session["Selection"] != null&&Session["Selection"] != null)
			{
				txtSelection.Text=Session["Selection"].ToString();
			}

			// Without an Event value the grid is left as the framework restores it and only the
			// dialog result below is applied.
			if (Request.QueryString["Event"] != null)
			{
				String key=Request.QueryString["Event"].ToString();
				switch(key)
				{
					case "btnAdd":
						Init_ShowAll();
						break;
					case "btnEdit":
						ShowAll(txtSelection.Text);
						DataGridPro_ToTable();
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						break;
					// Turns row selection on and remembers it in ViewState so later postbacks keep
					// it, then reloads the rows of the current request.
					case "DBC":
						this.ViewState["bAllowSelection"]=true;
						DataGridPro1.bAllowSelection=true;
						hideBox.Text="Dbl";
						ShowAll(txtSelection.Text);
						break;
					// Removes the detail row chosen through the selection handler, then reloads so
					// the grid matches the table.
					case "Delete":
						DeleteAll();
						ShowAll(txtSelection.Text);
						break;
					case "ShowAll":
						ShowAll(txtSelection.Text);
						break;
					// Only deletes while more than one row exists, so the grid always keeps at
					// least one input row.
					case "btnAddDel":
						DataGridPro_ToTable();
						ShowDataGrid(theDTable);
						if (DataGridPro1.theDataGrid.Items.Count>1)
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
						// The row is removed from the table by its position before the grid is
						// reloaded from the database.
						if (DataGridPro1.theDataGrid.Items.Count>1)
						{
							Delete_below();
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
						// InsertInto returns false after an alert or after opening the flow
						// dialog; the reload and top-frame notice are then skipped.
						DataGridPro_ToTable(); 
						if (!InsertInto())
							break;	
						String sql;
						// Entry 0 of the session array is the request number that InsertInto
						// writes into the approval record, so the grid reloads that request.
						sql=((string[])Session["txtValue"])[0].ToString();
						ShowAll(sql);
						// Points the top frame's form at Event=Success and submits it, so the top
						// frame reacts to the finished save.
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].application_stock_top.action=\"application_stock_top.aspx?Event=Success\";");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_stock_top");
						break;
					case "EditSave":
						DataGridPro_ToTable();
						// UpdateSet has no result, so the reload and notice always follow.
						UpdateSet();
						String sql1;
						sql1=((string[])Session["txtValue"])[0].ToString();
						ShowAll(sql1);
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].application_stock_top.action=\"application_stock_top.aspx?Event=Success\";");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_stock_top");
						break;
					default:
						break;
				}
				// Resets the form action to the bare page URL, so the next submit does not repeat
				// this Event.
				JSUtil.ExecuteBlock(this,"application_stock_main.action='application_stock_main.aspx'");
			}


			// Consumes the dialog result once: entry 2 is taken and the session slot is cleared
			// before it is written into the grid.
			if (Session["Selectiondialog"] != null&&Session["Selectiondialog"].ToString()!="")
			{
				string[] dialog_strValue=new string[1];	
				dialog_strValue[0]=((string[])Session["Selectiondialog"])[2].ToString();
				Session["Selectiondialog"]=null;
				DataGridPro_DblClickEvent(hideBox.Text,dialog_strValue);

			}


		}
		/// <summary>
		/// Rebuilds theDTable from the posted inputs and puts strNumber[0] into column 1 of the row
		/// whose cell name equals strLocation; for example "Row2Column1" fills the third row. No
		/// match leaves the table unchanged, and the grid is re-rendered either way.
		/// </summary>
		private void DataGridPro_DblClickEvent(string strLocation,string[] strNumber)
		{
			theDTable=DataGridPro1.GenSourceTable();
			DataGridPro_ToTable(); 
			ShowDataGrid(theDTable);
			int i;
			for ( i=0;i<theDTable.Rows.Count;i++)
			{
				if ( "Row"+i.ToString()+"Column1" == strLocation)
				{
					theDTable.Rows[i][1]=strNumber[0];
				}
			}
			DataGridPro_Text();
						   
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
		/// becomes it''s; null is returned unchanged.
		/// </summary>
		private static string SqlText(string value)
		{
			if (value==null)
			{
				return value;
			}
			return value.Replace("'","''");
		}

		/// <summary>
		/// Deletes one detail row, keyed by the request number in Session["Selection"] and by entry
		/// 0 of SelectionW, which DataGridPro1_OnSelectionChanged fills from the selected row's
		/// first cell.
		/// </summary>
		private void DeleteAll()
		{
			String strSQLx;
			strSQLx="delete from 协同办公_采购申请明细表 where 申请序号="+"'" + SqlText(Session["Selection"].ToString()) + "'";
			strSQLx=strSQLx+" and 明细编号="+"'" + SqlText(((string[])Session["SelectionW"])[0]) + "'";
			DBZenberia OOA=new DBZenberia();
			OOA.ExecuteSelectCommand(strSQLx,"协同办公_用品申请");
		}





		/// <summary>
		/// Works out the detail number as the 1-based position of the row matching hiddenSelectRow
		/// (Row1Column0 gives 2) and deletes that detail row from the table; n stays 0 when no row
		/// in theDTable matches.
		/// </summary>
		private void Delete_below()
		{
			int n=0;
			int i=0;
			for (i=0;i<theDTable.Rows.Count;i++)
			{

				if ( "Row"+i.ToString()+"Column0" == hiddenSelectRow.Text)
				{
					n=i+1;
				}
			}
			String strSQLx;
			strSQLx="delete from 协同办公_采购申请明细表 where 申请序号="+"'" + SqlText(Session["Selection"].ToString()) + "'";
			strSQLx=strSQLx+" and 明细编号="+"'" + n+ "'";
			DBZenberia OOA=new DBZenberia();
			OOA.ExecuteSelectCommand(strSQLx,"协同办公_用品申请");
		}
		
		//向DataGridPro内添加一行
		private void DataGridPro_AddRow()
		{
			// Starts from the grid's own source table, so the new empty row is appended after the
			// rows currently shown.
			theDTable=DataGridPro1.GenSourceTable();
			DataRow drSelect=theDTable.NewRow();
			theDTable.Rows.Add(drSelect);
			ShowDataGrid(theDTable);
		}

		//从DataGridPro删除选定行
		private void DataGridPro_DeleteRow()
		{
			theDTable=DataGridPro1.GenSourceTable();
			int i;
			// Removes only the first row whose column-0 name matches; with no match the table and
			// grid stay as they were.
			for (i=0;i<theDTable.Rows.Count;i++)
			{
				if ("Row"+i.ToString()+"Column0"==hiddenSelectRow.Text)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					break;
				}
			}
		}

	

		/// <summary>
		/// Rows are rebuilt from theDTable, and each cell becomes a text input named RowjColumnk,
		/// the same name DataGridPro_ToTable reads back on the next postback.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string cellA="";
			for (int j=DataGridPro1.theDataGrid.Items.Count-1;j>=0;j--)
			{
				for (int k=0;k<DataGridPro1.theDataGrid.Columns.Count;k++)
				{
					cellA="Row"+j.ToString()+"Column"+k.ToString();
					// Column 0 shows the position j+1 rather than the stored value, so numbers are
					// always 1..n after a delete; removing the second of three rows shows the last
					// one as 2.
					int n=j+1;
					switch (k)
					{
						case 0:   
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\"  readOnly=\"true\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;  BACKGROUND-COLOR:lightblue; TEXT-ALIGN: center;\" value=\"{1}\"  type=\"text\" title=\"明细编号\" onblur=\"return Rows_onblur('{2}')\" onclick=\"return Rows_onclick('{3}')\" >",cellA,n.ToString(),cellA,cellA);
							break;
						case 1:
							// Column 1 opens the picker on double-click; its result comes back
							// through Session["Selectiondialog"] and DataGridPro_DblClickEvent.
							DataGridPro1.theDataGrid.Items[j].Cells[k].BackColor=Color.LightYellow;
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;BACKGROUND-COLOR:lightyellow;TEXT-ALIGN: center;\" value=\"{1}\"   type=\"text\" title=\"品名规格\" OnDblClick=\"return DataGridPro_OnDblClick('{2}')\" >",cellA,HttpUtility.HtmlEncode(theDTable.Rows[j][k].ToString()),cellA);
							break;
						case 2:
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"数量\"  >",cellA,HttpUtility.HtmlEncode(theDTable.Rows[j][k].ToString()));
							break;
						case 3:
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"单价\" >",cellA,HttpUtility.HtmlEncode(theDTable.Rows[j][k].ToString()));
							break;
						case 4:
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"金额\" >",cellA,HttpUtility.HtmlEncode(theDTable.Rows[j][k].ToString()));
							break;
						case 5:
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"要求日期\" >",cellA,HttpUtility.HtmlEncode(theDTable.Rows[j][k].ToString()));
							break;
						case 6:
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"备注\" >",cellA,HttpUtility.HtmlEncode(theDTable.Rows[j][k].ToString()));
							break;
					}
				}
			}
		}


		//向服务器上传数据，以实时保存DataGridPro中的TextBox中的增删改的数据
		private void DataGridPro_ToTable()
		{
			// Posted inputs overwrite the cells of the grid's source table row by row; an input
			// that is missing from the form leaves its cell untouched.
			theDTable=DataGridPro1.GenSourceTable();
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					switch(j)
					{
						// Price and amount columns are parsed as double; text that fails to parse
						// is not written, so the cell keeps the value from GenSourceTable.
						case 4:
						case 3:
							if (Request.Form["Row"+i.ToString()+"Column"+j.ToString()]!=null)
							{
								try
								{
									theDTable.Rows[i][j]=double.Parse(Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString());
								}
								catch(Exception ex)
								{
									string s=ex.Message;
								}
							}
							break;
						// Detail number and quantity are parsed as int the same way, so "2.5" in
						// the quantity box is dropped rather than rounded.
						case 0:
						case 2:
							if (Request.Form["Row"+i.ToString()+"Column"+j.ToString()]!=null)
							{
								try
								{
									theDTable.Rows[i][j]=int.Parse(Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString());
								}
								catch(Exception ex)
								{
									string s=ex.Message;
								}
							}
							break;
						default:
							if (Request.Form["Row"+i.ToString()+"Column"+j.ToString()]!=null)	
							{
								// 要求日期 is a date column: an empty or unreadable date is dropped like the numbers above
								try
								{
									theDTable.Rows[i][j]=Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString();
								}
								catch(Exception)
								{
								}
							}
							break;
					}
				}
			}
		}

	
		/// <summary>
		/// Selects no rows (top 0) and only the column layout, so a new request starts with an
		/// empty grid whose columns match the bound fields.
		/// </summary>
		private void Init_ShowAll()
		{
			strShowFields=new string[7];
			strShowFields[0]="明细编号";
			strShowFields[1]="品名规格";
			strShowFields[2]="数量";
			strShowFields[3]="单价";
			strShowFields[4]="金额";
			strShowFields[5]="要求交换日期 as  要求日期";
			strShowFields[6]="备注";

			string mSelect="select top 0 "+strShowFields[0];
			int i;
			for (i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				mSelect=mSelect+","+strShowFields[i];
			}
			mSelect=mSelect+" from 协同办公_采购申请明细表 ";
			DBZenberia OOA=new DBZenberia();
			OOA.ExecuteSelectCommand(mSelect,"协同办公_用品申请");
			ShowDataGrid(OOA.theDataSet.Tables["协同办公_用品申请"]);
		}
		/// <summary>
		/// Creates a new request in three writes: the header row, the approval record and one
		/// detail row per grid row. Expects Session["uid"] and a Session["txtValue"] array of at
		/// least five entries. Returns false, writing nothing, when the category, flow or user
		/// lookup fails or when a dialog is opened to choose a flow.
		/// </summary>
		private bool InsertInto()
		{
			string strSQL = "";
			// With no flow chosen yet, the flow is looked up here; after the dialog a "流程序号,入口序号"
			// pair is already in Session and this block is skipped.
			if (Session["流程序号"]==null)
			{
				strSQL =" select  * from 协同办公_事务类别 where 类别名称='办公用品采购'";
				DBZenberia OOAt =new DBZenberia();
				OOAt.ExecuteSelectCommand(strSQL,"协同办公_事务类别");
				DTable =OOAt.theDataSet.Tables["协同办公_事务类别"];
				if (DTable.Rows.Count<1)
				{
					JSUtil.Alert(this,"没有办公用品采购类别");
					return false;
				}
				this.ViewState.Add("类别编号",DTable.Rows[0][0].ToString());
				
				// The next request number is the highest existing number plus one, taken across
				// the whole table: a top row of 41 gives "42", and an empty table gives "1".
				strSQL=" select * from 协同办公_事务申请 ";
				strSQL=strSQL+" order by 申请序号 desc ";
				DBZenberia OOByz=new DBZenberia();
				OOByz.ExecuteSelectCommand(strSQL,"协同办公_事务类别");
				DTable1=OOByz.theDataSet.Tables["协同办公_事务类别"];
				if (DTable1.Rows.Count<1)		//如果该类别的事务申请数量<1
				{
					this.ViewState["申请序号"]="1";
				}
				else
				{
					this.ViewState.Add("申请序号",Convert.ToString(int.Parse(DTable1.Rows[0]["申请序号"].ToString())+1));
				}




				strSQL =string.Format(" select  * from 协同办公_审批流程入口 where 审请类别 ='{0}'",DTable.Rows[0]["类别编号"].ToString());
				DBZenberia OOByx =new DBZenberia();
				OOByx.ExecuteSelectCommand(strSQL,"协同办公_事务类别");
				DTable1 =OOByx.theDataSet.Tables["协同办公_事务类别"];

				if (DTable1.Rows.Count<1)
				{
					JSUtil.Alert(this,"没有设置流程");
					return false;
				}

				// More than one entry point needs a user choice: the dialog is opened and saving
				// stops until it posts back.
				if (DTable1.Rows.Count>1)
				{
					Session["wang"]="办公用品采购";
					JSUtil.OpenDialog(this,
						"application_maintain_frame_dialog.aspx",400,400,
						"parent.frames['frame_main'].document.forms[0]",//返回的文档对象
						"bus_frame.aspx?Event=btnOk");
					return false;
				}

				strSQL =string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   "
					,DTable1.Rows[0]["入口序号"].ToString());
				strSQL=strSQL+" and 事件流程编号='0' order by 流程序号 desc ";
				DBZenberia OOByw =new DBZenberia();
				OOByw.ExecuteSelectCommand(strSQL,"协同办公_事务类别");
				DTable1.Clear();
				DTable1 =OOByw.theDataSet.Tables["协同办公_事务类别"];
				if (DTable1.Rows.Count<1)
				{
					JSUtil.Alert(this,"你没有设置流程！");
					return false;
				}
				// Stored as "flow,entry", e.g. "3,7"; the split below reads index 0 as the flow
				// number and index 1 as the entry number.
				Session["流程序号"]=DTable1.Rows[0]["流程序号"].ToString()+","+DTable1.Rows[0]["入口序号"].ToString();
				if (DTable1.Rows.Count>1)
				{
					Session["wang"]="办公用品采购";
					JSUtil.OpenDialog(this,
						"application_maintain_frame_dialog.aspx",400,400,
						"parent.frames['frame_main'].document.forms[0]",//返回的文档对象
						"bus_frame.aspx?Event=btnOk");
					return false;
				}
			}
			// The flow number is parsed with int.Parse before it goes into the query, so a
			// non-numeric first part throws here.
			strSQL =string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   "
				,SqlText(Session["流程序号"].ToString().Split(',')[1]));
			strSQL=strSQL+string.Format(" and 事件流程编号='0' and 流程序号='{0}'"
				,int.Parse(Session["流程序号"].ToString().Split(',')[0]));
			// Cleared once read, so the next save looks up the flow again.
			Session["流程序号"]=null;
			strSQL=strSQL+" order by 流程序号 desc ";
			DBZenberia OOByl=new DBZenberia();
			OOByl.ExecuteSelectCommand(strSQL,"协同办公_事务类别");
			DTable1.Clear();
			DTable1 =OOByl.theDataSet.Tables["协同办公_事务类别"];
			if (DTable1.Rows.Count<1)
			{
				return false;
			}	
			this.ViewState.Add("入口序号",DTable1.Rows[0]["入口序号"].ToString());
			this.ViewState.Add("流程序号",DTable1.Rows[0]["流程序号"].ToString());
			this.ViewState.Add("事件流程编号",DTable1.Rows[0]["事件流程编号"].ToString());
			this.ViewState.Add("同级流转标志",DTable1.Rows[0]["同级流转标志"].ToString());
			this.ViewState.Add("入口条件",DTable1.Rows[0]["入口条件"].ToString());
			this.ViewState["审批职位"]=DTable1.Rows[0]["审批职位"].ToString();


			strSQL=" select 员工编号,基础信息_岗位编号.岗位编号,基础信息_部门编号.部门编号 ,基础信息_员工编号.用户帐号  from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令   ";
			strSQL=strSQL+" where  基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strSQL=strSQL+" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			strSQL=strSQL+" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			strSQL=strSQL+string.Format(" and 基础信息_员工编号.用户帐号='{0}'",SqlText(Session["uid"].ToString()));
			if (this.ViewState["入口条件"].ToString()!="")
			{
				// The entry condition is stored as an SQL fragment; double quotes become single
				// quotes and it is appended as-is to limit which users may start this flow.
				strSQL = strSQL+" and "+this.ViewState["入口条件"].ToString().Replace("\"","'").Trim();
			}
			DBZenberia OOByy=new DBZenberia();
			OOByy.ExecuteSelectCommand(strSQL,"协同办公_事务类别");
			DTableY.Clear();
			DTableY =OOByy.theDataSet.Tables["协同办公_事务类别"];
			if (DTableY.Rows.Count<1)
			{
				JSUtil.Alert(this,"当前用户没有设置流程！");
				return false;	
			}
			// The current user's employee number is kept for the approver fallback below.
			Session["员工编号"]=DTableY.Rows[0][0].ToString();
			string argUser;
			argUser=Session["uid"].ToString();	

			String title,textSave;
			title="";
			textSave="";
			if (Session["txtValue"]!=null)
			{
				title=((string[])Session["txtValue"])[0].ToString();
				textSave=((string[])Session["txtValue"])[1].ToString();
				this.ViewState["申请人"]=((string[])Session["txtValue"])[2].ToString();
				this.ViewState["部门编号"]=((string[])Session["txtValue"])[3].ToString();
				this.ViewState["岗位编号"]=((string[])Session["txtValue"])[4].ToString();
			}

			// Header fields come from ViewState filled above; 申请事由 is entry 1 of
			// Session["txtValue"].
			strSQL = " insert into 协同办公_事务申请 (类别,申请人,填报人,申请职位,申请时间,申请部门,申请事由) values " ;
			strSQL =strSQL+string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}')"
				,SqlText(this.ViewState["类别编号"].ToString())
				,SqlText(this.ViewState["申请人"].ToString())
				,SqlText(argUser)
				,SqlText(this.ViewState["岗位编号"].ToString())
				,DateTime.Now.ToString()
				,SqlText(this.ViewState["部门编号"].ToString())
				,SqlText(textSave));
			DBZenberia OOA =new DBZenberia();
			OOA.ExecuteSelectCommand(strSQL,"协同办公_事务申请");


			strSQL ="  select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,"
				+ "  基础信息_用户口令  where ";
			strSQL=strSQL+" 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strSQL=strSQL+" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			strSQL=strSQL+" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			strSQL=strSQL+" and "+ this.ViewState["审批职位"].ToString().Replace("\"","'").Trim();

			DBZenberia OOAd =new DBZenberia();
			OOAd.ExecuteSelectCommand(strSQL,"协同办公_审批代理人");
			DTable =OOAd.theDataSet.Tables["协同办公_审批代理人"]; 
			// The first user matching the approver-position condition becomes approver, using the
			// account (column 0) and employee number (column 5); with no match the approver falls
			// back to the requester's own employee number.
			if (DTable.Rows.Count>=1)
			{
				this.ViewState["审批人"]=DTable.Rows[0][0].ToString();//审批人
				this.ViewState["员工编号"]=DTable.Rows[0][5].ToString();//员工编号
			}
			else
			{
				this.ViewState["员工编号"]="admin";
				this.ViewState["审批人"]=Session["员工编号"].ToString();//审批人
			}
			strSQL=" select 代理人编号 from 协同办公_审批代理人 ";
			strSQL=strSQL+string.Format(" where 员工编号='{0}' and 申请类别='{1}'",
				SqlText(this.ViewState["审批人"].ToString()),
				SqlText(this.ViewState["类别编号"].ToString()));
			DBZenberia dbdl =new DBZenberia();
			dbdl.ExecuteSelectCommand(strSQL,"协同办公_事务申请");
			DTable =dbdl.theDataSet.Tables["协同办公_事务申请"];
			// A configured proxy for this approver and category is used when present; otherwise
			// the approver acts as their own proxy.
			if (DTable.Rows.Count>=1)
			{
				this.ViewState["代理人编号"]=DTable.Rows[0][0].ToString();//代理人编号
			}
			else
			{
				this.ViewState["代理人编号"]=this.ViewState["审批人"].ToString();
			}

			// The approval record's request number is entry 0 of Session["txtValue"], the same
			// value AddSave reloads the grid with.
			strSQL="insert into 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,同级流转标志,事件流程编号,创立时间,审批代理人) values ";
			strSQL=strSQL+string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')"
				,SqlText(title)
				,SqlText(this.ViewState["流程序号"].ToString())
				,SqlText(this.ViewState["入口序号"].ToString())
				,SqlText(this.ViewState["审批人"].ToString())
				,SqlText(this.ViewState["同级流转标志"].ToString())
				,SqlText(this.ViewState["事件流程编号"].ToString())
				,DateTime.Now.ToString()
				,SqlText(this.ViewState["代理人编号"].ToString()));
			DBZenberia OOAc =new DBZenberia();
			OOAc.ExecuteSelectCommand(strSQL,"协同办公_审批建立");

			// One insert per grid row, reading the cell values DataGridPro_ToTable copied into
			// theDTable; the detail rows take the request number computed above.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{

				strSQL = " insert into 协同办公_采购申请明细表 (明细编号,申请序号,品名规格,数量,单价,金额,要求交换日期,备注 ) values " ;
				strSQL =strSQL+string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')"
					,SqlText(theDTable.Rows[i][0].ToString())//明细编号
					,SqlText(this.ViewState["申请序号"].ToString())//事务申请序号
					,SqlText(theDTable.Rows[i][1].ToString())//品名
					,SqlText(theDTable.Rows[i][2].ToString())//数量
					,SqlText(theDTable.Rows[i][3].ToString())//单价
					,SqlText(theDTable.Rows[i][4].ToString())//金额
					,SqlText(theDTable.Rows[i][5].ToString())//要求交货日期
					,SqlText(theDTable.Rows[i][6].ToString()));//备注
				DBZenberia OObyy =new DBZenberia();
				OObyy.ExecuteSelectCommand(strSQL,"协同办公_用品申请");
			}
			return true;
		}

		/// <summary>
		/// Here entry 0 of Session["txtValue"] is the request number and entry 1 the reason text.
		/// The header is updated, every detail row of the request is deleted, then each grid row is
		/// inserted again; deleting first is what keeps rows from being duplicated and lets rows
		/// removed in the grid disappear.
		/// </summary>
		private void UpdateSet()
		{
			string title="";
			string textSave="";
			if (Session["txtValue"]!=null)
			{
				textSave=((string[])Session["txtValue"])[0].ToString();
				title=((string[])Session["txtValue"])[1].ToString();
			}
			string strSQL="";
			strSQL=string.Format(" update  协同办公_事务申请 set 申请事由='{0}',填报人='{1}',申请时间='{2}'"
				,SqlText(title)
				,SqlText(Session["uid"].ToString())
				,DateTime.Now.ToString());
			strSQL=strSQL+string.Format(" where 申请序号='{0}'"
				,SqlText(textSave));

			DBZenberia OOA=new DBZenberia();
			OOA.ExecuteSelectCommand(strSQL,"协同办公_用品申请");

			strSQL=string.Format("delete from  协同办公_采购申请明细表 where  申请序号 ='{0}'",SqlText(textSave));
			DBZenberia OOAs=new DBZenberia();
			OOAs.ExecuteSelectCommand(strSQL,"协同办公_采购申请明细表");

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				strSQL=string.Format(" insert into   协同办公_采购申请明细表 (明细编号,申请序号,品名规格,数量,单价,金额,要求交换日期,备注) values ");
				strSQL=strSQL+string.Format(" ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')"
					,SqlText(theDTable.Rows[i][0].ToString())
					,SqlText(textSave)
					,SqlText(theDTable.Rows[i][1].ToString())//品名
					,SqlText(theDTable.Rows[i][2].ToString())//数量
					,SqlText(theDTable.Rows[i][3].ToString())//单价
					,SqlText(theDTable.Rows[i][4].ToString())//金额
					,SqlText(theDTable.Rows[i][5].ToString())//要求交货日期
					,SqlText(theDTable.Rows[i][6].ToString()));//备注
				DBZenberia OOAi=new DBZenberia();
				OOAi.ExecuteSelectCommand(strSQL,"协同办公_用品申请");
			}		
		}

		/// <summary>
		/// Loads every detail row of request ss; the date column is aliased to 要求日期 so it matches
		/// the DataField bound in application_stock_main_Init.
		/// </summary>
		private void ShowAll(string ss)
		{
			strShowFields=new string[7];
			strShowFields[0]="明细编号";
			strShowFields[1]="品名规格";
			strShowFields[2]="数量";
			strShowFields[3]="单价";
			strShowFields[4]="金额";
			strShowFields[5]="要求交换日期 as  要求日期";
			strShowFields[6]="备注";

			string mSelect="select  "+strShowFields[0];
			int i;
			for (i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				mSelect=mSelect+","+strShowFields[i];
			}
			mSelect=mSelect+" from 协同办公_采购申请明细表";
			mSelect=mSelect+" where ";
			mSelect=mSelect+string.Format("   申请序号='{0}'",SqlText(ss));
			DBZenberia OOA=new DBZenberia();
			OOA.ExecuteSelectCommand(mSelect,"协同办公_用品申请");
			ShowDataGrid(OOA.theDataSet.Tables["协同办公_用品申请"]);	
		}

		private void ShowDataGrid(DataTable DT)
		{
			// Binding recreates the grid items, so the per-cell styles must be added again after
			// every bind.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("CURSOR","hand");
				}
			}
		}


		//选中或取消选中
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			System.String[] strValue=new System.String[4];
			// -1 means nothing is selected: the selection is cleared and the top frame is
			// resubmitted without an Event.
			int j=DataGridPro1.GetFirstSelectedItemIndex();
			if (j==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_stock_top");
			}
			else
			{
				// The first four cell texts go to Session["SelectionW"]; DeleteAll uses entry 0 as
				// the detail number.
				strValue[0]=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text;
				strValue[1]=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text;
				strValue[2]=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[2].Text;
				strValue[3]=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[3].Text;
				SelectFirstData.Text=strValue[0];
				Session.Add("SelectionW",strValue);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_stock_top","application_stock_top.aspx?Event=stock");
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.application_stock_main_Init);

		
		}

		/// <summary>
		/// Runs before Page_Load on every request to configure the grid and add its seven bound
		/// columns. Selection starts off on first load and is turned on by the DBC event.
		/// </summary>
		private void application_stock_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="70,100,100,100,80";
			DataGridPro1.bAllowMultiSelection=false;
			if (!IsPostBack)
			{
				DataGridPro1.bAllowSelection=false;
			}

			strShowFields=new string[7];
			strShowFields[0]="明细编号";
			strShowFields[1]="品名规格";
			strShowFields[2]="数量";
			strShowFields[3]="单价";
			strShowFields[4]="金额";
			// Header and DataField use the alias 要求日期, matching the alias in the SELECT
			// statements.
			strShowFields[5]="要求日期";
			strShowFields[6]="备注";

			BoundColumn If;
			int i;
			for (i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				If=new BoundColumn();
				If.HeaderText=strShowFields[i];
				If.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(If);
			}
		}
	}
}
