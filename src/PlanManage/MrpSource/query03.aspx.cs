/*
 * Shows the detail lines of one forecast chosen in query02: 行号, 物料编号 with its 物料名称 from 物料档案_基本档案,
 * 数量, 完工日期 and 供应日期. The first request binds an empty table so the six fixed columns render. When
 * query02 leaves a number in Session["ForecastNo_query02"], the key is consumed and Bind loads
 * every line with 状态 '09' or 'N'. It then narrows them in memory to that number and to any range
 * filter query02 forwarded.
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
	/// Query03 的摘要说明。
	/// 计划管理：MRP计算——>取参数——>选择预测销售单号
	/// </summary>
	public class query03 : System.Web.UI.Page
	{

		#region 用户代码 User Codes

		#endregion


		#region 系统生成代码 Web Form Designer Definitions 请不要手动修改此区域内的代码 do not modify codes below

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				FirstBind();
			}
			// Runs after FirstBind, so a number passed on the very first request replaces the
			// empty grid.
			if(Session["ForecastNo_query02"] != null)
			{
				string forecatsstr = Session["ForecastNo_query02"].ToString();
				Session["ForecastNo_query02"] = null;
				Bind(forecatsstr);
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
			this.Init += new System.EventHandler(this.query03_Init);

		}

		#endregion
		/// <summary>
		/// 按预测单号绑定预测单明细到前端
		/// </summary>
		/// <param name="RowFilter"></param>
		private void Bind(string RowFilter)
		{		
			SqlConnection theConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			theConnection.Open();
			//只显示 [未审核]和[物料需求计划建立完毕]的，预测销售单   09和N
			string strSelect = "SELECT DISTINCT " +
								" 计划管理_预测销售.预测单号, 计划管理_预测销售.行号,物料档案_基本档案.物料编号, " +
								" 物料档案_基本档案.物料名称,计划管理_预测销售.数量, 计划管理_预测销售.完工日期," +
								"计划管理_预测销售.供应日期  FROM 计划管理_预测销售 " +
								" LEFT OUTER JOIN  物料档案_基本档案 ON  " +
								"计划管理_预测销售.物料编号 COLLATE Chinese_PRC_CS_AS = 物料档案_基本档案.物料编号 " +
								"WHERE (计划管理_预测销售.状态 IN ('09', 'N')) " +
								"ORDER BY 计划管理_预测销售.预测单号 ";
			SqlCommand theCommand = new SqlCommand(strSelect,theConnection);

			DataSet theDataSet = new DataSet();
			SqlDataAdapter theDataAdapter = new SqlDataAdapter();
			theDataAdapter.SelectCommand = theCommand;	
		
			try
			{
				theDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch
			{
				// A failed fill leaves the grid unbound for this request; the finally block still
				// closes the connection before the return.
				return;
			}
			finally
			{
				theConnection.Close();
			}
			//显示过滤行条件
			RowFilter = String.Format("预测单号 = '{0}'",RowFilter);
			//如果有筛选条件，执行筛选条件
			if(Session["RowFiter_query02"]!=null)
			{
				// Example: selected number F001 with forwarded filter 物料编号 >='A' AND 物料编号 <= 'B'
				// gives 预测单号 = 'F001' AND 物料编号 >='A' AND 物料编号 <= 'B'. The DataView below applies
				// it, not SQL, and the session key is consumed so it is used once.
				RowFilter = RowFilter + " AND " + Session["RowFiter_query02"];
				Session["RowFiter_query02"] = null;
			}
			// No rows are changed here, so CurrentRows keeps every filled row and only the
			// RowFilter decides what the grid shows.
			DataView theDataView = new DataView(theDataSet.Tables["计划管理_预测销售"],RowFilter,null,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = theDataView;
			DataGridPro1.DataBind();
		}

		//加入此函数用以绑定 dataGridPro1 的数据列，解决 filename ='' 时展现的数据列与绑定的数据列(除tempTable)不一致的问题
		private void FirstBind()
		{
			//加入名称为 tempTable 的 DataTable ,绑定其每列的结构，解决 filename =''时的数据字段问题
			DataTable tempTable = new DataTable();
			// Each DataField declared in query03_Init needs a matching column here, because
			// binding a BoundColumn to a source that lacks its field throws. 预测单号 is left out
			// since no grid column binds it.
			tempTable.Columns.Add("行号",typeof(System.String));
			tempTable.Columns.Add("物料编号",typeof(System.String));
			tempTable.Columns.Add("物料名称",typeof(System.String));
			tempTable.Columns.Add("数量",typeof(System.String));
			tempTable.Columns.Add("完工日期",typeof(System.String));
			tempTable.Columns.Add("供应日期",typeof(System.String));

			DataGridPro1.DataSource = tempTable;
			DataGridPro1.DataBind();
		}
		private void query03_Init(object sender, System.EventArgs e)
		{
			// Selection is turned off, so this grid only displays; the choosing happens in
			// query02.
			this.DataGridPro1.bAllowMultiSelection=false;
			this.DataGridPro1.bAllowSelection = false;
			//新建一组数据列.
			String[] ColumnName = new String[6];
			ColumnName[0] = "行号";
			ColumnName[1] = "物料编号";
			ColumnName[2] = "物料名称";
			ColumnName[3] = "数量";
			ColumnName[4] = "完工日期";
			ColumnName[5] = "供应日期";
			// GetUpperBound(0) is 5 for the six names, so one bound column is added per name, in
			// that order, with the same text as header and field.
			for (int j=0;j<=ColumnName.GetUpperBound(0);j++)
			{
				//列定义
				System.Web.UI.WebControls.BoundColumn YourColumn = new System.Web.UI.WebControls.BoundColumn();
				YourColumn.HeaderText=ColumnName[j];	//列标题 
				YourColumn.DataField=ColumnName[j];	//要绑定的字段名称
				YourColumn.HeaderStyle.CssClass="MustFillItem";
				this.DataGridPro1.theDataGrid.Columns.Add(YourColumn);			
			}
		}
	}
}
