/*
 * Lists the lines of one issue slip (业务编号 8101) with their planned and already issued quantities,
 * read-only. InitializeComponent attaches the Init handler, and base.OnInit raises it. That
 * handler creates thirteen bound columns whose DataField equals the display name. DataGridPro_Init
 * then replaces every array entry with a select expression aliased to that same name, joins them,
 * and runs the query for the strNumber in the query string. ShowDataGrid renumbers the first
 * column before binding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createhave_main_downShow: 领料/退料单 page the first commit opens but lacks, written after createhaveuntread_main_downShow (业务编号 8101).
	/// </summary>
	public class createhave_main_downShow : Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				if( Request.QueryString["strNumber"]!=null
					&& Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					DataGridPro_Init("*********");
				}
			}
		}

		#region DataGrid绑定
		private void DataGridPro_Init(string strID)
		{
			// Index 0 selects 采购订单行号 only so that a column named 序号 exists; ShowDataGrid
			// overwrites it with the row position.
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";    
			strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号"; 
			strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";       
			strShowFileds[3] = "仓储库存_业务子表.物料编号";                   
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";          
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";      
			strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";    
			// A null 应领数量 on the quota line shows as 0 rather than empty.
			strShowFileds[7] = "coalesce(生产控制_限额领料.应领数量,0) as  应领量";      
			// 已领量 is a correlated sum of 已领数量 over the 生产控制_批次编号 rows that match the quota line by
			// item, lot, warehouse, sales order and production order/line. An empty quota lot is
			// compared as the asterisk literal through nullif/isnull, and with no matching rows
			// the sum is 0.
			strShowFileds[8] = "coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and 生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and 生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)   as   已领量";      
			strShowFileds[9] = "仓储库存_业务子表.采购数量  as  领料数量";        
			strShowFileds[10] = "物料档案_数量档案.辅助单位";                        
			strShowFileds[11] = "仓储库存_业务子表.辅助量 as  辅助量";              
			strShowFileds[12] = "仓储库存_业务子表.原因码";                        
            
			string strSQL="select   "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL = strSQL+","+strShowFileds[i];
			}
			// Comma joins act as inner joins: a slip line appears only if its order and line exist
			// in 生产控制_已审订单, its item has a 物料档案_数量档案 row, and a quota line matches order, item,
			// lot, warehouse and sales order. A line lacking any of these is not listed.
			strSQL=strSQL+ "  from  仓储库存_业务子表,物料档案_数量档案,生产控制_限额领料,生产控制_已审订单";
            strSQL = strSQL + "   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and  仓储库存_业务子表.业务编号='8101'  and  仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号  and (生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号)   and (生产控制_限额领料.生产订单行号=生产控制_已审订单.行号)  and  (生产控制_限额领料.子项编号=仓储库存_业务子表.物料编号) and (isnull(nullif(生产控制_限额领料.批次编号,''),'**********')=仓储库存_业务子表.批次编号) and  (生产控制_限额领料.领料仓库=仓储库存_业务子表.调入仓库) and   (生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号)and (生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号) and 仓储库存_业务子表.单据编号='" + strID.Replace("'","''")+"'";		
			DBZenberia db=new DBZenberia(); 
			db.ExecuteSelectCommand(strSQL,"仓储库存_业务子表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务子表"]);
		}


		private void ShowDataGrid(DataTable DT)
		{
			//修改序号
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// Positional numbering: with three rows, column 0 becomes 1, 2, 3.
				DT.Rows[i-1][0]=i;
			}

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion

		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.createhave_main_downShow_Init);
		}
		#endregion

		private void createhave_main_downShow_Init(object sender, System.EventArgs e)
		{//通过方法绑定
			DataGridPro1.bAllowSelection=false;			
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			// Thirteen widths, one for each column created below, in the same order.
			DataGridPro1.szColumnsWidth="32,100,32,68,40,60,60,60,56,68,40,60,60";

			strShowFileds=new string[13];
			strShowFileds[0] = "序号";    
			strShowFileds[1] = "生产订单号"; 
			strShowFileds[2] = "行号";       
			strShowFileds[3] = "物料编号";                   
			strShowFileds[4] = "单位";          
			strShowFileds[5] = "仓库编号";      
			strShowFileds[6] = "批号";    
			strShowFileds[7] = "应领量";      
			strShowFileds[8] = "已领量";      
			strShowFileds[9] = "领料数量";        
			strShowFileds[10] = "辅助单位";                        
			strShowFileds[11] = "辅助量";              
			strShowFileds[12] = "原因码";                        
			
			//动态创建datagrid
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bc=new BoundColumn();
				
				bc.HeaderText=strShowFileds[i];
				bc.DataField=strShowFileds[i];
				//必要项亮显
				if(i==0 || i==1 ||i==2 ||i==3 ||i==5 || i==9)
				{
					bc.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
