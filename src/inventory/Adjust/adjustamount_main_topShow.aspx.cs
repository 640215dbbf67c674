/*
 * Read-only header frame for an ADJI adjustment document. On first load, after the login check, it
 * looks up the main-table row for the number in the query string and shows its number, date and
 * state. Without a number, or with no matching row, the boxes keep their markup values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_main_topShow 的摘要说明。
	/// </summary>
	public class adjustamount_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}

			}
		}

		private void Control_Init(string strID)
		{
			// Single quotes in the id are doubled to keep it inside the SQL literal, and the
			// filter also requires business code ADJI.
			string strCmd=@"Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态 from  仓储库存_业务主表 where 业务编号='ADJI' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia dbZenberia=new DBZenberia();
			if(dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")<1)
			{
				return;
			}
			DataTable DT=dbZenberia.theDataSet.Tables["仓储库存_业务主表"];

			txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// The date text is cut at the first space, keeping the date and dropping any time.
			txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			
			// OP and CL get their labels; other statuses leave the box as it is.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				txtState.Text="CL.已改库存";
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
