/*
 * Shows the detail lines of one receipt document of business code 7101 in a read-only grid. The
 * Init handler allocates strShowFileds with thirteen column names and adds one bound column per
 * name. On the first request only, Page_Load then overwrites the same slots with SQL select
 * expressions aliased to those names, so each query column fills its grid column. ShowDataGrid
 * renumbers the first column before binding.
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		completeincome_main_downShow 的摘要说明。
	/// </summary>
	public class completeincome_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Slot i holds a column name after Init and the matching select expression after
        /// DataGridPro_Init, so both lists must keep the same order.
        /// </summary>
        protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!this.IsPostBack)
            {
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    DataGridPro_Init(Request.QueryString["strNumber"]);
                }
                else
                {
                    // With no strNumber in the query string the grid is still built, using this
                    // fixed value as the document number filter.
                    DataGridPro_Init("*********");
                }
            }
        }

        /// <summary>
        /// 数据表格初始化函数
        /// </summary>
        /// <param name="strID">单据编号</param>
        private void DataGridPro_Init(string strID)
        {
            // Runs after the Init handler, which allocates the array; before Init the array would
            // still be null.
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[3] = "仓储库存_业务子表.物料编号";
            strShowFileds[4] = "变更后物料编号=''";
            strShowFileds[5] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[6] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[7] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[8] = "生产控制_已审订单.生产数量 as  制造数量";
            // Outstanding quantity is ordered minus received plus returned, with coalesce turning
            // missing joined values into 0; for example 100 ordered, 30 received and 5 returned
            // gives 75.
            strShowFileds[9] = "coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
            strShowFileds[10] = "仓储库存_业务子表.数量  as  入库数量";
            strShowFileds[11] = "物料档案_数量档案.辅助单位";
            strShowFileds[12] = "仓储库存_业务子表.辅助量 as  辅助量";

            string strSQL = "select  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSQL = strSQL + "," + strShowFileds[i];
            }
            // Only lines of business code 7101 with the given document number are selected; single
            // quotes in the number are doubled so it stays inside the SQL string literal.
            strSQL = strSQL + "  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join  生产控制_已审订单 on (生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号 and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join  仓储库存_表变数量 on(仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') where  仓储库存_业务子表.业务编号='7101'  and 仓储库存_业务子表.单据编号='" + strID.Replace("'", "''") + "'";

            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(strSQL, "仓储库存_业务子表");
            ShowDataGrid(db.theDataSet.Tables["仓储库存_业务子表"]);
        }

        /// <summary>
        /// 数据显示函数
        /// </summary>
        private void ShowDataGrid(DataTable DT)
        {
            // Replaces the first column, which the query fills with the order line number, by a
            // 1-based running index: three rows get 1, 2 and 3.
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so the Init handler is already subscribed when
			// base.OnInit raises the Init event.
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completeincome_main_downShow_Init);

		}
		#endregion

		private void completeincome_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
			// Thirteen widths, one per column added below, in the same order.
			DataGridPro1.szColumnsWidth="32,78,32,90,90,40,60,60,60,56,68,58,60";

            strShowFileds = new string[13];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "生产订单号";
            strShowFileds[2] = "行号";
            strShowFileds[3] = "物料编号";
            strShowFileds[4] = "变更后物料编号";
            strShowFileds[5] = "单位";
            strShowFileds[6] = "仓库编号";
            strShowFileds[7] = "批号";
            strShowFileds[8] = "制造数量";
            strShowFileds[9] = "未交数量";
            strShowFileds[10] = "入库数量";
            strShowFileds[11] = "辅助单位";
            strShowFileds[12] = "辅助量";

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn DGcolumn=new BoundColumn();
				DGcolumn.HeaderText=strShowFileds[i];
				DGcolumn.DataField=strShowFileds[i];
				if(i==0||i==1||i==2||i==6||i==10)
				{
					DGcolumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(DGcolumn);
			}
		}
	}
}
