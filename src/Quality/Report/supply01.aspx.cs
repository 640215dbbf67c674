/*
 * Shows the supplier list in a DataGridPro dialog and passes the chosen supplier number back
 * through Session["sljQualitySupply"], the key printwaster01 reads. The Init handler wires the
 * grid events and adds three bound columns; Page_Load binds data only on the first request.
 * Selecting a row stores its first cell. Double-clicking stores it, sets window.returnValue to
 * SubmitForm and closes. Confirm does the same without storing, so it depends on an earlier
 * selection.
 */
namespace brametra.Quality.Report
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Configuration;
	using brametra;

	public class supply01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				BindData("SELECT 供应商编号, 供应商名称, 状态 FROM 基础信息_供应商档案");
			}

		}

		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
        /// <param name="e">包含事件数据的 System.EventArgs。</param>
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.supply01_Init);

		}
		#endregion

		//Event DblClick
		private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Nothing happens without a selected row; cell 0 holds the supplier number because
			// that is the first column added in supply01_Init.
			if (DataGridPro1.SelectedItemCount==0) return;

			int nRow=DataGridPro1.GetFirstSelectedItemIndex();
			if (nRow==-1) return;
			string ssl;
			ssl=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[nRow].Cells[0]);

			Session.Add("sljQualitySupply",ssl);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
			
		}

		//Select DataRow
		private void DataGridPro1_OnSelectionChanged( ref DataGrid theDataGrid, bool [] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount==0) return;

			int nRow=DataGridPro1.GetFirstSelectedItemIndex();
			if (nRow==-1) return;
			string ssl;
			ssl=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[nRow].Cells[0]);
			// Storing on every selection change is what lets Confirm close the dialog without
			// reading the grid itself.
			Session.Add("sljQualitySupply",ssl);
		}

		private void BindData(string SqlText)
		{
			// The connection string comes from the brametraSqlConnectionString app setting.
			System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(null, myConnection);
			myConnection.Open();
			myCommand.CommandText=SqlText;
			try
			{
				// CommandBehavior.CloseConnection closes the connection when the reader closes. An
				// error while reading or binding is alerted with the full exception text, and the
				// connection is closed afterward either way.
				DataGridPro1.DataSource=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch (Exception ee)
			{
				JSUtil.Alert(this,ee.ToString());
			}
			myConnection.Close();
		}


		private void supply01_Init(object sender, System.EventArgs e)
		{
			// Set DataGridPro's event handlers
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);



			DataGridPro1.Top =50; // top changable ,set here again
			DataGridPro1.Height=0; // Height changable ,set here again
			DataGridPro1.Align = DataGridPro.GridAlign.Full;

			// Each name serves as both header text and DataField, so it must match a column
			// selected by the query in Page_Load.
			string[] ch={"供应商编号","供应商名称","状态"};

			for(int i=0;i<ch.Length;i++)
			{
				BoundColumn bdt = new BoundColumn();
				bdt.HeaderText=ch[i];
				bdt.DataField=ch[i];
				DataGridPro1.theDataGrid.Columns.Add(bdt);
			}
		}

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Process the selected Button and perform an appropriate action.
			switch (sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
					break;

				// Cancel closes without touching sljQualitySupply, so a value stored by an earlier
				// selection stays in session.
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
