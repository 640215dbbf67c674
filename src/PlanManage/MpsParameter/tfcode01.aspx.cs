/*
 * Lists every time-fence master row (时栅编号 and 说明) in a grid for picking one. Selecting a row
 * stores its code in Session["tfcode01TimeFenceCode"]; double-clicking stores it and closes the
 * window with the return value "SubmitForm". Confirm closes with the same return value, relying on
 * the code the last selection stored, while Cancel closes without setting a return value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CommonUtility.BelvodexClass;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// tfcode01 的摘要说明。
	/// </summary>
	public class tfcode01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both handlers are attached and the grid rebound on every request, postbacks
			// included.
			this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblClicking );
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			BindData();
		}

		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.tfcode01_Init);
		}
		#endregion

		private void BindData()
		{
			SqlConnection myConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCmd = new SqlCommand("SELECT 时栅编号, 说明 FROM 计划管理_时栅主表", myConn);
			myCmd.CommandType = CommandType.Text;

			myConn.Open();
			// The reader is bound directly, and the connection is closed only after DataBind has
			// read it.
			DataGridPro1.DataSource = myCmd.ExecuteReader();

			DataGridPro1.DataBind();
			myConn.Close();
		}

		private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Cell 0 holds the code, because tfcode01_Init adds that column first.
			string sTimeFenceCode = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
			Session.Add("tfcode01TimeFenceCode",sTimeFenceCode);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// When no row remains selected, the code stored earlier stays in Session.
			if(DataGridPro1.SelectedItemCount == 0)
				return;

			string sTimeFenceCode = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			Session.Add("tfcode01TimeFenceCode",sTimeFenceCode);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()== "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()== "ToolbarButton - btnConfirm")
			{	
				// Confirm writes nothing to Session; the caller gets whatever code the last
				// selection or double-click stored.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void tfcode01_Init(object sender, EventArgs e)
		{
			#region DataGridPro的一些初始设置。
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
			#endregion

			// The first column must stay the code column, since both click handlers read cell 0.
			BoundColumn boundCol = new BoundColumn();
			boundCol.HeaderText = "时栅编号";
			boundCol.DataField = "时栅编号" ;
			DataGridPro1.theDataGrid.Columns.Add(boundCol);

			boundCol = new BoundColumn();
			boundCol.HeaderText = "说明         ";
			boundCol.DataField = "说明";
			DataGridPro1.theDataGrid.Columns.Add(boundCol);
		}
	}
}
