/*
 * Fills the left frame of a period screen with the distinct system code and year pairs from the
 * period table, in year order. The grid gets its two bound columns and its selection handler in
 * Init, before Page_Load binds data. A row selection is saved in session as "code,year" and pushed
 * to the main and top frames by submitting them. A "renew" session flag set elsewhere forces a
 * reload on a postback.
 */
using System; 
using System.Web; 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.BaseInfo.SoftwareInfo
{
	public class period_left : System.Web.UI.Page
	{
		/// <summary>
		/// Opened and closed within ShowAll on each load of the list.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 控件
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion ;

		#region 过程

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// The reader is bound while the connection is open and closed only after DataBind, since
		/// the grid reads rows during binding.
		/// </summary>
		private void ShowAll()
		{
			SqlDataReader dreader;
			SqlCommand cmd = new SqlCommand();
			cmd.CommandText= "SELECT DISTINCT 系统编号,年度";
			cmd.CommandText+= " FROM 系统数据_系统期间 ORDER BY 年度 ASC " ;
			
			sqlConnection1.Open();
			cmd.Connection=sqlConnection1;
			dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// Only the first cell, the system code, is replaced by a display name. Codes outside the
		/// five listed stay as they are.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			int nCells = 0;
			foreach (TableCell oTableCell in e.Item.Cells)
			{
				if (nCells == 0)
				{
					if (oTableCell.Text.Trim() == "SAS") oTableCell.Text = "销售订单系统";

					if (oTableCell.Text.Trim() == "INV") oTableCell.Text = "仓储库存系统";

					if (oTableCell.Text.Trim() == "ACR") oTableCell.Text = "应收帐款系统";

					if (oTableCell.Text.Trim() == "ACP") oTableCell.Text = "应付帐款系统";

					if (oTableCell.Text.Trim() == "NMS") oTableCell.Text = "票据现金系统";
				}
				nCells += 1;
			}
		}

		/// <summary>
		/// Multi-select is off, so only the first selected row counts. Clearing the selection
		/// removes both session keys but still refreshes the frames.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection_period_top");
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].period_main");

				// "left_not_submit_top" suppresses the top-frame refresh once and is removed when
				// used, so the next selection refreshes the top frame again.
				if (Session["left_not_submit_top"] == null)
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].period_top");
				else
					Session.Remove("left_not_submit_top");

				return;
			}

			string sDataGridSelection;
			int iSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// Builds "code,year" from the first two cells of the selected row. Both session keys
			// receive the same value.
			sDataGridSelection = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[0]) 
								 + "," + DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[1].Text;

			Session.Add("DataGridSelection", sDataGridSelection);

			Session.Add("DataGridSelection_period_top", sDataGridSelection);
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].period_main");

			if (Session["left_not_submit_top"] == null)
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].period_top");
			else
				Session.Remove("left_not_submit_top");
		}

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Attached on every request before any binding, so both ShowAll calls below get the
			// code-to-name replacement.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			DataGridPro1.bAllowMultiSelection = false;

			if (!IsPostBack)
			{
				ShowAll();
				return;
			}
			
			// On a postback the list reloads only when "renew" is set, and the flag is removed so
			// the reload happens once.
			if (Session["renew"] != null && Session["renew"].ToString() == "renew")
			{
				Session.Remove("renew");
				ShowAll();
			}
		}

		#region Web 窗体设计器生成的代码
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.period_left_Init);
		}
		#endregion

		private void period_left_Init(object sender, System.EventArgs e)
		{    
			
			// Wires the grid's selection callback to DataGridPro1_OnSelectionChanged.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			
			string[] arr_Head = new string[2];
			
			arr_Head[0] = "系统编号";
			arr_Head[1] = "年度";
			
			// Only a first load clears the selection and field settings that the session keeps
			// from an earlier screen.
			if (!IsPostBack)
			{
				Session.Remove("DataGridSelection");	
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				DataGridPro1.bAllowMultiSelection = false;
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			// Adds the two columns on every request, postbacks included. Header and data field
			// share each name, so the query's column names must match them.
			for (int i=0; i< 2; i++)
			{
				BoundColumn theColumn = new BoundColumn();

				theColumn.HeaderText = arr_Head[i];
				theColumn.DataField  = arr_Head[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}

		} 
	}
}
