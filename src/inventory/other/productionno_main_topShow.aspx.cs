/*
 * Shows one batch-number remark record read-only in the main top frame. On the first request, the
 * strNumber key from the query string is split and used to load the record into the text boxes.
 * Postbacks load nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.other
{
	/// <summary>
	/// productionno_main_topShow的摘要说明。
	/// </summary>
	public class productionno_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.TextBox txtStockRow;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtStockNumber;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtHaveDate;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtGoods;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtCheckDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtCheckRow;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCheckNumber;
		protected System.Web.UI.WebControls.Label Label1;
	
		/// <summary>
		/// After the login check, a missing or empty strNumber or any postback leaves the boxes
		/// unchanged.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}
			if(!Page.IsPostBack && Request.QueryString["strNumber"] != null
				&& Request.QueryString["strNumber"] != "")
			{
				Control_Init(Request.QueryString["strNumber"]);			
			}				
		}

		/// <summary>
		/// Doubles single quotes so each key part fits inside the quoted literals of the query;
		/// null gives an empty string.
		/// </summary>
		private static string SqlText(string strValue)
		{
			return strValue == null ? "" : strValue.Replace("'", "''");
		}

		/// <summary>
		/// strID needs at least four ①-separated parts: check number, check row, material code and
		/// batch number, in that order. Only the first returned row is shown; with none, the boxes
		/// keep their markup values.
		/// </summary>
		private void Control_Init(string strID)
		{
			string [] strTemp = strID.Split('①');
			string strsql = @"Select p.验收单号,p.验收单行号 ,p.物料编号 ,
物料名称 = (select 物料名称 from  物料档案_基本档案  where  物料档案_基本档案.物料编号 = p.物料编号 ) ,p.批次编号 ,p.验收日期,p.有效日期,p.供应商编号, 
供应商名称 = (select 供应商名称  from  基础信息_供应商档案  where 基础信息_供应商档案.供应商编号 =  p.供应商编号 ),p.采购订单号 ,p.采购订单行号,
备注说明 = ( select  说明 from  基础信息_备注主表 where 基础信息_备注主表.组群码 = p.验收单号) 
from  仓储库存_批号备注主表  p where  p.编号类型 = 'M' 
and  p.验收单号 = '{0}' 
and  p.验收单行号 = '{1}' 
and  p.物料编号 = '{2}' and  p.批次编号 = '{3}'";

			strsql = string.Format(strsql, SqlText(strTemp[0]),SqlText(strTemp[1]),SqlText(strTemp[2]),SqlText(strTemp[3]));
			DBZenberia db = new DBZenberia();
			if(db.ExecuteSelectCommand(strsql, "仓储库存_批号备注主表") > 0)
			{
				DataTable dt = db.theDataSet.Tables["仓储库存_批号备注主表"];
				this.txtCheckNumber.Text = dt.Rows[0]["验收单号"].ToString();
				this.txtCheckRow.Text = dt.Rows[0]["验收单行号"].ToString();
				// Splitting at the first space keeps the date text and drops any time part.
				this.txtCheckDate.Text = dt.Rows[0]["验收日期"].ToString().Split(' ')[0];
				// Material and provider are both shown as code, ".", name.
				this.txtGoods.Text = dt.Rows[0]["物料编号"].ToString().Trim() + "." +dt.Rows[0]["物料名称"].ToString();
				this.txtGroup.Text = dt.Rows[0]["批次编号"].ToString();
					this.txtHaveDate.Text = dt.Rows[0]["有效日期"].ToString().Split(' ')[0];
				this.txtProvider.Text = dt.Rows[0]["供应商编号"].ToString().Trim() + "." + dt.Rows[0]["供应商名称"].ToString();
				this.txtStockNumber.Text = dt.Rows[0]["采购订单号"].ToString();
				this.txtStockRow.Text = dt.Rows[0]["采购订单行号"].ToString();
				// Stays empty when the description is blank. Otherwise it is the check number
				// (also the group code the subquery matches), ".", and the description.
				this.txtRemark.Text = dt.Rows[0]["备注说明"].ToString().Trim().Trim() == "" ? "" :
					dt.Rows[0]["验收单号"].ToString() + "." + dt.Rows[0]["备注说明"].ToString();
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
