/*
 * Fills the read-only header fields of one purchase receipt document. Page_Load checks the
 * session, then on first load passes the query-string number to Control_Init, which reads the
 * header row with its supplier name and copies it into the text boxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasecomein_main_topShow 的摘要说明。
	/// </summary>
	public class purchasecomein_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtManufacturer;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");	
				// Response.End stops the request here, so nothing below runs for users without a
				// session id.
				Response.End();
			}
			if (!Page.IsPostBack)
			{
				// With no number given, the text boxes keep their markup values.
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init( Request.QueryString["strNumber"] );
				}
			}

		}

		//控件的初始化
		private void Control_Init(string strID)
		{
			// This uses the same 6101 business code as the line grid. The supplier join is outer,
			// so a header with no matching supplier still loads with an empty name.
			string str="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6101' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia mydb= new DBZenberia();
			// A count below 1 means no header row was found, and the fields stay unchanged.
			if(mydb.ExecuteSelectCommand(str,"仓储库存_业务主表")<1) {return;}

			DataTable DT=mydb.theDataSet.Tables["仓储库存_业务主表"];
			
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Keeps only the text before the first space, dropping the time part of the formatted
			// value.
			this.txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Shown as the code, a dot, then the name, so without a supplier the text ends in the
			// dot.
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+DT.Rows[0]["供应商名称"].ToString();
			// Any state other than OP or CL leaves txtState as it was.
			if (DT.Rows[0]["状态"].ToString()=="OP")
			{
				this.txtState.Text="OP.未改库存";
			}
			if (DT.Rows[0]["状态"].ToString()=="CL")
			{
				this.txtState.Text="CL.已改库存";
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
