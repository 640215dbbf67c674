/*
 * Hosts an editable grid of material lines (item code, unit, warehouse, batch, required quantity,
 * a second quantity, material name) in a popup window that trades data with its opener and with
 * lookup dialogs through Session. The working DataTable lives in ViewState["DTable"], and each
 * handler reloads it into the DTable field, changes it, then rebinds with DataGridShow followed by
 * edit_DataGrid, which turns columns 0, 2 and 4 into raw text inputs named Name{row}Row{col}.
 * Page_Load dispatches in a fixed order: dialog results first, then blur and double-click
 * postbacks flagged in the query string, then the opener's button context, then button events
 * passed in Session["Event"]. Saving copies the posted inputs back into the table and hands it to
 * the opener under a Session key built from the button context.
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
using Microsoft.Win32;
using DataTransformService;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B_son_b 的摘要说明。
	/// </summary>
	public class editrole_main_B_son_b :System.Web.UI.Page
	{
		/// <summary>
		/// Wires Load and this page's own Init handler before base.OnInit raises Init, so
		/// editrole_main_B_son_b_Init adds the grid columns during this call, ahead of any binding
		/// in Page_Load.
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
			this.Init += new System.EventHandler(this.editrole_main_B_son_b_Init);
		}

		/// <summary>
		/// Grid wrapper whose inner theDataGrid supplies the Items and Cells that the editing code
		/// rewrites by index.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Posted back holding a cell name in the Name{row}Row{col} form; read by the blur and
		/// delete-row paths and cleared after use.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		/// <summary>
		/// Working copy of the grid data, reassigned from ViewState["DTable"] at the start of each
		/// handler, so it only has meaning within one request.
		/// </summary>
		protected System.Data.DataTable DTable;
		/// <summary>
		/// One connection shared by every lookup method in this page; each method opens it and
		/// closes it again before returning.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	
		//加载事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in user id go to the login page before any Session or
			// ViewState data is touched.
			if(Session["uid"] == null || Session["uid"].ToString() == "")  
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//子窗体返回的仓库编号
			if(Session["strRow2"]!=null)
			{
				// A warehouse dialog has returned, and element 0 holds the chosen code.
				// ViewState["NameRow"], set by OnDbclick, names the row that asked: for example
				// "Name3Row2" matches i = 3 and fills row 3.
				string[] strRow2=(string[])Session["strRow2"];
				// Removed at once so the value is applied only one time, even if no row matches.
				Session.Remove("strRow2");
				DTable=(DataTable)ViewState["DTable"];
				if(ViewState["NameRow"] != null)
				{
					for(int i=0;i< DTable.Rows.Count;i++)
					{
						if(ViewState["NameRow"].ToString() == "Name"+i.ToString()+"Row2")
						{
							DTable.Rows[i]["仓库编号"]= strRow2[0].ToString();
							DataGridShow(DTable);
							edit_DataGrid(DTable);
							ViewState.Remove("NameRow");
							return;
						}
					}
				}
			}
			//子窗体返回的物料编码
			if(Session["strRow"]!=null)
			{
				// Same pattern for the material dialog: a match on Name{i}Row0 stores the code and
				// redraws the grid, then Judge_in_Num looks up name, unit and batch mode for that
				// row.
				string[] strRow=(string[])Session["strRow"];
				Session.Remove("strRow");
				DTable=(DataTable)ViewState["DTable"];
				if(ViewState["NameRow"] != null)
				{
					for(int i=0;i< DTable.Rows.Count;i++)
					{
						if(ViewState["NameRow"].ToString() == "Name"+i.ToString() +"Row0")
						{
							DTable.Rows[i]["子项编号"]= strRow[0].ToString();
							DataGridShow(DTable);
							edit_DataGrid(DTable);
							Judge_in_Num(ViewState["NameRow"].ToString(),strRow[0].ToString());
							ViewState.Remove("NameRow");
							return;
						}
					}
				}
				// Also cleared when no row matched, so a stale cell name does not catch a later
				// dialog result.
				ViewState.Remove("NameRow");
			}
			//表格失去焦点事件
			if(Request.QueryString["bl"]=="true" && ViewState["Editing"] != null && ViewState["Editing"].ToString()=="ON")
			{
				string txt= Request.QueryString["txt"].ToString();
				/*去脚本改变location.href避免url包含txtLosefocus的值*/
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B_son_b.action=\"editrole_main_B_son_b.aspx?bl=false&txt=null\";");
				// Hidden1 names the cell that lost focus; clearing it keeps the next postback from
				// repeating the check.
				IsOnChang(Hidden1.Value,txt);
				Hidden1.Value="";
				return;
			}
			//表格dbclick事件
			if(Request.QueryString["db"]=="true")
			{
				// Resets the form action so the next ordinary postback is not treated as another
				// double-click. Unlike the blur branch, processing then goes on to the context and
				// button handling below.
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B_son_b.action='editrole_main_B_son_b.aspx?bl=false';");
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B_son_b.action='editrole_main_B_son_b.aspx?db=false';");
				// txtdb carries the double-clicked cell name, and OnDbclick opens the matching
				// lookup dialog.
				OnDbclick(Request.QueryString["txtdb"]);
			}
			//下面开始是 子窗体editrole_main_B.aspx返回 选择的事件编号
			if(Session["numberofButton"] != null)
			{
				// The opener passes its context as a string array. Element 0 builds the Session
				// keys, element 1 is compared to "4" on save, and element 5 equal to "ON" enables
				// editing. The array is kept in ViewState for later postbacks.
				string[] numberofButton = (string[])Session["numberofButton"];
				ViewState.Add("numberofButton",numberofButton);
				Session.Remove("numberofButton");
                // A table saved earlier for this context under newDTable{element 0}4 takes
                // precedence, so reopening the popup resumes those edits in editing mode;
                // otherwise DataGrid_Init loads the opener's table.
                if (Session["newDTable" + numberofButton[0].ToString() + "4"] != null)
				{
					ViewState["Editing"] = "ON";
											
                    DTable = (DataTable)Session["newDTable" + numberofButton[0].ToString() + "4"];
                    ViewState["DTable"] = (DataTable)Session["newDTable" + numberofButton[0].ToString() + "4"];
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}
				else
				{
					 DataGrid_Init(numberofButton);  
				}
			}
			else
			{
				//下面处理 button控件的 4个事件
				string strEvent;
				// Each button event arrives through Session["Event"], and every case removes it
				// first so a refresh does not replay it.
				if(Session["Event"]!=null && (strEvent=Session["Event"].ToString())!=null)
				{
					switch(strEvent)
					{
						case  "btnAddrow":
							Session.Remove("Event");
							if(ViewState["Editing"]!=null&&(ViewState["Editing"].ToString()=="ON"))
							{ 	 
                                btnAddrow();							 
							}
							break;
						case  "btnCutrow":
							Session.Remove("Event");
							if(ViewState["Editing"]!=null&&(ViewState["Editing"].ToString()=="ON"))
							{ 	 
                                // Hidden1 identifies the row to delete by the name of one of its
                                // inputs.
                                btnCutrow(Hidden1.Value.ToString());
                                Hidden1.Value="";
							}
							break;							  
						case  "btnYes":
							Session.Remove("Event");
							if(ViewState["Editing"]!=null&&(ViewState["Editing"].ToString()=="ON"))
							{ 
								try
								{
									// Exceptions from Save_Table, such as one raised by a missing
									// posted input, are shown to the user as an alert instead of
									// an error page.
									Save_Table();
								}
								catch (System.Exception e1)
								{
									JSUtil.Alert(this,e1.Message.ToString());
								}
							}
							break;
						case  "btnExit":
							Session.Remove("Event");
							// Exit drops editing state and any table saved for this context under
							// the newDTable key, then closes the popup.
							ViewState.Remove("Editing"); 
                            if (Session["newDTable" + ((string[])ViewState["numberofButton"])[0].ToString()+"4"] != null)
							{
                                Session.Remove("newDTable" + ((string[])ViewState["numberofButton"])[0].ToString()+"4");
							}
							ViewState.Remove("numberofButton");
							JSUtil.CloseWindow(this);
							break;
					}
				}
			}
		}

		//判断子项编号是否输入有误
		private void Judge_in_Num(string cellName,string itemNo)
		{
			// Looks up the material for the row whose item cell is cellName and fills name and unit.
			// An unknown code only raises an alert.
			DTable=(DataTable)ViewState["DTable"];
			// The loop only searches for the row named by cellName. The connection is opened on
			// each pass and closed at the end of a pass that does not match, or just before the
			// return on a match.
			for(int i=0 ; i < DTable.Rows.Count ; i++)
			{
				SqlCommand myCmd = new SqlCommand() ;
				myCmd.Connection = sqlConnection1 ;
				sqlConnection1.Open() ;
				if(cellName=="Name"+i.ToString() +"Row0")
				{
					myCmd.CommandText = " select 物料档案_基本档案.物料名称   ,   物料档案_数量档案.物料单位 ,  物料档案_控制档案.批次管理 " ; 
					myCmd.CommandText += " from 物料档案_基本档案 , 物料档案_数量档案 ,物料档案_控制档案" ;
					myCmd.CommandText = myCmd.CommandText+" where ( 物料档案_基本档案.物料编号 =@itemNo ) and (物料档案_基本档案.物料编号=物料档案_数量档案.物料编号) and (物料档案_基本档案.物料编号= 物料档案_控制档案.物料编号)  " ;
					myCmd.Parameters.Add(new SqlParameter("@itemNo", itemNo == null ? "" : itemNo));
					// The three-table join returns a row only if the code exists in all three
					// material tables; with no row the user gets an alert and nothing changes.
					SqlDataReader myReader = myCmd.ExecuteReader() ;
					if(!myReader.Read())
					{
						JSUtil.Alert(this,"输入有错无此物料编号！");
						myReader.Close();
						sqlConnection1.Close();
						return;
					}
					else
					{
						//找出物料名称 单位
						DTable.Rows[i]["物料名称"]= myReader.GetValue(0).ToString();
						DTable.Rows[i]["物料单位"]= myReader.GetValue(1);
						//重新给批次赋值.
						DTable.Rows[i]["批次编号"]=Request.Form["Name"+i.ToString()+"Row3"];
						//重新作用DataGrid
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						// Reader column 2 is the batch-managed flag. A batch-managed material gets
						// an editable batch input holding the posted batch, and other materials
						// get a read-only masked input. This runs after the rebind because
						// DataGridShow would replace the cell text.
						if(myReader.GetBoolean(2)==true)
						{
							//改变表格的行宽度控制批次是否可编辑
							DataGridPro1.theDataGrid.Items[i].Cells[3].BackColor=System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[3].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   >",
								"Name"+i.ToString()+"Row3",HttpUtility.HtmlEncode(Convert.ToString(DTable.Rows[i]["批次编号"])));
						}
						else
						{
							//改变表格的行宽度控制批次是否可编辑
							DataGridPro1.theDataGrid.Items[i].Cells[3].BackColor=System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[3].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"**********\" type=\"text\"  readonly >",
								"Name"+i.ToString()+"Row3");
						}
						myReader.Close();
						sqlConnection1.Close();
						return;
					}
				}
				sqlConnection1.Close();
			}
		}

		//判断仓库编号 物料编号是否存在 库存表中
		private void Judge_in_Storage(string itemNo,string storeNo)
		{
			SqlCommand myCmd = new SqlCommand() ;
			myCmd.Connection = sqlConnection1 ;
			sqlConnection1.Open() ;
			// Counts stock rows for the material and warehouse pair; a count of zero, or no row
			// read, only raises an alert and changes nothing.
			myCmd.CommandText = " select count ( *) from 仓储库存_平均成本 where ( 物料编号 =@itemNo ) and ( 仓库编号 =@storeNo ) " ;
			myCmd.Parameters.Add(new SqlParameter("@itemNo", itemNo == null ? "" : itemNo));
			myCmd.Parameters.Add(new SqlParameter("@storeNo", storeNo == null ? "" : storeNo));
			SqlDataReader myReader ;
			myReader = myCmd.ExecuteReader() ;
			if(!myReader.Read() || Convert.ToInt32(myReader.GetValue(0))==0)
			{
				JSUtil.Alert(this,"料品仓库档无此料品！");				
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		//dbclick事件
		private void OnDbclick(string cellName)
		{
			//得到DataTable以  Name+i+Row+j(标识用彼此相同的i,j表示同一个单元格) 的形式传值确定相应的行.
			DTable=(DataTable)ViewState["DTable"];
			// Remembers which cell asked, so Page_Load can route the dialog's Session result back
			// to this row. For example, double-clicking Name1Row2 opens the warehouse dialog, and
			// the later strRow2 fills row 1. A column 4 cell opens nothing but still leaves
			// NameRow set.
			this.ViewState.Add("NameRow",cellName);
			for(int i=0 ; i < DTable.Rows.Count ; i++)
			{
				if(cellName=="Name"+i.ToString() +"Row0")
				{
					JSUtil.OpenDialog (this,"editrole_select_producenum_son_dialog.aspx",500,400,"editrole_main_B_son_b");
					return;
				}
				else if(cellName=="Name"+i.ToString()+"Row2")
				{
					JSUtil.OpenDialog (this,"editrole_select_producenum_son_2_dialog.aspx",500,400,"editrole_main_B_son_b");
					return;
				}
			}
		}

		//表格失去焦点要作的事件
		private void IsOnChang(string cellName,string cellValue)
		{
			// Checks the value a blurred cell held: column 0 must be a known material and column 2
			// a known warehouse, and when both are filled the pair is checked against stock.
			DTable=(DataTable)ViewState["DTable"];
			for(int i=0 ; i < DTable.Rows.Count ; i++)
			{
				SqlCommand myCmd = new SqlCommand() ;
				myCmd.Connection = sqlConnection1 ;
				sqlConnection1.Open() ;
				if(cellName=="Name"+i.ToString() +"Row0")
				{
					myCmd.CommandText = " select 物料档案_基本档案.物料名称   ,   物料档案_数量档案.物料单位 ,  物料档案_控制档案.批次管理 " ; 
					myCmd.CommandText += " from 物料档案_基本档案 , 物料档案_数量档案 ,物料档案_控制档案" ;
					myCmd.CommandText = myCmd.CommandText+" where ( 物料档案_基本档案.物料编号 =@itemNo ) and (物料档案_基本档案.物料编号=物料档案_数量档案.物料编号) and (物料档案_基本档案.物料编号= 物料档案_控制档案.物料编号)  " ;
					myCmd.Parameters.Add(new SqlParameter("@itemNo", cellValue == null ? "" : cellValue));
					SqlDataReader myReader = myCmd.ExecuteReader() ;
					if(!myReader.Read())
					{
						JSUtil.Alert(this,"输入有错无此物料编号！");
						myReader.Close();
						sqlConnection1.Close();
						return;
					}
					else
					{
						// The stored code is read from the posted input named by cellName, not
						// from cellValue.
						DTable.Rows[i]["子项编号"]= Request.Form[cellName];
						//找出物料名称 单位
						DTable.Rows[i]["物料名称"]= myReader.GetValue(0).ToString();
						DTable.Rows[i]["物料单位"]= myReader.GetValue(1);
						//重新给批次赋值.
						DTable.Rows[i]["批次编号"]=Request.Form["Name"+i.ToString()+"Row3"];
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						if(myReader.GetBoolean(2)==true)
						{
							//改变表格的行宽度控制批次是否可编辑
							DataGridPro1.theDataGrid.Items[i].Cells[3].BackColor=System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[3].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   >",
								"Name"+i.ToString()+"Row3",HttpUtility.HtmlEncode(Convert.ToString(DTable.Rows[i]["批次编号"])));
						}
						else
						{
							//改变表格的行宽度控制批次是否可编辑
							DataGridPro1.theDataGrid.Items[i].Cells[3].BackColor=System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[3].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"**********\" type=\"text\"  readonly >",
								"Name"+i.ToString()+"Row3");
						}
						myReader.Close();
						sqlConnection1.Close();
						// Stock is checked only when item and warehouse are both non-empty, so
						// filling just one of the two gives no stock alert.
						if(DTable.Rows[i]["子项编号"]!=null && DTable.Rows[i]["仓库编号"]!=null && DTable.Rows[i]["子项编号"].ToString()!="" && DTable.Rows[i]["仓库编号"].ToString()!="")
						{
							Judge_in_Storage(DTable.Rows[i]["子项编号"].ToString(),DTable.Rows[i]["仓库编号"].ToString());
						}
						return;
					}
				}
				else if(cellName=="Name"+i.ToString()+"Row2")
				{
					// Any row in the warehouse table with this code is enough to accept it.
					myCmd.CommandText = " select  * from 仓储库存_仓库编号 where ( 仓库编号 =@storeNo )" ;
					myCmd.Parameters.Add(new SqlParameter("@storeNo", cellValue == null ? "" : cellValue));
					SqlDataReader myReader = myCmd.ExecuteReader() ;
					if(!myReader.Read())
					{
						JSUtil.Alert(this,"输入有错无此仓库编号！");
						myReader.Close();
						sqlConnection1.Close();
						return;
					}
					else
					{
						DTable.Rows[i]["仓库编号"]= Request.Form[cellName];
						myReader.Close();
						sqlConnection1.Close();
						if(DTable.Rows[i]["子项编号"]!=null && DTable.Rows[i]["仓库编号"]!=null && DTable.Rows[i]["子项编号"].ToString()!="" && DTable.Rows[i]["仓库编号"].ToString()!="")
						{
							Judge_in_Storage(DTable.Rows[i]["子项编号"].ToString(),DTable.Rows[i]["仓库编号"].ToString());
						}
						return;
					}					
				}
				sqlConnection1.Close();
			}
		}

		//提交事件
		private void Save_Table()
		{
            // Saving happens only when context element 1 equals "4"; for any other value the
            // button does nothing and the window stays open.
            if (((string[])ViewState["numberofButton"])[1].ToString() == "4")
			{
				DTable=(DataTable)ViewState["DTable"];
				// Copies the posted inputs back by row index. The item, warehouse and quantity
				// inputs are always read, while batch is read only when a material lookup has
				// rendered an input for it.
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					DTable.Rows[i]["子项编号"]=Request.Form["Name"+i.ToString()+"Row0"].ToString();
					DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row2"].ToString();
					DTable.Rows[i]["应领数量"]=Request.Form["Name"+i.ToString()+"Row4"].ToString();
					if(Request.Form["Name"+i.ToString()+"Row3"]!=null)
					{
						DTable.Rows[i]["批次编号"]=Request.Form["Name"+i.ToString()+"Row3"].ToString();
					}
				}
				//给上一个窗体 Session 传值 形式：<表格内容>
                Session.Add("newDTable" + ((string[])ViewState["numberofButton"])[0].ToString() + "4", DTable);
				JSUtil.CloseWindow(this);
			}
		}

		//删除一行
		private void btnCutrow(string cellName)
		{
			DTable = (DataTable) ViewState["DTable"];
			// At least one row is kept, so a delete request on a single-row table is ignored.
			if(DTable.Rows.Count<2)
			{
				return;
			}
			for(int i=0 ; i < DTable.Rows.Count ; i++)
			{
				// Any of the row's editable inputs (columns 0, 2 or 4) identifies it; for example
				// Name2Row4 selects row 2.
				if("Name"+i.ToString()+"Row0"==cellName||"Name"+i.ToString()+"Row2"==cellName||"Name"+i.ToString()+"Row4"==cellName)
				{
					// DTable is the object held in ViewState, so the removal persists without
					// storing it again.
					DTable.Rows.RemoveAt(i);
					//重新作用DataGrid
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}
			}
		}

		//添加一行
		private void btnAddrow() //将所有表格内容保存到 DataTable,添加到DataGridPro控件当中
		{
			DTable = (DataTable) ViewState["DTable"];
			//当表格不是第一次添加
			if(DTable != null)
			{
				//先根据提交过来的值写入 DataTable,再在这个新的 DataTable上面添加新行
				DTable = (DataTable) ViewState["DTable"];
				// Posted values are written first so that text typed into existing rows survives
				// the rebind.
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					DTable.Rows[i]["子项编号"]=Request.Form["Name"+i.ToString()+"Row0"].ToString();
					DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row2"].ToString();
                    DTable.Rows[i]["应领数量"] = Request.Form["Name" + i.ToString() + "Row4"].ToString();
					if(Request.Form["Name"+i.ToString()+"Row3"]!=null)
					{
						DTable.Rows[i]["批次编号"]=Request.Form["Name"+i.ToString()+"Row3"].ToString();
					}
				}
			}
			else
			{
				// When no table exists yet, its columns are taken from the grid's bound columns in
				// the same order, so edit_DataGrid's index-based access lines up.
				DTable = new DataTable();
				foreach(DataGridColumn col in DataGridPro1.theDataGrid.Columns)
				{
					DTable.Columns.Add(((BoundColumn)col).DataField);
				}
				this.ViewState["DTable"]=DTable;
			}
			
			this.ViewState.Add("old_rows",DTable.Rows.Count);
            // The new row is empty, so edit_DataGrid renders its inputs with empty values.
            DTable.Rows.Add(DTable.NewRow());
			DataGridShow(DTable);
			edit_DataGrid(DTable);
		}

		//DataGrid的初始化形式：如果有实例传来，加载实例的DataGrid，如没有实例(新增情况)为它加载空的DataTable
		private void DataGrid_Init(string[] numberofButton)
		{
			DataGridPro1.Visible=true;
            // The opener puts its table under DTable_Button{element 0}{element 1}. It is moved
            // into ViewState and removed from Session so later postbacks use the page's own copy.
            if (Session["DTable_Button" + numberofButton[0] + "" + numberofButton[1] + ""] != null)
			{
                this.DTable = (DataTable)Session["DTable_Button" + numberofButton[0] + "" + numberofButton[1] + ""];
                this.ViewState.Add("DTable", DTable);
				//session的转入viewstate解决session闭包问题,删除session
                Session.Remove("DTable_Button" + numberofButton[0] + "" + numberofButton[1] + "");
			}
			DataGridShow(DTable);
			// Element 5 equal to "ON" turns the grid cells into inputs and enables the button
			// handlers that check ViewState["Editing"].
			if(numberofButton[5].ToString()=="ON")
			{
				this.ViewState.Add("Editing","ON");
				edit_DataGrid(DTable);
			}
		}

		//根据内容设置格式批量设置格式
		private void edit_DataGrid(DataTable DTable)
		{
			string NameRow="";
			// Counts come from the bound grid while DTable.Rows[m][n] is read with the same
			// indexes, so the table's column order must match the grid's (0 item code, 2
			// warehouse, 4 quantity).
			int i=DataGridPro1.theDataGrid.Items.Count;
			int j=DataGridPro1.theDataGrid.Columns.Count;
			for(int m=0;m<i;m++)
			{
				for(int n=0;n<j;n++)
				{
					// Names follow the Name{row}Row{col} pattern, for example row 1 column 4
					// becomes Name1Row4; the lookup, save and delete paths match names in this
					// form.
					NameRow="Name"+m.ToString()+"Row"+n.ToString();
                    if (n == 0 || n == 2 || n == 4)
					{
						switch(n)
						{
							case 0:
								DataGridPro1.theDataGrid.Items[m].Cells[n].BackColor=System.Drawing.Color.LightYellow;
								DataGridPro1.theDataGrid.Items[m].Cells[n].Attributes.Add("id",NameRow);
								DataGridPro1.theDataGrid.Items[m].Cells[n].Style.Add("TEXT-ALIGN","center");
								if(DTable.Rows[m][n].ToString()!=null)
								{
									// The cell text becomes a raw input with an HTML-encoded
									// value, whose focus, change and double-click attributes pass
									// the cell name to client script functions.
									DataGridPro1.theDataGrid.Items[m].Cells[n].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\"  ondblclick=\"DBClick('{4}',this)\">",
										NameRow,HttpUtility.HtmlEncode(DTable.Rows[m][n].ToString()),NameRow,NameRow,NameRow);
								}
								else
								{
									DataGridPro1.theDataGrid.Items[m].Cells[n].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\" ondblclick=\"DBClick('{4}',this)\">",
										NameRow,0,NameRow,NameRow,NameRow);
								}
								break;
							case 2:
								DataGridPro1.theDataGrid.Items[m].Cells[n].BackColor=System.Drawing.Color.LightYellow;
								DataGridPro1.theDataGrid.Items[m].Cells[n].Attributes.Add("id",NameRow);
								DataGridPro1.theDataGrid.Items[m].Cells[n].Style.Add("TEXT-ALIGN","center");
								if(DTable.Rows[m][n].ToString()!=null)
								{
									DataGridPro1.theDataGrid.Items[m].Cells[n].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\"  ondblclick=\"DBClick('{4}',this)\">",
										NameRow,HttpUtility.HtmlEncode(DTable.Rows[m][n].ToString()),NameRow,NameRow,NameRow);
								}
								else
								{
									DataGridPro1.theDataGrid.Items[m].Cells[n].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\" ondblclick=\"DBClick('{4}',this)\">",
										NameRow,0,NameRow,NameRow,NameRow);
								}
								break;
							case 4:
								DataGridPro1.theDataGrid.Items[m].Cells[n].BackColor=System.Drawing.Color.LightBlue;
								DataGridPro1.theDataGrid.Items[m].Cells[n].Attributes.Add("id",NameRow);
								DataGridPro1.theDataGrid.Items[m].Cells[n].Style.Add("TEXT-ALIGN","center");
								if(DTable.Rows[m][n].ToString()!=null)
								{
									// Quantity is read by column name here, while the other cases
									// read by index n.
									DataGridPro1.theDataGrid.Items[m].Cells[n].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\"  ondblclick=\"DBClick('{4}',this)\">",
										NameRow,HttpUtility.HtmlEncode(DTable.Rows[m]["应领数量"].ToString()),NameRow,NameRow,NameRow);
								}
								else
								{
									DataGridPro1.theDataGrid.Items[m].Cells[n].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\" ondblclick=\"DBClick('{4}',this)\">",
										NameRow,0,NameRow,NameRow,NameRow);
								}
								break;
						}
					}
				}
			}
		}

		//用新的DataTable来显示DataGrid的内容
		private void DataGridShow(DataTable DT)
		{
			// Rebinding rebuilds the grid items and drops cell text set earlier, so edit_DataGrid
			// and any batch-cell formatting must run after each call.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();											
		}

		private void editrole_main_B_son_b_Init(object sender, System.EventArgs e)
		{
			// Row selection is turned off on the grid.
			DataGridPro1.bAllowSelection=false;
			//添加表格标题
            string[] MyString = { "子项编号", "物料单位", "仓库编号", "批次编号", "应领数量", "数量2", "物料名称" };
			BoundColumn bod;
			for(int i=0;i< MyString.Length;i++)
			{
				bod=new BoundColumn();
				bod.HeaderText = MyString[i];
				bod.DataField = MyString[i];
                if (i == 0 || i == 2 )
				{
					bod.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bod);
			}
		}
	}
}
