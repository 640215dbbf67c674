/*
 * Lets a user pick one of three salesperson statistics reports, enter salesperson, product or
 * product-class ranges and a year/month period, and send the matching Crystal report to a shared
 * print page. A print request arrives either from the toolbar OK button or as a request with
 * Event=OnEnterPress in the query string, and both go through DealWithPrint. DealWithPrint
 * validates the inputs with InspectData and then dispatches on ddlPrint.SelectedIndex. Each print
 * path first runs a SQL query with the same filters to confirm rows exist, then builds an
 * equivalent record-selection formula, fills two report parameters in SetParameters, stores the
 * report in Session["reportSource"] and redirects. Values found in the session keys PersonnalID,
 * BomID and ClassID are copied into the textbox named by the clickedid query value, and the list
 * index also decides which range fields are shown and enabled.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// ratepersonnel_main 的摘要说明。
	/// </summary>
	public class ratepersonnel_main : System.Web.UI.Page
	{
		#region 声明控件

		

		/// <summary>
		/// txtSalesID1 and txtSalesID2 bound an inclusive string range on 销售员. Only the end value
		/// is required; an empty start matches every ID, because any string compares &gt;= ''.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;

		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		/// <summary>
		/// txtYear1 and txtMonth1 form the optional start of the period, and an empty value becomes
		/// 1900 or 1 when printing. txtYear2 and txtMonth2 form the required end.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
	
		/// <summary>
		/// Index 0, 1 or 2 selects the report file (CR1, CR2 or CR3), the SQL existence check, the
		/// extra required field and which range boxes are visible.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion


		/// <summary>
		/// Runs after ratepersonnel_main_Init and before toolbar or list events on each request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Called first, so a value taken from the session is already in its textbox before the
			// Enter-key print path below reads the fields.
			Text_OnDlbClick();

			// A request carrying Event=OnEnterPress goes through the same DealWithPrint path as
			// the OK toolbar button.
			if(Request.QueryString["Event"] == "OnEnterPress")
			{
				// 强制转向ratepersonnel_main.aspx
				JSUtil.ExecuteBlock(this,"ratepersonnel_main.action=\"ratepersonnel_main.aspx\"");

				// 有回车键，按OK键处理
				DealWithPrint();
			}
		}
		
		/// <summary>
		/// Copies a value left in the session into the textbox whose ID is given by the clickedid
		/// query value; FindControl must find a TextBox with that ID, or the cast fails.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{
				// Each key is cleared after copying so its value is used only once. If several
				// keys are set, all are written to the same box and the last one checked, ClassID,
				// remains.
				if(Session["PersonnalID"] != null)
				{
					((TextBox)FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();
					Session["PersonnalID"] = null;
				}

				if(Session["BomID"] != null)
				{
					((TextBox)FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();
					Session["BomID"] = null;
				}

				if(Session["ClassID"] != null)
				{
					((TextBox)FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;
				}

				// 强制转向ratepersonnel_main.aspx
				JSUtil.ExecuteBlock(this,"ratepersonnel_main.action=\"ratepersonnel_main.aspx\"");
			}
		}

		/// <summary>
		/// Validation runs before any query or report loading, so a blank or invalid end field
		/// never reaches int.Parse in the print methods.
		/// </summary>
		private void DealWithPrint()
		{	
			if(InspectData() == false)
			{
				return;
			}	

			// An index outside 0 to 2 falls to default and prints nothing, without any message.
			switch(ddlPrint.SelectedIndex)
			{
				case 0:
					DoPrint_Sales();
					break;

				case 1:
					DoPrint_SalesProductID();
					break;

				case 2:
					DoPrint_SalesProductClass();
					break;

				default:
					break;
			}
		}
		
		/// <summary>
		/// Checks for data with HaveSalesData, then builds report CR1 over 销售订单_人员分析 filtered by
		/// the salesperson range and the period.
		/// </summary>
		private void DoPrint_Sales()
		{
			// 是否有数据存在
			if(HaveSalesData() == false)
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return;
			}
			else
			{
				CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

				rpt.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/ratepersonnel_CR1.rpt"));

				// The formula repeats the WHERE conditions of HaveSalesData in Crystal syntax, so
				// the report shows the rows the existence check counted, apart from the employee
				// join.
				string recordSelectionFormula="";

				recordSelectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员分析.销售员}",FormulaEscape(txtSalesID1.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员分析.销售员}",FormulaEscape(txtSalesID2.Text.Trim()));
				// The period test compares year and month as a pair. For 2003/11 to 2004/2 it
				// keeps 2003/12 and 2004/1 but drops 2003/10 and 2004/3.
				recordSelectionFormula += string.Format(" (( {0} > {1} ) OR ", "{销售订单_人员分析.年}",			(txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())));
				recordSelectionFormula += string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_人员分析.年}",(txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())),"{销售订单_人员分析.月}",(txtMonth1.Text==""? 1 : int.Parse(txtMonth1.Text.Trim())));
				recordSelectionFormula += string.Format(" (( {0} < {1} ) OR ", "{销售订单_人员分析.年}",			int.Parse(txtYear2.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_人员分析.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_人员分析.月}",int.Parse(txtMonth2.Text.Trim()));
				// A row is kept when cost is nonzero or sales minus returns is nonzero, with NULL
				// read as 0. For example, null cost, sales 500 and returns 500 give 0 and 0, so
				// the row is dropped.
				recordSelectionFormula += " (  ( IIF (IsNull ({销售订单_人员分析.销售成本}),0 ,{销售订单_人员分析.销售成本} )  ) <> 0 OR ";

				recordSelectionFormula += "  ((IIF (IsNull ({销售订单_人员分析.销售金额}),0 ,{销售订单_人员分析.销售金额}) )-(IIF (IsNull ({销售订单_人员分析.销退金额}),0 ,{销售订单_人员分析.销退金额}))<> 0 ) )  ";

				rpt.DataDefinition.RecordSelectionFormula = recordSelectionFormula;

				// 设置打印需要的参数
				rpt = this.SetParameters(rpt);

				// The loaded report is put in the session under reportSource, and the browser is
				// then sent to the common Print/Default.htm page.
				Session["reportSource"]= rpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			}			
		}
		
		/// <summary>
		/// Follows the same flow as DoPrint_Sales, but uses 销售订单_人员产品 and ratepersonnel_CR2.rpt,
		/// and adds an inclusive 物料编号 range from txtProductID1 and txtProductID2.
		/// </summary>
		private void DoPrint_SalesProductID()
		{
			// 是否有数据存在
			if(HaveSalesProductID() == false)
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			else
			{
				CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

				rpt.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/ratepersonnel_CR2.rpt"));

				string recordSelectionFormula="";

				recordSelectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员产品.销售员}",FormulaEscape(txtSalesID1.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员产品.销售员}",FormulaEscape(txtSalesID2.Text.Trim()));
				// An empty start product ID matches all products, while the end ID is required by
				// InspectData for this index.
				recordSelectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员产品.物料编号}",FormulaEscape(txtProductID1.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员产品.物料编号}",FormulaEscape(txtProductID2.Text.Trim()));

				recordSelectionFormula += string.Format(" (( {0} > {1} ) OR ", "{销售订单_人员产品.年}",			(txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())));
				recordSelectionFormula += string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_人员产品.年}",(txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())),"{销售订单_人员产品.月}",(txtMonth1.Text==""? 1 : int.Parse(txtMonth1.Text.Trim())));
				recordSelectionFormula += string.Format(" (( {0} < {1} ) OR ", "{销售订单_人员产品.年}",			int.Parse(txtYear2.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_人员产品.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_人员产品.月}",int.Parse(txtMonth2.Text.Trim()));
				recordSelectionFormula += " (  ( IIF (IsNull ({销售订单_人员产品.销售成本}),0 ,{销售订单_人员产品.销售成本} )  ) <> 0 OR ";

				recordSelectionFormula += "  ((IIF (IsNull ({销售订单_人员产品.销售金额}),0 ,{销售订单_人员产品.销售金额}) )-(IIF (IsNull ({销售订单_人员产品.销退金额}),0 ,{销售订单_人员产品.销退金额}))<> 0 ) )  ";

				rpt.DataDefinition.RecordSelectionFormula = recordSelectionFormula;

				// 设置打印需要的参数
				rpt = this.SetParameters(rpt);

				Session["reportSource"]= rpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			}			
		}
		
		/// <summary>
		/// Follows the same flow again with 销售订单_人员商品 and ratepersonnel_CR3.rpt, adding an
		/// inclusive 商品代码 range from txtProductClass1 and txtProductClass2.
		/// </summary>
		private void DoPrint_SalesProductClass()
		{
			// 是否有数据存在
			if(HaveSalesProductClass() == false)
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			else
			{
				CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

				rpt.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/ratepersonnel_CR3.rpt"));

				string recordSelectionFormula="";

				recordSelectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员商品.销售员}",FormulaEscape(txtSalesID1.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员商品.销售员}",FormulaEscape(txtSalesID2.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员商品.商品代码}",FormulaEscape(txtProductClass1.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员商品.商品代码}",FormulaEscape(txtProductClass2.Text.Trim()));

				recordSelectionFormula += string.Format(" (( {0} > {1} ) OR ", "{销售订单_人员商品.年}",			(txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())));
				recordSelectionFormula += string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_人员商品.年}",(txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())),"{销售订单_人员商品.月}",(txtMonth1.Text==""? 1 : int.Parse(txtMonth1.Text.Trim())));
				recordSelectionFormula += string.Format(" (( {0} < {1} ) OR ", "{销售订单_人员商品.年}",			int.Parse(txtYear2.Text.Trim()));
				recordSelectionFormula += string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_人员商品.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_人员商品.月}",int.Parse(txtMonth2.Text.Trim()));
				recordSelectionFormula += " (  ( IIF (IsNull ({销售订单_人员商品.销售成本}),0 ,{销售订单_人员商品.销售成本} )  ) <> 0 OR ";

				recordSelectionFormula += "  ((IIF (IsNull ({销售订单_人员商品.销售金额}),0 ,{销售订单_人员商品.销售金额}) )-(IIF (IsNull ({销售订单_人员商品.销退金额}),0 ,{销售订单_人员商品.销退金额}))<> 0 ) )  ";

				rpt.DataDefinition.RecordSelectionFormula = recordSelectionFormula;

				// 设置打印需要的参数
				rpt = this.SetParameters(rpt);

				Session["reportSource"]= rpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			}			
		}

		// 转义SQL字符串中的单引号
		private static string SqlEscape(string value)
		{
			// Doubles each single quote so a typed quote stays inside the quoted SQL literal; for
			// example, O'Neil becomes O''Neil.
			return value.Replace("'", "''");
		}

		// 转义Crystal公式字符串中的单引号
		private static string FormulaEscape(string value)
		{
			// Uses the same quote doubling for values placed inside the single-quoted strings of
			// the Crystal formula.
			return value.Replace("'", "''");
		}

		// 是否有数据存在
		private bool HaveSalesData()
		{
			// Selects distinct salespeople under the same range, period and nonzero-amount
			// conditions as the CR1 formula. The inner join to 基础信息_员工编号 means a salesperson with
			// no matching 其它编号 is not counted.
			string strSQL = "select distinct 销售订单_人员分析.销售员";
			strSQL += "    FROM   销售订单_人员分析,基础信息_员工编号";
			strSQL += "    WHERE  (销售订单_人员分析.销售员=基础信息_员工编号.其它编号) AND";
			strSQL += string.Format(" ( 销售订单_人员分析.销售员 >='{0} ') AND ", SqlEscape(txtSalesID1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员分析.销售员 <='{0} ') AND ", SqlEscape(txtSalesID2.Text.Trim()));
			strSQL += string.Format(" (( 销售订单_人员分析.年 >{0} ) OR ", (txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())));
			strSQL += string.Format(" ( 销售订单_人员分析.年 ={0} AND 销售订单_人员分析.月 >={1})) AND ", (txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())),(txtMonth1.Text==""? 1 : int.Parse(txtMonth1.Text.Trim())));
			strSQL += string.Format(" (( 销售订单_人员分析.年 <{0} ) OR ", int.Parse(txtYear2.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员分析.年 ={0} AND 销售订单_人员分析.月 <={1})) AND ", int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			// coalesce turns a NULL amount into 0, so this matches the IIF(IsNull …) clauses of
			// the report formula.
			strSQL += " ( coalesce(销售订单_人员分析.销售成本,0) <> 0 OR ";
			strSQL += "  coalesce(销售订单_人员分析.销售金额,0)-coalesce(销售订单_人员分析.销退金额,0)<> 0 )  ";

			DBZenberia dbOpera = new DBZenberia();
			int iCount = 0;

			// Any exception from the query becomes false, so a failing query shows the same
			// no-data alert as an empty result.
			try
			{
				iCount = dbOpera.ExecuteSelectCommand(strSQL, "销售订单_人员商品");
			}
			catch
			{
				return false;
			}
			
			// The return value of ExecuteSelectCommand is read as the row count: fewer than one
			// distinct salesperson means there is nothing to print.
			if(iCount<1)
			{
				return false;
			}
			
			return true;			
		}
		
		/// <summary>
		/// Uses the CR2 conditions and also joins 物料档案_基本档案 on 物料编号, so only products with a record
		/// there count towards the existence check.
		/// </summary>
		private bool HaveSalesProductID()
		{
			string strSQL = "select distinct 销售订单_人员产品.销售员";
			strSQL += "    FROM   销售订单_人员产品,物料档案_基本档案,基础信息_员工编号";
			strSQL += "    WHERE  (销售订单_人员产品.物料编号=物料档案_基本档案.物料编号) AND";
			strSQL += "    (销售订单_人员产品.销售员=基础信息_员工编号.其它编号) AND";
			strSQL += string.Format(" ( 销售订单_人员产品.销售员 >='{0} ') AND ", SqlEscape(txtSalesID1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员产品.销售员 <='{0} ') AND ", SqlEscape(txtSalesID2.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员产品.物料编号 >='{0} ') AND ", SqlEscape(txtProductID1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员产品.物料编号 <='{0} ') AND ", SqlEscape(txtProductID2.Text.Trim()));
			strSQL += string.Format(" (( 销售订单_人员产品.年 >{0} ) OR ", (txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())));
			strSQL += string.Format(" ( 销售订单_人员产品.年 ={0} AND 销售订单_人员产品.月 >={1})) AND ", (txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())),(txtMonth1.Text==""? 1 : int.Parse(txtMonth1.Text.Trim())));
			strSQL += string.Format(" (( 销售订单_人员产品.年 <{0} ) OR ", int.Parse(txtYear2.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员产品.年 ={0} AND 销售订单_人员产品.月 <={1})) AND ", int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			strSQL += " ( coalesce(销售订单_人员产品.销售成本,0) <> 0 OR ";
			strSQL += "  coalesce(销售订单_人员产品.销售金额,0)-coalesce(销售订单_人员产品.销退金额,0)<> 0 )  ";

			DBZenberia dbOpera = new DBZenberia();
			int iCount = 0;

			try
			{
				iCount = dbOpera.ExecuteSelectCommand(strSQL, "销售订单_人员产品");
			}
			catch
			{
				return false;
			}
			
			if(iCount<1)
			{
				return false;
			}
			
			return true;			
		}
		
		/// <summary>
		/// Uses the CR3 conditions and joins 物料档案_设计分类 where 商品代码 equals 设计分类, as well as the
		/// employee table.
		/// </summary>
		private bool HaveSalesProductClass()
		{
			string strSQL = "select distinct 销售订单_人员商品.销售员";
			strSQL += "    FROM   销售订单_人员商品,基础信息_员工编号,物料档案_设计分类";
			strSQL += "    WHERE  (销售订单_人员商品.商品代码=物料档案_设计分类.设计分类) AND";
			strSQL += "    (销售订单_人员商品.销售员=基础信息_员工编号.其它编号) AND";
			strSQL += string.Format(" ( 销售订单_人员商品.销售员 >='{0} ') AND ", SqlEscape(txtSalesID1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员商品.销售员 <='{0} ') AND ", SqlEscape(txtSalesID2.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员商品.商品代码 >='{0} ') AND ", SqlEscape(txtProductClass1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员商品.商品代码 <='{0} ') AND ", SqlEscape(txtProductClass2.Text.Trim()));
			strSQL += string.Format(" (( 销售订单_人员商品.年 >{0} ) OR ", (txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())));
			strSQL += string.Format(" ( 销售订单_人员商品.年 ={0} AND 销售订单_人员商品.月 >={1})) AND ", (txtYear1.Text==""? 1900 : int.Parse(txtYear1.Text.Trim())),(txtMonth1.Text==""? 1 : int.Parse(txtMonth1.Text.Trim())));
			strSQL += string.Format(" (( 销售订单_人员商品.年 <{0} ) OR ", int.Parse(txtYear2.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员商品.年 ={0} AND 销售订单_人员商品.月 <={1})) AND ", int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			strSQL += " ( coalesce(销售订单_人员商品.销售成本,0) <> 0 OR ";
			strSQL += "  coalesce(销售订单_人员商品.销售金额,0)-coalesce(销售订单_人员商品.销退金额,0)<> 0 )  ";
			
			DBZenberia dbOpera = new DBZenberia();
			int iCount = 0;

			try
			{
				iCount = dbOpera.ExecuteSelectCommand(strSQL, "销售订单_人员商品1");
			}
			catch
			{
				return false;
			}
			
			if(iCount<1)
			{
				return false;
			}
			
			return true;			
		}

		//根据打印条件的设置不同,设置相应的参数设置
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			// Fills the report parameters 打印者 and 打印范围 and returns the ReportDocument it received.
			// One ParameterValues collection is reused for both, so each field gets exactly one
			// discrete value.
			ParameterValues currentParameterValues =new ParameterValues();
			ParameterDiscreteValue myParameterDiscreteValue =new ParameterDiscreteValue();

            // Session["uid"] must be set, because a null value makes ToString throw. The user's
            // 岗位编号 is found through 基础信息_用户口令, and its 岗位名称 is selected.
            string sqlStr = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlEscape(Session["uid"].ToString())+"')";
			DBZenberia dbOpera=new DBZenberia();
			if(dbOpera.ExecuteSelectCommand(sqlStr,"基础信息_岗位编号")>0)
			{
				// If the user matches several rows, only the first is used. The value is read back
				// from theDataSet under the same table name passed to ExecuteSelectCommand.
				myParameterDiscreteValue.Value = dbOpera.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				// With no match, 打印者 is set to an empty string instead of raising an error.
				myParameterDiscreteValue.Value = "";
			}


			currentParameterValues.Add(myParameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(currentParameterValues);
			
		
			// A new value object is used because the first one is still held in the collection
			// already applied to 打印者.
			myParameterDiscreteValue = new ParameterDiscreteValue();
			// Builds the range text from the raw, untrimmed box contents. For index 0 with IDs A01
			// to A09 and 2004/1 to 2004/12 it reads [销售员编号： A01--A09][年/月： 2004/1--2004/12].
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					myParameterDiscreteValue.Value = "[销售员编号： "+txtSalesID1.Text+"--"+txtSalesID2.Text+"]"+
													 "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 1:
					myParameterDiscreteValue.Value = "[产品编号： "+txtProductID1.Text+"--"+txtProductID2.Text+"]"+
													 "[销售员编号： "+txtSalesID1.Text+"--"+txtSalesID2.Text+"]"+
													 "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 2:
					myParameterDiscreteValue.Value = "[产品类别： "+txtProductClass1.Text+"--"+txtProductClass2.Text+"]"+
					                                 "[销售员编号： "+txtSalesID1.Text+"--"+txtSalesID2.Text+"]"+
													 "[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
			}

			// Clearing removes the 打印者 value, so 打印范围 receives only the range text.
			currentParameterValues.Clear();
			currentParameterValues.Add(myParameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(currentParameterValues);


			return source;
		}

		/// <summary>
		/// Checks fields in a fixed order and stops at the first problem, showing its message and
		/// moving focus or selection to that box. The end salesperson, end year and end month are
		/// always required; the end product ID is required only for index 1, and the end product
		/// class only for index 2.
		/// </summary>
		private bool InspectData()
		{
			// 结束业务员编号
			if(txtSalesID2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this, "结束业务员编号不能为空！");
				JSUtil.Focus(this, "document.all.txtSalesID2");
				return false;
			}

			// 放在产品多余选择时
			if(ddlPrint.SelectedIndex == 1)
			{
				if(txtProductID2.Text == "")
				{
					JSUtil.Alert(this, "结束产品编号不能为空！");
					JSUtil.Focus(this, "document.all.txtProductID2");
					return false;
				}
			}
				// 放在产品类别多余选择时
			else if(ddlPrint.SelectedIndex == 2)
			{
				if(txtProductClass2.Text == "")
				{
					JSUtil.Alert(this, "结束产品类别不能为空！");
					JSUtil.Focus(this, "document.all.txtProductClass2");
					return false;
				}
			}
						
			// 结束年份
			if(txtYear2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this, "结束年份不能为空！");
				JSUtil.Focus(this, "document.all.txtYear2");
				return false;
			}
				// 年份输入出错
			else if(IVUtil.InspectYear(txtYear2.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this, "年份输入错误！");
				JAUtil.Select(this, "document.all.txtYear2");
				return false;
			}

			// 结束月份
			if(txtMonth2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this, "结束月份不能为空！");
				JSUtil.Focus(this, "document.all.txtMonth2");
				return false;
			}
				// 月份输入出错
			else if(IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this, "月份输入错误！");
				JAUtil.Select(this, "document.all.txtMonth2");
				return false;
			}
			
			// The start year and month may stay empty, because printing substitutes 1900 and 1,
			// but a typed value must pass the same IVUtil checks as the end fields.
			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Hides and disables all product-ID and product-class labels and boxes. The list handler
		/// and Init call this first, so each mode starts from a blank layout.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			LabProductClass1.Visible = false;
			LabProductClass2.Visible = false;
			LabProductID1.Visible = false;
			LabProductID2.Visible = false;
			txtProductClass1.Visible = false;
			txtProductClass2.Visible = false;
			txtProductID1.Visible = false;
			txtProductID2.Visible = false;

			LabProductClass1.Enabled = false;
			LabProductClass2.Enabled = false;
			LabProductID1.Enabled = false;
			LabProductID2.Enabled = false;
			txtProductClass1.Enabled = false;
			txtProductClass2.Enabled = false;
			txtProductID1.Enabled = false;
			txtProductID2.Enabled = false;
	}

		/// <summary>
		/// Shows and enables the product ID range, which is the layout used for index 1.
		/// </summary>
		private void EnabledProductID()
		{
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;
			txtProductID1.Visible = true;
			txtProductID2.Visible = true;

			LabProductID1.Enabled = true;
			LabProductID2.Enabled = true;
			txtProductID1.Enabled = true;
			txtProductID2.Enabled = true;
		}

		/// <summary>
		/// Shows the product ID boxes but leaves them disabled. After InEnabledProductIDClass this
		/// gives the index 0 layout, where the boxes are visible but cannot be edited.
		/// </summary>
		private void VisibleProductID()
		{
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;
			txtProductID1.Visible = true;
			txtProductID2.Visible = true;
		}

		/// <summary>
		/// Shows and enables the product class range, which is the layout used for index 2.
		/// </summary>
		private void EnabledProductClass()
		{
			LabProductClass1.Visible = true;
			LabProductClass2.Visible = true;
			txtProductClass1.Visible = true;
			txtProductClass2.Visible = true;

			LabProductClass1.Enabled = true;
			LabProductClass2.Enabled = true;
			txtProductClass1.Enabled = true;
			txtProductClass2.Enabled = true;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit raises the Init event, so the handler
		/// ratepersonnel_main_Init is already attached and runs; the reverse order would skip it.
		/// </summary>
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.ratepersonnel_main_Init);

		}
		#endregion
		#region Events Handlers
		/// <summary>
		/// Resets every product field and then applies the layout for the new index; any other
		/// index leaves all product fields hidden.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					InEnabledProductIDClass();
					VisibleProductID();
					break;
				case 1:
					InEnabledProductIDClass();
					EnabledProductID();
					break;
				case 2:
					InEnabledProductIDClass();
					EnabledProductClass();
					break;
			}
		}

		/// <summary>
		/// Identifies the button by comparing sender.ToString() with fixed strings, so those
		/// strings must match the toolbar button IDs exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// 根据下拉列表的值来判断操作
				DealWithPrint();
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for first as a file under help/SalesOrder/Statistics, then
				// through DBUtil.IsHelpExists, and only if both fail is an alert shown with the
				// message from Info(1400).
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Statistics\\ratepersonnel.htm") == true)
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/SalesOrder/Statistics/ratepersonnel.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Statistics/ratepersonnel.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/ratepersonnel.aspx",250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}

		#endregion


		/// <summary>
		/// Adds client-side OnDblClick handlers that call the page script functions
		/// DblClickSalesID, DblClickProductID and DblClickProductClass.
		/// </summary>
		private void ratepersonnel_main_Init(object sender, System.EventArgs e)
		{
			txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
			txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");

			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");

			txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");

			// Sets the starting layout on each request to the index 0 arrangement, before any list
			// change is handled.
			InEnabledProductIDClass();
			VisibleProductID();

		}

	}
}
