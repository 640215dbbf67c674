/*
 * Shows the header of one 7102 return document, named by strNumber in the query string, in text
 * boxes on first load. It reads the document and its department name with the same query as the
 * edit page. Nothing is loaded on postback or when strNumber is missing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// 窗口名：untreadhave_main_topShow
	/// 接收参数：主表头ID
	/// 输出参数：无
	/// 功能：查看主表头信息
	/// </summary>
	public class untreadhave_main_topShow : System.Web.UI.Page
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

		// <summary>
		// 初始化页面时事件
		// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				//需要登录

				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(! IsPostBack)
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
					Control_Init(Request.QueryString["strNumber"]);

		}

		// <summary>
		// 初始化控件
		// </summary>
		private void Control_Init(string strID)
		{
			// The left join keeps the document even with no department row; the unit box then
			// shows the code followed by an empty name.
			string strSql = "Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7102' and  单据编号='" + strID.Replace("'", "''") + "'";
			DBZenberia dbhx = new DBZenberia();
			if (dbhx.ExecuteSelectCommand(strSql,"仓储库存_业务主表") <1)
				return;
			DataTable dt = dbhx.theDataSet.Tables["仓储库存_业务主表"];

			//对各个控件进行更新操作
			txtNumber.Text = dt.Rows[0]["单据编号"].ToString();
		
			// Keeps only the text before the first space of the date's string form, which drops
			// the time part.
			txtDate.Text = dt.Rows[0]["单据日期"].ToString().Split(' ')[0];

			txtManufacturer.Text = dt.Rows[0]["业务单位"].ToString() + "." + dt.Rows[0]["部门名称"].ToString();

			//状态初始化
			if (dt.Rows[0]["状态"].ToString() == "OP")
				txtState.Text = "OP.未改库存";
			// Only OP and CL are mapped; any other status leaves txtState unchanged.
			if (dt.Rows[0]["状态"].ToString() == "CL")
				txtState.Text = "CL.已改库存";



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
