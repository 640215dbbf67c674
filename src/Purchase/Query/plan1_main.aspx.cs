/*
 * Shows the lines for one document number from CG_plan1_main_query. Page_Load runs a no-key query
 * on first load and a keyed query whenever leftkey is in the query string, as posted from the left
 * frame. The Init handler adds nine bound columns first.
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
	/// plan1_main 继承于 System.Web.UI.Page
	/// </summary>
	public class plan1_main : System.Web.UI.Page
	{

		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); 
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowQueryResult(string strs1)
		{
			System.Data.SqlClient.SqlCommand oSqlCmd = new System.Data.SqlClient.SqlCommand("CG_plan1_main_query",sqlConnection1);
			oSqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
			oSqlCmd.CommandTimeout = 360;

			/* 增加存储过程的参数 */
			oSqlCmd.Parameters.Add("@docno", System.Data.SqlDbType.VarChar, 9);
			if(strs1.Equals(""))
			{
				oSqlCmd.Parameters["@docno"].Value = System.DBNull.Value;
			}
			else
			{
				oSqlCmd.Parameters["@docno"].Value = strs1;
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
			// This is checked on every request, so a first load with leftkey queries twice and
			// keeps the keyed result. Trimming makes a blank key behave like the first-load case.
			if (Request.QueryString["leftkey"]!=null)
			{
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim());
			}
		}

		#region Web Form 设计器生成的代码

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs first so plan1_main_Init is attached before base.OnInit
			// raises Init.
			this.InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.plan1_main_Init);
		}

		private void plan1_main_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn column;
			string[] headers = {"行号","物料编号","预开工日","预完工日","建议计划量","未规划数量","类型","物料名称","物料规格"};
			
			DataGridPro1.Align=  brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= (int)headers.GetUpperBound(0); i++)
			{
				column = new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=headers[i];
				// Each header is also its data field name, so all nine must match the result
				// columns exactly.
				column.DataField= headers[i] ;				
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
			this.DataGridPro1.theDataGrid.Width = 920;
		}


		#endregion
	}
}
