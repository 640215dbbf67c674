/*
 * Shows the line items of one stock-in document with business code 7101 in a grid. The page's Init
 * handler builds fourteen bound columns from the header names held in strShowFileds. Page_Load
 * then calls DataGridPro_Init, which overwrites those same slots with SQL select expressions whose
 * aliases must equal the header names, runs the query and hands the table to ShowDataGrid for
 * numbering and binding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_main_downShow 的摘要说明。
	/// </summary>
	public class completehave_main_downShow : System.Web.UI.Page
	{
		protected  DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by two steps: the Init handler stores header names here, and DataGridPro_Init
		/// later stores select expressions; slot i must yield the same column name in both.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
					return;
				}
				// Without a strNumber in the query string, a fixed literal document number is
				// queried so the grid is still bound with its columns.
				DataGridPro_Init("*********");
			}
		
		}

		private void DataGridPro_Init(string strID)
		{
			//载入表头信息
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			// Yields an empty-string column named 变更后物料编号 so that bound column has a field to
			// read.
			strShowFileds[4]="变更后物料编号=''";
			strShowFileds[5]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[6]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="生产控制_已审订单.生产数量 as  制造数量";
			// Outstanding quantity is planned output minus arrived plus returned, with nulls
			// counted as zero: 100 made, 60 arrived and 5 returned gives 45.
			strShowFileds[9]=@"coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
			strShowFileds[10]="仓储库存_业务子表.数量  as  入库数量";
			strShowFileds[11]="物料档案_数量档案.辅助单位";
			strShowFileds[12]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[13]="仓储库存_业务子表.原因码";
			//依次载入表
			string strSQL = "select  " +strShowFileds[0] ;
			// Starts at slot 1 because slot 0 already opened the select list; each later slot is
			// appended after a comma.
			for(int iField=1; iField<=strShowFileds.GetUpperBound(0);iField++)
			{
				strSQL=strSQL + "," + strShowFileds[iField] ;
			}
			// Left joins keep every stored line even when it has no material, order or quantity
			// record; the document number has its single quotes doubled before it goes into the
			// text.
			strSQL = strSQL + "  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join  生产控制_已审订单 on (生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号 and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join  仓储库存_表变数量 on(仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') where  仓储库存_业务子表.业务编号='7101'  and 仓储库存_业务子表.单据编号='" + strID.Replace("'","''") + "'" ;
			DBZenberia objDBZenberia = new DBZenberia();
			objDBZenberia.ExecuteSelectCommand(strSQL,"仓储库存_业务子表");
			DataTable dt=objDBZenberia.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(dt);
		}

		private void ShowDataGrid(DataTable DT)
		{
			for(int iRows=1;iRows<=DT.Rows.Count;iRows++)
			{
				// Replaces the row number selected into column 0 with a 1-based running count, so
				// three rows show 1, 2, 3; an empty table skips the loop and is bound as it is.
				DT.Rows[iRows-1][0]=iRows;//填写序号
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completehave_main_downShow_Init);

		}


		#endregion

		private void completehave_main_downShow_Init(object sender, EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = DataGridPro.GridAlign.Full ;
			DataGridPro1.PageSize = 10000;
			// One width per column, fourteen in all, in the same order as strShowFileds.
			DataGridPro1.szColumnsWidth ="32,78,32,90,90,40,60,60,60,56,68,58,60,60";
			strShowFileds=new string[14];
			strShowFileds[0]="序号";
			strShowFileds[1]="生产订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="变更后物料编号";
			strShowFileds[5]="单位";
			strShowFileds[6]="仓库编号";
			strShowFileds[7]="批号";
			strShowFileds[8]="制造数量";
			strShowFileds[9]="未交数量";
			strShowFileds[10]="入库数量";
			strShowFileds[11]="辅助单位";
			strShowFileds[12]="辅助量";
			strShowFileds[13]="原因码";

			BoundColumn objBC;
			for(int iBCs=0;iBCs<=strShowFileds.GetUpperBound(0);iBCs++)
			{
				objBC = new BoundColumn();
				objBC.HeaderText = strShowFileds[iBCs];
				objBC.DataField = strShowFileds[iBCs];
				// Columns 序号, 生产订单号, 行号, 仓库编号 and 入库数量 get the required-field header style.
				if(iBCs==0 || iBCs==1 || iBCs==2 || iBCs==6 || iBCs==10)//必填项目
				{
					objBC.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(objBC);
			}
		}
	}
}
