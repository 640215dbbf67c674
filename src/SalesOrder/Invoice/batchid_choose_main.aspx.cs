/*
 * Lists the batches of one material in one warehouse, with batch number, quantity on hand and
 * allocated quantity, and lets the user pick one by double-click. Init builds three bound grid
 * columns. The first load reads the material and warehouse IDs from Session, queries the stock
 * table and caches the result in ViewState. Later requests act on Session["Event"]: "ShowAll"
 * reloads and "Search" filters the cached table by Session["EventArg"]. A double-click puts the
 * row's batch number in Session["strBatchID"], sets the dialog's return value and closes the
 * parent window.
 */
#region

using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;

#endregion

namespace brametra.SalesOrder.Invoice
{
    /// <summary>
    /// batchid_choose_main 的摘要说明。
    /// </summary>
    public class batchid_choose_main : Page
    {

        #region 定义窗体成员

        #region 定义控件

        protected DataGridPro DataGridPro1;

        #endregion

        #region 定义变量

        /// <summary>
        /// Built per page instance from the BrametraSqlConnectionString app setting and opened only
        /// while the adapter fills.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        #endregion

        #endregion

        #region 定义功能函数

        #region ShowAll

        /// <summary>
        /// 初始显示窗口
        /// </summary>
        private void ShowAll()
        {
            #region 初始化变量

            //查询sql语句
            String[] strColumns = {" 批次编号  as  批号",
                                  " 现有数量  as  现存量",
                                  " 分配数量  as    提配量"};
            string strTermBomID = null;

            string strTermStockID = null;

            SqlDataAdapter SqlDataAdapter1 = new SqlDataAdapter();
            SqlCommand sqlCommand1 = new SqlCommand();

            DataSet DataSet1 = new DataSet();

            sqlCommand1.Connection = sqlConnection1;
            SqlDataAdapter1.SelectCommand = sqlCommand1;

            #endregion

            #region 获取上级页面传来的查询条件

            // Both IDs are needed, and each is removed from Session once read, so a second call
            // finds them gone and returns, leaving the grid and the cached table as they were.
            if (Session["strTermBomID"] == null)
            {
                return;
            }
            strTermBomID = Session["strTermBomID"].ToString();
            Session.Remove("strTermBomID");

            if (Session["strTermStockID"] == null)
            {
                return;
            }
            strTermStockID = Session["strTermStockID"].ToString();
            Session.Remove("strTermStockID");

            #endregion

            #region 组给Sql语句赋值

            // Joins the three aliased columns with commas, giving select 批次编号 as 批号, 现有数量 as 现存量,
            // 分配数量 as 提配量 from 仓储库存_物料数量 where 物料编号=@BomID and 仓库编号=@StockID. The aliases must
            // equal the DataField names set in the Init handler, or the bound columns find no
            // data.
            sqlCommand1.CommandText = "select " + strColumns[0];
            for (int i = 1; i <= strColumns.GetUpperBound(0); i++)
            {
                sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strColumns[i];
            }

            sqlCommand1.CommandText = sqlCommand1.CommandText +
                                      " from   仓储库存_物料数量  where  物料编号=@BomID and  仓库编号=@StockID";
            // The IDs are passed as parameters, not as text in the statement.
            sqlCommand1.Parameters.Add("@BomID", SqlDbType.NVarChar).Value = strTermBomID;
            sqlCommand1.Parameters.Add("@StockID", SqlDbType.NVarChar).Value = strTermStockID;

            #endregion

            // A new DataSet's Tables collection is not null, so this Close always runs before the
            // Open below.
            if (DataSet1.Tables != null)
            {
                sqlConnection1.Close();
            }

            #region 通过数据适配器获取数据集

            sqlConnection1.Open();
            SqlDataAdapter1.Fill(DataSet1);
            // Tables[0] is the single result set of the select.
            DataTable newTb = DataSet1.Tables[0];
            sqlConnection1.Close();

            #endregion

            #region 数据表绑定数据网

            DataGridPro1.DataSource = newTb;
            DataGridPro1.DataBind();

            #endregion

            // Cached in ViewState so ShowSearchResult can filter it on later requests without
            // querying again.
            this.ViewState.Add("tblShowBom", newTb);
        } 

        #endregion
        #region DataGridPro1_OnDblClick

