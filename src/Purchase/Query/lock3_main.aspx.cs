/*
 * Shows, in the main frame, the rows the CG_lock3_main_query stored procedure returns for one
 * purchase order, in an eleven-column DataGridPro. The first request lists with a NULL key. A
 * request carrying leftkey, as lock3_left sends when a row is picked, lists the rows for that
 * order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Purchase.Query
{
	public class lock3_main : System.Web.UI.Page
	{
		#region Init
		/// <summary>
		/// Initialize the DataGridPro
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lock3_main_Init(object sender, System.EventArgs e)
		{		
			string[] strHeader={"行号","物料编号","销售订单号","销售订单行号","供应商简称","单位","审核日期","预交日期","采购数量","物料名称","物料规格"};
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			for (int i=0;i<=strHeader.GetUpperBound(0);i++) 
			{
				System.Web.UI.WebControls.BoundColumn column=new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=strHeader[i];
				// Each column binds to a result field named exactly like its header, so the
				// procedure's column names must match these strings.
				column.DataField=strHeader[i];
				DataGridPro1.theDataGrid.Columns.Add(column);	
			}		
			DataGridPro1.theDataGrid.Width=1120;
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.lock3_main_Init);
		}
		#endregion

		#region Query Method
		/// <summary>
		/// 加锁管理查询
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void ShowQueryResult(string strs1)
		{
			SqlCommand sqlSelectCommand1=new SqlCommand("CG_lock3_main_query",sqlConnection1);
			sqlSelectCommand1.CommandType=CommandType.StoredProcedure;
			sqlSelectCommand1.CommandTimeout=360;

			sqlSelectCommand1.Parameters.Add("@docno",SqlDbType.NVarChar,9);
			if (strs1.Equals(""))
			{
				// An empty key becomes DBNull here, while the left frame sends "0" for empty
				// bounds; the parameter holds up to 9 characters.
				sqlSelectCommand1.Parameters["@docno"].Value=System.DBNull.Value;
			} 
			else
			{
				sqlSelectCommand1.Parameters["@docno"].Value=strs1;
			}

			sqlSelectCommand1.Connection.Open();
			SqlDataReader dataReader=sqlSelectCommand1.ExecuteReader();
			this.DataGridPro1.DataSource=dataReader;
			this.DataGridPro1.DataBind();
			dataReader.Close();
			sqlSelectCommand1.Connection.Close();
		}
		#endregion

		#region Page_Load使用方式
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Runs on every first request, so the grid is filled even before a row is picked.
				ShowQueryResult("");
			}

			//刷新页面时，显示刷新时的记录
			if (Request.QueryString["leftkey"]!=null)
			{
				// The key is trimmed first; when a first request also carries leftkey, both
				// queries run and the keyed one binds last.
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim());
			}
		}
		#endregion

		protected brametra.CustomControl.DataGridPro DataGridPro1;
	}
}
