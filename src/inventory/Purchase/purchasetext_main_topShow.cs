/*
 * Displays the header of one stored receiving document, named by the strNumber query-string value,
 * in read-only text boxes. Control_Init runs only on first load and only when an id is given; it
 * uses the same single-row query as the edit page, and if no row comes back the boxes stay as
 * rendered.
 */
using System;

namespace brametra.inventory.Purchase
{

	/// <summary>
	/// purchasetext_main_topShow 的摘要说明。
	/// </summary>
	public class purchasetext_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtBillDate;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtBillNumber;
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

		//页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果登录已超时，则转到登录界面 
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(this.Page.IsPostBack==false)
			{
				// 在此处放置用户代码以初始化页面
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}

		private void Control_Init(string strID)
		{
			// Top 1 returns at most one row; invoice fields come from the first matching detail
			// row, and the supplier name comes through a left join, so it is empty when no
			// supplier matches.
			string strSql="Select top 1  仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态,"+
				"  仓储库存_业务子表.发票号码, 仓储库存_业务子表.发票日期 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案 "+ 
				" on  仓储库存_业务主表.业务单位=基础信息_供应商档案.供应商编号   left OUTER JOIN   仓储库存_业务子表 " +
				" on (仓储库存_业务子表.业务编号=仓储库存_业务主表.业务编号 and   仓储库存_业务子表.单据编号=仓储库存_业务主表.单据编号 )" + 
				" where 仓储库存_业务主表.业务编号='6301' and  仓储库存_业务主表.单据编号='"+strID.Replace("'","''")+"'";

			DBZenberia dbOne=new DBZenberia();
			// A count below 1 means no document matched, so nothing is filled.
			if(dbOne.ExecuteSelectCommand(strSql,"仓储库存_业务主表")<1)
			{
				return;
			}
			System.Data.DataTable DT=dbOne.theDataSet.Tables["仓储库存_业务主表"];
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Date fields keep only the text before the first space, dropping the time part.
			this.txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+DT.Rows[0]["供应商名称"].ToString();
			// Only OP and CL have labels; any other status leaves the state box unchanged.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				this.txtState.Text="OP.未改库存";
			}
			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				this.txtState.Text="CL.已改库存";
			}
			this.txtBillNumber.Text=DT.Rows[0]["发票号码"].ToString();
			this.txtBillDate.Text=DT.Rows[0]["发票日期"].ToString().Split(' ')[0];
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
