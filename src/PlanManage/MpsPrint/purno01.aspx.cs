/*
 * Picker dialog that shows purchase order lines (采购类型 other than 'F') together with type-4 rows
 * from two production order tables in one grid. Selecting or double-clicking a row stores its
 * first two cells, order number and line, under Session["purno_MpsPrint"]. A double-click or
 * Confirm then sets window.returnValue to "SubmitForm" and closes the dialog. purno01_Init builds
 * the columns and wires the grid events during Init, before Load binds the data on every request.
 */
namespace brametra.PlanManage.MpsPrint
{
	using System;
	using System.Data ; 
	using System.Web;  
	using System.Web.SessionState;
	using System.Web.UI ;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls ;
	using System.Configuration ; 
	using System.Data.SqlClient ;

	/// <summary>
	/// Summary description for purno01.
	/// </summary>
	public class purno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			BindData();
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purno01_Init);
		}
		#endregion

		/// <summary>
		/// 数据表双击后的操作
		/// </summary>
		private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) 
		{
			string[] str = new string[2]; 
  
			// Both checks return without touching Session, so a double-click with nothing selected
			// keeps the dialog open and any earlier pick in place.
			if(DataGridPro1.SelectedItemCount == 0) return;

			int iSelectedIndex; 
 			iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iSelectedIndex == -1) return;

			// Cells 0 and 1 are the number and line columns added first in purno01_Init.
			// Reordering those columns changes what the caller receives.
			str[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0]).ToString() ;  
			str[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[1]).ToString() ;  

			// Session.Add replaces an existing value under the same key, so the latest selection
			// wins.
			Session.Add("purno_MpsPrint",str);
				
			JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\";"); 
			JSUtil.CloseWindow(this);
		}

		/// <summary>
		/// 选择数据表中行时的操作
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{

			string[] str = new string[2]; 
  
			if(DataGridPro1.SelectedItemCount == 0) return;

			int iSelectedIndex; 
 			iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iSelectedIndex == -1) return;

			str[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0]).ToString() ;  
			str[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[1]).ToString() ;  

			// A single click already records the pair, so Confirm can close the dialog without
			// reading the grid again.
			Session.Add("purno_MpsPrint",str);
		}
		/// <summary>
		/// 绑定数据源到DataGridPro控件
		/// </summary>
		private void BindData() 
		{
			SqlConnection  sqlConnection1  = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand     sqlCommand1     = new SqlCommand(null,sqlConnection1);

			sqlConnection1.Open();
			
			// UNION takes its column names from the first SELECT, so production rows appear under
			// 采购订单号, 行号 and the rest, and UNION drops duplicate rows. Their 状态 is the literal 'NA'
			// or 'FM', depending on the source table. ORDER BY 1, 2 sorts by number, then line.
			sqlCommand1.CommandText="SELECT 采购订单号, 采购订单行号 AS 行号, 物料编号, 采购单位, 数量, 状态 FROM 采购进货_订单子表 WHERE (采购类型 <> 'F') UNION SELECT 生产订单号, 行号, 物料编号, 库存单位, 生产数量, 'NA' AS Expr1 FROM 生产控制_未审订单 WHERE (类型 = '4') UNION SELECT 生产订单号, 行号, 物料编号, 库存单位, 生产数量, 'FM' AS Expr1 FROM 生产控制_锁定母件 WHERE (类型 = '4') ORDER BY 1 ASC, 2 ASC ";
			
			
			
			try
			{
				// CloseConnection lets the data reader close the connection when it is closed.
				DataGridPro1.DataSource = sqlCommand1.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this , e.ToString()); 
			}

			sqlConnection1.Close();

		}
		/// <summary>
		/// 建立DataGrid的初始格式
		/// </summary>
		private void purno01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking) ;		
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged) ; 
			DataGridPro1.Top=50; 
			DataGridPro1.Height=0 ; 
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			BoundColumn bcol ; 
			// Each DataField must equal a column name of the query above; here header and field
			// are the same string.
			string[] str ={"采购订单号" , "行号"  , "物料编号"  ,"采购单位" , "数量"  ,"状态" } ; 
			        
			for (int i = 0; i < str.Length; i++) 
			{		
				// 生成一个BoundColumn对象
				bcol = new BoundColumn();

				// 对标题列赋值
				bcol.HeaderText = str[i];

				// 与记录集中的字段名绑定
				bcol.DataField = str[i] ;

				// 向结果表格添加BoundColumn
				DataGridPro1.theDataGrid.Columns.Add(bcol);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString ())
			{
				case "ToolbarButton - btnConfirm":
					// Confirm returns whatever the last selection stored. Cancel closes without
					// setting a return value.
					JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\";"); 
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
