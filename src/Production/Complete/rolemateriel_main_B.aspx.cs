/*
 * Shows and edits the material-issue lines of one production picking bill in a grid. The page runs
 * inside a frameset and takes commands through Session["Event"], which the other frames set before
 * they submit this page's form. The loaded table, the edit flags and the request values split from
 * the query string all stay in ViewState between posts. In edit mode the grid cells become raw
 * INPUT elements named "Name{row}Row{column}". Those same names are read back from Request.Form,
 * matched against Hidden1 and HiddenCommonLocation, and stored in ViewState["RowNum"] while a
 * picker dialog is open.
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

namespace brametra.Production.Complete
{
	public class rolemateriel_main_B : System.Web.UI.Page
	{
		/// <summary>
		/// Working table shared by the handlers. Each request reloads it from ViewState["DTables"],
		/// which is the copy that survives between posts.
		/// </summary>
		protected System.Data.DataTable DTable;
		/// <summary>
		/// Holds the name of the grid cell that raised a double-click or change, in the
		/// "Name{row}Row{column}" form compared in IsOnDBClick and IsOnChang.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

	
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Only IsOnChang and Insert_To_TextBox open and close this connection. The loading methods
		/// use DBZenberia instead.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// A literal "null" counts as no value. The form action is reset to strNumber=null
				// further down, so later submissions do not carry the bill number again.
				if ((Request.QueryString["strNumber"] !=null) && (Request.QueryString["strNumber"] !="null"))//编辑
				{
					string st   = Request.QueryString["strNumber"];
					char[] charSeparator = new char[] {','};
					// Element 0 is the bill number loaded here. Elements 3, 4 and 5 are read later
					// as the production order number, the order line and the process name.
					string[] senderNum   = st.Split(charSeparator);
					
					ViewState.Add("senderNum",senderNum);	
					DataGridPro_Init(((string[])ViewState["senderNum"])[0]);

					// After a header add, the top frame reloads this page with end_Add. Edit mode
					// is switched on and btnAddrow is queued, and the page then submits itself so
					// that the next post adds a blank row.
					if(Session["Event"]!=null&&Session["Event"].ToString()=="end_Add")
					{
			
                        Session.Remove("Event");	
				
						ViewState["Editing"]="ON";
						ViewState["edit_row"]="Add";
				
						Session.Add("Event","btnAddrow");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolemateriel_main_B");
						
					}
					
					
					JSUtil.ExecuteBlock(this,"window.document.rolemateriel_main_B.action=\"rolemateriel_main_B.aspx?strNumber=null\";");
						
					// The first load stops here, so no queued event runs against a table that has
					// only just been loaded.
					return;
				}
			
					//新建
				Table_Init();
			}

			
			// The delete flag is turned into a Session event, so the "delete" case below runs in
			// this same request. The action is reset so a later post does not delete again.
			if (Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString() =="delete")  
			{
				Session.Add("Event","delete");
				JSUtil.ExecuteBlock(this,"window.document.rolemateriel_main_B.action=\"rolemateriel_main_B.aspx?Event=null\";");

			}
			
			// db=true marks a double-click on an editable cell while editing. The picker dialog
			// opens, and no other branch runs in this request.
			if((Request.QueryString["db"]=="true")&&(ViewState["Editing"]!=null)&&(ViewState["Editing"].ToString()=="ON"))
			{
				JSUtil.ExecuteBlock(this,"window.document.rolemateriel_main_B.action=\"rolemateriel_main_B.aspx?db=false&txt=null\";");
				IsOnDBClick(Hidden1.Value );
				return;
			}
			// cg=true marks a changed cell. txt carries the new text, and IsOnChang checks it
			// before it is stored.
			if((Request.QueryString["cg"]=="true")&&(ViewState["Editing"]!=null)&&(ViewState["Editing"].ToString()=="ON"))
			{
				string txt = Request.QueryString["txt"].ToString();
				JSUtil.ExecuteBlock(this,"window.document.rolemateriel_main_B.action=\"rolemateriel_main_B.aspx?cg=false&txt=null\";");
				
				IsOnChang(Hidden1.Value,txt);
				
				return;
			}

			//从选择对话框返回时
			if(Session["selectMaterial"]!=null)
			{
				if(ViewState["RowNum"]!=null)
				{
					Insert_To_TextBox(ViewState["RowNum"].ToString(),Session["selectMaterial"].ToString());
					ViewState.Remove("RowNum");
				}
				
				Session.Remove("selectMaterial");
				
			}
			
			// The warehouse dialog returns a string array, and its first element is taken as the
			// warehouse code.
			if(Session["strRow2"]!=null)
			{
				if(ViewState["RowNum"]!=null)
				{
					string strRow = ((string[])Session["strRow2"])[0].ToString();
					Session.Remove("strRow2");
					Insert_To_TextBox(ViewState["RowNum"].ToString(),strRow);
					ViewState.Remove("RowNum");
				}
				
				
			}
			
			// Each case removes the Event entry before it acts, so a later post does not run the
			// same command again.
			if(Session["Event"]!=null) 
			{
				switch(Session["Event"].ToString())
				{
					// Entering edit mode turns the cells into inputs. The Event and Flag entries
					// are then set again so that the top frames, submitted next, see the same
					// command.
					case "bg_edit":
						Session.Remove("Event");	
				
						if(ViewState["DTables"]==null)
						{
							return;
						}
				
						ViewState.Add("Editing","ON");
						DTable = (System.Data.DataTable)ViewState["DTables"];
						edit_DataGrid(DTable);

						Session.Add("Event","bg_edit");
						JSUtil.SubmitForm(this,"parent.frames['frame_top'].rolemateriel_top");

						Session.Add("Flag","bg_edit");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");

						break;
					case "btnAddrow":
						Session.Remove("Event");			
						if(ViewState["Editing"]==null)
						{
							return;
						}

						if((ViewState["edit_row"]==null)||(ViewState["edit_row"]!=null)&&(ViewState["edit_row"].ToString()!="Add"))
						{
							ViewState.Add("edit_row","Add");	

						}


						if((ViewState["Editing"]!=null)&&(ViewState["Editing"].ToString()=="ON"))
						{
							// Typed values are copied into the table before the new row is added;
							// otherwise rebinding would drop whatever the user had entered.
							DTable = (System.Data.DataTable)ViewState["DTables"];
							if(DTable!=null)
							{
								DataGridPro_TOtable(DTable);
							}				
							btnAddrow(DTable);
						}
						
						break;
					// HiddenCommonLocation holds the name of the cell the user selected. PreRender
					// re-emits it so it survives each post.
					case "btnCutrow":
						Session.Remove("Event");	
						if(ViewState["Editing"]==null)
						{
							return;
						}


						if((ViewState["edit_row"]==null)||(ViewState["edit_row"]!=null)&&(ViewState["edit_row"].ToString()!="Cut"))
						{
							ViewState.Add("edit_row","Cut");	

						}


						if((ViewState["Editing"]!=null)&&(ViewState["Editing"].ToString()=="ON"))
						{
							DTable = (System.Data.DataTable)ViewState["DTables"];
							DataGridPro_DelRow(Request["HiddenCommonLocation"],DTable);
						}
						break;
					case "Recover":

						Session.Remove("Event");	

						// Discarding every edit and bill key returns the page to an empty table of
						// the right shape.
						ViewState.Remove("Editing");			
						ViewState.Remove("edit_row");
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("senderNum");

						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolemateriel_main_B");
						Table_Init();
						
						break;
					case "end_edit":
						Session.Remove("Event");	
				
						if(ViewState["DTables"]==null) 
						{
							return;
						}
				
						DTable = (System.Data.DataTable)ViewState["DTables"];
						// Save_edit hands the old and new tables to the frame_main_T frame. The
						// lines are then reloaded from the database so the grid shows what was
						// stored.
						Save_edit(DTable);

                        DataGridPro_Init(((string[])ViewState["senderNum"])[0]);

                        break;
					case "end_Save": 
						Session.Remove("Event");	

						Session.Add("Event","end_Save");
						JSUtil.SubmitForm(this,"parent.frames['frame_top'].rolemateriel_top");


						// Dropping the stored tables before the reload keeps stale rows from
						// outliving the save.
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");

					    DataGridPro_Init(((string[])ViewState["senderNum"])[0]);

						break;
					case "delete":
						// The Event entry is removed first, so the delete command runs once.
						Session.Remove("Event");
						// The current table is handed to frame_main_T as the old data, and that
						// frame acts on the delete flag.
						Session["DTable_old"] = (System.Data.DataTable)this.ViewState["DTables"];
						Session.Add("Flag","delete");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");

						break;
					case "Clos_Window":
						Session.Remove("Event");	

						ViewState.Remove("Editing");			
						ViewState.Remove("edit_row");
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("senderNum");
                        JSUtil.CloseWindow(this);
						break;
					default:
						break;
					
				}
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The handlers are wired in InitializeComponent before base.OnInit raises Init, so
		/// rolemateriel_main_B_Init runs and adds the grid columns on every request.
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
			this.Init += new System.EventHandler(this.rolemateriel_main_B_Init);
            this.PreRender += new System.EventHandler(this.rolemateriel_main_B_PreRender);

		}
		#endregion

		/// <summary>
		/// Copies posted input values back into the table by name, using column 1 (material), 3
		/// (warehouse), 7 (issued quantity) and 8 (auxiliary quantity). These indexes match the
		/// columns built in rolemateriel_main_B_Init and the inputs written by edit_DataGrid. The
		/// loop runs over the rendered grid items, so the table must have at least that many rows.
		/// </summary>
		private void DataGridPro_TOtable(System.Data.DataTable DTable)
		{
			if((ViewState["Editing"]).ToString()=="ON")
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					DTable.Rows[i]["物料编号"] = Request.Form["Name"+i.ToString()+"Row1"];
					DTable.Rows[i]["仓库代号"] = Request.Form["Name"+i.ToString()+"Row3"];
				
					DTable.Rows[i]["领料量"] = Request.Form["Name"+i.ToString()+"Row7"];
					// An empty auxiliary quantity becomes DBNull; any other text must parse as a
					// double.
					DTable.Rows[i]["辅助量"] = string.IsNullOrEmpty(Request.Form["Name"+i.ToString()+"Row8"]) ? (object)DBNull.Value : Convert.ToDouble(Request.Form["Name"+i.ToString()+"Row8"]);
										
				}
				ViewState["DTables"] = DTable;
			}
		}

		/// <summary>
		/// Returns without doing anything when no table is loaded. Otherwise frame_main_T receives
		/// the edited table as DTable_new and the table as first loaded as DTable_old, and the
		/// "Save" flag tells it what to do.
		/// </summary>
		private void Save_edit(System.Data.DataTable DT)
		{
			if(ViewState["DTables"]==null)
			{
				return;
			}
			DataGridPro_TOtable(DT);
			DT = (System.Data.DataTable)this.ViewState["DTables"];
			
			Session["DTable_new"] = DT;
			Session["DTable_old"] = (System.Data.DataTable)this.ViewState["old_DTable"];
			Session.Add("Flag","Save");
			JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");
		}
		
		/// <summary>
		/// Checks one changed cell. A material code must appear in the task material list for the
		/// order in senderNum[3] and senderNum[4], and a warehouse code must exist in the warehouse
		/// table. An unknown code shows an alert and leaves the table unchanged. Quantity cells are
		/// stored without a lookup, and the grid is rebound and re-rendered as inputs. Changes go
		/// into the table object held in ViewState, so they persist with the page state.
		/// </summary>
		private void IsOnChang(string cellName,string cellValue)
		{	
			
			DTable = (System.Data.DataTable)ViewState["DTables"];	
			SqlCommand sqlCommand1 = new SqlCommand();
			
			sqlCommand1.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				// For example, the cell name "Name2Row1" matches when i is 2, which selects the
				// material cell of the third row.
				if("Name"+i.ToString()+"Row1"==cellName)
				{
					sqlCommand1.CommandText = " select  * from 生产控制_任务用料 , 物料档案_基本档案 where ( 生产控制_任务用料.生产订单号 =@OrderNo )"+
						                                     " and ( 生产控制_任务用料.生产订单行号 =@OrderLine )"+
						                                     " and ( 生产控制_任务用料.子项编号 =@ItemNo )"+
						                                     " and ( 生产控制_任务用料.子项编号 =物料档案_基本档案.物料编号) ";
					sqlCommand1.Parameters.AddWithValue("@OrderNo",((string[])ViewState["senderNum"])[3].ToString());
					sqlCommand1.Parameters.AddWithValue("@OrderLine",((string[])ViewState["senderNum"])[4].ToString());
					sqlCommand1.Parameters.AddWithValue("@ItemNo",(object)cellValue ?? DBNull.Value);
					SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
					if(!sqlDataReader1.Read())
					{
						JSUtil.Alert(this,"无效的物料编号输入！");
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return;
					}

					DTable.Rows[i]["物料编号"]=cellValue;
					sqlDataReader1.Close();
					sqlConnection1.Close();
					break;
				}
				
				if("Name"+i.ToString()+"Row3"==cellName)
				{
					sqlCommand1.CommandText = "select  * from 仓储库存_仓库编号 where ( 仓库编号 =@StoreNo ) ";
					sqlCommand1.Parameters.AddWithValue("@StoreNo",(object)cellValue ?? DBNull.Value);
					SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
					if(!sqlDataReader1.Read())
					{
						JSUtil.Alert(this,"无效的仓库编号输入！");
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return;
					}

					DTable.Rows[i]["仓库代号"]=cellValue;
					sqlDataReader1.Close();
					sqlConnection1.Close();
					break;
				}
				
				if("Name"+i.ToString()+"Row7"==cellName)
				{
					DTable.Rows[i]["领料量"]=cellValue;
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}
				
				   
				
				if("Name"+i.ToString()+"Row8"==cellName)
				{
					DTable.Rows[i]["辅助量"]=string.IsNullOrEmpty(cellValue) ? (object)DBNull.Value : cellValue;
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}

			}// end for
			
			this.sqlConnection1.Close();
			
		}
		
		
		/// <summary>
		/// Writes a dialog's return value into the row whose cell is named by cellName. A material
		/// pick fills the material, stock unit, batch, warehouse and quantities. A warehouse pick
		/// sets only the warehouse code. Each path closes the connection before returning.
		/// </summary>
		private void Insert_To_TextBox(string cellName,string cellValue)
		{
			sqlConnection1.Open();
			
			if(ViewState["RowNum"]!=null)
			{
				DTable = (System.Data.DataTable)ViewState["DTables"];	

				for(int i=0;i<DTable.Rows.Count;i++)
				{
        
					if("Name"+i.ToString()+"Row1"==cellName)
					{
                     
          				
						// The picker returns a comma-separated string in the order item, batch,
						// warehouse, required quantity, issued quantity. The indexes 0 to 4 below
						// depend on that order. An empty batch cell comes back as "&nbsp;".
						string[] pickedValues=cellValue.Split(',');				
						
						SqlCommand sqlCommand1= new SqlCommand();
						sqlCommand1.Connection = sqlConnection1;
						// Only column 0 of the result, the stock unit, is used. The joins make a
						// material with no quantity or control record count as not found.
						sqlCommand1.CommandText = " select  物料档案_数量档案.库存单位,   物料档案_数量档案.物料单位 ,  物料档案_控制档案.辅助量控制, 物料档案_控制档案.批次管理 , 物料档案_数量档案.辅助单位 ";
						sqlCommand1.CommandText +="  from 物料档案_基本档案 ,物料档案_数量档案,物料档案_控制档案  where ( 物料档案_基本档案. 物料编号 =@MaterialNo )  and  (物料档案_数量档案.物料编号=物料档案_基本档案.物料编号 ) ";
						sqlCommand1.CommandText +="  and  ( 物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) " ;
						sqlCommand1.Parameters.AddWithValue("@MaterialNo",pickedValues[0].ToString());
						SqlDataReader	sqlDataReader1 = sqlCommand1.ExecuteReader();

						if(!sqlDataReader1.Read())
						{
							JSUtil.Alert(this,"There aren't nothing in 物料档案_数量档案");
							sqlDataReader1.Close();
							sqlConnection1.Close();
							return;
						}
						
						DTable.Rows[i]["物料编号"]=pickedValues[0];
						DTable.Rows[i]["库存单位"]=sqlDataReader1.GetValue(0).ToString();
						DTable.Rows[i]["批次编号"]=pickedValues[1].Replace("&nbsp;","");
						DTable.Rows[i]["仓库代号"]=pickedValues[2];
						DTable.Rows[i]["应领量"]=pickedValues[3];
						DTable.Rows[i]["领料量"]=pickedValues[4];

	
						// Both quantities are decimal text such as "5.0000". The pending amount is
						// clamped at zero, for example 5 required and 8 issued gives -3, which is
						// stored as 0. This is the same rule as the CASE expression in the loading
						// queries.
						decimal daiLing =Convert.ToDecimal(pickedValues[3])-Convert.ToDecimal(pickedValues[4]);
						
						
						if(daiLing<0)
						{
							DTable.Rows[i]["待领量"]=0;
						}
						else
						{
							DTable.Rows[i]["待领量"]=daiLing;
						}

						
						
						sqlDataReader1.Close();
						sqlConnection1.Close();

						DataGridShow(DTable);
						edit_DataGrid(DTable);
						return;
					}
					
					if("Name"+i.ToString()+"Row3"==cellName)
					{
						DTable.Rows[i]["仓库代号"]=cellValue;
	
						DataGridShow(DTable);	
						edit_DataGrid(DTable);
						sqlConnection1.Close();
						return;
					}
				}// end for
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Opens the dialog for a double-clicked cell. For a material cell, the order number, order
		/// line and process name go into Session["Material_info"] for the picker. In both cases
		/// RowNum records which cell will receive the result, which Page_Load applies on the next
		/// post.
		/// </summary>
		private void IsOnDBClick(string cellName)
		{
				
			DTable = (System.Data.DataTable)ViewState["DTables"];		
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==cellName)
				{		
					string[] Material_info={((string[])ViewState["senderNum"])[3].ToString(), // 生产订单号,
											((string[])ViewState["senderNum"])[4].ToString(), // 生产订单行号
											((string[])ViewState["senderNum"])[5].ToString()};  // 工序名称
					
					                      
					Session.Add("Material_info",Material_info);
       				
					ViewState.Add("RowNum","Name"+i.ToString()+"Row1");
					JSUtil.OpenDialog(this,"rolemateriel_selectMaterial_dialog.aspx",500,400,"rolemateriel_main_B");

				}

				if("Name"+i.ToString()+"Row3"==cellName)
				{
					ViewState.Add("RowNum","Name"+i.ToString()+"Row3");
					JSUtil.OpenDialog(this,"../Working/editrole_select_producenum_son_2_dialog.aspx",500,400,"rolemateriel_main_B");
				}
			}// end for

		}


		/// <summary>
		/// Returns without changes when fewer than two rows remain, so the bill always keeps at
		/// least one line. A selected cell in column 0, 1, 3, 4 or 7 picks its row. For example,
		/// "Name1Row7" removes the second row. Later rows move up, and DataGridShow renumbers them.
		/// </summary>
		private void DataGridPro_DelRow(string cellName,System.Data.DataTable DT)
		{
			DTable = DT;
			if(DTable.Rows.Count<2)
			{
				return;
			}
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row0"==cellName||"Name"+i.ToString()+"Row1"==cellName||"Name"+i.ToString()+"Row3"==cellName||"Name"+i.ToString()+"Row4"==cellName||"Name"+i.ToString()+"Row7"==cellName)
				{
					DTable.Rows.RemoveAt(i);
				}
			}
			DataGridShow(DTable);
			edit_DataGrid(DTable);
			
		}
		

     
		/// <summary>
		/// With no working table, the empty table from Table_Init becomes the working table and the
		/// new row gets index 0. Otherwise the new row's index is the old row count; for example, 3
		/// rows give index 3.
		/// </summary>
		private void btnAddrow(System.Data.DataTable DT)
		{
			
			DTable = DT;
			int i;
			if(DTable==null)
			{
				DTable=(System.Data.DataTable)ViewState["DTable"];
				i=0;
				ViewState["DTables"]=ViewState["DTable"];
			}
			else
			{				
				i=DTable.Rows.Count;
			}

			DTable.Rows.Add(DTable.NewRow());
			// Cells are set by column name, so they do not depend on the column order of the
			// query that loaded the table.
			DTable.Rows[i]["物料编号"]="";
			DTable.Rows[i]["仓库代号"] = "";
			DTable.Rows[i]["领料量"] = 0;
			DTable.Rows[i]["辅助量"] = 0;


			DataGridShow(DTable);
			edit_DataGrid(DTable);

		}

        // 表格格式定制
		private void edit_DataGrid(System.Data.DataTable DT)
		{
			string Name = "";
			DTable = DT;
			int Rows = DataGridPro1.theDataGrid.Items.Count;
			int column = DataGridPro1.theDataGrid.Columns.Count;
			for (int i=0;i<Rows;i++)
			{

				if((ViewState["edit_row"] ==null) || ((ViewState["edit_row"].ToString() =="Add")) || (ViewState["edit_row"] !=null))
				{
					for(int k=0;k<column;k++)
					{
						Name="Name"+i.ToString()+"Row"+k.ToString();

						DataGridPro1.theDataGrid.Items[i].Cells[k].Style.Add("TEXT-ALIGN","center");
						

						// Material and warehouse cells call Onclick on double-click and Chang on
						// change. These are the client calls that lead to the db and cg posts.
						if(k==1 || k == 3)
						{	
							DataGridPro1.theDataGrid.Items[i].Cells[k].Text = 
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" title=\"请双击文本框\"  value=\"{1}\" type=\"text\"  ondblclick=\"Onclick('{2}',this);\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\" onchange=\"Chang('{4}',this);\">",Name,HttpUtility.HtmlAttributeEncode(DTable.Rows[i][k].ToString()),Name,Name,Name);							
						}
						else if(k==8  ||k==7 )
						{
							DataGridPro1.theDataGrid.Items[i].Cells[k].BackColor = System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[k].Text = 
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Chang('{3}',this);\">",Name,HttpUtility.HtmlAttributeEncode(DTable.Rows[i][k].ToString()),Name,Name);
						}else if((k==0))
						{
							// Column 0 takes the cell name as its id and handles the click that
							// selects a row.
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",Name);
							DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[k].BackColor = System.Drawing.Color.LightBlue;
						}
					}// end for
				}
				else
				{
					for(int k=0;k<column;k++)
					{
						Name="Name"+i.ToString()+"Row"+k.ToString();

						DataGridPro1.theDataGrid.Items[i].Cells[k].Style.Add("TEXT-ALIGN","center");
						if(k==1 || k == 3)
						{


							DataGridPro1.theDataGrid.Items[i].Cells[k].Text = 
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" title=\"请双击文本框\"  value=\"{1}\" type=\"text\"  ondblclick=\"Dbclick('{2}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",Name,HttpUtility.HtmlAttributeEncode(DTable.Rows[i][k].ToString()),Name,Name);
						}
						if(k==9 || k==7)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[k].BackColor = System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[k].Text = 
								string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\">",Name,HttpUtility.HtmlAttributeEncode(DTable.Rows[i][k].ToString()),Name);
						}

					}// end for
				
				}
			}//end for
		}
		

		/// <summary>
		/// WHERE 1=2 returns no rows but gives the column set. The result is kept as
		/// ViewState["DTable"], the template btnAddrow uses when no bill is loaded.
		/// </summary>
		private void Table_Init()
		{
			string SQL = " SELECT    仓储库存_业务子表.物料编号 , 仓储库存_业务子表.库存单位  , 仓储库存_业务子表.调入仓库 as 仓库代号 ,  仓储库存_业务子表.批次编号 , coalesce(生产控制_任务用料.数量1,0) as 应领量,";
			SQL +=" case when (coalesce(生产控制_任务用料.数量1,0) - coalesce(生产控制_任务用料.数量2,0)) < 0 then 0      ";
			SQL +=" else (coalesce(生产控制_任务用料.数量1,0) - coalesce(生产控制_任务用料.数量2,0)) end as 待领量 ,   仓储库存_业务子表.数量 as 领料量 ,   仓储库存_业务子表.辅助量 ,   物料档案_数量档案.辅助单位 , ";
			SQL +=" 仓储库存_业务子表.采购订单号 , 仓储库存_业务子表.采购订单行号 , 仓储库存_业务子表.业务编号 ,   ";
			SQL +=" 仓储库存_业务子表.批次编号 ,   仓储库存_业务子表.采购数量 ,     仓储库存_业务子表.单据编号 ,    仓储库存_业务子表.行号 ,    ";
			SQL +=" 仓储库存_业务子表.组号 ,       仓储库存_业务子表.影响成本 ,   ";
			SQL +=" 仓储库存_业务子表.工序名称 ,   物料档案_控制档案.辅助量控制 ,  物料档案_控制档案.批次管理 ,   ";
			SQL +=" 仓储库存_业务子表.工序号  ";

			SQL +=" FROM 仓储库存_业务子表 ,    生产控制_任务用料 ,     物料档案_基本档案 ,  物料档案_控制档案 , 物料档案_数量档案    ";
			SQL +=" WHERE 1=2 ";
		
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(SQL,"仓储库存_业务子表");
			if(DTable!=null)
			{
				DTable.Clear();
			}
			DTable = db.theDataSet.Tables["仓储库存_业务子表"];
			ViewState["DTable"]=DTable;
			DataGridShow(DTable);		
		}

		/// <summary>
		/// Loads the lines of a bill with business code '8101' and this bill number, in line order,
		/// each joined to its task material and material records. The pending amount is required
		/// minus issued with nulls as 0, floored at 0; for example, 10 and 4 give 6. Single quotes
		/// in the bill number are doubled inside the literal.
		/// </summary>
		private void DataGridPro_Init(string billNo)
		{

			string SQL = " SELECT    仓储库存_业务子表.行号 , 仓储库存_业务子表.物料编号 , 仓储库存_业务子表.库存单位   , 仓储库存_业务子表.调入仓库 as 仓库代号 ,  仓储库存_业务子表.批次编号 , coalesce(生产控制_任务用料.数量1,0) as 应领量,";
			SQL +=" case when (coalesce(生产控制_任务用料.数量1,0) - coalesce(生产控制_任务用料.数量2,0)) < 0 then 0      ";
			SQL +=" else (coalesce(生产控制_任务用料.数量1,0) - coalesce(生产控制_任务用料.数量2,0)) end as 待领量 ,   仓储库存_业务子表.数量 as 领料量 ,   仓储库存_业务子表.辅助量 ,   物料档案_数量档案.辅助单位 , ";
			SQL +=" 仓储库存_业务子表.采购订单号 , 仓储库存_业务子表.采购订单行号 ,    ";
			SQL +=" 仓储库存_业务子表.批次编号 ,   仓储库存_业务子表.采购数量 ,         ";
			SQL +=" 仓储库存_业务子表.组号 ,       仓储库存_业务子表.影响成本 ,   ";
			SQL +=" 仓储库存_业务子表.工序名称 ,   物料档案_控制档案.辅助量控制 ,  物料档案_控制档案.批次管理 ,   ";
			SQL +=" 仓储库存_业务子表.工序号  ,    仓储库存_业务子表.业务编号 ,    仓储库存_业务子表.单据编号     ";
		
			SQL +=" FROM 仓储库存_业务子表 ,    生产控制_任务用料 ,     物料档案_基本档案 ,  物料档案_控制档案 , 物料档案_数量档案    ";
			SQL +=" WHERE   (物料档案_基本档案.物料编号=物料档案_数量档案.物料编号) and (物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号)  ";
			SQL +=" and  ( 生产控制_任务用料.子项编号 = 仓储库存_业务子表.物料编号) and  ";
			SQL +=" ( 生产控制_任务用料.生产订单号 = 仓储库存_业务子表.采购订单号 )and ( 生产控制_任务用料.生产订单行号= 仓储库存_业务子表.采购订单行号 ) and   ";
			SQL +=" ( 生产控制_任务用料.工序名称 = 仓储库存_业务子表.工序名称 ) and( 仓储库存_业务子表.物料编号 = 物料档案_基本档案.物料编号 ) and  ";
			SQL +=" ( ( 仓储库存_业务子表.业务编号 = '8101' ) and ( 仓储库存_业务子表.单据编号 = '"+(billNo==null?billNo:billNo.Replace("'","''"))+"' ) ) ";
			SQL +=" ORDER BY 仓储库存_业务子表.业务编号     ASC,  仓储库存_业务子表.单据编号    ASC,     仓储库存_业务子表.行号       ASC  ";	
			
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(SQL,"仓储库存_业务子表");		
			
			DTable = db.theDataSet.Tables["仓储库存_业务子表"];
            	
			DataGridShow(DTable);

			// The working table and the table kept as the original are stored under separate keys.
			// Save_edit sends both.
			ViewState["DTables"]=DTable;
			ViewState["old_DTable"]=DTable;

			ViewState["OldTableRowNum"] = DTable.Rows.Count;
		}
	
		/// <summary>
		/// Renumbers 行号 from 1 before binding, so the numbers stay continuous after rows are added
		/// or removed.
		/// </summary>
		private void DataGridShow(System.Data.DataTable DT)
		{

			for(int i=0;i<DT.Rows.Count;i++)
			{
				DT.Rows[i]["行号"]=i+1;
			}
			
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Builds ten bound columns on every request. Their positions are the column indexes used
		/// in the input names; columns 0, 1, 3 and 7 get the required-field header style.
		/// </summary>
		private void rolemateriel_main_B_Init(object sender, System.EventArgs e)
		{      
			DataGridPro1.bAllowSelection = false;

			BoundColumn boundColumn;
			string[] Column = new string[]{ "行号","物料编号","库存单位" ,"仓库代号","批次编号",  "应领量","待领量",
				"领料量",  "辅助量","辅助单位"};

			for(int i=0;i<Column.Length;i++)
			{
                boundColumn = new BoundColumn();
				boundColumn.HeaderText = Column[i];
				boundColumn.DataField = Column[i];
				if(i==0 || i==1 || i==3 || i==7)
				{
					boundColumn.HeaderStyle.CssClass = "MustFillItem";

				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);	
			}

		}

        /// <summary>
        /// Writes the posted selected-cell name back as a hidden field so the next post, such as
        /// btnCutrow, still has it.
        /// </summary>
        private void rolemateriel_main_B_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
        }


	}
}
