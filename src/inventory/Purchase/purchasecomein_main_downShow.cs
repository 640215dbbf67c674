/*
 * Shows the line items of one purchase receipt document in a read-only grid. The Init handler
 * builds the grid's bound columns first. Page_Load then takes the document number from the query
 * string, and DataGridPro_Init queries that document's lines, renumbers them and binds them. Init
 * must run before Load so that the columns exist when DataBind runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.inventory;
using Microsoft.Web.UI.WebControls;
using Crystal = CrystalDecisions.Shared;


namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasecomein_main_downShow 的摘要说明。
	/// </summary>
	public class purchasecomein_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected String[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Requests without a session user id go to the login page, and return also ends
				// the handler here.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");	
				Response.End();
				return;
			}
			UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,96);
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					DataGridPro_Init( Request.QueryString["strNumber"] );
				} 
				else
				{
					DataGridPro_Init("*********");
				}
			}
		}

		// DataGridPro控件初始化
		private void DataGridPro_Init(string strID)
		{
			// Each line is joined on order number and line number to its remark, to its
			// quantity-change record for the order detail table and to its order line. 待收数量 is the
			// order quantity minus arrived plus returned plus in-inspection, with missing values
			// counted as 0, e.g. 100 - 60 + 5 + 10 = 55. Single quotes in the number are doubled.
			string str = string.Format("Select   仓储库存_业务子表.采购订单行号 as  序号, 仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号 as  行号,仓储库存_业务子表.物料编号,仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,采购进货_订单子表.数量  as  采购数量,仓储库存_业务子表.采购数量 as 收料数量,coalesce(采购进货_订单子表.数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.在检数量,0) as 待收数量,采购进货_行备注表.备注  from 仓储库存_业务子表 left outer join 采购进货_行备注表 on  (仓储库存_业务子表.采购订单号=采购进货_行备注表.采购订单号 and 仓储库存_业务子表.采购订单行号=采购进货_行备注表.采购订单行号) left outer join 仓储库存_表变数量 on (仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表') left outer join 采购进货_订单子表  on (仓储库存_业务子表.采购订单号=采购进货_订单子表.采购订单号 and 仓储库存_业务子表.采购订单行号= 采购进货_订单子表.采购订单行号 ) where   仓储库存_业务子表.业务编号='6101' and  仓储库存_业务子表.单据编号='{0}' ",strID.Replace("'","''"));
			DBZenberia mydb=new DBZenberia();
			mydb.ExecuteSelectCommand(str, "仓储库存_业务子表");
			// 序号 first holds the order line number and is overwritten with the row position from
			// 1, so three rows show 1, 2, 3.
			for(int i=1;i<=mydb.theDataSet.Tables["仓储库存_业务子表"].Rows.Count;i++) 
			{
				mydb.theDataSet.Tables["仓储库存_业务子表"].Rows[i-1]["序号"]=i.ToString();
			} 
			ShowDataGrid(mydb.theDataSet.Tables["仓储库存_业务子表"]);
		}

		//显示DataGridPro控件
		void ShowDataGrid(DataTable DT)
		{
			//绑定数据源给DataGridPro
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
			// columns are built on every request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchasecomein_main_downShow_Init);

		}
		#endregion

		private void purchasecomein_main_downShow_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.PageSize=10000;//自定义修改，否则默认的是20

			//自定义修改
			strShowFileds = new string[11];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "采购订单号";
			strShowFileds[2] = "行号";
			strShowFileds[3] = "物料编号";
			strShowFileds[4] = "库存单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "采购数量";
			strShowFileds[7] = "待收数量";
			strShowFileds[8] = "原因码";
			strShowFileds[9] = "收料数量";
			strShowFileds[10] = "备注";

			//设置要显示字段列的标题匹配
			BoundColumn theBoundCol;
			for(int k=0;k <= strShowFileds.GetUpperBound(0);k++)
			{
				theBoundCol = new BoundColumn();
				theBoundCol.HeaderText = strShowFileds[k];
			//自定义修改
				if (k==5) {strShowFileds[5]="调入仓库";}
				theBoundCol.DataField =strShowFileds[k];
			//自定义修改
				if (k==0 || k==1 || k==2 || k==9)
				{
					// 序号, 采购订单号, 行号 and 收料数量 get the MustFillItem header style.
					theBoundCol.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(theBoundCol);
			}

			//此语句必须放在要显示字段列的标题匹配之后
			//保存原始字段
			strShowFileds[0] = "采购订单行号 as  序号"; 
			// This runs after the loop, so the grid's DataField values keep their plain names
			// while entries 0, 2 and 9 now hold select expressions.
			strShowFileds[2] = "采购订单行号 as  行号"; 
			strShowFileds[9] = "数量 AS  收料数量"; 
			
		}
	}
}
