/*
 * Displays the header of one TFO transfer document. On the first request, the strNumber query
 * value picks the record and Control_Init fills the boxes. Page_Load is the only handler wired up.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Adjust
{
	public class removecreate_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtInDepot;
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid redirects to the login page, and Response.End ends the
			// request.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// With no strNumber, or an empty one, nothing is loaded and the boxes keep their
				// markup values.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}

		/// <summary>
		/// Uses the same query as the edit page. Missing depot names come back as '', so a box can
		/// read "D01.". The date keeps the text before its first space. States other than OP and CL
		/// leave the state box unchanged, and if no row is found, nothing changes.
		/// </summary>
		private void Control_Init(string strID)
		{
			string strCmdText="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态,仓储库存_业务主表.调出仓库,调出仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调出仓库 ),''),仓储库存_业务主表.调入仓库,调入仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调入仓库 ),'') from  仓储库存_业务主表 where 业务编号='TFO' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia dbZenberia=new DBZenberia();
			if(dbZenberia.ExecuteSelectCommand(strCmdText,"仓储库存_业务主表")>=1)
			{
				DataTable theTable=dbZenberia.theDataSet.Tables["仓储库存_业务主表"];
				txtNumber.Text=theTable.Rows[0]["单据编号"].ToString();
				txtDate.Text=theTable.Rows[0]["单据日期"].ToString().Split(' ')[0];
				txtOutDepot.Text=theTable.Rows[0]["调出仓库"].ToString()+"."+theTable.Rows[0]["调出仓库名"].ToString();
				txtInDepot.Text=theTable.Rows[0]["调入仓库"].ToString()+"."+theTable.Rows[0]["调入仓库名"].ToString();
				if(theTable.Rows[0]["状态"].ToString()=="OP")
				{
					txtState.Text="OP.未改库存";
				}
				if(theTable.Rows[0]["状态"].ToString()=="CL")
				{
					txtState.Text="CL.已改库存";
				}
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
