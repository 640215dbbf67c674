/*
 * Read-only header of one issue slip. On first load it reads the 8101 header row for the strNumber
 * query value and shows the number, the date (text before the first space), the business unit and
 * an OP or CL state label. No matching row leaves the fields empty, and a session without uid is
 * redirected to the login page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createhave_main_topShow: 领料/退料单 page the first commit opens but lacks, written after createhaveuntread_main_topShow (业务编号 8101).
	/// </summary>
	public class createhave_main_topShow : Page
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
		{// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}


		#region		"控件初始化"
		/// <summary>
		/// Only the first matching row is read, and a state other than OP or CL sets no label.
		/// </summary>
		private void Control_Init(string strID)
		{		
			string strSQL="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,仓储库存_业务主表.状态 from  仓储库存_业务主表  where 业务编号='8101' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")<1)
				return;
			DataTable DT=db.theDataSet.Tables["仓储库存_业务主表"];
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			this.txtDate.Text =DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString();

			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				this.txtState.Text="OP.未改库存";
			}
			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				this.txtState.Text="CL.已改库存";
			}
		}
		#endregion
		#region Web Form 设计器生成的代码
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
