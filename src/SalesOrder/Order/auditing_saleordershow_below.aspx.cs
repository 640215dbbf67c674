/*
 * Shows the detail lines of one sales order in a grid. Page_Load takes the order number from
 * Session["strSaleOrderIDBelow"], which auditing_main sets on double-click, moves it into view
 * state, removes it from the session, and then calls ShowAll. ShowAll loads the lines for that
 * number and rewrites stock flags, warehouse numbers and the 'NA' status as display texts before
 * binding.
 */
namespace brametra.SalesOrder.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
			
	public class auditing_saleordershow_below : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Returns the trimmed warehouse name for a number, or null when no row matches.
		/// </summary>
		private string GetNameByDepotID(string strDepotID)
		{
			string strName=null;

			SqlCommand theCommand = new SqlCommand();
			theCommand.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			theCommand.CommandText = "select  仓库名称  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
			theCommand.Parameters.AddWithValue("@DepotID", strDepotID);
			SqlDataReader theReader = theCommand.ExecuteReader();
			if(theReader.Read() == true)
			{
				strName = theReader[0].ToString().Trim();
			}
			theReader.Close();
			sqlConnection1.Close();

			return strName;
		}

		private void ShowAll()
		{
			DataSet theDataSet = new DataSet();
			DataTable theTable;
			SqlDataAdapter theDataAdapter = new SqlDataAdapter();
			SqlCommand theCommand = new SqlCommand();
			theDataAdapter.SelectCommand = theCommand;
			theCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			string[] arrField;
			arrField = new string[22];
			arrField[0] = "行号";
			arrField[1] = "销售订单_订单子表.库存";
			arrField[2] = "销售订单_订单子表.物料编号";
			arrField[3] = "客户物料编号";
			arrField[4] = "物料名称";
			arrField[5] = "物料规格";
			arrField[6] = "预出仓库";
			arrField[7] = "销售订单_订单子表.销售单位  as  单位";
			arrField[8] = "折扣率";
			arrField[9] = "销售订单_订单子表.单价  as 不含税单价";
			arrField[10] = "数量";
			arrField[11] = "销售订单_订单子表.金额   as  不含税金额";
			arrField[12] = "税率";
			arrField[13] = "产品配制";
			arrField[14] = "原因码";
			arrField[15] = "含税单价";
			arrField[16] = "税额";
			arrField[17] = "价税合计";
			arrField[18] = "DATENAME(yyyy, 预出货日) + '-' + DATENAME(mm,预出货日) + '-' + DATENAME(day, 预出货日)  AS  预出货日";
			arrField[19] = "DATENAME(yyyy, 预完工日) + '-' + DATENAME(mm, 预完工日) + '-' + DATENAME(day, 预完工日)  AS  预完工日";
			arrField[20] = "状态";
			arrField[21] = "备注";

			// Select order does not decide grid order, because columns bind by DataField name; a
			// qualified field such as 销售订单_订单子表.库存 arrives under its plain name 库存, and aliases
			// supply the other names.
			theCommand.CommandText = "select " + arrField[0];
			for(int i=1;i<=arrField.GetUpperBound(0);i++)
			{
				theCommand.CommandText += "," + arrField[i];
			}
			theCommand.CommandText +=" FROM  销售订单_订单子表 INNER JOIN  物料档案_基本档案 ON 销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号  where  销售订单号=@SaleOrderID";
			// ShowAll reads the order number from view state, which Page_Load stores just before
			// calling it.
			theCommand.Parameters.AddWithValue("@SaleOrderID", this.ViewState["strSaleOrderIDBelow"].ToString());
		    
			theDataAdapter.Fill(theDataSet);
			theTable = theDataSet.Tables[0];
			sqlConnection1.Close();

			for(int i=0;i<theTable.Rows.Count; i++)
			{
				
				// Only the exact codes "S" and "N" get labels; any other value, including one with
				// trailing spaces, is shown unchanged.
				if(theTable.Rows[i]["库存"].ToString()=="S")
				{
					theTable.Rows[i]["库存"]="S.库存";
				}
				else if(theTable.Rows[i]["库存"].ToString()=="N")
				{
					theTable.Rows[i]["库存"]="N.非库存";
				}
				
				// A non-empty warehouse number becomes "number.name"; when no name is found the
				// null adds nothing, so number W1 shows as "W1.".
				if(theTable.Rows[i]["预出仓库"].ToString()!="")
				{
					string strDepot = theTable.Rows[i]["预出仓库"].ToString().Trim()+ "."+GetNameByDepotID(theTable.Rows[i]["预出仓库"].ToString().Trim());
					theTable.Rows[i]["预出仓库"] = strDepot;
				}
				if(theTable.Rows[i]["状态"].ToString().Trim()=="NA")
				{
					theTable.Rows[i]["状态"]="NA.未审核";
				}
			}
			
			DataGridPro1.DataSource = theTable;
			DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 272);
			}

			// The session value is consumed once, so ShowAll runs only on requests where a new
			// order number has arrived.
			if(Session["strSaleOrderIDBelow"] != null)
			{
				this.ViewState.Add("strSaleOrderIDBelow",Session["strSaleOrderIDBelow"].ToString());
				Session.Remove("strSaleOrderIDBelow");
				ShowAll();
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
			this.Init += new System.EventHandler(this.auditing_quoteid_below_Init);
		}
		#endregion

		/// <summary>
		/// Columns are added in Init on every request, in display order: 数量 comes before 不含税单价 and
		/// 预完工日 before 预出货日, unlike the query, and both selection flags are set to false.
		/// </summary>
		private void auditing_quoteid_below_Init(object sender, System.EventArgs e)
		{
			string[] arr_strField;

			arr_strField = new string[22];
			arr_strField[0] = "行号";
			arr_strField[1] = "库存";
			arr_strField[2] = "物料编号";
			arr_strField[3] = "客户物料编号";
			arr_strField[4] = "物料名称";
			arr_strField[5] = "物料规格";
			arr_strField[6] = "预出仓库";
			arr_strField[7] = "单位";
			arr_strField[8] = "折扣率";
			arr_strField[9] = "数量";
			arr_strField[10] = "不含税单价";
			arr_strField[11] = "不含税金额";
			arr_strField[12] = "税率";
			arr_strField[13] = "产品配制";
			arr_strField[14] = "原因码";
			arr_strField[15] = "含税单价";
			arr_strField[16] = "税额";
			arr_strField[17] = "价税合计";		
			arr_strField[18] = "预完工日";
			arr_strField[19] = "预出货日";
			arr_strField[20] = "状态";
			arr_strField[21] = "备注";


			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			for(int i=0;i<=arr_strField.GetUpperBound(0);i++)
			{
				//自动添加BoundColumn
				System.Web.UI.WebControls.BoundColumn newColumn = new BoundColumn();
				newColumn.HeaderText = arr_strField[i];
				newColumn.DataField = arr_strField[i];

				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}
		}


	}
}
