/*
 * Shows the time-bucket master rows in a DataGridPro pick list and passes the chosen code on
 * through session. Columns are built during Init, data is bound on every Load, and the grid's
 * click handlers are attached in Load. A single click stores the clicked row's first cell under
 * the "timebucket" session key. A double click does the same and then closes the window with
 * returnValue set to SubmitForm. Confirm closes the same way but stores nothing, so it passes on
 * whatever the last click stored.
 */
namespace brametra.PlanManage.MpsParameter
{
	using System;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class timebucket01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request during Load, which ASP.NET runs before
			// postback events, so a click arriving on this postback reaches them.
			DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);//设置了鼠标双击的监听响应方法
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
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
			this.Init += new System.EventHandler(this.setdate0401_Init);
		}
		
		private void BindData()
		{
			SqlConnection newsqlcon = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand newsqlcom = new SqlCommand(null,newsqlcon); 												  
			newsqlcon.Open();
			
			// The two selected column names must match the DataField values set in
			// setdate0401_Init, or binding fails.
			newsqlcom.CommandText = "select 时格编号,说明 from 计划管理_时格主表";
			try
			{
				
				DataGridPro1.DataSource = newsqlcom.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception e1)
			{
				// On failure the connection is closed here, the exception text is shown in an
				// alert and the grid stays unbound.
				newsqlcon.Close();
				JSUtil.Alert(this, e1.ToString());
				return;
			}
			newsqlcon.Close();
		}
		

		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string mref;
			// The modulo maps the grid-wide row index to a position in Items: with PageSize 10,
			// row 23 reads Items[3]. Cells[0] is the bucket code column.
			mref=DataGridPro1.GetCellValue(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex%DataGridPro1.PageSize]).Cells[0]);
			// Session.Add replaces any earlier value under this key, so only the latest pick
			// survives.
			Session.Add("timebucket",mref);
			
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//添加窗口接受回传信息的代码2004-01-30	
			JSUtil.CloseWindow(this);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With nothing selected the stored code is left unchanged.
			if (DataGridPro1.SelectedItemCount == 0) return;
			string mref;
			mref=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.PageSize]).Cells[0]);
			Session.Add("timebucket",mref);
			
		}

		/// <summary>
		/// Runs from the Init event, which base.OnInit raises after InitializeComponent subscribes
		/// it, so the columns exist before BindData in Load.
		/// </summary>
		private void setdate0401_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align=DataGridPro.GridAlign.Bottom;


			// Header texts and field names pair up by index, so both arrays must keep the same
			// length and order.
			string[] str_Columns = {"时格编号","说          明"};
			string[] str_Fields = {"时格编号","说明"};
			for(int i = 0; i<str_Columns.Length; i++)
			{ 
				    BoundColumn lBoundColumn = new BoundColumn();
					lBoundColumn.HeaderText = str_Columns[i];
					lBoundColumn.DataField = str_Fields[i];

					DataGridPro1.theDataGrid.Columns.Add(lBoundColumn);
			}

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The cases match the clicked button's string form; a button with any other ID does
			// nothing.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;	
				case "ToolbarButton - btnConfirm":
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//添加窗口接受回传信息的代码2004-01-30	
					JSUtil.CloseWindow(this);
					break;
			}			
		}
	}
	
}
