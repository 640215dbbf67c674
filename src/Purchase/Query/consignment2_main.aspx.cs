/*
 * Shows purchase order lines in a grid filled by a stored procedure: unfiltered on a first
 * request, then filtered by the leftkey and type that the left frame's submit puts in the query
 * string. Init builds the thirteen bound columns, and Page_Load decides which queries run.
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
	/// consignment2_main 的摘要说明。
	/// </summary>
	public class consignment2_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The connection is opened and closed inside each ShowQueryResult call, so a second call
		/// in the same request can reuse it.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// strs1 is the order key and strs2 the type. An empty value becomes a database null here,
		/// whereas the left page sends "0" instead.
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2)
		{
			
			SqlCommand myCommand = new SqlCommand("CG_consignment2_main_query", sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandTimeout = 360;
			
			myCommand.Parameters.Add("@ordernum", SqlDbType.NVarChar,9);
			if(strs1.Equals(""))
			{
				myCommand.Parameters["@ordernum"].Value = DBNull.Value;
			}
			else
			{
				myCommand.Parameters["@ordernum"].Value = strs1;
			}
			
			myCommand.Parameters.Add("@type", SqlDbType.Int,1);
			// The cast to object gives both branches of the conditional one type.
			myCommand.Parameters["@type"].Value = strs2.Equals("") ? (object)DBNull.Value : strs2;

			myCommand.Connection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();

			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			myReader.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// On a first request, the grid is filled with both parameters null. If leftkey is also
		/// present, the query runs again and that bind replaces the first. type must be present
		/// whenever leftkey is, because it is read without a null check. Both values are trimmed,
		/// so " A1 " is sent as "A1".
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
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
			this.Init += new System.EventHandler(this.consignment2_main_Init);
		}
		#endregion

		private void consignment2_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn boundColumn;
			string[] arrCaption = new string[]{ 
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
				// Header and DataField share the caption, so the result columns must be named
				// exactly like these captions.
				boundColumn.DataField = arrCaption[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			// Gives four widths for thirteen columns.
			DataGridPro1.szColumnsWidth="80,100,170,170";
		}
	}
}
