/*
 * Shows the locked parent items of one production order, joining 生产控制_锁定母件 with 物料档案_基本档案 to add
 * the material name. A logged-in user (Session["uid"]) is required, or the request is redirected
 * to the login page. The order number comes in through Session["DataGridSelection"] as a string
 * array whose first element is used. The entry is removed once read, so each selection is queried
 * once. After binding, the planned start and finish date cells are cut down to short dates.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using DataTransformService;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for querylock_main_orderid.
	/// </summary>
	public class querylock_main_orderid : System.Web.UI.Page
	{
        /// <summary>
        /// Opened in ShowData and closed after the grid has been bound.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Binds the reader, then rewrites each row's date cells as short dates. Cells 6 and 7 are
		/// 预开工日 and 预完工日 in the column order built in Init. Each must hold parseable date text, or
		/// DateTime.Parse throws.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dread)
		{
			DataGridPro1.DataSource=dread;
			DataGridPro1.DataBind();
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				(DataGridPro1.theDataGrid.Items[i]).Cells[7].Text=DateTime.Parse((DataGridPro1.theDataGrid.Items[i]).Cells[7].Text.Trim()).ToShortDateString();
				(DataGridPro1.theDataGrid.Items[i]).Cells[6].Text=DateTime.Parse((DataGridPro1.theDataGrid.Items[i]).Cells[6].Text.Trim()).ToShortDateString();
			}
		}
        private void ShowData(String[] ArrDate)
        {
            SqlCommand sqlCommand1 = new SqlCommand();
            // The filter is an exact match on the production order number, and the join on 物料编号
            // drops lock rows that have no material record.
            sqlCommand1.CommandText = "select ys.销售订单号,ys.销售订单行号,ys.行号,ys.物料编号,jb.物料名称,ys.预开工日,ys.预完工日,ys.生产数量,ys.库存单位 from 生产控制_锁定母件 ys,物料档案_基本档案 jb " +
                        "where (ys.类型='C' or ys.类型='M') and " +
                        "ys.生产订单号=@KeyWord and " +
                        "ys.物料编号=jb.物料编号 " +
                        " order by 生产订单号 ASC,行号 ASC";
            // Only the first element is used; a null first element is sent as an empty string,
            // which matches only empty order numbers. The array must have at least one element.
            sqlCommand1.Parameters.Add("@KeyWord", SqlDbType.NVarChar).Value = ArrDate[0] == null ? "" : ArrDate[0];
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Open();
            SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
            // set the SqlDataReader to DataGrid
            ShowDataGrid(sqlDataReader1);
            sqlDataReader1.Close();
            this.sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
        {

            // A missing or empty user ID sends the browser to the login page; Response.End stops
            // the rest of the request.
            if (Session["uid"] == null || Convert.ToString(Session["uid"]) == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
			// Rows on this page are for display only and cannot be selected.
			this.DataGridPro1.bAllowSelection=false;
			//注：quert_top 中的QUERY菜单按钮触发的
			if(Request["OorC"]!=null) 
				ViewState.Add( "OC",Request["OorC"]);
			//取得data grid选中的项 用于打印
			if(Session["DataGridSelection"]!=null)	{
				// The selection is kept in ViewState under "KeyWord", then read back as a string
				// array; removing it from the session means the query runs only once for this
				// selection.
				ViewState.Add( "KeyWord",Session["DataGridSelection"]);
				String[] ArrDate;
				ArrDate=(String[])ViewState["KeyWord"];
				Session.Remove("DataGridSelection");
				ShowData(ArrDate);
			}
        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.querylock_main_orderid_Init);

		}
		#endregion

        private void querylock_main_orderid_Init(object sender, System.EventArgs e)
        {
            //用于显示的字段
            String[] theArray = { "行号", "销售订单号", "销售订单行号", "物料编号", "物料名称", "库存单位", "预开工日", "预完工日", "生产数量" };
            BoundColumn theColumn;
            // Only the first request clears the grid's session keys and sets the nine column
            // widths in display order.
            if (!IsPostBack)
            {
                //清除已选择的DataGrid项(Session)
                Session.Remove("DataGridSelection");
                //清除数据字典中的设置(Session)
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");

                DataGridPro1.szColumnsWidth = "40,70,75,85,200,70,70,70,70";
                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }
            // Nine bound columns, each named by its raw field name; their order fixes the cell
            // indexes that ShowDataGrid reformats.
            for (int i = 0; i < 9; i++)
            {
                theColumn = new BoundColumn();
                theColumn.HeaderText = theArray[i];
                theColumn.DataField = theArray[i];
                DataGridPro1.theDataGrid.Columns.Add(theColumn);
            }
        }
		
	}
}
