/*
 * Shows the distinct 预测单号 values from 计划管理_预测销售, leaving out rows whose 状态 is '09', in a
 * DataGridPro. input12_Init adds the grid's single bound column on every request. The first
 * request binds an empty table that has that column. Every request, postbacks included, then binds
 * the query for the range "" to "z".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;



namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input12 的摘要说明。
	/// </summary>
	public class input12 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				this.VirtualBind();
			}
			// Runs after VirtualBind and replaces its empty binding with the query result.
			this.BindData("","z");

		}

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
			this.Init += new System.EventHandler(this.input12_Init);

		}
		#endregion

		private void VirtualBind()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("预测单号");
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}

		/// <summary> 
		/// 加载Grid数据
		/// </summary>
		private void BindData(string startno,string endno)
		{
			// The 状态 filter and the BETWEEN range are combined with AND, so a number must pass
			// both to appear.
			string strSql = "SELECT  DISTINCT 预测单号 FROM 计划管理_预测销售 "
				+ "WHERE (状态<>'09') "
				+ "AND 预测单号 BETWEEN @startno AND @endno  ";

			// Connection string comes from the appSettings key "BrametraSqlConnectionString".
			SqlConnection sConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand sCommand = new SqlCommand(strSql,sConnection);

			sConnection.Open();
			
			// Both bounds are sent as fixed-length char(9) parameters rather than being spliced
			// into the SQL text.
			sCommand.Parameters.Add("@startno", SqlDbType.Char,9);
			sCommand.Parameters.Add("@endno", SqlDbType.Char,9);
			sCommand.Parameters["@startno"].Value = startno;
			sCommand.Parameters["@endno"].Value = endno;

			// DataBind reads the open reader to its end, which is why the connection is closed
			// only after it.
			DataGridPro1.DataSource = sCommand.ExecuteReader(); 
			DataGridPro1.DataBind();

			sConnection.Close(); 
		
		}

		private void input12_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top = 0;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;
			BoundColumn col=new BoundColumn();
			col.HeaderText="预测单号";
			col.DataField="预测单号";
			DataGridPro1.theDataGrid.Columns.Add(col);

		}
	}
}
