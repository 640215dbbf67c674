/*
 * Lists stock-transaction documents for a chosen document-number range in a selectable grid, and
 * when a row is picked it points two sibling frames at pages for that row. Init attaches the
 * selection handler and adds three bound columns. Page_Load then runs ShowEditLock_M on every
 * request, which builds the query from the TJ query string and binds the reader through
 * ShowDataGrid. Selecting a row stores the first cell of every row in Session and passes the
 * picked row's cells to the top frame and the detail frame.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
using brametra.CustomControl;



namespace brametra.Production.Complete
{
    /// <summary>
    /// 只从仓储库存业务主表下列出领料单工序的单据
    /// </summary>
	public class roleuntread_left : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
               
        private void Page_Load(object sender, System.EventArgs e)
		{
            // With strNumber=true the grid loads, the form action is rewritten to strNumber=null
            // so the next postback takes the normal path, and the Session event check below is
            // skipped.
            if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] == "true")
            {
                ShowEditLock_M();
                JSUtil.ExecuteBlock(this, "window.document.roleuntread_left.action=\"roleuntread_left.aspx?strNumber=null\";");
                return;
            }
            else
            {
                // Both branches reload the grid, so it is rebound from the database on the first
                // load and on every postback.
                if (!IsPostBack)
                {
                    ShowEditLock_M();
                }
                else 
                {
                    ShowEditLock_M();
                }
                
            }

            if (Session["Event"] != null)
            {
               
                switch (Session["Event"].ToString())
                {
                    // A "Clos_Window" event is only consumed here, so it does not linger in
                    // Session.
                    case  "Clos_Window":
                        {
                            
                            Session.Remove("Event");
                           
                            break;
                        }
                }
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
            this.Init += new System.EventHandler(this.roleuntread_left_Init);
        }

        #endregion 

        #region 根据连接对象和SQL查询语句写数据列表
        /// <summary>
        ///根据连接对象和SQL查询语句写数据列表
        /// </summary>
        SqlConnection sqlConnection1
            = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        #endregion 

        #region  ShowEditLock_M() 名称：读取领料单工序源单数据列表
        /// <summary>
        ///  名称：读取领料单工序源单数据列表
        /// </summary>
        private void ShowEditLock_M()
        {


            SqlCommand sqlCommand1 = new SqlCommand();
            // TJ is read as "from,to", and a value without a comma makes Split(',')[1] throw. An
            // empty upper bound, as in "A001,", leads to WHERE 1=2, which returns the columns with
            // no rows, so the grid binds empty.
            if (Request.QueryString["TJ"] != null)
            {
                if ((Request.QueryString["TJ"]).Split(',')[1] == "")
                {
                    sqlCommand1.CommandText = " SELECT DISTINCT  仓储库存_业务主表.业务编号 , 仓储库存_业务主表.单据编号 as 领料代号 , ";
                    sqlCommand1.CommandText += " 仓储库存_业务主表.单据日期 as 领料日期 ,  仓储库存_业务主表.状态  FROM   仓储库存_业务主表 ,    仓储库存_业务子表  WHERE 1=2";
                }
                else
                {
                    sqlCommand1.CommandText = " SELECT DISTINCT  仓储库存_业务主表.业务编号 , 仓储库存_业务主表.单据编号 as 领料代号 ,       ";
                    sqlCommand1.CommandText += "仓储库存_业务主表.单据日期  as 领料日期 ,  仓储库存_业务主表.状态  FROM   仓储库存_业务主表 ,    仓储库存_业务子表  ";
                    sqlCommand1.CommandText += "WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and    ";
                    sqlCommand1.CommandText += "( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) and     ";
                    // A master row qualifies only with business code '8102' and at least one child
                    // row that has a process name. DISTINCT collapses a document's several
                    // matching child rows into one line.
                    sqlCommand1.CommandText += "( ( 仓储库存_业务主表.业务编号 = '8102' ) and ( 仓储库存_业务子表.工序名称 is not null ) and  ";
                    sqlCommand1.CommandText += "( 仓储库存_业务主表.单据编号 >= @fromNumber ) and      ( 仓储库存_业务主表.单据编号 <= @toNumber ) )   ";
                    // Both bounds are inclusive and passed as parameters: for TJ "A001,A050",
                    // @fromNumber gets A001 and @toNumber gets A050.
                    sqlCommand1.Parameters.Add("@fromNumber", SqlDbType.NVarChar).Value = (Request.QueryString["TJ"]).Split(',')[0];
                    sqlCommand1.Parameters.Add("@toNumber", SqlDbType.NVarChar).Value = (Request.QueryString["TJ"]).Split(',')[1];
                    sqlCommand1.CommandText += "ORDER BY 仓储库存_业务主表.业务编号    ASC,    仓储库存_业务主表.单据编号    ASC  ";
                }
            }
            else
            {
                // Without TJ this query returns no rows, so the page first shows an empty grid.
                sqlCommand1.CommandText = " SELECT DISTINCT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号   FROM 生产控制_任务工序 WHERE 1=2";
            }


           
            sqlCommand1.Connection = sqlConnection1;


            // The reader needs the open connection until ShowDataGrid has bound it, which is why
            // it is closed before the connection.
            sqlConnection1.Open();
            SqlDataReader drResult = sqlCommand1.ExecuteReader();
            ShowDataGrid(drResult);
            drResult.Close();
            sqlConnection1.Close();
        }
        #endregion

        #region "List bound to datagrid"
        /// <summary>
        /// List bound to datagrid.
        /// </summary>
        private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
        {
            // Binding consumes the forward-only reader once. The grid's columns take 领料代号, 领料日期
            // and 状态 from the query aliases.
            DataGridPro1.DataSource = dreader;
            DataGridPro1.DataBind();
        }
        #endregion

        /// <summary>
        /// 参看单据详细信息．
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string strFieldValues = null;
            int iRowIndex;
            int k = 0;

            // With nothing selected, the stored selection key is cleared and no frame is
            // navigated.
            if (this.DataGridPro1.SelectedItemCount == 0)
            {
                Session.Remove("DataGridSelection");
                return;
            }

            // k is a fresh local that starts at 0, so this branch is the one taken and the first
            // selected row is used.
            if (k == 0)
            {
                iRowIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
                k += 1;
            }
            else
            {
                iRowIndex = this.DataGridPro1.GetNextSelectedItemIndex();
            }

            if (iRowIndex >= 0)
            {
                //Receive the "Fields' Values" each followed by a comma.
                int k2;
                // Each column's trimmed text is followed by a comma, so cells "L01", "D1" and "S"
                // give "L01,D1,S,".
                for (k2 = 0; k2 < this.DataGridPro1.theDataGrid.Columns.Count; k2++)
                {
                    strFieldValues = strFieldValues + ((TableRow)this.DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[k2].Text.Trim() + ",";
                    
                }
                String[] arrItems = new String[this.DataGridPro1.theDataGrid.Items.Count];
                // arrItems keeps the first cell of every grid row, each with a trailing comma, and
                // is stored under DataGridItems.
                for (int k22 = 0; k22 < this.DataGridPro1.theDataGrid.Items.Count; k22++)
                {
                    arrItems[k22] = ((TableRow)this.DataGridPro1.theDataGrid.Items[k22]).Cells[0].Text.Trim() + ",";
                }
                Session.Add("DataGridItems", arrItems);
                // The same URL-encoded value goes to both frames as strNumber, so the top frame
                // and the detail frame load the same row.
                JSUtil.ExecuteBlock(this, "parent.frames['frame_top'].location='roleuntread_top.aspx?strNumber=" + Server.UrlEncode(strFieldValues) + "'");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_T\"].location=\"roleuntread_main_T.aspx?strNumber=" + Server.UrlEncode(strFieldValues) + "\"");

                }
            }

        private void roleuntread_left_Init(object sender, System.EventArgs e)
        {
            // The handler is attached on every request, before Page_Load binds the grid.
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

            System.Web.UI.WebControls.BoundColumn myBoundColumn;

            string[] ArrTittle = { "领料代号", "领料日期", "状态" };
            // Alignment is set only on the first request.
            if (!IsPostBack)
            {
                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }
            // The DataGrid headers
           

            for (int Count = 0; Count < ArrTittle.Length; Count++)
            {
                myBoundColumn = new BoundColumn();
                myBoundColumn.HeaderText = ArrTittle[Count];
                // DataField equals the header text, so each column binds to the matching alias in
                // ShowEditLock_M's SELECT. 业务编号 is selected but gets no column here.
                myBoundColumn.DataField = ArrTittle[Count];
                myBoundColumn.HeaderStyle.CssClass = "MustFillItem";

                // Columns are added in Init on every request, ahead of the data binding in
                // Page_Load.
                this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }
        }
	}
}
