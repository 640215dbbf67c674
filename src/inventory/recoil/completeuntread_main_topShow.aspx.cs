/*
 * Read-only view of the header of one document of business code 7102. After the login check, the
 * first request looks up the row matching the query-string number in 仓储库存_业务主表. It joins the
 * department name from 基础信息_部门编号 and copies the values into the textboxes; postbacks load nothing
 * further.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeuntread_main_topShow 的摘要说明。
	/// </summary>
	public partial class completeuntread_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtReason;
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
			// 在此处放置用户代码以初始化页面
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))	{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				// Response.End stops the request, so no data is loaded for an anonymous visitor.
				Response.End();
			}
			if(!Page.IsPostBack)  {
				if ((Request.QueryString["strNumber"]!=null)&&(Request.QueryString["strNumber"]!="")) {
					// Without a number in the query string, the boxes stay empty.
					Control_Init(Request.QueryString["strNumber"]);
				}	
			}
		}
		private void Control_Init(string strID)
		{
			string strSql="Select "+
				" 仓储库存_业务主表.原因码,"+ 
				" 仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态"+
				" from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 "+
				"where 业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// When no row matches, the boxes are left empty.
			if (DB.ExecuteSelectCommand(strSql,"仓储库存_业务主表")<1)  return;
			DataTable DT=DB.theDataSet.Tables["仓储库存_业务主表"];
			txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Keeps only the text before the first space, dropping the time part of the stored
			// date-time.
			txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Shown as code, ".", name, e.g. "D01.Sales"; when no department matches, the left
			// join leaves the name null and the box shows the code followed by ".".
			txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+ DT.Rows[0]["部门名称"].ToString();
			txtReason.Text=DT.Rows[0]["原因码"].ToString();
			// Only "OP" and "CL" are mapped to display text; any other status leaves txtState
			// empty.
			if (DT.Rows[0]["状态"].ToString()=="OP")  {
				txtState.Text="OP.未改库存";
			}
			if (DT.Rows[0]["状态"].ToString()=="CL")  {
				txtState.Text="CL.已改库存";
			}
		}
		#region Web Form 设计器生成的代码
		protected override void OnInit(EventArgs e)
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
