/*
 * Lists production orders in a DataGridPro pick list and stores the picked order number and line
 * under the "momno_MpsPrint" session key as a two-string array. Init adds the bound columns and
 * attaches the click and double-click handlers, and Load rebinds the data on every request. Both
 * handlers read the first selected row rather than the clicked indices. Double click and Confirm
 * close the window with returnValue set to SubmitForm, while Cancel closes it without that value.
 */
namespace brametra.PlanManage.MpsPrint
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class momno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.BindData();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.momno01_Init);
		}

		/// <summary>
		/// The row and column indices passed in are ignored; the row comes from the grid's own
		/// selection state.
		/// </summary>
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string[] mref=new string[2];
			// Returns without storing when nothing is selected or when GetFirstSelectedItemIndex
			// gives -1; the session then keeps its previous value.
			if (DataGridPro1.SelectedItemCount == 0) return;
			int sel=DataGridPro1.GetFirstSelectedItemIndex();
			if (sel==-1) return;
			// sel indexes Items directly, and Cells[0] and Cells[1] hold the order number and
			// line, in the order of the column array.
			mref[0]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[sel]).Cells[0]);
			mref[1]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[sel]).Cells[1]);
			
			// The array is stored under the key as a whole, replacing any earlier array.
			Session.Add("momno_MpsPrint",mref);
			

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//添加窗口接受回传信息的代码2004-01-30	
			JSUtil.CloseWindow(this);									
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] mref=new string[2];
			if (DataGridPro1.SelectedItemCount == 0) return;
			int sel=DataGridPro1.GetFirstSelectedItemIndex();
			if (sel==-1) return;
			mref[0]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[sel]).Cells[0]);
			mref[1]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[sel]).Cells[1]);
			Session.Add("momno_MpsPrint",mref);
			
		}

		private void BindData()
		{
			SqlConnection newsqlcon = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand newsqlcom = new SqlCommand(null,newsqlcon); 												  
			newsqlcon.Open();
			
			// The second SELECT adds unaudited orders only when no audited row has the same order
			// number and line, so an audited copy takes precedence. UNION takes column names from
			// the first SELECT, so the second query's completion-date column binds under the first
			// query's date field, and exact duplicate rows are merged.
			newsqlcom.CommandText = "SELECT 生产订单号, 行号, 物料编号, 库存单位, 生产数量, 预完工日, 生产部门 FROM 生产控制_已审订单 WHERE (类型 IN ('0', '2')) AND (状态 NOT IN ('0', '9')) "+
				"UNION "+
				"SELECT 生产订单号, 行号, 物料编号, 库存单位, 生产数量, 完工日期, 生产部门 FROM 生产控制_未审订单 WHERE (类型 IN ('0', '2')) AND (状态 NOT IN ('0', '9')) AND "+
				"(NOT EXISTS (SELECT * FROM 生产控制_已审订单 a WHERE a.生产订单号 = 生产控制_未审订单.生产订单号 AND   a.行号 = 生产控制_未审订单.行号)) "+
				"ORDER BY 生产订单号, 行号 ";
			try
			{
				
				// CloseConnection closes the connection when the reader is closed; the Close call
				// after the try runs in both the success and failure paths.
				DataGridPro1.DataSource = newsqlcom.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this, e1.ToString());
			}
			newsqlcon.Close();
		}

		private void momno01_Init(object sender, System.EventArgs e)
		{
			// Handlers attached at Init are in place before postback events are raised later in
			// the request.
			this.DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);//设置了鼠标双击的监听响应方法
			DataGridPro1.functionSelectedIndexChangedEventHandler+=
				new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align=DataGridPro.GridAlign.Full;


			// Each name serves as both header and DataField, so it must equal a column name the
			// query returns.
			string[] str_Columns = {"生产订单号","行号","物料编号","库存单位","生产数量","预完工日","生产部门"};
			for(int i = 0; i<str_Columns.Length; i++)
			{ 
				    BoundColumn lBoundColumn = new BoundColumn();
					lBoundColumn.HeaderText = str_Columns[i];
					lBoundColumn.DataField = str_Columns[i];

					DataGridPro1.theDataGrid.Columns.Add(lBoundColumn);
			}

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Confirm stores nothing itself; the opener gets whatever the last click placed in
			// session.
			switch(sender.ToString())
			{
				
				case "ToolbarButton - btnConfirm":
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//添加窗口接受回传信息的代码2004-01-30	
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
			}			
		}

	}
}
