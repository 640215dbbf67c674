/*
 * Shows the detail lines of one return document in a read-only grid. The Init handler sizes
 * strShowFileds and adds one bound column per entry. Because Init runs before Load, the array
 * already exists when DataGridPro_Init overwrites its entries with SQL select expressions whose
 * output names match the columns' DataField values. ShowDataGrid then renumbers the first column
 * and binds the result.
 */
using System;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Resources;

namespace brametra.inventory.Adjust
{
	public class createreturn_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds column display names after Init, then the matching select expressions after
		/// DataGridPro_Init; both uses rely on the same ten slots.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (!this.IsPostBack)
			{			
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{	
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
				    // With no strNumber in the query string, a fixed literal number is queried
				    // instead, so the grid is still bound with its column layout.
				    DataGridPro_Init("*********");					
				}
			}
		}

		private void DataGridPro_Init(string strID)
		{
			// Each expression must produce a column named exactly like a DataField set in Init,
			// either through an alias or through its plain column name, or the bound column finds
			// no data.
			strShowFileds[0]="仓储库存_业务子表.行号  as  序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="物料档案_基本档案.物料名称";
			strShowFileds[3]="仓储库存_业务子表.批次编号 as  批号";
			strShowFileds[4]="仓储库存_业务子表.地区编号  as  归还厂址";
			strShowFileds[5]="仓储库存_业务子表.库存单位";
			strShowFileds[6]="仓储库存_业务子表.采购数量 as  数量";
			strShowFileds[7]="物料档案_数量档案.辅助单位";
			strShowFileds[8]="仓储库存_业务子表.辅助量";
			strShowFileds[9]="仓储库存_业务子表.原因码";

			string strSql=" select   "+strShowFileds[0];
		    for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strShowFileds[i];
			}
			// Detail rows join their header row on both 业务编号 and 单据编号 and are limited to 业务编号
			// 'TFO'; single quotes in the number are doubled before it goes into the literal.
			strSql=strSql+"  from  仓储库存_业务子表 left outer join  物料档案_数量档案   on  (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join   物料档案_基本档案 on (仓储库存_业务子表.物料编号=物料档案_基本档案.物料编号)  , 仓储库存_业务主表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and   仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='"+strID.Replace("'","''")+"'";

			DBZenberia helper=new DBZenberia();
			helper.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			ShowDataGrid(helper.theDataSet.Tables["仓储库存_业务子表"]);
				
		}

		private void ShowDataGrid(DataTable DT)
		{ 
			// Overwrites column 0 (序号) with a 1-based position, so three rows show 1, 2, 3
			// whatever 行号 held.
			for (int i=1;i<=DT.Rows.Count;i++)
			{	
				DT.Rows[i-1][0]=i;
			}
			
			this.DataGridPro1.DataSource=DT;
			
			DataGridPro1.DataBind();			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.createreturn_main_downShow_Init);
		}
		#endregion

		private void createreturn_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,100,68,60,70,60,70,60";
				
			strShowFileds=new string[10];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="物料名称";
			strShowFileds[3]="批号";
			strShowFileds[4]="归还厂址";            
			strShowFileds[5]="库存单位";
			strShowFileds[6]="数量";
			strShowFileds[7]="辅助单位";
			strShowFileds[8]="辅助量";
			strShowFileds[9]="原因码";
			

			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn dgc=new System.Web.UI.WebControls.BoundColumn() ; 
				dgc.HeaderText=strShowFileds[i] ;
				dgc.DataField=strShowFileds[i];
				// Headers of columns 0, 1 and 6 (序号, 物料编号, 数量) get the MustFillItem style.
				if((i==0) || (i==1) || (i==6))
				{
					dgc.HeaderStyle.CssClass="MustFillItem";
				}
				this.DataGridPro1.theDataGrid.Columns.Add(dgc);
			}

		}
	}
}
