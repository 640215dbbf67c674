/*
 * Shows purchase-order lines for a material in a grid, through the stored procedure
 * CG_consignment1_main_query. On the first load it queries with both parameters null. When the
 * left frame submits with leftkey and type in the query string, it queries again for that material
 * and type. The columns are built at Init.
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

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment1_main 的摘要说明。
	/// </summary>
	public class consignment1_main : System.Web.UI.Page
	{
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowQueryResult(string strs1 ,string strs2)
		{
			SqlCommand sqlCommand1 =new SqlCommand("CG_consignment1_main_query",sqlConnection1);
			sqlCommand1.CommandType = System.Data.CommandType.StoredProcedure;
			sqlCommand1.CommandTimeout = 360;
			sqlCommand1.Parameters.Add("@materialnum",System.Data.SqlDbType.VarChar,20);
			if (strs1.Equals(""))
			{
				// Unlike the left frame, which sends "0", an empty value here becomes DBNull.
				sqlCommand1.Parameters["@materialnum"].Value = System.DBNull.Value;
			}
			else
			{
				sqlCommand1.Parameters["@materialnum"].Value = strs1;
			}
			sqlCommand1.Parameters.Add("@type",System.Data.SqlDbType.Int);
			if (strs2.Equals(""))
			{
				sqlCommand1.Parameters["@type"].Value = System.DBNull.Value;
			}
			else
			{
				sqlCommand1.Parameters["@type"].Value = strs2;
			}
			sqlCommand1.Connection.Open();
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			this.DataGridPro1.DataSource=sqlDataReader1;
			this.DataGridPro1.DataBind();
			sqlDataReader1.Close();
			sqlCommand1.Connection.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Passing empty strings makes both parameters DBNull on the initial load.
				ShowQueryResult("","");
			}

			// A request carrying leftkey must also carry type, because type is read without a null
			// check. If both the first load and leftkey apply, the second bind replaces the first.
			if (Request.QueryString["leftkey"] != null)
			{
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim(),Request.QueryString["type"].ToString().Trim());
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.consignment1_main_Init);
		}
		#endregion

		private void consignment1_main_Init(object sender, EventArgs e)
		{
			BoundColumn myBoundColumn;
			// The headers double as data fields, so the procedure's result columns must use these
			// exact names, all eleven of them.
			string[] myStr={"采购订单号","采购订单行号","供应商简称","采购单位","预交日期","采购量","未入厂量","已入厂量","在检量","已验收量","状态" };
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= myStr.GetUpperBound(0); i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = myStr[i];
				myBoundColumn.DataField = myStr[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
