/*
 * Shared static helpers: escaping text for SQL literals, lookups that turn a code into a display
 * value, splitting and two-decimal formatting of numeric text, and finding a toolbar button by its
 * text. Each lookup escapes its argument with EscapeSqlValue and formats a query. It runs the
 * query through a new DBZenberia and reads the first row of the named table in theDataSet. Query
 * exceptions are swallowed, so a failure looks like no match. Several lookups return "code.name"
 * text, and GetPrePrefix and GetBackPrefix split such text at the first dot. GetValidFigure uses
 * both splitters to round and pad.
 */
using System;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra
{
    /// <summary>
    /// GNUtil 的摘要说明。
    /// </summary>
    /// <remarks>
    /// GNUtil是全局函数的意思，凡是整个项目中都可能使用到的函数，都加入到此类中
    /// </remarks>
    public class GNUtil
    {
        //拼入SQL字符串常量前，将单引号转义
        internal static string EscapeSqlValue(string strValue)
        {
            // A null argument comes back as null; string.Format then writes nothing between the
            // quotes, so the query compares against an empty literal.
            if(strValue==null)
            {
                return null;
            }

            // Doubling each single quote keeps the value inside the '...' literal that every call
            // in these classes wraps it in; for example O'Neil becomes O''Neil. Nothing else in
            // the text is altered.
            return strValue.Replace("'","''");
        }

        public static string GetSalesNameBySalesID(string strSalesID)
        {
            // Stays empty when nothing matches or the query fails, so this lookup returns an empty
            // string rather than null.
            string error="";
            // Matches on 其它编号 rather than 员工编号, and only for rows whose 销售 flag is '1' or '3';
            // IVUtil.InspectSalesID uses the same filter.
            string strSQL=string.Format("select  员工姓名  from    基础信息_员工编号   where 其它编号='{0}' and(销售 ='1' or 销售 ='3' )",EscapeSqlValue(strSalesID));
            // Each call makes its own DBZenberia, and its theDataSet is read after the query, so
            // the same instance must serve both steps.
            DBZenberia objDBZenberia=new DBZenberia();
            int count=0;

            try
            {
                // Any exception here is swallowed, leaving count at 0 so control goes to the
                // no-match branch below.
                count=objDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
            }
            catch
            {}

            // A returned count below 1 is treated as no match.
            if(count<1)
            {
                return error;
            }

            else
            {
                // The table is looked up by the same name passed to ExecuteSelectCommand; the
                // DataSet indexer gives null for a name it does not hold.
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_员工编号"];

                // If several rows match, only the first is used, and a DBNull value becomes an
                // empty string through ToString.
                error=dt.Rows[0]["员工姓名"].ToString();

                return error;
            }
        }

        public static string GetSalesIDName(string strSalesID)
        {
            string error="";
            // Same query as GetSalesNameBySalesID; only the shape of the returned text differs.
            string strSQL=string.Format("select  员工姓名  from    基础信息_员工编号   where 其它编号='{0}' and(销售 ='1' or 销售 ='3' )",EscapeSqlValue(strSalesID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_员工编号"];

                //返回时，销售员编号和销售员姓名之间以一个点分隔开来
                error=strSalesID+".";
                // For example, code S01 with name X gives "S01.X". The code is the argument as
                // passed, not the stored value, and GetPrePrefix on the result returns S01 again.
                error+=dt.Rows[0]["员工姓名"].ToString();

                return error;
            }
        }

        public static string GetProductNameByProductID(string strProductID)
        {
            string error="";
            // Matches 物料编号 exactly; the first matching row's 物料名称 is returned, or an empty string.
            string strSQL=string.Format("select   物料名称   from   物料档案_基本档案   where  物料编号='{0}'",EscapeSqlValue(strProductID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["物料档案_基本档案"];

                error=dt.Rows[0]["物料名称"].ToString();

                return error;
            }
        }

        public static string GetClassNameByProductClass(string strProductClass)
        {
            string error="";
            // The text returned comes from the 备注 column of the class table, not from a name
            // column.
            string strSQL=string.Format("select   备注   from   物料档案_设计分类   where  设计分类='{0}'",EscapeSqlValue(strProductClass));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["物料档案_设计分类"];

                error=dt.Rows[0]["备注"].ToString();

                return error;
            }
        }

        public static string GetAreaNameByAreaID(string strAreaID)
        {
            string error="";
            // Same query as GetAreaIDName, which adds the code prefix to the same name.
            string strSQL=string.Format("select   地区名称   from    基础信息_地区分类    where   分类编号='{0}'",EscapeSqlValue(strAreaID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_地区分类"];

                error=dt.Rows[0]["地区名称"].ToString();

                return error;
            }
        }

        public static string GetAreaIDName(string strAreaID)
        {
            string error="";
            string strSQL=string.Format("select   地区名称   from    基础信息_地区分类    where   分类编号='{0}'",EscapeSqlValue(strAreaID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_地区分类"];

                // The code goes in front as passed; for example, A1 with name X gives "A1.X".
                error=strAreaID+".";
                error+=dt.Rows[0]["地区名称"].ToString();

                return error;
            }
        }

        public static string GetClientIDShortName(string strClientID)
        {
            string error="";
            // Reads 客户简称, the short name, while GetClientName reads 客户名称 from the same table.
            string strSQL=string.Format("select   客户简称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSqlValue(strClientID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_客户档案"];

                error=dt.Rows[0]["客户简称"].ToString();
                // The short name is read first and the code is then put in front with a dot,
                // giving "code.short name".
                error=strClientID+"."+error;

                return error;
            }
        }


        public static string GetClientName(string strClientID)
        {
            string error="";
            // Returns the full name alone, without the code prefix used by GetClientIDShortName.
            string strSQL=string.Format("select   客户名称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSqlValue(strClientID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_客户档案"];

                error=dt.Rows[0]["客户名称"].ToString();

                return error;
            }
        }

        public static string GetCurrencyName(string strClientID)
        {
            // Starts as null, so unlike most lookups here this one returns null when no client
            // matches or the query fails.
            string error=null;
            // Same query as GetClientCurrency; the two differ only in returning null here and an
            // empty string there on no match.
            string strSQL=string.Format("select   货币名称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSqlValue(strClientID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_客户档案"];

                error=dt.Rows[0]["货币名称"].ToString();

                return error;
            }
        }
		

        public static string GetPayTermName(string strPayTerm)
        {
            // Also null on no match, while a match gives "code.name", for example P1 with name X
            // gives "P1.X".
            string error=null;
            string strSQL=string.Format("select   付款条件名称   from    基础信息_付款条件    where   付款条件编号='{0}'",EscapeSqlValue(strPayTerm));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_付款条件"];

                error=dt.Rows[0]["付款条件名称"].ToString();
                error=strPayTerm+"."+error;

                return error;
            }
        }

        public static string GetCurrencySignName(string strCurrencySign)
        {
            string error="";
            // Matches on 货币符号 and returns "sign.name"; GetCurrencyNameBySign runs the same query
            // and returns the name alone.
            string strSQL=string.Format("select   货币名称   from    基础信息_货币种类    where   货币符号='{0}'",EscapeSqlValue(strCurrencySign));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_货币种类"];

                error=dt.Rows[0]["货币名称"].ToString();
                error=strCurrencySign+"."+error;
				return error;
			}
        }
		       		 
        public static string GetCurrencyNameBySign(string strCurrencySign)
        {
            string error="";
            // Same query as GetCurrencySignName, without the sign prefix.
            string strSQL=string.Format("select   货币名称   from    基础信息_货币种类    where   货币符号='{0}'",EscapeSqlValue(strCurrencySign));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_货币种类"];

                error=dt.Rows[0]["货币名称"].ToString();
                return error;
            }

        }
		
        public static string GetCurrencySignByName(string strCurrencyName)
        {
            string error="";
            // Reverse of GetCurrencyNameBySign: matches on 货币名称 and returns the first row's 货币符号,
            // or an empty string.
            string strSQL=string.Format("select   货币符号   from    基础信息_货币种类    where   货币名称='{0}'",EscapeSqlValue(strCurrencyName));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_货币种类"];

                error=dt.Rows[0]["货币符号"].ToString();
                return error;
            }
        }

        public static string GetDepartmentName(string strDepartmentID)
        {
            string error="";
            // Returns the bare name; GetDepartmentIDName runs the same query and adds the code
            // prefix.
            string strSQL=string.Format("select   部门名称   from    基础信息_部门编号    where   部门编号='{0}'",EscapeSqlValue(strDepartmentID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_部门编号"];

                error=dt.Rows[0]["部门名称"].ToString();

                return error;
            }
        }
        /// <summary>
        /// 部门ID，名称（带点）
        /// </summary>
        /// <param name="strDepartmentID"></param>
        /// <returns></returns>
        public static string GetDepartmentIDName(string strDepartmentID)
        {
            string error="";
            string strSQL=string.Format("select   部门名称   from    基础信息_部门编号    where   部门编号='{0}'",EscapeSqlValue(strDepartmentID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_部门编号"];

                error=dt.Rows[0]["部门名称"].ToString();
                // The requested code goes in front; for example, D01 with name X gives "D01.X",
                // which GetPrePrefix splits back to D01.
                error=strDepartmentID+"."+error;
                return error;
            }
        }

        public static string GetCess(string strCessID)
        {
            string error="";
            // Looks up the rate by its code; the text returned is whatever ToString gives for the
            // column's value.
            string strSQL=string.Format("select  税率 from   基础信息_税率编号  where  税率编号='{0}'",EscapeSqlValue(strCessID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_税率编号"];

                error=dt.Rows[0]["税率"].ToString();

                return error;
            }
        }

        //通过税率取税率编码
        public static string GetCessID(string strCess)
        {
            string error="";
            // Reverse of GetCess: the rate is compared as a quoted text literal, and the first
            // matching 税率编号 is returned, or an empty string.
            string strSQL=string.Format("select  税率编号 from   基础信息_税率编号  where  税率='{0}'",EscapeSqlValue(strCess));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_税率编号"];

                error=dt.Rows[0]["税率编号"].ToString();

                return error;
            }
        }
		

        /// <summary>
        /// 通过仓库编号获得仓库名称（带点）
        /// </summary>
        /// <param name="strDepotID"></param>
        /// <returns></returns>
        public static string GetDepotIDName(string strDepotID)
        {
            string error="";
            string strSQL=string.Format("select   仓库名称   from     仓储库存_仓库编号    where   仓库编号='{0}'",EscapeSqlValue(strDepotID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["仓储库存_仓库编号"];

                error=dt.Rows[0]["仓库名称"].ToString();
                // Depot code in front with a dot, like the other "code.name" lookups.
                error=strDepotID+"."+error;
                return error;
            }
        }
		
        public static string GetPrePrefix(string strTemp)
        {
            try
            {
                // Keeps the text before the first dot: "12.345" gives "12" and "D01.X" gives
                // "D01". The dot position is found in the trimmed text but applied to the
                // original. With no dot, IndexOf gives -1 and Substring throws, so the input comes
                // back unchanged; null also comes back as null.
                strTemp=strTemp.Substring(0,strTemp.ToString().Trim().IndexOf('.'));
            }
            catch
            {}
			
            return strTemp;
        }
		
        //取小数点后面的数字
        public static string GetBackPrefix(string strTemp)
        {
            try
            {
                // The length is taken from the trimmed text, so trailing spaces fall outside the
                // returned part.
                int len=strTemp.Trim().Length;
                int len1=GetPrePrefix(strTemp).Length;

                // Skips the prefix and the dot: for "12.345", len 6 and len1 2 give Substring(3,3)
                // = "345". With no dot, len1 equals len and the length becomes -1, so Substring
                // throws and the input is returned unchanged.
                strTemp=strTemp.Substring(len1+1,len-len1-1);
            }
            catch
            {}

            return strTemp;
        }

        //取两位小数的数
        public static string GetValidFigure(string strTemp)
        {
            // strTemp is only reassigned after the rounded text is built, so null or unparsable
            // input is returned as it came in. Inputs with fewer than three digits after the dot
            // skip rounding and go straight to padding.
            try
            {
                //小数点后保留两位，第三位四舍五入
                if(strTemp.IndexOf('.')!=-1 && GetBackPrefix(strTemp).Length>=3)
                {
                    // The value is scaled to hundredths. For example, 1.235 becomes 123.5.
                    // The decimal type keeps the digits and the scale of the input exactly.
                    decimal iTemp=decimal.Parse(strTemp)*100;
                    // Only the third decimal digit decides rounding up, and later digits are
                    // ignored. Negative values round away from zero the same way.
                    float iRemain=int.Parse(GetBackPrefix(strTemp).Substring(2,1));
					
                    // For example, 1.2349 has 4 as its third digit, so nothing is added and the
                    // cut gives "1.23". 1.239 has 9, so 123.9+1 gives 1.249, cut to "1.24".
                    if(iRemain>=5)
                    {
                        iTemp=iTemp<0?iTemp-1:iTemp+1;
                    }

                    iTemp=iTemp/100;
                    // Cutting two characters after the dot drops the leftover fraction.
                    // For example, 123.5+1=124.5, divided by 100 gives
                    // 1.245, which becomes "1.24". The decimal keeps the input's decimals, so its
                    // text always has a dot and at least two digits after it.
                    string strTemp1=iTemp.ToString();

                    //再做一个小数定位，也就是浮点数四舍五入的不准确性
                    strTemp=strTemp1.Substring(0,strTemp1.ToString().Trim().IndexOf('.')+3);
                }
				
                // Padding step, reached both by rounded text and by inputs that skipped rounding.
                int iPosition=strTemp.IndexOf('.');
                int len=strTemp.Length;

                // "5" becomes "5.00". The empty-string test leaves "" as it is, and the next test
                // does not match it either, because 0-(-1)-1 is 0.
                if(iPosition==-1 && strTemp!="")
                {
                    strTemp+=".00";
                }
                else if(len-iPosition-1==1)
                {
                    // Exactly one digit after the dot: "5.1" becomes "5.10". Text ending in a dot,
                    // such as "5.", gives 0 here and is left as it is.
                    strTemp+="0";
                }
				
            }
            catch
            {}

            return strTemp;
        }

        /// <summary>
        /// Runs the same steps as GetValidFigure line for line, so it also pads with zeros and
        /// returns the same text for every input.
        /// </summary>
        public static string GetValidFigureWithoutZero(string strTemp)
        {
            try
            {
                //小数点后保留两位，第三位四舍五入
                if(strTemp.IndexOf('.')!=-1 && GetBackPrefix(strTemp).Length>=3)
                {
                    decimal iTemp=decimal.Parse(strTemp)*100;
                    float iRemain=int.Parse(GetBackPrefix(strTemp).Substring(2,1));
					
                    if(iRemain>=5)
                    {
                        iTemp=iTemp<0?iTemp-1:iTemp+1;
                    }

                    iTemp=iTemp/100;
                    string strTemp1=iTemp.ToString();

                    //再做一个小数定位，也就是浮点数四舍五入的不准确性
                    strTemp=strTemp1.Substring(0,strTemp1.ToString().Trim().IndexOf('.')+3);
                }

                int iPosition=strTemp.IndexOf('.');
                int len=strTemp.Length;

                if(iPosition==-1 && strTemp!="")
                {
                    strTemp+=".00";
                }
                else if(len-iPosition-1==1)
                {
                    strTemp+="0";
                }
				
            }
            catch
            {}

            return strTemp;
        }

        public static ToolbarButton GetToolbarButtonByText(Toolbar toolbar,string Text)
        {
            // An index of -1 is treated as no such button and gives null. Any other index is cast
            // to ToolbarButton, and the cast throws if that item is of another type.
            int Index = UIUtil.GetButtonIndex(toolbar.Items,Text);
            if(Index==-1)
                return null;
            else
                return (ToolbarButton)toolbar.Items[Index];
        }

        //通过客户编号取客户币种
        public static string GetClientCurrency(string sClientID)
        {
            // Same query as GetCurrencyName, but no match gives an empty string here instead of
            // null.
            string error="";
            string strSQL=string.Format("select   货币名称   from    基础信息_客户档案    where   客户编号='{0}'",EscapeSqlValue(sClientID));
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
                System.Data.DataTable dt=objDBZenberia.theDataSet.Tables["基础信息_客户档案"];

                error=dt.Rows[0]["货币名称"].ToString();

                return error;
            }
        }
    }
}
