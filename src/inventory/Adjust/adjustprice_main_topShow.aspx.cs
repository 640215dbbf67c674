/*
 * Fills the number and date boxes of the top frame from the ADJI master row named by strNumber, on
 * the first request only.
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
	/// adjustprice_main_topShow 的摘要说明。
	/// </summary>
	public class adjustprice_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtDate;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]== null|| Session["uid"].ToString()=="")//判断用户是否登录
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			if(!this.Page.IsPostBack && Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
			{	           
				Control_Init(Request.QueryString["strNumber"]);
			}
		}

		/// <summary>
		/// 初始化页面控件
		/// </summary>
		/// <param name="strID"></param>
		private void Control_Init(string strID)
		{
			string strSql="Select   仓储库存_调整主表.单据编号,仓储库存_调整主表.验收日期,仓储库存_调整主表.业务单位  from  仓储库存_调整主表 where 业务编号='ADJI' and  单据编号='" + strID.Replace("'","''") + "'";

			DBZenberia mydb = new DBZenberia();
			// A result below 1 leaves both boxes as they are.
			if (mydb.ExecuteSelectCommand(strSql, "仓储库存_调整主表") < 1)
			{
				return;
			}
			DataTable dt = mydb.theDataSet.Tables["仓储库存_调整主表"];
			this.txtNumber.Text = dt.Rows[0]["单据编号"].ToString();
			// Keeps only the text before the first space, so a date-and-time text such as "X Y"
			// shows as "X"; this relies on the date and time being separated by a space.
			this.txtDate.Text=dt.Rows[0]["验收日期"].ToString().Split(' ')[0];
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
