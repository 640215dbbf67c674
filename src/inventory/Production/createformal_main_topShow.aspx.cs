/*
 * Shows the header of an existing slip for reading. On the first request it loads the slip named
 * by the strNumber query string from 仓储库存_业务主表, restricted to business '8101', and fills the
 * boxes. Without that parameter, or without a matching row, the boxes keep their markup values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createformal_main_topShow 的摘要说明。
	/// </summary>
	public class createformal_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtMake;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtapplication;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;

		#region 窗体事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查权限
			if (Session["uid"] == null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!this.Page.IsPostBack)	//首次访问 
			{
				// Only the first request loads data; on postbacks the boxes keep their text
				// through view state.
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="") 
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}
		#endregion


		#region 自定义函数

		/****************************************************************
		 * Function Name : Control_Init()
		 * Description   : 用于页面显示
		 * Input         : string strID
		 * Output        : null
		 * ***************************************************************/
		private void Control_Init(string strID)
		{
			//进行初始数据的展出
			string strCmd="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.采购订单号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='8101' and  单据编号='" + strID.Replace("'","''") + "'";
			DBZenberia dbZenberia=new DBZenberia();
			
			if(dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")<1)
			{
				return;
			}

			DataTable dtProdOut=(DataTable)dbZenberia.theDataSet.Tables["仓储库存_业务主表"];
			txtNumber.Text=dtProdOut.Rows[0]["单据编号"].ToString();
			// Keeps only the text before the first space, dropping the time part of the stored
			// date's string form.
			txtDate.Text=dtProdOut.Rows[0]["单据日期"].ToString().Split(' ')[0];
			txtMake.Text=dtProdOut.Rows[0]["部门名称"].ToString();
			// The application box shows the header's 采购订单号 column.
			txtapplication.Text=dtProdOut.Rows[0]["采购订单号"].ToString();

			// Any state other than OP or CL leaves txtState as the markup set it.
			if (dtProdOut.Rows[0]["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if (dtProdOut.Rows[0]["状态"].ToString()=="CL")
			{
				txtState.Text="CL.已改库存";
			}


		}
		#endregion

		#region web 窗体设计器生成的代码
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
