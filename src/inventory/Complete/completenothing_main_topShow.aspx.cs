/*
 * Shows, in text boxes, the header of one inventory document with 业务编号 '7101', named by the
 * strNumber query string, after checking that a user is logged in. Control_Init runs only on first
 * load and reads the same columns as the edit page; when no document matches, the boxes are left
 * unfilled. The only handler wired is Page_Load, and it does nothing on postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using System.Data.SqlClient;


namespace brametra.inventory.Complete
{
	/// <summary>
	/// completenothing_main_topShow 的摘要说明。
	/// </summary>
    public class completenothing_main_topShow : System.Web.UI.Page
    {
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
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}			
			if(!this.IsPostBack)
			{
                // Without strNumber the boxes are rendered unfilled.
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                    this.Control_Init(Request.QueryString["strNumber"]);		
			}
		}

        ///<summary>
        ///控件初始化
        ///<param name="strID">单据编号</param>
        ///</summary>
        void Control_Init(string strID)
        {
            // The left join keeps a document whose 业务单位 has no department row; it then shows as
            // the code followed by an empty name after the dot.
            string strSQL = "Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "'";

            DBZenberia myDB = new DBZenberia();
            if (myDB.ExecuteSelectCommand(strSQL, "仓储库存_业务主表") < 1)
                return;


            DataTable myDT = myDB.theDataSet.Tables["仓储库存_业务主表"];
            this.txtNumber.Text = myDT.Rows[0]["单据编号"].ToString();
            // Only the text before the first space of the stored date is shown, which drops the
            // time part.
            this.txtDate.Text = myDT.Rows[0]["单据日期"].ToString().Split(new char[] { ' ' })[0];
            this.txtManufacturer.Text = myDT.Rows[0]["业务单位"].ToString() + "." + myDT.Rows[0]["部门名称"].ToString();
            // Only OP and CL get display text; other states leave txtState as it is.
            if (myDT.Rows[0]["状态"].ToString() == "OP")
                this.txtState.Text = "OP.未改库存";
            if (myDT.Rows[0]["状态"].ToString() == "CL")
                this.txtState.Text = "CL.已改库存";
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
