/*
 * Shows the detail lines of one document in a DataGridPro grid. The Init handler builds eleven
 * bound columns and fills strShowFileds with their names. On the first request Page_Load calls
 * DataGridPro_Init, which overwrites the same array with SQL select expressions whose aliases
 * equal those names and runs the query for the document number taken from the query string.
 * ShowDataGrid then renumbers the rows and binds them. Init must run before Load, because
 * DataGridPro_Init writes into the array that the Init handler creates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient;
namespace brametra.inventory.Purchase
{
	/// <summary>
    /// 采购入库下边的显示（写法同 directincome_main_downShow）
	/// </summary>
	public class purchaseincome_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	    
		/// <summary>
		/// Created with 11 slots in the Init handler. It holds column names there and SQL select
		/// expressions after DataGridPro_Init.
		/// </summary>
		protected string[] strShowFileds;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a signed-in user id the request goes to the login page and processing stops.
			if ( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,469);
			// 在此处放置初始化页的用户代码
			//添加明细行
            if( ! Page.IsPostBack )
			{
				if( Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{ 
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
                    // With no number in the query string a fixed literal is queried instead, so
                    // the grid is still bound and shows its columns.
                    DataGridPro_Init("*********");
				}
			}
		}
		//初始化明细
		private void DataGridPro_Init(string strID)
		{
			//构造要查询得字段名序列
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] ="仓储库存_业务子表.物料编号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 采购订单号";
            strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "仓储库存_业务子表.采购数量  as  验收数量";
            strShowFileds[8] = "物料档案_数量档案.辅助单位";
            strShowFileds[9] = "仓储库存_业务子表.辅助量 as  验收辅助量";
            strShowFileds[10] = "仓储库存_业务子表.原因码";
            // Joins the entries with commas; GetUpperBound(0) is 10, so items 1 to 10 follow item
            // 0.
            string myselect="select  "+strShowFileds[0];
            for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
            {
                myselect = myselect + "," + strShowFileds[i];
            }
            // Quotes in the number are doubled before it goes into the literal. Only rows with
            // 业务编号 '6302' and this 单据编号 are read, each with its 辅助单位 from the left-joined table.
            myselect = myselect + "  from  仓储库存_业务子表  left outer  join   物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)   where     仓储库存_业务子表.业务编号='6302' and  仓储库存_业务子表.单据编号='"+strID.Replace("'", "''")+"'";

			DBZenberia myData = new DBZenberia();
            myData.ExecuteSelectCommand(myselect, "仓储库存_业务子表"); 
			ShowDataGrid(myData.theDataSet.Tables["仓储库存_业务子表"]);
		}
		private void ShowDataGrid(DataTable DT)
		{
			// Overwrites column 0, which holds the order line number aliased as 序号, with a 1-based
			// running number; three rows get "1", "2" and "3".
			for(int i=1;i<=DT.Rows.Count ;i++)
			{
				DT.Rows[i-1][0] = i.ToString(); 
			}
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Handlers are attached before base.OnInit raises the Init event, so
		/// purchaseincome_main_downShow_Init runs in this same request.
		/// </summary>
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
            this.Init += new System.EventHandler(this.purchaseincome_main_downShow_Init);

        }
		#endregion

        private void purchaseincome_main_downShow_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
            // Eleven widths, one per column, in the order the columns are built below.
            DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
            strShowFileds = new string[11];
            //构造网格的列,与查询得出来的列名完全一致
            strShowFileds[0] = "序号"; 
            strShowFileds[1] ="物料编号";
            strShowFileds[2] = "采购订单号";
            strShowFileds[3] = "行号";
            strShowFileds[4] = "单位";
            strShowFileds[5] = "仓库编号";
            strShowFileds[6] = "批号";
            strShowFileds[7] = "验收数量";
            strShowFileds[8] = "辅助单位";
            strShowFileds[9] = "验收辅助量";
            strShowFileds[10] = "原因码";
           
            for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
            {
                BoundColumn myColumn = new BoundColumn();
                myColumn.HeaderText = strShowFileds[i];
                // DataField must equal the alias used in DataGridPro_Init's query, or the bind
                // cannot find the column.
                myColumn.DataField = strShowFileds[i];
                // Columns 0, 1, 4, 5 and 7 (序号, 物料编号, 单位, 仓库编号, 验收数量) get the MustFillItem header
                // style.
                if(i == 0 || i==1 || i==4 || i==5  || i==7)
                    myColumn.HeaderStyle.CssClass = "MustFillItem";
                DataGridPro1.theDataGrid.Columns.Add(myColumn);
            }
        }
    }
}
