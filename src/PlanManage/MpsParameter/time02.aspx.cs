/*
 * Shows the list of stored codes in frame02. It starts with an empty grid and fills it from the
 * header table only when the toolbar leaves "Querytime02" in Session["EventArgs_time01"]. Clicking
 * a row passes that row's code to the detail frame through Session["timecodeselected_time03"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// time02 的摘要说明。
	/// </summary>
	public class time02 : System.Web.UI.Page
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.time02_Init);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on every request, since the page and its grid are rebuilt
			// for each one.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=
				new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			if(!Page.IsPostBack)
			{
				VirtualBind();
			}
			if(Session["EventArgs_time01"]!=null && Session["EventArgs_time01"].Equals("Querytime02"))
			{
				// Cleared before binding so the query runs once per toolbar command.
				Session["EventArgs_time01"] =null;
				BindData();	
			}
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void VirtualBind()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("时栅编号",typeof(string));
			
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0) 
			{
				return;
			}
			// Cell 0 holds the code, because it is the only column added in time02_Init.
			string code = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			
			Session.Add("timecodeselected_time03",code);
			JSUtil.SubmitForm(this,"top.frames['frame03'].time03");
		}

		private void BindData()
		{	
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();
			com.CommandText = "select 时栅编号 from 计划管理_时栅主表 " ;
			try
			{
				// The grid is bound straight to the reader, so the connection is closed only after
				// DataBind has read it through.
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

		private void time02_Init(object sender, System.EventArgs e)
		{
			// Columns are added at Init so they exist before the grid binds in Page_Load.
			DataGridPro1.DisplayArrowMark = true;
			BoundColumn bc = new BoundColumn();
			bc.HeaderText = "时栅编号";
			bc.DataField ="时栅编号";
			DataGridPro1.theDataGrid.Columns.Add(bc);
		}
	}
}
