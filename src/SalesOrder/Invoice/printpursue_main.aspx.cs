/*
 * Serves a trace print form. For one product number and one batch number, it checks that matching
 * outgoing shipments exist and then opens a Crystal report of them. Page_Load either copies a
 * Session value into the product box or starts DealWithPrint, which runs HaveData and then DoPrint
 * with no validation step. HaveData's SQL and DoPrint's selection formula test the same sales
 * type, product and batch, so both need matching changes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// 打印追溯查询
	/// </summary>
	public class printpursue_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.TextBox txtBatchID;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Enter pressed: reset the form action to this page, print, and return before the
			// checks below.
			if( Request.QueryString["Event"] == "OnEnterPress")
			{	
				//回车键执行的函数
				JSUtil.ExecuteBlock( this,"printpursue_main.action=\"printpursue_main.aspx\"") ;
				DealWithPrint();
				return;
			}				
		
			// Any clickedid moves the BomID Session value into txtProductID and clears the entry.
			// With no BomID set, the request falls through to the action check.
			if( Request["clickedid"] != null )
			{	
				if( Session["BomID"] != null )
				{
					txtProductID.Text = Session["BomID"].ToString();
					Session["BomID"]=null;
					return;
				}
			}	

			if( Request.QueryString["action"]!= null)
			{
				JSUtil.ExecuteBlock(this,"printpursue_main.action=\"printpursue_main.aspx\"") ;
				DealWithPrint();												
			}
			}

		/// <summary>
		///  点击打印按钮触发此函数
		/// </summary>
		private void DealWithPrint()
		{
			//查询条件内是否有数据
			if( !HaveData() )
			{ 
				JSUtil.Alert(this,"查询条件内无数据可供打印！"); 
				return; 
			}
			DoPrint();
		}
		/// <summary>
		/// With no validation step, blank boxes go straight into the equality tests below.
		/// </summary>
		private bool HaveData()
		{ 
			//销售订单明细
			string strsql = "select  销售订单_出货子表.出货单号";
			strsql  += "   FROM   销售订单_出货主表,销售订单_出货子表,仓储库存_批号备注主表,基础信息_供应商档案," ;
			strsql  += "          基础信息_外协厂档案,物料档案_基本档案,基础信息_部门编号,基础信息_客户档案 " ;
			// *= is the legacy SQL Server left outer join, so batch rows are kept even when no
			// supplier, department or outsourcing plant matches. The same 供应商编号 column is tried
			// against all three tables.
			strsql  += "   WHERE  仓储库存_批号备注主表.供应商编号 *=基础信息_供应商档案.供应商编号 AND " ;
			strsql  += "          仓储库存_批号备注主表.供应商编号 *=基础信息_部门编号.部门编号 AND " ;
			strsql  += "          仓储库存_批号备注主表.供应商编号 *=基础信息_外协厂档案.外协厂编号 AND " ;
			// The remaining conditions are inner joins that tie batch, shipment detail, shipment
			// header, client and material rows together on material, batch, trade format and
			// shipment number.
			strsql  += "          仓储库存_批号备注主表.物料编号=销售订单_出货子表.物料编号 AND " ;
			strsql  += "          仓储库存_批号备注主表.批次编号=销售订单_出货子表.批次编号 AND " ;
			strsql  += "          销售订单_出货主表.交易格式=销售订单_出货子表.交易格式  AND " ;
			strsql  += "          销售订单_出货主表.出货单号=销售订单_出货子表.出货单号  AND " ;
			strsql  += "          基础信息_客户档案.客户编号=销售订单_出货主表.客户编号  AND " ;
			strsql  += "          物料档案_基本档案.物料编号=销售订单_出货子表.物料编号  AND " ;
			strsql  += "          物料档案_基本档案.物料编号=仓储库存_批号备注主表.物料编号  AND " ;
			strsql  += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND " ;
			//物料编号
			strsql += string.Format(" ( 仓储库存_批号备注主表.物料编号='{0} ') AND ",SqlQuote(txtProductID.Text.Trim()));
			//批号
			strsql += string.Format(" ( 仓储库存_批号备注主表.批次编号='{0} ')  ",SqlQuote(txtBatchID.Text.Trim()));

			DBZenberia db = new DBZenberia();
			int ZenberiaRecord = 0;
			try
			{
				ZenberiaRecord = db.ExecuteSelectCommand(strsql,"销售订单_出货主表");
			}
			catch(Exception ex)
			{
				// The error text is shown and the count stays 0, so DealWithPrint's no-data alert
				// follows it.
				JSUtil.Alert(this,ex.Message);
			} 

			if( ZenberiaRecord < 1)
			{	return false;}

			return true;
		}
		/// <summary>
		/// 打印追溯报表
		/// </summary>
		private void DoPrint()
		{
			CrystalDecisions.CrystalReports.Engine.ReportDocument ReportSource= new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			ReportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Invoice/printpursue_CR.rpt") );

			///设置表的记录筛选条件
			string strListFilter = "";
			// The report filter carries no join conditions; it applies only sales type, product
			// and batch.
			strListFilter += "    ( Mid({销售订单_出货主表.销售类型},1,1) = 'O' ) AND ";
			strListFilter += string.Format(" ( {0} ='{1}') AND ","{仓储库存_批号备注主表.物料编号}",FormulaQuote(txtProductID.Text.Trim()));
			strListFilter += string.Format(" ( {0} ='{1}')  ","{仓储库存_批号备注主表.批次编号}",FormulaQuote(txtBatchID.Text.Trim()));
		
			ReportSource.DataDefinition.RecordSelectionFormula = strListFilter;
			ReportSource = SetParameters(ReportSource);

			// The report reaches the common print page through Session["reportSource"] before the
			// redirect.
			Session["reportSource"] = ReportSource; 
				
			///在新窗口内打开显示
			Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm" );
		}
		/// <summary>
		/// 给报表内参数赋值
		/// </summary>
		/// <param name="source"></param>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument  SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			// Only 打印者 is set. It holds the current user's post name from the first row found, or
			// an empty string if there is no row.
			CrystalDecisions.Shared.ParameterValues pvCollection = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue discretevalue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			///打印者
			string sqlcmd = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')";
			DBZenberia dbhexie = new DBZenberia();
			if( dbhexie.ExecuteSelectCommand(sqlcmd,"基础信息_岗位编号") > 0)
			{
				discretevalue.Value = dbhexie.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				discretevalue.Value = "";
			}
			pvCollection.Add(discretevalue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pvCollection);

			return source;
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlQuote(string value)
		{
			// Doubles single quotes, so O'Neil becomes O''Neil; null gives an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// 转义报表筛选公式字符串中的单引号
		/// </summary>
		private static string FormulaQuote(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent subscribes printpursue_main_Init to Init before base.OnInit
			// raises it.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.printpursue_main_Init);

		}
		#endregion
 		/// <summary>
 		/// Buttons are matched by sender.ToString(); print resubmits the form with action=print.
 		/// </summary>
 		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString() == "ToolbarButton - btnExit")
			{
				// 关闭本窗口
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				//打印操作
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main\"].document.forms[0]","printpursue_main.aspx?action=print" );
			}
			else if( sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up as a static page first, then a database-registered page, and
				// otherwise an alert with message 1400.
				if( File.Exists( Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\printpursue.htm" ))
				{
					///打开帮助窗口
					JSUtil.OpenIEWindowRight( this, "../../help/SalesOrder/Invoice/printpursue.htm" , 250);
				}
				else if( DBUtil.IsHelpExists( "SalesOrder/Invoice/printpursue.aspx" ))
				{
					JSUtil.OpenIEWindowRight( this, "../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/printpursue.aspx" , 250);
				}
				else
				{
					ZenberiaDataBase hexiedatabase = new ZenberiaDataBase();				
					JSUtil.Alert(this,hexiedatabase.Info(1400));
				}

			}
		}
		private void printpursue_main_Init(object sender, System.EventArgs e)
		{
			// Added during Init so the hook renders even when Page_Load returns early. Only the
			// product box has one, which matches the single BomID value that Page_Load reads.
			this.txtProductID.Attributes.Add("ondblclick","return  dblClickProductID();");
		}
	}
}
