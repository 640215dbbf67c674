/*
 * Shows the detail lines of one ADJI adjustment document, read-only, in a grid. The Init handler,
 * raised by base.OnInit, creates the nine-entry strShowFileds array and adds one bound column per
 * entry. On the first request Page_Load then overwrites the same array with select expressions and
 * binds the query result. Load must follow Init or the array is null, and each expression's result
 * column name must equal the DataField set at Init.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_main_downShow 的摘要说明。
	/// </summary>
	public class adjustamount_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					// With no number in the query string the query still runs, using this literal
					// as the document number.
					DataGridPro_Init("*********");
				}

			}
		}
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[3]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[4]="仓储库存_业务子表.库存单位";
			strShowFileds[5]="仓储库存_业务子表.采购数量  as  调整数量";
			strShowFileds[6]="物料档案_数量档案.辅助单位";
			strShowFileds[7]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[8]="仓储库存_业务子表.原因码";

			string strCmd=@"select  "+strShowFileds[0];
			// GetUpperBound(0) is 8, so entries 1 to 8 follow entry 0, each preceded by a comma.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++ )
			{
				strCmd+=","+strShowFileds[i];
			}
			// Single quotes in the id are doubled so the value stays inside the SQL string
			// literal.
			strCmd=strCmd+@"  from  仓储库存_业务子表 left outer  join  物料档案_数量档案  on (仓储库存_业务子表.物料编号= 物料档案_数量档案.物料编号) where  仓储库存_业务子表.业务编号='ADJI' and  仓储库存_业务子表.单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务子表");
			// The result is read back under the table name passed to ExecuteSelectCommand, so both
			// names must match.
			ShowDataGrid(dbZenberia.theDataSet.Tables["仓储库存_业务子表"]);
		
		}
		private void ShowDataGrid(DataTable DT)
		{
			// Overwrites column 0 (the order line number aliased 序号) with the 1-based row
			// position, so three rows show 1, 2, 3. An empty table skips the loop and binds an
			// empty grid.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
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
			this.Init += new System.EventHandler(this.adjustamount_main_downShow_Init);

		}
		#endregion

		private void adjustamount_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;//行不可选
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;//每页最多显示的数量

			DataGridPro1.szColumnsWidth="32,100,80,70,60,70,56,68,48";//更改时必须改删除判断也就是strShowFileds.GetUpperBound(0)+1
			// The array is allocated here, before Page_Load runs. Its entries become header text
			// and DataField, and the aliases in DataGridPro_Init yield these same column names.
			strShowFileds=new string[9];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="仓库编号";
			strShowFileds[3]="批号";
			strShowFileds[4]="库存单位";
			strShowFileds[5]="调整数量";
			strShowFileds[6]="辅助单位";
			strShowFileds[7]="辅助量";
			strShowFileds[8]="原因码";

	
			BoundColumn boundColumn;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				boundColumn=new BoundColumn();
				boundColumn.HeaderText=strShowFileds[i];
				boundColumn.DataField=strShowFileds[i];
				// Columns 0, 1, 2 and 5 get the MustFillItem header style.
				if( i==0 | i==1 | i==2 | i==5 )     //用于添加
				{
					boundColumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}


		}
	}
}
