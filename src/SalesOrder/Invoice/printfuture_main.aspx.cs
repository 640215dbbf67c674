/*
 * Serves a print-request form for shipments with trade format '1' that have no invoice number yet.
 * Results are filtered by client and shipment ranges, status, currency and the current user.
 * Page_Load fills text boxes from Session or starts DealWithPrint, which runs InspectData,
 * HaveData and DoPrint in that order. HaveData calls InitData, which stores the status and
 * currency choices in ViewState. DoPrint reads those choices back from ViewState, so it depends on
 * HaveData having run earlier in the same request. Two further check boxes are passed to the
 * report as display flags.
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
	/// 打印未生成发票的出货明细报表
	/// </summary>
	public class printfuture_main : System.Web.UI.Page
	{
		/// <summary>
		/// Designer-bound controls: CBoxCL and CBoxOP choose statuses, and cBox1 and cBox3 become
		/// report display flags.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label LabClientID3;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.CheckBox CBoxCL;
		protected System.Web.UI.WebControls.CheckBox CBoxOP;
		protected System.Web.UI.WebControls.Label LabClientID;
		protected System.Web.UI.WebControls.TextBox txtClientID1;
		protected System.Web.UI.WebControls.TextBox txtClientID2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.CheckBox cBox1;
		protected System.Web.UI.WebControls.CheckBox cBox3;
		protected System.Web.UI.WebControls.TextBox txtShipmentID1;
		protected System.Web.UI.WebControls.TextBox txtShipmentID2;
		protected System.Web.UI.WebControls.Label LabDate3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Added in Page_Load before any branch, so every rendering of the page carries the
			// double-click hooks.
			this.txtShipmentID1.Attributes.Add("ondblclick","return  dblClickShipmentID();");
			this.txtShipmentID2.Attributes.Add("ondblclick","return  dblClickShipmentID();");
			this.txtClientID1.Attributes.Add("ondblclick","return  dblClickClientID();");
			this.txtClientID2.Attributes.Add("ondblclick","return  dblClickClientID();");
			this.txtCurrency.Attributes.Add("ondblclick","return  dblClickCurrency();");
			// There is no return after this call, so the request also passes through the clickedid
			// and action checks below.
			if( Request.QueryString["Event"] == "OnEnterPress")
			{	
				//回车键执行的函数
				JSUtil.ExecuteBlock( this,"printfuture_main.action=\"printfuture_main.aspx\"") ;
				DealWithPrint();
			}				
			if( Request["clickedid"] != null)
			{	
				// Precedence is BodID, then ClientID, then Currency. Only clickedid txtShipmentID1
				// or txtClientID1 selects the first box; any other id puts the value in the second
				// box.
				if( Session["BodID"] != null )
				{
					if( Request["clickedid"] == "txtShipmentID1" )
					{
						txtShipmentID1.Text = Session["BodID"].ToString();
						Session["BodID"]=null;
						return;
					}
					else
					{
						txtShipmentID2.Text = Session["BodID"].ToString();
						Session["BodID"]=null;
						return;
					}
				}
				else
				{
					if( Session["ClientID"] != null )
					{
						if( Request["clickedid"] == "txtClientID1" )
						{
							txtClientID1.Text = Session["ClientID"].ToString();
							Session["ClientID"]=null;
							return;
						}
						else
						{
							txtClientID2.Text = Session["ClientID"].ToString();
							Session["ClientID"]=null;
							return;
						}

					}
					else
					{
						// The currency is applied whatever clickedid names. This branch does not
						// return, so the action check below still runs.
						if( Session["Currency"] != null )
						{	
							txtCurrency.Text = Session["Currency"].ToString();
							Session.Remove("Currency");
						}
						JSUtil.ExecuteBlock(this,"printfuture_main.action=\"printfuture_main.aspx\"") ;
					}
				}
			}
			if( Request.QueryString["action"]!= null)
			{
				JSUtil.ExecuteBlock(this,"printfuture_main.action=\"printfuture_main.aspx\"") ;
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
		/// Only the end client number and the end shipment number are required. The start values
		/// and the currency may be blank.
		/// </summary>
		private bool InspectData()
		{
			//结束客户编号的非空验证
			if( txtClientID2.Text == "" )
			{
				JSUtil.Alert(this,"结束客户编号不能为空！");
				JSUtil.Focus(this,"window.document.all.txtClientID2");
				return false;
			}
			//结束出货单号的非空验证
			if( txtShipmentID2.Text == "" )
			{
				JSUtil.Alert(this,"结束出货单号不能为空！");
				JSUtil.Focus(this,"window.document.all.txtShipmentID2");
				return false;
			}

			return true;
		}
		/// <summary>
		///  对数据加以初始化
		/// </summary>
		/// <param name="strStatusCL">已过帐状态下发货订单的出货信息</param>
		/// <param name="strStatusOP">已打印状态下发货订单的出货信息</param>
		/// <param name="strCurrency">币名</param>
		private void InitData( out string strStatusCL , out string strStatusOP , out string strCurrency )
		{
			///已过账 

			if( this.CBoxCL.Checked )
			{
				// Each check box becomes a status code or an empty string. The value also goes
				// into ViewState, because DoPrint builds its formula from ViewState rather than
				// from the check boxes.
				strStatusCL = "CL";
				this.ViewState.Add("statuscl",strStatusCL);
			}
			else
			{
				strStatusCL =""; 
				this.ViewState.Add("statuscl",strStatusCL);
			}
			///为扫描 
			if( this.CBoxOP.Checked )
			{
				strStatusOP = "OP";
				this.ViewState.Add("statusop",strStatusOP);
			}
			else
			{
				strStatusOP =""; 
				this.ViewState.Add("statusop",strStatusOP);
			}
			///币名
			if( this.txtCurrency.Text == "") 
			{
				// A blank currency defaults to 人民币, so both the query and the report filter always
				// carry a currency condition.
				strCurrency = "人民币";
				this.ViewState.Add("strCurrency",strCurrency);
			}
			else  
			{
				strCurrency = this.txtCurrency.Text.Trim();
				this.ViewState.Add("strCurrency",strCurrency);
			}
		}
		private bool HaveData()
		{

			string statuscl  , statusop , strCurrency ;
			//初始化数据
			this.InitData(out statuscl,out statusop,out strCurrency);

			//销售订单明细
			string strsql = "select *";
			// These are inner joins to the order header and the client master, so a shipment
			// without a matching order or client row is not counted.
			strsql  += "    FROM   销售订单_出货主表,销售订单_订单主表,基础信息_客户档案" ;
			strsql  += "    WHERE 销售订单_订单主表.销售订单号=销售订单_出货主表.销售订单号  AND " ;
			strsql  += "    基础信息_客户档案.客户编号=销售订单_出货主表.客户编号  AND  " ;
			strsql  += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND " ;
			strsql  += "    ( 销售订单_出货主表.交易格式 = '1' ) AND " ;
			strsql  += "    ( 销售订单_出货主表.发票号码 is null   OR " ;
			strsql  += "     销售订单_出货主表.发票号码 = '' ) AND  " ;
			strsql += string.Format(" ( 销售订单_出货主表.客户编号 >='{0} ') AND ",SqlQuote(txtClientID1.Text.Trim()));
			strsql += string.Format(" ( 销售订单_出货主表.客户编号 <='{0} ') AND ",SqlQuote(txtClientID2.Text.Trim()));
			strsql += string.Format(" ( 销售订单_出货主表.出货单号 >='{0} ') AND ",SqlQuote(txtShipmentID1.Text.Trim()));
			strsql += string.Format(" ( 销售订单_出货主表.出货单号 <='{0} ') AND ",SqlQuote(txtShipmentID2.Text.Trim()));
			//以过账下发货订单
			strsql += string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR ",statuscl);
			// An unchecked box turns its side of the OR into a comparison with an empty value. For
			// example, with only CBoxCL checked, the status may be CL or empty; with neither
			// checked, both sides test for empty.
			strsql += string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND ",statusop);
			//货币名称
			strsql += string.Format(" ( 销售订单_出货主表.货币名称 ='{0} ')  AND ",SqlQuote(strCurrency));
			strsql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ",SqlQuote(Session["uid"].ToString()));

			DBZenberia db = new DBZenberia();
			int ZenberiaRecord = 0;
			try
			{
				// An exception from the query is swallowed and the count stays 0, so the failure
				// is reported as no data.
				ZenberiaRecord = db.ExecuteSelectCommand(strsql,"销售订单_出货主表");
			}
			catch{} 

			if( ZenberiaRecord < 1)
			{	return false;}

			return true;
		}
		/// <summary>
		/// 打印未生成发票的出货明细报表
		/// </summary>
		private void DoPrint()
		{
			CrystalDecisions.CrystalReports.Engine.ReportDocument ReportSource= new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			ReportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Invoice/printfuture_CR.rpt") );

			///设置表的记录筛选条件
			string strListFilter = "";
			strListFilter += "    ( Mid({销售订单_出货主表.销售类型},1,1) = 'O' ) AND ";
			strListFilter += "    ( {销售订单_出货主表.交易格式} = '1' ) AND ";
			strListFilter += "    ( IsNull ({销售订单_出货主表.发票号码}) OR ";
			strListFilter += "     {销售订单_出货主表.发票号码} = '' ) AND  ";
			// A blank start client number becomes "0" in the report filter, while the SQL in
			// HaveData compares against the blank value.
			strListFilter += string.Format(" ( {0} >= '{1}' ) AND ","{销售订单_出货主表.客户编号}",FormulaQuote(txtClientID1.Text==""?"0":txtClientID1.Text.Trim()));
			strListFilter += string.Format(" ( {0} <= '{1}' ) AND ","{销售订单_出货主表.客户编号}",FormulaQuote(txtClientID2.Text.Trim()));
			strListFilter += string.Format(" ( {0} >='{1}') AND ","{销售订单_出货主表.出货单号}",FormulaQuote(txtShipmentID1.Text.Trim()));
			strListFilter += string.Format(" ( {0} <='{1}') AND ","{销售订单_出货主表.出货单号}",FormulaQuote(txtShipmentID2.Text.Trim()));	
			// These ViewState entries exist only after InitData has run in this request. Without
			// it, the indexer returns null and ToString throws.
			strListFilter += string.Format(" ({0} ='{1}'  OR ","{销售订单_出货主表.状态}",FormulaQuote(this.ViewState["statuscl"].ToString()));
			strListFilter += string.Format("  {0} ='{1}' ) AND ","{销售订单_出货主表.状态}",FormulaQuote(this.ViewState["statusop"].ToString()));
			strListFilter += string.Format(" ({0} ='{1}' ) AND ","{销售订单_出货主表.货币名称}",FormulaQuote(this.ViewState["strCurrency"].ToString()));
			strListFilter += string.Format(" ( {0} ='{1}')  ","{销售订单_出货主表.创建人}",FormulaQuote(Session["uid"].ToString()));


			ReportSource.DataDefinition.RecordSelectionFormula = strListFilter;
			ReportSource = SetParameters(ReportSource);

			// The report reaches the common print page through Session["reportSource"], so it must
			// be set before the redirect.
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
			// Parameter names must match those defined in printfuture_CR.rpt.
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
			// A fresh collection, so 打印范围 receives only its own value.
			pvCollection = new CrystalDecisions.Shared.ParameterValues();
			// Built from the untrimmed text; for example, client numbers C1 and C9 give "[客户编号： C1
			// --  C9]" before the shipment part.
			discretevalue.Value="[客户编号： "+txtClientID1.Text+" --  "+txtClientID2.Text+"]"+"    [出货单号： "+txtShipmentID1.Text+" --  "+txtShipmentID2.Text+"]";
			pvCollection.Add(discretevalue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(pvCollection);

			///表示客户信息是否显示
			pvCollection = new CrystalDecisions.Shared.ParameterValues();
			discretevalue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// The value is inverted: a checked cBox1 sends false to bDisplayClient, and an
			// unchecked box sends true.
			if( this.cBox1.Checked )
				discretevalue.Value = false;
			else
				discretevalue.Value = true;
			pvCollection.Add(discretevalue);
			source.DataDefinition.ParameterFields["bDisplayClient"].ApplyCurrentValues(pvCollection);

			///表示合计信息是否显示
			pvCollection = new CrystalDecisions.Shared.ParameterValues();
			discretevalue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// The same inversion applies here: a checked cBox3 sends false to bDisplayTotal.
			if( this.cBox3.Checked )
				discretevalue.Value = false;
			else
				discretevalue.Value = true;
			pvCollection.Add(discretevalue);
			source.DataDefinition.ParameterFields["bDisplayTotal"].ApplyCurrentValues(pvCollection);

			return source;
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlQuote(string value)
		{
			// Doubles single quotes so O'Neil becomes O''Neil inside the SQL literal. Null becomes
			// an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// 转义报表筛选公式字符串中的单引号
		/// </summary>
		private static string FormulaQuote(string value)
		{
			// The same doubling, for single-quoted strings in the selection formula.
			return value == null ? "" : value.Replace("'", "''");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Handlers are subscribed before base.OnInit raises Init. This page has no Init
			// handler; the double-click hooks are added in Page_Load instead.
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

		}
		#endregion
 		/// <summary>
 		/// Buttons are told apart by sender.ToString(). Print resubmits the main frame's form with
 		/// action=print, and Page_Load turns that into DealWithPrint.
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
				JSUtil.SubmitForm( this,"parent.frames[\"frame_main\"].document.forms[0]","printfuture_main.aspx?action=print" );
			}
			else if( sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up under the printshipment names: a static page first, then a
				// database-registered page, and otherwise an alert with message 1400.
				if( File.Exists( Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\printshipment.htm" ))
				{
					///打开帮助窗口
					JSUtil.OpenIEWindowRight( this, "../../help/SalesOrder/Invoice/printshipment.htm" , 250);
				}
				else if( DBUtil.IsHelpExists( "SalesOrder/Invoice/printshipment.aspx" ))
				{
					JSUtil.OpenIEWindowRight( this, "../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/printshipment.aspx" , 250);
				}
				else
				{
					ZenberiaDataBase hexiedatabase = new ZenberiaDataBase();				
					JSUtil.Alert(this,hexiedatabase.Info(1400));
				}

			}
		}
	}
}
