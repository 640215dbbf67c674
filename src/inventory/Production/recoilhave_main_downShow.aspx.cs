/*
 * Shows, read-only, the line items of one stock document whose business code is '8101', chosen by
 * the strNumber query string. The page's Init handler builds eleven grid columns with fixed data
 * fields. Page_Load, on first request and only for a logged-in user, builds one SQL select whose
 * column aliases match those data fields, runs it and binds the result to the grid. The Init
 * handler must run first because it also allocates the strShowFileds array that the query builder
 * fills.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Production
{
	/// <summary>
	/// recoilhave_main_downShow 的摘要说明。
	/// </summary>
	public class recoilhave_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the eleven column names in the Init handler, then slots 0 to 9 are overwritten
		/// with SQL select expressions in DataGridPro_Init; the columns keep their own copies of
		/// the names, so this overwrite does not change them.
		/// </summary>
		protected string[] strShowFileds;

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
			this.Init += new System.EventHandler(this.recoilhave_main_downShow_Init);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty Session["uid"] sends the user to the login page and ends the
			// response before any query runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// Without a document number a fixed asterisk string is passed instead, so the same
				// query still runs and the grid is still bound.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
					DataGridPro_Init(Request.QueryString["strNumber"]);
				else
					DataGridPro_Init("*********");
			}
		}

		/// <summary>
		/// Builds the select list from strShowFileds, joins the stock lines to stock quantities,
		/// material units, quota lines and approved production orders, and filters on the document
		/// number strID.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0] = "仓储库存_业务子表.物料编号";
            strShowFileds[1] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[2] = "coalesce(仓储库存_物料数量.现有数量,0) as  现存量";
            // Unissued quantity is the quota line's required quantity minus the sum of issued
            // quantities over batch rows that match material, batch, warehouse, sales order and
            // line, and production order and line; for example 100 required with batch rows of 30
            // and 20 gives 50. A null or empty quota batch number is compared as a fixed asterisk
            // string.
            strShowFileds[3] = "coalesce(生产控制_限额领料.应领数量,0)-coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and 生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and 生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)  未领量";
            strShowFileds[4] = "coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and 生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and 生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)  已领料量";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7] = "仓储库存_业务子表.采购数量  as  领料数量";
			strShowFileds[8] = "物料档案_数量档案.辅助单位";
			strShowFileds[9] = "仓储库存_业务子表.辅助量 as  辅助量";

			string SqlSelect = "select  " + strShowFileds[0];

			// The upper bound is 10, so i runs from 1 to 9 and the select list gets slots 0 to 9;
			// slot 10 still holds its header name from the Init handler and is not used.
			for(int i=1;i<strShowFileds.GetUpperBound(0);i++)
				SqlSelect = SqlSelect + "," + strShowFileds[i];

			SqlSelect += "  from  仓储库存_业务子表    left outer  join  仓储库存_物料数量  on ( 仓储库存_业务子表.物料编号=仓储库存_物料数量.物料编号  and 仓储库存_业务子表.批次编号=仓储库存_物料数量.批次编号  and 仓储库存_业务子表.调入仓库= 仓储库存_物料数量.仓库编号),物料档案_数量档案,生产控制_限额领料,生产控制_已审订单";
			// The quota line must match the approved order, the material, the batch (with the same
			// empty-to-asterisk mapping) and the warehouse; single quotes in strID are doubled
			// before it is placed in the literal.
			SqlSelect = SqlSelect + "   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and  仓储库存_业务子表.业务编号='8101'  and  仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号  and (生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号)   and (生产控制_限额领料.生产订单行号=生产控制_已审订单.行号)  and  (生产控制_限额领料.子项编号=仓储库存_业务子表.物料编号) and (isnull(nullif(生产控制_限额领料.批次编号,''),'**********')=仓储库存_业务子表.批次编号) and  (生产控制_限额领料.领料仓库=仓储库存_业务子表.调入仓库) and   (生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号)and (生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号) and 仓储库存_业务子表.单据编号='" + strID.Replace("'", "''") + "'";

			DBZenberia dbhexie1 = new DBZenberia();
			dbhexie1.ExecuteSelectCommand(SqlSelect,"仓储库存_业务子表");
			
			// The table is read by the same name passed to ExecuteSelectCommand above.
			ShowDataGrid(dbhexie1.theDataSet.Tables["仓储库存_业务子表"]);
		
		}

		/// <summary>
		/// 显示生产订单的全部数据
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 设置输入的属性，在此处添加用户代码以初始化页面
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void recoilhave_main_downShow_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
            DataGridPro1.szColumnsWidth = "100,40,60,60,60,56,68,100,60,60,60";

            // The eleven entries match the eleven widths in szColumnsWidth and give both the
            // header text and the data field for each column.
            strShowFileds = new string[11];
            strShowFileds[0] = "物料编号";
            strShowFileds[1] = "单位";
            strShowFileds[2] = "现存量";
            strShowFileds[3] = "未领量";
            strShowFileds[4] = "已领料量";
            strShowFileds[5] = "批号";
            strShowFileds[6] = "辅助单位";
            strShowFileds[7] = "选择";
            strShowFileds[8] = "仓库编号";
            strShowFileds[9] = "领料数量";
            strShowFileds[10] = "辅助量";

            BoundColumn bcolumn;
            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                bcolumn = new BoundColumn();
                bcolumn.HeaderText = strShowFileds[i];
                // Column 7 is a selection column with no data field; every other column binds to a
                // query alias of the same name.
                if (i != 7)
                {
                    bcolumn.DataField = strShowFileds[i];
                }
                // The selection column and the issue quantity column get the MustFillItem header
                // style.
                if (i == 7 || i == 9)
                {
                    bcolumn.HeaderStyle.CssClass = "MustFillItem";
                }
                DataGridPro1.theDataGrid.Columns.Add(bcolumn);
            }
        }
	}
}
