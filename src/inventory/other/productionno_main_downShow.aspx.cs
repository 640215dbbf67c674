/*
 * Shows, read-only, the remark rows (行号, 标题, 说明) of one type 'M' lot record from the lot remark
 * child table. The record is chosen by a strNumber query key of four ① parts. Without a key, an
 * empty grid with the same columns is shown. The columns are built in Init and the data is bound
 * only on the first load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.other
{
	public class productionno_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(this.Page.IsPostBack == false)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					// A missing key becomes an empty string, which selects the top 0 query.
					DataGridPro_Init("");
				}
			}
		}

		
		//初始化 datatable,并且显示 datagrid
		private void DataGridPro_Init(string strID)
		{
			
			string[] strTemp = strID.Split('①');
			//生成 字符串
			string strSql = "";
			// top 0 returns no rows but keeps the column schema, so the bound columns still find
			// their fields and only the headers show.
			if(strID.Trim() == "")
			{
				strSql =  " select top 0 行号, 标题, 说明 from  仓储库存_批号备注子表 " ;
			}
			else
			{
				// The parts must come in the order the left frame joins them: 验收单号, 行号, 物料编号, 批号.
				strSql = string.Format(
				//文字方面
					" select  行号, 标题, 说明 from  仓储库存_批号备注子表  where   编号类型 = 'M'  and"
					+ "  验收单号 = '{0}' "  //验收单号
					+ " and  验收单行号 = '{1}' "   //行号
					+ " and  物料编号 = '{2}' "   //料号
					+ " and  批次编号 = '{3}'"    //批号
					,SqlText(strTemp[0]), SqlText(strTemp[1]), SqlText(strTemp[2]), SqlText(strTemp[3]));
			}

			//将 datatable 绑定到 datagrid
			DBZenberia objZenberia = new DBZenberia();
			objZenberia.ExecuteSelectCommand(strSql,"仓储库存_批号备注子表");
			ShowDataGrid(objZenberia.theDataSet.Tables["仓储库存_批号备注子表"]);

		}

		//SQL 字符串转义
		private static string SqlText(string strValue)
		{
			// A null value becomes an empty string and quotes are doubled, e.g. it's becomes
			// it''s.
			return strValue == null ? "" : strValue.Replace("'", "''");
		}


		//显示到datagrid中
		private void ShowDataGrid(DataTable DT)
		{
			
			DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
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
			this.Init += new System.EventHandler(this.productionno_main_downShow_Init);

		}
		#endregion

		private void productionno_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false; 
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// All rows fit on a single page.
			DataGridPro1.PageSize  = 10000;
			DataGridPro1.szColumnsWidth = "32,100,200";   //列宽

			// These names must equal the columns selected in DataGridPro_Init.
			strShowFileds = new string[]{"行号", "标题","说明" }; 

			//建立 每个栏位
			for(int i=0;i <= strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn lc = new BoundColumn();
				lc.HeaderText = strShowFileds[i]; 			//设置 列名
				lc.DataField = strShowFileds[i];			//设置 数据DataField
				if(i == 0)
					lc.HeaderStyle.CssClass  = "MustFillItem";				
				DataGridPro1.theDataGrid.Columns.Add(lc);   //加入该列
			}

		}

	}
}
