/*
 * On the first request, fills the read-only header of one ADJI adjustment document named by the
 * strNumber query string. Without a number, or when no header row is found, the boxes stay empty.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///	adjustmoney_main_topShow 的摘要说明。
	/// </summary>
	public class adjustmoney_main_topShow : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)   
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}


		private void Control_Init(string strID)
		{
			//查询记录的明细
			string strSelectSQL ="Select   仓储库存_调整主表.单据编号,仓储库存_调整主表.验收日期,仓储库存_调整主表.业务单位  from  仓储库存_调整主表 where 业务编号='ADJI' and "+
				                     " 单据编号='"+strID.Replace("'","''")+"'";
			
			DBZenberia  db=new DBZenberia();

			// A result below 1 is taken as no matching header, leaving the boxes blank.
			if(db.ExecuteSelectCommand(strSelectSQL,"仓储库存_调整主表")<1)
			{
				return;
			}

			DataTable mytable = db.theDataSet.Tables["仓储库存_调整主表"];


			//入库单编号
			
			txtNumber.Text=mytable.Rows[0]["单据编号"].ToString();

			//验收日期
			
			txtDate.Text=mytable.Rows[0]["验收日期"].ToString().Split(' ')[0];
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 编译器必需的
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
