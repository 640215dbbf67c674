/*
 * Lists receipt and purchase rows for a material number range in a sixteen-column grid, using the
 * CG_test_query stored procedure. The first request binds with empty inputs. Whenever session
 * holds the start, end and type values written by test_middle's Query, it binds those and removes
 * all three, so each submitted search runs once. Row selection is turned off.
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
	public class test_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
	
		/// <summary>
		/// 显示查询结果
		/// </summary>
		/// <param name="startmaterialnum"></param>
		/// <param name="endmaterialnum"></param>
		/// <param name="type"></param>
		private void ShowQueryResult(string startmaterialnum,string endmaterialnum,string type)
		{
			//***********************调用test_query***********************************
			///调用存储过程test_query
			SqlCommand sqlCommand1=new SqlCommand("CG_test_query",sqlConnection1);

			sqlCommand1.CommandType=CommandType.StoredProcedure;
			sqlCommand1.CommandTimeout = 360;

            sqlCommand1.Parameters.Add("@startmaterialnum", SqlDbType.NVarChar, 20);

			// Empty bounds are sent as "0". The size of 20 caps longer material numbers.
			if(startmaterialnum.Equals(""))
			{
				sqlCommand1.Parameters["@startmaterialnum"].Value="0";
			}
			else
			{
				sqlCommand1.Parameters["@startmaterialnum"].Value=startmaterialnum;
			}
			

            sqlCommand1.Parameters.Add("@endmaterialnum", SqlDbType.NVarChar, 20);

			if(endmaterialnum.Equals(""))
			{
				sqlCommand1.Parameters["@endmaterialnum"].Value="0";
			}
			else
			{
				sqlCommand1.Parameters["@endmaterialnum"].Value=endmaterialnum;
			}

			//1--待检 2--待入 3--在途 4--采购单号
			sqlCommand1.Parameters.Add("@type",SqlDbType.Char,1);
			// The type arrives as the text of SelectedIndex + 1 from test_middle, so the third
			// radio item (index 2) gives "3". The first request passes an empty string.
			sqlCommand1.Parameters["@type"].Value=type;



			sqlCommand1.Connection.Open();
			SqlDataReader sqlDataReader1;
			sqlDataReader1=sqlCommand1.ExecuteReader();
			
			///显示数据
			DataGridPro1.DataSource=sqlDataReader1;
			DataGridPro1.DataBind();
			sqlDataReader1.Close();
			
			sqlCommand1.Connection.Close();
			//***********************调用test_query***********************************
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// This runs before the session check, so a first request that also has session
				// values queries twice and shows the session result.
				ShowQueryResult("","","");
			}

			// All three keys must be present. If any one is missing, none of them is used or
			// cleared.
			if(Session["mystartMaterialNum"]!=null&&Session["myendMaterialNum"]!=null&&Session["mytype"]!=null)
			{
				this.ViewState["mytype"] = Session["mytype"].ToString();
				ShowQueryResult(Session["mystartMaterialNum"].ToString(),Session["myendMaterialNum"].ToString(),Session["mytype"].ToString());
				Session["mystartMaterialNum"]=null;
				Session["myendMaterialNum"]=null;
				Session["mytype"]=null;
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
			this.Init+=new EventHandler(test_main_Init);
		}
		#endregion
		private void test_main_Init(object sender, EventArgs e)
		{
			BoundColumn myBoundColumn;
			string[] strs;

			// 为datagrid1增加表头

			strs=new String[16];
			strs[0]="物料编号";
			strs[1]="物料名称";
			strs[2]="物料规格";
			strs[3]="采购单号";
			strs[4]="采购单行号";
			strs[5]="收料单号";
			strs[6]="收料行号";
			strs[7]="销售订单号";
			strs[8]="销售订单行号";
			strs[9]="收料日期";
			strs[10]="供应商简称";
			strs[11]="采购单位";
			strs[12]="到货数量";
			strs[13]="退货数量";
			strs[14]="在检数量";
			strs[15]="已验收量";

			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=strs[i];
				// DataField equals the header text, so the procedure's result columns must use
				// these sixteen names exactly.
				myBoundColumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}

            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.bAllowSelection = false;		
		}
	}
}
