/*
 * Shows the lines of one ADJI adjustment document read-only in the lower frame, chosen by the
 * strNumber query string. The Init handler allocates strShowFileds and adds ten bound columns. On
 * the first request Page_Load replaces those entries with SQL expressions whose aliases match the
 * columns, runs the query and binds the result. Postbacks do not query or bind again.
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
	/// adjustprice_main_downShow 的摘要说明。
	/// </summary>
	public class adjustprice_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// First holds the column names used by the Init handler, then the select-list expressions
		/// used by DataGridPro_Init.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]== null|| Session["uid"].ToString()=="")   //判断用户是否登录
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!this.Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{	           
					DataGridPro_Init(Request.QueryString["strNumber"]);	
				}
			     else
				{
					// Without a number the same query runs with a fixed literal, so the grid is
					// still bound and its columns still appear.
					DataGridPro_Init("*********");
				}
			}
            		
		}

		
		
		/// <summary>
		/// 初始化DataGridPro
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0]="仓储库存_调整子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_调整子表.物料编号";
			strShowFileds[2]="仓储库存_调整子表.库存单位";
			strShowFileds[3]="仓储库存_调整子表.调入仓库 as  仓库编号";
			strShowFileds[4]="仓储库存_调整子表.批次编号  as  批号";
			strShowFileds[5]="仓储库存_调整子表.数量  as  调整数量";
			strShowFileds[6]="仓储库存_调整子表.单价";
			strShowFileds[7]="仓储库存_调整子表.金额";
			strShowFileds[8]="物料档案_数量档案.辅助单位";
			strShowFileds[9]="仓储库存_调整子表.辅助量";


			string strSql;
			strSql="select  " + strShowFileds[0] ;
			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql =strSql+ "," + strShowFileds[i];
			}
			// Unlike the edit page, no extra copies or key columns are selected here, since this
			// page saves nothing.
			strSql=strSql+"  from  仓储库存_调整子表 left " +
				" outer join  物料档案_数量档案 on (仓储库存_调整子表.物料编号=物料档案_数量档案.物料编号)  " +
				" where  仓储库存_调整子表.业务编号='ADJI' and  仓储库存_调整子表.单据编号='" + strID.Replace("'","''") + "'";

			DBZenberia mydb=new DBZenberia();

			mydb.ExecuteSelectCommand(strSql,"仓储库存_调整子表");
	
			ShowDataGrid(mydb.theDataSet.Tables["仓储库存_调整子表"]);
		}

		/// <summary>
		/// 将数据绑定
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			// Column 0 (序号) is overwritten with 1, 2, 3 and so on, in row order.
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
			this.Init += new System.EventHandler(this.adjustprice_main_downShow_Init);

		}
		#endregion

		private void adjustprice_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;			
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;//表格布局
			DataGridPro1.PageSize=10000;//设置每页的行数

			DataGridPro1.szColumnsWidth="32,100,60,70,70,60,60,60,60,70";

			strShowFileds=new string[10];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="库存单位";
			strShowFileds[3]="仓库编号";
			strShowFileds[4]="批号";
			strShowFileds[5]="调整数量";
			strShowFileds[6]="单价";
			strShowFileds[7]="金额";
			strShowFileds[8]="辅助单位";
			strShowFileds[9]="辅助量";
		

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bdc=new BoundColumn();
				bdc.HeaderText=strShowFileds[i];
				bdc.DataField=strShowFileds[i];
				// Columns 0, 1, 3 and 4 get the MustFillItem header class.
				if(i==0||i==1||i==3||i==4)
					bdc.HeaderStyle.CssClass="MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(bdc);
			}
		}

	}
}
