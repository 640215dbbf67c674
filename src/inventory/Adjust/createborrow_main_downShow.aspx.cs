/*
 * Shows the detail lines of one document as a read-only grid. The Init handler allocates
 * strShowFileds and builds one bound column per entry. Page_Load runs after it and reuses the same
 * array to hold SQL column expressions whose aliases match those column names. DataGridPro_Init
 * builds and runs the select for the number from the query string, and ShowDataGrid renumbers the
 * first column before binding.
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
	/// createborrow_main_downShow 的摘要说明。
	/// </summary>
	public class createborrow_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Eleven entries, allocated in the Init handler; it holds column captions during Init and
		/// is overwritten with select expressions on the first Load.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");			
				Response.End();			
				return;
			}	

			if(!this.Page.IsPostBack)
			{				
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					// With no strNumber in the query string, this literal is used as the document
					// number, so the grid is still built from the same query.
					DataGridPro_Init("*********");
				}		
			}			
		}



		private void DataGridPro_Init(string strID)
		{			
			// Each alias after "as" must equal the DataField set on the matching bound column in
			// the Init handler, or binding cannot find that column.
			strShowFileds[0]="仓储库存_业务子表.行号  as  序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="物料档案_基本档案.物料名称";
			strShowFileds[3]="仓储库存_业务子表.批次编号 as  批号";
			strShowFileds[4]="仓储库存_业务子表.地区编号  as  借用厂址";
			strShowFileds[5]="仓储库存_业务子表.库存单位";
			strShowFileds[6]="仓储库存_业务子表.采购数量 as  数量";
			strShowFileds[7]="物料档案_数量档案.辅助单位";
			strShowFileds[8]="仓储库存_业务子表.辅助量";
			strShowFileds[9]="仓储库存_业务子表.回执日期 as   预归还日";
            strShowFileds[10] = "仓储库存_业务子表.原因码";
            string strExec = "select  " + strShowFileds[0];
            

			// Joins the remaining expressions with commas; GetUpperBound(0) is 10 here, so indexes
			// 1 to 10 follow the first.
			for (int i=1;i <=strShowFileds.GetUpperBound(0);i++)
			{
				strExec = strExec+","+ strShowFileds[i];
			} 	
          

			// Header and detail rows are matched on both 业务编号 and 单据编号, and only header rows with
			// 业务编号 'TFO' count; quotes in strID are doubled so it stays one SQL literal.
			strExec =strExec +"  from  仓储库存_业务子表 left outer join  物料档案_数量档案   on  (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join   物料档案_基本档案 on (仓储库存_业务子表.物料编号=物料档案_基本档案.物料编号)  , 仓储库存_业务主表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and   仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='" + strID.Replace("'", "''") + "'";

            DBZenberia theDB=new DBZenberia();
            

			//查询仓储库存_业务子表
			theDB.ExecuteSelectCommand(strExec, "仓储库存_业务子表");

			ShowDataGrid(theDB.theDataSet.Tables["仓储库存_业务子表"]);	

		

		}

		private  void   ShowDataGrid(DataTable  DT)
		{
			// Overwrites the first column with 1-based row positions, so three rows get 1, 2, 3
			// whatever 行号 held.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();			
		}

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
			this.Init += new System.EventHandler(this.createborrow_main_downShow_Init);
		}
		#endregion

		/// <summary>
		/// Runs during OnInit, before Page_Load, so the grid columns exist on every request,
		/// postbacks included.
		/// </summary>
		private void createborrow_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size of 10000 lets up to 10000 rows show on a single page.
			DataGridPro1.PageSize=10000;
            DataGridPro1.szColumnsWidth = "32,100,68,60,70,60,70,60";

            strShowFileds = new string[11];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "物料编号";
            strShowFileds[2] = "物料名称";
            strShowFileds[3] = "批号";
            strShowFileds[4] = "借用厂址";
            strShowFileds[5] = "库存单位";
            strShowFileds[6] = "数量";
            strShowFileds[7] = "辅助单位";
            strShowFileds[8] = "辅助量";
            strShowFileds[9] = "预归还日";
            strShowFileds[10] = "原因码";
            

			for (int i=0;i <=strShowFileds.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc= new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText=strShowFileds[i];
				bc.DataField=strShowFileds[i];

				// Columns 0, 1 and 6 (序号, 物料编号, 数量) get the MustFillItem header style.
				if(i==0 || i==1  || i==6)
				{bc.HeaderStyle.CssClass="MustFillItem";}

				// 预归还日 is shown in the short date format.
				if(i==9)
				{bc.DataFormatString="{0:d}";}
				
				DataGridPro1.theDataGrid.Columns.Add(bc);
			} 
			
			
		}	
	}
}
