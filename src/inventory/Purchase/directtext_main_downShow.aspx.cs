/*
 * Shows a read-only grid of receiving lines for one document, chosen by the strNumber query value.
 * The Init handler creates twelve BoundColumns, and each column's header and DataField are the
 * display names held in strShowFileds. On first load, DataGridPro_Init reuses that same array and
 * overwrites each entry with a select expression aliased to that name, so every result column
 * lands in its matching grid column. ShowDataGrid then renumbers the first column and binds the
 * table, which means the Init handler must run before Page_Load.
 */
using System;
using System.Data;
namespace brametra.inventory.Purchase
{
	/// <summary>
	/// directtext_main_downShow 的摘要说明。
	/// </summary>
	public class directtext_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
 
		#region 字段
		/// <summary>
		/// Shared by two methods: the Init handler allocates it and fills it with display names,
		/// and DataGridPro_Init replaces each entry with a SQL expression aliased to the same name.
		/// </summary>
		protected string[] strShowFileds ;
		#endregion
		#region 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检验登陆////////////////////////////////////////
			if(Session["uid"]==null||Session["uid"].ToString()=="")			
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,472);//重新根据浏览器更改宽度
			     
		   // 如在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				//取得编号
				if(Request.QueryString["strNumber"]!=null&&Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					// With no strNumber, a fixed literal id is queried so the grid is still built
					// and bound from whatever that id selects.
					DataGridPro_Init("*********");
				}
		     }
 
		}
		#endregion
		#region 私有方法
		private void DataGridPro_Init(string strID)
		{//控件的初始化，如果传值为""，则初始化为空表
			
            strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1]="仓储库存_业务子表.采购订单号 as 收料单号";
            strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[3]="仓储库存_业务子表.物料编号";
            strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
            // The left join returns null when no 仓储库存_表变数量 record matches, so each quantity is
            // coalesced to 0. For example, 到货 10, 退货 2 and no 验收 value give 10-2-0 = 8.
            strShowFileds[6]="coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量";
            strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[8]="仓储库存_业务子表.采购数量  as  验收数量";
            strShowFileds[9]="物料档案_数量档案.辅助单位";
            strShowFileds[10]="仓储库存_业务子表.辅助量 as  验收辅助量";
            strShowFileds[11]="仓储库存_业务子表.原因码";
			string strSql;
			// Joins entries 0 to GetUpperBound(0) with commas, which is 0 to 11 for twelve
			// entries.
			strSql="select   "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
				strSql=strSql+","+strShowFileds[i];

			// The comma join to 仓储库存_业务子表 is narrowed by the where clause to lines whose order
			// number and line match the purchase record, with business code '6301' and the
			// requested document. Doubling single quotes keeps strID inside its string literal.
			strSql=strSql+"  from  仓储库存_采购记录"
				+"  left outer join 仓储库存_表变数量  "
				+"  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号   "
				+ "  and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号  "
				+"  and 仓储库存_表变数量.数据表名='仓储库存_采购记录')    "
				+" LEFT OUTER JOIN  物料档案_数量档案 ON (仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号)  ,仓储库存_业务子表  "
				+"  where 仓储库存_业务子表.业务编号='6301' "
				+"  and  仓储库存_业务子表.采购订单号=仓储库存_采购记录.单据编号  "
				+"  and  仓储库存_业务子表.采购订单行号=仓储库存_采购记录.单据行号 "
				+" and 仓储库存_业务子表.单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSql,"仓储库存_业务子表");

			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务子表"]);		
		}
		private void ShowDataGrid(DataTable DT)
		{
			// Overwrites column 0, which was filled from 采购订单行号, with a running count from 1, so
			// three rows show 1, 2 and 3.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i.ToString();
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent must attach the Init handler before base.OnInit raises Init;
            // otherwise the columns and strShowFileds are never set up.
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.directtext_main_downShow_Init);

        }
        #endregion

		private void directtext_main_downShow_Init(object sender, System.EventArgs e)
		{
            //DataGridPro控件的初始化
            DataGridPro1.bAllowSelection=false;
            DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize=10000;
            // Twelve widths, one for each column built below, in strShowFileds order.
            DataGridPro1.szColumnsWidth="32,68,32,80,40,60,60,60,60,56,68,48";

            strShowFileds=new string[12];
            strShowFileds[0]="序号";
            strShowFileds[1]="收料单号";
            strShowFileds[2]="行号";
            strShowFileds[3]="物料编号";
            strShowFileds[4]="单位";
            strShowFileds[5]="仓库编号";
            strShowFileds[6]="在检量";
            strShowFileds[7]="批号";
            strShowFileds[8]="验收数量";
            strShowFileds[9]="辅助单位";
            strShowFileds[10]="验收辅助量";
            strShowFileds[11]="原因码";
		  //////////前台datagrid的初始化

            System.Web.UI.WebControls.BoundColumn dgCol;
            for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
            {
                dgCol=new System.Web.UI.WebControls.BoundColumn();
                dgCol.HeaderText=	strShowFileds[i];
                dgCol.DataField=strShowFileds[i];
                if((i==0)||(i==1)||(i==2)||(i==5)||(i==8))
                    dgCol.HeaderStyle.CssClass="MustFillItem";
                DataGridPro1.theDataGrid.Columns.Add(dgCol);
            }

		}
	}
}
