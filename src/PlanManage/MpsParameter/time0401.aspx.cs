/*
 * Runs as the dialog opened from the detail page. It lists every code with its description and
 * hands the chosen code back through Session["timecode_time04"], which the detail page reads on
 * its next load. A single click stores the code at once, and a double-click stores it and closes.
 * Confirm closes using whatever the last click stored, and Cancel closes without setting a return
 * value.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using DataTransformService;
using brametra.CustomControl;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// time0401 的摘要说明。
	/// </summary>
	public class time0401 : System.Web.UI.Page
	{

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
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.time0401_Init);

		}
		#endregion
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Both grid handlers are attached on every request, since the page is rebuilt for each
			// one.
			DataGridPro1.OnDblClick +=
				new DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
			DataGridPro1.functionSelectedIndexChangedEventHandler +=
				new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// Bound on every load, postbacks included, not only the first.
			BindData();
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void BindData()
		{	
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();

			com.CommandText = "select 时栅编号,说明 from 计划管理_时栅主表";
			try
			{
				DataGridPro1.DataSource = com.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception ex)
			{
				conn.Close();
				JSUtil.Alert(this,ex.ToString());
				return;
			}
			conn.Close();
		}
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string code = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
			Session.Add("timecode_time04",code);
			// The returnValue "SubmitForm" is what the opener's dialog call receives when this
			// window closes.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
			return;
		}
		private void time0401_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align =DataGridPro.GridAlign.Bottom;
			
			BoundColumn bc1;
			BoundColumn bc3;
			bc1 =new BoundColumn();
			bc1.HeaderText="时栅编号";
			bc1.DataField="时栅编号";
			// Cell 0 is the code column, which both row handlers read.
			DataGridPro1.theDataGrid.Columns.Add(bc1);

			bc3 =new BoundColumn();
			bc3.HeaderText="说          明";
			bc3.DataField="说明";
			DataGridPro1.theDataGrid.Columns.Add(bc3);

		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - " + "btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - " + "btnConfirm")
			{
				// Confirm sends no code of its own. It relies on Session["timecode_time04"] having
				// been set by an earlier row click, or on nothing if no row was clicked.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
			
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0) 
			{
				return;
			}
			string code = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			
			Session.Add("timecode_time04",code);
		}
	}
}
