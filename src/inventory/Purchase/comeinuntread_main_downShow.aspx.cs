/*
 * Shows the detail lines of one document as a read-only grid, selecting lines where business code
 * is '6102' and the document number comes from the "strNumber" query string. The Init handler runs
 * before Page_Load: it allocates strShowFileds, fills it with column names and adds one bound
 * column per name. On the first request, DataGridPro_Init overwrites the same ten slots with SQL
 * select expressions whose aliases match those names, runs the query and passes the table to
 * ShowDataGrid. ShowDataGrid renumbers the first column and binds the table. Init must allocate
 * the array before DataGridPro_Init writes into it.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	
	/// <summary>
	///		comeinuntread_main_downShow 的摘要说明。
	/// </summary>
	public class comeinuntread_main_downShow : System.Web.UI.Page
	{

		/// <summary>
		/// Starts with no columns; comeinuntread_main_downShow_Init adds one BoundColumn per entry
		/// of strShowFileds.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		//显示列的数组
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//用户登陆验证
			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Runs on every request, postbacks included, not only on the first load.
			UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 97);

			
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="") 
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else 
				{
					DataGridPro_Init("*********");
				}
			}
		}

	

		/// <summary>
		/// Each select expression's alias must equal the DataField name set in the Init handler, or
		/// that grid column has nothing to bind to. Slot 0 selects the purchase order line number,
		/// but ShowDataGrid overwrites it with a running count.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			//采购订单号就是收料单号
			
			//退料数量
			this.strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			this.strShowFileds[1]="仓储库存_业务子表.采购订单号 as 收料单号";
			this.strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			this.strShowFileds[3]="仓储库存_采购记录.到货日期  as   收料日期";
			this.strShowFileds[4]="仓储库存_业务子表.物料编号";
			this.strShowFileds[5]="仓储库存_业务子表.库存单位 as 单位";
			this.strShowFileds[6]="仓储库存_业务子表.调入仓库 as  仓库编号";
			// Null quantities count as 0, which also covers purchase records with no matching row
			// in the left-joined quantity table; e.g. arrived 100, returned 10, accepted 60 gives
			// 100-10-60 = 30.
			this.strShowFileds[7]="coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)  as  在检量";
			this.strShowFileds[8]="仓储库存_业务子表.采购数量  as  退料数量";
			this.strShowFileds[9]="仓储库存_业务子表.原因码";

			// Joins all ten entries, index 0 through GetUpperBound(0) = 9, into one
			// comma-separated select list.
			string strSQL="select  "+this.strShowFileds[0];
			for(int i=1;i<=this.strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL+ ","+strShowFileds[i];
			}

			// The purchase record is matched to the detail line on order number and line number,
			// and the quantity row must be tagged with the purchase record table name. Single
			// quotes in strID are doubled before it is placed in the literal.
			strSQL=strSQL+"  from 仓储库存_采购记录"
				+"  left outer join 仓储库存_表变数量 on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 "
				+"   and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号"
				+"  and 仓储库存_表变数量.数据表名='仓储库存_采购记录'),"
				+"仓储库存_业务子表 where 仓储库存_业务子表.业务编号='6102'"
				+" and  仓储库存_业务子表.采购订单号=仓储库存_采购记录.单据编号 "
				+" and  仓储库存_业务子表.采购订单行号=仓储库存_采购记录.单据行号 and 仓储库存_业务子表.单据编号='"+strID.Replace("'","''")+"'";
			
			DBZenberia DBZenberiaUtil = new DBZenberia();
			// The result is stored under the table name given here, and the next line reads it
			// back by that same name.
			DBZenberiaUtil.ExecuteSelectCommand(strSQL,"仓储库存_业务子表" );
			ShowDataGrid(DBZenberiaUtil.theDataSet.Tables["仓储库存_业务子表"] );

		}

		/// <summary>
		/// Writes 1, 2, 3… into column 0 (序号) of each row in order; an empty table binds an empty
		/// grid.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//填写序号
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i.ToString(); 
			}

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();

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
			this.Init += new System.EventHandler(this.comeinuntread_main_downShow_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Page_Load, which is why strShowFileds is allocated here rather than in
		/// DataGridPro_Init.
		/// </summary>
		private void comeinuntread_main_downShow_Init(object sender, System.EventArgs e)
		{
			//将DataGridPro的自动选中当前行功能关闭
			this.DataGridPro1.bAllowSelection =false;
			this.DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.PageSize=10000;


			//采购订单号就是收料单号
			//退料数量
			this.strShowFileds =new string[10];

			this.strShowFileds[0]="序号";
			this.strShowFileds[1]="收料单号";
			this.strShowFileds[2]="行号";
			this.strShowFileds[3]="收料日期";
			this.strShowFileds[4]="物料编号";
			this.strShowFileds[5]="单位";
			this.strShowFileds[6]="仓库编号";
			this.strShowFileds[7]="在检量";
			this.strShowFileds[8]="退料数量";
			this.strShowFileds[9]="原因码";
							
			//为DataGrid添加绑定字段
			System.Web.UI.WebControls.BoundColumn objBoundColumn;
			for(int i=0;i<=  this.strShowFileds.GetUpperBound(0); i++)
			{
				objBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				objBoundColumn.HeaderText =this.strShowFileds[i];
				objBoundColumn.DataField = this.strShowFileds[i];

				//设置标题栏字体颜色
				if(i==0 || i==1 || i==2 || i==8)
				{
					objBoundColumn.HeaderStyle.CssClass ="MustFillItem";
				}

				this.DataGridPro1.theDataGrid.Columns.Add(objBoundColumn);

			}
		}

	}
}
