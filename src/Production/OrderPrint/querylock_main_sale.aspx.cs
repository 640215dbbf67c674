/*
 * Shows the locked parent items of one sales order, joining 生产控制_锁定母件 with 物料档案_基本档案 for the
 * material name, filtered by an exact 销售订单号. Page_Load sends users without a Session["uid"] to the
 * login page. It then takes the first element of the string array in Session["DataGridSelection"]
 * as the sales order number, removes the entry so the query runs once, and binds the grid. The
 * grid's columns are built in the Init handler on every request, and their order fixes which cells
 * ShowDataGrid turns into short dates.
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
	/// Summary description for querylock_main_sale.
	/// </summary>
	public class querylock_main_sale : System.Web.UI.Page
	{
        /// <summary>
        /// Shared by ShowData, which opens it for one query and closes it after binding.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);       
        protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// With the column order from Init, cells 6 and 7 are 预开工日 and 预完工日. Each is parsed and
		/// rewritten as a short date, so non-date text in either cell throws.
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

                 
		// 根查询 显示选中的记录
        private void ShowData(String[] ArrDate)
        {
            SqlCommand sqlCommand1 = new SqlCommand();
            // The sales order number is used only as the filter and is not selected; rows are
            // ordered by sales order line number, as all rows share one sales order.
            sqlCommand1.CommandText = "select ys.销售订单行号,ys.生产订单号,ys.行号,ys.物料编号,jb.物料名称,ys.预开工日,ys.预完工日,ys.生产数量,ys.库存单位 from 生产控制_锁定母件 ys,物料档案_基本档案 jb " +
                                    "where (ys.类型='C' or ys.类型='M') and " +
                                    "ys.销售订单号=@KeyWord and " +
                                    "ys.物料编号=jb.物料编号 " +
                                    " order by 销售订单号 ASC,销售订单行号 ASC";
            // A null first element becomes an empty string; the array must have at least one
            // element.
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
            // Without a user ID the browser is redirected to the login page, and Response.End
            // halts processing.
            if (Session["uid"] == null || Convert.ToString(Session["uid"]) == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
			// The grid is read-only here.
			this.DataGridPro1.bAllowSelection=false;
			//注：quert_top 中的QUERY菜单按钮触发的
			if(Request["OorC"]!=null) 
				ViewState.Add( "OC",Request["OorC"]);
			//取得data grid选中的项 用于打印
			if(Session["DataGridSelection"]!=null)	
			{
				// The array is kept in ViewState under "KeyWord" before use; taking it out of the
				// session means a later load does not repeat the query.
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
			this.ID = "querylock_main_sale";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.querylock_main_sale_Init);
		}
	#endregion

        private void querylock_main_sale_Init(object sender, System.EventArgs e)
        {
            //用于显示的字段
            String[] theArray = { "销售订单行号", "生产订单号", "行号", "物料编号", "物料名称", "库存单位", "预开工日", "预完工日", "生产数量" };
            BoundColumn theColumn;
            // Session keys used by the grid control are cleared, and widths and alignment are set,
            // only on the first request.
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

                DataGridPro1.szColumnsWidth = "75,70,40,85,200,70,70,70";
                DataGridPro1.Align = DataGridPro.GridAlign.Full;


            }
            // The nine columns are added on every request; their data fields must match the names
            // in the SELECT list.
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
