/*
 * Shows the detail lines of one order by binding the CG_plan4_main_query stored procedure to a
 * grid. The first request binds with a null order number. A request carrying leftkey, set by the
 * plan4_left frame, binds again with the trimmed key. Init builds eight columns on every request,
 * each with DataField equal to its header text.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// 采购计划执行情况(明细)
	/// </summary>
	public class plan4_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
	
		/// <summary>
		/// 显示查询结果
		/// </summary>
		/// <param name="strs1"></param>
		private void ShowQueryResult(string strs1)
		{
			//***********************调用plan4_main_query***********************************
			///调用存储过程plan4_main_query
			SqlCommand sqlCommand1=new SqlCommand("CG_plan4_main_query",sqlConnection1);

			sqlCommand1.CommandType=CommandType.StoredProcedure;
			sqlCommand1.CommandTimeout = 360;

			///分配参数
			sqlCommand1.Parameters.Add("@docno",SqlDbType.NVarChar,9);

			if(strs1.Equals(""))
			{
				// Unlike the left frame, an empty key is sent as SQL NULL, not as "0".
				sqlCommand1.Parameters["@docno"].Value=DBNull.Value;
			}
			else
			{
				sqlCommand1.Parameters["@docno"].Value=strs1;
			}

			sqlCommand1.Connection.Open();
			SqlDataReader sqlDataReader1;
			sqlDataReader1=sqlCommand1.ExecuteReader();
			
			///显示数据
			DataGridPro1.DataSource=sqlDataReader1;
			DataGridPro1.DataBind();
			sqlDataReader1.Close();
			
			sqlCommand1.Connection.Close();
			//***********************调用plan4_main_query***********************************
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// If a first request also carries leftkey, both calls run and the second binding
			// replaces the first.
			if(!IsPostBack)
			{
				ShowQueryResult("");
			}
			if(Request.QueryString["leftkey"]!=null)
			{
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim());
			}		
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
			this.Init+=new EventHandler(plan4_main_Init);

		
		}
		#endregion
		private void plan4_main_Init(object sender, EventArgs e)
		{
			BoundColumn myBoundColumn;
			string[] strs;

			// 为datagrid1增加表头
			strs=new String[8];
			strs[0]="行号";
			strs[1]="物料编号";
			strs[2]="预计开工日";
			strs[3]="预计完工日";
			strs[4]="建议计划量";
			strs[5]="未规划数量";
			strs[6]="物料名称";
			strs[7]="物料规格";
			
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=strs[i];
				// The header text doubles as DataField, so the procedure must return columns named
				// exactly as these eight strings.
				myBoundColumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
			// The inner grid gets a fixed width of 820 pixels after Align is set.
			DataGridPro1.theDataGrid.Width=Unit.Pixel(820);		
		}
	}
}
