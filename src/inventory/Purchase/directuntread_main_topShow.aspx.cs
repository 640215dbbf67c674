/*
 * Shows the stored header of one receiving document of business code '6303', chosen by the
 * strNumber query-string value. After the login check, the first load runs one query that joins
 * the document to the supplier table and copies its number, date, supplier and state into the text
 * boxes. Postbacks do not reload or change these values.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Purchase
{
    /// <summary>
    ///直运非库存采收录主表表--显示类
    /// </summary>
    public class directuntread_main_topShow : System.Web.UI.Page
    {

        #region Page控件申明

        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtManufacturer;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtNumber;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.Label Label1;

        #endregion

        #region 页面初始化
        /// <summary>
        /// Requests without a session uid are redirected to the login page before anything else
        /// runs.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {

            //进入时检查用户状态
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            //判断是不是第一次进来，如果第一次进来就初始化显示控件
            if (!this.Page.IsPostBack)
            {
                // A missing or empty strNumber leaves all fields blank.
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    Control_Init(Request.QueryString["strNumber"]);
                }
            }
        }
        #endregion

        #region 页面控件初始化
        /// <summary>
        /// The left outer join keeps the document even when no supplier matches; then the supplier
        /// box shows only the code and a trailing dot. If no row is found, the method returns and
        /// leaves the boxes untouched.
        /// </summary>
        private void Control_Init(string strID)
        {
            //从数据库中取得数据
            string strSql = "Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,"
                + "仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态 "
                + "from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  "
                +"on  业务单位=供应商编号 where 业务编号='6303' and  单据编号='" + strID.Replace("'", "''") + "'";
            DBZenberia dbHelper = new DBZenberia();
            if (dbHelper.ExecuteSelectCommand(strSql, "仓储库存_业务主表") < 1)
            {
                return;
            }
            DataTable tableLoad = dbHelper.theDataSet.Tables["仓储库存_业务主表"];

            //将数据库获来的值分配给各个控件

            txtNumber.Text = tableLoad.Rows[0]["单据编号"].ToString();
            // Keeps only the text before the first space, dropping any time part of the stored
            // date.
            txtDate.Text = tableLoad.Rows[0]["单据日期"].ToString().Split(' ')[0];
            txtManufacturer.Text = tableLoad.Rows[0]["业务单位"].ToString() +"."
                +tableLoad.Rows[0]["供应商名称"].ToString();
            // Only the codes OP and CL are mapped to labels; any other state leaves txtState as it
            // was.
            if(tableLoad.Rows[0]["状态"].ToString()=="OP")
            {
                txtState.Text="OP.未改库存";
            }
            if(tableLoad.Rows[0]["状态"].ToString()=="CL")
            {
                txtState.Text="CL.已改库存";
            }
           
           
        }
        #endregion

        #region Page 控件事件
        
        # region Web 窗体设计器生成的代码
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

        }
        #endregion

        #endregion 
    }
}
