/*
 * Shows, in a four-column grid, the logged-in user's shipment records that match a date range and,
 * optionally, a client-number range. The ranges come from Session keys that
 * queryreceipt_query_frame writes before closing its dialog. On a first request an empty grid is
 * bound from a zero-row query so the headers appear. After that, if the Session holds both dates
 * and both client numbers, the two-range query runs; if it holds only the dates, the date-only
 * query runs. The keys are cleared right after use, so each submitted query runs once.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Invoice
{
	///	<summary>
	///	queryreceipt_main 的摘要说明。
	///	</summary>
	public class queryreceipt_main : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control whose inner theDataGrid gets its columns in queryreceipt_main_Init and its
		/// row heights in ShowDataGrid.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 需要确认已登录
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Without a non-empty uid the page stops here, so no query runs and any Session
				// range keys are left untouched.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				// The empty schema grid is bound only on the first request; postbacks skip it.
				DataGridPro_Init();
			}
	
			// The four-key case must be tested before the date-only case. The date-only branch
			// also requires both client keys to be null, so if only one client key is set, neither
			// branch runs.
			if(Session["strStartDate"] != null && Session["strEndDate"] != null 
				&& Session["strStartClientID"] != null  && Session["strEndClientID"] != null)
			{
				ShowQueryResult2(Session["strStartDate"].ToString(),Session["strEndDate"].ToString(),
						Session["strStartClientID"].ToString(),Session["strEndClientID"].ToString());
				// Cleared after use so a later load of this page does not repeat the query unless
				// the dialog stores new values.
				Session["strStartDate"] =null;
				Session["strEndDate"]=null;
				Session["strStartClientID"]=null;
				Session["strEndClientID"]=null;
				return;
			}

			if(Session["strStartDate"] != null && Session["strEndDate"] != null && Session["strStartClientID"] == null  && Session["strEndClientID"] == null)
			{
				ShowQueryResult1(Session["strStartDate"].ToString(),Session["strEndDate"].ToString());
				Session["strStartDate"] =null;
				Session["strEndDate"]=null;
				return;
			}	
		}

		// 转义SQL字符串中的单引号
		private static string SqlQuote(string strValue)
		{
			// Doubles each single quote so the value stays inside the quoted SQL literal it is
			// formatted into; null becomes an empty string.
			return strValue == null ? "" : strValue.Replace("'", "''");
		}

		// 方案1:取数据
		private void ShowQueryResult1(string strDate1,string strDate2)
		{
			
			///////// 仅提取客户对应的发票
			string strSQL = "select";
			strSQL += "    销售订单_出货主表.出货单号 ,";		
			// Builds the date as year-month-day text with no zero padding, so a single-digit month
			// or day shows as one digit. Because the result is text, the {0:d} format set on this
			// column in Init has no effect on it.
			strSQL += "    出货日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSQL += "+'-'+";
			strSQL += "    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSQL += "+'-'+";
			strSQL += "    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
			strSQL += "    销售订单_出货主表.客户编号 ,";
			strSQL += "    基础信息_客户档案.客户名称 ";
			strSQL += "    FROM   销售订单_出货主表, 基础信息_客户档案";
			strSQL += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  ";
			// Rows are limited to fixed values in 销售类型 (first character only), 交易格式 and 回执记录. The
			// 创建人 condition below further limits them to rows created by the logged-in uid.
			strSQL += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSQL += "    ( 销售订单_出货主表.交易格式 = '1' ) AND ";
			strSQL += "    ( 销售订单_出货主表.回执记录 ='N' ) AND ";
			// Both date bounds are inclusive; the Session strings go in as typed, with only their
			// quotes doubled.
			strSQL += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ",SqlQuote(strDate1));
			strSQL += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ",SqlQuote(strDate2));
			strSQL += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ",SqlQuote(Session["uid"].ToString()));
			strSQL += "    ORDER BY 销售订单_出货主表.单据日期,销售订单_出货主表.客户编号,销售订单_出货主表.出货单号";

			DBZenberia myZenberiaDataBase = new DBZenberia();
			int i = 0;
			try
			{
				// Any exception from the query is swallowed, and the grid keeps whatever it showed
				// before this call.
				i = myZenberiaDataBase.ExecuteSelectCommand( strSQL, "销售订单_出货主表11" );
			}
			catch
			{
				return;
			}
			// A return value below 1 is treated as no rows, and the grid is not rebound.
			if ( i < 1 )
			{
				return;
			}
			
			// Read back under the same table name that was passed to ExecuteSelectCommand above.
			DataTable theTempTable = myZenberiaDataBase.theDataSet.Tables["销售订单_出货主表11"];

			ShowDataGrid(theTempTable);
		}

		// 方案2:取出数据
		private void ShowQueryResult2(string strDate1,string strDate2,string strClientID1,string strClientID2)
		{
			
			///////// 仅提取客户对应的发票
			string strSQL = "select";
			strSQL += "    销售订单_出货主表.出货单号 ,";		
			strSQL += "    出货日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSQL += "+'-'+";
			strSQL += "    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSQL += "+'-'+";
			strSQL += "    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
			strSQL += "    销售订单_出货主表.客户编号 ,";
			strSQL += "    基础信息_客户档案.客户名称 ";
			strSQL += "    FROM   销售订单_出货主表, 基础信息_客户档案";
			strSQL += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  ";
			strSQL += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSQL += "    ( 销售订单_出货主表.交易格式 = '1' ) AND ";
			strSQL += "    ( 销售订单_出货主表.回执记录 ='N' ) AND ";
			strSQL += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ",SqlQuote(strDate1));
			strSQL += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ",SqlQuote(strDate2));
			// Client-number bounds are inclusive and are added on top of the same filters
			// ShowQueryResult1 uses.
			strSQL += string.Format(" ( 销售订单_出货主表.客户编号 >='{0} ') AND ",SqlQuote(strClientID1));
			strSQL += string.Format(" ( 销售订单_出货主表.客户编号 <='{0} ') AND ",SqlQuote(strClientID2));
			strSQL += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ",SqlQuote(Session["uid"].ToString()));
			strSQL += "    ORDER BY 销售订单_出货主表.单据日期,销售订单_出货主表.客户编号,销售订单_出货主表.出货单号";

			DBZenberia myZenberiaDataBase = new DBZenberia();
			int i = 0;
			try
			{
				// A failure or a result below 1 leaves the grid unchanged, as in ShowQueryResult1.
				i = myZenberiaDataBase.ExecuteSelectCommand( strSQL, "销售订单_出货主表" );
			}
			catch
			{
				return;
			}
			if ( i < 1 )
			{
				return;
			}
			
			DataTable theTempTable = myZenberiaDataBase.theDataSet.Tables["销售订单_出货主表"];

			ShowDataGrid(theTempTable);
		}

		// 子过程:初始化数据表的项目
		private void DataGridPro_Init()
		{
			// top 0 returns no rows but does return the column names and types, so binding it
			// renders just the headers. Here 出货日期 stays a datetime, which the {0:d} column format
			// does apply to.
			string strSQL = "select top 0";	
			strSQL += "    销售订单_出货主表.出货单号 ,";		
			strSQL += " 	销售订单_出货主表.单据日期 AS 出货日期 ,";
			strSQL += " 	销售订单_出货主表.客户编号 ,";
			strSQL += " 	基础信息_客户档案.客户名称 ";
			strSQL += "    FROM  销售订单_出货主表,基础信息_客户档案 ";
			strSQL += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 )   ";
			
			
			DBZenberia myZenberiaDataBase = new DBZenberia();
			try
			{
				myZenberiaDataBase.ExecuteSelectCommand( strSQL, "销售订单_出货主表" );
			}
			catch
			{
				// On failure nothing is bound, and theDTable keeps the empty table from its
				// initializer.
				return;
			}
			
			theDTable = myZenberiaDataBase.theDataSet.Tables["销售订单_出货主表"];

			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Holds the zero-row table from DataGridPro_Init; the query methods bind their own tables
		/// instead.
		/// </summary>
		protected System.Data.DataTable theDTable = new System.Data.DataTable();

		// 把数据表显示在表格中
		private void ShowDataGrid( System.Data.DataTable DT ) 
		{
			// Row heights are set after DataBind by indexing grid items with table row numbers,
			// which assumes the grid holds one item per row of DT.
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();

			for(int i=0;i<DT.Rows.Count;i++)
			{
				// A bare number parses as a pixel unit.
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init after InitializeComponent has attached
			// queryreceipt_main_Init, so the columns are created before Page_Load binds anything.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryreceipt_main_Init);

		}
		#endregion

		//***********************数据库连接************************//
		protected SqlConnection sqlConnection1 = new SqlConnection ( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );

		private void queryreceipt_main_Init(object sender, System.EventArgs e)
		{
			// 设置显示区域
			this.DataGridPro1.bAllowSelection = false;
			// One width per column, in the same order as the column names below.
			this.DataGridPro1.szColumnsWidth="100,100,100,300";
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			// 创建要显示的列
			string [] stringCreateGridString=
				{
					"出货单号",
					"出货日期",
					"客户编号",
					"客户名称"
				};
			BoundColumn myBoundColumn;
			for ( int i = 0 ; i <= stringCreateGridString.GetUpperBound(0) ; i ++ )
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = stringCreateGridString[i];
				// HeaderText and DataField share one name, so each column binds to the result
				// column with that alias; all three queries must keep these four names.
				myBoundColumn.DataField = stringCreateGridString[i];
				// 改变日期的显示格式
				if(i == 1)
					myBoundColumn.DataFormatString="{0:d}";

				// 添加列到DataGrid中
				this.DataGridPro1.theDataGrid.Columns.Add( myBoundColumn );
			}
	
		}
	}
}
