/*
 * Edits the step list of one workflow in a grid and writes it back to the database. A string array
 * handed over in Session opens the page and is then kept in ViewState. The step table lives in
 * ViewState between postbacks, and edits posted from the generated inputs are copied back into it
 * before each action. A toolbar in another frame stores a button name in Session["Event"] and
 * submits this form. The selection dialogs return their choice through Session["PersonID"], which
 * is written into the cell recorded in ViewState["RowID"].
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

namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowSet_main_son_b 的摘要说明。
	/// </summary>
	public class flowSet_main_son_b : System.Web.UI.Page
	{
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting when the page object is created;
		/// only Insert_button4_database opens it, and that method closes it after a commit and
		/// after a failure.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection((System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
		/// <summary>
		/// Carries the id of the selected cell, such as Name2Row0, which btnCutrow uses to find the
		/// row to remove; it is emptied after each cut.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Working copy of the step table, reloaded from ViewState["DTable"] by each handler;
		/// edit_DataGrid reads it by column position, so its column order must match the four grid
		/// columns built in flowSet_main_son_b_Init.
		/// </summary>
		protected System.Data.DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["numberofButton"] != null)			
			{

				// The array is moved from Session into ViewState so it survives postbacks and is
				// consumed only once: values[2] keys the Session tables, values[1] is the flow
				// number saved to the database, values[3] goes to the field dialog, and values[0]
				// == "ON" turns on editing.
				string[] values = (string[])Session["numberofButton"];
                this.ViewState.Add("numberofButton",values);
                Session.Remove("numberofButton");
				// A pending table under "newDTable"+values[2]+"4" opens the grid straight into
				// edit mode and also becomes oldDTable; it is removed from Session so a reload
				// does not pick it up again.
				if(Session["newDTable" + values[2].ToString() + "4"] != null)
				{
                    this.ViewState["Editing"] = "ON";
					this.DTable  = (System.Data.DataTable)Session["newDTable" + values[2].ToString() + "4"];
					this.ViewState["DTable"] = (System.Data.DataTable)Session["newDTable" + values[2].ToString() + "4"];
					this.ViewState["oldDTable"] = this.ViewState["DTable"];
					Session.Remove("newDTable" + values[2].ToString()+"4");
					DataGridShow(DTable);
					edit_DataGrid(DTable);
					return ;
				}
				// Without a pending table, the grid is built from the "DTable_Button" table, and
				// whether editing is on depends on values[0].
				DataGrid_Init(values);	
				
				return;
			}
			
			// db=true marks a submit caused by double-clicking a cell, and txtdb carries that
			// cell's id, for example Name1Row2.
			if(Request.QueryString["db"] == "true")
			{

				// Resets the form's action to db=false so the next submit of this form is not
				// treated as another double-click.
				JSUtil.ExecuteBlock(this,"window.document.flowSet_main_son_b.action='flowSet_main_son_b.aspx?db=false';");
                OnDbclick(Request.QueryString["txtdb"]);
				return ;
			}

            

			// A selection dialog left its result in Session["PersonID"]; Reflection writes it into
			// the cell recorded in ViewState["RowID"] before any toolbar event is handled.
			if(Session["PersonID"] != null)
			{
				Reflection();		
			}


			// Each case removes the event first so it acts only once; add, cut and save do
			// anything only while ViewState["Editing"] is ON.
			if(Session["Event"] != null)
			{				
				switch(Session["Event"].ToString() )
				{
					case "btnAddrow":
							Session.Remove("Event");
                        if ((this.ViewState["Editing"] != null) && (this.ViewState["Editing"].ToString() == "ON"))
						{
							// Posted inputs are copied into the table first, so typed text is kept
							// when the grid is rebound with the new row.
							InPutDTable();
							btnAddrow();
							return;
						}
						break;
				
					case "btnCutrow":
						Session.Remove("Event");
                        if ((this.ViewState["Editing"] != null) && (this.ViewState["Editing"].ToString() == "ON"))
						{							
							// Clearing Hidden1 afterwards keeps a later cut from reusing the old
							// selection.
							btnCutrow(this.Hidden1.Value.ToString());
							this.Hidden1.Value = "";
							return;
						}
						break;
					case "btnYes":
						Session.Remove("Event");
                        if ((this.ViewState["Editing"] != null) && (this.ViewState["Editing"].ToString() == "ON"))
						{
							try
							{
							// Save_Table copies the posted inputs into ViewState["DTable"] before
							// it is written out.
							Save_Table();
							// The deletes clear every step of the flow, so steps cut from the
							// table do not stay beside the new ones.
							this.ViewState["oldDTable"] = this.ViewState["DTable"];
							// On success the window closes; any exception from the save or the
							// database is shown as an alert, and the window stays open with its
							// edits.
							Insert_button4_database((System.Data.DataTable)this.ViewState["DTable"],(System.Data.DataTable)this.ViewState["oldDTable"] );
							JSUtil.CloseWindow(this);
							}catch(Exception err)
							{
								JSUtil.Alert(this,err.Message.ToString());
							}
							break;
						}
						break;
					case "btnExit":
						Session.Remove("Event");
						this.ViewState.Remove("Editing");						
                        // Clears any table still waiting in Session under the key built from
                        // values[0], then drops the array so no editing state remains when the
                        // window closes.
                        if (Session["newDTable" + ((string[])this.ViewState["numberofButton"])[0].ToString() + "4"] != null)
						{
                            Session.Remove("newDTable" + ((string[])this.ViewState["numberofButton"])[0].ToString() + "4");
						}
						this.ViewState.Remove("numberofButton");							
						JSUtil.CloseWindow(this);
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run first, because it attaches flowSet_main_son_b_Init to
			// the Init event that base.OnInit raises, and that handler adds the grid columns.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.flowSet_main_son_b_Init);

		}
		#endregion


		/// <summary>
		/// Deletes every old step of the flow, then inserts the new ones, on one connection and
		/// in one transaction; a failure rolls back and is rethrown to the caller.
		/// </summary>
		private void Insert_button4_database(System.Data.DataTable newDTable,System.Data.DataTable oldDTable)
		{		
            // Without the array from the opener there is no flow number, so nothing is written.
            if (this.ViewState["numberofButton"] == null)
			{
				return ;
			}

            string[] values = (string[])this.ViewState["numberofButton"];
			

			SqlCommand DBCommand = new SqlCommand();
			DBCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlTransaction trans = sqlConnection1.BeginTransaction();
			DBCommand.Transaction = trans;

			// Each pass runs the same delete, filtered on 流程编号 only, so the first pass removes
			// every step of the flow inside the transaction and later passes find none; an empty
			// oldDTable deletes nothing.
			for(int j = 0 ; j < oldDTable.Rows.Count ; j++)
			{
				DBCommand.CommandText = "delete from 协同办公_步骤名称  where 流程编号=@FlowID ";
				DBCommand.Parameters.Clear();
				DBCommand.Parameters.Add(new SqlParameter("@FlowID", values[1]));
				DBCommand.Parameters.Add(new SqlParameter("@StepID", oldDTable.Rows[j]["步骤编号"]));
				try
				{
					DBCommand.ExecuteNonQuery();
				}
				catch(Exception)
				{
					// Rollback and Close happen before the rethrow, so the connection is not left
					// open and the caller still receives the original exception.
					trans.Rollback();
					sqlConnection1.Close();
					throw;
				}
			}
			

			// 步骤编号 holds 1..n as DataGridShow last numbered it; the text columns go through
			// ToString, so a DBNull cell is stored as an empty string.
			for(int i = 0 ; i < newDTable.Rows.Count ; i++)
			{

                DBCommand.CommandText = " INSERT INTO 协同办公_步骤名称 (流程编号,步骤编号,步骤名称,经办人姓名,可写字段名) ";
				DBCommand.CommandText = DBCommand.CommandText + " VALUES (@FlowID,@StepID,@StepName,@Handler,@Fields)";
				DBCommand.Parameters.Clear();
				DBCommand.Parameters.Add(new SqlParameter("@FlowID", values[1]));
				DBCommand.Parameters.Add(new SqlParameter("@StepID", newDTable.Rows[i]["步骤编号"]));
				DBCommand.Parameters.Add(new SqlParameter("@StepName", newDTable.Rows[i]["步骤名称"].ToString()));
				DBCommand.Parameters.Add(new SqlParameter("@Handler", newDTable.Rows[i]["经办人姓名"].ToString()));
				DBCommand.Parameters.Add(new SqlParameter("@Fields", newDTable.Rows[i]["可写字段名"].ToString()));
                
				try
				{
					DBCommand.ExecuteNonQuery();
				}
				catch(Exception)
				{
					trans.Rollback();
					sqlConnection1.Close();
					throw;
				}
			}

			// The commit is reached only after every delete and insert has succeeded.
			trans.Commit();
			sqlConnection1.Close();
		}

		//在此之前要保证DTable的不为空(值)
		private void Reflection()
		{

			// ViewState["RowID"] is set by OnDbclick when a dialog opens; without it, the value
			// stays in Session["PersonID"] untouched.
			if(this.ViewState["RowID"] != null)
			{
				DTable = (System.Data.DataTable)this.ViewState["DTable"];
				for(int i = 0 ; i < DTable.Rows.Count ; i++)
				{
					// RowID Name{i}Row2 targets the handler column of row i, and Name{i}Row3 the
					// writable-fields column; for example, Name0Row3 sets 可写字段名 of the first row.
					// The first match clears RowID and PersonID, so the value is applied only
					// once.
					if((string)this.ViewState["RowID"] == "Name" + i + "Row2" )
					{
						DTable.Rows[i]["经办人姓名"] = (string)Session["PersonID"];
						this.ViewState.Remove("RowID");
						Session.Remove("PersonID");
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						return ;
					}
					if((string)this.ViewState["RowID"] == "Name" + i + "Row3" )
					{
						DTable.Rows[i]["可写字段名"] = (string)Session["PersonID"];
						this.ViewState.Remove("RowID");
						Session.Remove("PersonID");
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						return ;
					}
				}
			}

		}

		//在此之前要保证DTable的不为空(值,行列数相同)
		private void InPutDTable()
		{
			// Loops over the table rows, so each row i must have had its inputs Name{i}Row1 to
			// Name{i}Row3 rendered on the last response.
			DTable = (System.Data.DataTable)this.ViewState["DTable"];		
			for(int i = 0 ; i < DTable.Rows.Count ; i++)
			{
				DTable.Rows[i]["步骤名称"] = Request.Form["Name" + i + "Row1"];
                DTable.Rows[i]["经办人姓名"] = Request.Form["Name" + i + "Row2"];
                DTable.Rows[i]["可写字段名"] = Request.Form["Name" + i + "Row3"];	
			}
		}

		//在此之前要保证DTable的不为空(值,行列数相同)
		private void OnDbclick(String  str)
		{
			
			// Edits typed before the double-click are saved into the table first, so they are not
			// lost when the dialog result is applied on a later request.
			InPutDTable();
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			
            this.ViewState.Add("NameRow",str);

			for(int i = 0 ; i < DTable.Rows.Count ; i++)
			{
				// The handler column opens the person dialog with the current value in
				// Session["WorkID"]; RowID lets Reflection put the chosen value back into this row
				// once the dialog has stored it in Session["PersonID"].
				if( str == "Name" + i + "Row2" )
				{
					Session.Add("WorkID",DTable.Rows[i]["经办人姓名"].ToString());
					JSUtil.OpenDialog(this, "flowSet_selectPerson_dialog.aspx", 400, 400, "flowSet_main_son_b");
                    this.ViewState.Add("RowID","Name" + i + "Row2");

                    return;
				}
				else if( str == "Name" + i + "Row3" )
				{
					// The writable-fields column also passes values[3] as flowCard, which the
					// field dialog uses to look up the card's print items.
					string [] values = (string[])this.ViewState["numberofButton"];
					Session.Add("WorkID",DTable.Rows[i]["可写字段名"].ToString());
					Session.Add("flowCard",values[3]);
					JSUtil.OpenDialog(this, "flowSet_selectWord_dialog.aspx", 400, 400, "flowSet_main_son_b");					
                    this.ViewState.Add("RowID","Name" + i + "Row3");
				}
			}
		}

		//在此之前要保证DTable的不为空(值)
		private void Save_Table()
		{
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			
			// Rows are indexed by the grid's item count, so the table needs at least as many rows
			// as the grid shows, and every Name{i}Row1..3 field must have been posted because
			// ToString is called on each.
			for(int i = 0 ;i < this.DataGridPro1.theDataGrid.Items.Count; i++)
			{
				DTable.Rows[i]["步骤名称"] = Request.Form["Name" + i + "Row1"].ToString();
                DTable.Rows[i]["经办人姓名"] = Request.Form["Name" + i + "Row2"].ToString();
                DTable.Rows[i]["可写字段名"] = Request.Form["Name" + i + "Row3"].ToString();			
			}
		}

		//在此之前要保证DTable的不为空(值,行列数相同)
		private void btnCutrow(string str)
		{
			InPutDTable();
			this.DTable = (System.Data.DataTable)this.ViewState["DTable"];

			// A table with a single row is not cut, so a flow keeps at least one step.
			if(this.DTable.Rows.Count < 2)
			{
				return ;
			}

			for(int i =0 ; i < DTable.Rows.Count ; i++)
			{
				// The selected id matches row i through its step-number cell (Row0) or its name
				// cell (Row1); for example, Name2Row0 removes the third row, after which the grid
				// is rebound and renumbered.
				if("Name" + i + "Row0" == str || "Name" + i + "Row1" == str )
				{
					this.DTable.Rows.RemoveAt(i);
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}
			}
		}

		//在此之前要保证DTable的不为空(值,行列数相同)
		private void btnAddrow()
		{
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			if(DTable != null)
			{
				DTable = (System.Data.DataTable)this.ViewState["DTable"];
				// Posted values are copied for each row the grid showed before a blank row is
				// appended; DataGridShow then numbers the new row, so three rows become steps 1 to
				// 4.
				for(int i = 0 ; i < DataGridPro1.theDataGrid.Items.Count; i++)
				{
					DTable.Rows[i]["步骤名称"] = Request.Form["Name" + i + "Row1"].ToString();
                    DTable.Rows[i]["经办人姓名"] = Request.Form["Name" + i + "Row2"].ToString();
                    DTable.Rows[i]["可写字段名"] = Request.Form["Name" + i + "Row3"].ToString();			
				}	
			}
			

			this.DTable.Rows.Add(this.DTable.NewRow());
			DataGridShow(DTable);
			edit_DataGrid(DTable);								
		}

		//在此之前要保证DTable的不为空(值)
		private void edit_DataGrid(System.Data.DataTable DTable)
		{
			string Row="";
			// Works on the items bound by DataGridShow, so it must run after that method; grid row
			// i matches DTable row i, and grid column j matches DTable column j.
			int iRow = DataGridPro1.theDataGrid.Items.Count;
			int iCollumn = DataGridPro1.theDataGrid.Columns.Count;
			for(int i=0;i<iRow;i++)
			{
				for(int j=0;j<iCollumn;j++)
				{
					// Each cell gets the id Name{i}Row{j}, for example Name1Row2 for the handler
					// of the second row; the inputs reuse it as their form name, which is the name
					// InPutDTable, Save_Table and btnAddrow read back.
					Row = "Name" + i + "Row" + j;
					// Column 0, the step number, keeps its bound text instead of an input.
					if( j == 0 )
					{
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("id",Row);
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Style.Add("TEXT-ALIGN","center");
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j]).BackColor = Color.LightBlue;;
					}
										
					if(j == 1 || j == 2 || j == 3)
					{
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j]).Attributes.Add("id",Row);
						((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j]).Style.Add("TEXT-ALIGN","center");
                         
						// The name column becomes a free-text input; the value is HTML-encoded
						// into the attribute, so quotes or angle brackets in a name do not break
						// the markup.
						if(j == 1)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\"  >",Row,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),Row);
						}						
						// The handler and field columns are read-only, so their values change only
						// through the dialogs opened by double-clicking.
						if(j == 2 || j == 3)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   OnFocus=\"return  DataGridPro_OnFocus('{2}')\" ondblclick=\"DBClick('{3}',this)\" readonly title=\"双击选择\">",Row,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),Row,Row);

						}
					}		            		
				}

			}
		}


		//在此之前要保证DataTable的行列都不为空		
		private void DataGridShow(System.Data.DataTable DT)
		{
			// Renumbers 步骤编号 to 1..n before binding, so after cutting the second of three rows the
			// old third step becomes step 2.
			for(int i = 0 ; i < DT.Rows.Count ; i++)
			{
				DT.Rows[i]["步骤编号"] = i+1;
			
			}			
			
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}


		//在此之前要保证numberofButton的行列都不为空
		private void DataGrid_Init(String[] numberofButton)
		{			
			
			// The table arrives in Session under "DTable_Button"+values[2]+"4" and is moved into
			// ViewState so later postbacks can reload it.
			if(Session["DTable_Button" + numberofButton[2] +"4"] != null)
			{
				
				DTable = (System.Data.DataTable) Session["DTable_Button" + numberofButton[2] +"4"];
				this.ViewState.Add("DTable",DTable);
				Session.Remove("DTable_Button" + numberofButton[2] +"4");
			}
			DataGridShow(DTable);
			// Any value of values[0] other than "ON" shows the grid read-only and leaves Editing
			// unset, so toolbar add, cut and save then do nothing.
			if(numberofButton[0].ToString() == "ON")
			{
				this.ViewState.Add("Editing","ON");
				edit_DataGrid(DTable);	
			}
		}

		private void flowSet_main_son_b_Init(object sender, EventArgs e)
		{
			
			DataGridPro1.bAllowSelection = false;
			BoundColumn newColumn ;

            // Columns are added on every request during Init, before Page_Load binds the grid;
            // their order gives the column index j that edit_DataGrid uses.
            string[] colname = { "步骤编号", "步骤名称", "经办人姓名", "可写字段名" };
            foreach (string name in colname)
			{
				newColumn = new BoundColumn();
				newColumn.HeaderText = name;
				newColumn.DataField  = name;
				
				
				if(name == colname[0] || name == colname[2] )
				{
					newColumn.HeaderStyle.CssClass="MustFillItem";
				}
				
				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}
		}
	}
}
