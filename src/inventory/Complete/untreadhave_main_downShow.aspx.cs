/*
 * Shows the detail lines of one return document of business code 7102 in a grid. In Init, the grid
 * gets 13 bound columns named by strShowFileds. On the first Load, the same array is overwritten
 * with SQL select expressions whose output names match those columns, and the query runs for the
 * strNumber from the query string. Init must run before Load, because Load writes into the array
 * that Init creates. ShowDataGrid then renumbers the first column and binds the result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.Sql;

namespace brametra.inventory.Complete
{
	// <summary>
	// 窗口名：untreadhave_main_downShow
	// 功能：按指定格式显示单据分录行
	// </summary>
	
	public class untreadhave_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds 13 entries. Init fills them with the grid's column names, and DataGridPro_Init
		/// replaces them with the SQL expressions that produce those same names.
		/// </summary>
		protected string [] strShowFileds;
		// <summary>
		// 初始化页面时事件
		// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				//需要登录

				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(! IsPostBack)
			{
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					DataGridPro_Init("*********");
				}
			}
		}
		// <summary>
		// 显示分录行
		// </summary>
		private void DataGridPro_Init(string strID)
		{
			// Each entry's output name, whether an alias or the bare column name, must equal the
			// DataField set at the same index in Init, or that grid column finds no data.
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3] = "仓储库存_业务子表.物料编号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7] = "生产控制_已审订单.生产数量 as  制造数量";
			// A missing quantity counts as zero, so a line with no quantity row shows 0. For
			// example, 10 arrived and 3 returned gives 7.
			strShowFileds[8] = "coalesce(仓储库存_表变数量.到货数量1,0) - coalesce(仓储库存_表变数量.退货数量,0)  as  入库数量";
			strShowFileds[9] = "仓储库存_业务子表.数量  as  退制数量";
			strShowFileds[10] = "物料档案_数量档案.辅助单位";
			strShowFileds[11] = "仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[12] = "仓储库存_业务子表.原因码";

			string strSql;
			int i;
			strSql = "select   " + strShowFileds[0] ;
			for (i= 1;i<=strShowFileds.GetUpperBound(0);i++)
				strSql = strSql + "," + strShowFileds[i] ;
			
		// Left joins keep every 7102 line of the document even when there is no matching order,
		// quantity row or material record; those columns then come back null.
		strSql = strSql + "  from  仓储库存_业务子表 left outer join 生产控制_已审订单 on ( 生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号  and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join 仓储库存_表变数量 on ( 仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单' ) left  outer  join   物料档案_数量档案  on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)  where 仓储库存_业务子表.业务编号='7102'  and  仓储库存_业务子表.单据编号='" + strID.Replace("'", "''") + "'";
				
		DBZenberia dbhx = new DBZenberia();
		dbhx.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
		ShowDataGrid(dbhx.theDataSet.Tables["仓储库存_业务子表"]);



		}

		/// <summary>
		/// Overwrites column 0 with 1, 2, 3 and so on in row order, so 序号 is a running count rather
		/// than the order line number selected into it.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			// 序号自动增加
			for (int i=1;i<=DT.Rows.Count;i++)
				DT.Rows[i-1][0] = i;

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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.untreadhave_main_downShow_Init);
		}
		#endregion

		private void untreadhave_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000 ;
			// Thirteen widths, one for each column created below, in the same order.
			DataGridPro1.szColumnsWidth = "32,78,32,90,40,60,60,60,56,68,58,60,60";
			// 设置列数据集
			strShowFileds = new string [13];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "生产订单号";
			strShowFileds[2] = "行号";
			strShowFileds[3] = "物料编号";
			strShowFileds[4] = "单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "批号";
			strShowFileds[7] = "制造数量";
			strShowFileds[8] = "入库数量";
			strShowFileds[9] = "退制数量";
			strShowFileds[10] = "辅助单位";
			strShowFileds[11] = "辅助量";
			strShowFileds[12] = "原因码";
			
			// 显示表格的标题行
			for (int i = 0; i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn ();
				bc.HeaderText = strShowFileds[i] ;
				bc.DataField = strShowFileds[i] ; 
				if (i==0 || i==1 || i==2 ||i==5 || i==9 )
				{
					bc.HeaderStyle.CssClass="MustFillItem" ;
				}
				DataGridPro1.theDataGrid.Columns.Add (bc);

			}
		}
	}
}
