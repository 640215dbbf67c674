/*
 * Serves a print-request form for return documents. The user enters a date range and a
 * return-number range, and the page prints a report limited to records created by the current
 * user. Page_Load routes each request by its query values: it either copies a value held in
 * Session into a text box or starts DealWithPrint. DealWithPrint runs InspectData, then HaveData,
 * then DoPrint, and stops at the first failure with a browser alert. HaveData states the
 * conditions as SQL and DoPrint states them as a Crystal Reports selection formula, so a change to
 * one needs the same change in the other.
 */
using System;
using System.Data;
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
	/// 打印近期退货
	/// </summary>
	public class printcancel_main : System.Web.UI.Page
	{
		/// <summary>
		/// Controls declared in the .aspx markup; ASP.NET binds each field to the control with the
		/// same ID, so a rename has to be made on both sides.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtCancelID1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtCancelID2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Enter pressed in the form: reset the client form's action to this page, run the
			// print path and return, so the checks below are skipped on this request.
			if( Request.QueryString["Event"] == "OnEnterPress")
			{	
				//回车键执行的函数
				JSUtil.ExecuteBlock( this,"printcancel_main.action=\"printcancel_main.aspx\"") ;
				DealWithPrint();
				return;
			}				
			// A request carrying clickedid copies a value held in Session into a text box and then
			// nulls that entry, so each value is applied only once.
			if( Request["clickedid"] != null)
			{	
				// CancelID is tested before Date, so when both are set only CancelID is applied.
				// Any clickedid other than txtCancelID1 fills txtCancelID2; for example, clickedid
				// "txtDate1" with CancelID set fills txtCancelID2.
				if( Session["CancelID"] != null )
				{
					if( Request["clickedid"] == "txtCancelID1" )
					{
						txtCancelID1.Text = Session["CancelID"].ToString();
						Session["CancelID"]=null;
						return;
					}
					else
					{
						txtCancelID2.Text = Session["CancelID"].ToString();
						Session["CancelID"]=null;
						return;
					}
				}
				else
				{
					if( Session["Date"] != null )
					{
						if( Request["clickedid"] == "txtDate1" )
						{
							txtDate1.Text = Session["Date"].ToString();
							Session["Date"]=null;
							return;
						}
						else
						{
							txtDate2.Text = Session["Date"].ToString();
							Session["Date"]=null;
							return;
						}
					}
					else
					{
						JSUtil.ExecuteBlock(this,"printcancel_main.action=\"printcancel_main.aspx\"") ;
					}
				}
			}
			// Set by the toolbar's print button, which submits the form back to this page with
			// action=print.
			if( Request.QueryString["action"]!= null)
				{
					JSUtil.ExecuteBlock(this,"printcancel_main.action=\"printcancel_main.aspx\"") ;
					DealWithPrint();												
				}
			}
		/// <summary>
		///  点击打印按钮触发此函数
		/// </summary>
		private void DealWithPrint()
		{
			//输入数据有效性验证
			if( !InspectData() ){return; }
			//查询条件内是否有数据
			if( !HaveData() )
			{ 
				JSUtil.Alert(this,"查询条件内无数据可供打印！"); 
				return; 
			}
			DoPrint();
		}
		/// <summary>
		/// Only the end date and the end return number are required. A blank start date is allowed,
		/// but a non-blank one must pass IVUtil.InspectDate. The start return number is never
		/// checked.
		/// </summary>
		private bool InspectData()
		{
			//起始退货日期的格式验证
			if( txtDate1.Text != "" && !IVUtil.InspectDate(txtDate1.Text.Trim()) )
			{
				JSUtil.Alert(this,"起始退货日期输入有误！");
				JSUtil.Focus(this,"window.document.all.txtDate1");
				JAUtil.Select(this,"window.document.all.txtDate1");
				return false;
			}
			//结束退货日期的非空验证
			if( txtDate2.Text == "" )
			{
				JSUtil.Alert(this,"结束退货日期不能为空！");
				JSUtil.Focus(this,"window.document.all.txtDate2");
				return false;
			}
			//结束退货日期的格式验证
			if( !IVUtil.InspectDate(txtDate2.Text.Trim()) )
			{
				JSUtil.Alert(this,"结束退货日期输入有误！");
				JSUtil.Focus(this,"window.document.all.txtDate2");
				JAUtil.Select(this,"window.document.all.txtDate2");
				return false;
			}
			//结束退货单号的非空验证
			if( txtCancelID2.Text == "" )
			{
				JSUtil.Alert(this,"结束退货单号不能为空！");
				JSUtil.Focus(this,"window.document.all.txtCancelID2");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Counts the rows that match the same conditions DoPrint applies. Any exception from the
		/// query is swallowed and the count stays 0, so a failed query shows the same no-data alert
		/// as an empty result.
		/// </summary>
		private bool HaveData()
		{ 
			//销售订单明细
			string strsql = "select *";
			strsql  += "   FROM   销售订单_出货主表" ;
			strsql += "   WHERE ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND " ;
			//非发票销售  
			strsql += "    ( 销售订单_出货主表.交易格式 = '2' ) AND " ;
			//起始退货日期
			strsql += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ",SqlQuote(txtDate1.Text.Trim()));
			//结束退货日期
			strsql += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ",SqlQuote(txtDate2.Text.Trim()));
			//起始退货单号
			strsql += string.Format(" ( 销售订单_出货主表.出货单号 >='{0} ') AND ",SqlQuote(txtCancelID1.Text.Trim()));
			//结束退货单号
			strsql += string.Format(" ( 销售订单_出货主表.出货单号 <='{0} ') AND ",SqlQuote(txtCancelID2.Text.Trim()));
			//创建人
			strsql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ",SqlQuote(Session["uid"].ToString()));

			DBZenberia db = new DBZenberia();
			int ZenberiaRecord = 0;
			try
			{
				ZenberiaRecord = db.ExecuteSelectCommand(strsql,"销售订单_出货主表");
			}
			catch{} 

			if( ZenberiaRecord < 1)
			{	return false;}

			return true;
		}
		/// <summary>
		/// 打印近期退货报表
		/// </summary>
		private void DoPrint()
		{
			CrystalDecisions.CrystalReports.Engine.ReportDocument ReportSource= new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			ReportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Invoice/printcancel_CR.rpt") );

			///设置表的记录筛选条件
			string strListFilter = "";
			strListFilter += "    ( Mid({销售订单_出货主表.销售类型},1,1) = 'O' ) AND ";
			strListFilter += "    ( {销售订单_出货主表.交易格式} = '2' ) AND ";
			// A blank start date is replaced by a fixed early date, which leaves the lower bound
			// open. Dates sit inside # delimiters, the Crystal date-literal form.
			strListFilter += string.Format(" ( {0} >= #{1} #) AND ","{销售订单_出货主表.单据日期}",txtDate1.Text==""?"1900-1-1":txtDate1.Text.Trim());
			strListFilter += string.Format(" ( {0} <= #{1} #) AND ","{销售订单_出货主表.单据日期}",txtDate2.Text.Trim());
			strListFilter += string.Format(" ( {0} >='{1}') AND ","{销售订单_出货主表.出货单号}",FormulaQuote(txtCancelID1.Text.Trim()));
			strListFilter += string.Format(" ( {0} <='{1}') AND ","{销售订单_出货主表.出货单号}",FormulaQuote(txtCancelID2.Text.Trim()));
			strListFilter += string.Format(" ( {0} ='{1}')  ","{销售订单_出货主表.创建人}",FormulaQuote(Session["uid"].ToString()));

			ReportSource.DataDefinition.RecordSelectionFormula = strListFilter;
			ReportSource = SetParameters(ReportSource);

			// The report reaches the common print page through Session["reportSource"], so it must
			// be stored before the redirect.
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
			// The 打印者 and 打印范围 names must match the parameters defined in printcancel_CR.rpt.
			CrystalDecisions.Shared.ParameterValues pvCollection = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue discretevalue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			///打印者
			string sqlcmd = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')";
			DBZenberia dbhexie = new DBZenberia();
			// 打印者 is the post name linked to the current user's account. The first row is used, or
			// an empty string if no row is found.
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

			///打印范围
			discretevalue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Built from the untrimmed text; for example, return numbers A1 and A9 give "[退货单号： A1
			// --  A9]" as the second bracket.
			discretevalue.Value="[退货日期： "+txtDate1.Text+" --  "+txtDate2.Text+"]    [退货单号： "+txtCancelID1.Text+" --  "+txtCancelID2.Text+"]";
			// A fresh collection, so 打印范围 receives only its own value.
			pvCollection = new CrystalDecisions.Shared.ParameterValues();
			pvCollection.Add(discretevalue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(pvCollection);

			return source;
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlQuote(string value)
		{
			// Doubles each single quote so the value stays inside its quoted SQL literal: O'Neil
			// becomes O''Neil. Null becomes an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// 转义报表筛选公式字符串中的单引号
		/// </summary>
		private static string FormulaQuote(string value)
		{
			// Applied to values placed inside single-quoted strings of the selection formula built
			// in DoPrint.
			return value == null ? "" : value.Replace("'", "''");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent subscribes the Init, Load and toolbar handlers before
			// base.OnInit raises Init. If the order were reversed, printcancel_main_Init would
			// never run.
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
			this.Init += new System.EventHandler(this.printcancel_main_Init);

		}
		#endregion
 		/// <summary>
 		/// Buttons are told apart by the text sender.ToString() returns, so these strings must
 		/// match the toolbar exactly. Print resubmits the main frame's form with action=print, and
 		/// Page_Load turns that into DealWithPrint.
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
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main\"].document.forms[0]","printcancel_main.aspx?action=print" );
			}
			else if( sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in this order: a static page under help, then a
				// database-registered page, and otherwise an alert with message 1400.
				if( File.Exists( Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\printcancel.htm" ))
				{
					///打开帮助窗口
					JSUtil.OpenIEWindowRight( this, "../../help/SalesOrder/Invoice/printcancel.htm" , 250);
				}
				else if( DBUtil.IsHelpExists( "SalesOrder/Invoice/printcancel.aspx" ))
				{
					JSUtil.OpenIEWindowRight( this, "../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/printcancel.aspx" , 250);
				}
				else
				{
					ZenberiaDataBase hexiedatabase = new ZenberiaDataBase();				
					JSUtil.Alert(this,hexiedatabase.Info(1400));
				}

			}
		}
		/// <summary>
		/// Runs on Init, before Page_Load, so the double-click hooks are rendered even on requests
		/// where Page_Load returns early.
		/// </summary>
		private void printcancel_main_Init(object sender, System.EventArgs e)
		{
			///////为文本框添加双击事件
			this.txtCancelID1.Attributes.Add("ondblclick","return  dblClickCancelID();");
			this.txtCancelID2.Attributes.Add("ondblclick","return  dblClickCancelID();");
			this.txtDate1.Attributes.Add("ondblclick","return  dblClickDate();");
			this.txtDate2.Attributes.Add("ondblclick","return  dblClickDate();");
		}
	}
}
