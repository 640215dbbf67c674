/*
 * Read-only header frame for one document. On first load it looks up the document with 业务编号 '6303'
 * by the strNumber query string and joins the supplier file for the supplier name. It then shows
 * the number, the date without time, the supplier as "code.name" and the status text. Nothing is
 * written back; postbacks only repeat the login check.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	using System.Security.Principal;
	using System.Security;

	public class purchaseuntread_main_topShow : System.Web.UI.Page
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
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!this.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="" )
				{
					Control_Init(Request.QueryString["strNumber"]) ;
				}			
			}


		}

		/// <summary>
		/// With no matching row, the method returns early and the boxes stay unfilled. Single
		/// quotes in the number are doubled before it is put into the SQL text.
		/// </summary>
		private void Control_Init(string strID)
		{
			string strSqlCommand="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6303' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia objDBZenberia =new DBZenberia() ;
			int iResult=objDBZenberia.ExecuteSelectCommand(strSqlCommand, "仓储库存_业务主表") ;
			if(iResult<1)
			{
				return;
			}
			DataTable DT=objDBZenberia.theDataSet.Tables["仓储库存_业务主表"];
			System.Data.DataRow DR=DT.Rows[0];

			txtNumber.Text=DR["单据编号"].ToString() ;  
			// Keeps the date part before the first space of the DateTime text.
			txtDate.Text=DR["单据日期"].ToString().Split(' ')[0];
			txtManufacturer.Text=DR["业务单位"].ToString()+"."+DR["供应商名称"].ToString() ;

			// Only OP and CL produce a status text; any other value leaves txtState unchanged.
			if(DR["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(DR["状态"].ToString()=="CL")
			{
				txtState.Text="CL.已改库存";
			}

		}



		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
