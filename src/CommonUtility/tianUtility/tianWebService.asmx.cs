/*
 * Answers SOAP calls that check whether a code or name exists in a master-data table, and that
 * look up the value stored beside it. Each web method formats the caller's value, after EscapeSql,
 * into a quoted SELECT, runs it on a new DBZenberia instance, and reads the result from that
 * instance's theDataSet under the table name it passed in. The Inspect methods return true when
 * one or more rows come back. The Get methods return a column from the first row, sometimes
 * prefixed with the input and a dot, or an empty string. No state is kept between calls, so they
 * can be made in any order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Security.Cryptography;
using System.Data.SqlClient;



namespace brametra.CommonUtility.tianUtility
{
	/// <summary>
	/// 基础资料校验与名称查询 Web 服务。
	/// </summary>
	public class tianWebService : System.Web.Services.WebService
	{

		/// <summary>
		/// Runs the designer hook; InitializeComponent is empty, so construction sets nothing else
		/// up.
		/// </summary>
		public tianWebService()
		{
			//CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
			InitializeComponent();
		}
		#region 组件设计器生成的代码
		//Web 服务设计器所必需的
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Left empty, so components stays null for the whole life of the service.
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in this class, so the null check is what lets Dispose
			// run without throwing; base.Dispose runs either way.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		#endregion

		/// <summary>
		/// Doubles every single quote so that an apostrophe in the value is read by SQL Server as
		/// part of the quoted literal rather than its end, e.g. O'Neil becomes O''Neil. A null
		/// input returns null, which string.Format renders as an empty string, so the query then
		/// compares against ''.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value==null ? null : value.Replace("'","''");
		}

		[WebMethod(Description="功能：判断业务员编号是否合法。合法返回true ,否则返回false")]
		public bool InspectSalesID(string strSalesID)
		{	
			bool bInspect=false;
			// Only employees whose 其它编号 matches and whose 销售 is '1' or '3' count; a matching
			// employee with any other 销售 value makes this return false.
			string strSQL=string.Format("select *  from    基础信息_员工编号   where 其它编号='{0}' and (销售 ='1' or 销售 ='3' )",EscapeSql(strSalesID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				// The return value is used as the number of rows found. If the call throws, the
				// empty catch leaves i at 0, so a database failure gives the same false as an
				// unknown code.
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
			}
			catch
			{
			}
			// Any result below 1 returns false, and one or more rows returns true, so a code
			// stored twice still passes.
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}
		
		/// <summary>
		/// MessageName fixes the SOAP operation name at InspectSalesID2.
		/// </summary>
		[WebMethod(
		MessageName="InspectSalesID2",
		Description="功能：判断员工编号是否合法。合法返回true ,否则返回false")]
		public bool InspectSalesID2(string strSalesID)
		{	
			bool bInspect=false;
			// Unlike InspectSalesID, this matches on 员工编号 and applies no 销售 filter, so any
			// employee row qualifies.
			string strSQL=string.Format("select *  from    基础信息_员工编号   where 员工编号='{0}'",EscapeSql(strSalesID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}
		
		[WebMethod(Description="功能：判断产品编号是否合法。合法返回true ,否则返回false")]
		public bool InspectProductID(string strProductID)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select  *  from   物料档案_基本档案   where  物料编号='{0}'",EscapeSql(strProductID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"物料档案_基本档案");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断产品类别是否合法。合法返回true ,否则返回false")]
		public bool InspectProductClass(string strProductClass)
		{	
			bool bInspect=false;
			// Exact match on 设计分类; GetClassNameByProductClass reads 备注 from the same table for the
			// same key.
			string strSQL=string.Format("select  *  from   物料档案_设计分类   where  设计分类='{0}'",EscapeSql(strProductClass));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"物料档案_设计分类");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断地区编号是否合法。合法返回true ,否则返回false")]
		public bool InspectAreaID(string strAreaID)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select  *  from   基础信息_地区分类   where  分类编号='{0}'",EscapeSql(strAreaID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_地区分类");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断部门编号是否合法。合法返回true ,否则返回false")]
		public bool InspectDepartmentID(string strDepartmentID)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from   基础信息_部门编号  where  部门编号='{0}'",EscapeSql(strDepartmentID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_部门编号");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断部门名称是否合法。合法返回true ,否则返回false")]
		public bool InspectDepartmentName(string strDepartmentName)
		{	
			bool bInspect=false;
			// Checks by department name rather than by code, against the same table that
			// InspectDepartmentID uses.
			string strSQL=string.Format("select   *  from   基础信息_部门编号  where  部门名称='{0}'",EscapeSql(strDepartmentName));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_部门编号");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断客户编号是否合法。合法返回true ,否则返回false")]
		public bool InspectClientID(string strClientID)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from   基础信息_客户档案  where  客户编号='{0}'",EscapeSql(strClientID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_客户档案");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断销售订单号是否合法，根据销售订单。合法返回true ,否则返回false")]
		public bool InspectSalesOrderID(string strSalesOrderID,int strSalesOrderNumber)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from   销售订单_订单子表  where 销售订单号='{0}' and  行号='{1}'",EscapeSql(strSalesOrderID),strSalesOrderNumber);
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"销售订单_订单子表");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断销售订单号是否合法，根据商品出货。合法返回true ,否则返回false")]
		public bool InspectSalesOrderID2(string strSalesOrderID)
		{	
			bool bInspect=false;
			// Only shipment headers with 交易格式='1' count, so an order number that appears only
			// under other 交易格式 values returns false.
			string strSQL=string.Format("select   *  from   销售订单_出货主表  where 交易格式='1' and  销售订单号='{0}'",EscapeSql(strSalesOrderID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"销售订单_出货主表");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断货币名称是否合法。合法返回true ,否则返回false")]
		public bool InspectCurrency(string strCurrency)
		{	
			bool bInspect=false;
			// Checks the currency name; InspectCurrencySign checks the 货币符号 column of this same
			// table.
			string strSQL=string.Format("select   *  from   基础信息_货币种类  where  货币名称='{0}'",EscapeSql(strCurrency));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断付款条件是否合法。合法返回true ,否则返回false")]
		public bool InspectPayTerm(string strPayTerm)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from   基础信息_付款条件  where  付款条件编号='{0}'",EscapeSql(strPayTerm));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_付款条件");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断原因码是否合法。合法返回true ,否则返回false")]
		public bool InspectReasonID(string strReasonID)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from   基础信息_原因码表  where  原因码='{0}'",EscapeSql(strReasonID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_原因码表");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断税率是否合法。合法返回true ,否则返回false")]
		public bool InspectCess(string strCess)
		{	
			bool bInspect=false;
			// Compares against the 税率 value itself, not 税率编号, so the caller passes the rate in the
			// text form it is stored in; GetCessID maps that same value to its code.
			string strSQL=string.Format("select   *  from   基础信息_税率编号  where  税率='{0}'",EscapeSql(strCess));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_税率编号");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断单位是否合法。合法返回true ,否则返回false")]
		public bool InspectUnit(string strUnit)
		{	
			bool bInspect=false;
			// Any 物料档案_数量档案 row that uses this unit makes it valid; no product code is involved in
			// the check.
			string strSQL=string.Format("select   *  from   物料档案_数量档案  where  物料单位='{0}'",EscapeSql(strUnit));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"物料档案_数量档案");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断批次编号是否合法。合法返回true ,否则返回false")]
		public bool InspectbatchID(string strProductID,string strbatchID,string strDepotID)
		{	
			bool bInspect=false;
			// All three values must match in one row, so a batch held under a different 仓库编号 or a
			// different 物料编号 returns false.
			string strSQL=string.Format("select   *  from   仓储库存_物料数量  where  物料编号='{0}' and 批次编号='{1}' and 仓库编号='{2}'",EscapeSql(strProductID),EscapeSql(strbatchID),EscapeSql(strDepotID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断仓库编号是否合法。合法返回true ,否则返回false")]
		public bool InspectDepotID(string strDepotID)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from    仓储库存_仓库编号  where  仓库编号='{0}'",EscapeSql(strDepotID));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断货币符号是否合法。合法返回true ,否则返回false")]
		public bool InspectCurrencySign(string strCurrencySign)
		{	
			bool bInspect=false;
			string strSQL=string.Format("select   *  from   基础信息_货币种类  where  货币符号='{0}'",EscapeSql(strCurrencySign));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断是外币名称否合法。合法返回true ,否则返回false")]
		public bool InspectForeignCurrency(string strForeignCurrency)
		{	
			bool bInspect=false;
			// Checks against 基础信息_日期汇率 rather than 基础信息_货币种类, so a currency that has no row in
			// that table returns false.
			string strSQL=string.Format("select   *  from   基础信息_日期汇率  where  外币名称='{0}'",EscapeSql(strForeignCurrency));
			DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_日期汇率");
			}
			catch
			{
			}
			if(i<1)
			{
				return bInspect;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断客户总帐分类是否合法。合法返回true ,否则返回false")]
		public bool InspectCustomAcCode(string sCustomAcCode)
		{	
			// COUNT(*) yields exactly one row even when nothing matches, so Rows[0][0] is always
			// present. The N prefix makes the literal Unicode, and 类别='C' restricts the match to
			// rows of that 类别.
			string strSQL=string.Format(" SELECT COUNT(*)  FROM    基础信息_总账分类  WHERE  类别='C' AND 总帐分类=N'{0}'",EscapeSql(sCustomAcCode));
			DBZenberia dbh=new DBZenberia();
			// Not wrapped in try, so a database error reaches the caller as an exception instead
			// of turning into false.
			dbh.ExecuteSelectCommand(strSQL,"result");
			// The cast expects COUNT(*) to arrive as an int; zero returns false and any positive
			// count returns true.
			if((int)dbh.theDataSet.Tables["result"].Rows[0][0]==0)
			{
				return false;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod(Description="功能：判断物料总帐分类是否合法。合法返回true ,否则返回false")]
		public bool InspectProductAcCode(string sProductAcCode)
		{	
			// Same count check as InspectCustomAcCode, with 类别='P' in place of 'C'.
			string strSQL=string.Format(" SELECT COUNT(*)  FROM    基础信息_总账分类  WHERE  类别='P' AND 总帐分类=N'{0}'",EscapeSql(sProductAcCode));
			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strSQL,"result");
			if((int)dbh.theDataSet.Tables["result"].Rows[0][0]==0)
			{
				return false;
			}
			else
			{
				return true;
			}
			
		}

		[WebMethod]
		public string GetSalesNameBySalesID(string strSalesID)
		{
			string strName="";
			// Uses the same filter as InspectSalesID, so a code that passes that check is the one
			// that yields a name here.
			string strSQL=string.Format("select  员工姓名  from    基础信息_员工编号   where 其它编号='{0}' and(销售 ='1' or 销售 ='3' )",EscapeSql(strSalesID));
				DBZenberia dbh=new DBZenberia();
            int i=0;
            try
            {
				// A throw leaves i at 0, so a failed query and an unknown code both give the empty
				// string, and callers cannot tell them apart.
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
			}
			catch
			{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_员工编号"];
				
				// Reads only the first row. The query has no ORDER BY, so if several employees
				// share the 其它编号, which name comes back is not fixed. A NULL 员工姓名 becomes an empty
				// string through ToString.
				strName=dt.Rows[0]["员工姓名"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetSalesIDName(string strSalesID)
		{
			string strName="";
			string strSQL=string.Format("select  员工姓名  from    基础信息_员工编号   where 其它编号='{0}' and(销售 ='1' or 销售 ='3' )",EscapeSql(strSalesID));
				DBZenberia dbh=new DBZenberia();
            int i=0;
            try
            {
				// Same query as GetSalesNameBySalesID; only the formatting of the result differs.
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
			}
			catch
			{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_员工编号"];
				// Prefixes the code exactly as the caller sent it, plus a dot: S01 with stored
				// name N returns "S01.N", and a NULL name returns "S01.".
				strName=strSalesID+".";
				strName+=dt.Rows[0]["员工姓名"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetProductNameByProductID(string strProductID)
		{
			string strName="";
			string strSQL=string.Format("select   物料名称   from   物料档案_基本档案   where  物料编号='{0}'",EscapeSql(strProductID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
					i=dbh.ExecuteSelectCommand(strSQL,"物料档案_基本档案");
				}
				catch
				{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["物料档案_基本档案"];
				
				// First matching row's 物料名称; empty string when the product is unknown or the query
				// fails.
				strName=dt.Rows[0]["物料名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetClassNameByProductClass(string strProductClass)
		{
			string strName="";
			string strSQL=string.Format("select   备注   from   物料档案_设计分类   where  设计分类='{0}'",EscapeSql(strProductClass));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
					i=dbh.ExecuteSelectCommand(strSQL,"物料档案_设计分类");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["物料档案_设计分类"];
				
				// The class name is taken from the 备注 column, so a blank 备注 gives an empty string
				// even though the class exists.
				strName=dt.Rows[0]["备注"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetAreaNameByAreaID(string strAreaID)
		{
			string strName="";
			string strSQL=string.Format("select   地区名称   from    基础信息_地区分类    where   分类编号='{0}'",EscapeSql(strAreaID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_地区分类");
				}
				catch
				{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_地区分类"];
				
				// Plain area name; GetAreaIDName returns the same value with the code prefixed.
				strName=dt.Rows[0]["地区名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetAreaIDName(string strAreaID)
		{
			string strName="";
			string strSQL=string.Format("select   地区名称   from    基础信息_地区分类    where   分类编号='{0}'",EscapeSql(strAreaID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_地区分类");
				}
				catch
				{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_地区分类"];
				strName=strAreaID+".";
				// Area 11 with stored name N returns "11.N"; an unknown area returns "" rather
				// than "11.".
				strName+=dt.Rows[0]["地区名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetClientIDShortName(string strClientID)
		{
			string strName="";
			string strSQL=string.Format("select   客户简称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSql(strClientID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_客户档案");
				}
				catch
				{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_客户档案"];
				
				strName=dt.Rows[0]["客户简称"].ToString();
				// The prefix is added after the name is read: client C9 returns "C9." followed by
				// its 客户简称, and a NULL short name returns just "C9.".
				strName=strClientID+"."+strName;
				return strName;
			}
				
		}

		[WebMethod]
		public string GetClientName(string strClientID)
		{
			string strName="";
			string strSQL=string.Format("select   客户名称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSql(strClientID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_客户档案");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_客户档案"];
				
				// Full 客户名称, with no code prefix, unlike GetClientIDShortName.
				strName=dt.Rows[0]["客户名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetCurrencyName(string strClientID)
		{
			string strName="";
			// Takes a client code, not a currency: it returns the 货币名称 recorded on that client's
			// row of 基础信息_客户档案.
			string strSQL=string.Format("select   货币名称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSql(strClientID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_客户档案");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_客户档案"];
				
				strName=dt.Rows[0]["货币名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetPayTermName(string strPayTerm)
		{
			string strName="";
			string strSQL=string.Format("select   付款条件名称   from    基础信息_付款条件    where   付款条件编号='{0}'",EscapeSql(strPayTerm));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_付款条件");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_付款条件"];
				
				strName=dt.Rows[0]["付款条件名称"].ToString();
				// Payment term T1 returns "T1." followed by 付款条件名称; an unknown term returns the
				// empty string.
				strName=strPayTerm+"."+strName;
				return strName;
			}
				
		}

		[WebMethod]
		public string GetCurrencySignName(string strCurrencySign)
		{
			string strName="";
			string strSQL=string.Format("select   货币名称   from    基础信息_货币种类    where   货币符号='{0}'",EscapeSql(strCurrencySign));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_货币种类"];
				
				strName=dt.Rows[0]["货币名称"].ToString();
				// Prefixes the sign: sign S returns "S." followed by the name.
				// GetCurrencyNameBySign runs the same query and returns the name alone.
				strName=strCurrencySign+"."+strName;
				return strName;
			}
				
		}

		[WebMethod]
		public string GetCurrencyNameBySign(string strCurrencySign)
		{
			string strName="";
			string strSQL=string.Format("select   货币名称   from    基础信息_货币种类    where   货币符号='{0}'",EscapeSql(strCurrencySign));
				DBZenberia dbh=new DBZenberia();
			int i=0;
			try
			{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
			}
			catch
			{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_货币种类"];
				
				// Name alone, without the sign prefix that GetCurrencySignName adds.
				strName=dt.Rows[0]["货币名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetCurrencySignByName(string strCurrencyName)
		{
			string strName="";
			// The reverse of GetCurrencyNameBySign: it matches on 货币名称 and returns 货币符号, the first
			// row winning if a name is stored more than once.
			string strSQL=string.Format("select   货币符号   from    基础信息_货币种类    where   货币名称='{0}'",EscapeSql(strCurrencyName));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
				}
				catch
				{
				}
			
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_货币种类"];
				
				strName=dt.Rows[0]["货币符号"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetDepartmentName(string strDepartmentID)
		{
			string strName="";
			string strSQL=string.Format("select   部门名称   from    基础信息_部门编号    where   部门编号='{0}'",EscapeSql(strDepartmentID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_部门编号");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_部门编号"];
				
				// Plain department name; GetDepartmentIDName adds the code prefix to the same
				// value.
				strName=dt.Rows[0]["部门名称"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetDepartmentIDName(string strDepartmentID)
		{
			string strName="";
			string strSQL=string.Format("select   部门名称   from    基础信息_部门编号    where   部门编号='{0}'",EscapeSql(strDepartmentID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_部门编号");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_部门编号"];
				strName=dt.Rows[0]["部门名称"].ToString();
				// Department D2 returns "D2." followed by 部门名称; an unknown department returns the
				// empty string.
				strName=strDepartmentID+"."+strName;
				return strName;
			}
				
		}

		[WebMethod]
		public string GetCess(string strCessID)
		{
			string strName="";
			// Looks up by 税率编号 and returns 税率 as text; it is the reverse of GetCessID.
			string strSQL=string.Format("select  税率 from   基础信息_税率编号  where  税率编号='{0}'",EscapeSql(strCessID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_税率编号");
				}
				catch
				{
				}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_税率编号"];
				
				strName=dt.Rows[0]["税率"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetCessID(string strCess)
		{
			string strName="";
			// Matches on the rate value; if several codes share one rate, there is no ORDER BY, so
			// which code comes first is not fixed.
			string strSQL=string.Format("select  税率编号 from   基础信息_税率编号  where  税率='{0}'",EscapeSql(strCess));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"基础信息_税率编号");
				}
				catch
				{
				}
				
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["基础信息_税率编号"];
				
				strName=dt.Rows[0]["税率编号"].ToString();
				return strName;
			}
				
		}

		[WebMethod]
		public string GetDepotIDName(string strDepotID)
		{
			string strName="";
			string strSQL=string.Format("select   仓库名称   from     仓储库存_仓库编号    where   仓库编号='{0}'",EscapeSql(strDepotID));
				DBZenberia dbh=new DBZenberia();
				int i=0;
				try
				{
				i=dbh.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号");
				}
				catch
				{}
			if(i<1)
			{
				return strName;
			}
			else
			{
				DataTable dt=dbh.theDataSet.Tables["仓储库存_仓库编号"];
				
				strName=dt.Rows[0]["仓库名称"].ToString();
				// Depot D1 returns "D1." followed by 仓库名称; an unknown depot or a failed query
				// returns the empty string, never just the prefix.
				strName=strDepotID+"."+strName;
				return strName;
			}
				
		}

	}
}
