/*
 * Lists each forecast number in 计划管理_MRP预测 with the highest line number recorded for it. The
 * grid's two bound columns are declared during Init. The query runs only on the first request, and
 * postbacks do not requery.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	/// forecastplan_no_01 的摘要说明。
	/// </summary>
	public class forecastplan_no_01 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//数据访问定义
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ShowAll();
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
			this.Init += new System.EventHandler(this.forecastplan_no_01_Init);
		}

		/// <summary>
		/// 显示所有记录
		/// </summary>
		private void ShowAll()
		{
			//打开数据库
			sqlConnection1.Open();

			string sqlString = "SELECT 预测编号, MAX(行号) AS 最大行号 FROM 计划管理_MRP预测 GROUP BY 预测编号 ";

			//显示记录
			SqlCommand theSelectCommand = new SqlCommand(sqlString, this.sqlConnection1);
			// CloseConnection ties the connection to the reader, which closes it when the reader
			// is closed.
			this.DataGridPro1.DataSource = theSelectCommand.ExecuteReader(CommandBehavior.CloseConnection);
			this.DataGridPro1.DataBind();

			//显示关闭数据库
			sqlConnection1.Close();
		}

		private void forecastplan_no_01_Init(object sender, System.EventArgs e)
		{
			// Explicitly declare the columns you wish to appear in the grid.
			DataGridPro1.Left = 8;

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// The names must equal the column and the alias selected in ShowAll, since each is
			// used as a DataField.
			string[] boundColumnName = {"预测编号","最大行号"};

			for (int columnIndex=0;columnIndex<=boundColumnName.GetUpperBound(0);columnIndex++ )
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = boundColumnName[columnIndex];				
				bc.DataField = boundColumnName[columnIndex];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
