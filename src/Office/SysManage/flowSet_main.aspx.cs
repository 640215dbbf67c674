/*
 * Lets users list, edit, add and delete workflow definitions in a grid. It reacts to commands that
 * sibling frames leave in Session["Event"] before resubmitting this page. The loaded table is kept
 * twice in ViewState: "oldsDTable" holds it as loaded and "DTable" holds it as edited. Grid inputs
 * named "Name{row}Row{col}" are read back into "DTable" by InPutDTable before any save or
 * re-render, and edit mode is the ViewState "Editing" flag, under which edit_DataGrid replaces
 * bound cells with HTML inputs and selects. Saving matches edited rows to loaded rows by index,
 * and a selected row's steps are handed through Session to a dialog page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowSet_main 的摘要说明。
	/// </summary>
	public class flowSet_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Scratch table reassigned from ViewState["DTable"] at the start of most methods;
		/// DataGridShow saves this field, not its argument, back to ViewState.
		/// </summary>
		protected System.Data.DataTable DTable;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		/// <summary>
		/// One connection for the page; each database method opens it and closes it on its exit
		/// paths, so those methods run one after another and never nest.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request loads from the database; later postbacks keep the grid from
			// its own view state unless an event below rebinds it.
			if (!IsPostBack) 
			{
				TableInit();
			}
			
			// Each command is removed from Session as soon as it is matched, so a later request
			// does not replay it.
			if( Session["Event"]!=null )
			{
				switch (Session["Event"].ToString()) 
				{ 
					case "Back":
						Session.Remove("Event");
					break;

					// Enters edit mode: selection is turned off and the stored selected row
					// dropped, so a following btnDelete finds no row to delete.
					case "bg_edit":
						Session.Remove("Event");
						DataGridPro1.bAllowSelection = false;
						ViewState.Remove("RowNumID");
						ViewState.Add("Editing", "ON");
						edit_DataGrid();
					break;

					// Posted values are copied into the table first, so text typed in existing
					// rows survives the rebind that adds the empty row.
					case "btnAddrow":
						Session.Remove("Event");
						InPutDTable();
						btnAddrow();	
					break;

					// Deletes only when a row was selected, then reloads from the database either
					// way.
					case "btnDelete":
						Session.Remove("Event");
						if(ViewState["RowNumID"]!=null)
						{
							DataGridPro_DelRow((int)ViewState["RowNumID"]);
							ViewState.Remove("RowNumID");
						}
						TableInit();	
					break;
	
					// Leaves edit mode, drops the stored tables and hands "End" through Session to
					// the top frame's form submission before reloading the grid.
					case "Recover":
						Session.Remove("Event");
						ViewState.Remove("Editing");
						ViewState.Remove("DTable");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("oldsDTable");
						Session.Add("Event","End");
						JSUtil.SubmitForm(this, "parent.frames['frame_top'].flowSet_top");
						TableInit();
						DataGridPro1.bAllowSelection = true;
					break;

					// A failed check restores the typed values and edit inputs before the alert,
					// so the user keeps the unsaved rows.
					case "Save":
						Session.Remove("Event");

						if(!NoNull()) {
							InPutDTable();
							edit_DataGrid();
							JSUtil.Alert(this, "流程卡名不能为空！");
							return;
						}

						end_edit();

						if(ViewState["Button_click"] != null && ViewState["Button_click"].ToString() == "ok")
						{
							ViewState.Remove("Button_click");
						}
						// Queues "Recover" and resubmits this page, so the next request leaves
						// edit mode and reloads the saved rows.
						Session.Add("Event","Recover");
						JSUtil.SubmitForm(this, "parent.frames['frame_main'].flowSet_main");
					break;

					// Rowinfo is set by the selection handler; without a selected row this command
					// does nothing.
					case "btnSetup":
						Session.Remove("Event");
						if(ViewState["Rowinfo"] != null)
						{
							OnbtnClick((string)ViewState["Rowinfo"]);
							ViewState.Add("Button_click", "ok");
						}
					break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.flowSet_main_Init);
		}
		#endregion

		/// <summary>
		/// Returns false when any row has an empty posted 流程名称 (Row0) or 流程卡名 (Row2); Row2 is
		/// concatenated with an empty string, so a missing field also counts as empty.
		/// </summary>
		private bool NoNull() {
			DTable = (DataTable)ViewState["DTable"];
			for(int i=0; i<DTable.Rows.Count; i++){
				if(Request.Form["Name"+i.ToString()+"Row0"].ToString() == "" || (Request.Form["Name"+i.ToString()+"Row2"]+"") == "") {
					return false;
				}
			}
			return true;
		}

		private void BackTable() {
			InPutDTable();
		}

		/// <summary>
		/// Copies posted edit inputs back into the ViewState table using the Name{row}Row{col}
		/// scheme; the column loop only picks which of the first four fields to read.
		/// </summary>
		private void InPutDTable()
		{
			DTable = (DataTable)ViewState["DTable"];
			for (int iRow=0; iRow < DTable.Rows.Count; iRow++)
				for(int iCol=0; iCol<DTable.Columns.Count; iCol++)
				{
					if(iCol==0)
						DTable.Rows[iRow]["流程名称"] = Request.Form["Name" + iRow.ToString() + "Row0"];
					if(iCol==1)
						DTable.Rows[iRow]["流程类型"] = Request.Form["Name" + iRow.ToString() + "Row1"];
					if(iCol==2)
						DTable.Rows[iRow]["流程卡名"] = Request.Form["Name" + iRow.ToString() + "Row2"];
					// The attachment select posts its text; for example Name1Row3 posted as "有"
					// stores 1 in row 1, column 3, and any other value stores 0.
					if(iCol==3)
						if(Request.Form["Name" + iRow.ToString() + "Row3"]=="有")
							DTable.Rows[iRow][3]=1; 
						else
							DTable.Rows[iRow][3]=0;
				}
			ViewState["DTable"]=DTable;
		}

		/// <summary>
		/// Persists the edited grid. Rows up to the loaded count are updated by position, so row i
		/// of the edited table is taken to be the same flow as row i of the loaded table; rows
		/// beyond it were appended by btnAddrow and are inserted.
		/// </summary>
		private void end_edit() 
		{
			// Reads what the user typed; the ViewState table still holds the values from the
			// previous render.
			InPutDTable();
			DTable = (DataTable)ViewState["DTable"];

			SqlCommand m_sqlCommand = new SqlCommand();
			m_sqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			DBZenberia thisDB = new DBZenberia();
			DataTable oldDTable = (DataTable)ViewState["oldsDTable"];

			for(int i=0; i< oldDTable.Rows.Count; i++)
			{
				// The card name chosen in the grid is turned into its card number by a separate
				// lookup.
				string sql = "select 流程卡号 from 协同办公_工作流卡 where 流程卡名='" + DTable.Rows[i]["流程卡名"].ToString().Replace("'", "''") + "'";

				// The same DataSet table name is reused on every pass, so it is cleared first to
				// keep the previous row's result out of Rows[0].
				if(thisDB.theDataSet.Tables["流程名称_工作流卡_old"]!=null) 
				{
					thisDB.theDataSet.Tables["流程名称_工作流卡_old"].Clear();
				}

				thisDB.ExecuteSelectCommand(sql,"流程名称_工作流卡_old");
				DataTable 工作流卡_DT = thisDB.theDataSet.Tables["流程名称_工作流卡_old"];


				m_sqlCommand.CommandText = "  update   协同办公_流程名称  set 流程名称=@name ,有附件否=@attach,流程类型=@type,流程卡号='"+ 工作流卡_DT.Rows[0][0]+ "'";
				// The target row is identified by the loaded row's id, not the edited one.
				m_sqlCommand.CommandText = m_sqlCommand.CommandText + "  where 流程编号=" + oldDTable.Rows[i]["流程编号"] + "";
				m_sqlCommand.Parameters.Clear();
				m_sqlCommand.Parameters.Add(new SqlParameter("@name", DTable.Rows[i]["流程名称"].ToString()));
				m_sqlCommand.Parameters.Add(new SqlParameter("@attach", DTable.Rows[i]["有附件否"].ToString()));
				m_sqlCommand.Parameters.Add(new SqlParameter("@type", DTable.Rows[i]["流程类型"].ToString()));
				try
				{
					m_sqlCommand.ExecuteNonQuery();
				}
				catch (System.Exception e1)
				{
					// On a failed statement the loop stops; statements already run for earlier
					// rows stay applied.
					JSUtil.Alert(this, e1.Message.ToString());
					sqlConnection1.Close();
					return;
				}
			}

			if(oldDTable.Rows.Count < DTable.Rows.Count)
			{
				// Example: with 3 loaded rows and 5 edited rows, rows 3 and 4 are inserted.
				for(int i=oldDTable.Rows.Count; i<DTable.Rows.Count; i++ )
				{
					m_sqlCommand.CommandText = " INSERT INTO 协同办公_流程名称 (流程名称,有附件否,流程类型)  ";
					m_sqlCommand.CommandText = m_sqlCommand.CommandText +" values (@name,@attach,@type) ";
					m_sqlCommand.Parameters.Clear();
					m_sqlCommand.Parameters.Add(new SqlParameter("@name", DTable.Rows[i]["流程名称"].ToString()));
					m_sqlCommand.Parameters.Add(new SqlParameter("@attach", DTable.Rows[i]["有附件否"].ToString()));
					m_sqlCommand.Parameters.Add(new SqlParameter("@type", DTable.Rows[i]["流程类型"].ToString()));

					try
					{
						m_sqlCommand.ExecuteNonQuery();
					}
					catch (System.Exception e1)
					{
						JSUtil.Alert(this, e1.Message.ToString());
						sqlConnection1.Close();
						return;
					}
					m_sqlCommand.Parameters.Clear();

					// The new id is recovered by matching the inserted values with the highest id
					// first, so among duplicates the newest row is taken.
					string sql = " select 流程编号 from 协同办公_流程名称 where 流程名称='" + DTable.Rows[i]["流程名称"].ToString().Replace("'", "''")+ "' and 有附件否='" + DTable.Rows[i]["有附件否"].ToString().Replace("'", "''")+ "' and 流程类型='" + DTable.Rows[i]["流程类型"].ToString().Replace("'", "''") + "' order by 流程编号 desc ";

					if(thisDB.theDataSet.Tables["流程名称12"]!=null) 
					{
						thisDB.theDataSet.Tables["流程名称12"].Clear();
					}

					thisDB.ExecuteSelectCommand(sql,"流程名称12");
					DataTable DT = thisDB.theDataSet.Tables["流程名称12"];

					string str = "select 流程卡号 from 协同办公_工作流卡 where 流程卡名='" + DTable.Rows[i]["流程卡名"].ToString().Replace("'", "''") + "'";

					if(thisDB.theDataSet.Tables["流程名称_工作流卡_old"]!=null) 
					{
						thisDB.theDataSet.Tables["流程名称_工作流卡_old"].Clear();
					}

					thisDB.ExecuteSelectCommand(str,"流程名称_工作流卡_old");
					DataTable 工作流卡_DT = thisDB.theDataSet.Tables["流程名称_工作流卡_old"];

					// The card number is set by a second statement against the id found above.
					m_sqlCommand.CommandText = " update 协同办公_流程名称 set  流程卡号="+工作流卡_DT.Rows[0][0]+"" ;
					m_sqlCommand.CommandText = m_sqlCommand.CommandText + " where 协同办公_流程名称.流程编号=" + DT.Rows[0][0].ToString() + " ";

					try
					{
						m_sqlCommand.ExecuteNonQuery();
					}
					catch (System.Exception e1)
					{
						JSUtil.Alert(this, e1.Message.ToString());
						sqlConnection1.Close();
						return;
					}
				}
			}
			sqlConnection1.Close();		}

		/// <summary>
		/// Replaces the steps of flow row x: each step listed in oldDTable is deleted by its step
		/// number, then every row of newDTable is inserted under the flow's id.
		/// </summary>
		private void Insert_button4_database(DataTable newDTable, DataTable oldDTable, int x)
		{
			DTable = (DataTable)ViewState["DTable"];

			SqlCommand m_sqlCommand = new SqlCommand();
			m_sqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			for(int i=0; i<oldDTable.Rows.Count; i++)
			{
				m_sqlCommand.CommandText = "delete from 协同办公_步骤名称  where 流程编号=" + DTable.Rows[x]["流程编号"].ToString() + "   and  步骤编号="+oldDTable.Rows[i]["步骤编号"] + " ";
				try
				{
					m_sqlCommand.ExecuteNonQuery();
				}
				catch (System.Exception e1)
				{
					JSUtil.Alert(this, e1.Message.ToString());
					sqlConnection1.Close();
					return;
				}
			}

			for(int j=0; j<newDTable.Rows.Count; j++)
			{
				// A flow not yet saved has no id in the table; its id is looked up by name and
				// type, lowest id first, and written into the row, so this query runs only for the
				// first step.
				if(DTable.Rows[x]["流程编号"].ToString() == "")
				{
					string sql1 = " select 流程编号 from 协同办公_流程名称 where 流程名称='" + DTable.Rows[x]["流程名称"].ToString().Replace("'", "''")+ "'  ";
					sql1=sql1+" and  流程类型='" + DTable.Rows[x]["流程类型"].ToString().Replace("'", "''")+ "' order by 流程编号 ";

					DBZenberia thisDB2 = new DBZenberia();
					thisDB2.ExecuteSelectCommand(sql1,"协同办公_步骤名称");
					DataTable orderDT2 = thisDB2.theDataSet.Tables["协同办公_步骤名称"];

					DTable.Rows[x]["流程编号"]=orderDT2.Rows[0][0];
				}

				m_sqlCommand.CommandText = " INSERT INTO 协同办公_步骤名称 (流程编号,步骤编号,步骤名称,经办人姓名,可写字段名) "; 
				m_sqlCommand.CommandText = m_sqlCommand.CommandText + " VALUES (" + DTable.Rows[x]["流程编号"].ToString() + ",@stepNo,@stepName,@handler,@fields)";
				m_sqlCommand.Parameters.Clear();
				m_sqlCommand.Parameters.Add(new SqlParameter("@stepNo", newDTable.Rows[j]["步骤编号"]));
				m_sqlCommand.Parameters.Add(new SqlParameter("@stepName", newDTable.Rows[j]["步骤名称"].ToString()));
				m_sqlCommand.Parameters.Add(new SqlParameter("@handler", newDTable.Rows[j]["经办人姓名"].ToString()));
				m_sqlCommand.Parameters.Add(new SqlParameter("@fields", newDTable.Rows[j]["可写字段名"].ToString()));

				try
				{
					m_sqlCommand.ExecuteNonQuery();
				}
				catch (System.Exception e1)
				{
					JSUtil.Alert(this, e1.Message.ToString());
					sqlConnection1.Close();
					return;
				}
			}
			sqlConnection1.Close();		}


		/// <summary>
		/// For each grid row, when both the steps loaded for the dialog (ViewState) and the steps
		/// it returned (Session) exist, both entries are cleared and the steps rewritten; other
		/// rows only get their step rows re-pointed.
		/// </summary>
		private void Save_Button()
		{
			DTable = (DataTable)ViewState["DTable"];
			DataTable oldDT = (DataTable)ViewState["oldsDTable"];

			for (int i=0; i < DTable.Rows.Count; i++)
			{

				if(ViewState["DTable_Button" + i.ToString() + "4"]!= null && Session["newDTable"+ i.ToString() + "4"]!= null)
				{
					DataTable oldDTable = (DataTable)ViewState["DTable_Button" + i.ToString() + "4"];
					ViewState["DTable_Button" + i.ToString() + "4"]=null;

					DataTable newDTable = (DataTable)Session["newDTable"+ i.ToString() + "4"];
					Session["newDTable"+ i.ToString() + "4"]=null;
					Session.Remove("newDTable"+ i.ToString() + "4");

					Insert_button4_database(newDTable,oldDTable,i);
				}
				else{
						Updata_button4_database(i);
				}
			}

		}

		/// <summary>
		/// Moves step rows from the loaded flow id to the current one for row i; rows appended
		/// after loading have no loaded id and are skipped.
		/// </summary>
		private void Updata_button4_database(int i)
		{
			DTable = (DataTable)ViewState["DTable"];
			DataTable oldDT = (DataTable)ViewState["oldsDTable"];

			if(i >= oldDT.Rows.Count)
			{
				return ;
			}

			SqlCommand m_sqlCommand = new SqlCommand();
			m_sqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			m_sqlCommand.CommandText = "update  协同办公_步骤名称  set 流程编号='" + DTable.Rows[i]["流程编号"].ToString() + "' where 流程编号='" + oldDT.Rows[i]["流程编号"].ToString() +"' ";
			try
			{
				m_sqlCommand.ExecuteNonQuery();
			}
			catch (System.Exception e)
			{
				JSUtil.Alert(this, e.Message.ToString());
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

		}

		/// <summary>
		/// Loads the steps of flow id str in step order into ViewState under "DTable_Button{i}4";
		/// an empty id is quoted as '' so the query stays valid.
		/// </summary>
		private void Button_DataGrid_Init(string str, int i)
		{
			if(str != "")
			{
				string sql = "select 步骤编号, 步骤名称 ,  经办人姓名,  可写字段名 from 协同办公_步骤名称 where 协同办公_步骤名称.流程编号=" + str + " order by 步骤编号 asc";

				DBZenberia thisDB = new DBZenberia();
				thisDB.ExecuteSelectCommand(sql, "步骤名称");
				DataTable DT = thisDB.theDataSet.Tables["步骤名称"];
				ViewState.Add("DTable_Button" + i.ToString() + "4", DT);
			}
			else
			{
				string sql = "select 步骤编号, 步骤名称 ,  经办人姓名,  可写字段名 from 协同办公_步骤名称 where 协同办公_步骤名称.流程编号='' order by 步骤编号 asc";

				DBZenberia thisDB1 = new DBZenberia();
				thisDB1.ExecuteSelectCommand(sql, "步骤名称");
				DataTable DT = thisDB1.theDataSet.Tables["步骤名称"];
				ViewState.Add("DTable_Button" + i.ToString() + "4", DT);
			}
		}

		/// <summary>
		/// Opens the step dialog for the row whose key "Name{i}Row4" equals str. In edit mode the
		/// typed values are captured and the inputs redrawn first, so they are kept on this
		/// response.
		/// </summary>
		private void OnbtnClick(string str)
		{
			if(ViewState["Editing"] != null) 
			{
				InPutDTable();
				edit_DataGrid();
			}

			string key = "";
			DataTable readyDTable;

			DTable = (DataTable)ViewState["DTable"];

			int Rows = DataGridPro1.theDataGrid.Items.Count;
			int Col = DataGridPro1.theDataGrid.Columns.Count;

			for(int i=0; i<Rows; i++)
			{
				for(int j=0; j<Col; j++)
				{
					// The key depends only on i, so the inner loop repeats the same test; the
					// first match returns.
					key = "Name" + i.ToString() + "Row" + "4";
					if(key == str)
					{
						// Passed to the dialog through Session: a flag, the flow id, the row index
						// and the card name.
						string[] numberofButton = new string[4] {"ON", DTable.Rows[i]["流程编号"].ToString(),i.ToString(),DTable.Rows[i]["流程卡名"].ToString()};

						if(ViewState["Editing"] != null) 
						{
							numberofButton[0] = "ON";
							// In edit mode a row needs a name before its steps can be set.
							if(Request.Form["Name"+i.ToString()+"Row0"].ToString() == "")
							{
								JSUtil.Alert(this, "请输入流程名称！");
								return;
							}
						}

						Button_DataGrid_Init(DTable.Rows[i]["流程编号"].ToString(), i);

						Session.Add("numberofButton",numberofButton);

						// The step list is copied to Session because the dialog page cannot read
						// this page's ViewState.
						if(ViewState["DTable_Button" + i.ToString() + "4"] != null) 
						{
							Session["DTable_Button" + i.ToString() + "4"] = ViewState["DTable_Button" + i.ToString() + "4"];
						}

						JSUtil.OpenDialog(this, "flowSet_main_son.aspx", 600, 300, "flowSet_main");
						return;
					}
				}
			}
			return;
		}

		/// <summary>
		/// Appends an empty row whose id is DBNull and redraws in edit mode; end_edit inserts it on
		/// save.
		/// </summary>
		private void btnAddrow()
		{
			DTable = (DataTable)ViewState["DTable"];
			DTable.Rows.Add(DTable.NewRow());
	
			DataGridShow(DTable);	
			edit_DataGrid();
		}

		/// <summary>
		/// Deletes the flow at rowIndex unless 协同办公_流程汇总 still references it. Its steps are removed
		/// before the flow row, and a failed step delete stops before the flow row is touched.
		/// </summary>
		private void DataGridPro_DelRow(int rowIndex)
		{
			DTable = (DataTable)ViewState["DTable"];

			if (DTable == null || DTable.Rows.Count==0 || rowIndex==-1)
			{
				return;
			}

			SqlCommand m_sqlCommand = new SqlCommand();
			m_sqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			m_sqlCommand.CommandText = " select * from 协同办公_流程汇总 where  流程编号=" + DTable.Rows[rowIndex]["流程编号"]+" " ;


			SqlDataReader objTmpReader = m_sqlCommand.ExecuteReader(); 
			if (objTmpReader.Read())
			{
				JSUtil.Alert(this, "本流程正在使用，请先删除具体的工作！");
				sqlConnection1.Close();
				return ;
			}
			objTmpReader.Close();			

			m_sqlCommand.CommandText = "delete from  协同办公_步骤名称 where  流程编号=" + DTable.Rows[rowIndex]["流程编号"] + "";
			try
			{
				m_sqlCommand.ExecuteNonQuery();
			}
			catch (System.Exception e)
			{
				JSUtil.Alert(this, e.Message.ToString());
				sqlConnection1.Close();
				return;
			}

			m_sqlCommand.CommandText = " delete from 协同办公_流程名称  where 流程编号=" + DTable.Rows[rowIndex]["流程编号"]+ " ";
			try
			{
				m_sqlCommand.ExecuteNonQuery();
			}
			catch (System.Exception e)
			{
				JSUtil.Alert(this, e.Message.ToString());
			}
			sqlConnection1.Close();

		}

		/// <summary>
		/// Writes a changed select value into the table by its input key str1 and redraws in edit
		/// mode: column 1 sets the type, 2 the card name and 3 the attachment flag ("有" gives 1); a
		/// column-0 key changes nothing.
		/// </summary>
		private void Select_Chang(string str1, string str2)
		{
			DTable = (DataTable)ViewState["DTable"];
			for(int i=0; i<DTable.Rows.Count; i++)
			{
				for(int j=0; j<DTable.Columns.Count; j++)
				{
					if("Name"+i.ToString()+"Row"+j.ToString() == str1)
					{
						if(j == 1)
						{
							DTable.Rows[i]["流程类型"] = str2;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}

						if(j == 2)
						{
							DTable.Rows[i]["流程卡名"] = str2;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}

						if(j == 3)
						{
							if(str2=="有")
								DTable.Rows[i][3]=1;
							else
								DTable.Rows[i][3]=0;
							DataGridShow(DTable);
							edit_DataGrid();
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns every grid row into inputs named Name{row}Row{col}, the names InPutDTable and
		/// NoNull read back. Column 1's branch also writes the card select into cell 2, so column 2
		/// has no branch of its own.
		/// </summary>
		private void edit_DataGrid()
		{
			string key = "";
			DTable = (DataTable)ViewState["DTable"];

			DBZenberia thisDB = new DBZenberia();
			DataTable DTable2;
			SqlCommand m_sqlCommand = new SqlCommand();
			m_sqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			for (int i=0; i < DTable.Rows.Count; i++)
			{
				for(int j=0; j<DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					key = "Name" + i.ToString() + "Row" + j.ToString();

					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue; 
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\" >",key, HttpUtility.HtmlEncode(DTable.Rows[i]["流程名称"].ToString()));
						key = "";
					}

					if(j==1)
					{
						
						string str=" ";
						
						// A new row has an empty id, so this finds nothing and the row gets an
						// editable type select with 固定流程 preselected, plus the full card list.
						m_sqlCommand.CommandText = "  select 流程名称 from 协同办公_流程名称 where  流程编号='" + DTable.Rows[i]["流程编号"].ToString() + "' ";
						SqlDataReader objTmpReader = m_sqlCommand.ExecuteReader(); 
						if (!objTmpReader.Read())
						{
							///////「 流程卡名 」
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"  style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \" ><OPTION selected>固定流程</OPTION><OPTION>自由流程</OPTION></SELECT>",key);
							str = "  select 流程卡号, 流程卡名 from 协同办公_工作流卡  ";

							if(thisDB.theDataSet.Tables["工作流卡"]!=null)
							{
								thisDB.theDataSet.Tables["工作流卡"].Clear();
							}

							thisDB.ExecuteSelectCommand(str, "工作流卡");  

							string str1 = "";
							DTable2 = thisDB.theDataSet.Tables["工作流卡"];
							for (int iRow=0; iRow < DTable2.Rows.Count; iRow++)
							{
								if (DTable2.Rows[iRow]["流程卡名"].ToString() == DTable.Rows[i]["流程卡名"].ToString())
								{
									str1 = str1 + "<option value=\"" + HttpUtility.HtmlEncode(DTable2.Rows[iRow]["流程卡名"].ToString()) + "\" selected >" + HttpUtility.HtmlEncode(DTable2.Rows[iRow]["流程卡名"].ToString()) +"</option>";
								}
								else
								{
									str1 = str1 + "<option value=\"" + HttpUtility.HtmlEncode(DTable2.Rows[iRow]["流程卡名"].ToString()) + "\"  >" + HttpUtility.HtmlEncode(DTable2.Rows[iRow]["流程卡名"].ToString()) +"</option>";
								}  
							}
							DataGridPro1.theDataGrid.Items[i].Cells[2].Text = string.Format("<SELECT  name=\"{0}\"  style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"  >{1}</SELECT>","Name" + i.ToString() + "Row2",str1);
						}
						else
						{
							// For a saved flow, any row in 协同办公_流程汇总 means it is in use, and type
							// and card are then offered only as their current values.
							string sql="";
							sql=" select 协同办公_流程汇总.流程编号   from 协同办公_流程汇总  ";
							sql=sql+" where 协同办公_流程汇总.流程编号=" + DTable.Rows[i]["流程编号"].ToString() + " ";
							if(thisDB.theDataSet.Tables["流程汇总"]!=null)
							{
								thisDB.theDataSet.Tables["流程汇总"].Clear();
							}
							thisDB.ExecuteSelectCommand(sql, "流程汇总");  

							DTable2 = thisDB.theDataSet.Tables["流程汇总"];
							if(DTable2.Rows.Count>0)
							{
								///////「 流程卡名 」                   
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"  style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \" readonly ><OPTION selected>{1}</OPTION></SELECT>",key, HttpUtility.HtmlEncode(DTable.Rows[i]["流程类型"].ToString()));
								DataGridPro1.theDataGrid.Items[i].Cells[2].Text = string.Format("<SELECT  name=\"{0}\"  style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \" ><OPTION selected>{1}</OPTION></SELECT>","Name" + i.ToString() + "Row2", HttpUtility.HtmlEncode(DTable.Rows[i]["流程卡名"].ToString()));
							}
							else
							{
								string str3="";
								// Otherwise both selects stay editable, with the current type and
								// card preselected.
								if(DTable.Rows[i]["流程类型"].ToString()=="固定流程")
									str3= "<OPTION selected>固定流程</OPTION><OPTION>自由流程</OPTION>";
								else
									str3= "<OPTION >固定流程</OPTION><OPTION selected>自由流程</OPTION>";
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"  style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \" >"+str3+"</SELECT>",key);

								string str1="  select 流程卡号, 流程卡名 from 协同办公_工作流卡  ";

								if(thisDB.theDataSet.Tables["工作流卡"]!=null)
								{
									thisDB.theDataSet.Tables["工作流卡"].Clear();
								}

								thisDB.ExecuteSelectCommand(str1, "工作流卡");  
								DTable2 = thisDB.theDataSet.Tables["工作流卡"];
								string str2="";
								for(int k =0;k < DTable2.Rows.Count;k++)
								{
									if(DTable.Rows[i]["流程卡名"].ToString() == DTable2.Rows[k]["流程卡名"].ToString())
									{
										str2=str2+"<OPTION  selected >"+HttpUtility.HtmlEncode(DTable2.Rows[k]["流程卡名"].ToString())+"</option>";
									}
									else{
										str2=str2+"<OPTION >"+HttpUtility.HtmlEncode(DTable2.Rows[k]["流程卡名"].ToString())+"</option>";
									}
								}
								DataGridPro1.theDataGrid.Items[i].Cells[2].Text = string.Format("<SELECT  name=\"{0}\"  style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"  >{1}</SELECT>","Name"+i.ToString()+"Row2",str2);
							}
						}
						objTmpReader.Close();
					}

					// The option text " 有" has a leading space; a browser posts an option's text
					// with surrounding whitespace stripped, so InPutDTable still sees "有".
					if(j==3)
					{
						string str1="";
						///////「 是否有附件 」
						if(DTable.Rows[i]["有附件否"].ToString()=="1")
						{
							str1+="<option selected > 有</option> ";
							str1+="<option >无</option>" ;
						}
						else
						{	
							str1+="<option selected > 无</option> ";
							str1+="<option >有</option>" ;
						}
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"   >"+str1+"</SELECT>", key);
					}
				}
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Loads flows joined to their card by card number, ordered by id, plus an empty 流程步骤
		/// column; flows whose card number matches no card are not listed. The result becomes the
		/// loaded snapshot "oldsDTable" and, through DataGridShow, the working "DTable".
		/// </summary>
		private void TableInit()
		{
			string str = " select 协同办公_流程名称.流程名称 , 协同办公_流程名称.流程类型 , ";
			str += "   协同办公_工作流卡.流程卡名 , 协同办公_流程名称.有附件否  ,  流程步骤='' ,协同办公_流程名称.流程编号 ";
			str += " from  协同办公_流程名称 , 协同办公_工作流卡 ";
			str += " where 协同办公_工作流卡.流程卡号  =  协同办公_流程名称.流程卡号 order by  协同办公_流程名称.流程编号 ";

			DBZenberia thisDB = new DBZenberia();
			thisDB.ExecuteSelectCommand(str, "流程名称_工作流卡");
			DTable = thisDB.theDataSet.Tables["流程名称_工作流卡"];
			ViewState["oldsDTable"] = DTable;
			DataGridShow(DTable);
		}

		/// <summary>
		/// Binds the table, then rewrites cells 0 to 3 as encoded text. Any 有附件否 other than "0",
		/// including the empty value of an appended row, shows as 有.
		/// </summary>
		private void DataGridShow(DataTable DT)
		{
			DataGridPro1.DataSource=DT; 
			DataGridPro1.DataBind();	
			// Saves the field rather than DT; every shown caller passes the field itself.
			ViewState["DTable"] = DTable;

			for (int i=0; i < DT.Rows.Count; i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[0].Text = HttpUtility.HtmlEncode(DT.Rows[i]["流程名称"].ToString());
				DataGridPro1.theDataGrid.Items[i].Cells[1].Text = HttpUtility.HtmlEncode(DT.Rows[i]["流程类型"].ToString());
				DataGridPro1.theDataGrid.Items[i].Cells[2].Text = HttpUtility.HtmlEncode(DT.Rows[i]["流程卡名"].ToString());
				if (DT.Rows[i]["有附件否"].ToString() == "0")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text = "无";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text = "有";
				}
			}
		}

		/// <summary>
		/// Remembers the clicked row for btnDelete and its step-button key for btnSetup.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			string str = "";
			ViewState["RowNumID"] = iMouseClickedRowIndex;
			str="Name" + iMouseClickedRowIndex.ToString() + "Row" + "4";
			ViewState["Rowinfo"] = str;
		}

		/// <summary>
		/// Runs in Init so the handler and the four bound columns exist before view state and
		/// postback data are processed; each column's DataField matches a column of the TableInit
		/// query.
		/// </summary>
		private void flowSet_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
		
			string[] aColumnName = new string[4] {"流程名称","流程类型","流程卡名","有附件否"};
		

			BoundColumn col;
			for( int j=0; j<aColumnName.Length; j++ )
			{
				col = new BoundColumn();
				col.HeaderText = aColumnName[j];
				col.DataField = aColumnName[j];
				DataGridPro1.theDataGrid.Columns.Add(col);
			}
		}
	}
}
