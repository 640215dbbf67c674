/*
 * Shows one inventory document's line items, read-only, in a DataGridPro; only rows whose 业务编号 is
 * '7101' are shown. The Init handler creates the eleven grid columns and allocates strShowFileds
 * with their names. On first load only, Page_Load then calls DataGridPro_Init, which overwrites
 * that array with select expressions, runs the query and passes the rows to ShowDataGrid. Init
 * must run before Load, because DataGridPro_Init writes into the array that Init allocates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.inventory.Complete
{
    /// <summary>
    /// completenothing_main_downShow 的摘要说明。
    /// </summary>
    public class completenothing_main_downShow : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Holds the column names after Init and the select expressions after DataGridPro_Init;
        /// both fills use the same eleven slots in the same order.
        /// </summary>
        protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!this.IsPostBack)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
					DataGridPro_Init(Request.QueryString["strNumber"]);
				else
                    DataGridPro_Init("*********");
			}
		}

        ///<summary>
        ///DataGridPro1初始化
        ///</summary>
        void DataGridPro_Init(string strID)
        {
            // Each alias, or the bare column name where none is given, must equal the DataField
            // set for the same index in the Init handler, or that column finds no field to bind.
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.物料编号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "仓储库存_业务子表.采购数量  as  入库数量";
            strShowFileds[8] = "物料档案_数量档案.辅助单位";
            strShowFileds[9] = "仓储库存_业务子表.辅助量 as  辅助量";
            strShowFileds[10] = "仓储库存_业务子表.原因码";

            string strSQL = "select  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSQL += "," + strShowFileds[i];
            }
            // The left join keeps lines whose 物料编号 has no row in 物料档案_数量档案, leaving 辅助单位 null;
            // quotes in the number are doubled before it is spliced in.
            strSQL = strSQL + "  from  仓储库存_业务子表 left  outer  join   物料档案_数量档案  on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)  where 仓储库存_业务子表.业务编号='7101'  and  仓储库存_业务子表.单据编号='" + strID.Replace("'", "''") + "'";
            

            DBZenberia myDB = new DBZenberia();
            myDB.ExecuteSelectCommand(strSQL, "仓储库存_业务子表");
  
            this.ShowDataGrid(myDB.theDataSet.Tables["仓储库存_业务子表"]);
        }


        ///<summary>
        ///显示DataGridPro1
        ///<param name="DT">要显示的数据</param>
        ///</summary>  
        void ShowDataGrid(DataTable DT)
        {
            // Overwrites column 0 (序号, read from 采购订单行号) with a running 1-based count, so three
            // lines show 1, 2, 3 whatever their stored numbers; 行号 keeps the stored value.
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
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
            this.Init += new System.EventHandler(this.completenothing_main_downShow_Init);

        }
		#endregion

        private void completenothing_main_downShow_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            this.DataGridPro1.PageSize = 10000;
            // One width per column, in strShowFileds order.
            this.DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";

            strShowFileds = new string[] {"序号","物料编号","生产订单号","行号","单位","仓库编号","批号","入库数量","辅助单位","辅助量","原因码"};



            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                BoundColumn test;
                test=new BoundColumn();					//显示数据网格
                test.HeaderText=strShowFileds[i];		
                test.DataField=strShowFileds[i];
                // The headers of 序号, 物料编号, 仓库编号 and 入库数量 (indexes 0, 1, 5, 7) get the MustFillItem
                // style.
                if(i==0 || i==1 ||  i==5 || i==7)
                    test.HeaderStyle.CssClass="MustFillItem";
                this.DataGridPro1.theDataGrid.Columns.Add(test);

            }

        }

    }
}
