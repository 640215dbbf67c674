/*
 * Shows sales-order lines for the value picked in search02. When search02 leaves a {column, value}
 * pair in Session, it loads every row from pr_search03 and filters it in memory with a DataView
 * expression. Otherwise, on first load or when search02 sets its refresh flag, it shows an empty
 * grid with the same twelve columns that Init creates on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	///			search03 的摘要说明。
	/// </summary>
	public class search03 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["RowFiter_search03"] != null)
			{
				string RowFilter						= null;
				string[] aRowFilter						= (string[])Session["RowFiter_search03"];
				Session["RowFiter_search03"]			= null;
				// Single quotes in the value are doubled for the DataView expression, and the
				// column name is inserted as is; {"物料编号","A'1"} gives "物料编号= 'A''1'".
				RowFilter								= aRowFilter[0] + "= '" + (aRowFilter[1] == null ? "" : aRowFilter[1].Replace("'", "''")) + "'";
				Bind(RowFilter);
				// Returning here leaves any refresh flag set, so a filtered bind takes priority
				// when both are present.
				return;
			}
			if(!IsPostBack || Session["Fresh_search02"] != null)
			{
				Session["Fresh_search02"]				= null;
				FirstBind();
			}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.search03_Init);
		}
		#endregion

		/// <summary>
		/// The procedure takes no parameters, so all of its rows are fetched and only the row
		/// filter narrows them; if Fill fails the error is shown and the grid is left unbound.
		/// </summary>
		private void Bind(string RowFilter)
		{
			System.Data.SqlClient.SqlConnection myConn		= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			System.Data.SqlClient.SqlDataAdapter myAap		= new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand myComm			= new System.Data.SqlClient.SqlCommand();
			
			myComm.CommandText								= "[pr_search03]";
			myComm.CommandType								= System.Data.CommandType.StoredProcedure;
			myComm.Connection								= myConn;
			myAap.SelectCommand								= myComm;

			System.Data.DataSet theDataSet					= new System.Data.DataSet();
			try
			{
				myAap.Fill(theDataSet,"销售订单_订单子表");
			}
			catch(Exception Err)
			{
				JSUtil.Alert(this,"[销售订单_订单子表]取数据不成功\n" + Err.ToString());
				return;
			}
			
			DataView theDataView			= new System.Data.DataView(theDataSet.Tables["销售订单_订单子表"],RowFilter ,null,System.Data.DataViewRowState.Added | System.Data.DataViewRowState.CurrentRows);
			DataGridPro1.DataSource								= theDataView;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// The empty table repeats the twelve column names from search03_Init, so every bound
		/// column finds its field.
		/// </summary>
		private void FirstBind()
		{
			DataTable theDataTable								= new DataTable();
			theDataTable.Columns.Add("销售订单号",typeof(string));
			theDataTable.Columns.Add("行号",typeof(string));
			theDataTable.Columns.Add("物料编号",typeof(string));
			theDataTable.Columns.Add("物料名称",typeof(string));
			theDataTable.Columns.Add("销售单位",typeof(string));
			theDataTable.Columns.Add("数量",typeof(string));
			theDataTable.Columns.Add("库存数量",typeof(string));
			theDataTable.Columns.Add("退货数量",typeof(string));
			theDataTable.Columns.Add("预完工日",typeof(string));
			theDataTable.Columns.Add("状态",typeof(string));
			theDataTable.Columns.Add("计划方法",typeof(string));
			theDataTable.Columns.Add("客户编号",typeof(string));

			DataGridPro1.DataSource								= theDataTable;
			DataGridPro1.DataBind();		
		}

		private void search03_Init(object sender, System.EventArgs e)
		{
			//=================产生数据绑定列
			BoundColumn theColumn;
			string [] myGridColumn		= {"销售订单号",
											  "行号",
											  "物料编号",
											  "物料名称",
											  "销售单位",
											  "数量",
											  "库存数量",
											  "退货数量",
											  "预完工日",
											  "状态",
											  "计划方法",
											  "客户编号"};

			// Columns are added on every request, postbacks included, because dynamically added
			// columns are not restored from view state.
			for(int i=0;i< myGridColumn.Length;i++)
			{
				theColumn							= new BoundColumn();
				theColumn.HeaderText				= myGridColumn[i];
				theColumn.DataField					= myGridColumn[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}		
		}		
	}
}
