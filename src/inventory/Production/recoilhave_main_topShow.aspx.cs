/*
 * Shows the header of a slip with business code 8101 in read-only boxes, loaded once from the
 * strNumber query value. Without that value, or when no header row matches, every box stays as the
 * markup left it. The production order and its line number are read from one line of the slip's
 * detail table by top 1 subqueries, so a slip with no lines shows both empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// recoilhave_main_topShow: 倒冲领料单的表头（只读），written after createhaveuntread_main_topShow;
	/// the production order and line are those of the slip's lines (采购订单号/采购订单行号).
	/// </summary>
	public class recoilhave_main_topShow : Page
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
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtProduce;
		protected System.Web.UI.WebControls.TextBox txtProduceRow;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id in the session, the page sends the browser to the login
			// page and ends the response before any query runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
		}

		private void Control_Init(string strID)
		{
			// @id is used three times: in the header filter and in both subqueries. A subquery
			// that finds no matching line yields NULL, which ToString turns into an empty string.
			string strSQL="Select 仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,仓储库存_业务主表.状态,仓储库存_业务主表.原因码,(select top 1 采购订单号 from 仓储库存_业务子表 where 业务编号='8101' and 单据编号=@id) as 生产订单号,(select top 1 采购订单行号 from 仓储库存_业务子表 where 业务编号='8101' and 单据编号=@id) as 行号 from 仓储库存_业务主表 where 业务编号='8101' and 单据编号=@id";
			SqlDataAdapter da=new SqlDataAdapter(strSQL,ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			da.SelectCommand.Parameters.Add(new SqlParameter("@id",strID));
			DataTable DT=new DataTable("仓储库存_业务主表");
			// Fill returns the number of rows read, so zero means no header matches and the boxes
			// are left untouched.
			if(da.Fill(DT)<1)
				return;
			txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Only the text before the first space is kept, which drops the time part of the
			// stored date.
			txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString();
			txtReason.Text=DT.Rows[0]["原因码"].ToString();
			txtProduce.Text=DT.Rows[0]["生产订单号"].ToString();
			txtProduceRow.Text=DT.Rows[0]["行号"].ToString();
			// Only OP and CL are mapped, to the same labels the other pages use; any other status
			// leaves the state box unchanged.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				txtState.Text="CL.已改库存";
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
