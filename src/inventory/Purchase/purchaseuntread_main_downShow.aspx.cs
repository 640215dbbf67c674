/*
 * Shows the detail lines of one document as a read-only grid, chosen by the strNumber query
 * string. The Init handler builds twelve bound grid columns from the header names in
 * strShowFileds, and it runs before Page_Load. On first load, DataGridPro_Init reuses the same
 * array slots for SQL select expressions. Their output column names must equal those header names
 * so that each BoundColumn finds its DataField. ShowDataGrid then renumbers the rows and binds
 * them. A request without a session uid is sent to the login page before any query runs.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	public class purchaseuntread_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Has twelve entries, allocated in the Init handler. Entry i starts as the header and
		/// DataField of column i. On first load it becomes the select expression whose result
		/// column has that same name, for example "仓储库存_业务子表.物料编号" with no alias, which keeps the
		/// name 物料编号.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Runs on every request, postbacks included, and before any binding.
			UIUtil.ResetDataGridColumnWidth(DataGridPro1, 476);

			if(!this.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="" )
				{
					DataGridPro_Init(Request.QueryString["strNumber"]) ;
				}
				else
				{
					// Without a strNumber value, a fixed literal is passed as the document number,
					// so the grid is still built from the same query.
					DataGridPro_Init("*********") ;
				}
			}
		}

		/// <summary>
		/// Joins rows of 仓储库存_业务子表 with 业务编号 '6303' to purchase order lines by order number and
		/// line number. The left joins keep a line even when it has no quantity or unit-data row.
		/// Single quotes in the document number are doubled before it goes into the SQL text.
		/// </summary>
		private void DataGridPro_Init(string strID)                   //   明细网格的初始化方法
		{
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号" ;
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 采购订单号" ;
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号" ;
			strShowFileds[3]="仓储库存_业务子表.物料编号" ;
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位" ;
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号"; 
			// coalesce turns a missing left-joined quantity into 0. For example, 验收数量1 = 10 with
			// no 在检数量1 gives 10 - 0 = 10.
			strShowFileds[6]="coalesce(仓储库存_表变数量.验收数量1,0)-coalesce(仓储库存_表变数量.在检数量1,0)   as   验收数量";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="仓储库存_业务子表.采购数量  as  验退数量";
			strShowFileds[9]="物料档案_数量档案.辅助单位" ;
			strShowFileds[10]="仓储库存_业务子表.辅助量 as  验退辅助量" ;
			strShowFileds[11]="仓储库存_业务子表.原因码" ;
			
			// Joins the twelve expressions with commas in index order, so the result columns come
			// back in the grid's column order.
			string strSqlCommand="select  "+strShowFileds[0] ;
			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++) 
			{
				strSqlCommand=strSqlCommand+","+strShowFileds[i];
			}
			strSqlCommand=strSqlCommand+"  from 采购进货_订单子表  left outer join 仓储库存_表变数量 on (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号   and  采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号  and 仓储库存_表变数量.数据表名='采购进货_订单子表')  left outer join 物料档案_数量档案 on (物料档案_数量档案.物料编号=采购进货_订单子表.物料编号) ,仓储库存_业务子表 where 仓储库存_业务子表.业务编号='6303' and  仓储库存_业务子表.采购订单号=采购进货_订单子表.采购订单号  and  仓储库存_业务子表.采购订单行号=采购进货_订单子表.采购订单行号 and 仓储库存_业务子表.单据编号='"+strID.Replace("'","''")+"'";
			
			DBZenberia objDBZenberia =new DBZenberia() ;
			objDBZenberia.ExecuteSelectCommand(strSqlCommand, "仓储库存_业务子表");
			ShowDataGrid(objDBZenberia.theDataSet.Tables["仓储库存_业务子表"]);

		}

		/// <summary>
		/// Replaces the 序号 value each row got from the query with its 1-based position, so three
		/// rows become 1, 2, 3. The whole table is then bound.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//***********下面语句为手工添加序号列***************
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				(DT.Rows[i-1])["序号"]=i;
			}
			//***********上面语句为手工添加序号列***************

			DataGridPro1.DataSource=DT ;                                            ;
			DataGridPro1.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseuntread_main_downShow_Init);

		}
		#endregion

		/// <summary>
		/// Attached by InitializeComponent inside OnInit, so it runs before Page_Load and the array
		/// and columns exist by then. The twelve widths in szColumnsWidth line up with the twelve
		/// columns added below.
		/// </summary>
		private void purchaseuntread_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;                                                                   // 不允许编辑or删除
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000 ;                                                                         // 设置每页容纳记录数 
			DataGridPro1.szColumnsWidth="32,80,32,80,40,60,60,60,60,56,68,48";             // 网格各个列的显示宽度                          
			
			strShowFileds=new string[12] ;                                                                        // 设置网格各列的显示标题
			strShowFileds[0]="序号";
			strShowFileds[1]="采购订单号"; 
			strShowFileds[2]="行号"; 
			strShowFileds[3]="物料编号"; 
			strShowFileds[4]="单位"; 
			strShowFileds[5]="仓库编号"; 
			strShowFileds[6]="验收数量"; 
			strShowFileds[7]="批号"; 
			strShowFileds[8]="验退数量";
			strShowFileds[9]="辅助单位"; 
			strShowFileds[10]="验退辅助量" ;
			strShowFileds[11]="原因码" ;

			int i;
			for(i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bcol=new BoundColumn();
				bcol.HeaderText=strShowFileds[i];
				bcol.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(bcol);
			}						



		}
	}
}
