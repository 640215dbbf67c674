/*
 * Read-only header view of one stock-in document with business code 7101. On first load,
 * Control_Init looks up the document named by the strNumber query value and fills number, date,
 * business unit with department name, and state. There is no postback handling and no save path,
 * and users without a session uid are redirected to the login page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient;
namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_main_top 的摘要说明。
	/// </summary>
	public class completehave_main_topShow : System.Web.UI.Page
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
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack) //第一次载入网页的时候
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);	
				}
			}	
		}
		private void Control_Init(string strID)
		{
			// The left join keeps the document when its business unit has no department record;
			// the document number has its single quotes doubled.
			string strSQL="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7101' and  单据编号='" + strID.Replace("'","''") + "'" ;
			DBZenberia dbConn=new DBZenberia();
			// An unknown number leaves every box empty.
			if(dbConn.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")<1)
			{
				return;
			}
			DataTable dtInfo=dbConn.theDataSet.Tables["仓储库存_业务主表"];	
			txtNumber.Text=dtInfo.Rows[0]["单据编号"].ToString();
			// Text before the first space is kept, dropping the stored time of day.
			txtDate.Text=dtInfo.Rows[0]["单据日期"].ToString().Split(' ')[0];
			txtManufacturer.Text=dtInfo.Rows[0]["业务单位"].ToString() + "." + dtInfo.Rows[0]["部门名称"].ToString();
			// OP and CL become labelled states; any other value leaves the state box blank.
			if(dtInfo.Rows[0]["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(dtInfo.Rows[0]["状态"].ToString()== "CL")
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
