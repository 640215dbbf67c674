/*
 * Wraps one SQL Server connection with four commands and a data adapter, so callers can run ad hoc
 * SQL and read table schemas. All commands share the single connection set in the constructor.
 * Methods either open and close that connection themselves, or expect the caller to hold it open
 * through OpenConnection and CloseConnection. Query results accumulate in the public DataSet under
 * caller-chosen table names. Schema lookups use "Top 0" queries, which return columns but no rows.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

namespace brametra
{
    public class DatabaseCenter
    {
        //构造函数
        public DatabaseCenter(string szConnectionString)
        {
            // Every command points at the same connection, so OpenConnection affects all of them
            // and the WithConnectionOpened methods can share one open session.
            theSqlSelectCommand.Connection = theSqlConnection;
            theSqlInsertCommand.Connection = theSqlConnection;
            theSqlDeleteCommand.Connection = theSqlConnection;
            theSqlUpdateCommand.Connection = theSqlConnection;

            // Fill runs whatever text is in the select command at call time, which is why each
            // query method sets CommandText right before filling.
            theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
            theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
            theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
            theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;

            theSqlConnection.ConnectionString = szConnectionString;
        }

        //设置连接字符串
        public void SetConnectionString(string szConnectionString)
        {
            theSqlConnection.ConnectionString = szConnectionString;
        }

        /// <summary>
        /// 取出一个表中某个字段的类型
        /// </summary>
        /// <param name="szFieldName">字段名称</param>
        /// <param name="szTableName">表格名称</param>
        /// <returns>字段类型</returns>
        public Type GetTableFieldType(string szFieldName, string szTableName)
        {
            // Fill opens the connection if it is closed and leaves it as it found it. Columns[0]
            // is therefore the requested field, and its DataType is the mapped .NET type, for
            // example Int32 for an int column.
            theSqlSelectCommand.CommandText = string.Format("Select Top 1 {0} From {1}",
                szFieldName, szTableName);
            theSqlDataAdapter.Fill(theDataSet, "GetTableFieldType");
            Type theType = theDataSet.Tables["GetTableFieldType"].Columns[0].DataType;
            // Clear empties every table in the shared DataSet, including ones filled by
            // ExecuteSelectCommand. The Remove that follows lets the next call recreate the
            // temporary table under the same name.
            theDataSet.Clear();
            theDataSet.Tables.Remove("GetTableFieldType");
            return theType;
        }

        /// <summary>
        /// 取出一个表中某个字段的类型，用于ASP.Net页面数据格式化
        /// </summary>
        /// <param name="szTableName">表名</param>
        /// <param name="szFieldName">字段名</param>
        /// <returns>数据库中的类型，如int, nvarchar</returns>
        public string GetFieldType(string szTableName, string szFieldName)
        {
            // Returns the server's type name, such as "int" or "nvarchar", not a .NET type.
            // GetOrdinal throws IndexOutOfRangeException if the field is absent.
            theSqlSelectCommand.CommandText = string.Format(
                "Select Top 0 * From {0}",
                szTableName);
            // Open throws if the connection is already open, so this must not run between
            // OpenConnection and CloseConnection.
            theSqlSelectCommand.Connection.Open();
            theSqlDataReader = theSqlSelectCommand.ExecuteReader();
            string szType = theSqlDataReader.GetDataTypeName(theSqlDataReader.GetOrdinal(szFieldName));
            theSqlDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return szType;
        }

        /// <summary>
        /// 取出一个表中某个字段的类型，用于ASP.Net页面数据格式化
        /// </summary>
        /// <param name="szTableName">表名</param>
        /// <param name="szFieldName">字段名</param>
        /// <returns>数据库中的类型，如int, nvarchar</returns>
        public string GetFieldTypeOfDatabase(string szTableName, string szFieldName)
        {
            // Same steps and result as GetFieldType.
            theSqlSelectCommand.CommandText = string.Format(
                "Select Top 0 * From {0}",
                szTableName);
            theSqlSelectCommand.Connection.Open();
            theSqlDataReader = theSqlSelectCommand.ExecuteReader();
            string szType = theSqlDataReader.GetDataTypeName(theSqlDataReader.GetOrdinal(szFieldName));
            theSqlDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return szType;
        }

        //取出一个表中所有字段的名称，存放到一个ArrayList集合中
        public ArrayList GetAllFieldsNamesFromTable(string szTableName)
        {
            ArrayList theAnswer = new ArrayList();
            theSqlSelectCommand.CommandText = string.Format("Select Top 0 * From {0}", szTableName);
            // The Top 0 query leaves the table with its full column schema and zero rows, so only
            // column names are read.
            theSqlDataAdapter.Fill(theDataSet, "GetAllFieldsNamesFromTable_ArrayList");
            foreach (DataColumn theColumn in theDataSet.Tables["GetAllFieldsNamesFromTable_ArrayList"].Columns)
            {
                theAnswer.Add(theColumn.ColumnName);
            }
            // Removing the table keeps the DataSet free of it for later calls. No Clear is needed
            // since it holds no rows.
            theDataSet.Tables.Remove("GetAllFieldsNamesFromTable_ArrayList");
            return theAnswer;
        }

        //取出一个表中所有字段的信息，存放到一个字符串数组中
        public string[] GetAllFieldsNamesFromTableEX(string szTableName)
        {
            // Reads names straight from the reader's schema in column order, without going through
            // the DataSet.
            theSqlSelectCommand.CommandText = string.Format("Select Top 0 * From {0}", szTableName);
            theSqlSelectCommand.Connection.Open();
            theSqlDataReader = theSqlSelectCommand.ExecuteReader();
            string[] szAnswer = new string[theSqlDataReader.FieldCount];
            for (int i = 0; i < theSqlDataReader.FieldCount; i++)
            {
                szAnswer[i] = theSqlDataReader.GetName(i);
            }
            theSqlDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return szAnswer;
        }

        /// <summary>
        /// 取出一个表中任意的字段信息，存放到一个字符串数组中
        /// </summary>
        /// <param name="szTableName">表名</param>
        /// <param name="iStart">字段的起始位置，从0开始计数</param>
        /// <returns></returns>
        public string[] GetAllFieldsNamesFromTableEX(string szTableName, int iStart)
        {
            theSqlSelectCommand.CommandText = string.Format("Select Top 0 * From {0}", szTableName);
            theSqlSelectCommand.Connection.Open();
            theSqlDataReader = theSqlSelectCommand.ExecuteReader();
            // iStart must lie between 0 and FieldCount. For example, with 5 columns and iStart 2
            // the array has 3 slots holding the names of columns 2, 3 and 4. With iStart equal to
            // FieldCount the array is empty.
            string[] szAnswer = new string[theSqlDataReader.FieldCount - iStart];
            for (int i = iStart; i < theSqlDataReader.FieldCount; i++)
            {
                szAnswer[i - iStart] = theSqlDataReader.GetName(i);
            }
            theSqlDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return szAnswer;
        }

        //取出一个表中所有字段的文字提示，存放到一个DataSet中
        public void GetAllFieldsDescriptionFromTable(string szTableName)
        {
            // The result is left in theDataSet as a table named after szTableName, with columns
            // and no rows, for the caller to read.
            string szSqlSelectCommand = string.Format("Select Top 0 * From {0}", szTableName);
            ExecuteSelectCommand(szSqlSelectCommand, szTableName);
        }

        //执行一次数据修改的SQL命令，返回错误信息，也可向数据库中读取数据
        public string ExecuteModifyCommand(string sCommandText)
        {
            // An empty return string means the statement succeeded. Only SqlException is caught
            // and turned into a message through GetSqlErrMsg.
            Command theCommand = new Command();
            string szErrMsg = "";

            theSqlInsertCommand.CommandText = sCommandText;
            theSqlInsertCommand.Connection.Open();
            try
            {
                theSqlInsertCommand.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                szErrMsg = theCommand.GetSqlErrMsg(e);
            }
            theSqlInsertCommand.Connection.Close();

            return szErrMsg;
        }

        /// <summary>
        /// 取出一个表中所有字段的名称和类型，存放到一个字符串型的二维数组中
        /// 如[0][0]代表字段名，[0][1]代表类型名称
        /// </summary>
        /// <param name="szTableName">表名称</param>
        /// <returns></returns>
        public string[][] GetAllFieldsNamesTypesFromTable(string szTableName)
        {
            theSqlSelectCommand.CommandText = string.Format("Select Top 0 * From {0}", szTableName);
            theSqlSelectCommand.Connection.Open();
            theSqlDataReader = theSqlSelectCommand.ExecuteReader();
            // Each row of the result is a two-slot array: slot 0 holds the column name and slot 1
            // the server type name, for example {"Id", "int"}.
            string[][] szAnswer = new string[theSqlDataReader.FieldCount][];
            for (int i = 0; i < theSqlDataReader.FieldCount; i++)
            {
                szAnswer[i] = new string[2];
            }
            for (int i = 0; i < theSqlDataReader.FieldCount; i++)
            {
                szAnswer[i][0] = theSqlDataReader.GetName(i);
                szAnswer[i][1] = theSqlDataReader.GetDataTypeName(i);
            }
            theSqlDataReader.Close();
            theSqlSelectCommand.Connection.Close();
            return szAnswer;
        }

        /// <summary>
        /// 执行一次查询，填充SqlCenter内部的一个DataSet
        /// </summary>
        /// <param name="szSqlSelectCommand">用于查询的SQL命令</param>
        /// <param name="szTableName">该次查询保存到DataSet中的表格名称</param>
        public int ExecuteSelectCommand(string szSqlSelectCommand, string szTableName)
        {
            // Returns the number of rows added. Filling an existing table name again adds rows to
            // it, so FreeAll or removing the table clears earlier results.
            theSqlSelectCommand.CommandText = szSqlSelectCommand;
            return theSqlDataAdapter.Fill(theDataSet, szTableName);
        }

        //执行一次SQL语句，不返回DataSet，如insert, update,  delete.
        public int ExecuteInsertCommand(string szSqlSelectCommand)
        {
            // The finally block closes the connection even when the statement throws.
            // ExecuteNonQuery returns the affected row count, or -1 for statements that change no
            // rows.
            theSqlInsertCommand.CommandText = szSqlSelectCommand;
            theSqlInsertCommand.Connection.Open();
            try
            {
                return theSqlInsertCommand.ExecuteNonQuery();
            }
            finally
            {
                theSqlInsertCommand.Connection.Close();
            }
        }

        //执行一次SQL语句，不返回DataSet，如insert, update,  delete.
        public void ExecuteInsertCommandWithConnectionOpened(string szSqlSelectCommand)
        {
            // Requires OpenConnection first and leaves the connection open, so several statements
            // can run on one session before CloseConnection.
            theSqlInsertCommand.CommandText = szSqlSelectCommand;
            theSqlInsertCommand.ExecuteNonQuery();
        }

        //打开coon坏境下面的link到Sql Server的数据连接，主要用于需要在多次SQL操作的情况
        public void OpenConnection()
        {
            theSqlConnection.Open();
        }

        //关闭coon坏境下面的link到Sql Server的数据连接
        public void CloseConnection()
        {
            theSqlConnection.Close();
        }

        //释放客户端资源
        public void FreeAll()
        {
            // Removes rows from every table but keeps the tables and their columns in the DataSet.
            theDataSet.Clear();
        }

        /// <summary>
        /// Runs the given text on the delete command and returns its affected row count, closing
        /// the connection in finally like ExecuteInsertCommand.
        /// </summary>
        public int ExecuteDeleteCommand(string szSqlDeleteCommand)
        {
            theSqlDeleteCommand.CommandText = szSqlDeleteCommand;
            theSqlDeleteCommand.Connection.Open();
            try
            {
                return theSqlDeleteCommand.ExecuteNonQuery();
            }
            finally
            {
                theSqlDeleteCommand.Connection.Close();
            }
        }

        /// <summary>
        /// Shared by every reader-based method and overwritten on each call. It is valid only
        /// inside the method that opened it.
        /// </summary>
        protected SqlDataReader theSqlDataReader;
        /// <summary>
        /// Public so callers can inspect or reuse it, but every query method overwrites its
        /// CommandText.
        /// </summary>
        public SqlCommand theSqlSelectCommand = new SqlCommand();
        protected SqlCommand theSqlInsertCommand = new SqlCommand();
        protected SqlCommand theSqlDeleteCommand = new SqlCommand();
        protected SqlCommand theSqlUpdateCommand = new SqlCommand();
        protected SqlConnection theSqlConnection = new SqlConnection();
        protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();

        /// <summary>
        /// Holds every table filled through the adapter. Callers read results here by the table
        /// name they passed in.
        /// </summary>
        public DataSet theDataSet = new DataSet();

        public int GetAffectedRecordsNumberForExecuteSqlCommandWithConnectionOpened(string sSqlCommand)
        {
            // Like ExecuteInsertCommandWithConnectionOpened, but returns the row count from
            // ExecuteNonQuery. The connection must already be open.
            theSqlInsertCommand.CommandText = sSqlCommand;
            int iRowAffected = theSqlInsertCommand.ExecuteNonQuery();
            return iRowAffected;
        }
    }
}
