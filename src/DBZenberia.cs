/*
 * Reads and writes menu, position, log, message and user-state rows through one DatabaseCenter
 * base object, whose connection string comes from the BrametraSqlConnectionString setting. Most
 * methods either set text on the inherited select command and Fill the inherited DataSet, or call
 * the inherited ExecuteSelectCommand and ExecuteInsertCommand. That DataSet lives as long as the
 * object, so the methods clear tables, or the whole set, before or after filling to keep one
 * call's rows out of the next. GenerateLockedDataTable loads the data-position table once and then
 * runs the two protected checks for each row, and those checks read only that cached table.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

namespace brametra
{
	public class DBZenberia : DatabaseCenter
	{
        public DBZenberia()
            : base(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"])
		{		
		}

        //////////////////////////////////////////////////////////////////////////////////////////
        // 得到用户的岗位编号
        public string GetPositionID(string szUserName)
        {
            // 从数据库中读取数据
            theSqlSelectCommand.CommandText = string.Format(
                "Select 岗位编号 From 基础信息_用户口令 Where 用户帐号='{0}'", DBUtil.EscapeQuotes(szUserName));
            // Fill puts the result in a table named GetPositionID; Rows[0] below expects at least
            // one row for this user.
            theSqlDataAdapter.Fill(theDataSet, "GetPositionID");

            // 输出到返回值
            string szRet = theDataSet.Tables["GetPositionID"].Rows[0]["岗位编号"].ToString();

            // Clear empties every table in theDataSet, not only this one, so no rows are left for
            // the next Fill.
            theDataSet.Clear();
            return szRet;
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 通过菜单名称和父菜单名称得到菜单编号
        public string GetMenuID(string szMenuName, string szParentMenuName)
        {
            // 从数据库中读取数据
            theSqlSelectCommand.CommandText = 
                string.Format(
"Select 菜单编号 From 基础信息_软件菜单 Where 菜单名称 = '{0}' and (组别 = (Select 菜单编号 From 基础信息_软件菜单 Where 菜单名称 = '{1}'))", 
DBUtil.EscapeQuotes(szMenuName), DBUtil.EscapeQuotes(szParentMenuName));
            // The parent is found by name in a subquery, and its 菜单编号 must equal the child's 组别.
            // The first matching row's number is returned as a string.
            theSqlDataAdapter.Fill(theDataSet, "GetMenuID");

            // 输出到返回值
            string szRet = theDataSet.Tables["GetMenuID"].Rows[0]["菜单编号"].ToString();

            theDataSet.Clear();
            return szRet;
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 判断子菜单是否有效
        public bool IsMenuItemAccessible(string szPositionID, string szMenuID, string szMenuItemName)
        {
            // 从数据库中读取数据
            theSqlSelectCommand.CommandText = 
                string.Format(
                    "Select * From 基础信息_岗位菜单 Where 岗位编号 = '{0}' and 菜单编号 = '{1}'", 
                        DBUtil.EscapeQuotes(szPositionID), DBUtil.EscapeQuotes(szMenuID));
            // The table is cleared first because Fill appends to rows left by an earlier call.
            if (theDataSet.Tables["IsMenuItemAccessible"] != null)
                theDataSet.Tables["IsMenuItemAccessible"].Clear();
            // Each column whose name starts with 按钮 is compared with szMenuItemName. A match in
            // any row makes the item inaccessible; for example, a 按钮2 value equal to the item name
            // returns false.
            theSqlDataAdapter.Fill(theDataSet, "IsMenuItemAccessible");

            // 输出到返回值
            foreach (DataRow row in theDataSet.Tables["IsMenuItemAccessible"].Rows)
                foreach (DataColumn col in theDataSet.Tables["IsMenuItemAccessible"].Columns)
                    if (col.ColumnName.StartsWith("按钮"))
                        if (row[col].ToString() == szMenuItemName)
                            return false;

            // No match leaves the item accessible, including when the position has no row for this
            // menu.
            return true;
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 记录日志
        public void WriteLog(DateTime theDateTime, 
            string szUserName, string szRemoteIP, string szMenuID, string szDataID, string szEventDescription)
        {
            // 记录日志
            string str = "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, " +
                "事件描述) Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}')";
            // Every value, including the menu and data numbers, is written as a quoted literal
            // with its quotes doubled. A null argument becomes '' rather than NULL, and the time
            // is formatted by the current culture.
            string strCom = string.Format(str, theDateTime, DBUtil.EscapeQuotes(szUserName), DBUtil.EscapeQuotes(szRemoteIP),
                DBUtil.EscapeQuotes(szMenuID), DBUtil.EscapeQuotes(szDataID), DBUtil.EscapeQuotes(szEventDescription));

            ExecuteInsertCommand(strCom);
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 记录日志
        public void WriteLog(string szUserName, string szRemoteIP, string szMenuID, string szDataID, string szEventDescription)
        {
            
            // 网络日期
            System.DateTime theDateTime = System.DateTime.Now;

            // 记录日志
            string str = "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, " +
                "事件描述) Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}')";
            // Same as the overload above, with the current local time as the timestamp.
            string strCom = string.Format(str, theDateTime, DBUtil.EscapeQuotes(szUserName), DBUtil.EscapeQuotes(szRemoteIP),
                DBUtil.EscapeQuotes(szMenuID), DBUtil.EscapeQuotes(szDataID), DBUtil.EscapeQuotes(szEventDescription));

            ExecuteInsertCommand(strCom);
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 得到指定表的所有字段名字
        public System.Collections.ArrayList GetAllFieldsNamesFromTableForSearch(string szTableName)
        {
            // Lists each column of the table as [table].column, ready for use in a search
            // condition.
            System.Collections.ArrayList arrRet = new System.Collections.ArrayList();

            // 读取空表(注：不能查询出不存在的列!)
            // a. 这样做主要是因为表空的时候，服务器端不知道字段的名字.
            // b. 虽然可以用表的metadata解决问题，但也会增加服务器端磁盘的操作.
            // c. 如果是自定义表格，是不会有metadata的.
            //
            theSqlSelectCommand.CommandText = string.Format("Select Top 0 * From {0}", QuoteTableName(szTableName));
            // The connection is opened and closed here because ExecuteReader needs an open
            // connection, whereas Fill opens and closes a closed connection itself.
            theSqlSelectCommand.Connection.Open();
            SqlDataReader theSqlDataReader = theSqlSelectCommand.ExecuteReader();

            for (int k = 0; k < theSqlDataReader.FieldCount; k++)
            {
                // money columns are wrapped in convert(varchar(255),...), and all others are
                // listed bare. For example, table T with 名称 and a money column 价格 gives [T].名称 and
                // convert(varchar(255),[T].价格). Column names are not bracketed.
                if (theSqlDataReader.GetDataTypeName(k) != "money")
                    arrRet.Add(QuoteTableName(szTableName) + "." + theSqlDataReader.GetName(k));
                else
                    arrRet.Add("convert(varchar(255)," + QuoteTableName(szTableName) + "." + theSqlDataReader.GetName(k) + ")");
            }

            theSqlDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return arrRet;
        }

        // 将表名放入方括号中
        private static string QuoteTableName(string szTableName)
        {
            // Doubles each ] so the name stays one bracketed identifier: a]b becomes [a]]b]. A
            // dotted name such as dbo.T becomes the single identifier [dbo.T].
            return "[" + szTableName.Replace("]", "]]") + "]";
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 取得页面选列
        public string GetPageColumnSelection(string szPositionID, string szMenuID)
        {
            theSqlSelectCommand.CommandText = string.Format(
                "Select 页面选列 From 基础信息_岗位菜单 Where 岗位编号 = '{0}' and 菜单编号 = '{1}'", 
                    DBUtil.EscapeQuotes(szPositionID), DBUtil.EscapeQuotes(szMenuID));

            // The first matching row is read, so the position must have a row for this menu. Only
            // this table is cleared afterwards; other tables in theDataSet keep their rows.
            theSqlDataAdapter.Fill(theDataSet, "PageColumnSelection");

            string szPageColumnSelection = theDataSet.Tables["PageColumnSelection"].Rows[0]["页面选列"].ToString();

            theDataSet.Tables["PageColumnSelection"].Clear();

            return szPageColumnSelection;
        }

        /// <summary>
        /// True when the collection is null or empty, or when szColumnName equals one of its
        /// comma-separated entries exactly. Entries are not trimmed and the comparison is
        /// case-sensitive, so with "a, b" the column b is not visible, because the entry is " b".
        /// </summary>
        public bool IsColumnVisible(string szColumnName, string szColumnCollection)
        {
            if (szColumnCollection == null || szColumnCollection == "")
                return true;

            foreach (string szCol in szColumnCollection.Split(new char[] { ',' }))
                if (szColumnName == szCol)
                    return true;

            return false;
        }
		//////////////////////////////////////////////////////////////////////////////////////////
		// 取得各列宽度
		public string GetPageColumnWidth(string szPositionID, string szMenuID)
		{
			theSqlSelectCommand.CommandText = string.Format(
				"Select 各列宽度 From 基础信息_岗位菜单 Where 岗位编号 = '{0}' and 菜单编号 = '{1}'", 
				DBUtil.EscapeQuotes(szPositionID), DBUtil.EscapeQuotes(szMenuID));

			// Read the same way as GetPageColumnSelection, but from the 各列宽度 column.
			theSqlDataAdapter.Fill(theDataSet, "PageColumnWidth");

			string szPageColumnWidth = theDataSet.Tables["PageColumnWidth"].Rows[0]["各列宽度"].ToString();

			theDataSet.Tables["PageColumnWidth"].Clear();

			return szPageColumnWidth;
		}
        //////////////////////////////////////////////////////////////////////////////////////////
        // 判断数据是否被锁定
        public bool IsDataLocked(System.Guid guidDataID, string szPositionID)
        {
            int iAns;
            string str = string.Format("Select * From 基础信息_数据岗位 Where 自动编号 = '{0}' and 岗位编号 = '{1}'", 
                guidDataID.ToString(), DBUtil.EscapeQuotes(szPositionID));

            // A positive result from ExecuteSelectCommand is treated as finding a row that ties
            // this data ID to this position. The table is cleared afterwards so the next call
            // starts from an empty table.
            iAns = ExecuteSelectCommand(str, "IsDataLocked");

            theDataSet.Tables["IsDataLocked"].Clear();
            if (iAns > 0)
                return true;

            return false;
        }

        public bool IsDataLocked(System.Guid guidDataID)
        {
            int iAns;
            string str = string.Format("Select * From 基础信息_数据岗位 Where 自动编号 = '{0}'", 
                guidDataID.ToString());

            // Same check without the position, so a row for the data ID under any position counts.
            iAns = ExecuteSelectCommand(str, "IsDataLocked");

            theDataSet.Tables["IsDataLocked"].Clear();
            if (iAns > 0)
                return true;

            return false;
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 取得提示信息
        public string GetMessage(int iIndex)
        {
            // The 提示信息 table is cleared before filling because theDataSet keeps it between calls.
            // With a zero result the method returns an empty string; otherwise it returns the
            // first column of the first row.
            string str = string.Format("Select 提示内容 From 基础信息_信息提示 Where 提示编号 = {0}", iIndex);
            if (theDataSet.Tables["提示信息"] != null)
                theDataSet.Tables["提示信息"].Clear();
            int iRet = ExecuteSelectCommand(str, "提示信息");
            if (iRet == 0)
                return "";

            return theDataSet.Tables["提示信息"].Rows[0][0].ToString();
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // 改变数据表，加上锁信息
        public void GenerateLockedDataTable(DataTable dtSource, string strPositionID)
        {
            // Clears all tables so that DataPosition holds only the rows loaded next; the
            // visibility checks below read that table for each row.
            theDataSet.Clear();
            ExecuteSelectCommand("SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位", "DataPosition");

	        DataColumn colLock = new DataColumn("lock"); 
	        colLock.DataType = System.Type.GetType("System.String");
	        // dtSource must have a 自动编号 column and must not already have a lock column, since
	        // adding a second column with the same name throws.
	        dtSource.Columns.Add(colLock);

            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                if (IsDataVisibleForThisPosition(dtSource.Rows[i]["自动编号"].ToString(), strPositionID))
                {
                    // Rows tied to any position get the first image markup, and rows with no
                    // DataPosition entry get the second.
                    if (IsDataLockedForAnyPosition(dtSource.Rows[i]["自动编号"].ToString()))
                        dtSource.Rows[i]["lock"] = @"<img src='../../images/050.gif' alt='对特定岗位可见'>";
                    else
                        dtSource.Rows[i]["lock"] = @"<img src='../../images/051.gif' alt='对所有岗位可见'>";
                }
                else
                {
                    // Hidden rows are removed and i is stepped back so that the row moving into
                    // index i is not skipped. For example, removing row 2 of 5 checks the former
                    // row 3 next, now at index 2.
                    dtSource.Rows.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// With bLockEnable true, this runs the two-argument version. Otherwise every row is kept
        /// and only the lock column is filled, with no visibility check.
        /// </summary>
        public void GenerateLockedDataTable(DataTable dtSource, 
                        string strPositionID, bool bLockEnable)
        {
            if (bLockEnable)
                GenerateLockedDataTable(dtSource, strPositionID);
            else
            {
                theDataSet.Clear();
                ExecuteSelectCommand("SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位", "DataPosition");

	            DataColumn colLock = new DataColumn("lock"); 
	            colLock.DataType = System.Type.GetType("System.String");
	            dtSource.Columns.Add(colLock);

                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    if (IsDataLockedForAnyPosition(dtSource.Rows[i]["自动编号"].ToString()))
                        dtSource.Rows[i]["lock"] = @"<img src='../../images/050.gif' alt='对特定岗位可见'>";
                    else
                        dtSource.Rows[i]["lock"] = @"<img src='../../images/051.gif' alt='对所有岗位可见'>";
                }
            }
        }

        /// <summary>
        /// Decides visibility in three steps against the cached DataPosition rows. No row for the
        /// ID means visible, and a row with NULL 岗位编号 means visible to all; otherwise a row naming
        /// this position is required. For example, with rows (X, P1) and (X, P2), P2 sees X and P3
        /// does not. Quotes are doubled because DataTable.Select filters quote text the same way as
        /// SQL.
        /// </summary>
        protected bool IsDataVisibleForThisPosition(string sDataID, string strPositionID)
        {
            string strFilter = "自动编号='" + DBUtil.EscapeQuotes(sDataID) + "'";
		    DataRow [] foundRows = theDataSet.Tables["DataPosition"].Select(strFilter);

            // The Data is public
            if (foundRows.Length == 0)
                return true;

            // If The Data is private, find whether it is visible to this position
            strFilter += " AND 岗位编号 IS NULL";
		    foundRows = theDataSet.Tables["DataPosition"].Select(strFilter);

            // The Data is protected and visible to all positions.
            if (foundRows.Length != 0)
                return true;

            // The filter is rebuilt rather than extended, so the IS NULL clause added above does
            // not apply to this lookup.
            strFilter = "自动编号='" + DBUtil.EscapeQuotes(sDataID) + "' AND 岗位编号='" + DBUtil.EscapeQuotes(strPositionID) + "'";
		    foundRows = theDataSet.Tables["DataPosition"].Select(strFilter);

            // The Data is not public and not visible to this position.
            if (foundRows.Length == 0)
                return false;

            return true;
        }
        /// <summary>
        /// True when any cached DataPosition row has this data ID, whichever position it names.
        /// </summary>
        protected bool IsDataLockedForAnyPosition(string sDataID)
        {
            string strFilter = "自动编号='" + DBUtil.EscapeQuotes(sDataID) + "'";
		    DataRow [] foundRows = theDataSet.Tables["DataPosition"].Select(strFilter);

            // The Data is Lock
            if (foundRows.Length == 0)
                return false;

            return true;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public int[] GetSubMenuForPosition(int iParentMenuID, string strPositionID)
        {
            // Returns the numbers of child menus that are switched on (开关 = 1) and linked to the
            // position, in 顺序 order. No match gives an empty array, not null.
            string str = string.Format(
"SELECT 基础信息_软件菜单.* FROM 基础信息_软件菜单 INNER JOIN 基础信息_岗位菜单 ON 基础信息_软件菜单.菜单编号 = 基础信息_岗位菜单.菜单编号 WHERE (基础信息_软件菜单.组别 = '{0}') AND (基础信息_岗位菜单.岗位编号 = '{1}') AND (基础信息_软件菜单.开关 = 1) ORDER BY 基础信息_软件菜单.顺序", iParentMenuID, DBUtil.EscapeQuotes(strPositionID));
            if (theDataSet.Tables["ret"] != null)
                theDataSet.Tables["ret"].Clear();
            ExecuteSelectCommand(str, "ret");

            int [] ret = new int[theDataSet.Tables["ret"].Rows.Count];
            for (int iLoop = 0; iLoop < theDataSet.Tables["ret"].Rows.Count; iLoop++)
                ret[iLoop] = (int)theDataSet.Tables["ret"].Rows[iLoop]["菜单编号"];
            return ret;
        }

        /// <summary>
        /// Returns the 菜单名称 of each switched-on child in 顺序 order and fills the out arrays in
        /// parallel, so index k of every array describes the same menu.
        /// </summary>
        public string[] GetSubMenu(int iParentMenuID, 
                out int nMenuNum, out int[] nMenuID, out string[] sFileName,
                out string[] sImageUrl,
                out string[] sIconUrl,
                out string[] sDialogSize)
        {
            string str = string.Format(
                    "SELECT 基础信息_软件菜单.* FROM 基础信息_软件菜单 WHERE (组别 = {0}) AND (开关=1) ORDER BY 顺序", 
                    iParentMenuID);
            if (theDataSet.Tables["ret"] != null)
                theDataSet.Tables["ret"].Clear();

            ExecuteSelectCommand(str, "ret");

            DataTable dtRet = theDataSet.Tables["ret"];
            nMenuNum = dtRet.Rows.Count;
            string[] ret = new string[nMenuNum];
            nMenuID = new int[nMenuNum];
            sFileName = new string[nMenuNum];
            sImageUrl = new string[nMenuNum];
            sDialogSize = new string[nMenuNum];
            sIconUrl = new string[nMenuNum];
            // The string casts need non-null values in 文件名称, 图片名称, 图标名称, 窗口大小 and 菜单名称, because a
            // cast of DBNull to string throws.
            for (int iLoop = 0; iLoop < nMenuNum; iLoop++)
            {
                nMenuID[iLoop] = (int)dtRet.Rows[iLoop]["菜单编号"];
                sFileName[iLoop] = (string)dtRet.Rows[iLoop]["文件名称"];
                sImageUrl[iLoop] = (string)dtRet.Rows[iLoop]["图片名称"];
                sIconUrl[iLoop] = (string)dtRet.Rows[iLoop]["图标名称"];
                sDialogSize[iLoop] = (string)dtRet.Rows[iLoop]["窗口大小"];
                ret[iLoop] = (string)dtRet.Rows[iLoop]["菜单名称"];
            }
            return ret;
        }

        /// <summary>
        /// True when the menu is switched on and is linked, through the account's 岗位编号, to the
        /// account strUserID.
        /// </summary>
        public bool IsMenuEnableForThisUser(int iMenuID, string strUserID)
        {
            string str = string.Format(
                "SELECT 基础信息_软件菜单.* FROM 基础信息_软件菜单 INNER JOIN 基础信息_岗位菜单 ON 基础信息_软件菜单.菜单编号 = 基础信息_岗位菜单.菜单编号 INNER JOIN 基础信息_用户口令 ON 基础信息_岗位菜单.岗位编号 = 基础信息_用户口令.岗位编号 WHERE (基础信息_软件菜单.菜单编号 = {0}) AND (基础信息_用户口令.用户帐号 = '{1}') AND (基础信息_软件菜单.开关 = 1)", iMenuID, DBUtil.EscapeQuotes(strUserID));

            theDataSet.Clear();
            ExecuteSelectCommand(str, "ret");

            if (theDataSet.Tables["ret"].Rows.Count > 0)
                return true;
            
            return false;
        }

        public string GetSystemParameterValue(int iParameterID)
        {
            string str = string.Format(
                "SELECT 设置值 FROM [系统数据_参数规则] WHERE (参数编号 = {0})",
                iParameterID);

            theDataSet.Clear();
            ExecuteSelectCommand(str, "ret");

           // Reads the first row, so the parameter must exist and its 设置值 must be a non-null
           // string.
           return (string)theDataSet.Tables["ret"].Rows[0]["设置值"];
        }

        // get the current user state
        public string GetUserState(string userID)
        {
            // Returns the stored 状态 for the user. When there is none, it inserts an offline row
            // for that user and returns offline.
            string str = string.Format(
                "SELECT 状态 FROM [协同办公_用户状态] WHERE (用户 = N'{0}')",
                DBUtil.EscapeQuotes(userID));

            if (theDataSet.Tables["ret"] != null)
                theDataSet.Tables["ret"].Clear();
            if(ExecuteSelectCommand(str, "ret") > 0)
            {
                //the user has already in the table
                string result = (string)theDataSet.Tables["ret"].Rows[0][0];
                // This path removes the tables themselves from theDataSet, not only their rows.
                theDataSet.Tables.Clear();
                return result;
            }
            
            // the user is not in the table,then create a new record of this user
            str = string.Format("INSERT INTO [协同办公_用户状态] (状态, 用户) VALUES (N'offline', N'{0}')", DBUtil.EscapeQuotes(userID));
            ExecuteInsertCommand(str);

            return "offline";
        }
	}
}
