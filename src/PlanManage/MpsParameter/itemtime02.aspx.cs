/*
 * Lists MPS-planned material codes in a grid and passes the clicked code on to the detail frame. A
 * code range left in session by itemtime0401 is moved into ViewState and queried on the postback
 * that carries it. Selecting a row stores that row's code for itemtime03 and submits frame03. The
 * single column is built in Init, so it exists before any binding.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	///		itemtime02 的摘要说明。
	/// </summary>
	public class itemtime02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// On first load an empty table with the one column is bound so the grid renders with
			// no rows.
			if(!IsPostBack)
			{
				VirtualBind();
			}

			// The range is taken out of session at once so it is queried only once; the copy in
			// ViewState survives later postbacks.
			if(Session["idarray_itemtime0401"]!=null)
			{
				this.ViewState.Add("idarray_itemtime0401",Session["idarray_itemtime0401"]);
				Session["idarray_itemtime0401"]=null;
				Bind();
			}
			
		}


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
			this.Init += new System.EventHandler(this.itemtime02_Init);
		}

		#region Private Functions
		private void VirtualBind()
		{
			DataTable dt=new DataTable();
			dt.Columns.Add(new DataColumn("物料编号",typeof(string)));
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

		private void Bind()
		{			
			// Element 0 is the start code and element 1 the end code, both as typed in
			// itemtime0401.
			string[] temp=(string[])this.ViewState["idarray_itemtime0401"];
			SqlConnection myConnection =new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new System.Data.SqlClient.SqlCommand(null,myConnection);
			myConnection.Open();
			// BETWEEN includes both ends, so a range from A01 to A05 also lists A01 and A05
			// themselves.
			myCommand.CommandText="select 物料编号 from 物料档案_控制档案 where  物料编号 between @start and @end and 计划方法 = 'MPS'";
			myCommand.Parameters.Add("@start",SqlDbType.NVarChar).Value=temp[0];
			myCommand.Parameters.Add("@end",SqlDbType.NVarChar).Value=temp[1];
			try
			{
				DataGridPro1.DataSource=myCommand.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception ex)
			{
				// On failure the connection is closed and the full exception text is shown.
				myConnection.Close();
				JSUtil.Alert(this,ex.ToString());
				return;
			}
			myConnection.Close();
		}
		#endregion

		#region Buttion ClickEvent Handle
		/// <summary>
		/// Runs when the grid's selection changes; with nothing selected it does nothing.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}

			//单行选中
			string strID=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);//物料编号
			// Cell 0 is the column added in itemtime02_Init.
			Session.Add("idselected_itemtime03",strID);

			JSUtil.SubmitForm(this,"top.frames['frame03'].itemtime03");
		}



		#endregion

		private void itemtime02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			System.Web.UI.WebControls.BoundColumn myBoundColumn;
			myBoundColumn = new System.Web.UI.WebControls.BoundColumn();
			myBoundColumn.HeaderText="物料编号"; 
			myBoundColumn.DataField="物料编号";
			DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);


		}
	}
}
