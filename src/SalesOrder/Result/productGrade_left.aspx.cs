/*
 * Lists every distinct year and product pair from 销售订单_产品分析 in a single-select grid and uses the
 * selection to drive the other frames. Each load first checks the session login. On the first
 * request it binds the grid, and it then acts on the Event query value: ShowAll and Add rebind,
 * while Delete removes the record keyed by the two hidden text boxes, rebinds, and resubmits the
 * main and below frames with an empty strLeft. Selecting a row copies its year and product id into
 * those text boxes and sets the session flag the toolbar page reads. It then resubmits the main,
 * below and top frames with "year;productId" in strLeft.
 */
using System;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
    /// <summary>
    /// 销售订单统计-产品
    /// </summary>
    public class productGrade_left : System.Web.UI.Page
    {
        #region "Windows 窗体设计器生成的代码"

        protected System.Web.UI.WebControls.TextBox SelectFirstData;
        protected System.Web.UI.WebControls.TextBox SelectSecondData;
        /// <summary>
        /// Shared only by Delete, which opens it and closes it again on both the success and the
        /// error path.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        protected override void OnInit(EventArgs e)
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
            this.Init += new System.EventHandler(this.productGrade_left_Init);
        }

        #endregion

        #region "成员变量、属性、私有函数定义"
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        #endregion

        #region "Windows 窗体设计"
        /// <summary>
        /// 处理页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty uid sends the user to the login page, and nothing below runs for
            // this request.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!IsPostBack)
            {
                // Binding only on the first request lets postbacks keep the grid's selection
                // state, so the selection event can fire against the same rows.
                ShowAll();
            }
                //处理选择项改变事件
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            if (Request.QueryString["Event"] != null)
            {
                switch (Request.QueryString["Event"].ToString())
                {
                    case "ShowAll":
                        // Resets the form action to the bare page so the next postback does not
                        // carry this Event value again.
                        JSUtil.ExecuteBlock(this, "productGrade_left.action=\"productGrade_left.aspx\"");                        
                        ShowAll();
                        break;
                    case "Add":
                        JSUtil.ExecuteBlock(this, "productGrade_left.action=\"productGrade_left.aspx\"");                        
                        ShowAll();
                        break;
                    case "Delete":
                        JSUtil.ExecuteBlock(this, "productGrade_left.action=\"productGrade_left.aspx\"");                        
                        // The grid is rebound and the other frames are refreshed only after a
                        // successful delete, so a failure leaves everything as it was.
                        if (Delete())
                        {
                            ShowAll();
                            // An empty strLeft makes productGrade_main take its SetNone branch and
                            // clear its fields.
                            JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].productGrade_main.action=\"productGrade_main.aspx?strLeft=" + "" + "\";");
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productGrade_main");
                            JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].productGrade_below.action=\"productGrade_below.aspx?strLeft=" + "" + "\";");
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].productGrade_below");
                        }
                        break;

                }
            }
            // Both keys are blanked at the end of every load. A value survives only when the
            // selection handler, which runs after Page_Load on a postback, writes it again before
            // rendering.
            SelectFirstData.Text = "";
            SelectSecondData.Text = "";
        }


        #endregion
        
        #region "内部函数处理"
        
        /// <summary>
        /// 删除记录
        /// </summary>
        private bool Delete()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            // Open is called before the try, so only errors from ExecuteNonQuery reach the alert
            // below.
            sqlConnection1.Open();
            cmd.CommandText = "delete from 销售订单_产品分析 where " + " " //选择条件
                + " 年=@year"    //需要删除记录的主键首值
                + " and 物料编号=@productId";   //需要删除记录的主键次值
            // Both keys are bound as parameters from the posted text box values, so the text is
            // never spliced into the SQL.
            cmd.Parameters.Add(new SqlParameter("@year", SelectFirstData.Text));
            cmd.Parameters.Add(new SqlParameter("@productId", SelectSecondData.Text));
            try
            {
                cmd.ExecuteNonQuery();  //执行删除命令
                // Writes a log entry with the user id, the client address and code 268 only after
                // the delete command returns without error.
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 268,null, "删除表“销售订单_产品分析”中记录成功！");
            }
            catch (Exception ex)
            {
                JSUtil.Alert(this, "删除记录出错，请重试！" + ex.Message);
                sqlConnection1.Close();
                // On error the alert carries the exception message and false tells Page_Load to
                // skip the rebind and frame refresh.
                return false;
            }
            sqlConnection1.Close();
            return true;
        }
        #endregion

        #region "功能函数"
        /// <summary>
        /// 显示数据
        /// </summary>
        private void ShowAll()
        {
            string strSQL;
            // The inner join drops analysis rows whose 物料编号 has no match in 物料档案_基本档案. The aliases
            // 年度, 产品编号 and 产品名称 must match the DataField names set in productGrade_left_Init.
            strSQL = " SELECT distinct 销售订单_产品分析.年 AS 年度 ,销售订单_产品分析.物料编号 AS 产品编号 ,物料档案_基本档案.物料名称 AS 产品名称  FROM 销售订单_产品分析 INNER JOIN  物料档案_基本档案  ON  销售订单_产品分析.物料编号 =物料档案_基本档案.物料编号 ORDER BY 销售订单_产品分析.年, 销售订单_产品分析.物料编号 ";
            DBZenberia theBD = new DBZenberia();
            theBD.ExecuteSelectCommand(strSQL, "销售订单_产品分析");
            // ExecuteSelectCommand fills a table with the given name in theBD.theDataSet, and that
            // table is bound here.
            ShowDataGrid(theBD.theDataSet.Tables["销售订单_产品分析"]);
        }

        /// <summary>
        /// 根据给定的DataTable对象显示到DataGrid中
        /// </summary>
        /// <param name="DT"></param>
        private void ShowDataGrid(DataTable DT)
        {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
        #endregion

        #region "事件处理"

        /// <summary>
        /// DataGrid选择项改变时发生的事件
        /// </summary>
        /// <param name="theDataGrid">DataGrid对象</param>
        /// <param name="arr_bSelection">选择项数组</param>
        /// <param name="iMouseClickedRowIndex">上次鼠标单击的行索引</param>
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string[] strTemp = new string[3];
            if (DataGridPro1.SelectedItemCount == 0)
            {
                SelectFirstData.Text = "";
                SelectSecondData.Text = "";
            }
            else
            {
                // productGrade_top sees this flag on its next load, enables Edit and Delete, and
                // then clears it.
                Session.Add("Toolbar", "btnEditDelete");
                int iSelectedRowIndex = DataGridPro1.GetFirstSelectedItemIndex();
                // Cells 0 and 1 are year and product id, following the column order built in
                // productGrade_left_Init.
                strTemp[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[0]);
                strTemp[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[1]);
                SelectFirstData.Text = strTemp[0].Trim();
                SelectSecondData.Text = strTemp[1].Trim();
                // The query string carries the untrimmed cell text joined by ";" and URL-encoded,
                // while the text boxes keep the trimmed values; productGrade_main splits this back
                // into two parts.
                JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].productGrade_main.action=\"productGrade_main.aspx?strLeft=" + Server.UrlEncode(strTemp[0] + ";" + strTemp[1]) + "\";");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productGrade_main");
                JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].productGrade_below.action=\"productGrade_below.aspx?strLeft=" + Server.UrlEncode(strTemp[0] + ";" + strTemp[1]) + "\";");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].productGrade_below");
                // The top frame is submitted with no query string, so it relies on the Toolbar
                // session flag set above.
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productGrade_top");
            }
        }
        #endregion

        /// <summary>
        /// Columns are added on every Init, because bound columns created in code are not kept
        /// between requests.
        /// </summary>
        private void productGrade_left_Init(object sender, System.EventArgs e)
        {
            //建立DataGrid的列结构
            string[] ColName = {"年度", "产品编号", "产品名称"};
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full; 
            // Single selection makes GetFirstSelectedItemIndex the only selected row.
            DataGridPro1.bAllowMultiSelection=false;
            for (int i = 0; i <= ColName.GetUpperBound(0); i++)
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = ColName[i];
                bc.DataField = ColName[i];
                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
        }
    }
}
