/*
 * Read-only view of a receipt header: on the first request it loads the master row for the
 * strNumber in the query string and fills the text boxes, with no pickers or save handling.
 */
namespace brametra.inventory.recoil
{
	using System.Data;
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		completeincome_main_topShow 的摘要说明。
	/// </summary>
	public class completeincome_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.Label Label5;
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
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			if (!this.IsPostBack) 
			{
				// Without a strNumber every field stays empty.
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
            }
		}

		private void Control_Init(string strID)
		{
            // Selects the business code 7101 master row for this number; the left join keeps it
            // when no department matches, and single quotes in the number are doubled to stay
            // inside the literal.
            string strSQL = "Select  仓储库存_业务主表.原因码, 仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "'";
			DBZenberia db=new DBZenberia();
			if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")<1)
			{
				// No row means nothing is filled.
				return;
			}
			DataTable masterDt=db.theDataSet.Tables["仓储库存_业务主表"];
            txtNumber.Text = masterDt.Rows[0]["单据编号"].ToString();
            // The date loses everything from the first space on, so only the date part shows.
            this.txtDate.Text = masterDt.Rows[0]["单据日期"].ToString().Split(' ')[0];
            // Shown as code.name, with an empty name after the dot when no department matched.
            this.txtManufacturer.Text = masterDt.Rows[0]["业务单位"].ToString() + "." + masterDt.Rows[0]["部门名称"].ToString();
            txtReason.Text = masterDt.Rows[0]["原因码"].ToString();
            // Only OP and CL get a state text; other values leave txtState as it was.
            if (masterDt.Rows[0]["状态"].ToString() == "OP")
            {
                txtState.Text = "OP.未改库存";
            }
            if (masterDt.Rows[0]["状态"].ToString() == "CL")
            {
                txtState.Text = "CL.已改库存";
            }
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
