/*
 * Edits the rows of 生产控制_任务关系 for one production order and line in a DataGridPro grid. Page_Load
 * drives everything through query-string flags and a one-shot Session["Event"] command.
 * DataGridPro_Init loads the rows into a DataTable that is carried between requests in ViewState
 * under DTables; DTabel_old is kept beside it, and OldTableRowNum marks where newly added rows
 * begin. DataGridShow rebinds the grid, and then btnAddrow (add mode) or edit_DataGrid (edit mode)
 * replaces cells with inputs named Name{row}Row{column}; the handlers read those posted inputs
 * back into the table before redrawing. ViewState["Editing"] holds the mode, and SaveAll turns it
 * into UPDATE or INSERT statements.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using brametra;
namespace brametra.Production.Working
{
	public class editworking_b : System.Web.UI.Page
	{
		/// <summary>
		/// Its seven bound columns are added in editworking_b_Init. Cell j of item i shows column j
		/// of DTable, and every Name{i}Row{j} id in this page depends on that match.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Working table for the current request. Most handlers reload it from
		/// ViewState["DTables"]. DataGridShow reads this field, not its argument, to draw the 主工序否
		/// check boxes.
		/// </summary>
		protected System.Data.DataTable DTable;
		/// <summary>
		/// The Delete, cg and bl branches of Page_Load treat its posted value as a grid cell id
		/// such as Name3Row5. The bl branch clears it after use.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1; 
		//数据库连接
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Handles branches in a fixed order. A pending Session["strRow1"] result comes first and
		/// always ends the method. Then come the strNum, db, cg and bl query flags, and last the
		/// Session["Event"] command. In add mode the bl branch also returns early, so a blur lookup
		/// and a command are never processed in the same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Binds an empty seven-column table so the grid shows its headers before an order
				// is loaded.
				Table_Init();
			}

			//用于基本信息带出后判断是否要加载数据
			if (Session["strRow1"] != null && Session["strRow1"].ToString() != "")
			{
				// OnDbclick sets Row_selected before it opens the dialog. Without it, the pair in
				// strRow1 is dropped below without being applied.
				if (this.ViewState["Row_selected"] != null && this.ViewState["Row_selected"].ToString() != "")
				{
					DTable = (DataTable)this.ViewState["DTables"];
					for (int i = 0; i < DTable.Rows.Count; i++)
					{
						// Columns.Count - 2 leaves out the row2 and row3 helper columns. Because j
						// + 1 is written too, the pair fills two adjacent cells; for a
						// double-clicked 前工序号 cell (j = 2) it fills columns 2 and 3.
						for (int j = 0; j < DTable.Columns.Count - 2; j++)
						{
							if ("Name" + i + "Row" + j + "" == this.ViewState["Row_selected"].ToString() && this.ViewState["Editing"].ToString() != null)
							{

								if (this.ViewState["Editing"].ToString() == "add")  //判断是否为加载状态
								{
									// The cells' current values are kept in row2 and row3 before
									// being overwritten. SaveAll uses them to find the stored row.
									// Example: 前工序号 20 replaced by 30 leaves row2 = 20, so the
									// UPDATE still matches the stored row on 20.
									DTable.Rows[i]["row2"] = DTable.Rows[i][j];
									DTable.Rows[i]["row3"] = DTable.Rows[i][j + 1];
									DTable.Rows[i][j] = ((string[])Session["strRow1"])[0].ToString();
									DTable.Rows[i][j + 1] = ((string[])Session["strRow1"])[1].ToString();
									// In add mode the loops keep running after the redraw. The
									// Session value and Row_selected are cleared only after the
									// loops end.
									btnAddrow(DTable);
								}

								else if (this.ViewState["Editing"].ToString() == "edit")
								{
									DTable.Rows[i]["row2"] = DTable.Rows[i][j];
									DTable.Rows[i]["row3"] = DTable.Rows[i][j + 1];
									DTable.Rows[i][j] = ((string[])Session["strRow1"])[0].ToString();
									DTable.Rows[i][j + 1] = ((string[])Session["strRow1"])[1].ToString();
									// In edit mode all rows are redrawn and decorated, both keys
									// are cleared, and processing stops at the first matching
									// cell.
									DataGridShow(DTable);
									edit_DataGrid(DTable);
									this.ViewState.Remove("Row_selected"); 
									Session.Remove("strRow1");




									return;
								}
							}



						}


					}
				}
				// Both keys are cleared even when no cell matched, so an old dialog result is
				// never applied on a later request.
				this.ViewState.Remove("Row_selected"); 
				Session.Remove("strRow1");
				return;
			}
			//当生产订单及其行号带出到该界面后，初始化datagrid

			if (Request.QueryString["strNum"] != null && Request.QueryString["strNum"] != "null")
			{
				// strNum carries the order number and the line number separated by a comma, for
				// example "A001,2". The pair is kept in ViewState["StrNum"] and used by every
				// later query, insert, update and delete.
				string[] str = Request.QueryString["strNum"].Split(',');
				this.ViewState.Add("StrNum", str);
				DataGridPro_Init(str[0], str[1]);

				// The form action is reset to strNum=null, and the branch above skips that literal
				// text. This stops later postbacks from reloading the order and losing unsaved
				// edits.
				JSUtil.ExecuteBlock(
					this,
					"window.document.editworking_b.action='editworking_b.aspx?strNum=null';");
			}


			//用于选择了前工序号后自动带出工序名称
			if (Request.QueryString["db"] == "true")
			{
				// txtdb names the double-clicked cell. OnDbclick saves the row's posted values,
				// records the cell and opens the selection dialog.
				OnDbclick(Request.QueryString["txtdb"]);
				JSUtil.ExecuteBlock(
					this,
					"window.document.editworking_b.action='editworking_b.aspx?bl=false';");

				JSUtil.ExecuteBlock(
					this,
					"window.document.editworking_b.action='editworking_b.aspx?db=false';");
			}
			//用于放大镜选择后对datagrid赋值
			if (Request.QueryString["cg"] == "true")
			{
				// Hidden1 holds the id of the delay cell that changed, and txtdb holds its new
				// text. insert_into_TextBox changes the table only when that id is a Row5 cell.
				insert_into_TextBox(Hidden1.Value.ToString(), Request.QueryString["txtdb"]);
				JSUtil.ExecuteBlock(
					this,
					"window.document.editworking_b.action='editworking_b.aspx?cg=false';");
			}
			// Blur lookups run only in add mode. Hidden1 names the cell that lost focus. A missing
			// txtbl is passed on as an empty string.
			if (Request.QueryString["bl"] != null && Request.QueryString["bl"] == "true" && this.ViewState["Editing"] != null && this.ViewState["Editing"].ToString() == "add")
			{
				string value = "";
				if (Request.QueryString["txtbl"] != null)
				{
					value = Request.QueryString["txtbl"].ToString();
				}
				Onblur(Hidden1.Value, value);
				JSUtil.ExecuteBlock(this, "window.document.editworking_b.action=\"editworking_b.aspx?bl=false&txtbl=null\";");
				// Rendering an empty value means the next post carries no cell id unless the
				// client sets one again.
				Hidden1.Value = "";
				return;
			}

			//按产生的事件内容不同分别进行不同的操作
			if (Session["Event"] != null)
			{

				// Each case removes Session["Event"] before acting, so a command runs only once.
				switch (Session["Event"].ToString())
				{
					case "bg_edit":
						Session.Remove("Event");
						if (this.ViewState["DTables"] != null)
						{
							// Switches to edit mode and decorates every loaded row. Nothing
							// happens until an order has been loaded into DTables.
							this.ViewState.Add("Editing", "edit");
							edit_DataGrid((DataTable)this.ViewState["DTables"]);
						}

						break;
					case "bg_Add":
						Session.Remove("Event");
						if (this.ViewState["DTables"] != null)
						{
							DTable = (DataTable)this.ViewState["DTables"];
							// If rows are already being added, the posted link type, delay and
							// check box of every new row are copied into the table first. Without
							// this, what was typed would be lost when the grid is rebuilt with
							// another row.
							if (this.ViewState["Editing"] != null)
							{
								if (this.ViewState["Editing"].ToString() == "add")
								{
									DataGridShow(DTable);
									// OldTableRowNum is the row count when the order was loaded.
									// With 4 loaded rows and 2 added, the loop covers indexes 4
									// and 5.
									int oldrows = (int)this.ViewState["OldTableRowNum"];
									int rows = DTable.Rows.Count;
									int cols = DTable.Columns.Count;
									for (int i = oldrows; i < rows; i++)
									{
										DTable.Rows[i]["延迟时间"] = Request.Form["Name" + i.ToString() + "Row5"];
										DTable.Rows[i]["工序关联"] = Request.Form["Name" + i.ToString() + "Row4"];
										string strChk;
										// A checked box posts "on" and an unchecked one posts
										// nothing, so anything other than "on" becomes N.
										if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
										{
											strChk = "Y";
										}
										else
										{
											strChk = "N";
										}
										DTable.Rows[i]["主工序否"] = strChk;


									}


								}

							}
							this.ViewState.Add("Editing", "add");
							// The appended row starts empty. btnAddrow then sets its check box to
							// Y and shows 0 as its delay.
							DTable.Rows.Add(DTable.NewRow());
							btnAddrow(DTable);
						}
						


						break;
					case "Save":
						Session.Remove("Event");
						if (this.ViewState["DTables"] != null)
						{
							SaveAll();
							// Reloading from the database also resets DTabel_old and
							// OldTableRowNum to the stored state.
							DataGridPro_Init(((string[])this.ViewState["StrNum"])[0], ((string[])this.ViewState["StrNum"])[1]);
						}


						break;
					case "Delete":
						Session.Remove("Event");
						// In add mode the focused unsaved row is cut from the table; otherwise the
						// selected stored row is deleted through deleteRow.
						if (this.ViewState["Editing"] != null && this.ViewState["Editing"].ToString() == "add")
						{
							DTable = (DataTable)this.ViewState["DTables"];
							// Hidden1 must name the Row0, Row2 or Row5 cell of an unsaved row for
							// that row to be cut.
							Cut_Row_IN_add(Hidden1.Value, DTable);

						}
						else
						{
							// Del is a mode that neither rendering helper handles. After the
							// reload the grid stays read-only until a command sets Editing again.
							this.ViewState.Add("Editing", "Del");
							deleteRow();
							DataGridPro_Init(((string[])this.ViewState["StrNum"])[0], ((string[])this.ViewState["StrNum"])[1]);
						}

						break;
					case "cancle":
						Session.Remove("Event");
						cancle();

						break;


				}

			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit. base.OnInit raises the Init event that
		/// editworking_b_Init is attached to, and a later attachment would leave the grid without
		/// its columns.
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
			this.Hidden1.ServerChange += new System.EventHandler(this.Hidden1_ServerChange);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editworking_b_Init);

		}
		#endregion
		//快捷方式在datagird中删除并在datatable中删除该行以便在加载状态下重新加载datagird
		private void Cut_Row_IN_add(string str, DataTable DTable)
		{
			// With fewer than two rows the table is left as it is, so this path never empties the
			// grid. The loop counts rows of the DTable field; in the call from Page_Load, the
			// field and the parameter are the same table.
			if (DTable.Rows.Count < 2)
			{
				return;
			}

			for (int i = 0; i < this.DTable.Rows.Count; i++)
			{
				string str1 = "Name" + i + "Row0";
				string str2 = "Name" + i + "Row2";
				string str3 = "Name" + i + "Row5";

				// Each id contains the row index, so str "Name5Row2" matches only row 5.
				if (str1 == str || str2 == str || str3==str)
				{
					DTable.Rows.RemoveAt(i);
				}
			}
			DataGridShow(DTable);


							// Redraws in the current mode: add mode decorates the new rows again,
							// and edit mode decorates all rows.
							if (this.ViewState["Editing"] != null)																					
							if (this.ViewState["Editing"].ToString() == "add")
							{
								btnAddrow(DTable);
							}
							else if (this.ViewState["Editing"].ToString() == "edit")
							{edit_DataGrid(DTable); }
							 

		}

	  
		/// <summary>
		/// Turns the first seven cells of rows from OldTableRowNum on into inputs. Columns.Count -
		/// 2 leaves out row2 and row3, so a nine-column table from DataGridPro_Init gives j = 0 to
		/// 6. Unlike btnAddrow, it selects FS and checks the box whatever the row holds, and it
		/// does not store the table in ViewState.
		/// </summary>
		private void edit_DataGrid_add(DataTable DTable)
		{
			DataGridShow(DTable);
		   
			int oldrows = (int)this.ViewState["OldTableRowNum"];
			int rows = DTable.Rows.Count;
			int cols = DTable.Columns.Count - 2;
			string str = "";
			for (int i = oldrows; i < rows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					str = "Name" + i + "Row" + j + "";
					// The cell id and the inner input name are both Name{i}Row{j}, so on the next
					// post Request.Form with that key returns the cell's value.
					DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("id", str);
					DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeyup", "MyOnKeyUp()");
					DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeydown", "MyOnKeyDown()");
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");

					if (j == 5)
					{

						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; \" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" onchange=\"Chang('{2}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", str, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), str, str);
						// Clearing str affects no other cell, because the id is rebuilt at the
						// start of each column step.
						str = "";

					}
					if (j == 0 || j == 2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightYellow;
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  onblur=\"IsOnBlur('{2}',this)\" ondblclick=\"DBClick('{3}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", str, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), str, str, str);

					}

					if (j == 4)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION selected>FS</OPTION><OPTION >SS</OPTION><OPTION >FS</OPTION><OPTION >FF</OPTION></SELECT>", str);
					}
					if (j == 6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 216px; \" type=\"checkbox\" CHECKED>", str);
					}


				}
			}


		}
		//插入要修改的文本
		private void insert_into_TextBox(string str, string str1)
		{
			// Writes str1 as the delay of the row whose Row5 id equals str. It also copies that
			// row's posted link type and check box, redraws in the current mode and stops. Any
			// other id leaves the table unchanged and redraws nothing. It assumes Editing is set.
			DTable = (DataTable)this.ViewState["DTables"];
			for (int i = 0; i < DTable.Rows.Count; i++)
			{
				if (("Name" + i.ToString() + "Row5") == str)
				{
					DTable.Rows[i]["延迟时间"] = str1;
					DTable.Rows[i]["工序关联"] = Request.Form["Name" + i.ToString() + "Row4"];
					string strChk;
					if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
					{
						strChk = "Y";
					}
					else
					{
						strChk = "N";
					}
					DTable.Rows[i]["主工序否"] = strChk;
					if (this.ViewState["Editing"].ToString() == "add")
					{
						// Add mode rebinds the grid and decorates the new rows. Edit mode
						// decorates the items the grid already holds without rebinding.
						btnAddrow(DTable);
					}
					else if (this.ViewState["Editing"].ToString() == "edit")
					{ edit_DataGrid(DTable); }
					return;


				}

			}

		}
		//在修改状态下取消增加的情况
		private void cancle()
		{
			// With a mode set, binds the table kept under DTabel_old, stores it back as DTables
			// and leaves the mode. Without a mode, the grid falls back to the empty initial table.
			if (this.ViewState["Editing"] != null)
			{
				DTable = (DataTable)this.ViewState["DTabel_old"];
				DataGridShow(DTable);
				this.ViewState.Remove("DTables");
				this.ViewState["DTables"] = this.ViewState["DTabel_old"];
				this.ViewState.Remove("Editing");
			}
			else
			{
				Table_Init();
			}

		}
		//删除数据库中选中的一行
		private void deleteRow()
		{
			// DataGridSelection holds the trimmed cell texts of the row picked in the grid. Only
			// the first six are matched; the 主工序否 cell holds check-box markup for Y and N values,
			// so it takes no part.
			if (this.ViewState["DataGridSelection"] != null)
			{
				string[] data = (string[])this.ViewState["DataGridSelection"];
				// The selection is used up here, so a second Delete needs a new row to be picked.
				this.ViewState.Remove("DataGridSelection");
				SqlCommand da = new SqlCommand();
				da.Connection = sqlConnection1;
				sqlConnection1.Open();
				// Every stored row of this order and line with the same six values is deleted,
				// including duplicates.
				da.CommandText = "DELETE FROM 生产控制_任务关系 WHERE 生产订单号 = @OrderNo AND 生产订单行号 = @OrderLine AND 工序号 = @StepNo ";
				da.CommandText += "AND 工序名称 = @StepName AND 前工序号 = @PrevNo AND 前工序名称 = @PrevName ";
				da.CommandText += "AND 工序关联 = @Relation AND 延迟时间 = @Delay  ";
				da.Parameters.AddWithValue("@OrderNo", ((string[])this.ViewState["StrNum"])[0]);
				da.Parameters.AddWithValue("@OrderLine", ((string[])this.ViewState["StrNum"])[1]);
				da.Parameters.AddWithValue("@StepNo", data[0]);
				da.Parameters.AddWithValue("@StepName", data[1]);
				da.Parameters.AddWithValue("@PrevNo", data[2]);
				da.Parameters.AddWithValue("@PrevName", data[3]);
				da.Parameters.AddWithValue("@Relation", data[4]);
				da.Parameters.AddWithValue("@Delay", data[5]);
				try
				{
					da.ExecuteNonQuery();
					sqlConnection1.Close();
				}
				catch (Exception exp)
				{
					// On an error, the message is shown and the connection is closed. The caller
					// reloads the grid in either case.
					JSUtil.Alert(this, "修改生产控制_任务关系出错，出错原因为：" + exp.Message.ToString());
					sqlConnection1.Close();

				}
			}
			else
			{
				// When no row is picked, only this alert appears, and Page_Load still reloads the
				// order.
				JSUtil.Alert(this, "请选择您要删除的行！");
			}
		}
		//对工序号输入情况进行判断并在必要的情况下给出提示
		private void OnDbclick(string str)
		{
			// Before the dialog opens, the posted link type, delay and check box are saved into
			// the table so they survive the round trip. In add mode only the new row that owns the
			// double-clicked 前工序号 cell is updated. That row must already have a 工序号; otherwise an
			// alert is shown and no dialog opens. Assumes Editing is set.
			if (this.ViewState["Editing"].ToString() == "add")
			{
				// The rows are changed on the object held in ViewState, so they are saved with the
				// page without a separate assignment.
				DTable = (DataTable)this.ViewState["DTables"];
				int rows = DataGridPro1.theDataGrid.Items.Count;
				int oldrows = (int)this.ViewState["OldTableRowNum"];
				for (int i = oldrows; i < rows; i++)
				{

					if ("Name" + i.ToString() + "Row2" == str)
					{
						if (Request.Form["Name" + i.ToString() + "Row0"].ToString() == "")
						{
							JSUtil.Alert(this, "请输入工序号！");
							return;
						}
						DTable.Rows[i]["工序关联"] = Request.Form["Name" + i.ToString() + "Row4"];
						DTable.Rows[i]["延迟时间"] = Request.Form["Name" + i.ToString() + "Row5"];
						string strChk = "";
						if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
						{
							strChk = "Y";
						}
						else
						{
							strChk = "N";
						}
						DTable.Rows[i]["主工序否"] = strChk;
					}
				}
			}
			if (this.ViewState["Editing"].ToString() == "edit")
			{
				DTable = (DataTable)this.ViewState["DTables"];
				// In edit mode every row takes its posted values, addressed by the table's row
				// index.
				for (int i = 0; i < DTable.Rows.Count; i++)
				{
					DTable.Rows[i]["工序关联"] = Request.Form["Name" + i.ToString() + "Row4"];
					DTable.Rows[i]["延迟时间"] = Request.Form["Name" + i.ToString() + "Row5"];
					string strChk;
					if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
					{
						strChk = "Y";
					}
					else
					{
						strChk = "N";
					}
					DTable.Rows[i]["主工序否"] = strChk;
				}
			}
			// Row_selected links this double-click to the result Page_Load later finds in
			// Session["strRow1"].
			this.ViewState.Add("Row_selected", str);
			//修改session
			Session.Add("Event", "editworking_b");
			// The dialog opens at 500 by 400. No case of the switch in Page_Load matches the Event
			// value set just before, so the switch leaves that value in place.
			JSUtil.OpenDialog(this,
				"editworking_select_producenum_dialog.aspx",
				500,
				400,
				"editworking_b");


		}
		//将前台数据写入datatable
		private void DataGridPro_TOtable()
		{
			// Copies posted grid inputs into the DTable field, which must already be set. In add
			// mode the 工序号 of each new row is copied. For every grid item the 前工序号, link type,
			// delay and check box are copied. Rows are addressed by grid item index, so the grid
			// and the table must hold the same rows in the same order.
			if (this.ViewState["Editing"].ToString() != null)
			{

				if (this.ViewState["Editing"].ToString() == "add")
				{
					int rows = DataGridPro1.theDataGrid.Items.Count;
					int oldrows = (int)this.ViewState["OldTableRowNum"];
					for (int i = oldrows; i < rows; i++)
					{
						DTable.Rows[i]["工序号"] = Request.Form["Name" + i.ToString() + "Row0"];
					}
				}

				for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
				{
					DTable.Rows[i]["前工序号"] = Request.Form["Name" + i.ToString() + "Row2"];
					DTable.Rows[i]["工序关联"] = Request.Form["Name" + i.ToString() + "Row4"];
					DTable.Rows[i]["延迟时间"] = Request.Form["Name" + i.ToString() + "Row5"];
					string strChk;
					if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
					{
						strChk = "Y";
					}
					else
					{
						strChk = "N";
					}
					DTable.Rows[i]["主工序否"] = strChk;
				}
			}
		}

		//判断输入的信息是否重复
		private bool isIntable(int i, DataTable newtable, int oldrows, string row0, string row2)
		{
			// Returns true if any row before index i has the same 工序号 and 前工序号; row i and later
			// rows are not compared. Example: rows 0 to 2 hold (10, 5), (20, 10) and (30, 20);
			// checking i = 3 with (20, 10) returns true.
			for (int i1 = 0; i1 < i; i1++)
			{
				if ((newtable.Rows[i1]["工序号"].ToString() == row0) && (newtable.Rows[i1]["前工序号"].ToString() == row2))
				{
					return true;
				}
			}
			return false;
		}

		//在添加状态下结合Request.QueryString["bl"] != null 对工序号与前工序号是否为同一工序情况进行判断和提示
		private void Onblur(string str1, string str2)
		{
			// Only the 工序号 and 前工序号 cells are looked up; the delay cell's blur keeps the typed delay.
			if (!str1.EndsWith("Row0") && !str1.EndsWith("Row2"))
			{
				insert_into_TextBox(str1, str2);
				return;
			}
			// For a 工序号 or 前工序号 cell, the typed number str2 must exist as a 工序号 of this order and
			// line in 生产控制_任务工序. The name found there fills the matching name column. An unknown
			// number gives an alert and returns before the table or the grid is changed.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();


			cmd.CommandText = " select 工序名称 from 生产控制_任务工序 where ( 生产订单号 =@OrderNo"
				+ " and 生产订单行号 =@OrderLine"
				+ " and 工序号 =@StepNo )";
			cmd.Parameters.AddWithValue("@OrderNo", ((string[])this.ViewState["StrNum"])[0]);
			cmd.Parameters.AddWithValue("@OrderLine", ((string[])this.ViewState["StrNum"])[1]);
			cmd.Parameters.AddWithValue("@StepNo", str2);
			SqlDataReader dr = cmd.ExecuteReader();
			if (!dr.Read())
			{
				JSUtil.Alert(this, "无效的输入！");
				dr.Close();
				sqlConnection1.Close();
				return;
			}
			else
			{
				// GetString(0) reads the 工序名称 of the first matching row; any further matches are
				// ignored.
				string str = dr.GetString(0);
				dr.Close();
				sqlConnection1.Close();
				DTable = (DataTable)this.ViewState["DTables"];
				int oldrows = (int)this.ViewState["OldTableRowNum"];
				int rows = DTable.Rows.Count;
				// Only new rows are scanned. At most one of them owns str1, but every new row gets
				// its posted link type and check box copied; the delay column is not copied in
				// this loop.
				for (int i = oldrows; i < rows; i++)
				{

					if (Request.Form[str1] != null)
					{
						if ("Name" + i.ToString() + "Row0" == str1)
						{
							DTable.Rows[i]["工序号"] = Request.Form[str1];
							DTable.Rows[i]["工序名称"] = str;
						}
					}
					if (Request.Form[str1] != null)
					{
						if ("Name" + i.ToString() + "Row2" == str1)
						{
							// Compares the row's posted 工序号 with the typed 前工序号. A duplicate shows
							// an alert and returns before the grid is redrawn.
							if (isIntable(i, DTable, oldrows, Request.Form["Name" + i.ToString() + "Row0"], Request.Form[str1]))
							{
								JSUtil.Alert(this, "资料重复！");
								return;
							}
							else
							{
								DTable.Rows[i]["前工序号"] = Request.Form[str1];
								DTable.Rows[i]["前工序名称"] = str;
							}
						}
					}
					DTable.Rows[i]["工序关联"] = Request.Form["Name" + i.ToString() + "Row4"];
					string strChk;
					if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
					{
						strChk = "Y";
					}
					else
					{
						strChk = "N";
					}
					DTable.Rows[i]["主工序否"] = strChk;

				}
				DataGridShow(DTable);
				if (this.ViewState["Editing"] != null)
				{

					if (this.ViewState["Editing"].ToString() == "add")
					{
						btnAddrow(DTable);

					}

					// Repeats the decoration done by edit_DataGrid, except that the delay input
					// reads 延迟时间 by name and has no onchange handler.
					if (this.ViewState["Editing"].ToString() == "edit")
					{
						string str3 = "";
						int rows1 = DataGridPro1.theDataGrid.Items.Count;
						int cols1 = DataGridPro1.theDataGrid.Columns.Count;
						for (int j = 0; j < rows1; j++)
						{
							for (int j1 = 0; j1 < cols1; j1++)
							{
								str3 = "Name" + j.ToString() + "Row" + j1.ToString() + "";
								DataGridPro1.theDataGrid.Items[j].Cells[j1].Attributes.Add("id", str3);
								DataGridPro1.theDataGrid.Items[j].Cells[j1].Attributes.Add("onkeyup", "MyOnKeyUp()");
								DataGridPro1.theDataGrid.Items[j].Cells[j1].Attributes.Add("onkeydown", "MyOnKeyDown()");
								DataGridPro1.theDataGrid.Items[j].Cells[j1].Style.Add("TEXT-ALIGN", "center");
								if (j1 == 5)
								{

									DataGridPro1.theDataGrid.Items[j].Cells[j1].BackColor = Color.LightBlue;
									DataGridPro1.theDataGrid.Items[j].Cells[j1].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" >", str3, HttpUtility.HtmlEncode(DTable.Rows[j]["延迟时间"].ToString()), str3);
									str3 = "";
								}
								if (j1 == 2)
								{
									DataGridPro1.theDataGrid.Items[j].Cells[j1].BackColor = Color.LightYellow;
									DataGridPro1.theDataGrid.Items[j].Cells[j1].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  ondblclick=\"DBClick('{2}',this)\" IsOnBlur=\"IsOnBlur('{3}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", str3, HttpUtility.HtmlEncode(DTable.Rows[j][j1].ToString()), str3, str3, str3);
								}

								if (j1 == 4)
								{

									DataGridPro1.theDataGrid.Items[j].Cells[j1].BackColor = Color.LightBlue;
									DataGridPro1.theDataGrid.Items[j].Cells[j1].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION selected>FS</OPTION><OPTION>FF</OPTION><OPTION >SF</OPTION><OPTION >SS</OPTION></SELECT>", str3);

								}
								if (j1 == 6 && DTable.Rows[j][j1].ToString() != null)
								{
									if (DTable.Rows[j][j1].ToString() == "Y")
									{
										DataGridPro1.theDataGrid.Items[j].Cells[j1].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked>", str3);
									}
									if (DTable.Rows[j][j1].ToString() == "N")
									{
										DataGridPro1.theDataGrid.Items[j].Cells[j1].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\">", str3);
									}
								}

							}
						}


					}



				}
			}
		}
		//对所做的修改和添加操作进行判断和结果的保存
		private void SaveAll()
		{
			// Writes the pending work for the current mode. Edit mode updates each shown row in
			// place; add mode first validates every row's step numbers and then inserts the new
			// rows. Nothing happens when Editing is unset or Del. Each statement runs on its own,
			// so a failure stops the loop after an alert, and rows before it have already been
			// written.
			if (this.ViewState["Editing"] != null)
			{
				if (this.ViewState["Editing"].ToString() == "edit")
				{
					DTable = (DataTable)this.ViewState["DTables"];
					// The link type, delay and main flag as loaded: a delay change (cg) has already
					// been written into DTables, so the stored row is matched by this copy.
					DataTable oldTable = (DataTable)this.ViewState["DTabel_old"];
					string[,] strArray = (string[,])this.ViewState["array"];
					
					this.ViewState.Remove("array");
					SqlCommand da = new SqlCommand();
					da.Connection = sqlConnection1;
					sqlConnection1.Open();
					for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
					{
						// Row6 counts as checked whenever it was posted, whatever its value.
						string str = Request.Form["Name" + i.ToString() + "Row6"];
						string strChk = "";
						if (str != null)
						{
							
							strChk = "Y";
						}
						else
						{
							strChk = "N";
						}
						string oldPrevNo;
						string oldPrevName;
						// row2 holds the 前工序号 as loaded, until a dialog pick in Page_Load moves
						// the replaced value into it. If both still agree, the stored row is found
						// with the posted Row2 text and column 3. Otherwise row2 and row3 hold the
						// values the stored row still has.
						if (DTable.Rows[i]["前工序号"].ToString() == DTable.Rows[i]["row2"].ToString())
						{
							oldPrevNo = Request.Form["Name" + i.ToString() + "Row2"].Trim();
							oldPrevName = DTable.Rows[i][3].ToString();
						}
						else
						{
							oldPrevNo = DTable.Rows[i]["row2"].ToString();
							oldPrevName = DTable.Rows[i]["row3"].ToString();
						}
						// The WHERE clause names every stored column, so only a row identical to
						// the loaded values changes. If none matches, no row is affected and no
						// alert is shown.
						da.CommandText = " UPDATE 生产控制_任务关系 SET 工序号=@StepNo,工序名称=@StepName, 前工序号=@PrevNo, 前工序名称=@PrevName "
										+ " , 工序关联 = @Relation, 延迟时间 = @Delay"
										+ ", 主工序否 = @Main "
										+ " WHERE 生产订单号 = @OrderNo AND 生产订单行号 = @OrderLine"
										+ " AND 工序号 = @OldStepNo AND "
										+ " 工序名称 = @OldStepName AND 前工序号 = @OldPrevNo AND 前工序名称 = @OldPrevName AND "
										+ " 工序关联 = @OldRelation AND 延迟时间 = @OldDelay AND 主工序否 = @OldMain ";
						// The single command object is reused for every row, so its parameters are
						// cleared on each pass.
						da.Parameters.Clear();
						da.Parameters.AddWithValue("@StepNo", DTable.Rows[i]["工序号"].ToString());
						da.Parameters.AddWithValue("@StepName", DTable.Rows[i]["工序名称"].ToString());
						da.Parameters.AddWithValue("@PrevNo", Request.Form["Name" + i.ToString() + "Row2"]);
						da.Parameters.AddWithValue("@PrevName", DTable.Rows[i][3].ToString());
						da.Parameters.AddWithValue("@Relation", Request.Form["Name" + i.ToString() + "Row4"].Trim());
						da.Parameters.AddWithValue("@Delay", Request.Form["Name" + i.ToString() + "Row5"]);
						da.Parameters.AddWithValue("@Main", strChk);
						da.Parameters.AddWithValue("@OrderNo", ((string[])this.ViewState["StrNum"])[0]);
						da.Parameters.AddWithValue("@OrderLine", ((string[])this.ViewState["StrNum"])[1]);
						da.Parameters.AddWithValue("@OldStepNo", DTable.Rows[i][0].ToString());
						da.Parameters.AddWithValue("@OldStepName", DTable.Rows[i][1].ToString());
						da.Parameters.AddWithValue("@OldPrevNo", oldPrevNo);
						da.Parameters.AddWithValue("@OldPrevName", oldPrevName);
						da.Parameters.AddWithValue("@OldRelation", oldTable.Rows[i][4].ToString().Trim());
						da.Parameters.AddWithValue("@OldDelay", oldTable.Rows[i][5]);
						da.Parameters.AddWithValue("@OldMain", oldTable.Rows[i][6].ToString());
						try
						{
							da.ExecuteNonQuery();
						}
						catch (Exception exp)
						{
							JSUtil.Alert(this, "修改生产控制_任务关系出错，出错原因为：" + exp.Message.ToString());
							sqlConnection1.Close();
							return;
						}
					}
					// Edit mode ends only after every row has been sent; Page_Load then reloads
					// the order.
					this.ViewState.Remove("Editing");
					this.ViewState.Remove("array");
					sqlConnection1.Close();


				}
				else if (this.ViewState["Editing"].ToString() == "add")
				{
					// Every row of DTables is checked first, including rows loaded from the
					// database. Its 工序号 and its 前工序号 must each exist for this order and line in
					// 生产控制_任务工序. The first miss gives an alert and returns before any insert, so
					// an empty 前工序号 also stops the save unless a step with that number exists.
					DTable = (DataTable)this.ViewState["DTables"];
					SqlCommand da = new SqlCommand();
					da.Connection = sqlConnection1;
					sqlConnection1.Open();
					SqlCommand cmd = new SqlCommand();
					cmd.Connection = sqlConnection1;
					for (int i = 0; i < DTable.Rows.Count; i++)
					{
						cmd.CommandText = " select 工序名称 from 生产控制_任务工序 where ( 生产订单号 =@OrderNo"
							+ " and 生产订单行号 =@OrderLine"
							+ " and 工序号 =@StepNo )";
						cmd.Parameters.Clear();
						cmd.Parameters.AddWithValue("@OrderNo", ((string[])this.ViewState["StrNum"])[0]);
						cmd.Parameters.AddWithValue("@OrderLine", ((string[])this.ViewState["StrNum"])[1]);
						cmd.Parameters.AddWithValue("@StepNo", DTable.Rows[i]["工序号"].ToString());
						SqlDataReader dr = cmd.ExecuteReader();
						if (!dr.Read())
						{
							JSUtil.Alert(this, "无效的输入！");
							dr.Close();
							sqlConnection1.Close();
							return;
						}
						dr.Close();
						cmd.CommandText = " select 工序名称 from 生产控制_任务工序 where ( 生产订单号 =@OrderNo"
							+ " and 生产订单行号 =@OrderLine"
							+ " and 工序号 =@StepNo )";
						cmd.Parameters.Clear();
						cmd.Parameters.AddWithValue("@OrderNo", ((string[])this.ViewState["StrNum"])[0]);
						cmd.Parameters.AddWithValue("@OrderLine", ((string[])this.ViewState["StrNum"])[1]);
						cmd.Parameters.AddWithValue("@StepNo", DTable.Rows[i]["前工序号"].ToString());
						dr = cmd.ExecuteReader();
						if (!dr.Read())
						{
							JSUtil.Alert(this, "无效的输入！");
							dr.Close();
							sqlConnection1.Close();
							return;
						}
						dr.Close();
					}

					// Only grid items from OldTableRowNum on are inserted. The loop is bounded by
					// the grid's item count, so the grid is expected to show the same rows as
					// DTables. Step numbers and names come from the table; the link type and delay
					// come straight from the posted inputs.
					int rows = DataGridPro1.theDataGrid.Items.Count;
					int oldrows = (int)this.ViewState["OldTableRowNum"];
					for (int i = oldrows; i < rows; i++)
					{
						string str = "";
						if (Request.Form["Name" + i.ToString() + "Row6"] == "on")
						{
							str = "Y";
						}
						else
						{
							str = "N";
						}
						da.CommandText = "INSERT INTO 生产控制_任务关系 ( 生产订单号, 生产订单行号, 工序号, 工序名称, 前工序号, 前工序名称, 工序关联, 延迟时间, 主工序否 ) VALUES ( "
							+ "@OrderNo, @OrderLine, "
							+ "@StepNo, @StepName, "
							+ "@PrevNo, @PrevName, "
							+ "@Relation, @Delay, @Main ) ";
						da.Parameters.Clear();
						da.Parameters.AddWithValue("@OrderNo", ((string[])this.ViewState["StrNum"])[0]);
						da.Parameters.AddWithValue("@OrderLine", ((string[])this.ViewState["StrNum"])[1]);
						da.Parameters.AddWithValue("@StepNo", DTable.Rows[i]["工序号"].ToString());
						da.Parameters.AddWithValue("@StepName", DTable.Rows[i]["工序名称"].ToString());
						da.Parameters.AddWithValue("@PrevNo", DTable.Rows[i]["前工序号"].ToString());
						da.Parameters.AddWithValue("@PrevName", DTable.Rows[i]["前工序名称"].ToString());
						da.Parameters.AddWithValue("@Relation", Request.Form["Name" + i.ToString() + "Row4"]);
						da.Parameters.AddWithValue("@Delay", Request.Form["Name" + i.ToString() + "Row5"]);
						da.Parameters.AddWithValue("@Main", str);
						try
						{
							da.ExecuteNonQuery();
						}
						catch (Exception exp)
						{
							JSUtil.Alert(this, "修改生产控制_任务关系出错，出错原因为：" + exp.Message.ToString());
							sqlConnection1.Close();
							return;
						}
					}
					sqlConnection1.Close();
					// Moving OldTableRowNum past the inserted rows means a later save in this page
					// state will not insert them again. Editing stays add, and DataGridShow
					// rebinds without the add-mode inputs.
					this.ViewState["OldTableRowNum"] = DataGridPro1.theDataGrid.Items.Count;
					DataGridShow(DTable);
				}

			}
		}
		//添加状态下对前期的操作进行判断保证信息的准确性，若无误则加载一行
		private void btnAddrow(DataTable DT)
		{
			// Rebinds the grid, turns the cells of rows from OldTableRowNum on into inputs
			// carrying the rows' current values, and stores the table as DTables; loaded rows stay
			// read-only. A null table only produces an alert.
			DTable = DT;
			if (DTable == null)
			{
				JSUtil.Alert(this, "请输入必要的信息！");
			}
			else
			{
				DataGridShow(DTable);
				
				int oldrows = (int)this.ViewState["OldTableRowNum"];
				int rows = DTable.Rows.Count;
				// Columns.Count - 2 leaves out row2 and row3. The nine-column table from
				// DataGridPro_Init gives j = 0 to 6, matching the grid's seven columns.
				int cols = DTable.Columns.Count - 2;
				string str = "";
				for (int i = oldrows; i < rows; i++)
				{
					for (int j = 0; j < cols; j++)
					{
						str = "Name" + i.ToString() + "Row" + j.ToString() + "";
						DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("id", str);
						DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeyup", "MyOnKeyUp()");
						DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeydown", "MyOnKeyDown()");
						DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");


						if (j == 5)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							// An empty delay is shown as 0. The table keeps the empty value until
							// the posted input is copied back into it.
							if (DTable.Rows[i][j].ToString() == "")
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: BACKGROUND-COLOR:lightblue\" 15px; value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  onblur=\"IsOnBlur('{2}',this)\" ondblclick=\"DBClick('{3}',this)\" onchange=\"Chang('{4}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{5}')\">", str, 0, str, str, str, str);
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: BACKGROUND-COLOR:lightblue\" 15px; value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  onblur=\"IsOnBlur('{2}',this)\" ondblclick=\"DBClick('{3}',this)\" onchange=\"Chang('{4}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{5}')\">", str, HttpUtility.HtmlEncode(DTable.Rows[i]["延迟时间"].ToString()), str, str, str, str);

							}
							str = "";
						}
						if (j == 0 || j == 2)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightYellow;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  onblur=\"IsOnBlur('{2}',this)\" ondblclick=\"DBClick('{3}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", str, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), str, str, str);
						}

						if (j == 4)
						{
							string str1 = DTable.Rows[i][j].ToString();
							// A recognised code of the four is shown selected. Any other value
							// selects FS, the first option, and colours the cell light blue.
							if (str1 == "FS" || str1 == "FF" || str1 == "SF" || str1 == "SS")
							{
								if (str1 == "FS")
								{
									DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION selected>FS</OPTION><OPTION>FF</OPTION><OPTION >SF</OPTION><OPTION >SS</OPTION></SELECT>", str);
								}
								if (str1 == "FF")
								{
									DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION>FS</OPTION><OPTION selected>FF</OPTION><OPTION >SF</OPTION><OPTION >SS</OPTION></SELECT>", str);
								}
								if (str1 == "SF")
								{
									DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION>FS</OPTION><OPTION >FF</OPTION><OPTION selected>SF</OPTION><OPTION >SS</OPTION></SELECT>", str);
								}
								if (str1 == "SS")
								{
									DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION>FS</OPTION><OPTION >FF</OPTION><OPTION >SF</OPTION><OPTION selected>SS</OPTION></SELECT>", str);
								}

							}
							else
							{

								DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION selected>FS</OPTION><OPTION >SS</OPTION><OPTION >FF</OPTION><OPTION >SF</OPTION></SELECT>", str);
							}
						}
						if (j == 6)
						{
							// An empty 主工序否 is set to Y and drawn checked, so new rows default to
							// Y. Values other than Y, N or empty keep the disabled box drawn by
							// DataGridShow.
							if (DTable.Rows[i][j].ToString() != "")
							{
								if (DTable.Rows[i][j].ToString() == "Y")
								{
									DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked>", str);
								}
								if (DTable.Rows[i][j].ToString() == "N")
								{
									DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\">", str);
								}
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 216px; \" type=\"checkbox\" CHECKED>", str);
								DTable.Rows[i][j] = "Y";

							}
						}
					}
				}
				// Storing the table keeps the Y defaults set above for the next request.
				this.ViewState["DTables"] = DTable;

			}

		}
		//对修改状态下初始化对拟修改的数据进行加载
		private void edit_DataGrid(DataTable DT)
		{
			// Decorates every grid item without rebinding. The 前工序号, link type and delay cells
			// become inputs, and 主工序否 becomes an enabled check box, while 工序号 and 工序名称 stay as
			// text. It loops over the grid's seven columns, so row2 and row3 never appear. The
			// grid must already be bound to DT, because item index is matched to row index.
			DTable = DT;
			string str = "";
			int rows = DataGridPro1.theDataGrid.Items.Count;
			int cols = DataGridPro1.theDataGrid.Columns.Count;
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					str = "Name" + i.ToString() + "Row" + j.ToString() + "";
					DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("id", str);
					DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeyup", "MyOnKeyUp()");
					DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("onkeydown", "MyOnKeyDown()");
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");


					if (j == 5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; \" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" onchange=\"Chang('{2}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", str, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), str, str);
						str = "";

					}
					if (j == 2)
					{

						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightYellow;
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\"  ondblclick=\"DBClick('{2}',this)\" IsOnBlur=\"IsOnBlur('{3}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", str, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), str, str, str);

					}
					if (j == 4)
					{
						string str1;
						str1 = DTable.Rows[i][j].ToString();
						// A value other than the four codes keeps its bound text but is still
						// coloured light blue.
						if (str1 == "FS")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION selected>FS</OPTION><OPTION>FF</OPTION><OPTION >SF</OPTION><OPTION >SS</OPTION></SELECT>", str);
						}
						if (str1 == "FF")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION>FS</OPTION><OPTION selected>FF</OPTION><OPTION >SF</OPTION><OPTION >SS</OPTION></SELECT>", str);
						}
						if (str1 == "SF")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION>FS</OPTION><OPTION >FF</OPTION><OPTION selected>SF</OPTION><OPTION >SS</OPTION></SELECT>", str);
						}
						if (str1 == "SS")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \"><OPTION>FS</OPTION><OPTION >FF</OPTION><OPTION >SF</OPTION><OPTION selected>SS</OPTION></SELECT>", str);
						}
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
					}
					if (j == 6 && DTable.Rows[i][j].ToString() != null)
					{
						if (DTable.Rows[i][j].ToString() == "Y")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked>", str);
						}
						if (DTable.Rows[i][j].ToString() == "N")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\">", str);
						}
					}
				}
			}

		}
		//在修改状态下数据库打开datagrid后进行加载
		private void DataGridShow(DataTable DT)
		{
			// Binds DT and draws each 主工序否 as a disabled check box. The Y/N test reads the DTable
			// field, so callers set that field to the same table first. A DBNull value passes the
			// null test but is neither Y nor N, so that cell keeps its bound text. Browsers do not
			// submit disabled controls, so a Row6 box drawn only here posts nothing.
			DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
			string str = "";
			int rows = DataGridPro1.theDataGrid.Items.Count;
			int cols = DataGridPro1.theDataGrid.Columns.Count;
			for (int i = 0; i < rows; i++)
			{
				str = "Name" + i.ToString() + "Row6";
				if (DTable.Rows[i]["主工序否"] != null)
				{
					if (DTable.Rows[i]["主工序否"].ToString() == "Y")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[6].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked disabled>", str);
					}
					if (DTable.Rows[i]["主工序否"].ToString() == "N")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[6].Text = string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" disabled>", str);
					}
				}

			}

		}
		//datatable中datagrid初始化设置
		private void Table_Init()
		{
			// WHERE 1=2 returns no rows but the seven-column schema, which gives an empty grid
			// with headers. The table is not stored in ViewState["DTables"] here, so bg_edit and
			// bg_Add do nothing until an order is loaded.
			string str = " SELECT  生产控制_任务关系.工序号 ,";
			str += " 生产控制_任务关系.工序名称 ,         生产控制_任务关系.前工序号 ,      生产控制_任务关系.前工序名称 , ";
			str += " 生产控制_任务关系.工序关联 ,        生产控制_任务关系.延迟时间 ,      生产控制_任务关系.主工序否    ";
			str = str + " FROM 生产控制_任务关系     WHERE 1=2   ";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(str, "生产控制_任务关系");
			if (DTable != null)
			{
				DTable.Clear();
			}
			DTable = db.theDataSet.Tables["生产控制_任务关系"];
			DataGridShow(DTable);

		}
		//datagrid初始化设置
		private void DataGridPro_Init(string str1, string str2)
		{
			// The order number is put into the SQL as a quoted literal, so each single quote is
			// doubled; null becomes an empty string.
			str1 = (str1 == null ? "" : str1).Replace("'", "''");
			decimal lineNo;
			// The line number goes into the SQL unquoted. It is parsed with the invariant culture
			// and written back in invariant form. Text that is not a number becomes NULL, and =
			// NULL matches no row under standard SQL null comparison, giving an empty grid.
			// Example: "2" stays 2, while "x" gives NULL.
			if (decimal.TryParse(str2, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out lineNo))
			{
				str2 = lineNo.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				str2 = "NULL";
			}
			string str = " SELECT  生产控制_任务关系.工序号 ,";
			str += " 生产控制_任务关系.工序名称 ,         生产控制_任务关系.前工序号 ,      生产控制_任务关系.前工序名称 , ";
			// row2 and row3 repeat 前工序号 and 前工序名称. Page_Load moves the replaced pair into them
			// when a dialog pick overwrites those cells, and SaveAll uses them to find the stored
			// row.
			str += " 生产控制_任务关系.工序关联 ,        生产控制_任务关系.延迟时间 ,      生产控制_任务关系.主工序否  ,生产控制_任务关系.前工序号 as row2, 生产控制_任务关系.前工序名称 as row3 ";
			str = str + " FROM 生产控制_任务关系     WHERE (   生产控制_任务关系.生产订单号 = '" + str1 + "' ) and     ";
			str = str + "   ( 生产控制_任务关系.生产订单行号 = " + str2 + ")ORDER BY  生产控制_任务关系.生产订单号          ASC,      ";
			str += " 生产控制_任务关系.生产订单行号    ASC,   生产控制_任务关系.工序号          ASC,  ";
			str += " 生产控制_任务关系.工序名称        ASC,   生产控制_任务关系.前工序号          ASC,";
			str += " 生产控制_任务关系.前工序名称       ASC ";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(str, "生产控制_任务关系");
			DTable = db.theDataSet.Tables["生产控制_任务关系"];
			DataGridShow(DTable);
			// DTables and DTabel_old start as the same table. OldTableRowNum records how many rows
			// are stored, so rows added later begin at that index.
			this.ViewState["DTables"] = DTable;
			this.ViewState["DTabel_old"] = DTable;

			this.ViewState["OldTableRowNum"] = DTable.Rows.Count;
		}
		//获得datagrid选中行里的数据
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Stores the trimmed text of every cell of the first selected item under
			// DataGridSelection for deleteRow. When nothing is selected (index below 0), any
			// earlier selection stays as it was.
			string[] temp = new string[DataGridPro1.theDataGrid.Columns.Count];
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			if (index >= 0)
			{
				for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
				{
					temp[i] = DataGridPro1.theDataGrid.Items[index].Cells[i].Text.Trim();
				}
				this.ViewState.Add("DataGridSelection", temp);
				JSUtil.ExecuteBlock(this, "parent.frames['editworking'].action='editworking_b.aspx'");
			}
		}


		private void editworking_b_Init(object sender, System.EventArgs e)
		{
			// 数据栏绑定 
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// This order fixes the cell indexes used throughout the page: 0 工序号, 1 工序名称, 2 前工序号, 3
			// 前工序名称, 4 工序关联, 5 延迟时间, 6 主工序否. The columns are added again on every request during
			// Init, before view state is restored.
			string[] strs = { "工序号", "工序名称", "前工序号", "前工序名称", "工序关联", "延迟时间", "主工序否" };
			for (int i = 0; i < strs.Length; i++)
			{
				BoundColumn bcl_tempColumn = new BoundColumn();
				bcl_tempColumn.HeaderText = strs[i];
				bcl_tempColumn.DataField = strs[i];
				if (i == 0 || i == 1)
					bcl_tempColumn.HeaderStyle.CssClass = "MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(bcl_tempColumn);

			}
		}

		private void Hidden1_ServerChange(object sender, System.EventArgs e)
		{

		}


	}
}
