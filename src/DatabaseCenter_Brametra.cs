/*
 * Adds the application's own queries on top of DatabaseCenter, connecting with the
 * BrametraSqlConnectionString app setting. It reads user positions, menu IDs, per-position menu
 * settings, messages and data locks from the 基础信息_ tables, and writes user log rows. String values
 * go into SQL literals through QuoteSafe. Most lookups fill a named table in the shared theDataSet
 * and then clear it, because Fill adds to a table that already exists. GenerateLockedDataTable
 * loads the whole lock table into DataPosition once, and the two protected helpers answer per-row
 * questions from that in-memory copy.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Configuration;

namespace brametra
{
    /// <summary>
    /// 声明常用的对数据库操作的类
    /// </summary>
    public class DatabaseCenter_Brametra : DatabaseCenter
    {
        //构造函数
        public DatabaseCenter_Brametra()
            : base(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"])
        {
        }

        //把字符串中的单引号转义，以便放入SQL字符串常量
        private static string QuoteSafe(string szValue)
        {
            // Doubles single quotes, so O'Neil becomes O''Neil inside '...'. Null stays null, and
            // string.Format then renders it as empty text, which gives ''.
            return szValue == null ? null : szValue.Replace("'", "''");
        }

        /// <summary>
        /// 取出用户的岗位编号
        /// </summary>
        /// <param name="szUserName">用户名</param>
        /// <returns></returns>
        public string GetPositionID(string szUserName)
        {
            theSqlSelectCommand.CommandText = string.Format("Select 岗位编号 From 基础信息_用户口令 Where 用户帐号='{0}'", QuoteSafe(szUserName));
            theSqlDataAdapter.Fill(theDataSet, "GetPositionID");
            // Rows[0] throws when the account has no row. Clear afterwards empties every table in
            // theDataSet.
            string szPositionID = theDataSet.Tables["GetPositionID"].Rows[0]["岗位编号"].ToString();
            theDataSet.Clear();
            return szPositionID;
        }

        /// <summary>
        /// 取出一个菜单项目的编号
        /// </summary>
        /// <param name="szMenuName">菜单项目名称</param>
        /// <param name="szParentMenuName">母菜单项目名称</param>
        /// <returns></returns>
        public string GetMenuID(string szMenuName, string szParentMenuName)
        {
            // The subquery finds the parent item's 菜单编号, and the outer query keeps the item whose
            // 组别 equals it, so items with the same name under different parents are told apart.
            theSqlSelectCommand.CommandText = string.Format("Select 菜单编号 From 基础信息_软件菜单 Where 菜单名称 = '{0}' and (组别 = (Select 菜单编号 From 基础信息_软件菜单 Where 菜单名称 = '{1}'))", QuoteSafe(szMenuName), QuoteSafe(szParentMenuName));
            theSqlDataAdapter.Fill(theDataSet, "GetMenuID");
            string szMenuID = theDataSet.Tables["GetMenuID"].Rows[0]["菜单编号"].ToString();
            theDataSet.Clear();
            return szMenuID;
        }

        /// <summary>
        /// 判断一个菜单项目是否被当前用户发问
        /// </summary>
        /// <param name="szPositionID">当前用户的岗位编号</param>
        /// <param name="szMenuID">菜单项目编号</param>
        /// <param name="szMenuItemName">菜单项目名称</param>
        /// <returns>bool, yes or no</returns>
        public bool IsMenuItemAccessible(string szPositionID, string szMenuID, string szMenuItemName)
        {
            theSqlSelectCommand.CommandText = string.Format("Select * From 基础信息_岗位菜单 Where 岗位编号 = '{0}' and 菜单编号 = '{1}'", QuoteSafe(szPositionID), QuoteSafe(szMenuID));
            // Cleared first because Fill adds rows and this table name is reused on every call.
            if (theDataSet.Tables["IsMenuItemAccessible"] != null)
                theDataSet.Tables["IsMenuItemAccessible"].Clear();
            theSqlDataAdapter.Fill(theDataSet, "IsMenuItemAccessible");
            foreach (DataRow aRow in theDataSet.Tables["IsMenuItemAccessible"].Rows)
            {
                foreach (DataColumn aColumn in theDataSet.Tables["IsMenuItemAccessible"].Columns)
                {
                    // The item is inaccessible when any column whose name starts with 按钮 holds its
                    // name in a matching row. With no matching row the method returns true.
                    if (aColumn.ColumnName.StartsWith("按钮") && aRow[aColumn].ToString() == szMenuItemName)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 把一装修改记录写入数据表
        /// </summary>
        /// <param name="theDateTime">日志时间,DateTime类型</param>
        /// <param name="szUserName">用户名</param>
        /// <param name="szRemoteIP">远程用户的IP</param>
        /// <param name="szMenuID">被修改数据所属的菜单编号,GUID格式</param>
        /// <param name="szDataID">本条被修改数据的编号,GUID格式</param>
        /// <param name="szEventDescription">对被修改数据做的事情的描述</param>
        public void WriteLog(DateTime theDateTime, string szUserName, string szRemoteIP, string szMenuID, string szDataID, string szEventDescription)
        {
            string szSqlInsertCommand = "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}')";
            // The time goes into the literal as DateTime.ToString under the current culture, and
            // SQL Server converts that text. All string values pass through QuoteSafe.
            szSqlInsertCommand = string.Format(szSqlInsertCommand, theDateTime, QuoteSafe(szUserName), QuoteSafe(szRemoteIP), QuoteSafe(szMenuID), QuoteSafe(szDataID), QuoteSafe(szEventDescription));
            ExecuteInsertCommand(szSqlInsertCommand);
        }

        /// <summary>
        /// 以当前时间把一条修改记录写入数据表
        /// </summary>
        /// <param name="szUserName">用户名</param>
        /// <param name="szRemoteIP">远程用户的IP</param>
        /// <param name="szMenuID">被修改数据所属的菜单编号,GUID格式</param>
        /// <param name="szDataID">本条被修改数据的编号,GUID格式</param>
        /// <param name="szEventDescription">对被修改数据做的事情的描述</param>
        public void WriteLog(string szUserName, string szRemoteIP, string szMenuID, string szDataID, string szEventDescription)
        {
            // Same as the other overload, but uses the server's current local time.
            DateTime theDateTime = DateTime.Now;
            string szSqlInsertCommand = "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}')";
            szSqlInsertCommand = string.Format(szSqlInsertCommand, theDateTime, QuoteSafe(szUserName), QuoteSafe(szRemoteIP), QuoteSafe(szMenuID), QuoteSafe(szDataID), QuoteSafe(szEventDescription));
            ExecuteInsertCommand(szSqlInsertCommand);
        }

        //对于item dataitem的查找功能, 因为英文字段名和文字字段名混乱
        public ArrayList GetAllFieldsNamesFromTableForSearch(string szTableName)
        {
            ArrayList theAnswer = new ArrayList();
            theSqlSelectCommand.CommandText = string.Format("Select Top 0 * From {0}", szTableName);
            theSqlSelectCommand.Connection.Open();
            SqlDataReader theDataReader = theSqlSelectCommand.ExecuteReader();
            for (int i = 0; i < theDataReader.FieldCount; i++)
            {
                if (theDataReader.GetDataTypeName(i) != "money")
                {
                    // Expects a bare table name and wraps it in brackets itself. Money columns
                    // become convert(varchar(255), ...) so they can be searched as text. Uses a
                    // local reader rather than theSqlDataReader.
                    theAnswer.Add("[" + szTableName + "]." + theDataReader.GetName(i));
                }
                else
                {
                    theAnswer.Add("convert(varchar(255),[" + szTableName + "]." + theDataReader.GetName(i) + ")");
                }
            }
            theDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return theAnswer;
        }

        //取出某个菜单的页面选列
        public string GetPageColumnSelection(string szPositionID, string szMenuID)
        {
            theSqlSelectCommand.CommandText = string.Format("Select 页面选列 From 基础信息_岗位菜单 Where 岗位编号 = '{0}' and 菜单编号 = '{1}'", QuoteSafe(szPositionID), QuoteSafe(szMenuID));
            theSqlDataAdapter.Fill(theDataSet, "PageColumnSelection");
            // Rows[0] throws when the position has no row for this menu. Only this table is
            // cleared, so other tables in theDataSet keep their rows.
            string szAnswer = theDataSet.Tables["PageColumnSelection"].Rows[0]["页面选列"].ToString();
            theDataSet.Tables["PageColumnSelection"].Clear();
            return szAnswer;
        }

        //判断某列是否显示的过滤程序
        public bool IsColumnVisible(string szColumnName, string szColumnCollection)
        {
            // A null or empty list means every column is shown.
            if (szColumnCollection == null || szColumnCollection == "")
                return true;
            // Matching is exact and case-sensitive, with no trimming. With "A,B" column B is
            // visible, but with "A, B" the entry is " B", so B is not.
            string[] arrColumnNames = szColumnCollection.Split(new char[] { ',' });
            for (int i = 0; i < arrColumnNames.Length; i++)
            {
                if (szColumnName == arrColumnNames[i])
                    return true;
            }
            return false;
        }

        //取出某个菜单的各列宽度
        public string GetPageColumnWidth(string szPositionID, string szMenuID)
        {
            theSqlSelectCommand.CommandText = string.Format("Select 各列宽度 From 基础信息_岗位菜单 Where 岗位编号 = '{0}' and 菜单编号 = '{1}'", QuoteSafe(szPositionID), QuoteSafe(szMenuID));
            theSqlDataAdapter.Fill(theDataSet, "PageColumnWidth");
            string szAnswer = theDataSet.Tables["PageColumnWidth"].Rows[0]["各列宽度"].ToString();
            theDataSet.Tables["PageColumnWidth"].Clear();
            return szAnswer;
        }

        //判断数据是否对某个岗位锁定
        public bool IsDataLocked(Guid guidDataID, string szPositionID)
        {
            int iRowAffected;
            string szSqlSelectCommand = string.Format("Select * From 基础信息_数据岗位 Where 自动编号 = '{0}' and 岗位编号 = '{1}'", guidDataID.ToString(), QuoteSafe(szPositionID));
            // Fill returns the number of rows added, so more than zero means a lock row exists for
            // this data and position.
            iRowAffected = ExecuteSelectCommand(szSqlSelectCommand, "IsDataLocked");
            // Cleared because both overloads fill the same table name, and Fill would otherwise
            // add to the old rows.
            theDataSet.Tables["IsDataLocked"].Clear();
            if (iRowAffected > 0)
                return true;
            return false;
        }

        //判断数据是否对任何岗位锁定
        public bool IsDataLocked(Guid guidDataID)
        {
            int iRowAffected;
            string szSqlSelectCommand = string.Format("Select * From 基础信息_数据岗位 Where 自动编号 = '{0}'", guidDataID.ToString());
            iRowAffected = ExecuteSelectCommand(szSqlSelectCommand, "IsDataLocked");
            theDataSet.Tables["IsDataLocked"].Clear();
            if (iRowAffected > 0)
                return true;
            return false;
        }

        //读取提示信息
        public string GetMessage(int iIndex)
        {
            string szSqlSelectCommand = string.Format("Select 提示内容 From 基础信息_信息提示 Where 提示编号 = {0}", iIndex);
            int iRowAffected = ExecuteSelectCommand(szSqlSelectCommand, "提示信息");
            if (iRowAffected == 0) return "";
            // Returns the first column of the first row, or an empty string when the index has no
            // row.
            return theDataSet.Tables["提示信息"].Rows[0][0].ToString();
        }

        //由dtSource生成加锁信息列，即增加一个lock列，其中050.gif表示对特定岗位可见，051.gif表示对所有岗位可见
        //同时这个函数可以去除那些对特定岗位锁定的数据，仅显示对特定岗位可见的数据
        public void GenerateLockedDataTable(DataTable dtSource, string strPositionID)
        {
            // Empties every table so DataPosition is loaded fresh from 基础信息_数据岗位; the helpers
            // below read only this copy.
            theDataSet.Clear();

            ExecuteSelectCommand("SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位", "DataPosition");

            // dtSource must already have a 自动编号 column and must not have a lock column yet,
            // because adding a second column named lock throws.
            DataColumn dc = new DataColumn("lock");
            dc.DataType = System.Type.GetType("System.String");
            dtSource.Columns.Add(dc);
            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                //数据中有对自己可见的数据，也有对自己不可见的数据，不可见就删除即可，给用户一致的印象
                if (IsDataVisibleForThisPosition(dtSource.Rows[i]["自动编号"].ToString(), strPositionID))
                {
                    //可见的数据中有加锁的，也有不加锁的，在lock的维度上表示出来
                    if (IsDataLockedForAnyPosition(dtSource.Rows[i]["自动编号"].ToString()))
                    {
                        // Visible rows that have any lock entry get 050.gif, and rows with no lock
                        // entry get 051.gif. The cell holds HTML meant for display.
                        dtSource.Rows[i]["lock"] = "<img src='../../images/050.gif' alt='对特定岗位可见'>";
                    }
                    else
                    {
                        dtSource.Rows[i]["lock"] = "<img src='../../images/051.gif' alt='对所有岗位可见'>";
                    }
                }
                else
                {
                    // RemoveAt shifts the later rows down, so i steps back to visit the row now at
                    // i. For example, with three rows and row 1 hidden, the former row 2 is
                    // checked next as row 1.
                    dtSource.Rows.RemoveAt(i);
                    i--;
                }
            }
        }

        //用于对行的加锁进行抽象
        public void GenerateLockedDataTable(DataTable dtSource, string strPositionID, bool bLockEnable)
        {
            //如果加锁功能打开，则显示加锁的数据
            if (bLockEnable)
            {
                GenerateLockedDataTable(dtSource, strPositionID);
            }
            //如果加锁功能不打开，则显示所有数据
            else
            {
                // Loads and marks rows the same way as the other overload, but never removes a
                // row.
                theDataSet.Clear();

                ExecuteSelectCommand("SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位", "DataPosition");

                DataColumn dc = new DataColumn("lock");
                dc.DataType = System.Type.GetType("System.String");
                dtSource.Columns.Add(dc);
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    //data中即有加锁的数据有不加锁的数据。
                    if (IsDataLockedForAnyPosition(dtSource.Rows[i]["自动编号"].ToString()))
                    {
                        dtSource.Rows[i]["lock"] = "<img src='../../images/050.gif' alt='对特定岗位可见'>";
                    }
                    else
                    {
                        dtSource.Rows[i]["lock"] = "<img src='../../images/051.gif' alt='对所有岗位可见'>";
                    }
                }
            }
        }

        //判断一行数据是否对一个用户可见
        protected bool IsDataVisibleForThisPosition(string sDataID, string strPositionID)
        {
            // Uses DataTable.Select on the DataPosition copy, so GenerateLockedDataTable must have
            // loaded it first. Data with no lock row is visible to every position.
            string szFilter = "自动编号='" + sDataID + "'";
            DataRow[] drs = theDataSet.Tables["DataPosition"].Select(szFilter);
            //如果数据没在加锁表中，则数据未加锁，可见的
            if (drs.Length == 0) return true;
            //如果数据中对所有岗位有一个岗位可见，则可见的
            szFilter += " AND 岗位编号 IS NULL"; //注意要加空格
            // A lock row with a null 岗位编号 makes the data visible to every position.
            drs = theDataSet.Tables["DataPosition"].Select(szFilter);
            if (drs.Length != 0) return true;
            //如果数据中对这个岗位加锁，则可见的
            szFilter = "自动编号='" + sDataID + "' AND 岗位编号='" + strPositionID + "'";
            drs = theDataSet.Tables["DataPosition"].Select(szFilter);
            // Otherwise the data is visible only when a lock row names this position. For example,
            // lock rows for P1 and P2 show the data to P1 and hide it from P3.
            if (drs.Length == 0) return false;
            return true;
        }

        //判断一行数据是否对任何岗位加锁
        protected bool IsDataLockedForAnyPosition(string sDataID)
        {
            // Any row for this ID counts as locked, whatever its position, and that choice selects
            // 050.gif.
            string szFilter = "自动编号='" + sDataID + "'";
            DataRow[] drs = theDataSet.Tables["DataPosition"].Select(szFilter);
            if (drs.Length == 0) return false;
            return true;
        }
    }
}
