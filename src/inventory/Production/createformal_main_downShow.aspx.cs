/*
 * Shows the lines of one slip with business code 8101 in a grid, read-only. The Init handler
 * creates eight bound columns from display names and then turns three entries of strShowFileds
 * into select expressions aliased back to those names. Page_Load runs later and joins the entries
 * into a query for the strNumber query value. It then renumbers the 行号1 column from 1 upward and
 * binds the table. A session without uid is redirected to the login page before anything is
 * loaded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
//供应商直入查看，下半部分
namespace brametra.inventory.Production
{
    /// <summary>
    /// createformal_main_downShow: 领料单(按申请) (business 8101), written after createnothing_main_downShow.
    /// </summary>
    public class createformal_main_downShow : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected string[] strShowFileds;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
                Response.End();
                return;
            }
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,95);
				
			if (!Page.IsPostBack )//第一次单击查询按钮加载
			{
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else 
				{
					// With no strNumber, the query still runs with this fixed literal as the slip
					// number, so the grid is bound either way.
					DataGridPro_Init("*********");
				}
			}
		}

		#region//数据加载

		private void DataGridPro_Init(string strID)
		{
            string strSelect1 = "select   "+ strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
                strSelect1 = strSelect1 + "," + strShowFileds[i];
			}
            // A single quote in the slip number is doubled so it stays inside the SQL literal; O'1
            // is sent as 'O''1'.
            strSelect1 = strSelect1 + "  from  仓储库存_业务子表 where  业务编号='" + "8101" + "' and  单据编号='" + strID.Replace("'", "''") + "'";
            DBZenberia theBD = new DBZenberia();
			theBD.ExecuteSelectCommand(strSelect1,"仓储库存_业务子表");
			// Overwrites 行号1 (the alias that index 0 gets in the Init handler) with the 1-based
			// position, so three rows show 1, 2 and 3 whatever their stored line numbers are.
			for(int i=1;i<=theBD.theDataSet.Tables["仓储库存_业务子表"].Rows.Count;i++)
			{
				theBD.theDataSet.Tables["仓储库存_业务子表"].Rows[i-1]["行号1"] = i.ToString();
			}
			ShowDataGrid(theBD.theDataSet.Tables["仓储库存_业务子表"]);
		}


		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		#endregion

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
            Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.createformal_main_downShow_Init);
		}
		#endregion

        private void createformal_main_downShow_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
            strShowFileds = new string[8] { "序号", "物料编号", "采购订单号", "行号", "库存单位", "仓库编号", "采购数量", "原因码" };

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn theBC = new BoundColumn();
                theBC.HeaderText = strShowFileds[i];
				theBC.DataField = strShowFileds[i];
				if(i==0)
				{
					// Column 0 is headed 序号 but bound to 行号1, the alias that the select expression
					// at index 0 receives below.
					theBC.DataField = "行号1";
				}
                if (i == 0 || i == 1 || i == 4 || i == 5 || i == 6)
                {
                    theBC.HeaderStyle.CssClass = "MustFillItem";
                }
				DataGridPro1.theDataGrid.Columns.Add(theBC);
			}
            // These rewrites come after the columns are built, so headers and DataField keep the
            // display names while the query selects 行号 as 行号1, 采购订单行号 as 行号 and 调入仓库 as 仓库编号. Each
            // alias must equal its column's DataField, or binding finds no field of that name.
            strShowFileds[0] = "行号 as 行号1";
            strShowFileds[3] = "采购订单行号 as  行号";
            strShowFileds[5] = "调入仓库 as  仓库编号";
        }
    }
}
