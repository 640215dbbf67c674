/*
 * Edits the rows of one time-grid code in a grid with four columns: row number, a type dropdown, a
 * days textbox and a start-location dropdown. date03_Init builds those columns before Load runs.
 * Page_Load takes one of three paths. A request carrying drpITemplateRowIndex only re-toggles the
 * inputs of that row. A first load binds an empty table. A one-shot command that another page
 * leaves in Session["EventArgs_date01"] either starts a new record or appends a blank row to rows
 * read back from 计划管理_时格子表. FormatDataGridPro depends on the column order fixed in date03_Init.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.PlanManage.MpsParameter
{
	//主机: 时格库(mps10101)
	//子件: 时格子表(mps10102)
	public class date03 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// When a row's type dropdown changes, that row's index arrives here and only that
			// row's inputs are shown or hidden. The early return skips both the empty bind and the
			// session command. A non-numeric value makes int.Parse throw.
			if(Request["drpITemplateRowIndex"] != null && Request["drpITemplateRowIndex"].ToString() != "")
			{
				FormatDataGridPro(int.Parse(Request["drpITemplateRowIndex"]));
				return;
			}
			if(!IsPostBack)
			{
				VirtualBind();
			}

			// The command is cleared before it is acted on, so a later postback does not repeat
			// it. Values other than Add and AddRow are left in the session untouched.
			if(Session["EventArgs_date01"] != null)
			{
				switch(Session["EventArgs_date01"].ToString()) 
				{
					case "Add":
						// Records the add mode in a hidden field that travels with the form on
						// postback.
						Hidden1.Value = "Add";
						Session["EventArgs_date01"] = null;
						AddNew();
						// AddNew seeds exactly one row, so index 0 is that row.
						FormatDataGridPro(0);
						return;
					case "AddRow":
						Session["EventArgs_date01"] = null;
						AddOneRow();
						return;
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
			// base.OnInit raises Init, so InitializeComponent must run first to attach
			// date03_Init. Otherwise the grid would have no template columns for the binds and
			// cell lookups below.
			base.OnInit(e);
		}
		#endregion

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.date03_Init);
		}

		//virtual bind
		private void VirtualBind()
		{
			// Column names here match the grid's DataField and template names, so the grid renders
			// its headers even with no rows.
			DataTable theDataSet = new DataTable();

			theDataSet.Columns.Add("行号",typeof(int));
			theDataSet.Columns.Add("类型",typeof(int));
			theDataSet.Columns.Add("日数",typeof(string));
			theDataSet.Columns.Add("起始位置",typeof(string));

			DataGridPro1.DataSource = theDataSet;
			DataGridPro1.DataBind();
		}

		//根据类型的下拉值相应改变TextBox.Visible
		private void FormatDataGridPro(int i)
		{
			// Cells 1 to 3 hold the type dropdown, the days textbox and the start-location
			// dropdown, in the order date03_Init adds them, and the first control of each cell is
			// the input. Choosing 周 shows only the start-location list and 日数 shows only the days
			// box. Any other type, such as 月, hides both.
			DropDownList drpType = (DropDownList)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Controls[0];
			switch(drpType.SelectedItem.Text) 
			{
				case "周": 
					((TextBox)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Controls[0]).Visible = false;
					((DropDownList)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Controls[0]).Visible = true;
					break;
				case "日数": 
					((TextBox)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Controls[0]).Visible = true;
					((DropDownList)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Controls[0]).Visible = false;
					break;
				default: 
					((TextBox)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Controls[0]).Visible = false;
					((DropDownList)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Controls[0]).Visible = false;
					break;
			}
		}
		
		//add new row from add
		private void SaveAddRow(int row)
		{
			if(row <= 0)
				return;
			else
			{
				string Code = txtCode.Text.Trim();
				string sqlyard =((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[row-1]).Cells[0].Text;
				string Type = ((DropDownList)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[1].Controls[0]).SelectedItem.Value;
				string Days = ((TextBox)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[2].Controls[0]).Text.Trim() == "" ? "NULL" : ((TextBox)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[2].Controls[0]).Text;
				string StartLoc = ((DropDownList)((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[3].Controls[0]).SelectedItem.Value;

				SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				SqlCommand cmIns = new SqlCommand();
				myConnection.Open();
				cmIns.Connection = myConnection;
				cmIns.CommandText = "INSERT INTO mps10102 ( tbcode, seq, tbtype, days, startloc ) " + 
					"VALUES ( 'ty', 1, '1', 0, '1' )";
			}
		}

		//virtual Add OneRow
		private void AddOneRow()
		{
			SqlDataAdapter myAdapter = new SqlDataAdapter();
			DataTable theDataTable = new DataTable();

			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand cmSel = new SqlCommand(null, myConnection);
			myConnection.Open();
			// Days stored as 0 come back as NULL, so the grid shows an empty days box rather than
			// 0.
			cmSel.CommandText = "SELECT 时格编号,行号, 类型,CASE 日数 WHEN 0 THEN NULL ELSE 日数 END AS 日数,起始位置 " + 
				"FROM 计划管理_时格子表  WHERE ( 时格编号 = @Code ) ORDER BY 时格编号 ASC, 行号 ASC ";
			cmSel.Parameters.Add(new SqlParameter("@Code", txtCode.Text.Trim()));
			myAdapter.SelectCommand = cmSel;

			// If the read fails, the alert is shown and the grid keeps what it already had.
			try
			{
				myAdapter.Fill(theDataTable);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "取数据不成功!\n" + ex.ToString());
				return;
			}

			// The new row number follows the saved rows: three stored rows for the code give row
			// 4. The grid is rebuilt from the database alone, so it shows only saved rows plus
			// this blank one.
			int RowNo = theDataTable.Rows.Count + 1;
			theDataTable.Rows.Add(new object[5] {txtCode.Text.Trim(), RowNo, null, null, null});

			DataGridPro1.DataSource = theDataTable;
			DataGridPro1.DataBind();
		}

		//when click Add, 
		private void AddNew()
		{
			txtCode.ReadOnly = false;
			txtDescription.ReadOnly = false;
			txtCode.BackColor = txtDescription.BackColor = Color.White;

			DataTable theDataSetdbg = new DataTable();

			theDataSetdbg.Columns.Add("行号",typeof(int));
			theDataSetdbg.Columns.Add("类型",typeof(int));
			theDataSetdbg.Columns.Add("日数",typeof(string));
			theDataSetdbg.Columns.Add("起始位置",typeof(string));
			// One blank row numbered 1 gives the user a first line to fill in.
			theDataSetdbg.Rows.Add(new object[4] {1, null, null, null});

			DataGridPro1.DataSource = theDataSetdbg;
			DataGridPro1.DataBind();
		}

		private void date03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Top = 80;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;

			BoundColumn columnField;
			string[,] arr_strDropDownItems, arrType;

			// Column indexes matter: 行号 is at 0, type at 1, days at 2 and start location at 3,
			// matching the Cells indexes read in FormatDataGridPro.
			columnField = new BoundColumn();
			columnField.HeaderText = "行号";
			columnField.DataField = "行号";
			columnField.HeaderStyle.CssClass = "MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(columnField);

			// FormatDataGridPro switches on the display text of these items, such as 周 and 日数. The
			// values 1 to 6 are what the dropdown returns as SelectedItem.Value.
			arr_strDropDownItems = new string[6,2] {{"周", "1"},{"旬", "2"}, {"月", "3"},{"季", "4"}, {"年", "5"},
													   {"日数", "6"}};
			TemplateColumn columnDropDown = new TemplateColumn();
			columnDropDown.HeaderText = "类型  ";
			columnDropDown.HeaderStyle.CssClass = "MustFillItem";
			columnDropDown.ItemTemplate = new brametra.CommonUtility.BelvodexClass.CTemplateDataListColumn("类型", arr_strDropDownItems, true);
			DataGridPro1.theDataGrid.Columns.AddAt(1, columnDropDown);

			TemplateColumn columnTextBox = new TemplateColumn();
			columnTextBox.HeaderText = "日数";
			columnTextBox.ItemTemplate = new brametra.CommonUtility.BelvodexClass.CTemplateTextboxColumn("日数");
			DataGridPro1.theDataGrid.Columns.AddAt(2, columnTextBox);

			arrType = new string[6,2] {{"周日", "1"},{"周一", "2"}, {"周二", "3"},{"周四", "4"}, {"周五", "5"},
											 {"周六", "6"}};
			TemplateColumn columnStartloc = new TemplateColumn();
			columnStartloc.HeaderText = "起始位置";
			columnStartloc.ItemTemplate = new brametra.CommonUtility.BelvodexClass.CTemplateDataListColumn("起始位置", arrType);
			DataGridPro1.theDataGrid.Columns.AddAt(3, columnStartloc);
		}
	}
}
