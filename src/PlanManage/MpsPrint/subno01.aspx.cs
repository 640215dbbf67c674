/*
 * Shows a pick list of order lines in a popup and hands the chosen line back through Session. The
 * Init handler builds the grid's columns, and every request, postback or not, rebinds them from a
 * UNION over two tables. Selecting a row stores its first two cells as a two-element array under
 * "subno_MpsPrint". Double-click or Confirm then sets window.returnValue to "SubmitForm" and
 * closes the window. Cancel closes without a return value, so the opener can tell a confirmed pick
 * from a cancel.
 */
namespace brametra.PlanManage.MpsPrint
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	//**********************************************
	/// <summary>
	/// subno01 的摘要说明。
	/// </summary>
	/// 
	//**********************************************
	public class subno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//===========================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			BindData( );
		}

		//===========================================
		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run first: it registers subno01_Init on Init, and
			// base.OnInit raises Init. In the other order the grid would get no columns and no
			// event handlers.
			base.OnInit(e);
		}
		
		//===========================================
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.subno01_Init);
		}
		
		//===========================================
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid ,int iMouseDblClickedRowIndex ,int iMouseDblClickedColumnIndex)
		{
			string[] arrTemp = new string[2];			
			// If nothing is selected, both guards return before the window closes, and any earlier
			// pick stored in Session stays as it was.
			if( DataGridPro1.SelectedItemCount == 0 ) 
			{//如果没有选定任何一条记录
				return;
			}			

			int iRecSelected = this.DataGridPro1.GetFirstSelectedItemIndex();
			if( iRecSelected == -1 ) 
			{//如果没有选定任何一条记录
				return;
			}

            // Cells 0 and 1 are the 预测单号 and 行号 columns, in the order subno01_Init adds them.
            arrTemp[0] = this.DataGridPro1.GetCellValue(((TableRow)this.DataGridPro1.theDataGrid.Items[iRecSelected]).Cells[0]);
            arrTemp[1] = this.DataGridPro1.GetCellValue(((TableRow)this.DataGridPro1.theDataGrid.Items[iRecSelected]).Cells[1]);
			Session.Add("subno_MpsPrint" , arrTemp);
			JSUtil.ExecuteBlock( this , "window.returnValue=\"SubmitForm\";" ) ;
			JSUtil.CloseWindow( this ) ;	
		}
		//===========================================
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection ,int iMouseClickedRowIndex )
		{
			string[] arrTemp = new string[2];			
			if( DataGridPro1.SelectedItemCount == 0 ) 
			{
				return;
			}			

			int iRecSelected = this.DataGridPro1.GetFirstSelectedItemIndex();
			if( iRecSelected == -1 ) 
			{
				return;
			}

            arrTemp[0] = this.DataGridPro1.GetCellValue(((TableRow)this.DataGridPro1.theDataGrid.Items[iRecSelected]).Cells[0]);
            arrTemp[1] = this.DataGridPro1.GetCellValue(((TableRow)this.DataGridPro1.theDataGrid.Items[iRecSelected]).Cells[1]);
            Session.Add("subno_MpsPrint", arrTemp);
		}
		//===========================================
		
		private void BindData()
		{
			System.Data.SqlClient.SqlConnection dsqlCnn;
			dsqlCnn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);

			System.Data.SqlClient.SqlCommand dsqlCmd = new System.Data.SqlClient.SqlCommand(null, dsqlCnn);

			dsqlCnn.Open();

			// Column names come from the first SELECT, so rows from 生产控制_未审订单 also appear under
			// 预测单号, 行号, 单位, 数量 and 生产部门. NOT EXISTS drops an order line whose number and line
			// already appear in 外协加工_外协数量, and UNION also removes exact duplicate rows.
			dsqlCmd.CommandText="SELECT 预测单号, 预测行号 AS 行号, 物料编号, 单位, 数量, 外协厂编号 AS 生产部门 FROM 外协加工_外协数量 WHERE (状态 NOT IN ('0', '9')) UNION SELECT 生产订单号, 行号, 物料编号, 库存单位, 生产数量, 生产部门 FROM 生产控制_未审订单 WHERE (状态 NOT IN ('0', '9')) AND (NOT EXISTS (SELECT * FROM 外协加工_外协数量 a WHERE a.预测单号 = 生产控制_未审订单.生产订单号 AND a.预测行号 = 生产控制_未审订单.行号))";

			//从SQL-Server数据库中得到指定查询语句的DataGrid数据源
			try 	
			{
				// With CloseConnection, closing the reader also closes dsqlCnn. The Close below
				// still runs after a failure, once the catch has shown the exception text in an
				// alert.
				DataGridPro1.DataSource = dsqlCmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch( System.Exception eSys )
			{
				JSUtil.Alert(this, eSys.ToString());
			}
			dsqlCnn.Close();
		}

		//===========================================
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			// The cases compare the string the toolbar button's ToString returns, which carries
			// the button ID. A button not listed here does nothing.
			switch (sender.ToString())
			{
				//确认操作
				case "ToolbarButton - btnConfirm":
				{
					// Confirm reads nothing from the grid, so the opener gets whatever the last
					// selection change stored under "subno_MpsPrint".
					JSUtil.ExecuteBlock( this , "window.returnValue=\"SubmitForm\";" ) ;
					JSUtil.CloseWindow( this ) ;					
					break;
				}
				//放弃操作
				case "ToolbarButton - btnCancel":
				{
					JSUtil.CloseWindow( this ) ;
					break;
				}
			}
		}

		private void subno01_Init(object sender, System.EventArgs e)
		{
            DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Top	= 50;
			DataGridPro1.Height 	= 0;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

            BoundColumn oCol;
            // Each name is used as both header and DataField, so it must equal a column name that
            // the query in BindData produces.
            string[] arrCol = { "预测单号", "行号", "物料编号", "单位", "数量", "生产部门" };

            for (int i = 0; i < arrCol.Length; i++)
            {
                oCol = new BoundColumn();
                oCol.HeaderText = arrCol[i];
                oCol.DataField = arrCol[i];
                DataGridPro1.theDataGrid.Columns.Add(oCol);
            }
		}
	}
}
