/*
 * Shows the purchase order lines linked to sales orders in a grid filled by a stored procedure.
 * The grid starts unfiltered on a first request and is then filtered by the leftkey and type that
 * the left frame's submit places in the query string. Init sets up fifteen bound columns, and
 * Page_Load picks which queries run.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment3_main 的摘要说明。
	/// </summary>
	public class consignment3_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each ShowQueryResult call opens and closes this connection, which allows two calls in
		/// one request.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// strs1 is the sales order key and strs2 the type. Empty values are sent as database
		/// nulls, unlike the "0" the left page sends.
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2)
		{
			
			SqlCommand myCommand = new SqlCommand("CG_consignment3_main_query", sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandTimeout = 360;
			
			myCommand.Parameters.Add("@salesordernum", SqlDbType.NVarChar,9);
			if(strs1.Equals(""))
			{
				myCommand.Parameters["@salesordernum"].Value = DBNull.Value;
			}
			else
			{
				myCommand.Parameters["@salesordernum"].Value = strs1;
			}
			
			myCommand.Parameters.Add("@type", SqlDbType.Int,1);
			// The object cast gives both branches of the conditional a common type.
			myCommand.Parameters["@type"].Value = strs2.Equals("") ? (object)DBNull.Value : strs2;

			myCommand.Connection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();

			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			myReader.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// A first request binds with both parameters null. When leftkey is present too, a second
		/// query runs and its bind replaces the first. type must accompany leftkey, because its
		/// value is read without a null check. Trimming turns " S7 " into "S7".
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				ShowQueryResult("","");
			}
			if(Request.QueryString["leftkey"] != null)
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.consignment3_main_Init);
		}
		#endregion

		private void consignment3_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn boundColumn;
			string[] arrCaption = new string[]{ 
				"销售订单行号",
				"采购订单号",
				"采购订单行号",
				"物料编号",
				"物料名称",
				"物料规格",
				"供应商简称",
				"采购单位",
				"预交日期",
				"采购量",
				"未入厂量",
				"已入厂量",
				"在检量",
				"已验收量",
				"状态"
			};
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			for (int i=0 ; i <= arrCaption.GetUpperBound(0) ; i++) 
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = arrCaption[i];
				// Since the caption is the DataField, the result columns must match these captions
				// exactly.
				boundColumn.DataField = arrCaption[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			// Gives six widths for fifteen columns.
			DataGridPro1.szColumnsWidth="80,80,80,100,170,170";
		}
	}
}
