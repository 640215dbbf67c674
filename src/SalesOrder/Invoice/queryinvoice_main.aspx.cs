/*
 * Shows the current user's shipments in a grid. The grid columns are added in the Init handler on
 * every request. Page_Load redirects to the login page when Session["uid"] is missing. On the
 * first request it binds an empty result so the headers show. When the query dialog has left both
 * Session keys, queryinvoice_ShipmentID and queryinvoice_ClientID, it runs the search once and
 * clears them. ShowQueryResult and DataGridPro_Init both bind through ShowDataGrid.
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
using brametra.CustomControl;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// queryinvoice_main 的摘要说明。
	/// </summary>
	public class queryinvoice_main : System.Web.UI.Page
	{
		//查询得到的数据表
		protected DataTable theDTable = new DataTable();

		//连接到SQLServer的连接串，来自于web.config
		protected SqlConnection sqlConnection1 = 
			new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// An empty uid counts as no session. Response.End stops the request before anything
			// below reads Session["uid"].
			if (Session["uid"] == null || Session["uid"].ToString() == "")		//如果会话已过期
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx"); //身份不正确，重定义到登录界面
				Response.End ();

				return;
			}

			if(!IsPostBack)
			{
				DataGridPro_Init();
			}
			// The search runs only when both keys are present. Clearing them afterwards makes a
			// later postback keep the grid instead of repeating the query.
			if(Session["queryinvoice_ShipmentID"] != null && 
				Session["queryinvoice_ClientID"] != null)
			{
				ShowQueryResult(Session["queryinvoice_ShipmentID"].ToString(), 
								Session["queryinvoice_ClientID"].ToString());
				Session["queryinvoice_ShipmentID"] = null;
				Session["queryinvoice_ClientID"] = null;
			}
		}// page_load

		#region Custom Methods(自定义方法)
		/// <summary>
		/// 查找符合条件的出货单
		/// </summary>
		/// <param name="strShipmentID">出货单号</param>
		/// <param name="strClientID">客户编号</param>
		private void ShowQueryResult(string strShipmentID,string strClientID)
		{
			// Both criteria are lower bounds (>=), not exact matches. 出货日期 is built as
			// year-month-day without zero padding, so the third day of month 3 shows as ...-3-3.
			string strSql = "select";
			strSql += "    销售订单_出货主表.出货单号 ,";
			strSql += "    出货日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSql += "+'-'+";
			strSql += "    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSql += "+'-'+";
			strSql += "    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
			strSql += "    销售订单_出货主表.客户编号 ,";
			strSql += "    基础信息_客户档案.客户名称, ";
			strSql += "    销售订单_出货主表.发票号码 ";
			strSql += "    FROM   销售订单_出货主表, 基础信息_客户档案";
			strSql += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  ";
			strSql += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSql += "    ( 销售订单_出货主表.交易格式 = '1' ) AND ";
			strSql += string.Format(" ( 销售订单_出货主表.出货单号 >='{0} ') AND " ,strShipmentID.Replace("'", "''")); 
			strSql += string.Format(" ( 销售订单_出货主表.客户编号 >='{0} ') AND " ,strClientID.Replace("'", "''")); 	
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,this.Session["uid"].ToString().Replace("'", "''")); 	
			
			strSql += "    ORDER BY 销售订单_出货主表.出货单号,销售订单_出货主表.客户编号,销售订单_出货主表.单据日期";

			DBZenberia theData = new DBZenberia();
			int RecordCount=0;
			try
			{
				RecordCount = theData.ExecuteSelectCommand(strSql, "销售订单_出货主表");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,ex.Message);
				return;
			}
			// When nothing matches, the grid is reset to the empty template.
			if(RecordCount<1)
			{
				DataGridPro_Init();
				return;
			}
			DataTable dtemp = theData.theDataSet.Tables["销售订单_出货主表"];
			ShowDataGrid(dtemp);
		}

		/// <summary>
		/// DataGridPro控件初始化
		/// </summary>
		private void DataGridPro_Init()
		{
			// "top 0" returns the column layout with no rows, so the grid shows only headers.
			string strSql = "select top 0";
			strSql += "    销售订单_出货主表.出货单号 ,";
			strSql += " \t销售订单_出货主表.单据日期 AS 出货日期 ,";
			strSql += " \t销售订单_出货主表.客户编号 ,";
			strSql += " \t基础信息_客户档案.客户名称, ";
			strSql += " \t销售订单_出货主表.发票号码 ";
			strSql += "    FROM  销售订单_出货主表,基础信息_客户档案 ";
			strSql += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 )   ";

			DBZenberia theData = new DBZenberia();
			try
			{
				theData.ExecuteSelectCommand(strSql, "销售订单_出货主表");
			}
			catch(Exception ex2)
			{
				JSUtil.Alert(this,ex2.Message);
				return;
			}
			theDTable = theData.theDataSet.Tables["销售订单_出货主表"];
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// 给DataGridPro绑定数据源
		/// </summary>
		/// <param name="DT">数据源</param>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// The height loop expects theDataGrid to hold one item per row of DT, in the same
			// order.
			DataGridPro1.DataSource = DT;				
			DataGridPro1.DataBind();		
			//调整高度为22
			for(int i = 0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
			}
		}
		#endregion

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
			this.Init += new System.EventHandler(this.queryinvoice_main_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added in Init on every request, because columns added in code are not
		/// restored from view state. Each DataField must match a column alias in both queries, for
		/// example 出货日期.
		/// </summary>
		private void queryinvoice_main_Init(object sender, System.EventArgs e)
		{
			//设置DataGridPro的针对数据表的属性
			DataGridPro1.bAllowSelection = false;				//不允许选择模式
			// One comma-separated width per column, five in all, in the order of strColNames.
			DataGridPro1.szColumnsWidth = "100,100,100,300,100";//各列宽度
			DataGridPro1.Align = DataGridPro.GridAlign.Full;	//全屏对齐

			//生成DataGridPro的数据绑定列
			string[] strColNames = {"出货单号","出货日期","客户编号","客户名称","发票号码"};
			BoundColumn myCol;
			for(int iC=0;iC<=strColNames.GetUpperBound(0);iC++)
			{
				myCol = new BoundColumn();
				myCol.HeaderText = strColNames[iC];
				myCol.DataField = strColNames[iC];				

				DataGridPro1.theDataGrid.Columns.Add(myCol);
			}
		}
	}
}
