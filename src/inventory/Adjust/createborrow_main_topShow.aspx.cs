/*
 * Displays the header of a borrow document with business code 'TFO'. On the first request with a
 * non-empty strNumber, it loads that document and fills the boxes; postbacks change nothing. The
 * query and field mapping match the edit page, except that a missing return date leaves the
 * return-date box empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DataTransformService;
 
namespace brametra.inventory.Adjust
{
	public class createborrow_main_topShow : System.Web.UI.Page
	{
		
		protected System.Web.UI.WebControls.TextBox txtEmployee;
		
		protected System.Web.UI.WebControls.TextBox txtReturnDate;
		
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		
		protected System.Web.UI.WebControls.Label Label8;
		
		protected System.Web.UI.WebControls.Label Label7;
		
		protected System.Web.UI.WebControls.TextBox txtGroup;
		
		protected System.Web.UI.WebControls.Label LabelGroup;
		
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		
		protected System.Web.UI.WebControls.TextBox txtInDepot;
		
		protected System.Web.UI.WebControls.Label Label4;
		
		protected System.Web.UI.WebControls.Label Label6;
		
		protected System.Web.UI.WebControls.TextBox txtState;
		
		protected System.Web.UI.WebControls.TextBox txtDate;
		
		protected System.Web.UI.WebControls.TextBox txtNumber;
		
		protected System.Web.UI.WebControls.Label Label2;
		
		protected System.Web.UI.WebControls.Label Label10;
		
		protected System.Web.UI.WebControls.Label Label16;
		
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		
		protected System.Web.UI.WebControls.Label LabelEmployee;
		
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a non-empty uid in Session is sent to the login page, and
			// Response.End stops the rest of the handler.
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Loading happens only on the first request; postbacks leave the boxes as they are.
			if(!this.Page.IsPostBack && Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
			{
				Control_Init(Request.QueryString["strNumber"]);

			}
		}

		//合并导航区页面初始化调用此子程序
		private void Control_Init(string strID)
		{
			string strSelect;
			// One row is read by joining header and detail for document strID, with single quotes
			// doubled. Names come from subqueries, and the unit name's table is chosen by the flag
			// C, V or any other value.
			strSelect="Select top  1  仓储库存_业务主表.有无订单,仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态,";
			strSelect=strSelect+"仓储库存_业务主表.调出仓库,调出仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调出仓库 ),''),";
			strSelect=strSelect+"仓储库存_业务主表.调入仓库,调入仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调入仓库 ),''),";
			strSelect=strSelect+"仓储库存_业务主表.业务单位"+",业务单位名=(case   仓储库存_业务主表.有无订单 when  'C' ";
			strSelect=strSelect+"then(select   基础信息_客户档案.客户名称 from  基础信息_客户档案  where  基础信息_客户档案.客户编号=仓储库存_业务主表.业务单位)  " ;
			strSelect=strSelect+"when 'V' then  (select  基础信息_供应商档案.供应商名称  from  基础信息_供应商档案  where 基础信息_供应商档案.供应商编号= 仓储库存_业务主表.业务单位)  " ;
			strSelect=strSelect+"else  (select  top 1  基础信息_部门编号.部门名称 from  基础信息_部门编号 where 基础信息_部门编号.部门编号=仓储库存_业务主表.业务单位)  end  ),";
			strSelect=strSelect+"仓储库存_业务子表.采购员,采购员名=(select  基础信息_员工编号.员工姓名  from  基础信息_员工编号 where  基础信息_员工编号.员工编号=仓储库存_业务子表.采购员) ,";
			strSelect=strSelect+"仓储库存_业务子表.回执日期 from  仓储库存_业务主表, 仓储库存_业务子表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and   仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			// When no row comes back, every box keeps its markup default.
			if(db.ExecuteSelectCommand( strSelect ,"仓储库存_业务主表")<1)
			{
				return;
			}
			DataTable dt =db.theDataSet.Tables["仓储库存_业务主表"];
			txtNumber.Text=dt.Rows[0]["单据编号"].ToString();
			// The customer layout is the default; V or D change the selected item and label, and
			// only D shows the employee box.
			LabelEmployee.Visible=false;
			txtEmployee.Visible=false;
			LabelGroup.Text="客户编号：";
			if(dt.Rows[0]["有无订单"].ToString()=="V")
			{
				RadioButtonList1.Items[1].Selected=true;
				LabelGroup.Text="厂商编号：";
			}
			if(dt.Rows[0]["有无订单"].ToString()=="D")
			{
				RadioButtonList1.Items[2].Selected=true;
				LabelGroup.Text="部门编号：";
				LabelEmployee.Visible=true;
				txtEmployee.Visible=true;
			}
			// Boxes show "code.name", e.g. code "C01" and name "North" give "C01.North".
			txtGroup.Text=dt.Rows[0]["业务单位"].ToString()+"."+dt.Rows[0]["业务单位名"].ToString();
			txtInDepot.Text=dt.Rows[0]["调出仓库"].ToString()+"."+dt.Rows[0]["调出仓库名"].ToString();
			txtOutDepot.Text=dt.Rows[0]["调入仓库"].ToString()+"."+dt.Rows[0]["调入仓库名"].ToString();
			// Status codes other than OP and CL leave txtState unchanged.
			if(dt.Rows[0]["状态"].ToString() =="OP")
			{	
				txtState.Text="OP.未改库存";
			}
			if(dt.Rows[0]["状态"].ToString() =="CL")
			{	
				txtState.Text="CL.已改库存";
			}
			txtEmployee.Text=dt.Rows[0]["采购员"].ToString()+"."+dt.Rows[0]["采购员名"].ToString();
			// The date boxes show the document date and the return date.
			DateTime Temp=(DateTime)dt.Rows[0]["单据日期"];
			object objReturn=dt.Rows[0]["回执日期"];
			// A null return date comes back as DBNull rather than DateTime, so the box is left
			// empty and does not fall back to the document date.
			txtReturnDate.Text=(objReturn is DateTime)?((DateTime)objReturn).ToShortDateString():"";
			txtDate.Text=Temp.ToShortDateString();
		}		

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Only Load is wired, so postbacks run no change handlers.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
