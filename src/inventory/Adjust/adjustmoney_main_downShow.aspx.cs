/*
 * Shows one stock adjustment document's detail lines, read-only, in a DataGridPro grid. The Init
 * handler builds the six grid columns and fills strShowFileds with their display names. On the
 * first request only, Page_Load runs DataGridPro_Init, which reuses the same array slots for
 * table-qualified SQL expressions aliased back to those names, so query fields and columns match.
 * Init must therefore run before Load, or the array is still null.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	///	adjustmoney_main_downShow 的摘要说明。
	/// </summary>
	public class adjustmoney_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//定义数组 strShowFileds 存放字段名
		protected String[] strShowFileds;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
				if( Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					// Query-string strNumber chooses the document; when it is absent or empty a
					// fixed literal is passed instead.
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					DataGridPro_Init("*********");
				}
			}
		}

		private void DataGridPro_Init(string  strID)
		{
			//数组strShowFileds 存放字段名
			strShowFileds[0] = "仓储库存_调整子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_调整子表.物料编号";
			strShowFileds[2] = "仓储库存_调整子表.库存单位";
			strShowFileds[3] = "仓储库存_调整子表.调入仓库 as  仓库编号";
			strShowFileds[4] = "仓储库存_调整子表.金额  as  调整金额";
			strShowFileds[5] = "仓储库存_调整子表.原因码";
			
			//构造 SELECT SQL 
			string  strSelectSQL="select  "+ strShowFileds[0];
			
			// GetUpperBound(0) is 5 for the six-slot array, so the loop appends slots 1 through 5
			// after slot 0, each preceded by a comma.
			for(int iCounter = 1;iCounter <=strShowFileds.GetUpperBound(0) ; iCounter++)
			{
				strSelectSQL=strSelectSQL+","+strShowFileds[iCounter];
			}

			strSelectSQL=strSelectSQL+"  from  仓储库存_调整子表 "+
                "  where  仓储库存_调整子表.业务编号='ADJI' and "+
				" 仓储库存_调整子表.单据编号='"+strID.Replace("'","''")+"'";

			DBZenberia  db= new DBZenberia();
			db.ExecuteSelectCommand(strSelectSQL,"仓储库存_调整子表");
			
			ShowDataGrid(db.theDataSet.Tables["仓储库存_调整子表"]);
		}

		private void ShowDataGrid(DataTable DT)
		{            
			// Overwrites the first column, aliased as 序号, with each row's 1-based position; three
			// rows become 1, 2 and 3 whatever line numbers were stored.
			for(int i=1;i<=DT.Rows.Count ;i++)
			{
				DT.Rows[i-1][0]=i;
			}

			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// 编译器必需的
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
			this.Init += new System.EventHandler(this.adjustmoney_main_downShow_Init);
		}

		#endregion

		private void adjustmoney_main_downShow_Init(object sender, System.EventArgs e)
		{
			//做初始化准备工作
			//设定不需要多选框
			DataGridPro1.bAllowSelection = false;

			//显示全部记录
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;

			//设定每页显示的记录数
			DataGridPro1.PageSize=10000;		

			//设定每个记录的宽度
			DataGridPro1.szColumnsWidth="32,100,70,80,70,200";			

			//设定显示记录中对应的字段名
			strShowFileds = new String[6];   //在定义数组时,应设定数组的大小
			strShowFileds[0] = "序号";
			strShowFileds[1] = "物料编号";
			strShowFileds[2] = "库存单位";
			strShowFileds[3] = "仓库编号";
			strShowFileds[4] = "调整金额";
			strShowFileds[5] = "原因码";

			for(int iCounter=0;iCounter<=strShowFileds.GetUpperBound(0);iCounter++)
			{
				BoundColumn  BoundCol = new BoundColumn();  

				//设定每个数据栏位的标题名称
				BoundCol.HeaderText = strShowFileds[iCounter];  
				BoundCol.DataField = strShowFileds[iCounter]; 	
				
				//在界面上设定该数据栏位为必填字段
				if(iCounter==0 || iCounter==1 || iCounter==3 || iCounter==4) 
				{
					BoundCol.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(BoundCol);
			}
		}
	}
}
