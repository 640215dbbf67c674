/*
 * Shows the line items of one sales order in a read-only grid. Page_Load takes the order number
 * that the list page put in Session, moves it into ViewState and calls ShowAll. ShowAll runs a
 * parameterised query and then turns stock flags, warehouse codes and status codes into readable
 * labels before binding. The grid columns are built in Init, and their DataField names must match
 * the aliases in the query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	public class querystatus_saleordershow_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		

		/// <summary>
		/// Returns the trimmed warehouse name for a code, or null when no row matches. It closes
		/// and reopens the shared connection, so ShowAll closes that connection before the row loop
		/// calls this method.
		/// </summary>
		private string GetNameByDepotID(string strDepotID)
		{
			string s=null;
			System.Data.SqlClient.SqlCommand MyCommand=new SqlCommand();
			MyCommand.Connection = sqlConnection1;		

			sqlConnection1.Close();
			sqlConnection1.Open();

			MyCommand.CommandText="select  仓库名称  from  仓储库存_仓库编号  where  仓库编号=@strDepotID";
			MyCommand.Parameters.Add("@strDepotID",strDepotID);
			SqlDataReader MyReader= MyCommand.ExecuteReader();
			if(MyReader.Read())
			{
				s=MyReader[0].ToString().Trim();
			}
			MyReader.Close();
			sqlConnection1.Close();

			return s;
		}


		private void ShowAll()
		{
			string[] fieldsname;
			System.Data.SqlClient.SqlCommand MyCommand = new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataAdapter MyDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
			MyDataAdapter1.SelectCommand = MyCommand;
			MyCommand.Connection = sqlConnection1;
			

			sqlConnection1.Open();

			

			// There are 22 select expressions, joined by commas in the loop below. Grid column
			// order comes from the Init method and not from this list, since columns bind by
			// DataField name. Unit price and quantity, and the two date columns, appear in a
			// different order in the grid.
			fieldsname = new string[22];		
			fieldsname[0]="行号";

			fieldsname[1]="销售订单_订单子表.库存";
			fieldsname[2]="销售订单_订单子表.物料编号";
			fieldsname[3]="客户物料编号";
			fieldsname[4]="物料名称";
			fieldsname[5]="物料规格";

			fieldsname[6]="预出仓库";
			fieldsname[7]="销售订单_订单子表.销售单位  as  单位";
			fieldsname[8]="折扣率";

			fieldsname[9]="销售订单_订单子表.单价  as 不含税单价";
			fieldsname[10]="数量";
			fieldsname[11]="销售订单_订单子表.金额   as  不含税金额";
			fieldsname[12]="税率";
			fieldsname[13]="产品配制";
			fieldsname[14]="原因码";

			fieldsname[15]="含税单价";
			fieldsname[16]="税额";
			fieldsname[17]="价税合计";

			fieldsname[18]="DATENAME(yyyy, 预出货日) + '-' + DATENAME(mm,预出货日) + '-' + DATENAME(day, 预出货日)  AS  预出货日";
			fieldsname[19]="DATENAME(yyyy, 预完工日) + '-' + DATENAME(mm, 预完工日) + '-' + DATENAME(day, 预完工日)  AS  预完工日";
			fieldsname[20]="状态";
			fieldsname[21]="备注";

			
			MyCommand.CommandText=@"select "+fieldsname[0];
			for(int i=1;i<=fieldsname.GetUpperBound(0);i++)
				MyCommand.CommandText= MyCommand.CommandText +","+fieldsname[i];
			MyCommand.CommandText +=" FROM  销售订单_订单子表 INNER JOIN  物料档案_基本档案 ON 销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号  where  销售订单号=@strSaleOrderID";
			// ViewState must already hold the order number. Page_Load sets it just before this
			// call.
			MyCommand.Parameters.Add("@strSaleOrderID",ViewState["strSaleOrderIDBelow"].ToString());

			

		
			DataSet MyDataSet1=new DataSet();
			DataTable tblShowBom;

			MyDataAdapter1.Fill(MyDataSet1);
			tblShowBom = MyDataSet1.Tables[0];
			sqlConnection1.Close();

			for(int i=0;i<tblShowBom.Rows.Count;i++)
			{
				if(tblShowBom.Rows[i]["库存"].ToString()=="S")
					tblShowBom.Rows[i]["库存"]="S.库存";
				else if(tblShowBom.Rows[i]["库存"].ToString()=="N")
					tblShowBom.Rows[i]["库存"]="N.非库存";

				

				// A non-blank code "W1" becomes "W1.<name>". When no name is found, concatenating
				// null gives just "W1.".
				if(tblShowBom.Rows[i]["预出仓库"].ToString()!="")
				{
					string strCode=tblShowBom.Rows[i]["预出仓库"].ToString().Trim()+"."+GetNameByDepotID(tblShowBom.Rows[i]["预出仓库"].ToString().Trim());
					tblShowBom.Rows[i]["预出仓库"]=strCode;
				}
				
				// Unlike the list page, this page trims every status before comparing. Codes that
				// are not listed stay unchanged.
				if(tblShowBom.Rows[i]["状态"].ToString().Trim()=="NA")
					tblShowBom.Rows[i]["状态"]="NA.未审核";
				else if(tblShowBom.Rows[i]["状态"].ToString().Trim()=="OP")
					tblShowBom.Rows[i]["状态"]="OP.已审核";
				else if(tblShowBom.Rows[i]["状态"].ToString().Trim()=="PE")
					tblShowBom.Rows[i]["状态"]="PE.保留";
				else if(tblShowBom.Rows[i]["状态"].ToString().Trim()=="SH")
					tblShowBom.Rows[i]["状态"]="SH.出货未完";
				else if(tblShowBom.Rows[i]["状态"].ToString().Trim()=="CL")
					tblShowBom.Rows[i]["状态"]="CL.已关闭";
			
			
			}

			DataGridPro1.DataSource = tblShowBom; 
			DataGridPro1.DataBind();



			



		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null) ||  (Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Column widths are set only on the first load.
			if(!IsPostBack)
			{				
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,272);

			
			}
			// The Session key is removed once it has been read. Only the first request after a
			// double-click runs the query, and the order number then stays in ViewState for this
			// page.
			if(Session["strSaleOrderIDBelow"]!=null)
			{
				ViewState.Add("strSaleOrderIDBelow",Session["strSaleOrderIDBelow"].ToString());
				Session.Remove("strSaleOrderIDBelow");
				ShowAll();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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
									
			this.Init += new System.EventHandler(this.querystatus_quoteid_below_Init);

		}
		#endregion

		/// <summary>
		/// The grid is read-only. Both multi-selection and selection are turned off, and one bound
		/// column is added for each field name.
		/// </summary>
		private void querystatus_quoteid_below_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn boundCol;
			string[] field=new string[22];
	

			field[0]="行号";

			field[1]="库存";
			field[2]="物料编号";
			field[3]="客户物料编号";
			field[4]="物料名称";
			field[5]="物料规格";

			field[6]="预出仓库";
			field[7]="单位";
			field[8]="折扣率";

			field[9]="数量";
			field[10]="不含税单价";
			field[11]="不含税金额";
			field[12]="税率";
			field[13]="产品配制";
			field[14]="原因码";
	
			field[15]="含税单价";
			field[16]="税额";
			field[17]="价税合计";
			
			field[18]="预完工日";
			field[19]="预出货日";
			field[20]="状态";
			field[21]="备注";

		
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection=false;

			for(int i=0;i<=field.GetUpperBound(0);i++)
			{	
				
				boundCol=new BoundColumn();			//构造一BoundColumn（数据绑定类）
				boundCol.HeaderText=field[i];
				boundCol.DataField=field[i];		//数据字段与表列之间一一对应
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
			
		}
	}
}
