/*
 * Shows the detail lines of one document in a read-only grid. The Init handler builds eleven bound
 * columns whose data fields are the display names in strShowFileds. On first load,
 * DataGridPro_Init reuses that array to hold SQL select expressions whose aliases match those
 * names. It then runs the query for the document number from the query string, and ShowDataGrid
 * renumbers the first column before binding. A request without a logged-in user is redirected to
 * the login page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using brametra;


namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadnothing_main_downShow 的摘要说明。
	/// </summary>
	public class untreadnothing_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Created in the Init handler, so it is null until Init has run; it holds column names
		/// first and select expressions after DataGridPro_Init.
		/// </summary>
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if( ! Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else 
				{
					// With no number in the query string, a fixed literal ID is queried instead.
					DataGridPro_Init("*********");
				}
			}
		}
		private void DataGridPro_Init(string strID)
		{
			// Overwrites the display names with select expressions; each alias must equal the
			// DataField of the matching column, or that column's field is not found when binding.
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_业务子表.物料编号";
			strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7] = "仓储库存_业务子表.采购数量  as  退制数量";
			strShowFileds[8] = "物料档案_数量档案.辅助单位";
			strShowFileds[9] = "仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[10] = "仓储库存_业务子表.原因码";

			string strSQL = "";

			strSQL="select   " + strShowFileds[0];
			// Joins the eleven expressions with commas after the first, giving "select
			// e0,e1,...,e10".
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL = strSQL + "," + strShowFileds[i];
			}

			// Single quotes in the ID are doubled so the value stays inside the SQL string
			// literal.
			strSQL = strSQL + "  from  仓储库存_业务子表 left  outer  join   物料档案_数量档案  on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)  where 仓储库存_业务子表.业务编号='7102'  and  仓储库存_业务子表.单据编号='"+strID.Replace("'","''")+"'";

			DBZenberia DataBehind = new DBZenberia();
			DataBehind.ExecuteSelectCommand(strSQL,"仓储库存_业务子表");

			ShowDataGrid(DataBehind.theDataSet.Tables["仓储库存_业务子表"]);
	
		}

		private void ShowDataGrid(DataTable DT)
		{
			// Replaces column 0 with the 1-based row position, so three rows show 1, 2, 3 whatever
			// purchase line numbers they held.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0] = i;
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
			// InitializeComponent must run before base.OnInit so the Init handler is attached when
			// the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.untreadnothing_main_downShow_Init);
		}
		#endregion

		private void untreadnothing_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			// Eleven widths, one per column in the order the columns are added below.
			DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
			strShowFileds = new string[11];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "物料编号";
			strShowFileds[2] = "生产订单号";
			strShowFileds[3] = "行号";
			strShowFileds[4] = "单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "批号";
			strShowFileds[7] = "退制数量";
			strShowFileds[8] = "辅助单位";
			strShowFileds[9] = "辅助量";
			strShowFileds[10] = "原因码";
			BoundColumn Col;
			for(int i=0;i <= strShowFileds.GetUpperBound(0);i++)
			{
				Col = new BoundColumn();
				Col.HeaderText = strShowFileds[i];
				Col.DataField = strShowFileds[i];
				
				if(i == 0 || i == 1 || i==5 || i==7)
					Col.HeaderStyle.CssClass = "MustFillItem";
				
				DataGridPro1.theDataGrid.Columns.Add(Col);
			}
		}
        

	}
}
