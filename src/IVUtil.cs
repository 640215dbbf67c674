/*
 * Checks that codes and names exist in the database, plus format checks for years, months and
 * dates. Each database check escapes its text arguments with GNUtil.EscapeSqlValue and runs a
 * select through a new DBZenberia. It returns true when the returned count is at least 1, and only
 * the count is used, never the rows. Query exceptions are swallowed, so a failed query reads as
 * not found. InspectDataRate instead reads a COUNT(*) value and lets exceptions through. The year,
 * month and date checks need no database and rely on Convert parsing.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace brametra
{
    /// <summary>
    /// IVUtil 的摘要说明。
    /// </summary>
    public class IVUtil
    {
       
        /// <summary>
        /// 验证那些只有员工姓名的销售员编号
        /// </summary>
        /// <param name="strSalesID"></param>
        /// <returns></returns>
        public static bool InspectSalesID(string strSalesID)
        {
            // false covers both no match and a failed query, since the exception is caught below.
            bool error=false;
            // Same table, key and 销售 filter as GNUtil.GetSalesNameBySalesID, so true here means
            // that lookup reads a matching row.
            string strSQL=string.Format("select *  from    基础信息_员工编号   where 其它编号='{0}' and (销售 ='1' or 销售 ='3' )",GNUtil.EscapeSqlValue(strSalesID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        /// <summary>
        /// 验证那些所有的员工编号,其它编号
        /// </summary>
        /// <param name="strSalesID"></param>
        /// <returns></returns>
        public static bool InspectSalesID2(string strSalesID)
        {
            bool error=false;
            // Checks 员工编号 instead, with no 销售 filter, so any employee code passes.
            string strSQL=string.Format("select *  from    基础信息_员工编号   where 员工编号='{0}'",GNUtil.EscapeSqlValue(strSalesID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectProductID(string strProductID)
        {
            bool error=false;
            // Matches 物料编号 exactly, the key GNUtil.GetProductNameByProductID uses.
            string strSQL=string.Format("select  *  from   物料档案_基本档案   where  物料编号='{0}'",GNUtil.EscapeSqlValue(strProductID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"物料档案_基本档案");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectProductClass(string strProductClass)
        {
            bool error=false;
            // Matches 设计分类, the key GNUtil.GetClassNameByProductClass reads 备注 by.
            string strSQL=string.Format("select  *  from   物料档案_设计分类   where  设计分类='{0}'",GNUtil.EscapeSqlValue(strProductClass));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"物料档案_设计分类");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectAreaID(string strAreaID)
        {
            bool error=false;
            // Matches 分类编号, the key the GNUtil area lookups use.
            string strSQL=string.Format("select  *  from   基础信息_地区分类   where  分类编号='{0}'",GNUtil.EscapeSqlValue(strAreaID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_地区分类");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectDepartmentID(string strDepartmentID)
        {
            bool error=false;
            // Checks by department code; InspectDepartmentName checks the same table by name.
            string strSQL=string.Format("select   *  from   基础信息_部门编号  where  部门编号='{0}'",GNUtil.EscapeSqlValue(strDepartmentID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_部门编号");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }


        public static bool InspectDepartmentName(string strDepartmentName)
        {
            bool error=false;
            // Matches 部门名称 rather than the code; any number of rows with that name gives true.
            string strSQL=string.Format("select   *  from   基础信息_部门编号  where  部门名称='{0}'",GNUtil.EscapeSqlValue(strDepartmentName));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_部门编号");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectClientID(string strClientID)
        {
            bool error=false;
            // Matches 客户编号, the key all GNUtil client lookups use.
            string strSQL=string.Format("select   *  from   基础信息_客户档案  where  客户编号='{0}'",GNUtil.EscapeSqlValue(strClientID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_客户档案");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        //验证成品出货单号
        public static bool InspectShipmentID(string strShipmentID)
        {
            bool error=false;
            // Only header rows with 交易格式='1' count, so a shipment number stored under another
            // format returns false.
            string strSQL=string.Format("select   *  from   销售订单_出货主表  where 交易格式='1' and  出货单号='{0}'",GNUtil.EscapeSqlValue(strShipmentID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_出货主表");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        //验证成品出货单行号
        public static bool InspectShipmentNumber(string strShipmentID, int strShipmentNumber)
        {
            bool error=false;
            // Joins header and detail on 出货单号 and requires the line number too. The int is written
            // without quotes, so number 3 gives 行号=3.
            string strSQL=string.Format("select   *  from   销售订单_出货主表, 销售订单_出货子表  where 销售订单_出货主表.出货单号=销售订单_出货子表.出货单号 and  销售订单_出货子表.出货单号='{0}' and 销售订单_出货子表.行号={1}",GNUtil.EscapeSqlValue(strShipmentID),strShipmentNumber);
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                // The joined result is stored under the header table's name; only the count is
                // used, so the name has no effect.
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_出货主表");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
		
        //验证销售订单单号和行号
        public static bool InspectSalesOrderID(string strSalesOrderID, int strSalesOrderNumber)
        {
            bool error=false;
            // Here the line number goes inside quotes, so 3 gives 行号='3', unlike the unquoted form
            // in InspectShipmentNumber.
            string strSQL=string.Format("select   *  from   销售订单_订单子表  where 销售订单号='{0}' and  行号='{1}'",GNUtil.EscapeSqlValue(strSalesOrderID),strSalesOrderNumber);
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_订单子表");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        //验证成品出货中的销售订单号
        public static bool InspectSalesOrderID(string strSalesOrderID)
        {
            bool error=false;
            // This overload checks the shipment header, not the order tables: true means some
            // shipment with 交易格式='1' refers to the order.
            string strSQL=string.Format("select   *  from   销售订单_出货主表  where 交易格式='1' and  销售订单号='{0}'",GNUtil.EscapeSqlValue(strSalesOrderID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_出货主表");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }		

        public static bool InspectCurrency(string strCurrency)
        {
            bool error=false;
            // Validates by currency name; InspectCurrencySign checks the same table by symbol.
            string strSQL=string.Format("select   *  from   基础信息_货币种类  where  货币名称='{0}'",GNUtil.EscapeSqlValue(strCurrency));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectPayTerm(string strPayTerm)
        {
            bool error=false;
            // Matches 付款条件编号, the key GNUtil.GetPayTermName reads by.
            string strSQL=string.Format("select   *  from   基础信息_付款条件  where  付款条件编号='{0}'",GNUtil.EscapeSqlValue(strPayTerm));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_付款条件");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectReasonID(string strReasonID)
        {
            bool error=false;
            // Matches the reason code column 原因码 exactly.
            string strSQL=string.Format("select   *  from   基础信息_原因码表  where  原因码='{0}'",GNUtil.EscapeSqlValue(strReasonID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_原因码表");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectCess(string strCess)
        {
            bool error=false;
            // Compares the rate as quoted text against 税率, the same comparison GNUtil.GetCessID
            // uses.
            string strSQL=string.Format("select   *  from   基础信息_税率编号  where  税率='{0}'",GNUtil.EscapeSqlValue(strCess));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_税率编号");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectUnit(string strUnit)
        {
            bool error=false;
            // Matches 物料单位 in the quantity table; any row with that unit gives true.
            string strSQL=string.Format("select   *  from   物料档案_数量档案  where  物料单位='{0}'",GNUtil.EscapeSqlValue(strUnit));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"物料档案_数量档案");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectbatchID(string strProductID,string strbatchID,string strDepotID)
        {
            bool error=false;
            // Product, batch and depot must all match on one row, and each of the three is escaped
            // separately.
            string strSQL=string.Format("select   *  from   仓储库存_物料数量  where  物料编号='{0}' and 批次编号='{1}' and 仓库编号='{2}'",GNUtil.EscapeSqlValue(strProductID),GNUtil.EscapeSqlValue(strbatchID),GNUtil.EscapeSqlValue(strDepotID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }

        public static bool InspectDepotID(string strDepotID)
        {
            bool error=false;
            // Matches 仓库编号, the key GNUtil.GetDepotIDName reads by.
            string strSQL=string.Format("select   *  from    仓储库存_仓库编号  where  仓库编号='{0}'",GNUtil.EscapeSqlValue(strDepotID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
	
        public static bool InspectCurrencySign(string strCurrencySign)
        {
            bool error=false;
            // Matches 货币符号, the key GNUtil.GetCurrencySignName reads by.
            string strSQL=string.Format("select   *  from   基础信息_货币种类  where  货币符号='{0}'",GNUtil.EscapeSqlValue(strCurrencySign));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_货币种类");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectForeignCurrency(string strForeignCurrency)
        {
            bool error=false;
            // Checks the exchange-rate table, so a currency passes only when at least one rate row
            // names it.
            string strSQL=string.Format("select   *  from   基础信息_日期汇率  where  外币名称='{0}'",GNUtil.EscapeSqlValue(strForeignCurrency));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_日期汇率");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectBookCatalogue(string strBookCatalogue)
        {
            bool error=false;
            string strSQL=string.Format("select   *  from   协同办公_图书类别  where  类别名称='{0}'",GNUtil.EscapeSqlValue(strBookCatalogue));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                // The result table is named result here; only the count is read, so the name has
                // no effect on the answer.
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"result");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }
        }
		
        public static bool InspectRepeatRecord(int iYear, string strSalesID, string strProductID)
        {
            bool error=false;
            // true means a row for this year, salesperson and product already exists; the year is
            // written unquoted.
            string strSQL=string.Format("select  *  from   销售订单_人员产品   where 年={0} and 销售员='{1}' and  物料编号='{2}'",iYear,GNUtil.EscapeSqlValue(strSalesID),GNUtil.EscapeSqlValue(strProductID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_人员产品");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }			
        }
				
        public static bool InspectRepeatRecord(int iYear, int iMonth, string strSalesID, string strProductID)
        {
            bool error=false;
            // Same check narrowed by month; both ints go into the query without quotes.
            string strSQL=string.Format("select  *  from   销售订单_人员产品   where 年={0} and 月={1} and 销售员='{2}' and  物料编号='{3}'",iYear,iMonth,GNUtil.EscapeSqlValue(strSalesID),GNUtil.EscapeSqlValue(strProductID));
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_人员产品");
            }
            catch
            {}

            if(count<1)
            {
                return error;
            }
            else
            {
                return true;
            }			
        }
		
        public static bool InspectYear(string strYear)
        {
            int iYear=0;
			
            try
            {
                // Base-10 parse into a 16-bit integer; letters or values beyond the Int16 range
                // throw and give false.
                iYear=Convert.ToInt16(strYear,10);
            }
            catch
            {
                return false;
            }

            // Four-digit years only: "999" and "10000" fail, and "0999" parses to 999 and fails
            // too.
            if(iYear<1000 || iYear>9999)
            {
                return false;
            }
			
            return true;
		
        }
		
		
        public static bool InspectDate(string strDate)
        {
            // Length is read before any try, so a null argument throws instead of returning false.
            int length=strDate.Length;
            int iposition1=strDate.LastIndexOf('-');
            int iposition2=strDate.IndexOf('-');
			
            // iposition2==0 rejects a leading dash and length-iposition1==1 rejects a trailing
            // one. With no dash, iposition1 is -1, so only an empty string (0+1=1) is rejected
            // here.
            if(iposition2==0 || length-iposition1==1)
            {
                //防止出现- 2000-8 或2000-8-的情况
                return false;
            }
			
            try
            {
                // Parsing follows the current culture; any parse failure gives false.
                Convert.ToDateTime(strDate);
            }
            catch
            {
                return false;
            }			
			
            return true;		
        }

        public static bool InspectDatePro(ref string strDate)
        {
            try
            {
                // On success the caller's string is rewritten in the current culture's short date
                // form. On failure it is left as it was and false is returned. A null string
                // converts to DateTime.MinValue and passes.
                DateTime date=Convert.ToDateTime(strDate);
				
                strDate=date.ToShortDateString();	
            }
            catch
            {
                return false;
            }			
			
            return true;		
        }
		

        public static bool InspectMonth(string strMonth)
        {
            int iMonth=0;
			
            try
            {
                // Leading zeros are allowed, so "07" gives 7; "0" and "13" fail the range test
                // below.
                iMonth=Convert.ToInt16(strMonth,10);
            }
            catch
            {
                return false;
            }

            if(iMonth<1 || iMonth>12)
            {
                return false;
            }
			
            return true;
		
        }

        public static bool InspectDataRate(string sCurrency,string sYear,string sMonth,string sDay)
        {
            // COUNT(*) with no grouping always yields one row, which is why Rows[0][0] is read
            // without a check.
            string strSQL="SELECT COUNT(*) FROM 基础信息_日期汇率 WHERE ";
            // The N prefix makes the currency a Unicode literal.
            strSQL+=string.Format("外币名称=N'{0}' AND ",GNUtil.EscapeSqlValue(sCurrency));
            // First branch: a rate row dated exactly on the given year, month and day.
            strSQL+=string.Format("( ( datepart ( year , 汇率日期 )='{0}' AND ",GNUtil.EscapeSqlValue(sYear));
            strSQL+=string.Format("  datepart ( month , 汇率日期 )='{0}'  AND ",GNUtil.EscapeSqlValue(sMonth));
            strSQL+=string.Format("  datepart ( day , 汇率日期 )='{0}')   OR ",GNUtil.EscapeSqlValue(sDay));
            // Second branch: the row with the fixed date literal counts only when the given year,
            // month and day each differ from that row's parts; a request sharing any one part with
            // it does not match through this branch.
            strSQL+="(( 汇率日期 ='2099/12/31')   AND ";
            strSQL+=string.Format("( datepart ( year , 汇率日期 )<>'{0}' AND ",GNUtil.EscapeSqlValue(sYear));
            strSQL+=string.Format("  datepart ( month , 汇率日期 )<>'{0}'  AND ",GNUtil.EscapeSqlValue(sMonth));
            strSQL+=string.Format("  datepart ( day , 汇率日期 )<>'{0}')))    ",GNUtil.EscapeSqlValue(sDay));

            DBZenberia objDB=new DBZenberia();
            // Not wrapped in try, so a query failure or a missing result table throws to the
            // caller instead of returning false.
            objDB.ExecuteSelectCommand(strSQL,"DataRate");

            // The unboxing cast needs an int in the cell, which COUNT(*) supplies; any nonzero
            // count means true.
            if((int)objDB.theDataSet.Tables["DataRate"].Rows[0][0]==0)
                return false;
            else
                return true;

        }			
    }
}
