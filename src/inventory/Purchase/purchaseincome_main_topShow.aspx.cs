/*
 * Shows the header of a 6302 document read-only, with the supplier name, the status as a label,
 * and the invoice number and date. The invoice fields come from a left join to the detail table,
 * so a document without lines still loads and shows them empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient;
namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchaseincome_main_topShow 的摘要说明。
	/// </summary>
	public class purchaseincome_main_topShow : System.Web.UI.Page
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置初始化页的用户代码
			if ( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!Page.IsPostBack )
			{
				if( Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{
					// A read-only view; nothing is loaded without strNumber and nothing is saved.
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}

		//初始化
		private void Control_Init(string strID)
		{
			// Same query as the edit page: the invoice fields come from one line, chosen by top 1.
			string szSelect = @"Select top 1  仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态, 
							 仓储库存_业务子表.发票号码, 仓储库存_业务子表.发票日期 
							 from  仓储库存_业务主表 
							 left OUTER JOIN  基础信息_供应商档案  on  仓储库存_业务主表.业务单位=基础信息_供应商档案.供应商编号
							 left OUTER JOIN   仓储库存_业务子表  on (仓储库存_业务子表.业务编号=仓储库存_业务主表.业务编号 and 
							 仓储库存_业务子表.单据编号=仓储库存_业务主表.单据编号 )
							 where 仓储库存_业务主表.业务编号='6302' and  仓储库存_业务主表.单据编号='"+strID.Replace("'", "''")+"'";
			DBZenberia myData = new DBZenberia();
			// No matching document leaves every box as the markup set it.
			if( myData.ExecuteSelectCommand(szSelect,"仓储库存_业务主表") < 1)
			{
				return;
			}
			DataTable dt = myData.theDataSet.Tables["仓储库存_业务主表"];
			this.txtNumber.Text = dt.Rows[0]["单据编号"].ToString();
			// Date text before the first space only, so the time is dropped.
			this.txtDate.Text = dt.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// A supplier code with no record shows as the code followed by a bare dot.
			this.txtManufacturer.Text = dt.Rows[0]["业务单位"].ToString() + "." + dt.Rows[0]["供应商名称"].ToString();
			// Only OP and CL get a label; any other status leaves the state box unchanged.
			if( dt.Rows[0]["状态"].ToString() == "OP")
			{
				this.txtState.Text = "OP.未改库存";
			}
			if ( dt.Rows[0]["状态"].ToString() == "CL")
			{
				this.txtState.Text = "CL.已改库存";
			}

			// When the join finds no line, NULL becomes an empty string.
			this.txtBillNumber.Text = dt.Rows[0]["发票号码"].ToString();
			// The invoice date keeps only the text before the first space.
			this.txtBillDate.Text = dt.Rows[0]["发票日期"].ToString().Split(' ')[0];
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
