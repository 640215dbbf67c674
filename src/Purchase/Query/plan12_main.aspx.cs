/*
 * Shows the rows for one key from CG_plan12_main_query in the main frame. Page_Load queries with
 * no key on first load and queries again whenever leftkey is in the query string. The Init handler
 * builds the seven columns beforehand.
 */
namespace brametra.Purchase.Query
{
	// C# using block
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// plan12_main 继承于 System.Web.UI.Page
	/// </summary>
	public class plan12_main : System.Web.UI.Page
	{

		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); 
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowQueryResult(string strs1)
		{
			System.Data.SqlClient.SqlCommand oSqlCmd = new System.Data.SqlClient.SqlCommand("CG_plan12_main_query",sqlConnection1);
			oSqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
			oSqlCmd.CommandTimeout = 360;

			/* 增加存储过程的参数 */
			oSqlCmd.Parameters.Add("@num", System.Data.SqlDbType.VarChar, 20);
			if(strs1.Equals(""))
			{
				oSqlCmd.Parameters["@num"].Value = System.DBNull.Value;
			}
			else
			{
				oSqlCmd.Parameters["@num"].Value = strs1;
			}


			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myDataReader = oSqlCmd.ExecuteReader();
			this.DataGridPro1.DataSource = myDataReader;
			this.DataGridPro1.DataBind();
			myDataReader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( !IsPostBack ) 
			{
				ShowQueryResult("");
			}			
			// This runs on every request, even after the first-load query, so a first load that
			// carries leftkey ends up showing the keyed rows. Trimming turns a blank key into the
			// DBNull case.
			if (Request.QueryString["leftkey"]!=null)
			{
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim());
			}
		}

		#region Web Form 设计器生成的代码

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit, which raises Init, so plan12_main_Init
			// is attached in time.
			this.InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.plan12_main_Init);
		}

		private void plan12_main_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn column;
			string[] headers = {"销售订单号","行号","审核日期","完工日期","建议计划量","未规划数量","类型"};
			
			DataGridPro1.Align=  brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= (int)headers.GetUpperBound(0); i++)
			{
				column = new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=headers[i];
				// The header text is also the data field, so the procedure must return columns
				// under these exact names.
				column.DataField= headers[i] ;				
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
			this.DataGridPro1.theDataGrid.Width = 850;
		}


		#endregion
	}
}
