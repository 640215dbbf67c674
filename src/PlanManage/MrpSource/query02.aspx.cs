/*
 * Lists the distinct forecast numbers whose 状态 is '09' or 'N' and hands the clicked one on to
 * query03. A range filter built by query0401 arrives once through Session["ForeNo_query0401"] and
 * narrows the list; it is moved into ViewState so later postbacks keep it. A row click puts the
 * number in Session["ForecastNo_query02"] and the filter in Session["RowFiter_query02"], then
 * calls JSUtil.SubmitForm with query03 in frame03, which reads both keys.
 */
namespace brametra.PlanManage.MrpSource
{
	#region 系统引用名称空间声明,自动增加,建议不要修改这里 Using NameSpaces

	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	#endregion

	/// <summary>
	/// Query02 的摘要说明。
	/// 计划管理：MRP计算——>取参数——>选择预测销售单号
	/// </summary>
	public class query02 : System.Web.UI.Page
	{

		#region 用户代码 User Codes

		#endregion


		#region 系统生成代码 Web Form Designer Definitions 请不要手动修改此区域内的代码 do not modify codes below

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The grid's selection delegate is not kept between requests, so it is attached on
			// every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (Session["ForeNo_query0401"] != null)
			{
				
				this.ViewState.Add("ForeNo_query0401",Session["ForeNo_query0401"]);
				// Clearing the session key makes the filter one-shot: a later visit without a new
				// query0401 result does not reapply it.
				Session["ForeNo_query0401"] = null;
				this.Bind(this.ViewState["ForeNo_query0401"].ToString());
			}
			if (!Page.IsPostBack)
			{
				Bind(null);
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.query02_Init);

		}

		#endregion

		/// <summary>
		/// 按查询条件绑定数据源到前端
		/// </summary>
		/// <param name="RowFilter"></param>
		private void Bind(string RowFilter)
		{
			SqlConnection theConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			theConnection.Open();
			string strSelect = string.Format("SELECT DISTINCT 预测单号 FROM 计划管理_预测销售 WHERE (状态 IN ('09', 'N')) ");
			// A null or blank filter leaves only the status condition; the trailing space in the
			// base text keeps ORDER BY apart from the WHERE clause in that case.
			if (RowFilter != null && RowFilter.Trim() != "")
			{
				strSelect = strSelect + " AND " + RowFilter;
			}
			strSelect = strSelect + "ORDER BY 预测单号";
			SqlCommand theCommand = new SqlCommand(strSelect,theConnection);	
			SqlDataReader theReader = null;

			try
			{
				// CloseConnection makes closing the reader close the connection too. The finally
				// block also closes the connection, so it is released when ExecuteReader itself
				// throws.
				theReader = theCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataSource = theReader; 
				DataGridPro1.DataBind();
			}
			catch
			{
			}
			finally
			{
				if (theReader != null)
				{
					theReader.Close();
				}
				theConnection.Close();
			}
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{		
			// Nothing is passed on when the click left no row selected.
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			//预测单号
			string PreBillNo = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex]).Cells[0]);
			Session.Add("ForecastNo_query02",PreBillNo);
			if (this.ViewState["ForeNo_query0401"] != null)
			{
				Session.Add("RowFiter_query02",this.ViewState["ForeNo_query0401"]);
			}

			JSUtil.SubmitForm(this,"top.frames['frame03'].query03");
		}

		private void query02_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.DisplayArrowMark = true;
			//列定义
			System.Web.UI.WebControls.BoundColumn YourColumn1 = new System.Web.UI.WebControls.BoundColumn();
			YourColumn1.HeaderText="预测单号";	//列标题
			YourColumn1.DataField="预测单号";	//要绑定的字段名称
			this.DataGridPro1.theDataGrid.Columns.Add(YourColumn1);			
		}
	}
}
