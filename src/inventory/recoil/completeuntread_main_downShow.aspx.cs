/*
 * Shows, as a read-only grid, the detail lines of one stored document of business code 7102,
 * joined with unit, production-order and quantity data. The Init handler runs first: it allocates
 * strShowFileds with twelve display names and adds one bound grid column per name. On the first
 * request only, Page_Load then calls DataGridPro_Init, which overwrites the same array with SQL
 * select expressions aliased to those names, runs the query and hands the table to ShowDataGrid.
 * The shared array and the matching aliases are what tie the columns to the data, so both lists
 * must keep the same order and names.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeuntread_main_downShow 的摘要说明。
	/// </summary>
	public partial class completeuntread_main_downShow : System.Web.UI.Page
	{
		#region 体验抽象方法
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))	{
				// A request without a logged-in user id is sent to the login page, and nothing
				// below runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			if(!Page.IsPostBack)  {
				if ((Request.QueryString["strNumber"]!=null)&&(Request.QueryString["strNumber"]!="")) {
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}	else	{		
					// With no document number in the query string, a fixed literal is queried
					// instead, so the grid is still built from whatever rows match it.
					DataGridPro_Init("*********");
				}
			}
		}
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7]="生产控制_已审订单.生产数量 as  制造数量";
			// Missing values count as zero; e.g. 生产数量 100, 到货数量 60 and 退货数量1 5 give 未交数量 100 - 60
			// + 5 = 45.
			strShowFileds[8]="coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
			strShowFileds[9]="仓储库存_业务子表.数量  as  退制数量";
			strShowFileds[10]="物料档案_数量档案.辅助单位";	
			strShowFileds[11]="仓储库存_业务子表.辅助量 as  辅助量";	
		
			
			
			string strSql="select  "+strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++) 
				strSql=strSql+","+strShowFileds[i];
			// Single quotes in the id are doubled so the value stays inside its string literal.
			strSql=strSql+"  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join  生产控制_已审订单 on (生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号 and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join  仓储库存_表变数量 on(仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') where  仓储库存_业务子表.业务编号='7102'  and 仓储库存_业务子表.单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务子表"]);
		}	
		private void ShowDataGrid(DataTable DT)	{// 表格数据源进行数据查询与之绑定
			for (int i=1;i<=DT.Rows.Count;i++) {
				// Column 0 (序号) first holds the order line number and is replaced here by the
				// 1-based row position, so the first row shows 1 and the third shows 3.
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion	
		protected override void OnInit(EventArgs e)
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
            this.Init += new System.EventHandler(this.completeuntread_main_downShow_Init);
		}


		private void completeuntread_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,78,32,90,40,60,60,60,56,68,58,60,60";
		
			// Allocated here because Init fires before Load; DataGridPro_Init later fills the same
			// twelve slots with select expressions.
			strShowFileds=new string[12];
			strShowFileds[0]="序号";
			strShowFileds[1]="生产订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="批号";
			strShowFileds[7]="制造数量";
			strShowFileds[8]="未交数量";
			strShowFileds[9]="退制数量";
			strShowFileds[10]="辅助单位";
			strShowFileds[11]="辅助量";
		
			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++) {
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strShowFileds[i];
				// DataField equals the header name, so each column binds to the result column that
				// DataGridPro_Init aliases with that name; unaliased entries 3 and 10 bind through
				// their plain column names.
				bc.DataField=strShowFileds[i];
				if ((i==0)|(i==1)|(i==2)|(i==5)|(i==9)) //根据需要进行字段加黑设置
				{
					bc.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
