/*
 * Shows the header of one OBS document read-only. On the first load, the number from the strNumber
 * query string is looked up, and the row's number, date and status are copied into the text boxes.
 * Without a number in the query string, or when no row matches, the boxes keep their initial
 * contents.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_main_topShow 的摘要说明。
	/// </summary>
	public class create_main_topShow : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.TextBox txtScrapOddNumber;
        protected System.Web.UI.WebControls.TextBox txtScrapDate;
        protected System.Web.UI.WebControls.TextBox txtStatus;

        //主页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            //处理过期时的情况
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request when no user id is in session.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    Control_Init(Request.QueryString["strNumber"]);
                }
            }
        }

        //---页面控件初始化--
        private void Control_Init(string strID)
        {
            string sqlStr = " SELECT  仓储库存_业务主表.业务编号 ,仓储库存_业务主表.单据编号 ,仓储库存_业务主表.单据日期 ,仓储库存_业务主表.状态 ,";
            sqlStr += " 仓储库存_业务主表.创建日期 ,仓储库存_业务主表.创建人 ,系统数据_业务控制.批次更新 ,仓储库存_业务主表.修改日期 ,仓储库存_业务主表.修改人 ,系统数据_业务控制.现有量控制 ";
            sqlStr += " FROM 仓储库存_业务主表 ,系统数据_业务控制 ";
            // Because of the join with 系统数据_业务控制 on 业务编号, a document is found only if a control
            // row exists for OBS; the document number is embedded with its single quotes doubled.
            // Of the selected columns, only the number, date and status are shown.
            sqlStr += " WHERE ( 系统数据_业务控制.业务编号 = 仓储库存_业务主表.业务编号 ) and ( ( 仓储库存_业务主表.业务编号 = 'OBS' ) and  ( 仓储库存_业务主表.单据编号 = '" + strID.Replace("'", "''") + "' ) ) ";
            DBZenberia theData = new DBZenberia();
            if (theData.ExecuteSelectCommand(sqlStr, "仓储库存_业务主表") < 1)
            { return; }
            DataTable DT = theData.theDataSet.Tables["仓储库存_业务主表"];
            
            txtScrapOddNumber.Text = DT.Rows[0]["单据编号"].ToString();
            txtScrapDate.Text = DT.Rows[0]["单据日期"].ToString();
            txtStatus.Text = DT.Rows[0]["状态"].ToString();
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

		}
		#endregion
    }
}
