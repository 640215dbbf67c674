/*
 * Shows the detail lines of one OBS document in a read-only grid. The Init handler creates nine
 * bound columns whose data fields are the alias names, and fills the shared strShowFields array.
 * On the first load, Page_Load either queries the detail rows for the strNumber in the query
 * string or runs a zero-row query so the grid shows only headers. Both query builders overwrite
 * strShowFields with qualified select expressions whose result names must match those data fields,
 * then pass the table to ShowDataGrid. After binding, every load aligns cells and rounds the
 * quantity cells to two decimals.
 */
using System;
using brametra.CustomControl;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_main_downShow 的摘要说明。
	/// </summary>
	public class create_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds plain column names after the Init handler, then select expressions after a query
		/// builder runs; its length of nine sets both the grid columns and the select list, so the
		/// two must change together.
		/// </summary>
		protected string[] strShowFields;
		/// <summary>
		/// Renumbers the 行号 column of every row 1..n in the order the query returned, overwriting
		/// stored values, so the table must contain that column; an empty table binds unchanged.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{

			for(int i=1; i <= DT.Rows.Count;i++ )
			{
				DT.Rows[i-1]["行号"] = i;
			}
		  
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id the request goes to the login page, and Response.End
			// stops the rest of the page from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    DataGridPro_Init(Request.QueryString["strNumber"]);
                }
                else
                {
                    Page_Init();
                }
			}
            if (DataGridPro1.theDataGrid.Items.Count < 1) { return; }
            int i;
            string tmpStr;
            // Runs on every request, postbacks included, after any binding; cells 6 and 8 are the
            // 报废数量 and 辅助量 columns in the order the Init handler added them.
            for (i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN", "center");
                ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Style.Add("TEXT-ALIGN", "center");
                ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Style.Add("TEXT-ALIGN", "right");
                ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Style.Add("TEXT-ALIGN", "right");
                // Only text containing a decimal point is rounded: "12.3456" becomes "12.35" and
                // "15" is left as it is; text that double.Parse rejects stays unchanged through
                // the empty catch.
                if (((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Text != "")
                {
                    tmpStr = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Text;
                    try
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Text = tmpStr.IndexOf(".") == -1 ? tmpStr : Math.Round((double.Parse(tmpStr)), 2).ToString();
                    }
                    catch { }
                }
                if (((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Text != "")
                {
                    tmpStr = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Text;
                    try
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Text = tmpStr.IndexOf(".") == -1 ? tmpStr : Math.Round((double.Parse(tmpStr)), 2).ToString();
                    }
                    catch { }
                }
            }
		}

        private void DataGridPro_Init(string strID)
        {
          // Aliases make each result column name match a bound column's DataField; fields 0, 1, 7
          // and 8 need none because their bare column names already match.
          strShowFields[0] = "仓储库存_业务子表.行号";
          strShowFields[1] = "仓储库存_业务子表.物料编号";
          strShowFields[2] = "仓储库存_业务子表.库存单位 as  单位";
          strShowFields[3] = "仓储库存_业务子表.调入仓库 as  仓库编号";
          strShowFields[4] = "仓储库存_业务子表.批次编号 as  批号";
          strShowFields[5] = "仓储库存_业务子表.原因码 as  原因";
          strShowFields[6] = "仓储库存_业务子表.数量 as  报废数量";
          strShowFields[7] = "物料档案_数量档案.辅助单位";
          strShowFields[8] = "仓储库存_业务子表.辅助量";

          string sqlStr = "select  "+strShowFields[0];
          int i;
          // GetUpperBound(0) is 8, so fields 1 through 8 are appended after field 0, giving a
          // comma list with no trailing comma.
          for (i = 1; i <= strShowFields.GetUpperBound(0); i++ )
          {
            sqlStr += ","+strShowFields[i];
          }
          // These extra columns are fetched but have no bound column, so the grid does not display
          // them.
          sqlStr += ",仓储库存_业务子表.业务编号 ,仓储库存_业务子表.单据编号,仓储库存_业务子表.组号 ,仓储库存_业务子表.影响成本 ,";
          sqlStr += " 物料档案_控制档案.辅助量控制 ,物料档案_控制档案.批次管理";
          sqlStr += " FROM 仓储库存_业务子表 , 物料档案_基本档案 ,物料档案_数量档案 ,物料档案_控制档案";
          sqlStr += " WHERE ( 物料档案_基本档案.物料编号 = 仓储库存_业务子表.物料编号 ) ";
          sqlStr += " and (物料档案_数量档案.物料编号 = 仓储库存_业务子表.物料编号 ) and ( 物料档案_控制档案.物料编号 = 仓储库存_业务子表.物料编号)";
          // The document number is embedded with its single quotes doubled; the joins on the three
          // material tables keep only lines whose material exists in all three.
          sqlStr += " and ( ( 仓储库存_业务子表.业务编号 = 'OBS' ) and ( 仓储库存_业务子表.单据编号 = '"+strID.Replace("'", "''")+"' ) ) ";
          // Sorting by 行号 makes the renumbering in ShowDataGrid follow the stored line order.
          sqlStr += " ORDER BY  仓储库存_业务子表.业务编号 ASC,仓储库存_业务子表.单据编号 ASC, 仓储库存_业务子表.行号 ASC  ";
          DBZenberia mydata = new DBZenberia();
          mydata.ExecuteSelectCommand(sqlStr, "仓储库存_业务子表");
          ShowDataGrid(mydata.theDataSet.Tables["仓储库存_业务子表"]);
        }

        /// <summary>
        /// Despite its name, this is an ordinary method called from Page_Load when no document
        /// number is given; it is not the page's Init event.
        /// </summary>
        private void Page_Init()
        {
            strShowFields[0] = "仓储库存_业务子表.行号";
            strShowFields[1] = "仓储库存_业务子表.物料编号";
            strShowFields[2] = "仓储库存_业务子表.库存单位 as  单位";
            strShowFields[3] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFields[4] = "仓储库存_业务子表.批次编号 as  批号";
            strShowFields[5] = "仓储库存_业务子表.原因码 as  原因";
            strShowFields[6] = "仓储库存_业务子表.数量 as  报废数量";
            strShowFields[7] = "物料档案_数量档案.辅助单位";
            strShowFields[8] = "仓储库存_业务子表.辅助量";

            // top 0 returns no rows, only the column set, so the grid binds an empty table with
            // the same columns a real query produces.
            string sqlStr = "select top 0  " + strShowFields[0];
            int i;
            for (i = 1; i <= strShowFields.GetUpperBound(0); i++)
            {
                sqlStr += "," + strShowFields[i];
            }
            sqlStr += " FROM 仓储库存_业务子表 ,物料档案_数量档案 ";
            DBZenberia mydata = new DBZenberia();
            mydata.ExecuteSelectCommand(sqlStr, "仓储库存_业务子表");
            ShowDataGrid(mydata.theDataSet.Tables["仓储库存_业务子表"]);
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
			this.Init += new System.EventHandler(this.create_main_downShow_Init);
		}
		#endregion

		private void create_main_downShow_Init(object sender, System.EventArgs e)
		{            
			DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// A page size of 10000 keeps all lines of a document on one grid page.
			DataGridPro1.PageSize = 10000;
			strShowFields = new string[9];
			strShowFields[0] = "行号";
			strShowFields[1] = "物料编号";
			strShowFields[2] = "单位";
			strShowFields[3] = "仓库编号";
			strShowFields[4] = "批号";
			strShowFields[5] = "原因";
			strShowFields[6] = "报废数量";
            strShowFields[7] = "辅助单位";
            strShowFields[8] = "辅助量";
            
             int i;
			for (i = 0; i <= strShowFields.GetUpperBound(0); i++)
			{
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = strShowFields[i];
                bc.DataField = strShowFields[i];
                // The first, second and fourth columns get the MustFillItem header class.
                if (i == 0 || i == 1 || i == 3 )
                {
                    bc.HeaderStyle.CssClass = "MustFillItem";
                }
                DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

	}
}
