/*
 * Shows one document's header read-only, loaded once from the number in the query string.
 * Control_Init reads the header joined to its department and fills in the number, the date, the
 * department as "code.name" and a status text. With no number, or no matching header, the boxes
 * stay empty. A request without a logged-in user is redirected to the login page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadnothing_main_topShow 的摘要说明。
	/// </summary>
	public class untreadnothing_main_topShow : System.Web.UI.Page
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
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if( ! Page.IsPostBack)
			{
				if((Request.QueryString["strNumber"]!=null)&&(Request.QueryString["strNumber"]!=""))
				{
					// Runs only on the first request.
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}
		private void Control_Init(string strID)
		{
			// The left join lets the header load even when its department code has no row; the
			// name part is then empty.
			string strSql="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 "
				+"from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DataBehind = new DBZenberia();
			if(DataBehind.ExecuteSelectCommand(strSql,"仓储库存_业务主表")<1)
			{
				return;
			}
			System.Data.DataTable DT=DataBehind.theDataSet.Tables["仓储库存_业务主表"];

			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Keeps the text before the first space, which drops a time part from the date string.
			this.txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+DT.Rows[0]["部门名称"].ToString();

			// Only OP and CL set a status text; any other value leaves the box as rendered.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				this.txtState.Text="OP.未改库存";
			}

			if(DT.Rows[0]["状态"].ToString()=="CL")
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
