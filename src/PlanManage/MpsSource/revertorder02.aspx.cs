/*
 * Lists distinct material number and forecast version pairs. The grid starts empty and, on a
 * postback that finds a [start, end] array in session, is bound to that material range. Clicking a
 * row stores [material, version] in session under "content_revertorder02" and submits frame03.
 * There, revertorder03 loads the lines for that pair.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Web.UI.WebControls;

namespace brametra.PlanManage.MpsSource
{
	public class revertorder02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Event delegates do not survive between requests, so the handler is attached again on
			// every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			if ( !IsPostBack )
			{
				VirtualBind();
				return;
			}

			// key[0] is the start material and key[1] the end. The key is cleared so later
			// postbacks do not bind again.
			if ( Session["idarray_revertorder0401"]!=null )
			{
				string[] key = (string[])Session["idarray_revertorder0401"];
				Session["idarray_revertorder0401"] = null;
				BindData(key[0],key[1]);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.revertorder02_Init);
		}

		/// <summary>
		/// Binds an empty table with the grid's field names, so the grid shows headers and no rows
		/// before a search.
		/// </summary>
		private void VirtualBind()
		{
			DataTable mydt = new DataTable();
			mydt.Columns.Add(new DataColumn("物料编号",typeof(string)));
			mydt.Columns.Add(new DataColumn("预测版本",typeof(string)));	
			DataGridPro1.DataSource = mydt;
			DataGridPro1.DataBind();
		}
		
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{               
            string[] info = new string[2];
            // With no selection the click is ignored and nothing is sent to frame03.
            if (DataGridPro1.SelectedItemCount==0) return; 

			// The clicked index counts across pages, so modulo PageSize gives the row on the
			// current page; with PageSize 10, index 23 gives Items[3]. Cells 0 and 1 follow the
			// column order set in revertorder02_Init.
			info[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.theDataGrid.PageSize].Cells[0]);
			info[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.theDataGrid.PageSize].Cells[1]);

			Session.Add("content_revertorder02",info);

			JSUtil.SubmitForm(this,"parent.frames['frame03'].revertorder03");
		}

		private void BindData(string start,string end)
		{
			SqlConnection cn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,cn);
			cn.Open();

			myCommand.Parameters.Add("@start",SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@end",SqlDbType.NVarChar,20);

			myCommand.Parameters["@start"].Value = start;
			myCommand.Parameters["@end"].Value = end;

			// BETWEEN is inclusive at both ends. Only rows with status 'CL' whose version also
			// appears in the plan parameters are listed, and DISTINCT leaves one row per pair.
			myCommand.CommandText = "SELECT DISTINCT 计划管理_产品预测.物料编号, 计划管理_产品预测.预测版本 FROM 计划管理_产品预测 INNER JOIN 计划管理_计划参数 ON 计划管理_产品预测.预测版本 = 计划管理_计划参数.预测版本 WHERE 计划管理_产品预测.状态='CL'  AND 计划管理_产品预测.物料编号 BETWEEN @start AND @end";

			DataGridPro1.DataSource = myCommand.ExecuteReader();
			DataGridPro1.DataBind();
			cn.Close();
		}

		/// <summary>
		/// Columns are built in code during Init on every request, so they exist before Page_Load
		/// binds the grid or reads its cells.
		/// </summary>
		private void revertorder02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;

			BoundColumn dgColumn1 = new BoundColumn();
			dgColumn1.HeaderText = "物料编号";
			dgColumn1.DataField = "物料编号";
			dgColumn1.HeaderStyle.CssClass = "MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(dgColumn1);

			BoundColumn dgColumn2 = new BoundColumn();
			dgColumn2.HeaderText = "预测版本";
			dgColumn2.DataField = "预测版本";
			DataGridPro1.theDataGrid.Columns.Add(dgColumn2);
		}
	}
}
