/*
 * Lookup grid that lists open sales orders together with forecast sheets. It saves the number of
 * the picked row in Session["ForecastNo_MrpManage_print0201"], where print01 reads it. Columns are
 * built in Init and the data is rebound on every Load. A click stores the row's number, while a
 * double-click or btnConfirm also sets window.returnValue to "SubmitForm" and closes the window.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	///		print0201 的摘要说明。
	/// </summary>
	public class print0201 : System.Web.UI.Page
	{
        
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Delegate wiring is not kept between requests, so the grid handlers are attached
            // again on every load.
            this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
            this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            // The grid is queried and rebound on each request, postbacks included.
            this.BindData();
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
		///		设计器支持所需的方法 - 不要使用代码編輯器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.print0201_Init);

		}
		#endregion

        #region DataGrid
        private void BindData()
        {

            SqlConnection myConnection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            myConnection.Open();

            // The first half returns sales orders whose status is not NA, PE or CL. The second
            // returns forecast sheets whose status is not '09', renaming 预测单号 to 销售订单号 and filling
            // the missing columns with '1900-1-1' and empty strings so both halves match column
            // for column. ORDER BY 1 sorts the combined rows by that number.
            string strSQLq = @"SELECT DISTINCT a.销售订单号,a.单据日期,a.客户编号,a.客户单号,a.预出日期,a.状态 FROM 销售订单_订单主表 as a WHERE a.状态 not in( 'NA', 'PE', 'CL') union SELECT DISTINCT b.预测单号 as 销售订单号, 单据日期 = '1900-1-1',客户编号 = '',客户单号 = '', 预出日期 = '1900-1-1', b.状态  FROM 计划管理_预测销售  as b  WHERE b.状态 <> '09' order by 1 asc ";

            SqlCommand myCommand=new SqlCommand(strSQLq,myConnection);
            // CommandBehavior.CloseConnection ties the connection to the reader, so closing the
            // reader also closes the connection opened above.
            this.DataGridPro1.DataSource=myCommand.ExecuteReader(CommandBehavior.CloseConnection);                       
            
            this.DataGridPro1.DataBind();
        }
        
        //--datagrid双击事件
        private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex) 
        {
            // Cell 0 is the 销售订单号 column added first in print0201_Init, so it holds the order or
            // forecast number.
            string sonum=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
            Session.Add("ForecastNo_MrpManage_print0201",sonum);
            // "SubmitForm" is the value the opener receives as window.returnValue when this window
            // closes.
            JSUtil.ExecuteBlock(this,@"window.returnValue=""SubmitForm"";");
            JSUtil.CloseWindow(this);
        }

        //datagrid选定事件
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
        {
            // With no row selected, the previously stored number is kept.
            if(DataGridPro1.SelectedItemCount==0)
                return;

            // The number is stored on every selection, so btnConfirm only has to return
            // "SubmitForm" and close.
            string sonum=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
            Session.Add("ForecastNo_MrpManage_print0201",sonum);
        }
        #endregion

        private void print0201_Init(object sender, System.EventArgs e)
        {
            // Columns are added during Init, before view state and postback events are processed,
            // so they exist when those steps run. Their order fixes the cell indexes, which puts
            // 销售订单号 at cell 0.
            this.DataGridPro1.Top=50;
            this.DataGridPro1.Height=0;
            this.DataGridPro1.Align=DataGridPro.GridAlign.Bottom;

            //绑定列
            System.Web.UI.WebControls.BoundColumn bdcolumn=new System.Web.UI.WebControls.BoundColumn();
            bdcolumn.HeaderText="销售订单号";
            bdcolumn.DataField="销售订单号";
            this.DataGridPro1.theDataGrid.Columns.Add(bdcolumn);

            bdcolumn=new System.Web.UI.WebControls.BoundColumn();
            bdcolumn.HeaderText="单据日期";
            bdcolumn.DataField="单据日期";
            this.DataGridPro1.theDataGrid.Columns.Add(bdcolumn);

            bdcolumn=new System.Web.UI.WebControls.BoundColumn();
            bdcolumn.HeaderText="客户编号";
            bdcolumn.DataField="客户编号";
            this.DataGridPro1.theDataGrid.Columns.Add(bdcolumn);

            bdcolumn=new System.Web.UI.WebControls.BoundColumn();
            bdcolumn.HeaderText="客户单号";
            bdcolumn.DataField="客户单号";
            this.DataGridPro1.theDataGrid.Columns.Add(bdcolumn);

            bdcolumn=new System.Web.UI.WebControls.BoundColumn();
            bdcolumn.HeaderText="预出日期";
            bdcolumn.DataField="预出日期";
            this.DataGridPro1.theDataGrid.Columns.Add(bdcolumn);

            bdcolumn=new System.Web.UI.WebControls.BoundColumn();
            bdcolumn.HeaderText="状态";
            bdcolumn.DataField="状态";
            this.DataGridPro1.theDataGrid.Columns.Add(bdcolumn);
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            switch(sender.ToString())
            {
                case "ToolbarButton - btnCancel":
                    JSUtil.CloseWindow(this);
                    break;
                case "ToolbarButton - btnConfirm":
                    JSUtil.ExecuteBlock(this,@"window.returnValue=""SubmitForm"";");
                    JSUtil.CloseWindow(this);
                    break;
                default:
                    break;
            }   
        }



	}
}