        /// <summary>
        /// Reads cell 0 of the clicked row from DataGridPro1's grid, which is the 批号 column built
        /// at Init; the column index and the ref grid argument are not used.
        /// </summary>
        private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,
                                              int iMouseDblClickedColumnIndex)
        {
            #region 初始化变量

            //获得批号
            int iRow = iMouseDblClickedRowIndex;
            string strBatchID = DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text.Trim();

            #endregion

            #region 将返回值传到上级页面

            // The batch number goes back through Session["strBatchID"], and the startup script
            // sets window.returnValue to 'SubmitForm' before closing the parent window.
            Session.Add("strBatchID", strBatchID);

            string strBlockContent = "";
            strBlockContent += "window.returnValue='SubmitForm';\n";
            strBlockContent += "window.parent.close()";

            JSUtil.ExecuteStartup(this, strBlockContent);

            #endregion
        }

        #endregion
        #region ShowSearchResult

        /// <summary>
        /// 查询窗口
        /// </summary>
        private void ShowSearchResult()
        {
            #region 初始化变量

            // Without the table cached by ShowAll there is nothing to filter, and the grid keeps
            // its content.
            if (this.ViewState["tblShowBom"] == null)
            {
                return;
            }

            DataTable dtSource = ((DataTable) this.ViewState["tblShowBom"]).Copy();

            String strTerm = null;

            bool bIsExist = false;

            #endregion

            if (Session["EventArg"] != null)
            {
                strTerm = Session["EventArg"].ToString();
            }

            #region 处理窗体

            // A row stays if any cell's text contains the term; otherwise it is removed and nRow
            // steps back, so the row that moves into its place is still checked. With rows A, B
            // and C where only B fails, B is removed at index 1, nRow returns to 0, and the loop
            // moves on to index 1, which now holds C.
            for (int nRow = 0; nRow < dtSource.Rows.Count; nRow++)
            {
                bIsExist = false;

                for (int nCol = 0; nCol < dtSource.Columns.Count; nCol++)
                {
                    if (dtSource.Rows[nRow][nCol].ToString().IndexOf(strTerm) != -1)
                    {
                        bIsExist = true;
                        break;
                    }
                }

                if (!bIsExist)
                {
                    // This changes only the working copy, so the cached table in ViewState keeps
                    // all rows for later searches.
                    dtSource.Rows.RemoveAt(nRow);
                    nRow--;
                }
            }

            #endregion

            DataGridPro1.DataSource = dtSource;
            DataGridPro1.DataBind();
        }   

        #endregion

        #endregion

        #region 生成ASP.NET代码
        #region Page_Load

        private void Page_Load(object sender, EventArgs e)
        {
            #region 判断是否登录

            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            #endregion

            #region 按OK回天事件

            // Attached on every request, postbacks included, because the page object and its
            // handlers are created anew for each request.
            this.DataGridPro1.OnDblClick +=
                new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

            #endregion

            #region 初始显示网格

            if (!IsPostBack)
            {
                // The width list is set before the first ShowAll binds the grid.
                DataGridPro1.szColumnsWidth = "80,300";

                ShowAll();
            }

            #endregion

            #region 处理页面传递过来的参数信息，进行查询和显示所有

            // Session["Event"] is handled once and then cleared. On a first load ShowAll has
            // already run, so a "ShowAll" event in the same request finds the Session IDs removed
            // and returns without changing the grid.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "ShowAll":

                        ShowAll();

                        Session["Event"] = null;
                        break;
                    case "Search":
                        ShowSearchResult();
                        Session["Event"] = null;
                        break;
                }
            } 

            #endregion
        } 

        #endregion

        #region Override

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ID = "clientaddress_choose_main";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.prefix_choose_main_Init);
        }

        #endregion
        #region prefix_choose_main_Init

        /// <summary>
        /// Runs at Init, before Load, so the columns exist before any binding; each column uses one
        /// name as both header and DataField, matching the aliases in ShowAll.
        /// </summary>
        private void prefix_choose_main_Init(object sender, EventArgs e)
        {
            #region 初始化网格控件

            //为数据网格赋值
            string[] strColumnsName = {"批号",
                                      "现存量",
                                      "提配量"};

            DataGridPro1.Align = DataGridPro.GridAlign.Full;
            // Only one row can be selected at a time.
            DataGridPro1.bAllowMultiSelection = false;

            for (int i = 0; i <=strColumnsName.GetUpperBound(0); i++)
            {
                BoundColumn db = new BoundColumn();
                db.HeaderText = strColumnsName[i];
                db.DataField = strColumnsName[i];
                DataGridPro1.theDataGrid.Columns.Add(db);
            } 

            #endregion
        }  

        #endregion

        #endregion
    }
}
