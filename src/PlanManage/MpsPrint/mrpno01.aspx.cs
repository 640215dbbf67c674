/*
 * Lists plan supply/demand rows in a DataGridPro pick list and stores the picked plan number and
 * plan line under the "mrpno_MpsPrint" session key as a two-string array. Init builds the columns
 * and attaches the click and double-click handlers, and Load binds the data on every request. Both
 * handlers read the grid's first selected row. Double click and Confirm close the window with
 * returnValue set to SubmitForm, while Cancel just closes.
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

	public class mrpno01 : System.Web.UI.Page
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
			this.Init += new System.EventHandler(this.mrpno01_Init);
		}

		/// <summary>
		/// The incoming indices are not used; the first selected row is read instead.
		/// </summary>
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string[] mref=new string[2];
			// With no selection, or when GetFirstSelectedItemIndex returns -1, nothing is stored
			// and the previous session value stays.
			if (DataGridPro1.SelectedItemCount == 0) return;
			int sel=DataGridPro1.GetFirstSelectedItemIndex();
			if (sel==-1) return;
			// Cells[0] and Cells[1] are the plan number and plan line, following the order of the
			// column array.
			mref[0]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[sel]).Cells[0]);
			mref[1]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[sel]).Cells[1]);
			Session.Add("mrpno_MpsPrint",mref);
			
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
			Session.Add("mrpno_MpsPrint",mref);
		}

		private void BindData()
		{
			SqlConnection newsqlcon = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand newsqlcom = new SqlCommand(null,newsqlcon); 												  
			newsqlcon.Open();
			
			// The inner join keeps only plan rows whose material has a control record. The ORDER
			// BY sorts by column positions 1 and 2, the plan number and line.
			newsqlcom.CommandText = "SELECT 计划管理_供需主表.计划单号, 计划管理_供需主表.计划行号,计划管理_供需主表.物料编号, 计划管理_供需主表.建议计划量,物料档案_控制档案.计划方法 FROM 计划管理_供需主表 INNER JOIN 物料档案_控制档案 ON 计划管理_供需主表.物料编号 = 物料档案_控制档案.物料编号 order by 1 ASC ,2 ASC";
			
			try
			{
				
				// The reader closes the connection when it is closed; the later Close runs whether
				// binding succeeded or not.
				DataGridPro1.DataSource = newsqlcom.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this, e1.ToString());
			}
			newsqlcon.Close();
		}

		private void mrpno01_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);//设置了鼠标双击的监听响应方法
			DataGridPro1.functionSelectedIndexChangedEventHandler+=
				new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align=DataGridPro.GridAlign.Full;


			// Each entry is used as both header and DataField, so it must match a column name
			// returned by the query.
			string[] str_Columns = {"计划单号","计划行号","物料编号","建议计划量","计划方法"};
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
			// Only the Confirm and Cancel button string forms are handled; other buttons do
			// nothing.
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
